namespace NortaRa
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	using System.Drawing;
	using SpreadsheetGear;
	using SpreadsheetGear.Shapes;
	using SpreadsheetGear.Windows.Forms;
	using System.Data;
	using IZLocalization;

	// NortaRaController drives the SpreadsheetGear for .NET control used to present report data to the user.
	// It is created once per grid by the hosting native code and called to set up the grid, send data,
	// and notify the host (by posting window messages) about actions the user took on the grid.

	public class NortaRaController
	{
		/// <summary>
		/// Set by SetDataRange and ChangeLeftFormulaColumnMode. It spans the whole framed area, so
		/// index [0, x] is the header row and [r, c] is relative to m_nRow1/m_nClm1. The cell
		/// setters return early while it is null.
		/// </summary>
		SpreadsheetGear.IRange m_range;         // Note: For JalvoNix, m_range is a representation of the named range identified by the JalvoNixData or Data names.
		/// <summary>
		/// True only between BeginSetupGrid and EndSetupGrid. EndSetupGrid clears it in its finally
		/// block, so it is reset even when setup throws.
		/// </summary>
		bool m_fDuringUpdate;                   // Is an Update going on?

		IZCommandManager m_cmdmngr;

		protected NortaRaForm m_frmGrid;			    // The Windows Form that holds the SpreadsheetGear Grid control and any toolbars.
		protected WorkbookView m_view;   // the SpreadsheetGear for .NET WorkbookView user control instance.
		SpreadsheetGear.IWorksheet m_sheet;       // A member to track the current worksheet object to save on references to the workbook view's active worksheet.

		protected int 				   m_nHandle;                   // The handle identifying this particular grid instance to the host.
		public int m_hwndTable;                 // The windows HWND window handle for the parent process, such as the JalvoNix Form Window, which we use for posting messages back.

		/// <summary>
		/// Static, so tokens are unique across all grid instances in the process. It is incremented
		/// before use, so the first token handed out is 43.
		/// </summary>
		static uint			 s_nActionLoggingNextToken = 42;

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int GetSystemMetrics(int nIndex);

		/// <summary>
		/// Each instance keeps only the tokens it issued, so the host must query the controller
		/// that posted the token.
		/// </summary>
		Dictionary<uint, string>	 m_dictionaryActionLoggingActionParameter = new Dictionary<uint, string>();		 // Dictionary for tuple <ActionLoggingToken, strActionParamter>
		string				 m_strProductName = "";																	 // Product Name for Messagebox Title
		string				 m_strReportTitle = "";																	 // Report Title

		/// <summary>
		/// Stored 1-indexed, while SpreadsheetGear Cells[] is 0-indexed. That is why most cell
		/// accesses subtract 1. Example: m_nRow1 = 2 is Cells row 1.
		/// </summary>
		protected int m_nRow1 = 2;			// the top-left cell of the data range in Worksheet coordinates (non-zero-based)
		protected int m_nClm1 = 2;
		protected int m_nRow2 = 3;			// the bottom-right cell of the data range in Worksheet coordinates (non-zero-based)
		protected int m_nClm2 = 3;
		protected int m_cnFrameRows = 1;	// How many rows of padding atop and below the data
		/// <summary>
		/// Only 0 or 1. HasLeftFormulaColumn maps it to a bool, and GetActiveNamedData resets it on
		/// every call.
		/// </summary>
		protected int m_cnFrameClmsLeft;	// How many columns of "formula column" padding on the left
		protected int m_cnFrameClmsRight = 1; // How many columns of padding on the right
		protected bool m_fTemplateOpened;   // Track whether a template's open (so we know whether to attempt to use the JalvoNixData name or not during EndSetupGrid())
		protected bool m_fDefaultTemplate;	// Track whether a template is the default template for JalvoNix
		protected bool m_fUseDataTable;     // Track whether this JalvoNix window's grid data is from a data table, requiring no controller calls during EndSetupGrid() or other phases.
		protected bool m_fUpdateReport;		// Track whether this is an update or a template/import/filter/report
		protected bool m_fLinkedToJalvoNix;
		/// <summary>
		/// BeginSetupGrid captures this flag and EndSetupGrid writes it back. This keeps the setup
		/// writes from marking the workbook dirty.
		/// </summary>
		protected bool m_fReportModified;	// Need to track whether report is modified on BeginUpdate(), and make sure to recover back to that state in EndUpdate(), so that refreshes are change free.

		protected DataTable m_dt;

		protected int m_cnErrorMessages;
		protected bool m_fShowErrorMessage = true;

		public NortaRaController(int nHandle, int nLcidUI, int nLcidCells, bool isLinkedToJalvoNix)
		{
			m_nHandle = nHandle;
			m_fLinkedToJalvoNix = isLinkedToJalvoNix;
			try
			{
				// The Windows LCID is captured once per process, before any thread culture is
				// changed below. Later instances reuse it even though the culture has by then been
				// replaced.
				if(s_nLcidWindows == 0)
				{ // Was not set to system, for some reason.  Store it now.
					s_nLcidWindows = CultureInfo.CurrentCulture.LCID;
				}

				// Change the CultureInfo settings of the calling thread...
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(nLcidUI);
				// nLcidCells 0 means the cells use the UI culture, and 1 means the captured
				// Windows culture. Any other value is taken as an LCID directly.
				if (nLcidCells == 0)
					nLcidCells = nLcidUI;
				else if(nLcidCells == 1)
					nLcidCells = s_nLcidWindows; // LCID for Windows.  
				// This sets the culture of the calling thread, not of the grid alone, so it
				// affects number and date parsing on that thread. An invalid LCID throws and is
				// only logged, leaving the previous culture in place.
				Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(nLcidCells);
			}
			catch(Exception e)
			{
				IZDumpManager.DumpException(e);
			}
		}

		public void CreateForm(Int32 hwndTable, String productName, Boolean hideMenubars)
		{
			try
			{
				m_frmGrid = new NortaRaForm(this);

				// TouchMode handling for increasing toolbar/menubar size:
				if (Environment.OSVersion.Platform == PlatformID.Win32NT && GetSystemMetrics(11) > 48)
				{ // A large system icon width calls for larger toolbar and menubar images.
					m_frmGrid.menuMain.ImageScalingSize = new Size(48, 48);
					m_frmGrid.toolstripMain.ImageScalingSize = new Size(48, 48);
					m_frmGrid.copBack.Size = new Size(60, 46); //Resize the color swatch buttons.
					m_frmGrid.copFont.Size = new Size(60, 46); //Resize the color swatch buttons.
					m_frmGrid.toolstripFont.ImageScalingSize = new Size(48, 48);
				}

				if (hideMenubars == true)
				{
					HideMenubar();
				}

				m_view = m_frmGrid.WorkbookView;
				m_cmdmngr = new IZCommandManager(m_view);

				m_hwndTable = hwndTable;

				// If the view has no active sheet, the code falls back to the first worksheet. A
				// new worksheet is added only when that first entry is null.
				m_sheet = m_view.ActiveWorksheet;
				if (m_sheet == null)
				{
					IWorkbook wb = m_view.ActiveWorkbook;
					m_sheet = wb.Worksheets[0];
					if (m_sheet == null)
					{
						m_sheet = wb.Worksheets.Add();
					}
				}

				// This must run after m_frmGrid exists, because InitFormatMenus uses the form.
				// SetProductName also sets the global error message box title.
				SetProductName(productName); //Note: m_strProductName will also be set by a call to SetProductName() as the product name to display in MessageBox titles.
				m_frmGrid.InitFormatMenus();
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}


		// Determines whether the report exceeds the row or column limits of the .xls format.
		public bool HasReportTooManyRowsOrColumnsToSave()
		{
			bool fHasTooMany = false;
			try
			{
				m_view.GetLock();
				// UsedRange bottom and right values are 1-based (see the helpers below). The row
				// limit is compared with > 65536, and the column limit with > 256.
				fHasTooMany = this.GetBottomMostUsedRow() > 65536 || this.GetRightMostUsedColumn() > 256;
			}
			catch (Exception e)
			{
				IZDumpManager.DumpException(e);
				String strMessage = e.Message;
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return fHasTooMany;
		}

		// GetBottomMostUsedRow() - Call to get the ending row of the worksheet data that has values in it.  This is needed to check if there are 
		//							more than 65536 rows, which cannot be saved as an .xls file.
		internal int GetBottomMostUsedRow()
		{
			// Ending Row of the report
			int nRow2 = 0;

			SpreadsheetGear.IRange rangeUsed = m_sheet.UsedRange;
			if(rangeUsed != null)
			{
				// Row is 0-based, so Row + RowCount is the 1-based last used row. Example: Row 0
				// with RowCount 10 gives 10.
				nRow2 = rangeUsed.Row + rangeUsed.RowCount;
			}
			return nRow2;
		}

		// GetRightMostUsedColumn() - A method to get the ending column of the worksheet data that has values in it.  This is needed to check if there
		//							  are more than 256 columns, which cannot be saved as an .xls file.
		internal int GetRightMostUsedColumn()
		{
			// Ending Column of the report
			int nClm2 = 0;

			SpreadsheetGear.IRange rangeUsed = m_sheet.UsedRange;
			if (rangeUsed != null)
			{
				// This is the 1-based last used column. Example: Column 2 with ColumnCount 4 gives
				// 6.
				nClm2 = rangeUsed.Column + rangeUsed.ColumnCount;
			}
			return nClm2;
		}


		// Requests are sent to the host as posted window messages.
		internal void RequestUpdate()
		{
			// Posted, not sent, so the host handles it asynchronously. wParam is this grid's
			// handle so the host can tell the grids apart.
			Win32APICalls.PostMessage(m_hwndTable, 1286, m_nHandle, 0);   // request update
		}

		internal void SelectReportedAttributes()
		{
			Win32APICalls.PostMessage(m_hwndTable, 1289, m_nHandle, 0);   // request select attributes
		}

		internal void RequestSetReportedAttributes()
		{
			Win32APICalls.PostMessage(m_hwndTable, 1290, m_nHandle, 0);   // request set attributes
		}

		internal void RequestLogFileSaveToActionLogFile(String strActionParameter)
		{
			s_nActionLoggingNextToken++;
			// Dictionary.Add throws on a duplicate key. The static counter prevents duplicates
			// within one process until the uint wraps around.
			m_dictionaryActionLoggingActionParameter.Add(s_nActionLoggingNextToken, strActionParameter);
			// The token, not the string, travels in lParam. The host reads the text back through
			// GetActionLoggingActionParameter.
			Win32APICalls.PostMessage(m_hwndTable, 1294, m_nHandle, s_nActionLoggingNextToken);   // save report log file action
		}

		internal void RequestLogFilePrintToActionLogFile(bool isPreview)
		{
			// The host receives 1 for preview and 0 for print.
			System.Int32 nIsPreview = (isPreview == true)? 1 : 0;
			Win32APICalls.PostMessage(m_hwndTable, 1295, m_nHandle, (System.UInt32)nIsPreview);   // print report log file action
		}

		public String GetActionLoggingActionParameter(uint nToken)
		{
			String strResult = String.Empty;
			try
			{
				// An unknown token throws KeyNotFoundException, which is swallowed here, so the
				// caller gets an empty string. The entry is never removed.
				strResult = m_dictionaryActionLoggingActionParameter[nToken];
			}
			catch (System.Exception)
			{
			}
			return strResult;
		}

		public void SetFormClosed()
		{
			// Posting only notifies the host. The form itself is not closed here.
			Win32APICalls.PostMessage(m_hwndTable, 1287, m_nHandle, 0);   // grid closed
		}

		internal void RequestJalvoNixReset()
		{
			Win32APICalls.PostMessage(m_hwndTable, 1291, m_nHandle, 0);     // request reset
		}

		internal void RequestJalvoNixResetAll()
		{
			Win32APICalls.PostMessage(m_hwndTable, 1292, m_nHandle, 0);   // request reset all
		}

		internal void RequestJalvoNixResetAll2()
		{
			Win32APICalls.PostMessage(m_hwndTable, 1293, m_nHandle, 0); // request reset all (variant 2)
		}

		public void ShowGrid()
		{
		}

		// PrintReport() - Print the SpreadsheetGear report this report form encapsulates.
		public void PrintReport()
		{
			try
			{
				// Print(false) prints without showing a dialog. Failures are only logged.
				m_view.Print(false);
			}
			catch (Exception e)
			{
				IZDumpManager.DumpException(e);
				String strErrorMessage = e.Message;
			}
		}

		// SaveAsReport() - Save the workbook to the given file; false when the save fails.
		public bool SaveAsReport(string _strFileName)
		{
			bool fResult = true;
			try
			{
				// Determine the format by the given filname extension
				string strExtension = Path.GetExtension(_strFileName);
				// The lock is taken inside the try, so the finally always releases it, even if
				// Path.GetExtension throws first.
				m_view.GetLock();

				// Set the Workbook.FullName to _strFileName
				m_view.ActiveWorkbook.FullName = _strFileName;

				// String switch matching is ordinal and case-sensitive. ".XLSX" therefore falls
				// through to Save(), which keeps the workbook's current format.
				switch (strExtension)
				{
					case ".xlsx":
						m_view.ActiveWorkbook.SaveAs(m_view.ActiveWorkbook.FullName, SpreadsheetGear.FileFormat.OpenXMLWorkbook);
						break;
					case ".xls":
						m_view.ActiveWorkbook.SaveAs(m_view.ActiveWorkbook.FullName, SpreadsheetGear.FileFormat.Excel8);
						break;
					default:
						m_view.ActiveWorkbook.Save();
						break;
				}
			}
			catch (Exception e)
			{
				fResult = false;
				IZDumpManager.DumpException(e);
				String strMessage = e.Message;
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return fResult;
		}


		// BeginSetupGrid() - the initial call in setting up the grid and preparing the grid data for whether
		//					  this is a template/import/filter/new list layout (and cf m_fUpdateReport, m_fTemplateOpened to find it)
		//					  or whether this is a refresh or initial data load for an JalvoNix report with data for the report/grid to
		//					  present to the user.  Called to do any initial setup needed before cells are put into the grid per
		//					  the data set sent to the control.
		public void BeginSetupGrid(Boolean _fUpdateReport)
		{
			try
			{
				// Returns without taking the lock or starting BeginUpdate. EndSetupGrid still
				// calls EndUpdate and ReleaseLock when m_view is non-null, so the calls must stay
				// paired.
				if (m_view == null)
				{
					return;
				}

				// An open cell editor is cancelled first, so the data load does not collide with
				// an in-progress edit.
				if (this.IsDuringCellEdit == true)
				{
					m_frmGrid.CancelGridEditMode();
				}

				// The lock and BeginUpdate are held across the whole data feed. They are released
				// only in EndSetupGrid, so every BeginSetupGrid needs a matching EndSetupGrid.
				m_view.GetLock();

				m_fUpdateReport = _fUpdateReport;

				m_view.BeginUpdate();
				m_fDuringUpdate = true;
				// Error dialogs are suppressed globally for the duration of the load. EndSetupGrid
				// restores them.
				IZErrorManager.ShowErrorMessages = false; 

				// The default font is applied only on a fresh load with no template, so a
				// template's own fonts are not overwritten.
				if (!_fUpdateReport && !m_fTemplateOpened)	// No template, and this is not a template or import or filter
				{
					// Set up our default font and such, only on an initial report load or new list layout (but NOT a filter or other non-report data load such as import, filter, or template).
					IFont font = m_sheet.Cells.Font;
					font.Name = "Segoe UI";
					font.Size = 10;
				}

				// Set the sheet's PageSetup object to have the file/path footer if there's no custom footer defined already:
				if(!_fUpdateReport)
				{
					IPageSetup pageSetup = m_sheet.PageSetup;
					// A footer already set, for example by a template, is kept.
					if(String.IsNullOrEmpty(pageSetup.CenterFooter))
					{
						pageSetup.CenterFooter = IZResourceManager.GetString("JalvoNix.PageSetupFooter");
					}

					m_fReportModified = false; // Idempotent -- so that no change is noted if we do any Update Report partial report refreshes with no real action taken.
				}
				else
				{
					// On an update, the current dirty state is recorded so EndSetupGrid can
					// restore it. Refreshing an unchanged report then leaves it unmodified.
					m_fReportModified = m_view.ActiveWorkbook.IsModified;
				}
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		// EndSetupGrid() - Called at the end of the processing of a data feed for the grid,
		//					  whether the UpdateReport is a template, import report, filter report or new list layout
		//					  or whether it is an JalvoNix report (indicated by m_fUpdateReport, m_fTemplateOpened).
		//					  Called to do any finishing up or decoration work, such as autofitting columns and
		//					  setting color pickers back to the content in the current cell.
		public void EndSetupGrid()
		{
			try
			{
				if (!m_fUpdateReport)
				{
					// Autofit runs only for the default template. Custom templates keep their
					// column widths.
					if (m_range != null && m_fDefaultTemplate == true)
					{
						m_range.Columns.AutoFit();
					}

					// Syncronize the color pickers' colors with the first data cell:
					SpreadsheetGear.IName namedData = GetActiveNamedData(m_view.ActiveWorksheet);
					if (namedData != null)
					{
						// The offset m_cnFrameClmsLeft skips the formula column, so the pickers
						// take the first attribute's header cell colors.
						SpreadsheetGear.IRange cell = namedData.RefersToRange.Cells[0, m_cnFrameClmsLeft];
						m_frmGrid.SetColorPickerColors((System.Drawing.Color)cell.Font.Color, (System.Drawing.Color)cell.Interior.Color);
					}
				}

				// The dirty flag recorded in BeginSetupGrid is restored here, undoing the
				// modification flag set by the writes during setup.
				m_view.ActiveWorkbook.IsModified = m_fReportModified;
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				if (m_view != null)
				{
					// The update mode is ended and the lock released before the toolbar refresh,
					// so UpdateToolbar sees the final state.
					m_view.EndUpdate();
					m_view.ReleaseLock();
					m_fDuringUpdate = false;
					m_frmGrid.UpdateToolbar();
					IZErrorManager.ShowErrorMessages = true;
				}
			}
		}

		// GetActiveNamedData() - call to return the worksheet's active JalvoNixData (for report mode), or, if that name is not found,
		//								the alternative named range, Data, if it's found.  Returns null if neither is found.
		//								What this allows is the logic that is needed to set up the data area as either a report or
		//								a non-report (nonreport = import, filter, new layout, template mode).
		public SpreadsheetGear.IName GetActiveNamedData(SpreadsheetGear.IWorksheet _sheet)
		{
			SpreadsheetGear.IName namedData = _sheet.Names["JalvoNixData"];  // try JalvoNixData (report)
			// Side effect: the left formula column mode is derived from which name exists. It is
			// false for JalvoNixData and true for Data, and is also true when neither name exists.
			HasLeftFormulaColumn = false;
			if (namedData == null)  // JalvoNixData name isn't set (we're not in Report mode, but instead are in import or template mode).
			{
				namedData = _sheet.Names["Data"];	// check if Data is there instead for this alternative mode.
				HasLeftFormulaColumn = true;
			}
			return namedData;
		}

		// SetDataRange() - From the caller, this is the top-left and bottom-right Worksheet values for the data range.  In the implementation of this class,
		//					the frame rows and frame columns (the padding around the visible data) are added around this range.
		//
		//					If a named data range exists, it is grown or shrunk to the new size by copying, inserting and deleting rows and columns,
		//					so that the template's formatting is preserved.
		public void SetDataRange(bool _fUpdateReport, int _nRow1, int _nClm1, int _nRow2, int _nClm2)
		{
			try
			{
				// The member coordinates keep the caller's values. Only the local _nRow2 is
				// clamped below, and the named range branch then recomputes the members.
				m_nRow1 = _nRow1;
				m_nClm1 = _nClm1;
				m_nRow2 = _nRow2;
				m_nClm2 = _nClm2;
				// Make sure the header and footer don't overlap
				if(_nRow2 - _nRow1 < 2)
					_nRow2 = _nRow1+2;

				// Store the current selection so that we can restore it below.
				SpreadsheetGear.IRange currentRange = m_view.RangeSelection;

				// With a template or on an update, an existing named range is resized in place.
				// Otherwise a fresh range is built and named.
				if (m_fTemplateOpened|| _fUpdateReport)
				{
					SpreadsheetGear.IName namedData = GetActiveNamedData(m_sheet);

					if(namedData == null)
					{
						// No named range, use entire data range:
						m_range = m_sheet.Cells[m_nRow1-1,m_nClm1-1,m_nRow2+m_cnFrameRows-1,m_nClm2+m_cnFrameClmsLeft+m_cnFrameClmsRight-1];
					}
					else // it's JalvoNixData (report) or Data (import, filter, template):
					{
						SpreadsheetGear.IRange dataRange = namedData.RefersToRange;
						// dataRange.Row and dataRange.Column are 0-based. Adding 1, or using Row +
						// RowCount, gives 1-based bounds. Example: Row 1 with RowCount 5 gives
						// rows 2..6.
						int nRow1 = dataRange.Row + 1;	// one-indexed
						int nClmJalvoNixData1 = dataRange.Column + 1;
						int nRowJalvoNixData2 = dataRange.Row + dataRange.RowCount;
						int nClmJalvoNixData2 = dataRange.Column + dataRange.ColumnCount;

						// Use the new row and clm values:
						m_nRow1 = dataRange.Row + 1;
						m_nClm1 = dataRange.Column + 1;
						// The new extent keeps the caller's height and width, anchored at the
						// named range's top-left. Example: a name at Row 1 with caller rows 2..7
						// gives m_nRow2 = 1 + 1 + 5 = 7.
						m_nRow2 = dataRange.Row + 1 + _nRow2 - _nRow1;
						m_nClm2 = dataRange.Column + 1 + _nClm2 - _nClm1;

						// get the new range, adjusting for the currently present range, if any:							
						m_range = m_sheet.Cells[m_nRow1 - 1, m_nClm1 - 1, m_nRow2 + m_cnFrameRows - 1, m_nClm2 + m_cnFrameClmsLeft + m_cnFrameClmsRight - 1];

						// Save off the new named data definition, because we are going to copy some rows/columns:
						string strNewNamedRange = "=" + m_range.GetAddress(true, true, SpreadsheetGear.ReferenceStyle.R1C1, false, null);

						int nRowData = dataRange.RowCount;
						int nClmData = dataRange.ColumnCount;
						// The widths compare the framed request with the current name. Example:
						// caller columns 2..6 with left 1 and right 1 gives 5 - 1 + 1 + 1 + 1 = 7.
						int nClmRange = _nClm2 - _nClm1 + m_cnFrameClmsLeft + m_cnFrameClmsRight + 1;
						int nRowRange = _nRow2 - _nRow1 + m_cnFrameRows + 1;

						if (nClmRange > nClmData)
						{
							// Copy the last data column and insert the new columns after it, pasting its formatting into them.
							int col = Math.Max(nClmJalvoNixData2 - m_cnFrameClmsRight - 1, 1);
							// Column range - copy over range (includes non-data padding columns)
							m_view.RangeSelection = m_sheet.Cells[nRow1 - 1, col - 1, nRowJalvoNixData2 + m_cnFrameRows - 1, col - 1];

							// Copy and Paste work through the view's selection, so RangeSelection
							// must be set before each call. The user's selection is restored
							// afterwards.
							m_view.Copy();
							// now insert the new columns after the last data column:
							m_sheet.Cells[_nRow1 - 1, nClmJalvoNixData2 - m_cnFrameClmsRight - 1, nRowJalvoNixData2 + m_cnFrameRows - 1, _nClm2 - m_cnFrameClmsRight - 1].Insert(InsertShiftDirection.Right);

							// Column range - paste
							m_view.RangeSelection = m_sheet.Cells[nRow1 - 1, nClmJalvoNixData2 - m_cnFrameClmsRight - 1, nRowJalvoNixData2 + m_cnFrameRows - 1, _nClm2 - m_cnFrameClmsRight - 1];
							m_view.Paste();
						}
						else if (nClmRange < nClmData)
						{
							//Column range - delete obsolete columns
							m_sheet.Cells[_nRow1 - 1, _nClm2 - 1, nRowJalvoNixData2 - 1, nClmJalvoNixData2 - m_cnFrameClmsRight - 2].Delete(DeleteShiftDirection.Left);
						}

						if (nRowRange > nRowData)
						{
							// Range - copy data with format
							m_view.RangeSelection = m_sheet.Cells[nRowJalvoNixData2 - m_cnFrameRows - 2, Math.Max(0, nClmJalvoNixData1 - m_cnFrameClmsLeft - 1), nRowJalvoNixData2 - m_cnFrameRows - 2, _nClm2 + m_cnFrameClmsRight - 1];
							m_view.Copy();

							// Range -  provide insert event to the CommandManager:
							Command cmd = new CommandRange.Insert(m_sheet.Cells[nRowJalvoNixData2 - m_cnFrameRows - 1, _nClm1 - m_cnFrameClmsLeft - 1, _nRow2 - m_cnFrameRows - 1, _nClm2 + m_cnFrameClmsRight - 1], InsertShiftDirection.Down);
							m_cmdmngr.Execute(cmd);
							try
							{
								// A paste failure is logged but does not stop the name from being
								// reassigned below.
								m_view.RangeSelection = m_sheet.Cells[nRowJalvoNixData2 - m_cnFrameRows - 2, Math.Max(0, nClmJalvoNixData1 - m_cnFrameClmsLeft - 1), _nRow2 - 2, _nClm2 + m_cnFrameClmsRight - 1];
								m_view.Paste();
							}
							catch (Exception e)
							{
								IZDumpManager.DumpException(e);
								String strMessage = e.Message;
							}
						}
						else if (nRowRange < nRowData)
						{
							// Range - delete obsolete rows
							m_sheet.Cells[_nRow2 - 1, Math.Max(0, _nClm1 - m_cnFrameClmsLeft - 1), nRowJalvoNixData2 - m_cnFrameRows - 2, _nClm2 + m_cnFrameClmsRight - 1].Delete(DeleteShiftDirection.Up);
						}
						// Restore named data range now, again.
						namedData.RefersTo = strNewNamedRange;
					}
				}
				else // it's not a template we opened (we must be in import/filter mode)
				{
					// Non-report variant of the above: (Range for non-report mode (includes non-data columns/rows, column titles (entire range))
					m_range = m_sheet.Cells[m_nRow1 - 1, Math.Max(0, m_nClm1 - m_cnFrameClmsLeft - 1), m_nRow2 + m_cnFrameRows - 1, m_nClm2 + m_cnFrameClmsRight - 1];

					// Name the range Data if it has the left formula column, JalvoNixData otherwise.
					if (HasLeftFormulaColumn)
					{
						// Data is used when the range includes a formula column, and JalvoNixData
						// otherwise. GetActiveNamedData relies on this pairing.
						m_sheet.Names.Add("Data", "=" + m_range.GetAddress(true, true, ReferenceStyle.R1C1, false, null));
					}
					else
					{
						m_sheet.Names.Add("JalvoNixData", "=" + m_range.GetAddress(true, true, ReferenceStyle.R1C1, false, null));
					}

					// Data rows start at m_nRow1 in 0-based terms, which is one below the header
					// row.
					m_sheet.Cells[m_nRow1, m_nClm1 - 1, m_nRow2 - 1, m_nClm2 - 1].Interior.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.FromArgb(0xcc, 0xff, 0xff);

					// This colors the header row only.
					m_sheet.Cells[m_nRow1 - 1, m_nClm1 - 1, m_nRow1 - 1, m_nClm2 - 1].Interior.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.FromArgb(0x99, 0xcc, 0xff);

					// Decrement m_nClm1 by the left frame column count, so that cell (row, clm) indexes m_range as in the named range case above:
					m_nClm1 -= m_cnFrameClmsLeft;

					// Set the range's edge borders:
					IBorder border = m_range.Borders[BordersIndex.EdgeRight];
					border.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.LightGray;
					border.LineStyle = LineStyle.Continuous;
					border.Weight = BorderWeight.Hairline;
					border = m_range.Borders[BordersIndex.EdgeLeft];
					border.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.LightGray;
					border.LineStyle = LineStyle.Continuous;
					border.Weight = BorderWeight.Hairline;
					border = m_range.Borders[BordersIndex.EdgeTop];
					border.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.LightGray;
					border.LineStyle = LineStyle.Continuous;
					border.Weight = BorderWeight.Hairline;
					border = m_range.Borders[BordersIndex.EdgeBottom];
					border.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.LightGray;
					border.LineStyle = LineStyle.Continuous;
					border.Weight = BorderWeight.Hairline;
				}

				// Clear the data area:
				m_sheet.Cells[m_nRow1, Math.Max(0, m_nClm1 + m_cnFrameClmsLeft - 1),
					m_nRow2 - 1, m_nClm2 + m_cnFrameClmsLeft - 1].ClearContents();

				// Restore the selection that was at the time this method was called.  (This makes refreshes smooth.)
				if (_fUpdateReport)
				{
					// Only the top-left cell of the earlier selection is restored, because a
					// multi-cell selection may no longer fit after resizing.
					m_view.RangeSelection = currentRange.Cells[0, 0];
				}
				else
				{
					// if we're not in report mode, select the new range.
					m_view.RangeSelection = m_range;
				}
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		// GetUpdateRange() - This fills in the out parameters with the 1-indexed data range of the named data range,
		//					  excluding the frame rows and columns.  Returns false if no named data range exists.
		public Boolean GetUpdateRange(out int _nRow1, out int _nClm1, out int _nRow2, out int _nClm2)
		{
			Boolean fResult = false;

			_nRow1 = -1;
			_nClm1 = -1;
			_nRow2 = -1;
			_nClm2 = -1;

			try
			{
				m_view.GetLock();
				SpreadsheetGear.IName namedData = GetActiveNamedData(m_sheet);
				if(namedData != null)
				{
					SpreadsheetGear.IRange dataRange = namedData.RefersToRange;
					// This is the inverse of SetDataRange's framing. Example: a name at Row 1,
					// Column 1, 6 rows and 7 columns, with frames 1/1/1, gives rows 2..6 and
					// columns 3..8.
					_nRow1 = dataRange.Row + 1;
					_nClm1 = dataRange.Column + m_cnFrameClmsLeft + 1; // skip the formula column
					_nRow2 = dataRange.Row + dataRange.RowCount - m_cnFrameRows;
					_nClm2 = dataRange.Column + dataRange.ColumnCount - m_cnFrameClmsRight;
					fResult = true;
				}
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return fResult;
		}

		// GetAttributeName() - get the formula of the header row cell for the i-th attribute in the named data range (after the left formula column) and return it.
		public string GetAttributeName(int _iAttribute)
		{
			string strResult = String.Empty;

			try
			{
				m_view.GetLock();
				SpreadsheetGear.IName namedData = GetActiveNamedData(m_sheet);
				if (namedData != null)
				{
					// This returns the header cell's Formula, so a header holding a formula yields
					// its formula text, not its value.
					strResult = namedData.RefersToRange[0, _iAttribute + m_cnFrameClmsLeft].Formula;
				}
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return strResult;
		}

		// GetImportName() - if the header cell of the _iAttribute-th column has a comment, return the text after its first ':'.
		//					 Otherwise, an empty String will be returned.
		public string GetImportName(int _iAttribute)
		{
			string strResult = String.Empty;

			try
			{
				m_view.GetLock();

				// if the cell has a comment in it with "123:image2.jpg" then we'll return "image2.jpg"
				IName namedData = GetActiveNamedData(m_sheet);
				if (namedData != null)
				{
					IRange dataRange = namedData.RefersToRange;
					if (dataRange[0, _iAttribute + m_cnFrameClmsLeft].Comment != null)
					{
						string strComment = dataRange[0, _iAttribute + m_cnFrameClmsLeft].Comment.Shape.TextFrame.Characters.Text;
						// If there is no ':', IndexOf returns -1 and Substring(0) returns the
						// whole comment text.
						int idx = strComment.IndexOf(':');
						strResult = strComment.Substring(idx + 1);
					}
				}
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return strResult;
		}

		// GetReportIndex() - Returns the report index stored in the comment of the i-th header cell (the number before ':').
		public int GetReportIndex(int _iAttribute)
		{
			int nResult = -1;
			try
			{
				m_view.GetLock();

				// if the cell has a comment in it with "123:image2.jpg" then we'll return "123"
				SpreadsheetGear.IName namedData = GetActiveNamedData(m_sheet);
				if (namedData != null)
				{
					SpreadsheetGear.IRange dataRange = namedData.RefersToRange;
					if (dataRange[0, _iAttribute + m_cnFrameClmsLeft].Comment != null)
					{
						string strComment = dataRange[0, _iAttribute + m_cnFrameClmsLeft].Comment.Shape.TextFrame.Characters.Text;
						if(strComment.Length > 0)
						{
							int idx = strComment.IndexOf(':');
							// idx > 0 requires at least one character before ':'. A non-numeric
							// prefix makes Convert throw, the exception is logged, and -1 is
							// returned.
							if(idx > 0)
							{
								nResult = Convert.ToInt32(strComment.Substring(0, idx));
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return nResult;  // -1 signals no report index.
		}

		// SetColumnInfo() - puts the column name as a comment into the header cell of the given column.
		public void SetColumnInfo(int _nClm, string _strColumnName)
		{
			try
			{
				// _nClm is 1-based in sheet terms and relative to m_nClm1. After the non-report
				// SetDataRange, m_nClm1 has been decremented by the left frame column count.
				SpreadsheetGear.IComment commentCurrent = m_range[0, _nClm - m_nClm1].Comment;
				if(commentCurrent != null)
				{
					m_range[0, _nClm - m_nClm1].ClearComments();
				}
				// Any existing comment is cleared first, so the header always holds exactly one
				// comment, whose text GetImportName and GetReportIndex parse.
				m_range[0, _nClm - m_nClm1].AddComment(_strColumnName);
				commentCurrent = m_range[0, _nClm - m_nClm1].Comment;
				if(commentCurrent != null)
				{
					commentCurrent.Shape.TextFrame.AutoSize = true;
				}
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetColumnInfo(int _nClm, string _strColumnName, string _strFormat)
		{
			SetColumnInfo(_nClm, _strColumnName);
			try
			{
				// The number format is applied to the whole sheet column. The header cell is then
				// set back to text so the title is not reformatted.
				m_range.Cells[1,_nClm - m_nClm1].EntireColumn.NumberFormat = _strFormat;
				m_range.Cells[0, _nClm - m_nClm1].NumberFormat = "@";
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetEmptyColumnInfo(int _nClm)
		{
			try
			{
				if(m_range[0, _nClm - m_nClm1].Comment != null)
				{
					m_range[0, _nClm - m_nClm1].ClearComments();
				}
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetRestrictionInfo(string _strRestrictionInfo)
		{
			try
			{
				foreach(IShape shape in m_sheet.Shapes)
				{
					// find the comment containing "Restriction"
					if(shape.Type == ShapeType.Comment)
					{
						if(shape.TextFrame.Characters.Text == "Restriction")
						{
							// move row one up - loop until the row containing the restriction comment is
							// found, thereby dealing with situation where a command is not in the defined range
							int nCurrentRow	= shape.TopLeftCell.Row - 1;
							int nFurthestBelowRow = shape.BottomRightCell.Row;
							int nRightestClm = shape.BottomRightCell.Column;
							for(int nRow = Math.Max(0, nCurrentRow); nRow <= nFurthestBelowRow; nRow++)
							{
								for(int nClm = 0; nClm <= nRightestClm; nClm++)
								{
									SpreadsheetGear.IComment comment = m_sheet.Cells[nRow,nClm].Comment;
									if(comment != null)
									{
										if(comment.Shape.TextFrame.Characters.Text == "Restriction")
										{
											m_sheet.Cells[nRow,nClm].Value = _strRestrictionInfo;
											// Only the first matching cell is filled.
											return;
										}
									}
								}
							}
						}
					}
				}
				// if control reaches here than the comment was possibly placed in the first row
				// check cell in row 0
				SpreadsheetGear.IComment commentAbove = m_sheet.Cells[0,1].Comment;
				if(commentAbove != null)
				{
					if(commentAbove.Shape.TextFrame.Characters.Text == "Restriction")
					{
						m_sheet.Cells[0,1].Value = _strRestrictionInfo;
					}
				}
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetValue(int _nRow, int _nClm, object _val)
		{
			try
			{
				if(m_range == null)
					return;
				// Note that _nRow and _nClm refer to SpreadsheetGear coordinates, as used elsewhere here.  They are 1-indexed.
				String strValue	= _val.ToString();
				// Must not start with "="; otherwise Excel would calculate something else.
				// Apostroph (') to enforce text for values that, for example look like a number, a date or a formula.
				// Hyphen (-) in front of a value might look like a number.
				if (strValue.StartsWith("=") || strValue.StartsWith("'") || strValue.StartsWith("-"))
				{
					// The text format makes the Formula assignment store the string literally.
					// Example: "=A1" stays as text instead of becoming a reference.
					m_range[_nRow-m_nRow1, _nClm-m_nClm1].NumberFormat = "@";
				}
				m_range[_nRow-m_nRow1, _nClm-m_nClm1].Formula = strValue;
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetText(int _nRow, int _nClm, string _str)
		{
			try
			{
				if(m_range == null)
					return;
				// An empty string keeps the cell's number format.
				if(_str.Length > 0)
					m_range[_nRow-m_nRow1, _nClm-m_nClm1].NumberFormat = "@";
				m_range[_nRow-m_nRow1, _nClm-m_nClm1].Value = _str;
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetInt(int _nRow, int _nClm, int _n)
		{
			try
			{
				if(m_range == null)
					return;
				m_range[_nRow-m_nRow1, _nClm-m_nClm1].Value = _n;
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetInt64(int _nRow, int _nClm, Int64 _n)
		{
			try
			{
				if(m_range == null)
					return;
				m_range[_nRow-m_nRow1, _nClm-m_nClm1].Value = _n;
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetDouble(int _nRow, int _nClm, double _r)
		{
			try
			{
				if(m_range == null)
					return;
				m_range[_nRow-m_nRow1, _nClm-m_nClm1].Value = _r;
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public void SetDateTime(int _nRow, int _nClm, DateTime _dtm)
		{
			try
			{
				if(m_range == null)
					return;
				// Dates before the year 1900 cannot be represented as spreadsheet dates, so they are stored as text.
				if(_dtm.Year < 1900 && _dtm.Year > 0)
				{
					// Add the short date string in a string cell.
					string strDateTimeString = _dtm.ToShortDateString();
					m_range[_nRow-m_nRow1, _nClm-m_nClm1].NumberFormat = "@";
					m_range[_nRow-m_nRow1, _nClm-m_nClm1].Formula = strDateTimeString;
				}
				else
				{
					m_range[_nRow-m_nRow1, _nClm-m_nClm1].Value = _dtm;
				}
			}
			catch (Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		public int Handle
		{
			get {return m_nHandle;}
		}

		public bool LinkedToJalvoNix
		{
			get {return m_fLinkedToJalvoNix;}
		}

		// DataRange - property for the main range object the controller object uses to manipulate the grid.
		public IRange DataRange
		{
			get {return m_range;}
			set {m_range = value;}
		}

		public bool IsDuringCellEdit
		{
			get {return m_frmGrid.m_fDuringCellEdit;}
		}

		public bool IsDuringUpdate
		{
			get{return m_fDuringUpdate;} // Indicates that this class is currently processing a data set incoming.
		}

		// OpenTemplate() - Open the given template file into the workbook view and make its first worksheet current.
		//					  If it is not the default template, the filename is kept for the Reset button.
		public bool OpenTemplate(string _strFilenameTemplate, bool _fDefaultTemplate)
		{
			bool fResult = true;
			try
			{
				m_view.GetLock();

				// This is currently a direct open of the named template file.
				IWorkbook wb = m_view.ActiveWorkbookSet.Workbooks.Open(_strFilenameTemplate);
				if(wb != null)
				{
					m_view.ActiveWorkbook = wb;
					m_sheet = wb.Worksheets[0];
					if(m_sheet == null)
					{
						m_sheet = wb.Worksheets.Add();
					}
					// From now on SetDataRange resizes the template's named range instead of
					// creating one.
					m_fTemplateOpened = true;	// Register that we opened a template so our BeginSetupGrid and EndSetupGrid logic will preserve this template's formatting.
					m_fDefaultTemplate = _fDefaultTemplate;
					if(m_fDefaultTemplate == false)	// if it's not the default template, keep this filename stored for the Reset button.
					{
						m_frmGrid.m_strReportFilename = _strFilenameTemplate;
					}
				}
				else
				{ // returned null
					// A null return or an exception reports false.
					fResult = false;
				}
			}
			catch(Exception e)
			{
				fResult = false;
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return fResult;
		}

		// SetInitialReportDirectory() - Sets the folder initially suggested when saving reports.
		public void SetInitialReportDirectory(string _strReportDirectory)
		{
			m_frmGrid.m_strReportDirectory = _strReportDirectory;
		}

		// SetProductName() - this function sets the value for MessageBox title hand-fit for
		//							the product that is hosting the control.
		public void SetProductName(string _strProductName)
		{
			m_strProductName = _strProductName;
			// The format string from resources receives the product name, and the result is used
			// for all error dialog titles.
			IZErrorManager.MessageBoxTitle = String.Format(IZResourceManager.GetString("JalvoNix.ProductName"), _strProductName);
		}

		// ProductName - Property for the Product Name.
		public string ProductName
		{
			get
			{
				return m_strProductName;
			}
		}

		// ReportTitleChanged() - Notifies the host that the report title has changed.
		public void ReportTitleChanged()
		{
			try
			{
				// SendMessage blocks until the host has processed the notification, unlike the
				// posted requests.
				Win32APICalls.SendMessage(m_hwndTable, 1296, m_nHandle, 0);   // report title changed
			}
			catch (Exception e)
			{
				String strErrorMessage = e.Message;
				IZDumpManager.DumpException(e);
			}
		}

		// ReportTitle - Property for the Report Title Object.
		public string ReportTitle
		{
			get
			{
				return m_strReportTitle;
			}
			set
			{
				m_strReportTitle = value;
			}
		}

		public string GetReportPath()
		{
			string strResult = m_frmGrid.GetReportPath();
			return strResult;
		}

		public bool IsModified()
		{
			bool fResult = false;
			try
			{
				m_view.GetLock();
				fResult = m_view.ActiveWorkbook.IsModified;
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
			return fResult;
		}

		public void CloseWindow()
		{
			try
			{
				SetFormClosed();
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
		}

		// ResetReport() - Used to reset the report by deleting the current worksheet.
		public void ResetReport()
		{
			try
			{
				m_view.GetLock();
				// Deleting the sheet leaves m_sheet referring to the deleted worksheet until
				// another sheet is assigned.
				m_sheet.Delete();
			}
			catch(Exception e)
			{
				String strMessage = e.Message;
				IZDumpManager.DumpException(e);
				DoHandleShowErrorMessage(strMessage);
			}
			finally
			{
				m_view.ReleaseLock();
			}
		}

		public void DoHandleShowErrorMessage(String _strMessage)
		{
			//No longer displaying message boxes from here.
		}

		// ChangeLeftFormulaColumnMode() - Method to rework the DataRange when the leftmost formula column is added or removed.
		// The logic here is to handle one fixed column's addition or deletion, maintaining the named data so that our other methods
		// will find what they need in the right place, plus getting the JalvoNixData or Data name in the right place as well.
		public void ChangeLeftFormulaColumnMode(bool _fShouldHaveLeftFormulaColumn)
		{
			try
			{
				// DataRange - the leftmost formula column should be added or removed, depending whether it exists right now, per this call's intent.
				m_view.GetLock();

				if (_fShouldHaveLeftFormulaColumn == true)
				{
					SpreadsheetGear.IName namedData = m_sheet.Names["JalvoNixData"];
					if (namedData != null)
					{
						SpreadsheetGear.IRange namedRange = namedData.RefersToRange; // save off the range to update
						HasLeftFormulaColumn = true;
						// The new range is one column wider, computed before the insert. Example:
						// a name at columns 2..7 (0-based) becomes 2..8 after inserting at column
						// 2.
						m_range = m_sheet.Cells[namedRange.Row, namedRange.Column, namedRange.Row + namedRange.RowCount - 1, namedRange.Column + namedRange.ColumnCount + 1 - 1];

						// This inserts a single column at the name's left edge, shifting the data
						// right and leaving an empty formula column.
						m_sheet.Cells[namedRange.Row, namedRange.Column, namedRange.Row + namedRange.RowCount - 1, namedRange.Column].Insert(SpreadsheetGear.InsertShiftDirection.Right);

						//  named JalvoNixData go away, named Data take over
						m_sheet.Names["JalvoNixData"].Delete();
						// The name is switched from JalvoNixData to Data, so GetActiveNamedData
						// sets the left formula column mode to match.
						m_sheet.Names.Add("Data", "=" + m_range.GetAddress(true, true, SpreadsheetGear.ReferenceStyle.R1C1, false, null)); // add the new reference

						m_view.RangeSelection = m_range;
					}
				}
				else // Handle case of _fShouldHaveLeftFormulaColumn == false: here this is removing the column.
				{
					SpreadsheetGear.IName namedData = m_sheet.Names["Data"];
					if (namedData != null)
					{
						SpreadsheetGear.IRange namedRange = namedData.RefersToRange; // save off the range to update
						HasLeftFormulaColumn = false;
						// The range is one column narrower. The leftmost column, the formula
						// column, is the one deleted below.
						m_range = m_sheet.Cells[namedRange.Row, namedRange.Column, namedRange.Row + namedRange.RowCount - 1, namedRange.Column + namedRange.ColumnCount - 1 - 1];

						m_sheet.Cells[namedRange.Row, namedRange.Column, namedRange.Row + namedRange.RowCount - 1, namedRange.Column].Delete(SpreadsheetGear.DeleteShiftDirection.Left);

						//  named Data go away, named JalvoNixData take over
						m_sheet.Names["Data"].Delete();
						m_sheet.Names.Add("JalvoNixData", "=" + m_range.GetAddress(true, true, SpreadsheetGear.ReferenceStyle.R1C1, false, null)); // add the new reference

						m_view.RangeSelection = m_range;
					}
				}
			}
			catch (Exception e)
			{
				IZDumpManager.DumpException(e);
				String strMessage = e.Message;
			}
			finally
			{
				m_view.ReleaseLock();
				// This runs even on failure, so the toolbar reflects whichever name and mode ended
				// up in place.
				m_frmGrid.UpdateToolbar();
			}
		}


		// Convenience property for the control so it can decide at runtime whether it needs to set up space for the leftmost formula column (zero or one column assumed here).
		public bool HasLeftFormulaColumn
		{
			get
			{
				// Any count of 1 or more means true. The setter writes only 0 or 1.
				return this.m_cnFrameClmsLeft >= 1;
			}
			set
			{
				m_cnFrameClmsLeft = value ? 1 : 0;
			}
		}

		public void ShowMenubar()
		{
			m_frmGrid.menuMain.Visible = true;
			m_frmGrid.toolstripFont.Visible = true;
			m_frmGrid.toolstripMain.Visible = true;
			m_frmGrid.ToolstripFormulaVisible = true;
		}

		public void HideMenubar()
		{
			m_frmGrid.menuMain.Visible = false;
			m_frmGrid.toolstripFont.Visible = false;
			m_frmGrid.toolstripMain.Visible = false;
			m_frmGrid.ToolstripFormulaVisible = false;
		}

		public IZCommandManager CommandManager
		{
			get { return m_cmdmngr; }
		}

		public System.Windows.Forms.Control GetGridControl()
		{
			return m_frmGrid;
		}

		public Boolean CanCloseWindow()
		{
			Boolean fCanCloseWindow = m_frmGrid.CanCloseWindow();
			return fCanCloseWindow;
		}

		/// <summary>
		/// Zero means not captured yet. The first constructor call sets it and it is shared by all
		/// instances.
		/// </summary>
		static int s_nLcidWindows = 0; // For use in converting from the call's Culture constants (0,1,2, undefined).
	}
}
