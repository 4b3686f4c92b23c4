using System;
using System.Collections.Generic;
using System.IO;
using NortaRa;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using Xunit;
using SdColor = System.Drawing.Color;

namespace NortaRa.Tests
{
	public class ControllerTests
	{
		static int[] UpdateRange(NortaRaController _ctrllr)
		{
			int r1, c1, r2, c2;
			Assert.True(_ctrllr.GetUpdateRange(out r1, out c1, out r2, out c2));
			return new[] { r1, c1, r2, c2 };
		}

		[Fact]
		public void DataFeed_GoesIntoTheNamedRange_AndReadsBack()
		{
			NortaRaController ctrllr = Grid.Create();
			Grid.Feed(ctrllr, false, 3);
			IWorksheet sheet = Grid.Sheet(ctrllr);

			IRange name = sheet.Names["JalvoNixData"].RefersToRange;
			Assert.Equal(new[] { 1, 1, 5, 4 }, new[] { name.Row, name.Column, name.RowCount, name.ColumnCount });
			// Header and data start at B2, the name's first column, not one column right of it.
			Assert.Equal("Name", sheet.Cells[1, 1].Value);
			Assert.Equal("row3", sheet.Cells[2, 1].Value);
			Assert.Equal(6.0, sheet.Cells[3, 2].Value);
			Assert.Equal(new[] { 2, 2, 5, 4 }, UpdateRange(ctrllr));
			Assert.Equal("Value", ctrllr.GetAttributeName(1));
			Assert.Equal(8, ctrllr.GetReportIndex(1));
			Assert.Equal("when", ctrllr.GetImportName(2));
			Assert.False(ctrllr.IsModified());
		}

		[Fact]
		public void SetValue_KeepsFormulaLikeTextAsText()
		{
			NortaRaController ctrllr = Grid.Create();
			Grid.Feed(ctrllr, false, 2);
			ctrllr.SetValue(3, 2, "=A1");
			ctrllr.SetValue(4, 2, "-12");
			IWorksheet sheet = Grid.Sheet(ctrllr);
			Assert.Equal("=A1", sheet.Cells[2, 1].Value);
			Assert.Equal("-12", sheet.Cells[3, 1].Value);
		}

		[Fact]
		public void LeftFormulaColumn_SwitchesOnAndOff()
		{
			NortaRaController ctrllr = Grid.Create();
			Grid.Feed(ctrllr, false, 3);
			IWorksheet sheet = Grid.Sheet(ctrllr);

			ctrllr.ChangeLeftFormulaColumnMode(true);
			Assert.True(ctrllr.HasLeftFormulaColumn);
			Assert.Null(sheet.Names["JalvoNixData"]);
			Assert.Equal(5, sheet.Names["Data"].RefersToRange.ColumnCount);
			Assert.Equal("Name", sheet.Cells[1, 2].Value);
			Assert.Equal(new[] { 2, 3, 5, 5 }, UpdateRange(ctrllr));
			Assert.Equal("Name", ctrllr.GetAttributeName(0));

			ctrllr.ChangeLeftFormulaColumnMode(false);
			Assert.Null(sheet.Names["Data"]);
			Assert.Equal("Name", sheet.Cells[1, 1].Value);
			Assert.Equal(new[] { 2, 2, 5, 4 }, UpdateRange(ctrllr));
		}

		[Fact]
		public void UpdateFeed_GrowsAndShrinksTheDataRange_ShiftingTheCellsBelow()
		{
			NortaRaController ctrllr = Grid.Create();
			Grid.Feed(ctrllr, false, 3);
			IWorksheet sheet = Grid.Sheet(ctrllr);
			sheet.Cells[8, 1].Value = "below";

			Grid.Feed(ctrllr, true, 5);
			Assert.Equal(new[] { 2, 2, 7, 4 }, UpdateRange(ctrllr));
			Assert.Equal("row7", sheet.Cells[6, 1].Value);
			Assert.Equal("below", sheet.Cells[10, 1].Value);

			Grid.Feed(ctrllr, true, 2);
			Assert.Equal(new[] { 2, 2, 4, 4 }, UpdateRange(ctrllr));
			Assert.Equal("below", sheet.Cells[7, 1].Value);
		}

		[Fact]
		public void SavedReport_OpensAsATemplate_AndAFailedSaveOrAMissingTemplateReportsFalse()
		{
			string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
			NortaRaController ctrllr = Grid.Create();
			Grid.Feed(ctrllr, false, 3);
			Assert.False(ctrllr.SaveAsReport(Path.Combine(strFile + ".missing", "report.xlsx")));
			Assert.True(ctrllr.SaveAsReport(strFile));
			try
			{
				NortaRaController ctrllrOpen = Grid.Create();
				Assert.True(ctrllrOpen.OpenTemplate(strFile, false));
				Assert.Equal("row3", Grid.Sheet(ctrllrOpen).Cells[2, 1].Value);
				Assert.False(ctrllrOpen.OpenTemplate(strFile + ".missing", false));
			}
			finally
			{
				File.Delete(strFile);
			}
		}

