/*
 * Runs a tabbed page-setup dialog that edits a SpreadsheetGear IPageSetup in place. The caller
 * builds the form with a controller, calls Init to copy the page's settings into the controls, and
 * then shows it. Nothing is written back until OK is pressed and CheckValid accepts the first page
 * number. At that point btnOK_Click copies the controls into the same IPageSetup object. Margins
 * are shown in inches (points divided by 72) and converted back to points on save. Help requests
 * set the help title from the controller's product name.
 */
#region Using directives

using System;
using System.DirectoryServices;
using System.Windows.Forms;
using IZLocalization;

#endregion

namespace NortaRa
{
    /// <summary>
    /// Summary description for PageSetup.
    /// </summary>
    public class PageSetupForm : Form
    {
        /// <summary>
        /// The page setup being edited. Init assigns it, and only btnOK_Click writes to it, so Init
        /// must run before OK can be pressed.
        /// </summary>
        private SpreadsheetGear.IPageSetup m_page;
        /// <summary>
        /// Used only to supply the product name for the help window title.
        /// </summary>
        private NortaRaController m_ctrllr;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// CheckValid switches this control to tpgPage so the invalid field is visible when it gets
        /// focus.
        /// </summary>
        private System.Windows.Forms.TabControl tabPageSetup;
        private System.Windows.Forms.TabPage tpgPage;
        private System.Windows.Forms.TabPage tpgMargins;
        private System.Windows.Forms.TabPage tpgHeader;
        private System.Windows.Forms.TabPage tpgFooter;
        private System.Windows.Forms.TabPage tpgSheet;

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudRightMargin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudLeftMargin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudBottomMargin;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// The six margin spinners hold inches with two decimals, from 0 to 5, which is 0 to 360
        /// points. Init assigns Value directly, so a page margin above 360 points is out of range
        /// for NumericUpDown and makes it throw.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudTopMargin;
        private System.Windows.Forms.GroupBox grpHeaderFooter;
        private System.Windows.Forms.GroupBox grpMargins;
        private System.Windows.Forms.CheckBox chkCenterVertically;
        private System.Windows.Forms.CheckBox chkCenterHorizontally;
        private System.Windows.Forms.GroupBox grpCenterPage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudFooterMargin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudHeaderMargin;
        private DirectoryEntry directoryEntry1;
        private RadioButton rbtLandscape;
        private RadioButton rbtPortrait;
        private Label lblFitToPagesWide;
        private NumericUpDown nudFitToPagesTall;
        /// <summary>
        /// Both fit-to-pages spinners have a minimum of 1 page.
        /// </summary>
        private NumericUpDown nudFitToPagesWide;
        /// <summary>
        /// Zoom percent runs from 10 to 400, starting at 100; Init's assignment of the page's Zoom
        /// must fall in this range.
        /// </summary>
        private NumericUpDown nudZoom;
        private RadioButton rbtFitToPages;
        private RadioButton rbtZoom;
        /// <summary>
        /// A free-text field rather than a spinner, so CheckValid has to confirm it parses as an
        /// Int32.
        /// </summary>
        private TextBox etfFirstPageNumber;
        private Label lblFirstPageNumber;
        private Label lblFitToPagesTall;
        private GroupBox grpOrientation;
        private Label lblLeftHeader;
        private TextBox etfRightHeader;
        private TextBox etfCenterHeader;
        private TextBox etfLeftHeader;
        private Label lblCenterHeader;
        private Label lblRightHeader;
        private TextBox etfRightFooter;
        /// <summary>
        /// Edited text maps an empty string to and from a three-space CenterFooter; see Init and
        /// btnOK_Click.
        /// </summary>
        private TextBox etfCenterFooter;
        private TextBox etfLeftFooter;
        private Label label7;
        private Label label8;
        private Label label9;
        private GroupBox grpOrder;
        private CheckBox chkPrintHeadings;
        private CheckBox chkBlackAndWhite;
        private CheckBox chkGridlines;
        private RadioButton rbtOrderOverDown;
        private RadioButton rbtOrderDownOver;
        private GroupBox grpPrintTitles;
        private Label lblPrintTitleRows;
        private GroupBox grpPrintoptions;
        private TextBox etfPrintTitleColumns;
        private Label lblPrintTitleColumns;
        private TextBox etfPrintTitleRows;
        private GroupBox grpScaling;
        private GroupBox grpFirstPageNumberOptions;
        private TextBox etfPrintArea;
        private Label label10;
        private HelpProvider hlpProvider;

        public PageSetupForm(NortaRaController _ctrllr)
        {
            m_ctrllr = _ctrllr;

            InitializeComponent();
        }
        /// <summary>
        /// Runs before the dialog is shown, so HelpNamespace is set before any HelpRequested
        /// handler reads it.
        /// </summary>
        void PageSetupForm_Load(object _sender, EventArgs _e)
        {
            hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "datazoom/seite_einrichten_dialog.html";
        }

