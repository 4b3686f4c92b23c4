using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using IZLocalization;
using NortaRa.Controls;
using NortaRa.Properties;

namespace NortaRa
{
	/// <summary>
	/// The grid window NortaRaController.CreateForm builds: the WorkbookView under a menu, the main
	/// and font tool strips and a formula strip. Menus and buttons open the dialogs and run the
	/// IZCommands through the controller's IZCommandManager, or pass requests on to the host.
	/// </summary>
	public class NortaRaForm : Form
	{
		public NortaRaForm(NortaRaController _ctrllr)
		{
			m_ctrllr = _ctrllr;
			InitializeComponent();
		}

		#region Members used by the controller

		internal MenuStrip menuMain;
		internal ToolStrip toolstripMain;
		internal ToolStrip toolstripFont;
		internal ToolStrip toolstripFormula;
		internal OfficeColorPicker copBack;
		internal OfficeColorPicker copFont;
		internal bool m_fDuringCellEdit;
		internal string m_strReportFilename = string.Empty;
		internal string m_strReportDirectory = string.Empty;

		public WorkbookView WorkbookView
		{
			get { return m_view; }
		}

		public bool ToolstripFormulaVisible
		{
			get { return toolstripFormula.Visible; }
			set { toolstripFormula.Visible = value; }
		}

		/// <summary>
		/// Fills what depends on the thread cultures the controller has set: the quick number
		/// formats of the cell culture and the B/I/U glyphs of the UI language.
		/// </summary>
		public void InitFormatMenus()
		{
			btnNumber.Tag = IZFormatManager.GetFormatString(IZFormatStrings.Nummer0000);
			btnCurrency.Tag = IZFormatManager.GetFormatString(IZFormatStrings.Waehrung000);
			btnPercent.Tag = IZFormatManager.GetFormatString(IZFormatStrings.Prozent00);
			btnDate.Tag = IZFormatManager.GetFormatString(IZFormatStrings.Datum000);
			btnTime.Tag = IZFormatManager.GetFormatString(IZFormatStrings.Zeit000);
			string strLang = "_" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();
			btnBold.Image = LocalizedBitmap("BitmapBold", strLang);
			btnItalic.Image = LocalizedBitmap("BitmapItalic", strLang);
			btnUnderline.Image = LocalizedBitmap("BitmapUnderline", strLang);
		}

		public void SetColorPickerColors(Color _clrFont, Color _clrBack)
		{
			copFont.Color = _clrFont;
			// No fill shows as the picker's automatic colour.
			copBack.Color = _clrBack == Color.Transparent ? copBack.ColorAutomatic : _clrBack;
		}

		/// <summary>
		/// Brings undo/redo, the toggles and the formula strip in line with the workbook and the
		/// selection.
		/// </summary>
		public void UpdateToolbar()
		{
			IZCommandManager cmdmngr = m_ctrllr.CommandManager;
			if (cmdmngr == null || m_ctrllr.IsDuringUpdate)
				return;
			m_view.GetLock();
			try
			{
				// The captions are empty while there is nothing to undo (redo).
				string strUndo = cmdmngr.UndoDisplayText, strRedo = cmdmngr.RedoDisplayText;
				mnuUndo.Enabled = btnUndo.Enabled = strUndo.Length > 0;
				mnuUndo.Text = "&Undo " + strUndo;
				mnuRedo.Enabled = btnRedo.Enabled = strRedo.Length > 0;
				mnuRedo.Text = "&Redo " + strRedo;
				btnUndo.ToolTipText = mnuUndo.Text.Replace("&", "");
				btnRedo.ToolTipText = mnuRedo.Text.Replace("&", "");
				mnuFormulaColumn.Checked = m_ctrllr.HasLeftFormulaColumn;
				IRange range = m_view.RangeSelection;
				if (range != null)
				{
					IFont font = range.Font;
					btnBold.Checked = font.Bold;
					btnItalic.Checked = font.Italic;
					btnUnderline.Checked = font.Underline != UnderlineStyle.None;
					btnMerge.Checked = range.MergeCells;
					if (!cbxFontName.Focused)
						cbxFontName.Text = font.Name;
					if (!cbxFontSize.Focused)
						cbxFontSize.Text = font.Size.ToString(CultureInfo.CurrentCulture);
					lblAddress.Text = range[0, 0].GetAddress(false, false, ReferenceStyle.A1, false, null);
					lblFormula.Text = range[0, 0].Formula;
				}
			}
			catch (Exception e)
			{
				IZDumpManager.DumpException(e);
			}
			finally
			{
				m_view.ReleaseLock();
			}
		}

