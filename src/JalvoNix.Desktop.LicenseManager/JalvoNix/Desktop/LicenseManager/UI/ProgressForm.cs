using System;
using System.Windows.Forms;

namespace JalvoNix.Desktop.LicenseManager.UI
{
  /// <summary>
  /// Modeless "working" box shown while a background action runs; one at a time.
  /// </summary>
  public partial class ProgressForm : Form
  {
    private static ProgressForm _current;

    public ProgressForm()
    {
      InitializeComponent();
    }

    public static bool IsProgressShown => _current != null;

    public static event EventHandler IsProgressShownChanged;

    /// <summary>
    /// Shows the box (or updates its text) over the active window, or over the main window.
    /// </summary>
    public static void ShowProgress(string status)
    {
      var shown = _current != null;
      if (!shown)
        _current = new ProgressForm();
      _current.statusLabel.Text = status ?? "Please wait...";
      if (shown)
        return;
      _current.Show(Form.ActiveForm ?? Program.Services.MainView);
      IsProgressShownChanged?.Invoke(null, EventArgs.Empty);
    }

    public static void HideProgress()
    {
      if (_current == null)
        return;
      _current.Close();
      _current = null;
      IsProgressShownChanged?.Invoke(null, EventArgs.Empty);
    }
  }
}