        /// <summary>
        /// Copies every setting into its control; must be called after construction and before the
        /// dialog is shown.
        /// </summary>
        public void Init(SpreadsheetGear.IPageSetup _page)
        {
            m_page = _page;
            etfFirstPageNumber.Text = _page.FirstPageNumber.ToString();

            // If Orientation is neither Landscape nor Portrait, neither button is checked, and OK
            // then saves Portrait.
            rbtLandscape.Checked = (_page.Orientation == SpreadsheetGear.PageOrientation.Landscape);
            rbtPortrait.Checked = (_page.Orientation == SpreadsheetGear.PageOrientation.Portrait);
            // Setting these radio buttons raises their CheckedChanged handlers, which set spinner
            // enablement unconditionally; the explicit Enabled assignments below make the final
            // state follow FitToPages whatever order the events arrive in.
            rbtZoom.Checked = !_page.FitToPages;
            rbtFitToPages.Checked = _page.FitToPages;
            nudZoom.Value = _page.Zoom;
            nudZoom.Enabled = !_page.FitToPages;
            nudFitToPagesTall.Value = _page.FitToPagesTall;
            nudFitToPagesWide.Value = _page.FitToPagesWide;
            nudFitToPagesTall.Enabled = _page.FitToPages;
            nudFitToPagesWide.Enabled = _page.FitToPages;

            /////////////////////// MARGINS
            nudBottomMargin.Value = this.ConvertPointsToLocalUnit(_page.BottomMargin);
            nudLeftMargin.Value = this.ConvertPointsToLocalUnit(_page.LeftMargin);
            nudRightMargin.Value = this.ConvertPointsToLocalUnit(_page.RightMargin);
            nudTopMargin.Value = this.ConvertPointsToLocalUnit(_page.TopMargin);
            nudHeaderMargin.Value = this.ConvertPointsToLocalUnit(_page.HeaderMargin);
            nudFooterMargin.Value = this.ConvertPointsToLocalUnit(_page.FooterMargin);
            chkCenterHorizontally.Checked = _page.CenterHorizontally;
            chkCenterVertically.Checked = _page.CenterVertically;

            /////////////////////// HEADER-FOOTER
            etfLeftHeader.Text = _page.LeftHeader;
            etfCenterHeader.Text = _page.CenterHeader;
            etfRightHeader.Text = _page.RightHeader;
            etfLeftFooter.Text = _page.LeftFooter;
            // A center footer of exactly three spaces is shown as empty; btnOK_Click turns empty
            // text back into three spaces, so the two mappings must change together.
            etfCenterFooter.Text = (_page.CenterFooter == "   ") ? string.Empty : _page.CenterFooter;
            etfRightFooter.Text = _page.RightFooter;

            ////////////////////// SHEET
            etfPrintArea.Text = _page.PrintArea;
            etfPrintTitleColumns.Text = _page.PrintTitleColumns;
            etfPrintTitleRows.Text = _page.PrintTitleRows;
            chkBlackAndWhite.Checked = _page.BlackAndWhite;
            chkGridlines.Checked = _page.PrintGridlines;
            chkPrintHeadings.Checked = _page.PrintHeadings;
            // Neither order button is checked for other Order values; OK then saves OverThenDown.
            rbtOrderDownOver.Checked = (_page.Order == SpreadsheetGear.Order.DownThenOver);
            rbtOrderOverDown.Checked = (_page.Order == SpreadsheetGear.Order.OverThenDown);
        }

        /// <summary>
        /// Points to inches, e.g. 54 points / 72 = 0.75.
        /// </summary>
        protected decimal ConvertPointsToLocalUnit(double _rPoint)
        {
            return (decimal)(_rPoint / 72.0);
        }