		public void CancelGridEditMode()
		{
			m_view.CancelEdit();
			m_fDuringCellEdit = false;
		}

		/// <summary>
		/// The report's file when one was opened or saved, else the folder offered for saving.
		/// </summary>
		public string GetReportPath()
		{
			return string.IsNullOrEmpty(m_strReportFilename) ? m_strReportDirectory : m_strReportFilename;
		}

		/// <summary>
		/// Not while a cell is being edited.
		/// </summary>
		public bool CanCloseWindow()
		{
			return !m_fDuringCellEdit;
		}

		#endregion

		#region Commands

		IRange Selection
		{
			get { return m_view.RangeSelection; }
		}

		/// <summary>
		/// Runs a command through the controller's command manager (which keeps it for undo).
		/// </summary>
		internal bool ExecuteCommand(Command _cmd)
		{
			bool fRes = false;
			m_view.GetLock();
			try
			{
				fRes = m_ctrllr.CommandManager.Execute(_cmd);
			}
			catch (Exception e)
			{
				IZDumpManager.DumpException(e);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			UpdateToolbar();
			return fRes;
		}

		internal void Undo()
		{
			m_ctrllr.CommandManager.Undo();
			UpdateToolbar();
		}

		internal void Redo()
		{
			m_ctrllr.CommandManager.Redo();
			UpdateToolbar();
		}

		void FormatNumber()
		{
			IRange range = Selection;
			using (FormatNumberForm dlg = new FormatNumberForm(m_ctrllr))
			{
				dlg.Init(range);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					ExecuteCommand(new IZCommandNumber(m_view, range, dlg.NumberFormat));
			}
		}

		void SetNumberFormat(object _sender, EventArgs _e)
		{
			ExecuteCommand(new IZCommandNumber(m_view, Selection, (string)((ToolStripItem)_sender).Tag));
		}

		void FormatBorder()
		{
			IRange range = Selection;
			IZCommandFormatData data = new IZCommandFormatData();
			data.Init(range);
			using (FormatBorderForm dlg = new FormatBorderForm(m_ctrllr))
			{
				dlg.Init(data);
				if (dlg.ShowDialog(this) == DialogResult.OK && data.m_fBordersChanged)
					ExecuteCommand(new IZCommandFormat(m_view, range, data));
			}
		}

		void FormatPattern()
		{
			IRange range = Selection;
			IZCommandFormatData data = new IZCommandFormatData();
			data.Init(range);
			using (FormatPatternForm dlg = new FormatPatternForm(m_ctrllr))
			{
				dlg.Init(data);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					ExecuteCommand(new IZCommandFormat(m_view, range, data));
			}
		}

		void ChangeInterior(Color _clr)
		{
			IZCommandFormatData data = new IZCommandFormatData();
			data.Init(Selection);
			data.ChangeInterior(_clr == copBack.ColorAutomatic ? Color.Transparent : _clr);
			ExecuteCommand(new IZCommandFormat(m_view, Selection, data));
		}

		void PageSetup()
		{
			using (PageSetupForm dlg = new PageSetupForm(m_ctrllr))
			{
				dlg.Init(m_view.ActiveWorksheet.PageSetup);
				dlg.ShowDialog(this);
			}
		}

		void InsertCells()
		{
			using (InsertCellsForm dlg = new InsertCellsForm(m_ctrllr))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
					ExecuteCommand(new CommandRange.Insert(Selection, dlg.InsertShiftDirection));
			}
		}

		void DeleteCells()
		{
			using (DeleteCellsForm dlg = new DeleteCellsForm(m_ctrllr))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
					ExecuteCommand(new CommandRange.Delete(Selection, dlg.DeleteShiftDirection));
			}
		}

