/*
 * Lets the user pick or type a spreadsheet number format and see it applied live in a preview
 * grid. Init reads the first one or two cell values and the format type of a range, fills the
 * category list and selects the matching category. Choosing a category refills the format list,
 * choosing a format copies it into the text box, and every text change redraws the preview through
 * UpdatePreview. The caller reads NumberFormat after the dialog closes with OK. The preview sheet
 * stays protected except while UpdatePreview writes to it.
 */
using System;
using System.Windows.Forms;
using SpreadsheetGear.Windows.Forms;

using IZLocalization;

namespace NortaRa
{
  /// <summary>
  ///Benutzerdefiniertes Zahlenformat
  /// </summary>
  public class FormatNumberForm : Form
  {
    /// <summary>
    /// The controller is kept only to supply the product name for the help window title.
    /// </summary>
    public FormatNumberForm(NortaRaController _ctrllr)
    {
      m_ctrllr = _ctrllr;

      InitializeComponent();
    }

    #region initializing/fill controls

    // Handlers for Init/Shutdown operations.
    private void FormatNumberForm_Load(object _sender, EventArgs _e)
    {
      hlpProvider.HelpNamespace = "https://docs.vendor.example/bundle/JalvoNixDesktop/page/datazoom/built_in_number_formats.html";

      try
      {
        // GetLock must be paired with ReleaseLock; the finally block releases it even when one of
        // the settings below throws.
        grdPreview.GetLock();

        SpreadsheetGear.IWorkbook wbk = grdPreview.ActiveWorkbook;
        SpreadsheetGear.IWorksheet wst = grdPreview.ActiveWorksheet;

        // Headings are hidden and the sheet protected so the preview reads as a plain sample table
        // the user cannot edit; UpdatePreview lifts the protection only while it writes.
        wst.WindowInfo.DisplayHeadings = false;
        wst.ProtectContents = true;

        // Clearing the context menu removes the grid's right-click menu from the preview.
        grdPreview.ContextMenuStrip = null;
      }
      catch (Exception ex)
      {
        // Errors are logged and swallowed, so the dialog still opens with an unconfigured preview.
        IZDumpManager.DumpException(ex);
        string strMessage = ex.Message;
      }
      finally
      {
        grdPreview.ReleaseLock();
      }
    }

    /// <summary>
    /// Items are added to lbxCategory without clearing it first, so this is meant to run once per
    /// dialog instance; a second call would list the nine categories twice.
    /// </summary>
    public void Init(SpreadsheetGear.IRange _range)
    {
      try
      {
        // The first cell goes to A1 of the preview and the second column's first cell to B1; for a
        // single cell holding 42, both A1 and B1 show 42.
        if (_range.ColumnCount >= 1)
          m_val1 = _range[0, 0].Value;
        if (_range.ColumnCount > 1)
          m_val2 = _range[0, 1].Value;
        else
          m_val2 = m_val1;

        // Items must keep their add order because FillFormatListbox and UpdatePreview identify
        // categories only by index 0 to 8.
        lbxCategory.Sorted = false;

        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryGeneral"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryNumber"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryCurrency"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryDate"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryTime"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryPercentage"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryFraction"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryScientific"));
        lbxCategory.Items.Add(IZResourceManager.GetString("JalvoNix.NumberCategoryText"));

        // Starting from no selection means a format type not handled by the switch leaves no
        // category chosen; each assignment below also fires lbxCategory_SelectedIndexChanged.
        lbxCategory.SelectedIndex = -1;

        switch (_range.NumberFormatType)
        {
          case SpreadsheetGear.NumberFormatType.General:
            lbxCategory.SelectedIndex = 0;
            break;

          case SpreadsheetGear.NumberFormatType.Number:
            lbxCategory.SelectedIndex = 1;
            break;

          case SpreadsheetGear.NumberFormatType.Currency:
            lbxCategory.SelectedIndex = 2;
            break;

          case SpreadsheetGear.NumberFormatType.Date:
          // Both date-only and date-time formats map to the single Date entry.
          case SpreadsheetGear.NumberFormatType.DateTime:
            lbxCategory.SelectedIndex = 3;
            break;

          case SpreadsheetGear.NumberFormatType.Time:
            lbxCategory.SelectedIndex = 4;
            break;

          case SpreadsheetGear.NumberFormatType.Percent:
            lbxCategory.SelectedIndex = 5;
            break;

          case SpreadsheetGear.NumberFormatType.Fraction:
            lbxCategory.SelectedIndex = 6;
            break;

          case SpreadsheetGear.NumberFormatType.Scientific:
            lbxCategory.SelectedIndex = 7;
            break;

          case SpreadsheetGear.NumberFormatType.Text:
            lbxCategory.SelectedIndex = 8;
            break;
        }