        /// <summary>
        /// Inverse of ConvertPointsToLocalUnit, e.g. 0.75 * 72 = 54 points.
        /// </summary>
        protected double ConvertLocalUnitToPoints(decimal _rUnit)
        {
            return ((double)_rUnit * 72.0);
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, so this also runs when rbtZoom is
        /// cleared; the other handler, raised for rbtFitToPages in the same switch, sets the
        /// opposite state.
        /// </summary>
        private void rbtZoom_CheckedChanged(object _sender, EventArgs _e)
        {
            nudZoom.Enabled = true;
            nudFitToPagesTall.Enabled = false;
            nudFitToPagesWide.Enabled = false;
        }

        private void rbtFitToPages_CheckedChanged(object _sender, EventArgs _e)
        {
            nudZoom.Enabled = false;
            nudFitToPagesTall.Enabled = true;
            nudFitToPagesWide.Enabled = true;
        }

        /// <summary>
        /// Validates only the first page number; it returns false after telling the user and moving
        /// focus to the bad field.
        /// </summary>
        private bool CheckValid()
        {
            bool bRetVal = true;

            #region PageTab
            // FirstPageNumber
            try
            {
                // Convert.ToInt32(string) throws FormatException for empty or non-numeric text and
                // OverflowException outside the Int32 range, e.g. "abc" or "99999999999"; both
                // land in the catch.
                System.Convert.ToInt32(this.etfFirstPageNumber.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Ungültiger Wert im Feld 'First Page Number'");
                this.tabPageSetup.SelectedTab = this.tpgPage;
                this.etfFirstPageNumber.Focus();
                return false;
            }
            #endregion PageTab

            return bRetVal;
        }

        /// <summary>
        /// Writes the controls to m_page only when validation passes; Cancel, which has
        /// DialogResult.Cancel, leaves m_page untouched.
        /// </summary>
        private void btnOK_Click(object _sender, EventArgs _e)
        {
            if (CheckValid())
            {
                // Make sure that this is first. Changing FitToPages removes the correct values.
                m_page.FirstPageNumber = System.Convert.ToInt32(this.etfFirstPageNumber.Text);
                m_page.Orientation = (rbtLandscape.Checked == true) ? SpreadsheetGear.PageOrientation.Landscape : SpreadsheetGear.PageOrientation.Portrait;
                m_page.FitToPages = rbtFitToPages.Checked;
                // Only the active scaling mode's values are written; the other mode's values on
                // the page stay as they were.
                if (rbtFitToPages.Checked == true)
                {
                    m_page.FitToPagesTall = System.Convert.ToInt32(nudFitToPagesTall.Value);
                    m_page.FitToPagesWide = System.Convert.ToInt32(nudFitToPagesWide.Value);
                }
                else
                {
                    m_page.Zoom = System.Convert.ToInt32(nudZoom.Value);
                }
                ///////////////////////// MARGINS
                m_page.BottomMargin = this.ConvertLocalUnitToPoints(nudBottomMargin.Value);
                m_page.LeftMargin = this.ConvertLocalUnitToPoints(nudLeftMargin.Value);
                m_page.RightMargin = this.ConvertLocalUnitToPoints(nudRightMargin.Value);
                m_page.TopMargin = this.ConvertLocalUnitToPoints(nudTopMargin.Value);
                m_page.HeaderMargin = this.ConvertLocalUnitToPoints(nudHeaderMargin.Value);
                m_page.FooterMargin = this.ConvertLocalUnitToPoints(nudFooterMargin.Value);
                m_page.CenterHorizontally = chkCenterHorizontally.Checked;
                m_page.CenterVertically = chkCenterVertically.Checked;

                ///////////////////////////////////// HEADER-FOOTER
                m_page.LeftHeader = etfLeftHeader.Text;
                m_page.CenterHeader = etfCenterHeader.Text;
                m_page.RightHeader = etfRightHeader.Text;
                m_page.LeftFooter = etfLeftFooter.Text;
                // Empty text is stored as three spaces, mirroring the mapping in Init.
                m_page.CenterFooter = string.IsNullOrEmpty(etfCenterFooter.Text) == true ? "   " : etfCenterFooter.Text;
                m_page.RightFooter = etfRightFooter.Text;

                /////////////////////////////////// SHEET
                m_page.PrintTitleColumns = etfPrintTitleColumns.Text;
                m_page.PrintTitleRows = etfPrintTitleRows.Text;
                m_page.PrintArea = etfPrintArea.Text;
                m_page.BlackAndWhite = chkBlackAndWhite.Checked;
                m_page.PrintGridlines = chkGridlines.Checked;
                m_page.PrintHeadings = chkPrintHeadings.Checked;
                // Any state other than DownOver checked, including neither button checked, saves
                // OverThenDown.
                m_page.Order = (rbtOrderDownOver.Checked == true) ? SpreadsheetGear.Order.DownThenOver : SpreadsheetGear.Order.OverThenDown;
                // Setting DialogResult on a dialog closes it with OK.
                this.DialogResult = DialogResult.OK;
            }
            else
                this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Wired to the form itself; does the same as PageSetupControl_HelpRequested, which is
        /// wired to the individual controls.
        /// </summary>
        void PageSetupForm_HelpRequested(object _sender, HelpEventArgs _hlpevent)
        {
            HtmlHelpInterop.SetHelpTitle(hlpProvider.HelpNamespace, m_ctrllr.ProductName);
        }

        void PageSetupControl_HelpRequested(object _sender, HelpEventArgs _hlpevent)
        {
            HtmlHelpInterop.SetHelpTitle(hlpProvider.HelpNamespace, m_ctrllr.ProductName);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSetupForm));
            this.tabPageSetup = new System.Windows.Forms.TabControl();
            this.tpgPage = new System.Windows.Forms.TabPage();
            this.grpFirstPageNumberOptions = new System.Windows.Forms.GroupBox();
            this.lblFirstPageNumber = new System.Windows.Forms.Label();
            this.etfFirstPageNumber = new System.Windows.Forms.TextBox();
            this.grpScaling = new System.Windows.Forms.GroupBox();
            this.rbtZoom = new System.Windows.Forms.RadioButton();
            this.rbtFitToPages = new System.Windows.Forms.RadioButton();
            this.nudZoom = new System.Windows.Forms.NumericUpDown();
            this.nudFitToPagesWide = new System.Windows.Forms.NumericUpDown();
            this.lblFitToPagesTall = new System.Windows.Forms.Label();
            this.nudFitToPagesTall = new System.Windows.Forms.NumericUpDown();
            this.lblFitToPagesWide = new System.Windows.Forms.Label();
            this.grpOrientation = new System.Windows.Forms.GroupBox();
            this.rbtPortrait = new System.Windows.Forms.RadioButton();
            this.rbtLandscape = new System.Windows.Forms.RadioButton();
            this.tpgMargins = new System.Windows.Forms.TabPage();
            this.grpMargins = new System.Windows.Forms.GroupBox();
            this.nudTopMargin = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudBottomMargin = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudLeftMargin = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudRightMargin = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.grpHeaderFooter = new System.Windows.Forms.GroupBox();
            this.nudHeaderMargin = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudFooterMargin = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.grpCenterPage = new System.Windows.Forms.GroupBox();
            this.chkCenterVertically = new System.Windows.Forms.CheckBox();
            this.chkCenterHorizontally = new System.Windows.Forms.CheckBox();
            this.tpgHeader = new System.Windows.Forms.TabPage();
            this.etfRightHeader = new System.Windows.Forms.TextBox();
            this.etfCenterHeader = new System.Windows.Forms.TextBox();
            this.etfLeftHeader = new System.Windows.Forms.TextBox();
            this.lblCenterHeader = new System.Windows.Forms.Label();
            this.lblRightHeader = new System.Windows.Forms.Label();
            this.lblLeftHeader = new System.Windows.Forms.Label();
            this.tpgFooter = new System.Windows.Forms.TabPage();
            this.etfRightFooter = new System.Windows.Forms.TextBox();
            this.etfCenterFooter = new System.Windows.Forms.TextBox();
            this.etfLeftFooter = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tpgSheet = new System.Windows.Forms.TabPage();
            this.grpPrintTitles = new System.Windows.Forms.GroupBox();
            this.etfPrintArea = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.etfPrintTitleColumns = new System.Windows.Forms.TextBox();
            this.lblPrintTitleColumns = new System.Windows.Forms.Label();
            this.etfPrintTitleRows = new System.Windows.Forms.TextBox();
            this.lblPrintTitleRows = new System.Windows.Forms.Label();
            this.grpPrintoptions = new System.Windows.Forms.GroupBox();
            this.chkBlackAndWhite = new System.Windows.Forms.CheckBox();
            this.chkPrintHeadings = new System.Windows.Forms.CheckBox();
            this.chkGridlines = new System.Windows.Forms.CheckBox();
            this.grpOrder = new System.Windows.Forms.GroupBox();
            this.rbtOrderOverDown = new System.Windows.Forms.RadioButton();
            this.rbtOrderDownOver = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.directoryEntry1 = new System.DirectoryServices.DirectoryEntry();
            this.hlpProvider = new System.Windows.Forms.HelpProvider();
            this.tabPageSetup.SuspendLayout();
            this.tpgPage.SuspendLayout();
            this.grpFirstPageNumberOptions.SuspendLayout();
            this.grpScaling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFitToPagesWide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFitToPagesTall)).BeginInit();
            this.grpOrientation.SuspendLayout();
            this.tpgMargins.SuspendLayout();
            this.grpMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTopMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBottomMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeftMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightMargin)).BeginInit();
            this.grpHeaderFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaderMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFooterMargin)).BeginInit();
            this.grpCenterPage.SuspendLayout();
            this.tpgHeader.SuspendLayout();
            this.tpgFooter.SuspendLayout();
            this.tpgSheet.SuspendLayout();
            this.grpPrintTitles.SuspendLayout();
            this.grpPrintoptions.SuspendLayout();
            this.grpOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageSetup
            // 
            this.tabPageSetup.Controls.Add(this.tpgPage);
            this.tabPageSetup.Controls.Add(this.tpgMargins);
            this.tabPageSetup.Controls.Add(this.tpgHeader);
            this.tabPageSetup.Controls.Add(this.tpgFooter);
            this.tabPageSetup.Controls.Add(this.tpgSheet);
            resources.ApplyResources(this.tabPageSetup, "tabPageSetup");
            this.tabPageSetup.Name = "tabPageSetup";
            this.tabPageSetup.SelectedIndex = 0;
            // 
            // tpgPage
            // 
            this.tpgPage.Controls.Add(this.grpFirstPageNumberOptions);
            this.tpgPage.Controls.Add(this.grpScaling);
            this.tpgPage.Controls.Add(this.grpOrientation);
            resources.ApplyResources(this.tpgPage, "tpgPage");
            this.tpgPage.Name = "tpgPage";
            this.tpgPage.UseVisualStyleBackColor = true;
            // 
            // grpFirstPageNumberOptions
            // 
            this.grpFirstPageNumberOptions.Controls.Add(this.lblFirstPageNumber);
            this.grpFirstPageNumberOptions.Controls.Add(this.etfFirstPageNumber);
            resources.ApplyResources(this.grpFirstPageNumberOptions, "grpFirstPageNumberOptions");
            this.grpFirstPageNumberOptions.Name = "grpFirstPageNumberOptions";
            this.grpFirstPageNumberOptions.TabStop = false;
            // 
            // lblFirstPageNumber
            // 
            resources.ApplyResources(this.lblFirstPageNumber, "lblFirstPageNumber");
            this.lblFirstPageNumber.Name = "lblFirstPageNumber";
            // 
            // etfFirstPageNumber
            // 
            this.hlpProvider.SetHelpKeyword(this.etfFirstPageNumber, resources.GetString("etfFirstPageNumber.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfFirstPageNumber, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfFirstPageNumber.HelpNavigator"))));
            resources.ApplyResources(this.etfFirstPageNumber, "etfFirstPageNumber");
            this.etfFirstPageNumber.Name = "etfFirstPageNumber";
            this.hlpProvider.SetShowHelp(this.etfFirstPageNumber, ((bool)(resources.GetObject("etfFirstPageNumber.ShowHelp"))));
            this.etfFirstPageNumber.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // grpScaling
            // 
            this.grpScaling.Controls.Add(this.rbtZoom);
            this.grpScaling.Controls.Add(this.rbtFitToPages);
            this.grpScaling.Controls.Add(this.nudZoom);
            this.grpScaling.Controls.Add(this.nudFitToPagesWide);
            this.grpScaling.Controls.Add(this.lblFitToPagesTall);
            this.grpScaling.Controls.Add(this.nudFitToPagesTall);
            this.grpScaling.Controls.Add(this.lblFitToPagesWide);
            resources.ApplyResources(this.grpScaling, "grpScaling");
            this.grpScaling.Name = "grpScaling";
            this.grpScaling.TabStop = false;
            // 
            // rbtZoom
            // 
            resources.ApplyResources(this.rbtZoom, "rbtZoom");
            this.hlpProvider.SetHelpKeyword(this.rbtZoom, resources.GetString("rbtZoom.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.rbtZoom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtZoom.HelpNavigator"))));
            this.rbtZoom.Name = "rbtZoom";
            this.hlpProvider.SetShowHelp(this.rbtZoom, ((bool)(resources.GetObject("rbtZoom.ShowHelp"))));
            this.rbtZoom.TabStop = true;
            this.rbtZoom.UseVisualStyleBackColor = true;
            this.rbtZoom.CheckedChanged += new System.EventHandler(this.rbtZoom_CheckedChanged);
            this.rbtZoom.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // rbtFitToPages
            // 
            resources.ApplyResources(this.rbtFitToPages, "rbtFitToPages");
            this.hlpProvider.SetHelpKeyword(this.rbtFitToPages, resources.GetString("rbtFitToPages.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.rbtFitToPages, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtFitToPages.HelpNavigator"))));
            this.rbtFitToPages.Name = "rbtFitToPages";
            this.hlpProvider.SetShowHelp(this.rbtFitToPages, ((bool)(resources.GetObject("rbtFitToPages.ShowHelp"))));
            this.rbtFitToPages.TabStop = true;
            this.rbtFitToPages.UseVisualStyleBackColor = true;
            this.rbtFitToPages.CheckedChanged += new System.EventHandler(this.rbtFitToPages_CheckedChanged);
            this.rbtFitToPages.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // nudZoom
            // 
            this.hlpProvider.SetHelpKeyword(this.nudZoom, resources.GetString("nudZoom.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudZoom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudZoom.HelpNavigator"))));
            resources.ApplyResources(this.nudZoom, "nudZoom");
            this.nudZoom.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.nudZoom.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudZoom.Name = "nudZoom";
            this.hlpProvider.SetShowHelp(this.nudZoom, ((bool)(resources.GetObject("nudZoom.ShowHelp"))));
            this.nudZoom.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudZoom.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // nudFitToPagesWide
            // 
            this.hlpProvider.SetHelpKeyword(this.nudFitToPagesWide, resources.GetString("nudFitToPagesWide.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudFitToPagesWide, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudFitToPagesWide.HelpNavigator"))));
            resources.ApplyResources(this.nudFitToPagesWide, "nudFitToPagesWide");
            this.nudFitToPagesWide.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFitToPagesWide.Name = "nudFitToPagesWide";
            this.hlpProvider.SetShowHelp(this.nudFitToPagesWide, ((bool)(resources.GetObject("nudFitToPagesWide.ShowHelp"))));
            this.nudFitToPagesWide.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFitToPagesWide.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // lblFitToPagesTall
            // 
            resources.ApplyResources(this.lblFitToPagesTall, "lblFitToPagesTall");
            this.lblFitToPagesTall.Name = "lblFitToPagesTall";
            // 
            // nudFitToPagesTall
            // 
            this.hlpProvider.SetHelpKeyword(this.nudFitToPagesTall, resources.GetString("nudFitToPagesTall.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudFitToPagesTall, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudFitToPagesTall.HelpNavigator"))));
            resources.ApplyResources(this.nudFitToPagesTall, "nudFitToPagesTall");
            this.nudFitToPagesTall.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFitToPagesTall.Name = "nudFitToPagesTall";
            this.hlpProvider.SetShowHelp(this.nudFitToPagesTall, ((bool)(resources.GetObject("nudFitToPagesTall.ShowHelp"))));
            this.nudFitToPagesTall.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFitToPagesTall.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // lblFitToPagesWide
            // 
            resources.ApplyResources(this.lblFitToPagesWide, "lblFitToPagesWide");
            this.lblFitToPagesWide.Name = "lblFitToPagesWide";
            // 
            // grpOrientation
            // 
            this.grpOrientation.Controls.Add(this.rbtPortrait);
            this.grpOrientation.Controls.Add(this.rbtLandscape);
            resources.ApplyResources(this.grpOrientation, "grpOrientation");
            this.grpOrientation.Name = "grpOrientation";
            this.grpOrientation.TabStop = false;
            // 
            // rbtPortrait
            // 
            resources.ApplyResources(this.rbtPortrait, "rbtPortrait");
            this.hlpProvider.SetHelpKeyword(this.rbtPortrait, resources.GetString("rbtPortrait.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.rbtPortrait, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtPortrait.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.rbtPortrait, resources.GetString("rbtPortrait.HelpString"));
            this.rbtPortrait.Name = "rbtPortrait";
            this.hlpProvider.SetShowHelp(this.rbtPortrait, ((bool)(resources.GetObject("rbtPortrait.ShowHelp"))));
            this.rbtPortrait.TabStop = true;
            this.rbtPortrait.UseVisualStyleBackColor = true;
            this.rbtPortrait.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // rbtLandscape
            // 
            resources.ApplyResources(this.rbtLandscape, "rbtLandscape");
            this.hlpProvider.SetHelpKeyword(this.rbtLandscape, resources.GetString("rbtLandscape.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.rbtLandscape, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtLandscape.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.rbtLandscape, resources.GetString("rbtLandscape.HelpString"));
            this.rbtLandscape.Name = "rbtLandscape";
            this.hlpProvider.SetShowHelp(this.rbtLandscape, ((bool)(resources.GetObject("rbtLandscape.ShowHelp"))));
            this.rbtLandscape.TabStop = true;
            this.rbtLandscape.UseVisualStyleBackColor = true;
            this.rbtLandscape.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // tpgMargins
            // 
            this.tpgMargins.Controls.Add(this.grpMargins);
            this.tpgMargins.Controls.Add(this.grpHeaderFooter);
            this.tpgMargins.Controls.Add(this.grpCenterPage);
            this.hlpProvider.SetHelpKeyword(this.tpgMargins, resources.GetString("tpgMargins.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.tpgMargins, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tpgMargins.HelpNavigator"))));
            resources.ApplyResources(this.tpgMargins, "tpgMargins");
            this.tpgMargins.Name = "tpgMargins";
            this.hlpProvider.SetShowHelp(this.tpgMargins, ((bool)(resources.GetObject("tpgMargins.ShowHelp"))));
            this.tpgMargins.UseVisualStyleBackColor = true;
            // 
            // grpMargins
            // 
            this.grpMargins.Controls.Add(this.nudTopMargin);
            this.grpMargins.Controls.Add(this.label1);
            this.grpMargins.Controls.Add(this.nudBottomMargin);
            this.grpMargins.Controls.Add(this.label2);
            this.grpMargins.Controls.Add(this.nudLeftMargin);
            this.grpMargins.Controls.Add(this.label3);
            this.grpMargins.Controls.Add(this.nudRightMargin);
            this.grpMargins.Controls.Add(this.label4);
            resources.ApplyResources(this.grpMargins, "grpMargins");
            this.grpMargins.Name = "grpMargins";
            this.grpMargins.TabStop = false;
            // 
            // nudTopMargin
            // 
            this.nudTopMargin.DecimalPlaces = 2;
            this.hlpProvider.SetHelpKeyword(this.nudTopMargin, resources.GetString("nudTopMargin.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudTopMargin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudTopMargin.HelpNavigator"))));
            resources.ApplyResources(this.nudTopMargin, "nudTopMargin");
            this.nudTopMargin.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudTopMargin.Name = "nudTopMargin";
            this.hlpProvider.SetShowHelp(this.nudTopMargin, ((bool)(resources.GetObject("nudTopMargin.ShowHelp"))));
            this.nudTopMargin.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nudBottomMargin
            // 
            this.nudBottomMargin.DecimalPlaces = 2;
            this.hlpProvider.SetHelpKeyword(this.nudBottomMargin, resources.GetString("nudBottomMargin.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudBottomMargin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudBottomMargin.HelpNavigator"))));
            resources.ApplyResources(this.nudBottomMargin, "nudBottomMargin");
            this.nudBottomMargin.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudBottomMargin.Name = "nudBottomMargin";
            this.hlpProvider.SetShowHelp(this.nudBottomMargin, ((bool)(resources.GetObject("nudBottomMargin.ShowHelp"))));
            this.nudBottomMargin.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nudLeftMargin
            // 
            this.nudLeftMargin.DecimalPlaces = 2;
            this.hlpProvider.SetHelpKeyword(this.nudLeftMargin, resources.GetString("nudLeftMargin.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudLeftMargin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudLeftMargin.HelpNavigator"))));
            resources.ApplyResources(this.nudLeftMargin, "nudLeftMargin");
            this.nudLeftMargin.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudLeftMargin.Name = "nudLeftMargin";
            this.hlpProvider.SetShowHelp(this.nudLeftMargin, ((bool)(resources.GetObject("nudLeftMargin.ShowHelp"))));
            this.nudLeftMargin.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // nudRightMargin
            // 
            this.nudRightMargin.DecimalPlaces = 2;
            this.hlpProvider.SetHelpKeyword(this.nudRightMargin, resources.GetString("nudRightMargin.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudRightMargin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudRightMargin.HelpNavigator"))));
            resources.ApplyResources(this.nudRightMargin, "nudRightMargin");
            this.nudRightMargin.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudRightMargin.Name = "nudRightMargin";
            this.hlpProvider.SetShowHelp(this.nudRightMargin, ((bool)(resources.GetObject("nudRightMargin.ShowHelp"))));
            this.nudRightMargin.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // grpHeaderFooter
            // 
            this.grpHeaderFooter.Controls.Add(this.nudHeaderMargin);
            this.grpHeaderFooter.Controls.Add(this.label5);
            this.grpHeaderFooter.Controls.Add(this.nudFooterMargin);
            this.grpHeaderFooter.Controls.Add(this.label6);
            resources.ApplyResources(this.grpHeaderFooter, "grpHeaderFooter");
            this.grpHeaderFooter.Name = "grpHeaderFooter";
            this.grpHeaderFooter.TabStop = false;
            // 
            // nudHeaderMargin
            // 
            this.nudHeaderMargin.DecimalPlaces = 2;
            this.hlpProvider.SetHelpKeyword(this.nudHeaderMargin, resources.GetString("nudHeaderMargin.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudHeaderMargin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudHeaderMargin.HelpNavigator"))));
            resources.ApplyResources(this.nudHeaderMargin, "nudHeaderMargin");
            this.nudHeaderMargin.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudHeaderMargin.Name = "nudHeaderMargin";
            this.hlpProvider.SetShowHelp(this.nudHeaderMargin, ((bool)(resources.GetObject("nudHeaderMargin.ShowHelp"))));
            this.nudHeaderMargin.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // nudFooterMargin
            // 
            this.nudFooterMargin.DecimalPlaces = 2;
            this.hlpProvider.SetHelpKeyword(this.nudFooterMargin, resources.GetString("nudFooterMargin.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.nudFooterMargin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("nudFooterMargin.HelpNavigator"))));
            resources.ApplyResources(this.nudFooterMargin, "nudFooterMargin");
            this.nudFooterMargin.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudFooterMargin.Name = "nudFooterMargin";
            this.hlpProvider.SetShowHelp(this.nudFooterMargin, ((bool)(resources.GetObject("nudFooterMargin.ShowHelp"))));
            this.nudFooterMargin.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // grpCenterPage
            // 
            this.grpCenterPage.Controls.Add(this.chkCenterVertically);
            this.grpCenterPage.Controls.Add(this.chkCenterHorizontally);
            resources.ApplyResources(this.grpCenterPage, "grpCenterPage");
            this.grpCenterPage.Name = "grpCenterPage";
            this.grpCenterPage.TabStop = false;
            // 
            // chkCenterVertically
            // 
            resources.ApplyResources(this.chkCenterVertically, "chkCenterVertically");
            this.hlpProvider.SetHelpKeyword(this.chkCenterVertically, resources.GetString("chkCenterVertically.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.chkCenterVertically, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkCenterVertically.HelpNavigator"))));
            this.chkCenterVertically.Name = "chkCenterVertically";
            this.hlpProvider.SetShowHelp(this.chkCenterVertically, ((bool)(resources.GetObject("chkCenterVertically.ShowHelp"))));
            this.chkCenterVertically.UseVisualStyleBackColor = true;
            this.chkCenterVertically.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // chkCenterHorizontally
            // 
            resources.ApplyResources(this.chkCenterHorizontally, "chkCenterHorizontally");
            this.hlpProvider.SetHelpKeyword(this.chkCenterHorizontally, resources.GetString("chkCenterHorizontally.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.chkCenterHorizontally, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkCenterHorizontally.HelpNavigator"))));
            this.chkCenterHorizontally.Name = "chkCenterHorizontally";
            this.hlpProvider.SetShowHelp(this.chkCenterHorizontally, ((bool)(resources.GetObject("chkCenterHorizontally.ShowHelp"))));
            this.chkCenterHorizontally.UseVisualStyleBackColor = true;
            this.chkCenterHorizontally.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // tpgHeader
            // 
            this.tpgHeader.Controls.Add(this.etfRightHeader);
            this.tpgHeader.Controls.Add(this.etfCenterHeader);
            this.tpgHeader.Controls.Add(this.etfLeftHeader);
            this.tpgHeader.Controls.Add(this.lblCenterHeader);
            this.tpgHeader.Controls.Add(this.lblRightHeader);
            this.tpgHeader.Controls.Add(this.lblLeftHeader);
            this.hlpProvider.SetHelpKeyword(this.tpgHeader, resources.GetString("tpgHeader.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.tpgHeader, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tpgHeader.HelpNavigator"))));
            resources.ApplyResources(this.tpgHeader, "tpgHeader");
            this.tpgHeader.Name = "tpgHeader";
            this.hlpProvider.SetShowHelp(this.tpgHeader, ((bool)(resources.GetObject("tpgHeader.ShowHelp"))));
            this.tpgHeader.UseVisualStyleBackColor = true;
            // 
            // etfRightHeader
            // 
            this.hlpProvider.SetHelpKeyword(this.etfRightHeader, resources.GetString("etfRightHeader.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfRightHeader, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfRightHeader.HelpNavigator"))));
            resources.ApplyResources(this.etfRightHeader, "etfRightHeader");
            this.etfRightHeader.Name = "etfRightHeader";
            this.hlpProvider.SetShowHelp(this.etfRightHeader, ((bool)(resources.GetObject("etfRightHeader.ShowHelp"))));
            this.etfRightHeader.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // etfCenterHeader
            // 
            this.hlpProvider.SetHelpKeyword(this.etfCenterHeader, resources.GetString("etfCenterHeader.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfCenterHeader, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfCenterHeader.HelpNavigator"))));
            resources.ApplyResources(this.etfCenterHeader, "etfCenterHeader");
            this.etfCenterHeader.Name = "etfCenterHeader";
            this.hlpProvider.SetShowHelp(this.etfCenterHeader, ((bool)(resources.GetObject("etfCenterHeader.ShowHelp"))));
            this.etfCenterHeader.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // etfLeftHeader
            // 
            this.hlpProvider.SetHelpKeyword(this.etfLeftHeader, resources.GetString("etfLeftHeader.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfLeftHeader, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfLeftHeader.HelpNavigator"))));
            resources.ApplyResources(this.etfLeftHeader, "etfLeftHeader");
            this.etfLeftHeader.Name = "etfLeftHeader";
            this.hlpProvider.SetShowHelp(this.etfLeftHeader, ((bool)(resources.GetObject("etfLeftHeader.ShowHelp"))));
            this.etfLeftHeader.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // lblCenterHeader
            // 
            resources.ApplyResources(this.lblCenterHeader, "lblCenterHeader");
            this.lblCenterHeader.Name = "lblCenterHeader";
            // 
            // lblRightHeader
            // 
            resources.ApplyResources(this.lblRightHeader, "lblRightHeader");
            this.lblRightHeader.Name = "lblRightHeader";
            // 
            // lblLeftHeader
            // 
            resources.ApplyResources(this.lblLeftHeader, "lblLeftHeader");
            this.lblLeftHeader.Name = "lblLeftHeader";
            // 
            // tpgFooter
            // 
            this.tpgFooter.Controls.Add(this.etfRightFooter);
            this.tpgFooter.Controls.Add(this.etfCenterFooter);
            this.tpgFooter.Controls.Add(this.etfLeftFooter);
            this.tpgFooter.Controls.Add(this.label7);
            this.tpgFooter.Controls.Add(this.label8);
            this.tpgFooter.Controls.Add(this.label9);
            this.hlpProvider.SetHelpKeyword(this.tpgFooter, resources.GetString("tpgFooter.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.tpgFooter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tpgFooter.HelpNavigator"))));
            resources.ApplyResources(this.tpgFooter, "tpgFooter");
            this.tpgFooter.Name = "tpgFooter";
            this.hlpProvider.SetShowHelp(this.tpgFooter, ((bool)(resources.GetObject("tpgFooter.ShowHelp"))));
            this.tpgFooter.UseVisualStyleBackColor = true;
            // 
            // etfRightFooter
            // 
            this.hlpProvider.SetHelpKeyword(this.etfRightFooter, resources.GetString("etfRightFooter.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfRightFooter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfRightFooter.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.etfRightFooter, resources.GetString("etfRightFooter.HelpString"));
            resources.ApplyResources(this.etfRightFooter, "etfRightFooter");
            this.etfRightFooter.Name = "etfRightFooter";
            this.hlpProvider.SetShowHelp(this.etfRightFooter, ((bool)(resources.GetObject("etfRightFooter.ShowHelp"))));
            this.etfRightFooter.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // etfCenterFooter
            // 
            this.hlpProvider.SetHelpKeyword(this.etfCenterFooter, resources.GetString("etfCenterFooter.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfCenterFooter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfCenterFooter.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.etfCenterFooter, resources.GetString("etfCenterFooter.HelpString"));
            resources.ApplyResources(this.etfCenterFooter, "etfCenterFooter");
            this.etfCenterFooter.Name = "etfCenterFooter";
            this.hlpProvider.SetShowHelp(this.etfCenterFooter, ((bool)(resources.GetObject("etfCenterFooter.ShowHelp"))));
            this.etfCenterFooter.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // etfLeftFooter
            // 
            this.hlpProvider.SetHelpKeyword(this.etfLeftFooter, resources.GetString("etfLeftFooter.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfLeftFooter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfLeftFooter.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.etfLeftFooter, resources.GetString("etfLeftFooter.HelpString"));
            resources.ApplyResources(this.etfLeftFooter, "etfLeftFooter");
            this.etfLeftFooter.Name = "etfLeftFooter";
            this.hlpProvider.SetShowHelp(this.etfLeftFooter, ((bool)(resources.GetObject("etfLeftFooter.ShowHelp"))));
            this.etfLeftFooter.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tpgSheet
            // 
            this.tpgSheet.Controls.Add(this.grpPrintTitles);
            this.tpgSheet.Controls.Add(this.grpPrintoptions);
            this.tpgSheet.Controls.Add(this.grpOrder);
            this.hlpProvider.SetHelpKeyword(this.tpgSheet, resources.GetString("tpgSheet.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.tpgSheet, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tpgSheet.HelpNavigator"))));
            resources.ApplyResources(this.tpgSheet, "tpgSheet");
            this.tpgSheet.Name = "tpgSheet";
            this.hlpProvider.SetShowHelp(this.tpgSheet, ((bool)(resources.GetObject("tpgSheet.ShowHelp"))));
            this.tpgSheet.UseVisualStyleBackColor = true;
            // 
            // grpPrintTitles
            // 
            this.grpPrintTitles.Controls.Add(this.etfPrintArea);
            this.grpPrintTitles.Controls.Add(this.label10);
            this.grpPrintTitles.Controls.Add(this.etfPrintTitleColumns);
            this.grpPrintTitles.Controls.Add(this.lblPrintTitleColumns);
            this.grpPrintTitles.Controls.Add(this.etfPrintTitleRows);
            this.grpPrintTitles.Controls.Add(this.lblPrintTitleRows);
            resources.ApplyResources(this.grpPrintTitles, "grpPrintTitles");
            this.grpPrintTitles.Name = "grpPrintTitles";
            this.grpPrintTitles.TabStop = false;
            // 
            // etfPrintArea
            // 
            this.hlpProvider.SetHelpKeyword(this.etfPrintArea, resources.GetString("etfPrintArea.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfPrintArea, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfPrintArea.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.etfPrintArea, resources.GetString("etfPrintArea.HelpString"));
            resources.ApplyResources(this.etfPrintArea, "etfPrintArea");
            this.etfPrintArea.Name = "etfPrintArea";
            this.hlpProvider.SetShowHelp(this.etfPrintArea, ((bool)(resources.GetObject("etfPrintArea.ShowHelp"))));
            this.etfPrintArea.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // etfPrintTitleColumns
            // 
            this.hlpProvider.SetHelpKeyword(this.etfPrintTitleColumns, resources.GetString("etfPrintTitleColumns.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfPrintTitleColumns, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfPrintTitleColumns.HelpNavigator"))));
            resources.ApplyResources(this.etfPrintTitleColumns, "etfPrintTitleColumns");
            this.etfPrintTitleColumns.Name = "etfPrintTitleColumns";
            this.hlpProvider.SetShowHelp(this.etfPrintTitleColumns, ((bool)(resources.GetObject("etfPrintTitleColumns.ShowHelp"))));
            this.etfPrintTitleColumns.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // lblPrintTitleColumns
            // 
            resources.ApplyResources(this.lblPrintTitleColumns, "lblPrintTitleColumns");
            this.lblPrintTitleColumns.Name = "lblPrintTitleColumns";
            // 
            // etfPrintTitleRows
            // 
            this.hlpProvider.SetHelpKeyword(this.etfPrintTitleRows, resources.GetString("etfPrintTitleRows.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.etfPrintTitleRows, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("etfPrintTitleRows.HelpNavigator"))));
            resources.ApplyResources(this.etfPrintTitleRows, "etfPrintTitleRows");
            this.etfPrintTitleRows.Name = "etfPrintTitleRows";
            this.hlpProvider.SetShowHelp(this.etfPrintTitleRows, ((bool)(resources.GetObject("etfPrintTitleRows.ShowHelp"))));
            this.etfPrintTitleRows.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // lblPrintTitleRows
            // 
            resources.ApplyResources(this.lblPrintTitleRows, "lblPrintTitleRows");
            this.lblPrintTitleRows.Name = "lblPrintTitleRows";
            // 
            // grpPrintoptions
            // 
            this.grpPrintoptions.Controls.Add(this.chkBlackAndWhite);
            this.grpPrintoptions.Controls.Add(this.chkPrintHeadings);
            this.grpPrintoptions.Controls.Add(this.chkGridlines);
            resources.ApplyResources(this.grpPrintoptions, "grpPrintoptions");
            this.grpPrintoptions.Name = "grpPrintoptions";
            this.grpPrintoptions.TabStop = false;
            // 
            // chkBlackAndWhite
            // 
            resources.ApplyResources(this.chkBlackAndWhite, "chkBlackAndWhite");
            this.hlpProvider.SetHelpKeyword(this.chkBlackAndWhite, resources.GetString("chkBlackAndWhite.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.chkBlackAndWhite, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkBlackAndWhite.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.chkBlackAndWhite, resources.GetString("chkBlackAndWhite.HelpString"));
            this.chkBlackAndWhite.Name = "chkBlackAndWhite";
            this.hlpProvider.SetShowHelp(this.chkBlackAndWhite, ((bool)(resources.GetObject("chkBlackAndWhite.ShowHelp"))));
            this.chkBlackAndWhite.UseVisualStyleBackColor = true;
            this.chkBlackAndWhite.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // chkPrintHeadings
            // 
            resources.ApplyResources(this.chkPrintHeadings, "chkPrintHeadings");
            this.hlpProvider.SetHelpKeyword(this.chkPrintHeadings, resources.GetString("chkPrintHeadings.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.chkPrintHeadings, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkPrintHeadings.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.chkPrintHeadings, resources.GetString("chkPrintHeadings.HelpString"));
            this.chkPrintHeadings.Name = "chkPrintHeadings";
            this.hlpProvider.SetShowHelp(this.chkPrintHeadings, ((bool)(resources.GetObject("chkPrintHeadings.ShowHelp"))));
            this.chkPrintHeadings.UseVisualStyleBackColor = true;
            this.chkPrintHeadings.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // chkGridlines
            // 
            resources.ApplyResources(this.chkGridlines, "chkGridlines");
            this.hlpProvider.SetHelpKeyword(this.chkGridlines, resources.GetString("chkGridlines.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.chkGridlines, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkGridlines.HelpNavigator"))));
            this.hlpProvider.SetHelpString(this.chkGridlines, resources.GetString("chkGridlines.HelpString"));
            this.chkGridlines.Name = "chkGridlines";
            this.hlpProvider.SetShowHelp(this.chkGridlines, ((bool)(resources.GetObject("chkGridlines.ShowHelp"))));
            this.chkGridlines.UseVisualStyleBackColor = true;
            this.chkGridlines.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // grpOrder
            // 
            this.grpOrder.Controls.Add(this.rbtOrderOverDown);
            this.grpOrder.Controls.Add(this.rbtOrderDownOver);
            resources.ApplyResources(this.grpOrder, "grpOrder");
            this.grpOrder.Name = "grpOrder";
            this.grpOrder.TabStop = false;
            // 
            // rbtOrderOverDown
            // 
            resources.ApplyResources(this.rbtOrderOverDown, "rbtOrderOverDown");
            this.hlpProvider.SetHelpKeyword(this.rbtOrderOverDown, resources.GetString("rbtOrderOverDown.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.rbtOrderOverDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtOrderOverDown.HelpNavigator"))));
            this.rbtOrderOverDown.Name = "rbtOrderOverDown";
            this.hlpProvider.SetShowHelp(this.rbtOrderOverDown, ((bool)(resources.GetObject("rbtOrderOverDown.ShowHelp"))));
            this.rbtOrderOverDown.TabStop = true;
            this.rbtOrderOverDown.UseVisualStyleBackColor = true;
            this.rbtOrderOverDown.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // rbtOrderDownOver
            // 
            resources.ApplyResources(this.rbtOrderDownOver, "rbtOrderDownOver");
            this.hlpProvider.SetHelpKeyword(this.rbtOrderDownOver, resources.GetString("rbtOrderDownOver.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this.rbtOrderDownOver, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtOrderDownOver.HelpNavigator"))));
            this.rbtOrderDownOver.Name = "rbtOrderDownOver";
            this.hlpProvider.SetShowHelp(this.rbtOrderDownOver, ((bool)(resources.GetObject("rbtOrderDownOver.ShowHelp"))));
            this.rbtOrderDownOver.TabStop = true;
            this.rbtOrderDownOver.UseVisualStyleBackColor = true;
            this.rbtOrderDownOver.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupControl_HelpRequested);
            // 
            // btnOK
            // 
            this.hlpProvider.SetHelpKeyword(this.btnOK, resources.GetString("btnOK.HelpKeyword"));
            this.hlpProvider.SetHelpString(this.btnOK, resources.GetString("btnOK.HelpString"));
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.hlpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.hlpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            this.hlpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.hlpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PageSetupForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabPageSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.hlpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageSetupForm";
            this.hlpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PageSetupForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PageSetupForm_HelpRequested);
            this.tabPageSetup.ResumeLayout(false);
            this.tpgPage.ResumeLayout(false);
            this.grpFirstPageNumberOptions.ResumeLayout(false);
            this.grpFirstPageNumberOptions.PerformLayout();
            this.grpScaling.ResumeLayout(false);
            this.grpScaling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFitToPagesWide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFitToPagesTall)).EndInit();
            this.grpOrientation.ResumeLayout(false);
            this.grpOrientation.PerformLayout();
            this.tpgMargins.ResumeLayout(false);
            this.grpMargins.ResumeLayout(false);
            this.grpMargins.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTopMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBottomMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeftMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightMargin)).EndInit();
            this.grpHeaderFooter.ResumeLayout(false);
            this.grpHeaderFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaderMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFooterMargin)).EndInit();
            this.grpCenterPage.ResumeLayout(false);
            this.grpCenterPage.PerformLayout();
            this.tpgHeader.ResumeLayout(false);
            this.tpgHeader.PerformLayout();
            this.tpgFooter.ResumeLayout(false);
            this.tpgFooter.PerformLayout();
            this.tpgSheet.ResumeLayout(false);
            this.grpPrintTitles.ResumeLayout(false);
            this.grpPrintTitles.PerformLayout();
            this.grpPrintoptions.ResumeLayout(false);
            this.grpPrintoptions.PerformLayout();
            this.grpOrder.ResumeLayout(false);
            this.grpOrder.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