		// Mixed cells A10:B11 (0-based rows 9-10): A10 and B10 differ, A11:B11 are untouched.
		static IRange Mixed(NortaRaController _ctrllr)
		{
			IWorksheet sheet = Grid.Sheet(_ctrllr);
			IRange range = sheet.Cells[9, 0, 10, 1];
			range.Value = 1.0;
			return range;
		}

		// Runs the command through the controller's IZCommandManager, checks its localized undo
		// caption, then undoes it.
		static void ExecuteAndUndo(NortaRaController _ctrllr, Command _cmd, string _strCaption)
		{
			IZCommandManager cmdmngr = _ctrllr.CommandManager;
			Assert.True(cmdmngr.Execute(_cmd));
			Assert.Equal(_strCaption, cmdmngr.UndoDisplayText);
			Assert.True(cmdmngr.Undo());
			Assert.Equal(_strCaption, cmdmngr.RedoDisplayText);
		}

		[Fact]
		public void NumberCommand_RestoresMixedFormats()
		{
			NortaRaController ctrllr = Grid.Create();
			IRange range = Mixed(ctrllr);
			range[0, 0].NumberFormat = "0.00";
			range[0, 1].NumberFormat = "@";
			ExecuteAndUndo(ctrllr, new IZCommandNumber(Grid.View(ctrllr), range, "0%"), "Number Format");
			Assert.Equal(new[] { "0.00", "@", "General" }, new[] { range[0, 0].NumberFormat, range[0, 1].NumberFormat, range[1, 0].NumberFormat });
			ctrllr.CommandManager.Redo();
			Assert.Equal("0%", range.NumberFormat);
		}

		[Fact]
		public void FontCommand_RestoresMixedBold_AndNamesTheOnePropertyChanged()
		{
			NortaRaController ctrllr = Grid.Create();
			IRange range = Mixed(ctrllr);
			range[0, 0].Font.Bold = true;
			IZCommandFontData data = new IZCommandFontData();
			data.Init(range.Font);
			data.ChangeBold(true);
			IZCommandFont cmd = new IZCommandFont(Grid.View(ctrllr), range, data);
			Assert.True(ctrllr.CommandManager.Execute(cmd));
			Assert.True(range.Font.Bold);
			Assert.Equal("Bold", ctrllr.CommandManager.UndoDisplayText);
			ctrllr.CommandManager.Undo();
			Assert.Equal(new[] { true, false, false }, new[] { range[0, 0].Font.Bold, range[0, 1].Font.Bold, range[1, 1].Font.Bold });

			// Underline over two rows keeps its own caption.
			data = new IZCommandFontData();
			data.Init(range.Font);
			data.ChangeUnderline(true);
			ExecuteAndUndo(ctrllr, new IZCommandFont(Grid.View(ctrllr), range, data), "Underline");
		}

		[Fact]
		public void AlignmentCommand_RestoresMixedAlignment()
		{
			NortaRaController ctrllr = Grid.Create();
			IRange range = Mixed(ctrllr);
			range[0, 0].HorizontalAlignment = HAlign.Left;
			range[0, 1].HorizontalAlignment = HAlign.Right;
			IZCommandAlignmentData data = new IZCommandAlignmentData();
			data.Init(range);
			data.ChangeHorzAlignment(HAlign.Center);
			ExecuteAndUndo(ctrllr, new IZCommandAlignment(Grid.View(ctrllr), range, data), "Alignment");
			Assert.Equal(new[] { HAlign.Left, HAlign.Right, HAlign.General }, new[] { range[0, 0].HorizontalAlignment, range[0, 1].HorizontalAlignment, range[1, 0].HorizontalAlignment });
		}