		void ColumnWidthRowHeight(bool _fRowHeight)
		{
			IRange range = Selection;
			using (ColumnWidthRowHeightForm dlg = new ColumnWidthRowHeightForm(m_ctrllr, _fRowHeight))
			{
				dlg.Value = _fRowHeight ? range.RowHeight : range.ColumnWidth;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				if (_fRowHeight)
					ChangeRange(data => data.ChangeRowHeight(dlg.Value), "JalvoNix.CommandRowHeight", range);
				else
					ChangeRange(data => data.ChangeColumnWidth(dlg.Value), "JalvoNix.CommandColumnWidth", range);
			}
		}

		void ChangeRange(Action<IZCommandRangeData> _change, string _strKey, IRange _range = null)
		{
			IZCommandRangeData data = new IZCommandRangeData();
			_change(data);
			ExecuteCommand(new IZCommandRange(m_view, _range ?? Selection, data, IZResourceManager.GetString(_strKey)));
		}

		void ChangeFont(Action<IZCommandFontData> _change)
		{
			IZCommandFontData data = new IZCommandFontData();
			data.Init(Selection.Font);
			_change(data);
			ExecuteCommand(new IZCommandFont(m_view, Selection, data));
		}

		void ChangeAlignment(Action<IZCommandAlignmentData> _change)
		{
			IZCommandAlignmentData data = new IZCommandAlignmentData();
			data.Init(Selection);
			_change(data);
			ExecuteCommand(new IZCommandAlignment(m_view, Selection, data));
		}

		/// <summary>
		/// Several cells in a column (row): their sum goes into the cell below (right of) them.
		/// One cell: it gets the sum of the numbers right above it, else of those left of it.
		/// </summary>
		internal void AutoSum()
		{
			IRange range = Selection;
			IWorksheet sheet = m_view.ActiveWorksheet;
			IRange rangeToChange, rangeToCalculate, rangeToSelect = null;
			if (range.RowCount > 1 && range.ColumnCount == 1)
			{
				rangeToCalculate = range;
				rangeToChange = rangeToSelect = sheet.Cells[range.Row + range.RowCount, range.Column];
			}
			else if (range.ColumnCount > 1 && range.RowCount == 1)
			{
				rangeToCalculate = range;
				rangeToChange = rangeToSelect = sheet.Cells[range.Row, range.Column + range.ColumnCount];
			}
			else
			{
				int nRow = range.Row, nClm = range.Column;
				int nTop = nRow;
				while (nTop > 0 && sheet.Cells[nTop - 1, nClm].Value is double)
					nTop--;
				int nLeft = nClm;
				if (nTop == nRow)
					while (nLeft > 0 && sheet.Cells[nRow, nLeft - 1].Value is double)
						nLeft--;
				if (nTop == nRow && nLeft == nClm)
					return;
				rangeToChange = range[0, 0];
				rangeToCalculate = nTop < nRow ? sheet.Cells[nTop, nClm, nRow - 1, nClm] : sheet.Cells[nRow, nLeft, nRow, nClm - 1];
			}
			ExecuteCommand(new IZCommandAutoSum(m_view, range, rangeToChange, rangeToCalculate, rangeToSelect));
		}

