/*
 * Dialog that edits the interior colour held in an IZCommandFormatData object. Init must run
 * before OK is pressed, because it stores the data object and seeds the colour picker from it. OK
 * writes the chosen colour back through ChangeInterior and stores Transparent when the picker's
 * automatic entry is chosen; Cancel leaves the data unchanged.
 */
using System;
using System.Windows.Forms;

using IZLocalization;

namespace NortaRa
{
  /// <summary>
  /// Formatieren von Hintergrundfarbe und -muster
  /// </summary>
  public class FormatPatternForm : Form
  {
    public FormatPatternForm(NortaRaController _ctrllr)
    {
      m_ctrllr = _ctrllr;

      InitializeComponent();
    }

    public void Init(IZCommandFormatData _data)
    {
      m_data = _data;
      copBackColor.Color = m_data.m_clrInterior;
    }

    private void FormatPatternForm_Load(object _sender, EventArgs _e)
    {
      // Relabels the picker's automatic entry through the Transparent key, matching what
      // btnOK_Click stores for it.
      copBackColor.TextColorAutomaticKey = "Transparent";

      //
      // Specify the help file.
      //
      hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "DataZoom/Setting_Cell_Colors_and_Patterns.html".ToLower();
    }







    /// <summary>
    /// Handlers for Button.Click Events.
    /// </summary>
    private void btnOK_Click(object _sender, EventArgs _e)
    {
      // The comparison is by colour value against ColorAutomatic, which InitializeComponent sets
      // to the system window text colour, so any colour equal to it is stored as Transparent.
      if (copBackColor.Color == copBackColor.ColorAutomatic)
        m_data.ChangeInterior(System.Drawing.Color.Transparent);
      else
        m_data.ChangeInterior(copBackColor.Color);

      DialogResult = DialogResult.OK;
    }


    /// <summary>
    /// Handlers for help requests.
    /// </summary>
    private void FormatPatternForm_HelpRequested(object _sender, HelpEventArgs _hlpevent)
    {
      // Titles the help window with the controller's product name; this is the only use of
      // m_ctrllr.
      HtmlHelpInterop.SetHelpTitle(hlpProvider.HelpNamespace, m_ctrllr.ProductName);

      //
      // Do NOT set HelpEventArgs.Handled, as HTML  navigation control ShowHelp references remain functioning then.
      //
    }





    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatPatternForm));
      this.lblBackColor = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.copBackColor = new global::NortaRa.Controls.OfficeColorPicker();
      this.hlpProvider = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // lblBackColor
      // 
      resources.ApplyResources(this.lblBackColor, "lblBackColor");
      this.lblBackColor.Name = "lblBackColor";
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // copBackColor
      // 
      this.copBackColor.Color = System.Drawing.Color.Black;
      this.copBackColor.ColorAutomatic = System.Drawing.SystemColors.WindowText;
      resources.ApplyResources(this.copBackColor, "copBackColor");
      this.copBackColor.Name = "copBackColor";
      this.copBackColor.TextColorAutomaticKey = "Automatic";
      // 
      // FormatPatternForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.lblBackColor);
      this.Controls.Add(this.copBackColor);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.hlpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.hlpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormatPatternForm";
      this.hlpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.FormatPatternForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormatPatternForm_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #region private declarations
    //Daten
    private IZCommandFormatData m_data;

    private NortaRaController m_ctrllr;

    private System.ComponentModel.IContainer components;
    private NortaRa.Controls.OfficeColorPicker copBackColor;
    private System.Windows.Forms.Label lblBackColor;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.HelpProvider hlpProvider;
    #endregion
  }
}
