using System;
using System.ComponentModel;
using System.Windows.Forms;

using JalvoNix.Desktop.LicenseManager.UI.Mvvm;

namespace JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList
{
  public partial class LicenseCheckedListView : MvvmUserControl
  {
    internal LicenseCheckedListViewModel ViewModel;

    public LicenseCheckedListView()
    {
      ViewModel = MvvmUtils.CreateViewModel<LicenseCheckedListViewModel>();
      InitializeComponent();
    }

    protected override void InitializeBindings()
    {
      // Enabled follows the view model, so the list can be locked while a ticket is being read.
      licenseList.DataBindings.Add(nameof(licenseList.Enabled), ViewModel, nameof(ViewModel.Enabled));
      FillList();
    }

    protected override void SubscribeEvents()
    {
      ViewModel.Items.ListChanged += Items_ListChanged;
      licenseList.ItemCheck += LicenseList_ItemCheck;
      licenseList.SelectedIndexChanged += LicenseList_SelectedIndexChanged;
    }

    protected override void UnsubscribeEvents()
    {
      ViewModel.Items.ListChanged -= Items_ListChanged;
      licenseList.ItemCheck -= LicenseList_ItemCheck;
      licenseList.SelectedIndexChanged -= LicenseList_SelectedIndexChanged;
    }

    private void Items_ListChanged(object sender, ListChangedEventArgs e)
    {
      // The view model rebuilds its list with one reset; item check changes come from this view.
      if (e.ListChangedType == ListChangedType.Reset)
        FillList();
    }

    private void FillList()
    {
      // Rebuilds from scratch, restoring each item's own Checked state.
      licenseList.Items.Clear();
      foreach (var item in ViewModel.Items)
        licenseList.Items.Add(item, item.Checked);
    }

    private void LicenseList_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      ((LicenseCheckedItemViewModel)licenseList.Items[e.Index]).Checked = e.NewValue == CheckState.Checked;
    }

    private void LicenseList_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Null when nothing is selected.
      ViewModel.CurrentItem = licenseList.SelectedItem as LicenseCheckedItemViewModel;
    }
  }
}
