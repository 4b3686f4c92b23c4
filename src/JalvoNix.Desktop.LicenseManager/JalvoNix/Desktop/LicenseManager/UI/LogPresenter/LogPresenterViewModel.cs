/*
 * Empty view model with no state, created by the log view.
 */
namespace JalvoNix.Desktop.LicenseManager.UI.LogPresenter
{
  internal class LogPresenterViewModel
  {
    public LogPresenterViewModel()
    {
    }
  }
}