		[Fact]
		public void FormatCommand_RestoresMixedFillsAndBorders()
		{
			NortaRaController ctrllr = Grid.Create();
			IRange range = Mixed(ctrllr);
			range[0, 0].Interior.Color = SdColor.Red;
			IZCommandFormatData data = new IZCommandFormatData();
			data.Init(range);
			data.ChangeInterior(SdColor.Yellow);
			ExecuteAndUndo(ctrllr, new IZCommandFormat(Grid.View(ctrllr), range, data), "Fill Color");
			Assert.Equal(SdColor.Red.ToArgb(), ((SdColor)range[0, 0].Interior.Color).ToArgb());
			Assert.Equal(SdColor.Transparent, (SdColor)range[0, 1].Interior.Color);

			range[0, 0].Borders[BordersIndex.EdgeTop].LineStyle = LineStyle.Double;
			data = new IZCommandFormatData();
			data.Init(range);
			data.m_fBorderTop = data.m_fBorderTopChanged = data.m_fBordersChanged = true;
			data.m_clrBorderTop = SdColor.Blue;
			data.m_nBorderStyleTop = NortaRaBorderStyle.NortaRaBorderStyleThick;
			IZCommandFormat cmd = new IZCommandFormat(Grid.View(ctrllr), range, data);
			Assert.True(ctrllr.CommandManager.Execute(cmd));
			Assert.Equal(BorderWeight.Thick, range[0, 1].Borders[BordersIndex.EdgeTop].Weight);
			Assert.Equal("Border", ctrllr.CommandManager.UndoDisplayText);
			ctrllr.CommandManager.Undo();
			Assert.Equal(LineStyle.Double, range[0, 0].Borders[BordersIndex.EdgeTop].LineStyle);
			Assert.Equal(LineStyle.None, range[0, 1].Borders[BordersIndex.EdgeTop].LineStyle);
		}

		[Fact]
		public void RangeCommand_RestoresMixedColumnWidths()
		{
			NortaRaController ctrllr = Grid.Create();
			IRange range = Mixed(ctrllr);
			range[0, 0].EntireColumn.ColumnWidth = 20;
			IZCommandRangeData data = new IZCommandRangeData();
			data.ChangeColumnWidth(15);
			ExecuteAndUndo(ctrllr, new IZCommandRange(Grid.View(ctrllr), range, data, "Column Width"), "Column Width");
			Assert.Equal(20.0, range[0, 0].EntireColumn.ColumnWidth);
			Assert.NotEqual(20.0, range[0, 1].EntireColumn.ColumnWidth);
		}

		[Fact]
		public void AutoSumCommand_WritesTheSumAndUndoesIt()
		{
			NortaRaController ctrllr = Grid.Create();
			IWorksheet sheet = Grid.Sheet(ctrllr);
			sheet.Cells[1, 1].Value = 12.5;
			sheet.Cells[2, 1].Value = 1234.5;
			IRange range = sheet.Cells[1, 1, 2, 1];
			IZCommandAutoSum cmd = new IZCommandAutoSum(Grid.View(ctrllr), range, sheet.Cells[3, 1], range, sheet.Cells[3, 1]);
			Assert.True(ctrllr.CommandManager.Execute(cmd));
			Assert.Equal("=SUM(B2:B3)", sheet.Cells[3, 1].Formula);
			Assert.Equal(1247.0, sheet.Cells[3, 1].Value);
			Assert.Equal("AutoSum", ctrllr.CommandManager.UndoDisplayText);
			ctrllr.CommandManager.Undo();
			Assert.Null(sheet.Cells[3, 1].Value);
		}

		[Fact]
		public void UndoCaptions_OfTheLibrarysCommands_AreLocalized()
		{
			NortaRaController ctrllr = Grid.Create();
			IZCommandManager cmdmngr = ctrllr.CommandManager;
			Assert.Equal("Font", cmdmngr.GetCommandDisplayText("Undo Format Font", true));
			Assert.Equal("Copy", cmdmngr.GetCommandDisplayText("Redo Copy Down", false));
			Assert.Equal("Cell Contents", cmdmngr.GetCommandDisplayText("Undo Entry 'abc'", true));
			Assert.Equal("Something Else", cmdmngr.GetCommandDisplayText("Undo Something Else", true));
		}

		[Fact]
		public void HostRequests_ArePostedToTheHostWindow()
		{
			NortaRaController ctrllr = Grid.Create();
			List<int[]> messages = new List<int[]>();
			IZLocalization.Win32MessageHandler handler = (h, m, w, l) => messages.Add(new[] { h, m, w, (int)l });
			IZLocalization.Win32APICalls.MessagePosted += handler;
			try
			{
				Grid.Click(ctrllr, "Data", "Refresh");
				ctrllr.RequestLogFileSaveToActionLogFile("report.xlsx");
			}
			finally
			{
				IZLocalization.Win32APICalls.MessagePosted -= handler;
			}
			Assert.Equal(new[] { 0, 1286, 1, 0 }, messages[0]);
			Assert.Equal(1294, messages[1][1]);
			Assert.Equal("report.xlsx", ctrllr.GetActionLoggingActionParameter((uint)messages[1][3]));
		}
	}
}
