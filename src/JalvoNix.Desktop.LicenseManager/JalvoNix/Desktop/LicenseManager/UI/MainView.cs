using System;
using System.ComponentModel;
using System.Windows.Forms;

using JalvoNix.Desktop.LicenseManager.UI.Mvvm;
using JalvoNix.Desktop.LicenseManager.Wibu;

namespace JalvoNix.Desktop.LicenseManager.UI
{
  /// <summary>
  /// Main window: the containers of this PC, the licenses of the chosen one, the actions and the log.
  /// </summary>
  public partial class MainView : MvvmForm
  {
    public MainView()
    {
      InitializeComponent();
    }

    internal MainViewModel ViewModel { get; private set; }

    protected override void InitializeViewModel()
    {
      ViewModel = MvvmUtils.CreateViewModel<MainViewModel>();
    }

    protected override void InitializeBindings()
    {
      // Both lists are BindingLists that the view model refills with one reset, which refreshes
      // these controls.
      containerList.DataSource = ViewModel.Containers;
      licenseGrid.DataSource = ViewModel.Licenses;
    }

    protected override void SubscribeEvents()
    {
      containerList.Format += ContainerList_Format;
      containerList.SelectedIndexChanged += ContainerList_SelectedIndexChanged;
      licenseGrid.SelectionChanged += LicenseGrid_SelectionChanged;
      ViewModel.PropertyChanged += ViewModel_PropertyChanged;
      MvvmUtils.BindClick(activateButton, ViewModel.ActivateAsync);
      MvvmUtils.BindClick(deactivateButton, ViewModel.DeactivateAsync);
      MvvmUtils.BindClick(synchronizeButton, ViewModel.SynchronizeAsync);
    }

    protected override void UnsubscribeEvents()
    {
      containerList.Format -= ContainerList_Format;
      containerList.SelectedIndexChanged -= ContainerList_SelectedIndexChanged;
      licenseGrid.SelectionChanged -= LicenseGrid_SelectionChanged;
      ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
    }

    protected override void OnFirstLoaded()
    {
      // Filling the containers picks a current one, which loads its licenses and picks the first.
      ViewModel.UpdateContainers();
      // With no containers nothing raises CanDeactivate, so the button state is set here once.
      deactivateButton.Enabled = ViewModel.CanDeactivate;
    }

    private void ContainerList_Format(object sender, ListControlConvertEventArgs e)
    {
      // Same text as the activation dialog's container caption.
      if (e.ListItem is SystemContainer container)
        e.Value = $"{container} {container.Name}";
    }

    private void ContainerList_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Skipping the container that is already current avoids a PropertyChanged that would set the
      // selection again.
      if (containerList.SelectedItem is SystemContainer container && container != ViewModel.CurrentContainer)
        ViewModel.CurrentContainer = container;
    }

    private void LicenseGrid_SelectionChanged(object sender, EventArgs e)
    {
      // CurrentRow is null on an empty grid; the license then becomes null and Deactivate is
      // disabled.
      ViewModel.CurrentLicense = licenseGrid.CurrentRow?.DataBoundItem as SystemLicense;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The deactivate button has no binding and follows CanDeactivate here; the list selection
      // follows the view model, for example after UpdateContainers falls back to the first
      // container.
      if (e.PropertyName == nameof(ViewModel.CanDeactivate))
        deactivateButton.Enabled = ViewModel.CanDeactivate;
      else if (e.PropertyName == nameof(ViewModel.CurrentContainer))
        containerList.SelectedItem = ViewModel.CurrentContainer;
    }
  }
}
