/*
 * User control for picking the container an activation goes to. A drop-down list is bound to the
 * view model's containers and its current item. A grey note is shown only when the selected entry
 * means a new container will be created.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using JalvoNix.Desktop.LicenseManager.UI.Mvvm;
using JalvoNix.Desktop.LicenseManager.Wibu;

namespace JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation
{
  public partial class SelectContainerForActivationView : MvvmUserControl
  {
    internal SelectContainerForActivationViewModel ViewModel;

    public SelectContainerForActivationView()
    {
      ViewModel = MvvmUtils.CreateViewModel<SelectContainerForActivationViewModel>();
      InitializeComponent();
    }

    protected override void SubscribeEvents()
    {
      containerList.SelectedIndexChanged += ContainerList_SelectedIndexChanged;
    }

    private void ContainerList_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Writes the selection back to CurrentItem on every index change, which updates
      // CreateContainer and, through it, the note's visibility.
      containerList.DataBindings[nameof(containerList.SelectedItem)]?.WriteValue();
    }

    protected override void InitializeBindings()
    {
      containerList.DataSource = ViewModel.Containers;
      containerList.DataBindings.Add(nameof(containerList.SelectedItem), ViewModel, nameof(ViewModel.CurrentItem), true, DataSourceUpdateMode.OnPropertyChanged);
      MvvmUtils.Bind(statusDisplay, nameof(statusDisplay.Visible), ViewModel, nameof(ViewModel.CreateContainer));
    }
  }
}
