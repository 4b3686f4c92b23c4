/*
 * User control that acts as the program's text log. On first load it registers itself as the
 * shared log sink. From then on Append, AppendLine and Clear may be called from any thread: each
 * hands its work to the UI thread with Invoke before it touches the text box. The clear button is
 * enabled only while the text box holds text, and that state is refreshed on every TextChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using JalvoNix.Desktop.LicenseManager.UI.Mvvm;
using JalvoNix.Desktop.LicenseManager.Wibu.Handlers;

namespace JalvoNix.Desktop.LicenseManager.UI.LogPresenter
{
  public partial class LogPresenterView : MvvmUserControl, ITextSink
  {
    public LogPresenterView()
    {
      ViewModel = MvvmUtils.CreateViewModel<LogPresenterViewModel>();
      InitializeComponent();
    }

    internal LogPresenterViewModel ViewModel { get; }

    protected override void OnFirstLoaded()
    {
      base.OnFirstLoaded();
      InitializeServices();
      EnableUI();
    }

    private void EnableUI()
    {
      clearTextToolStripButton.Enabled = textBox1.TextLength > 0;
    }

    protected override void SubscribeEvents()
    {
      textBox1.TextChanged += TextBox1_TextChanged;
      clearTextToolStripButton.Click += ClearTextToolStripButton_Click;
    }

    private void InitializeServices()
    {
      // Registration happens only here, on first load, so the sink is not set until the control
      // has loaded.
      Program.Services.Log = this;
    }

    #region ITextSink

    public void Append(string text)
    {
      // Invoke blocks the calling thread until the UI thread has run the append.
      if (InvokeRequired)
      {
        Invoke(new Action(() => AppendCore(text)));
        return;
      }
      AppendCore(text);
    }

    private void AppendCore(string text)
    {
      if (text != null)
        textBox1.AppendText(text);
    }

    public void AppendLine(string text)
    {
      if (InvokeRequired)
      {
        Invoke(new Action(() => AppendLineCore(text)));
        return;
      }
      AppendLineCore(text);
    }

    private void AppendLineCore(string text)
    {
      Append(text);
      Append(Environment.NewLine);
      // Moving the caret to the end and scrolling to it keeps the newest line in view.
      textBox1.SelectionStart = textBox1.TextLength;
      textBox1.ScrollToCaret();
    }

    public void Clear()
    {
      if (InvokeRequired)
      {
        Invoke(new Action(ClearCore));
        return;
      }
      ClearCore();
    }

    private void ClearCore()
    {
      textBox1.Clear();
    }

    private void TextBox1_TextChanged(object sender, EventArgs e)
    {
      EnableUI();
    }

    private void ClearTextToolStripButton_Click(object sender, EventArgs e)
    {
      textBox1.Clear();
    }

    #endregion ITextSink
  }
}
