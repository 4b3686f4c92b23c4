/*
 * Turns a set of ticket licenses into the list of containers an activation can target. Update
 * pairs each distinct container named by the licenses with the matching system container, if there
 * is one. It builds one item per pair and then picks a default selection. Setting CurrentItem
 * recomputes CreateContainer and raises its change notice, which the view uses to show or hide its
 * note.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using JalvoNix.Desktop.LicenseManager.Helpers;
using JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList;
using JalvoNix.Desktop.LicenseManager.Wibu;
using JalvoNix.Desktop.LicenseManager.Options;

namespace JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation
{
  internal class ContainerItemViewModel
  {
    internal ContainerItemViewModel(Tuple<TicketContainer, SystemContainer> containerPair)
    {
      if (containerPair == null)
        throw new ArgumentNullException(nameof(containerPair));

      var ticketContainer = containerPair.Item1;
      var systemContainer = containerPair.Item2;
      FirmCode = ticketContainer.FirmCode;
      CmActId = ticketContainer.CmActId;
      Id = systemContainer?.Id;
      var name = ticketContainer.Name;
      // Unmatched entries get the create caption followed by firm code and CmActId. For example,
      // firm code 10 with a null CmActId gives "<text> (10/) name". Matched entries show the
      // system container's text and its name.
      Caption = CreateContainer ? $"{Captions.CreateContainer} ({FirmCode}/{CmActId ?? string.Empty}) {name}" : $"{systemContainer} {systemContainer?.Name}";
    }

    public string Caption { get; }

    /// <summary>
    /// A null Id means no system container matched this ticket container.
    /// </summary>
    public bool CreateContainer => Id == null;

    public uint FirmCode { get; }

    public string CmActId { get; }

    public string Id { get; }

    public override string ToString() => Caption;
  }

  internal class SelectContainerForActivationViewModel : BindingBase
  {
    private ICollection<TicketLicense> _ticketLicenses;
    private ContainerItemViewModel _currentItem;

    public SelectContainerForActivationViewModel()
    {
      Containers = new BindingList<ContainerItemViewModel>();
    }

    public BindingList<ContainerItemViewModel> Containers { get; }

    public ContainerItemViewModel CurrentItem
    {
      get => _currentItem;
      set
      {
        _currentItem = value;
        UpdateStatus();
      }
    }

    public bool CreateContainer { get; private set; }

    internal void Update(ICollection<TicketLicense> ticketLicenses)
    {
      var systemContainers = WibuHelper.GetSystemContainers().ToArray();
      // A null collection is treated as empty, which leaves an empty list and a null CurrentItem.
      _ticketLicenses = ticketLicenses ?? new List<TicketLicense>();
      var containerPairs = _ticketLicenses
        .SelectMany(lic => lic.TicketContainers)
        .Distinct()
        .ToList()
        .Select(tc => new Tuple<TicketContainer, SystemContainer>(tc, tc.FindMatchingSystemContainer(systemContainers)))
        .ToList();
      UpdateContainers(containerPairs);
      // Assigned through the property so that UpdateStatus runs and the view hears about
      // CreateContainer.
      CurrentItem = GetDefaultContainer(Containers);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void UpdateContainers(List<Tuple<TicketContainer, SystemContainer>> containerPairs)
    {
      Containers.RaiseListChangedEvents = false;
      Containers.Clear();
      containerPairs.ForEach(c => Containers.Add(new ContainerItemViewModel(c)));
      Containers.RaiseListChangedEvents = true;
      Containers.ResetBindings();
    }

    private void UpdateStatus()
    {
      CreateContainer = CurrentItem?.CreateContainer ?? false;
      OnPropertyChanged(nameof(CreateContainer));
    }

    private ContainerItemViewModel GetDefaultContainer(ICollection<ContainerItemViewModel> containers)
    {
      // The first choice is the first entry matched to a system container. Failing that, it takes
      // the first entry whose firm code and CmActId equal the configured options, then the first
      // entry, or null for an empty list.
      var result = containers.FirstOrDefault(c => !c.CreateContainer);
      if (result != null)
        return result;
      var options = Program.Services.Options;
      result = containers.FirstOrDefault(c => options.FirmCode.Equals(c.FirmCode) && options.CodeMeterActId.Equals(c.CmActId));
      if (result != null)
        return result;
      return containers.FirstOrDefault();
    }
  }
}
