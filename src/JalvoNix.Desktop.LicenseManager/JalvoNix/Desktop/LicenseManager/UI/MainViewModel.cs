using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using JalvoNix.Desktop.LicenseManager.Helpers;
using JalvoNix.Desktop.LicenseManager.UI.ActivatingLicense;
using JalvoNix.Desktop.LicenseManager.UI.Mvvm;
using JalvoNix.Desktop.LicenseManager.Wibu;
using JalvoNix.Desktop.LicenseManager.Wibu.Handlers;

namespace JalvoNix.Desktop.LicenseManager.UI
{
  /// <summary>
  /// The containers of this PC, the licenses of the chosen one, and the activate, deactivate and
  /// synchronize actions, each logged to Program.Services.Log.
  /// </summary>
  internal class MainViewModel : BindingBase
  {
    private SystemContainer _currentContainer;
    private SystemLicense _currentLicense;

    public MainViewModel()
    {
      Containers = new BindingList<SystemContainer>();
      Licenses = new BindingList<SystemLicense>();
    }

    public BindingList<SystemContainer> Containers { get; }

    public BindingList<SystemLicense> Licenses { get; }

    public SystemContainer CurrentContainer
    {
      get => _currentContainer;
      set
      {
        // Compared by reference before storing; PropertyChanged is raised either way, but licenses
        // are reloaded only for a different container.
        var other = _currentContainer != value;
        _currentContainer = value;
        OnPropertyChanged();
        // The list's own selection may have set this container during UpdateContainers already.
        if (other)
          UpdateLicenses();
      }
    }

    public SystemLicense CurrentLicense
    {
      get => _currentLicense;
      set
      {
        // No equality check; only CanDeactivate is announced, not CurrentLicense itself.
        _currentLicense = value;
        OnPropertyChanged(nameof(CanDeactivate));
      }
    }

    public bool CanDeactivate => CurrentLicense != null;

    /// <summary>
    /// Lists the containers again and keeps the chosen one when it is still there.
    /// </summary>
    internal void UpdateContainers()
    {
      var current = CurrentContainer;
      Update(Containers, WibuHelper.GetSystemContainers());
      // Matches the previous container by Id and Name, not by reference, because the list was
      // refilled; otherwise takes the first one, or null when the list is empty.
      CurrentContainer = Containers.FirstOrDefault(c => c.Id == current?.Id && c.Name == current?.Name) ?? Containers.FirstOrDefault();
    }

    private void UpdateLicenses()
    {
      // Without a container the list is emptied and no container is queried.
      Update(Licenses, CurrentContainer == null ? Enumerable.Empty<SystemLicense>() : WibuHelper.GetSystemLicenses(CurrentContainer));
      // The first license becomes current, or null when there are none.
      CurrentLicense = Licenses.FirstOrDefault();
    }

    private static void Update<T>(BindingList<T> list, IEnumerable<T> items)
    {
      // Muting events while refilling turns many add events into one reset, which the bound views
      // handle.
      list.RaiseListChangedEvents = false;
      list.Clear();
      foreach (var item in items)
        list.Add(item);
      list.RaiseListChangedEvents = true;
      list.ResetBindings();
    }

    public async Task ActivateAsync()
    {
      using (var viewModel = MvvmUtils.CreateViewModel<ActivateLicenseViewModel>())
      {
        // Anything but OK returns without activating; the using disposes the dialog's view model
        // on every path.
        if (MvvmUtils.ShowDialog(viewModel) != DialogResult.OK)
          return;
        var container = viewModel.Container.CurrentItem;
        var config = new ActivationHandlerConfig
        {
          Ticket = viewModel.Ticket,
          TicketLicenseIds = string.Join(";", viewModel.AvailableLicenses.GetCheckedItems().Select(lic => lic.LicenseId)),
          ContainerSerialNr = container.Id,
          CreateContainerAutomatically = container.CreateContainer,
          FirmCode = container.FirmCode,
          CmActId = container.CmActId
        };
        // Configure fills firm code and CmActId from the options only where the container left
        // them unset.
        await RunAsync(new ActivationHandler(Configure(config)).Execute, "Activating licenses");
      }
    }

    /// <summary>
    /// Returns the chosen license's ticket from its container; the handler checks the ticket's licenses there.
    /// </summary>
    public async Task DeactivateAsync()
    {
      var license = CurrentLicense;
      if (license == null || !UIHelper.ShowQuestion($"Deactivate ticket '{license.Ticket}' in container '{license.Container.Id}'?"))
        return;
      var config = new DeactivationHandlerConfig
      {
        Ticket = license.CmLicense.Ticket,
        ContainerSerialNr = license.Container.Id,
        FirmCode = license.FirmCode,
        CmActId = license.Container.CmActId,
        CheckedLicenseIds = new HashSet<uint>()
      };
      await RunAsync(new DeactivationHandler(Configure(config)).Execute, "Deactivating license");
    }

    public Task SynchronizeAsync()
    {
      return RunAsync(new SynchronizationHandler(Configure(new SynchronizationHandlerConfig())).Execute, "Synchronizing containers");
    }

    /// <summary>
    /// Fills what the options and the log pane give; firm code and CmActId only where still unset.
    /// </summary>
    private static T Configure<T>(T config) where T : HandlerBaseConfig
    {
      var options = Program.Services.Options;
      // A firm code of 0 and a null CmActId count as unset.
      if (config.FirmCode == 0)
        config.FirmCode = options.FirmCode;
      if (config.CmActId == null)
        config.CmActId = options.CodeMeterActId;
      // Server address and log are always overwritten with the current options and log pane.
      config.ServerUrl = options.LicenseCentralServerAddress;
      config.Log = Program.Services.Log;
      return config;
    }

    private async Task RunAsync(Action execute, string status)
    {
      // The handler runs on a pool thread so the window stays responsive.
      await UIHelper.InvokeOrShowErrorAsync(() => Task.Run(execute), status);
      // Containers are listed again once the awaited call returns, since the action may have
      // changed them.
      UpdateContainers();
    }
  }
}