        // Called explicitly because no SelectedIndexChanged fires when the index stays -1; in that
        // case the default branch just clears the format list.
        FillFormatListbox(lbxCategory.SelectedIndex);

        // Setting the text fires etfFormat_TextChanged, so the preview is first drawn here with
        // the range's own format.
        etfFormat.Text = _range.NumberFormat;
      }
      catch (Exception ex)
      {
        IZDumpManager.DumpException(ex);
        string strMessage = ex.Message;
      }
    }

    #endregion

    /// <summary>
    /// Read by the caller after OK; this is the raw text box content, which the user may have typed
    /// freely.
    /// </summary>
    public string NumberFormat
    {
      get { return etfFormat.Text; }
    }

    protected void UpdatePreview()
    {
      try
      {
        grdPreview.GetLock();

        SpreadsheetGear.IWorksheet wsh = grdPreview.ActiveWorksheet;

        // Writing to cells needs protection off; it is switched back on at the end of the try
        // block.
        wsh.ProtectContents = false;

        string strFormat = etfFormat.Text;

        // The format is applied to the whole A1:B4 block, so row 1 shows the range's own values
        // and rows 2 to 4 show fixed samples, all in the same format.
        wsh.Cells["A1:B4"].NumberFormat = strFormat;
        wsh.Cells["A1"].Value = m_val1;
        wsh.Cells["B1"].Value = m_val2;
        wsh.Cells["C8"].Value = "0123456789";

        // Indexes 3 and 4 are the Date and Time categories and get date-time samples; every other
        // index, including -1, gets numbers with positive, negative, large and small magnitudes.
        if (lbxCategory.SelectedIndex == 3 || lbxCategory.SelectedIndex == 4)
        {
          wsh.Cells["A2"].Value = new DateTime(2008, 12, 31, 23, 55, 13);
          wsh.Cells["B2"].Value = new DateTime(1995, 1, 1, 3, 9, 7);
          wsh.Cells["A3"].Value = DateTime.Now;
          wsh.Cells["B3"].Value = new DateTime(2000, 8, 13, 14, 9, 37);
          wsh.Cells["A4"].Value = new DateTime(2007, 12, 24, 19, 0, 0);
          wsh.Cells["B4"].Value = new DateTime(1962, 3, 19, 11, 55, 42);
        }
        else
        {
          wsh.Cells["A2"].Value = 1234.56789;
          wsh.Cells["B2"].Value = -0.12345678;
          wsh.Cells["A3"].Value = -1234567.89;
          wsh.Cells["B3"].Value = 0.0012345678;
          wsh.Cells["A4"].Value = 1234567.89;
          wsh.Cells["B4"].Value = -0.0012345678;
        }

        // Columns are fitted to the formatted text and then A and B are widened by a quarter, e.g.
        // a fitted width of 10 becomes 12.5.
        wsh.Cells.Columns.AutoFit();
        SpreadsheetGear.IRange rngCol1 = wsh.Cells["A1"].EntireColumn;
        SpreadsheetGear.IRange rngCol2 = wsh.Cells["B1"].EntireColumn;
        rngCol1.ColumnWidth = (1.25) * rngCol1.ColumnWidth;
        rngCol2.ColumnWidth = (1.25) * rngCol2.ColumnWidth;
        // A1 is selected with a hollow selection, so the selection is drawn as an outline without
        // shading the sample cells.
        grdPreview.RangeSelection = wsh.Cells["A1"];
        grdPreview.HollowSelection = true;
        wsh.ProtectContents = true;
      }
      catch (Exception ex)
      {
        // Failures are logged and swallowed so typing can continue, and the finally block still
        // releases the lock.
        IZDumpManager.DumpException(ex);
        string strMessage = ex.Message;
      }
      finally
      {
        grdPreview.ReleaseLock();
      }
    }

    /// <summary>
    /// _iCategory follows the order of the items added in Init; -1 or any unknown index leaves the
    /// list empty. Clearing first keeps repeated calls from piling up entries.
    /// </summary>
    protected void FillFormatListbox(int _iCategory)
    {
      lbxFormat.Items.Clear();

      switch (_iCategory)
      {
        case 0:  // general
          AddFormat("General");
          break;

        case 1:  // number
          // Entries from IZFormatManager come first and the fixed literals follow; AddFormat drops
          // any literal that matches an earlier entry, ignoring case.
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Nummer0));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Nummer00));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Nummer000));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Nummer0000));
          AddFormat("0");
          AddFormat("0.00");
          AddFormat("#,##0");
          AddFormat("#,##0.00");
          AddFormat("# ?:?");
          AddFormat("# ??:??");
          AddFormat("_(#,##0_);(#,##0)");
          AddFormat("_(#,##0_);[Red](#,##0)");
          AddFormat("_(#,##0.00_);(#,##0.00)");
          AddFormat("_(#,##0.00_);[Red](#,##0.00)");
          AddFormat("_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)");
          AddFormat("_(* #,##0.00_);_(* (#,##0.00);_(* \" - \"??_);_(@_)");
          break;

        case 2:  // currency
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Waehrung00));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Waehrung000));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Waehrung0000));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Waehrung00000));

          AddFormat("€#,##0_);(€#,##0)");
          AddFormat("€#,##0_);[Red](€#,##0)");
          AddFormat("€#,##0.00_);(€#,##0.00)");
          AddFormat("€#,##0.00_);[Red](€#,##0.00)");
          AddFormat("_(€* #,##0_);_(€* (#,##0);_(€* \" - \"_);_(@_)");
          AddFormat("_(€* #,##0.00_);_(€* (#,##0.00);_(€* \" - \"??_);_(@_)");
          break;

        case 3:  // Date
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum000));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum001));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum002));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum003));

          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum004));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum005));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum006));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Datum007));

          AddFormat("d-MMM-yy");
          AddFormat("d-MMM");
          AddFormat("MMM-yy");
          AddFormat("dd.MM.yyyy HH:mm");
          AddFormat("yyyy");
          AddFormat("yy");
          AddFormat("MM");
          AddFormat("dd");
          AddFormat("dddd");

          break;

        case 4:  // Time
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Zeit000));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Zeit001));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Zeit002));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Zeit003));

          AddFormat("h:mm:ss AM/PM");
          AddFormat("h:mm");
          AddFormat("[h]:mm:ss");
          AddFormat("h:mm:ss");
          AddFormat("mm:ss");
          break;

        case 5:  // percentage
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Prozent000));
          AddFormat(IZFormatManager.GetFormatString(IZFormatStrings.Prozent00));
          break;

        case 6:  // fraction
          AddFormat("# ?/?");
          AddFormat("# ??/??");
          break;

        case 7:  // scientific
          AddFormat("0.00E+00");
          AddFormat("##0.0E+0");
          break;

        case 8:  // text
          AddFormat("@");
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Linear duplicate check on upper-cased text: adding "general" after "General" is ignored, so
    /// the list shows each format once.
    /// </summary>
    private void AddFormat(string _strFormat)
    {
      string strUpper = _strFormat.ToUpper();

      foreach (object item in lbxFormat.Items)
      {
        if (item.ToString().ToUpper() == strUpper)
          return;
      }

      lbxFormat.Items.Add(_strFormat);
    }


    // Handlers for Button.Click Events
    private void btnOK_Click(object _sender, EventArgs _e)
    {
      // Setting DialogResult closes the modal dialog; Cancel closes through the DialogResult given
      // to btnCancel in InitializeComponent.
      DialogResult = DialogResult.OK;
    }


    // Handlers for ListBox.SelChanged events.
    private void lbxCategory_SelectedIndexChanged(object _sender, EventArgs _e)
    {
      // Also reached during Init whenever it assigns a category index.
      FillFormatListbox(lbxCategory.SelectedIndex);
    }

    private void lbxFormat_SelectedIndexChanged(object _sender, EventArgs _e)
    {
      // SelectedItem is null after the list is cleared or loses its selection; without the check
      // ToString would throw.
      if (lbxFormat.SelectedItem != null)
        etfFormat.Text = lbxFormat.SelectedItem.ToString();
    }


    // Handlers for Textbox.Change events.
    private void etfFormat_TextChanged(object _sender, EventArgs _e)
    {
      // Redraws on every keystroke, and also when a list pick or Init sets the text.
      UpdatePreview();
    }

    private void grdPreview_ShowError(object _sender, ShowErrorEventArgs _e)
    {
      // Marking the error handled keeps the grid from displaying its own error message in the
      // preview.
      _e.Handled = true;
    }


    /// <summary>
    /// Handlers for help requests.
    /// </summary>
    private void FormatNumberForm_HelpRequested(object _sender, HelpEventArgs _hlpevent)
    {
      // Titles the help window with the product name for the page set as HelpNamespace in the Load
      // handler.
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

    /// <summary>
    /// Wires the Load, HelpRequested, TextChanged, SelectedIndexChanged and ShowError handlers that
    /// drive the whole dialog.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatNumberForm));
      this.hlpProvider = new System.Windows.Forms.HelpProvider();
      this.btnCancel = new System.Windows.Forms.Button();
      this.grdPreview = new SpreadsheetGear.Windows.Forms.WorkbookView();
      this.btnOK = new System.Windows.Forms.Button();
      this.lbxCategory = new System.Windows.Forms.ListBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.lbxFormat = new System.Windows.Forms.ListBox();
      this.label3 = new System.Windows.Forms.Label();
      this.etfFormat = new System.Windows.Forms.TextBox();
      this.pnlPreview = new System.Windows.Forms.Panel();
      this.pnlPreview.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult =
  System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.hlpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // grdPreview
      // 
      this.grdPreview.AllowEditCommands = false;
      this.grdPreview.AllowRangeExplorer = false;
      this.grdPreview.AllowShapeExplorer = false;
      this.grdPreview.AllowWorkbookDesigner = false;
      this.grdPreview.AllowWorkbookExplorer = false;
      resources.ApplyResources(this.grdPreview, "grdPreview");
      this.grdPreview.Name = "grdPreview";
      this.hlpProvider.SetShowHelp(this.grdPreview, ((bool)(resources.GetObject("grdPreview.ShowHelp"))));
      this.grdPreview.TabStop = false;
      this.grdPreview.WorkbookSetState = resources.GetString("grdPreview.WorkbookSetState");
      this.grdPreview.ShowError += new SpreadsheetGear.Windows.Forms.ShowErrorEventHandler(this.grdPreview_ShowError);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // lbxCategory
      // 
      this.lbxCategory.FormattingEnabled = true;
      resources.ApplyResources(this.lbxCategory, "lbxCategory");
      this.lbxCategory.Name = "lbxCategory";
      this.lbxCategory.SelectedIndexChanged += new System.EventHandler(this.lbxCategory_SelectedIndexChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // lbxFormat
      // 
      this.lbxFormat.FormattingEnabled = true;
      resources.ApplyResources(this.lbxFormat, "lbxFormat");
      this.lbxFormat.Name = "lbxFormat";
      this.lbxFormat.SelectedIndexChanged += new System.EventHandler(this.lbxFormat_SelectedIndexChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // etfFormat
      // 
      resources.ApplyResources(this.etfFormat, "etfFormat");
      this.etfFormat.Name = "etfFormat";
      this.etfFormat.TextChanged += new System.EventHandler(this.etfFormat_TextChanged);
      // 
      // pnlPreview
      // 
      this.pnlPreview.Controls.Add(this.grdPreview);
      resources.ApplyResources(this.pnlPreview, "pnlPreview");
      this.pnlPreview.Name = "pnlPreview";
      // 
      // FormatNumberForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pnlPreview);
      this.Controls.Add(this.etfFormat);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.lbxFormat);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lbxCategory);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.hlpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.hlpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormatNumberForm";
      this.hlpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.FormatNumberForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormatNumberForm_HelpRequested);
      this.pnlPreview.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #region private declarations
    //information to hold
    private object m_val1;
    /// <summary>
    /// Raw values of the range's first two cells, written to A1 and B1 of the preview; both stay
    /// null until Init assigns them.
    /// </summary>
    private object m_val2;

    private NortaRaController m_ctrllr;

    private System.ComponentModel.IContainer components;
    private HelpProvider hlpProvider;
    private Button btnOK;
    private Button btnCancel;
    /// <summary>
    /// Preview grid; UpdatePreview and the Load handler touch it only between GetLock and
    /// ReleaseLock.
    /// </summary>
    private WorkbookView grdPreview;
    private ListBox lbxCategory;
    private Label label1;
    private Label label2;
    private ListBox lbxFormat;
    private Label label3;
    private TextBox etfFormat;
    private Panel pnlPreview;
    #endregion
  }
}
