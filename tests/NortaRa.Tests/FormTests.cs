using System.Windows.Forms;
using IZLocalization;
using NortaRa;
using NortaRa.Controls;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using Xunit;
using SdColor = System.Drawing.Color;

namespace NortaRa.Tests
{
	// Each dialog opened from the grid window's menu, its result applied to the sheet and undone.
	public class FormTests
	{
		/// <summary>
		/// Feeds three data rows and selects B3:C4. The tests rely on B3 holding "row3", C3 holding
		/// 4.5, D3 holding a date and C3:C5 summing to 18.
		/// </summary>
		static NortaRaController Fed(out IWorksheet _sheet)
		{
			NortaRaController ctrllr = Grid.Create();
			Grid.Feed(ctrllr, false, 3);
			_sheet = Grid.Sheet(ctrllr);
			// B3:C4: two data rows of the first two attributes.
			Grid.View(ctrllr).RangeSelection = _sheet.Cells[2, 1, 3, 2];
			return ctrllr;
		}

		static void Undo(NortaRaController _ctrllr)
		{
			// The menu item's text is "Undo " plus the last command's display text, so this click
			// undoes whatever command is on top of the undo stack.
			Grid.Click(_ctrllr, "Edit", "Undo " + _ctrllr.CommandManager.UndoDisplayText);
		}

		[Fact]
		public void FormatNumberDialog_SetsTheFormat()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			Grid.Drive(ctrllr, new[] { "Format", "Number..." }, dlg =>
			{
				Grid.Field<TextBox>(dlg, "etfFormat").Text = "0.000";
				Grid.Ok(dlg);
				return true;
			});
			// Cells[3, 2] is C4, the bottom-right cell of the B3:C4 selection.
			Assert.Equal("0.000", sheet.Cells[3, 2].NumberFormat);
			Undo(ctrllr);
			Assert.NotEqual("0.000", sheet.Cells[3, 2].NumberFormat);
		}