		void SaveAs()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = "Excel Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook (*.xls)|*.xls";
				dlg.InitialDirectory = m_strReportDirectory;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				if (!m_ctrllr.SaveAsReport(dlg.FileName))
					return;
				m_strReportFilename = dlg.FileName;
				m_ctrllr.RequestLogFileSaveToActionLogFile(dlg.FileName);
			}
		}

		void Print()
		{
			m_ctrllr.PrintReport();
			m_ctrllr.RequestLogFilePrintToActionLogFile(false);
		}

		#endregion

		#region Events

		void m_view_ShowError(object _sender, ShowErrorEventArgs _e)
		{
			// While the host feeds data the controller has error messages switched off.
			if (!IZErrorManager.ShowErrorMessages)
				_e.Handled = true;
		}

		void cbxFontName_Commit(object _sender, EventArgs _e)
		{
			string strName = cbxFontName.Text;
			if (strName.Length > 0 && strName != Selection.Font.Name)
				ChangeFont(data => data.ChangeFontName(strName));
		}

		void cbxFontSize_Commit(object _sender, EventArgs _e)
		{
			double rSize;
			if (double.TryParse(cbxFontSize.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out rSize) && rSize > 0 && rSize != Selection.Font.Size)
				ChangeFont(data => data.ChangeFontSize(rSize));
		}

		void cbx_KeyDown(object _sender, KeyEventArgs _e)
		{
			if (_e.KeyCode == Keys.Enter)
			{
				if (_sender == cbxFontName)
					cbxFontName_Commit(_sender, EventArgs.Empty);
				else
					cbxFontSize_Commit(_sender, EventArgs.Empty);
				m_view.Focus();
				_e.Handled = true;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs _e)
		{
			if (_e.CloseReason == CloseReason.UserClosing && !CanCloseWindow())
			{
				_e.Cancel = true;
				return;
			}
			base.OnFormClosing(_e);
		}

		protected override void OnFormClosed(FormClosedEventArgs _e)
		{
			base.OnFormClosed(_e);
			m_ctrllr.SetFormClosed();
		}

		#endregion

		#region InitializeComponent

		static Image LocalizedBitmap(string _strName, string _strLang)
		{
			return (Image)Resources.ResourceManager.GetObject(_strName + _strLang) ?? (Image)Resources.ResourceManager.GetObject(_strName);
		}

		static ToolStripMenuItem Item(string _strText, Image _img, Keys _keys, EventHandler _click)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(_strText, _img, _click);
			item.ShortcutKeys = _keys;
			return item;
		}

		static ToolStripButton Button(string _strText, Image _img, EventHandler _click)
		{
			ToolStripButton btn = new ToolStripButton(_strText, _img, _click);
			btn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			return btn;
		}

		void InitializeComponent()
		{
			this.m_view = new WorkbookView();
			this.menuMain = new MenuStrip();
			this.toolstripMain = new ToolStrip();
			this.toolstripFont = new ToolStrip();
			this.toolstripFormula = new ToolStrip();
			this.copBack = new OfficeColorPicker();
			this.copFont = new OfficeColorPicker();
			this.SuspendLayout();

			this.m_view.Dock = DockStyle.Fill;
			this.m_view.Name = "m_view";
			this.m_view.ShowError += new ShowErrorEventHandler(this.m_view_ShowError);
			this.m_view.RangeSelectionChanged += delegate { UpdateToolbar(); };
			this.m_view.CellBeginEdit += delegate { m_fDuringCellEdit = true; };
			this.m_view.CellEndEdit += delegate { m_fDuringCellEdit = false; UpdateToolbar(); };

			// File
			ToolStripMenuItem mnuFile = new ToolStripMenuItem("&File");
			mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
				Item("Save &As...", Resources.BitmapSave, Keys.Control | Keys.S, delegate { SaveAs(); }),
				new ToolStripSeparator(),
				Item("Page Set&up...", null, Keys.None, delegate { PageSetup(); }),
				Item("&Print", Resources.BitmapPrint, Keys.Control | Keys.P, delegate { Print(); }),
				new ToolStripSeparator(),
				Item("&Close", null, Keys.None, delegate { Close(); }) });

			// Edit
			this.mnuUndo = Item("&Undo", Resources.BitmapUndo, Keys.Control | Keys.Z, delegate { Undo(); });
			this.mnuRedo = Item("&Redo", Resources.BitmapRedo, Keys.Control | Keys.Y, delegate { Redo(); });
			ToolStripMenuItem mnuEdit = new ToolStripMenuItem("&Edit");
			mnuEdit.DropDownItems.AddRange(new ToolStripItem[] {
				mnuUndo, mnuRedo, new ToolStripSeparator(),
				Item("Cu&t", Resources.BitmapCut, Keys.Control | Keys.X, delegate { m_view.Cut(); }),
				Item("&Copy", Resources.BitmapCopy, Keys.Control | Keys.C, delegate { m_view.Copy(); }),
				Item("&Paste", Resources.BitmapPaste, Keys.Control | Keys.V, delegate { m_view.Paste(); UpdateToolbar(); }),
				new ToolStripSeparator(),
				Item("&Insert Cells...", null, Keys.None, delegate { InsertCells(); }),
				Item("&Delete Cells...", null, Keys.None, delegate { DeleteCells(); }) });

			// Format
			ToolStripMenuItem mnuColumn = new ToolStripMenuItem("&Column");
			mnuColumn.DropDownItems.AddRange(new ToolStripItem[] {
				Item("&Width...", null, Keys.None, delegate { ColumnWidthRowHeight(false); }),
				Item("&AutoFit", null, Keys.None, delegate { ChangeRange(data => data.SetOptimalColumnWidth(), "JalvoNix.CommandColumnWidth"); }),
				Item("&Hide", null, Keys.None, delegate { ChangeRange(data => data.ChangeColumnHide(), "JalvoNix.CommandColumnWidth", Selection.EntireColumn); }),
				Item("&Unhide", null, Keys.None, delegate { ChangeRange(data => data.ChangeColumnUnhide(), "JalvoNix.CommandColumnWidth", Selection.EntireColumn); }) });
			ToolStripMenuItem mnuRow = new ToolStripMenuItem("&Row");
			mnuRow.DropDownItems.AddRange(new ToolStripItem[] {
				Item("&Height...", null, Keys.None, delegate { ColumnWidthRowHeight(true); }),
				Item("&AutoFit", null, Keys.None, delegate { ChangeRange(data => data.SetOptimalRowHeight(), "JalvoNix.CommandRowHeight"); }),
				Item("&Hide", null, Keys.None, delegate { ChangeRange(data => data.ChangeRowHide(), "JalvoNix.CommandRowHeight", Selection.EntireRow); }),
				Item("&Unhide", null, Keys.None, delegate { ChangeRange(data => data.ChangeRowUnhide(), "JalvoNix.CommandRowHeight", Selection.EntireRow); }) });
			ToolStripMenuItem mnuFormat = new ToolStripMenuItem("F&ormat");
			mnuFormat.DropDownItems.AddRange(new ToolStripItem[] {
				Item("&Number...", Resources.BitmapNumber, Keys.Control | Keys.D1, delegate { FormatNumber(); }),
				Item("&Border...", Resources.BitmapBorder, Keys.None, delegate { FormatBorder(); }),
				Item("&Pattern...", Resources.BucketFill, Keys.None, delegate { FormatPattern(); }),
				new ToolStripSeparator(),
				Item("Align &Left", null, Keys.None, delegate { ChangeAlignment(data => data.ChangeHorzAlignment(HAlign.Left)); }),
				Item("&Center", null, Keys.None, delegate { ChangeAlignment(data => data.ChangeHorzAlignment(HAlign.Center)); }),
				Item("Align &Right", null, Keys.None, delegate { ChangeAlignment(data => data.ChangeHorzAlignment(HAlign.Right)); }),
				Item("Align &Top", null, Keys.None, delegate { ChangeAlignment(data => data.ChangeVertAlignment(VAlign.Top)); }),
				Item("Align Botto&m", null, Keys.None, delegate { ChangeAlignment(data => data.ChangeVertAlignment(VAlign.Bottom)); }),
				Item("&Wrap Text", null, Keys.None, delegate { ChangeAlignment(data => data.ChangeWordWrap(!Selection.WrapText)); }),
				Item("&Merge Cells", Resources.BitmapMerge, Keys.None, delegate { ChangeAlignment(data => data.ChangeMergeCells(!Selection.MergeCells)); }),
				new ToolStripSeparator(), mnuColumn, mnuRow, new ToolStripSeparator(),
				Item("&AutoSum", Resources.AutoSum, Keys.Alt | Keys.Shift | Keys.D0, delegate { AutoSum(); }) });

			// Data: requests to the host
			this.mnuFormulaColumn = Item("&Formula Column", null, Keys.None, delegate { m_ctrllr.ChangeLeftFormulaColumnMode(!m_ctrllr.HasLeftFormulaColumn); });
			ToolStripMenuItem mnuData = new ToolStripMenuItem("&Data");
			mnuData.DropDownItems.AddRange(new ToolStripItem[] {
				Item("&Refresh", Resources.BitmapRefresh, Keys.F5, delegate { m_ctrllr.RequestUpdate(); }),
				Item("&Select Attributes...", null, Keys.None, delegate { m_ctrllr.SelectReportedAttributes(); }),
				Item("S&et Attributes", null, Keys.None, delegate { m_ctrllr.RequestSetReportedAttributes(); }),
				mnuFormulaColumn, new ToolStripSeparator(),
				Item("Rese&t", null, Keys.None, delegate { m_ctrllr.RequestJalvoNixReset(); }),
				Item("Reset &All", null, Keys.None, delegate { m_ctrllr.RequestJalvoNixResetAll(); }),
				Item("Reset All (&2)", null, Keys.None, delegate { m_ctrllr.RequestJalvoNixResetAll2(); }) });
			this.menuMain.Items.AddRange(new ToolStripItem[] { mnuFile, mnuEdit, mnuFormat, mnuData });
			this.menuMain.Name = "menuMain";

			// Main tool strip
			this.btnUndo = Button("Undo", Resources.BitmapUndo, delegate { Undo(); });
			this.btnRedo = Button("Redo", Resources.BitmapRedo, delegate { Redo(); });
			this.btnNumber = Button("Number", Resources.BitmapNumber, SetNumberFormat);
			this.btnCurrency = Button("Currency", Resources.BitmapCurrency, SetNumberFormat);
			this.btnPercent = Button("Percent", Resources.BitmapPercent, SetNumberFormat);
			this.btnDate = Button("Date", Resources.BitmapDate, SetNumberFormat);
			this.btnTime = Button("Time", Resources.BitmapTime, SetNumberFormat);
			this.btnMerge = Button("Merge Cells", Resources.BitmapMerge, delegate { ChangeAlignment(data => data.ChangeMergeCells(!Selection.MergeCells)); });
			this.toolstripMain.Items.AddRange(new ToolStripItem[] {
				Button("Save As", Resources.BitmapSave, delegate { SaveAs(); }),
				Button("Print", Resources.BitmapPrint, delegate { Print(); }),
				Button("Page Setup", Resources.BitmapPreview, delegate { PageSetup(); }),
				new ToolStripSeparator(),
				Button("Cut", Resources.BitmapCut, delegate { m_view.Cut(); }),
				Button("Copy", Resources.BitmapCopy, delegate { m_view.Copy(); }),
				Button("Paste", Resources.BitmapPaste, delegate { m_view.Paste(); UpdateToolbar(); }),
				btnUndo, btnRedo, new ToolStripSeparator(),
				Button("Refresh", Resources.BitmapRefresh, delegate { m_ctrllr.RequestUpdate(); }),
				Button("AutoSum", Resources.AutoSum, delegate { AutoSum(); }),
				new ToolStripSeparator(), btnNumber, btnCurrency, btnPercent, btnDate, btnTime,
				Button("Border", Resources.BitmapBorder, delegate { FormatBorder(); }),
				btnMerge });
			this.toolstripMain.Name = "toolstripMain";

			// Font tool strip
			this.cbxFontName = new ToolStripComboBox("cbxFontName");
			this.cbxFontName.AutoSize = false;
			this.cbxFontName.Width = 150;
			foreach (FontFamily family in FontFamily.Families)
				this.cbxFontName.Items.Add(family.Name);
			this.cbxFontName.SelectedIndexChanged += new EventHandler(this.cbxFontName_Commit);
			this.cbxFontName.KeyDown += new KeyEventHandler(this.cbx_KeyDown);
			this.cbxFontSize = new ToolStripComboBox("cbxFontSize");
			this.cbxFontSize.AutoSize = false;
			this.cbxFontSize.Width = 50;
			this.cbxFontSize.Items.AddRange(new object[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "24", "28", "36" });
			this.cbxFontSize.SelectedIndexChanged += new EventHandler(this.cbxFontSize_Commit);
			this.cbxFontSize.KeyDown += new KeyEventHandler(this.cbx_KeyDown);
			this.btnBold = Button("Bold", Resources.BitmapBold, delegate { ChangeFont(data => data.ChangeBold(!Selection.Font.Bold)); });
			this.btnItalic = Button("Italic", Resources.BitmapItalic, delegate { ChangeFont(data => data.ChangeItalic(!Selection.Font.Italic)); });
			this.btnUnderline = Button("Underline", Resources.BitmapUnderline, delegate { ChangeFont(data => data.ChangeUnderline(Selection.Font.Underline == UnderlineStyle.None)); });
			this.copBack.Name = "copBack";
			this.copBack.Colors = new Excel2007Colors();
			this.copBack.TextColorAutomaticKey = "Transparent";
			this.copBack.Color = Color.White;
			this.copBack.ColorAutomatic = SystemColors.Window;
			this.copBack.SelectedColorChanged += delegate { ChangeInterior(copBack.Color); };
			this.copFont.Name = "copFont";
			this.copFont.Colors = new Excel2007Colors();
			this.copFont.ColorAutomatic = SystemColors.WindowText;
			this.copFont.SelectedColorChanged += delegate { ChangeFont(data => data.ChangeFontColor(copFont.Color)); };
			ToolStripLabel lblBack = new ToolStripLabel(Resources.BucketFill);
			ToolStripLabel lblFont = new ToolStripLabel(Resources.PenDraw);
			this.toolstripFont.Items.AddRange(new ToolStripItem[] {
				cbxFontName, cbxFontSize, btnBold, btnItalic, btnUnderline, new ToolStripSeparator(),
				Button("Align Left", null, delegate { ChangeAlignment(data => data.ChangeHorzAlignment(HAlign.Left)); }),
				Button("Center", null, delegate { ChangeAlignment(data => data.ChangeHorzAlignment(HAlign.Center)); }),
				Button("Align Right", null, delegate { ChangeAlignment(data => data.ChangeHorzAlignment(HAlign.Right)); }),
				new ToolStripSeparator(), lblBack, new ToolStripControlHost(copBack), lblFont, new ToolStripControlHost(copFont) });
			foreach (ToolStripItem item in this.toolstripFont.Items)
				if (item.DisplayStyle == ToolStripItemDisplayStyle.Image && item.Image == null)
					item.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolstripFont.Name = "toolstripFont";

			// Formula strip: address and formula of the active cell
			this.lblAddress = new ToolStripLabel();
			this.lblAddress.AutoSize = false;
			this.lblAddress.Width = 60;
			this.lblFormula = new ToolStripLabel();
			this.toolstripFormula.Items.AddRange(new ToolStripItem[] { lblAddress, new ToolStripSeparator(), lblFormula });
			this.toolstripFormula.Name = "toolstripFormula";
			this.toolstripFormula.GripStyle = ToolStripGripStyle.Hidden;

			this.Controls.Add(this.m_view);
			this.Controls.Add(this.toolstripFormula);
			this.Controls.Add(this.toolstripFont);
			this.Controls.Add(this.toolstripMain);
			this.Controls.Add(this.menuMain);
			this.MainMenuStrip = this.menuMain;
			this.ClientSize = new Size(900, 600);
			this.Name = "NortaRaForm";
			this.Text = "NortaRa";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Fields

		private NortaRaController m_ctrllr;
		private WorkbookView m_view;
		private ToolStripMenuItem mnuUndo;
		private ToolStripMenuItem mnuRedo;
		private ToolStripMenuItem mnuFormulaColumn;
		private ToolStripButton btnUndo;
		private ToolStripButton btnRedo;
		private ToolStripButton btnNumber;
		private ToolStripButton btnCurrency;
		private ToolStripButton btnPercent;
		private ToolStripButton btnDate;
		private ToolStripButton btnTime;
		private ToolStripButton btnMerge;
		private ToolStripButton btnBold;
		private ToolStripButton btnItalic;
		private ToolStripButton btnUnderline;
		private ToolStripComboBox cbxFontName;
		private ToolStripComboBox cbxFontSize;
		private ToolStripLabel lblAddress;
		private ToolStripLabel lblFormula;

		#endregion
	}
}
