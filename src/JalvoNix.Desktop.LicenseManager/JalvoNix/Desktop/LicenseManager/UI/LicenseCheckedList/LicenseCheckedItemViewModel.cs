using System;

using JalvoNix.Desktop.LicenseManager.Wibu;

namespace JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList
{
  /// <summary>
  /// One ticket license with its check box; a change of Checked is announced by name.
  /// </summary>
  internal class LicenseCheckedItemViewModel : BindingBase
  {
    private bool _checked;

    public LicenseCheckedItemViewModel(TicketLicense ticketLicense)
    {
      TicketLicense = ticketLicense ?? throw new ArgumentNullException(nameof(ticketLicense));
    }

    public TicketLicense TicketLicense { get; }

    public string Name => TicketLicense.Name;

    public bool Checked
    {
      get => _checked;
      set
      {
        if (_checked == value)
          return;
        _checked = value;
        OnPropertyChanged();
      }
    }

    public override string ToString() => Name;
  }
}