		[Fact]
		public void FormatBorderDialog_DrawsTheOutline()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			Grid.Drive(ctrllr, new[] { "Format", "Border..." }, dlg =>
			{
				Grid.Field<Button>(dlg, "btnBorderFrame").PerformClick();
				Grid.Ok(dlg);
				return true;
			});
			IRange range = sheet.Cells[2, 1, 3, 2];
			// The outline is checked on the whole range's outer edges, not on each cell.
			Assert.Equal(LineStyle.Continuous, range.Borders[BordersIndex.EdgeLeft].LineStyle);
			Assert.Equal(LineStyle.Continuous, range.Borders[BordersIndex.EdgeBottom].LineStyle);
			Undo(ctrllr);
			Assert.Equal(LineStyle.None, sheet.Cells[3, 2].Borders[BordersIndex.EdgeBottom].LineStyle);
		}

		[Fact]
		public void FormatPatternDialog_FillsAndAutomaticClearsTheFill()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			Grid.Drive(ctrllr, new[] { "Format", "Pattern..." }, dlg =>
			{
				Grid.Field<OfficeColorPicker>(dlg, "copBackColor").SelectColor(SdColor.Yellow);
				Grid.Ok(dlg);
				return true;
			});
			// Compared by ARGB because System.Drawing.Color equality also compares the name, and
			// the color read back from the sheet is not the named Yellow.
			Assert.Equal(SdColor.Yellow.ToArgb(), ((SdColor)sheet.Cells[2, 1].Interior.Color).ToArgb());
			Grid.Drive(ctrllr, new[] { "Format", "Pattern..." }, dlg =>
			{
				OfficeColorPicker picker = Grid.Field<OfficeColorPicker>(dlg, "copBackColor");
				picker.SelectColor(picker.ColorAutomatic);
				Grid.Ok(dlg);
				return true;
			});
			// Automatic clears the fill, which reads back as Transparent.
			Assert.Equal(SdColor.Transparent, (SdColor)sheet.Cells[2, 1].Interior.Color);
			// One undo restores yellow, so each Pattern dialog is its own undo step.
			Undo(ctrllr);
			Assert.Equal(SdColor.Yellow.ToArgb(), ((SdColor)sheet.Cells[2, 1].Interior.Color).ToArgb());
		}

		[Fact]
		public void PageSetupDialog_WritesThePageSetup()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			Grid.Drive(ctrllr, new[] { "File", "Page Setup..." }, dlg =>
			{
				Grid.Field<RadioButton>(dlg, "rbtLandscape").Checked = true;
				Grid.Field<CheckBox>(dlg, "chkGridlines").Checked = true;
				Grid.Field<NumericUpDown>(dlg, "nudTopMargin").Value = 2;
				Grid.Ok(dlg);
				return true;
			});
			Assert.Equal(PageOrientation.Landscape, sheet.PageSetup.Orientation);
			Assert.True(sheet.PageSetup.PrintGridlines);
			// The top margin of 2 in the dialog reads back as 144.0, which is 2 × 72 points.
			Assert.Equal(144.0, sheet.PageSetup.TopMargin);
		}

		[Fact]
		public void InsertAndDeleteCellsDialogs_ShiftTheCells()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			// Insert Cells with its default option shifts the two-row selection down. B3 becomes
			// empty and "row3" moves two rows to B5.
			Grid.Drive(ctrllr, new[] { "Edit", "Insert Cells..." }, dlg => { Grid.Ok(dlg); return true; });
			Assert.Null(sheet.Cells[2, 1].Value);
			Assert.Equal("row3", sheet.Cells[4, 1].Value);
			Undo(ctrllr);
			Assert.Equal("row3", sheet.Cells[2, 1].Value);

			Grid.Drive(ctrllr, new[] { "Edit", "Delete Cells..." }, dlg =>
			{
				// Shifting left moves D3's date into B3, past the two deleted columns.
				Grid.Field<RadioButton>(dlg, "rbnShiftLeft").Checked = true;
				Grid.Ok(dlg);
				return true;
			});
			Assert.Equal(new System.DateTime(2020, 1, 3).ToOADate(), sheet.Cells[2, 1].Value);
			Undo(ctrllr);
			Assert.Equal("row3", sheet.Cells[2, 1].Value);
		}

		[Fact]
		public void ColumnWidthDialog_SetsTheWidth_AndRejectsANonNumber()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			string strError = null;
			Grid.Drive(ctrllr, new[] { "Format", "Column", "Width..." },
				dlg =>
				{
					Grid.Field<TextBox>(dlg, "etfValue").Text = "abc";
					Grid.Ok(dlg);
					return true;
				},
				box =>
				{
					// The error box, over the dialog that stays open.
					if (box is ColumnWidthRowHeightForm)
						return false;
					// The message text is read from a non-public field by reflection, then joined
					// with the box's title for a single comparison.
					strError = box.Text + "|" + box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
					box.Close();
					return true;
				},
				dlg =>
				{
					// This handler accepts only the dialog that stayed open and enters a valid
					// width there.
					if (!(dlg is ColumnWidthRowHeightForm))
						return false;
					Grid.Field<TextBox>(dlg, "etfValue").Text = "21";
					Grid.Ok(dlg);
					return true;
				});
			Assert.Equal(IZErrorManager.MessageBoxTitle + "|" + IZResourceManager.GetString("Error.InvalidNumber"), strError);
			// Cells[0, 1] is in column B, the selection's first column.
			Assert.Equal(21.0, sheet.Cells[0, 1].EntireColumn.ColumnWidth);
			Assert.Equal("Column Width", ctrllr.CommandManager.UndoDisplayText);
			Undo(ctrllr);
			Assert.NotEqual(21.0, sheet.Cells[0, 1].EntireColumn.ColumnWidth);
		}

		[Fact]
		public void FontAndAlignmentButtons_ChangeTheSelection()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			foreach (ToolStripItem item in Grid.Form(ctrllr).toolstripFont.Items)
				if (item.Text == "Bold" || item.Text == "Center")
					item.PerformClick();
			Assert.True(sheet.Cells[3, 2].Font.Bold);
			Assert.Equal(HAlign.Center, sheet.Cells[3, 2].HorizontalAlignment);
			// Bold and Center are separate commands, Alignment being the last. That is why two
			// undos follow.
			Assert.Equal("Alignment", ctrllr.CommandManager.UndoDisplayText);
			Undo(ctrllr);
			Undo(ctrllr);
			Assert.False(sheet.Cells[3, 2].Font.Bold);
			Assert.Equal(HAlign.General, sheet.Cells[3, 2].HorizontalAlignment);
		}

		[Fact]
		public void ColumnHide_HidesTheSelectedCellsColumn_AndUndoShowsIt()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			// The selection narrows to C4 alone, so only column C is hidden.
			Grid.View(ctrllr).RangeSelection = sheet.Cells[3, 2];
			Grid.Click(ctrllr, "Format", "Column", "Hide");
			Assert.True(sheet.Cells[0, 2].EntireColumn.Hidden);
			Undo(ctrllr);
			Assert.False(sheet.Cells[0, 2].EntireColumn.Hidden);
		}

		[Fact]
		public void PasteAndCut_AreUndoable_AndACutFormulaKeepsItsReferences()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			WorkbookView view = Grid.View(ctrllr);
			view.RangeSelection = sheet.Cells[2, 2];
			Grid.Click(ctrllr, "Edit", "Copy");
			view.RangeSelection = sheet.Cells[2, 5];
			Grid.Click(ctrllr, "Edit", "Paste");
			// C3's 4.5 is pasted into F3.
			Assert.Equal(4.5, sheet.Cells[2, 5].Value);
			Assert.Equal("Paste", ctrllr.CommandManager.UndoDisplayText);
			Undo(ctrllr);
			// Undo empties the target and leaves the copied source untouched.
			Assert.Null(sheet.Cells[2, 5].Value);
			Assert.Equal(4.5, sheet.Cells[2, 2].Value);

			// C7 =SUM(C3:C5) cut and pasted into I7 moves as it is; undo moves it back.
			sheet.Cells[6, 2].Formula = "=SUM(C3:C5)";
			view.RangeSelection = sheet.Cells[6, 2];
			Grid.Click(ctrllr, "Edit", "Cut");
			view.RangeSelection = sheet.Cells[6, 8];
			Grid.Click(ctrllr, "Edit", "Paste");
			// Unlike a copy, the cut formula keeps C3:C5 rather than shifting its references by
			// six columns.
			Assert.Equal("=SUM(C3:C5)", sheet.Cells[6, 8].Formula);
			Assert.Null(sheet.Cells[6, 2].Value);
			Undo(ctrllr);
			Assert.Equal("=SUM(C3:C5)", sheet.Cells[6, 2].Formula);
			Assert.Null(sheet.Cells[6, 8].Value);
		}

		[Fact]
		public void AutoSum_OnOneCell_SumsTheNumbersAboveIt()
		{
			IWorksheet sheet;
			NortaRaController ctrllr = Fed(out sheet);
			// C6 (0-based row 5, column 2), under the Value column's numbers C3:C5.
			Grid.View(ctrllr).RangeSelection = sheet.Cells[5, 2];
			Grid.Click(ctrllr, "Format", "AutoSum");
			Assert.Equal("=SUM(C3:C5)", sheet.Cells[5, 2].Formula);
			// 18.0 is the sum of C3:C5.
			Assert.Equal(18.0, sheet.Cells[5, 2].Value);
		}
	}
}
