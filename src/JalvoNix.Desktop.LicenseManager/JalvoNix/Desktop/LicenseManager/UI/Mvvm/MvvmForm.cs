/*
 * Base form that runs a fixed setup order on load, skipped in the designer: view model, bindings,
 * event subscriptions, then OnFirstLoaded. Subclasses can therefore subscribe after their bindings
 * exist. Events are unsubscribed when the form closes.
 */
using System;
using System.Windows.Forms;

namespace JalvoNix.Desktop.LicenseManager.UI.Mvvm
{
  public class MvvmForm : Form
  {
    public MvvmForm()
    {
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (this.DesignMode)
        return;
      InitializeViewModel();
      InitializeBindings();
      SubscribeEvents();
      OnFirstLoaded();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      UnsubscribeEvents();
      base.OnFormClosed(e);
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
