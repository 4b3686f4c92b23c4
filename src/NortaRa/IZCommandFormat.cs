/*
 * Implements an undoable cell-format command on a SpreadsheetGear workbook view.
 * IZCommandFormatData is filled by Init from the selected range with its interior color and six
 * borders (four edges and two inside lines), then edited by the caller, which sets a Changed flag
 * per property. IZCommandFormat receives that data object. Execute writes each flagged property to
 * the range, saves the previous range-level values back into the same data object and records
 * per-cell values that differ through AddObject. Undo restores the saved range-level values first
 * and then replays the per-cell records, so cells that had their own colors or borders get them
 * back; IZCommandBorderProperty is the record kept for one cell border.
 */
using System;
using System.Data;
using System.Drawing;
using IZLocalization;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace NortaRa
{
	#region IZCommandFormatData

	public class IZCommandFormatData
	{
		/// <summary>
		/// The Changed flags decide which properties Execute and Undo touch; Init resets only the
		/// interior flag, and the border flags are left as the caller sets them.
		/// </summary>
		internal bool m_fInteriorColorChanged;
		internal Color m_clrInterior;
		internal Color m_clrInteriorOld;
		public bool m_fBordersChanged;
		public bool m_fBorderLeftChanged;
		public bool m_fBorderHMiddleChanged;
		public bool m_fBorderRightChanged;
		public bool m_fBorderTopChanged;
		public bool m_fBorderVMiddleChanged;
		public bool m_fBorderBottomChanged;
		/// <summary>
		/// True only when the range has more than one column (HMiddle) or more than one row
		/// (VMiddle), since only then does an inside line exist.
		/// </summary>
		public bool m_fShowHMiddle;
		public bool m_fShowVMiddle;
		public bool m_fBorderLeft;
		public bool m_fBorderHMiddle;
		public bool m_fBorderRight;
		public bool m_fBorderTop;
		public bool m_fBorderVMiddle;
		public bool m_fBorderBottom;
		public Color m_clrBorderLeft;
		public Color m_clrBorderHMiddle;
		public Color m_clrBorderRight;
		public Color m_clrBorderTop;
		public Color m_clrBorderVMiddle;
		public Color m_clrBorderBottom;
		public NortaRaBorderStyle m_nBorderStyleLeft;
		public NortaRaBorderStyle m_nBorderStyleHMiddle;
		public NortaRaBorderStyle m_nBorderStyleRight;
		public NortaRaBorderStyle m_nBorderStyleTop;
		public NortaRaBorderStyle m_nBorderStyleVMiddle;
		public NortaRaBorderStyle m_nBorderStyleBottom;
		/// <summary>
		/// The Old fields are filled by Execute through out parameters and read by Undo to put the
		/// range back.
		/// </summary>
		public Color m_clrBorderLeftOld;
		public Color m_clrBorderHMiddleOld;
		public Color m_clrBorderRightOld;
		public Color m_clrBorderTopOld;
		public Color m_clrBorderVMiddleOld;
		public Color m_clrBorderBottomOld;
		public NortaRaBorderStyle m_nBorderStyleLeftOld;
		public NortaRaBorderStyle m_nBorderStyleHMiddleOld;
		public NortaRaBorderStyle m_nBorderStyleRightOld;
		public NortaRaBorderStyle m_nBorderStyleTopOld;
		public NortaRaBorderStyle m_nBorderStyleVMiddleOld;
		public NortaRaBorderStyle m_nBorderStyleBottomOld;

		public IZCommandFormatData()
		{
		}

		/// <summary>
		/// Reads the current interior color and the state of all six borders from the range; each
		/// border follows the same pattern of defined values versus a neutral fallback.
		/// </summary>
		public void Init(IRange _range)
		{
			this.m_clrInterior = _range.Interior.Color;
			this.m_fShowHMiddle = _range.ColumnCount > 1;
			this.m_fShowVMiddle = _range.RowCount > 1;

			IBorder border = _range.Borders[BordersIndex.EdgeTop];
			// A border is taken over only when both color and line style are defined for the range
			// as a whole; otherwise it is shown as ColorIntermediate with no line and style None.
			if (border.ColorDefined && border.LineStyleDefined)
			{
				this.m_clrBorderTop = border.Color;
				this.m_fBorderTop = border.LineStyle != LineStyle.None;
				// The style is converted only for a visible line; with LineStyle.None the style
				// field keeps whatever value it had before.
				if (this.m_fBorderTop)
					this.m_nBorderStyleTop = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			}
			else
			{
				this.m_clrBorderTop = NortaRaColors.ColorIntermediate;
				this.m_fBorderTop = false;
				this.m_nBorderStyleTop = NortaRaBorderStyle.NortaRaBorderStyleNone;
			}

			border = _range.Borders[BordersIndex.EdgeBottom];
			if (border.ColorDefined && border.LineStyleDefined)
			{
				this.m_clrBorderBottom = border.Color;
				this.m_fBorderBottom = border.LineStyle != LineStyle.None;
				if (this.m_fBorderBottom)
					this.m_nBorderStyleBottom = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			}
			else
			{
				this.m_clrBorderBottom = NortaRaColors.ColorIntermediate;
				this.m_fBorderBottom = false;
				this.m_nBorderStyleBottom = NortaRaBorderStyle.NortaRaBorderStyleNone;
			}

			border = _range.Borders[BordersIndex.EdgeLeft];
			if (border.ColorDefined && border.LineStyleDefined)
			{
				this.m_clrBorderLeft = border.Color;
				this.m_fBorderLeft = border.LineStyle != LineStyle.None;
				if (this.m_fBorderLeft)
					this.m_nBorderStyleLeft = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			}
			else
			{
				this.m_clrBorderLeft = NortaRaColors.ColorIntermediate;
				this.m_fBorderLeft = false;
				this.m_nBorderStyleLeft = NortaRaBorderStyle.NortaRaBorderStyleNone;
			}

			border = _range.Borders[BordersIndex.EdgeRight];
			if (border.ColorDefined && border.LineStyleDefined)
			{
				this.m_clrBorderRight = border.Color;
				this.m_fBorderRight = border.LineStyle != LineStyle.None;
				if (this.m_fBorderRight)
					this.m_nBorderStyleRight = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			}
			else
			{
				this.m_clrBorderRight = NortaRaColors.ColorIntermediate;
				this.m_fBorderRight = false;
				this.m_nBorderStyleRight = NortaRaBorderStyle.NortaRaBorderStyleNone;
			}

			// InsideVertical fills the HMiddle fields and InsideHorizontal fills the VMiddle
			// fields.
			border = _range.Borders[BordersIndex.InsideVertical];
			if (border.ColorDefined && border.LineStyleDefined)
			{
				this.m_clrBorderHMiddle = border.Color;
				this.m_fBorderHMiddle = border.LineStyle != LineStyle.None;
				if (this.m_fBorderHMiddle)
					this.m_nBorderStyleHMiddle = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			}
			else
			{
				this.m_clrBorderHMiddle = NortaRaColors.ColorIntermediate;
				this.m_fBorderHMiddle = false;
				this.m_nBorderStyleHMiddle = NortaRaBorderStyle.NortaRaBorderStyleNone;
			}

			border = _range.Borders[BordersIndex.InsideHorizontal];
			if (border.ColorDefined && border.LineStyleDefined)
			{
				this.m_clrBorderVMiddle = border.Color;
				this.m_fBorderVMiddle = border.LineStyle != LineStyle.None;
				if (this.m_fBorderVMiddle)
					this.m_nBorderStyleVMiddle = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			}
			else
			{
				this.m_clrBorderVMiddle = NortaRaColors.ColorIntermediate;
				this.m_fBorderVMiddle = false;
				this.m_nBorderStyleVMiddle = NortaRaBorderStyle.NortaRaBorderStyleNone;
			}

			this.m_fInteriorColorChanged = false;
		}

		/// <summary>
		/// Stores the new interior color and marks it so Execute applies it.
		/// </summary>
		public void ChangeInterior(Color _clrBack)
		{
			this.m_clrInterior = _clrBack;
			this.m_fInteriorColorChanged = true;
		}
	}

	#endregion

	#region IZCommandFormat

	public class IZCommandFormat : IZCommand
	{
		/// <summary>
		/// Shared with the caller: Execute writes the previous values into it, and Undo reads them
		/// back from it.
		/// </summary>
		IZCommandFormatData m_data;
		string m_strDisplayText = string.Empty;
		/// <summary>
		/// The default text is loaded from resources when the command is constructed.
		/// </summary>
		string m_strDisplayTextDefault = IZResourceManager.GetString("JalvoNix.CommandFormat");

		public IZCommandFormat(WorkbookView _workbookView, IRange _range, IZCommandFormatData _data)
			: base(_workbookView, _range)
		{
			this.m_data = _data;
		}

		#region IZCommand Members

		/// <summary>
		/// Falls back to the default format text while no specific text has been set.
		/// </summary>
		public override string DisplayText
		{
			get
			{
				if (string.IsNullOrEmpty(this.m_strDisplayText))
					return this.m_strDisplayTextDefault;
				else
					return this.m_strDisplayText;
			}
		}

		/// <summary>
		/// Keeps the first text it is given and switches to the default as soon as a different one
		/// arrives; e.g. an interior change followed by a border change shows the default text,
		/// while two border changes keep the border text.
		/// </summary>
		protected void SetDisplayText(string _strDisplayText)
		{
			if (string.IsNullOrEmpty(this.m_strDisplayText))
				this.m_strDisplayText = _strDisplayText;
			else if (this.m_strDisplayText != _strDisplayText)
				this.m_strDisplayText = this.m_strDisplayTextDefault;
		}

		protected override bool Execute()
		{
			bool fSuccess = true;
			try
			{
				IRange rangeUsed = this.m_workbookView.ActiveWorksheet.UsedRange;

				// Limits the per-cell scan to columns that hold data: with whole row 5 selected
				// and a used range of A1:C10, the intersection is A5:C5 instead of every column of
				// the row.
				IRange rangeChanges = this.m_range.Intersect(rangeUsed.EntireColumn);
				if (rangeChanges == null)
					rangeChanges = this.m_range; // keine UsedRange in der markierten Range -> SelectedRange für ROW-Eintrage nehmen

				// Interior-Color
				if (this.m_data.m_fInteriorColorChanged)
				{
					// The range-level color before the change; Undo applies it first, then
					// overlays the per-cell records.
					this.m_data.m_clrInteriorOld = (Color)this.m_range.Interior.Color;

					for (int iRow = 0; iRow < rangeChanges.RowCount; iRow++)
					{
						for (int iCol = 0; iCol < rangeChanges.ColumnCount; iCol++)
						{
							IInterior interior = rangeChanges[iRow, iCol].Interior;

							// Only cells whose color differs from the range-level value are
							// recorded, with their row, column and old color under InteriorColor.
							if (interior.Color != this.m_range.Interior.Color)
								this.AddObject(IZCommandCriteria.InteriorColor, rangeChanges[iRow, iCol].Row,
											   rangeChanges[iRow, iCol].Column,
											   interior.Color);
						}
					}

					// Written after the scan, so the recorded colors are still the old ones.
					this.m_range.Interior.Color = this.m_data.m_clrInterior;
					SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandInteriorColor"));
				}

				// Borders
				if (this.m_data.m_fBorderLeftChanged)
					ExceuteBorderChange(BordersIndex.EdgeLeft, this.m_data.m_clrBorderLeft, this.m_data.m_nBorderStyleLeft,
										out this.m_data.m_clrBorderLeftOld, out this.m_data.m_nBorderStyleLeftOld,
										IZCommandCriteria.BorderColorLeft, IZCommandCriteria.BorderLineStyleLeft,
										IZCommandCriteria.BorderWeightLeft);
				if (this.m_data.m_fBorderHMiddleChanged)
					ExceuteBorderChange(BordersIndex.InsideVertical, this.m_data.m_clrBorderHMiddle, this.m_data.m_nBorderStyleHMiddle,
										out this.m_data.m_clrBorderHMiddleOld, out this.m_data.m_nBorderStyleHMiddleOld,
										IZCommandCriteria.BorderColorLeft, IZCommandCriteria.BorderLineStyleLeft,
										IZCommandCriteria.BorderWeightLeft);
				if (this.m_data.m_fBorderRightChanged)
					ExceuteBorderChange(BordersIndex.EdgeRight, this.m_data.m_clrBorderRight, this.m_data.m_nBorderStyleRight,
										out this.m_data.m_clrBorderRightOld, out this.m_data.m_nBorderStyleRightOld,
										IZCommandCriteria.BorderColorRight, IZCommandCriteria.BorderLineStyleRight,
										IZCommandCriteria.BorderWeightRight);
				if (this.m_data.m_fBorderTopChanged)
					ExceuteBorderChange(BordersIndex.EdgeTop, this.m_data.m_clrBorderTop, this.m_data.m_nBorderStyleTop,
										out this.m_data.m_clrBorderTopOld, out this.m_data.m_nBorderStyleTopOld,
										IZCommandCriteria.BorderColorTop, IZCommandCriteria.BorderLineStyleTop,
										IZCommandCriteria.BorderWeightTop);
				if (this.m_data.m_fBorderVMiddleChanged)
					ExceuteBorderChange(BordersIndex.InsideHorizontal, this.m_data.m_clrBorderVMiddle, this.m_data.m_nBorderStyleVMiddle,
										out this.m_data.m_clrBorderVMiddleOld, out this.m_data.m_nBorderStyleVMiddleOld,
										IZCommandCriteria.BorderColorTop, IZCommandCriteria.BorderLineStyleTop,
										IZCommandCriteria.BorderWeightTop);
				if (this.m_data.m_fBorderBottomChanged)
					ExceuteBorderChange(BordersIndex.EdgeBottom, this.m_data.m_clrBorderBottom, this.m_data.m_nBorderStyleBottom,
										out this.m_data.m_clrBorderBottomOld, out this.m_data.m_nBorderStyleBottomOld,
										IZCommandCriteria.BorderColorBottom, IZCommandCriteria.BorderLineStyleBottom,
										IZCommandCriteria.BorderWeightBottom);
			}
			catch
			{
				// Any exception stops the remaining steps and reports failure; properties already
				// written before it stay changed.
				fSuccess = false;
			}

			return fSuccess;
		}

		protected override bool Undo()
		{
			bool fSuccess = true;
			try
			{
				// Interior-Color
				if (this.m_data.m_fInteriorColorChanged)
				{
					// The range-wide restore must come before the per-cell loop, otherwise it
					// would overwrite the cells restored individually.
					this.m_range.Interior.Color = this.m_data.m_clrInteriorOld;

					if (this.CommandData != null)
					{
						foreach (IZCommandData cmdData in this.CommandData)
						{
							// Only interior records are applied here; border records are replayed
							// by UndoBorderChange.
							if (cmdData.Criteria == IZCommandCriteria.InteriorColor)
								this.m_workbookView.ActiveWorksheet.Cells[cmdData.Row, cmdData.Column].Interior.Color =
									(SpreadsheetGear.Drawing.Color)cmdData.Object;
						}
					}
				}

				// Borders
				if (this.m_data.m_fBorderLeftChanged)
					UndoBorderChange(BordersIndex.EdgeLeft, this.m_data.m_clrBorderLeftOld, this.m_data.m_nBorderStyleLeftOld,
									 IZCommandCriteria.BorderColorLeft, IZCommandCriteria.BorderLineStyleLeft,
									 IZCommandCriteria.BorderWeightLeft);
				if (this.m_data.m_fBorderHMiddleChanged)
					UndoBorderChange(BordersIndex.InsideVertical, this.m_data.m_clrBorderHMiddleOld,
									 this.m_data.m_nBorderStyleHMiddleOld,
									 IZCommandCriteria.BorderColorLeft, IZCommandCriteria.BorderLineStyleLeft,
									 IZCommandCriteria.BorderWeightLeft);
				if (this.m_data.m_fBorderRightChanged)
					UndoBorderChange(BordersIndex.EdgeRight, this.m_data.m_clrBorderRightOld, this.m_data.m_nBorderStyleRightOld,
									 IZCommandCriteria.BorderColorRight, IZCommandCriteria.BorderLineStyleRight,
									 IZCommandCriteria.BorderWeightRight);
				if (this.m_data.m_fBorderTopChanged)
					UndoBorderChange(BordersIndex.EdgeTop, this.m_data.m_clrBorderTopOld, this.m_data.m_nBorderStyleTopOld,
									 IZCommandCriteria.BorderColorTop, IZCommandCriteria.BorderLineStyleTop,
									 IZCommandCriteria.BorderWeightTop);
				if (this.m_data.m_fBorderVMiddleChanged)
					UndoBorderChange(BordersIndex.InsideHorizontal, this.m_data.m_clrBorderVMiddleOld,
									 this.m_data.m_nBorderStyleVMiddleOld,
									 IZCommandCriteria.BorderColorTop, IZCommandCriteria.BorderLineStyleTop,
									 IZCommandCriteria.BorderWeightTop);
				if (this.m_data.m_fBorderBottomChanged)
					UndoBorderChange(BordersIndex.EdgeBottom, this.m_data.m_clrBorderBottomOld,
									 this.m_data.m_nBorderStyleBottomOld,
									 IZCommandCriteria.BorderColorBottom, IZCommandCriteria.BorderLineStyleBottom,
									 IZCommandCriteria.BorderWeightBottom);
			}
			catch
			{
				// As in Execute, an exception leaves the steps done so far in place and returns
				// false.
				fSuccess = false;
			}

			return fSuccess;
		}

		/// <summary>
		/// Applies one border to the range. It returns the previous range-level color and style
		/// through the out parameters and records per-cell borders that differ from the range level
		/// under _criteria1 before overwriting them.
		/// </summary>
		protected void ExceuteBorderChange(BordersIndex _indexBorder, Color _clrBorder, NortaRaBorderStyle _styleBorder, out Color _clrBorderOld, out NortaRaBorderStyle _styleBorderOld, IZCommandCriteria _criteria1, IZCommandCriteria _criteria2, IZCommandCriteria _criteria3)
		{
			IBorder border = this.m_range.Borders[_indexBorder];

			LineStyle lineStyle;
			BorderWeight weight;
			// Splits the chosen style into the SpreadsheetGear line style and weight that are
			// written at the end.
			NortaRaBorderStylesHelper.LineStyleFromBorderStyle(_styleBorder, out lineStyle, out weight);

			// no Border
			if (_styleBorder == NortaRaBorderStyle.NortaRaBorderStyleNone)
				_clrBorder = Color.Transparent;

			// Captured before any write, so the out values describe the border as it was.
			_styleBorderOld = NortaRaBorderStylesHelper.BorderStyleFromLineStyle(border.LineStyle, border.Weight);
			_clrBorderOld = border.Color;

			// undefs
			if (border.ColorDefined == false || border.LineStyleDefined == false || border.WeightDefined == false)
			{
				// Undefined color, line style or weight means cells along this border disagree, so
				// each affected cell border that differs from the range level is stored as an
				// IZCommandBorderProperty; the left edge walks the first column of every row.
				if (_indexBorder == BordersIndex.EdgeLeft)
				{
					for (int iRow = 0; iRow < this.m_range.RowCount; iRow++)
					{
						int nRow = this.m_range[iRow, 0].Row;
						int nColumn = this.m_range[iRow, 0].Column;

						IBorder borderOld = this.m_range[iRow, 0].Borders[_indexBorder];
						if (borderOld.Color != border.Color || borderOld.LineStyle != border.LineStyle || borderOld.Weight != border.Weight)
						{
							IZCommandBorderProperty property = new IZCommandBorderProperty(borderOld.Color, borderOld.Weight, borderOld.LineStyle);
							AddObject(_criteria1, nRow, nColumn, property);
						}
					}
				}

				// The right edge walks the last column of every row.
				if (_indexBorder == BordersIndex.EdgeRight)
				{
					for (int iRow = 0; iRow < this.m_range.RowCount; iRow++)
					{
						int nRow = this.m_range[iRow, this.m_range.ColumnCount - 1].Row;
						int nColumn = this.m_range[iRow, this.m_range.ColumnCount - 1].Column;

						IBorder borderOld = this.m_range[iRow, this.m_range.ColumnCount - 1].Borders[_indexBorder];
						if (borderOld.Color != border.Color || borderOld.LineStyle != border.LineStyle || borderOld.Weight != border.Weight)
						{
							IZCommandBorderProperty property = new IZCommandBorderProperty(borderOld.Color, borderOld.Weight, borderOld.LineStyle);
							AddObject(_criteria1, nRow, nColumn, property);
						}
					}
				}

				// The top edge walks every column of the first row.
				if (_indexBorder == BordersIndex.EdgeTop)
				{
					for (int iCol = 0; iCol < this.m_range.ColumnCount; iCol++)
					{
						int nRow = this.m_range[0, iCol].Row;
						int nColumn = this.m_range[0, iCol].Column;

						IBorder borderOld = this.m_range[0, iCol].Borders[_indexBorder];
						if (borderOld.Color != border.Color || borderOld.LineStyle != border.LineStyle || borderOld.Weight != border.Weight)
						{
							IZCommandBorderProperty property = new IZCommandBorderProperty(borderOld.Color, borderOld.Weight, borderOld.LineStyle);
							AddObject(_criteria1, nRow, nColumn, property);
						}
					}
				}

				// The bottom edge walks every column of the last row.
				if (_indexBorder == BordersIndex.EdgeBottom)
				{
					for (int iCol = 0; iCol < this.m_range.ColumnCount; iCol++)
					{
						int nRow = this.m_range[this.m_range.RowCount - 1, iCol].Row;
						int nColumn = this.m_range[this.m_range.RowCount - 1, iCol].Column;

						IBorder borderOld = this.m_range[this.m_range.RowCount - 1, iCol].Borders[_indexBorder];
						if (borderOld.Color != border.Color || borderOld.LineStyle != border.LineStyle || borderOld.Weight != border.Weight)
						{
							IZCommandBorderProperty property = new IZCommandBorderProperty(borderOld.Color, borderOld.Weight, borderOld.LineStyle);
							AddObject(_criteria1, nRow, nColumn, property);
						}
					}
				}

				// Inside vertical lines are read as the left border of every cell from the second
				// column on; e.g. a 3-row, 2-column range checks the three cells of its second
				// column.
				if (_indexBorder == BordersIndex.InsideVertical)
				{
					for (int iRow = 0; iRow < this.m_range.RowCount; iRow++)
					{
						for (int iCol = 1; iCol < this.m_range.ColumnCount; iCol++)
						{
							int nRow = this.m_range[iRow, iCol].Row;
							int nColumn = this.m_range[iRow, iCol].Column;

							IBorder borderOld = this.m_range[iRow, iCol].Borders[BordersIndex.EdgeLeft];
							if (borderOld.Color != border.Color || borderOld.LineStyle != border.LineStyle || borderOld.Weight != border.Weight)
							{
								IZCommandBorderProperty property = new IZCommandBorderProperty(borderOld.Color, borderOld.Weight, borderOld.LineStyle);
								AddObject(_criteria1, nRow, nColumn, property);
							}
						}
					}
				}

				// Inside horizontal lines are read as the top border of every cell from the second
				// row on; e.g. a 2-row, 3-column range checks the three cells of its second row.
				if (_indexBorder == BordersIndex.InsideHorizontal)
				{
					for (int iRow = 1; iRow < this.m_range.RowCount; iRow++)
					{
						for (int iCol = 0; iCol < this.m_range.ColumnCount; iCol++)
						{
							int nRow = this.m_range[iRow, iCol].Row;
							int nColumn = this.m_range[iRow, iCol].Column;

							IBorder borderOld = this.m_range[iRow, iCol].Borders[BordersIndex.EdgeTop];
							if (borderOld.Color != border.Color || borderOld.LineStyle != border.LineStyle || borderOld.Weight != border.Weight)
							{
								IZCommandBorderProperty property = new IZCommandBorderProperty(borderOld.Color, borderOld.Weight, borderOld.LineStyle);
								AddObject(_criteria1, nRow, nColumn, property);
							}
						}
					}
				}
			}

			// Written to the range as a whole in the order weight, color, line style; for style
			// None the color is Transparent.
			border.Weight = weight;
			border.Color = _clrBorder;
			border.LineStyle = lineStyle;

			SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFormatBorder"));
		}

		/// <summary>
		/// Restores one border from the saved range-level color and style, then replays the
		/// per-cell records kept by ExceuteBorderChange.
		/// </summary>
		protected void UndoBorderChange(BordersIndex _indexBorder, Color _clrBorderOld, NortaRaBorderStyle _styleBorderOld, IZCommandCriteria _criteria1, IZCommandCriteria _criteria2, IZCommandCriteria _criteria3)
		{
			IBorder border = this.m_range.Borders[_indexBorder];

			LineStyle lineStyle;
			BorderWeight weight;
			NortaRaBorderStylesHelper.LineStyleFromBorderStyle(_styleBorderOld, out lineStyle, out weight);

			// Weight is always written first, before color and line style.
			border.Weight = weight;

			// A transparent color with a visible line style gets the line style first and the
			// color second; every other case writes the color first.
			if (_clrBorderOld == Color.Transparent && lineStyle != LineStyle.None) // not visible is a special case
			{ // immer von diesem Basiszustand aus arbeiten
				border.LineStyle = lineStyle;
				border.Color = _clrBorderOld;
			}
			else
			{
				border.Color = _clrBorderOld;
				border.LineStyle = lineStyle;
			}

			// Per-cell records for inside lines were read from the EdgeLeft or EdgeTop border of
			// each cell, so they are restored through that same index.
			BordersIndex index = _indexBorder;
			if (_indexBorder == BordersIndex.InsideVertical)
				index = BordersIndex.EdgeLeft;
			if (_indexBorder == BordersIndex.InsideHorizontal)
				index = BordersIndex.EdgeTop;

			if (this.CommandData != null)
			{
				foreach (IZCommandData cmdData in this.CommandData)
				{
					// Every record under _criteria1 is applied to its cell after the range-wide
					// restore, using the same weight-first and transparent-order rule as above.
					if (cmdData.Criteria == _criteria1)
					{
						IBorder borderOld = this.m_workbookView.ActiveWorksheet.Cells[cmdData.Row, cmdData.Column].Borders[index];
						IZCommandBorderProperty property = (IZCommandBorderProperty)cmdData.Object;

						borderOld.Weight = property.Weight;
						if (property.Color == Color.Transparent && property.LineStyle != LineStyle.None) // not visible is a special case
						{ // immer von diesem Basiszustand aus arbeiten
							borderOld.LineStyle = property.LineStyle;
							borderOld.Color = property.Color;
						}
						else
						{
							borderOld.Color = property.Color;
							borderOld.LineStyle = property.LineStyle;
						}
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds one cell border's color, weight and line style as the object of a per-cell record; it
	/// is created in ExceuteBorderChange and cast back in UndoBorderChange.
	/// </summary>
	class IZCommandBorderProperty
	{
		private Color m_clr;
		private BorderWeight m_weight;
		private LineStyle m_linestyle;

		public IZCommandBorderProperty(Color _clr, BorderWeight _weight, LineStyle _linestyle)
		{
			this.m_clr = _clr;
			this.m_weight = _weight;
			this.m_linestyle = _linestyle;
		}

		public Color Color
		{
			get { return this.m_clr; }
			set { this.m_clr = value; }
		}

		public BorderWeight Weight
		{
			get { return this.m_weight; }
			set { this.m_weight = value; }
		}

		public LineStyle LineStyle
		{
			get { return this.m_linestyle; }
			set { this.m_linestyle = value; }
		}
	}

	#endregion
}
