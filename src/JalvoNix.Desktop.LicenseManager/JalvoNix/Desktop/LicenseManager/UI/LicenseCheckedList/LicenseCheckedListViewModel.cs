/*
 * Holds the check-box list of ticket licenses and reports changes through a single event. Update
 * rebuilds the list, and GetCheckedItems reads back the licenses whose items are checked.
 * ItemsChanged fires after each rebuild and whenever an item's Checked value changes, so listeners
 * can query GetCheckedItems again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using JalvoNix.Desktop.LicenseManager.Wibu;

namespace JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList
{
  internal class LicenseCheckedListViewModel : BindingBase
  {
    public LicenseCheckedListViewModel()
    {
      Items = new BindingList<LicenseCheckedItemViewModel>();
      Items.ListChanged += Items_ListChanged;
    }

    public BindingList<LicenseCheckedItemViewModel> Items { get; }

    public LicenseCheckedItemViewModel CurrentItem { get; set; }

    public event EventHandler ItemsChanged;

    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void Update(IEnumerable<TicketLicense> ticketLicenses)
    {
      // Notifications are off during the rebuild, so bound controls and Items_ListChanged see no
      // per-item events; ResetBindings then sends a single reset.
      Items.RaiseListChangedEvents = false;
      Items.Clear();
      ticketLicenses
        .Select(tl => new LicenseCheckedItemViewModel(tl))
        .ToList()
        .ForEach(it => Items.Add(it));
      Items.RaiseListChangedEvents = true;
      Items.ResetBindings();
      ItemsChanged?.Invoke(this, EventArgs.Empty);
    }

    internal IList<TicketLicense> GetCheckedItems()
      => Items
        .Where(it => it.Checked)
        .Select(it => it.TicketLicense)
        .ToList()
        .AsReadOnly();

    private void Items_ListChanged(object sender, ListChangedEventArgs e)
    {
      // Edits to any other item property do not raise ItemsChanged.
      if (e.ListChangedType == ListChangedType.ItemChanged && e.PropertyDescriptor.Name == nameof(LicenseCheckedItemViewModel.Checked))
        ItemsChanged?.Invoke(this, EventArgs.Empty);
    }

    public bool Enabled => true;
  }
}
