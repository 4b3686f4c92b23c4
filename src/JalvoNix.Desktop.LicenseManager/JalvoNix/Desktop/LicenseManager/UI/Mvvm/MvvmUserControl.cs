/*
 * Base user control with the same setup order as the form base, run only once and skipped in the
 * designer. UnsubscribeEvents runs from Dispose.
 */
using System;
using System.Windows.Forms;

namespace JalvoNix.Desktop.LicenseManager.UI.Mvvm
{
  public class MvvmUserControl : UserControl
  {
    /// <summary>
    /// Set on the first non-design load, so any later Load event does nothing.
    /// </summary>
    private bool _firstLoaded;

    public MvvmUserControl()
    {
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (this.DesignMode)
        return;
      if (_firstLoaded)
        return;
      _firstLoaded = true;
      InitializeViewModel();
      InitializeBindings();
      SubscribeEvents();
      OnFirstLoaded();
    }

    protected override void Dispose(bool disposing)
    {
      UnsubscribeEvents();
      base.Dispose(disposing);
    }

    protected virtual void InitializeViewModel()
    { }

    protected virtual void InitializeBindings()
    { }

    protected virtual void OnFirstLoaded()
    { }

    protected virtual void SubscribeEvents()
    { }

    protected virtual void UnsubscribeEvents()
    { }
  }
}
