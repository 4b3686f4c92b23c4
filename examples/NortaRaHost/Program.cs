using System;
using System.Windows.Forms;
using IZLocalization;
using NortaRa;

namespace NortaRaHost
{
	/// <summary>
	/// A small host for the NortaRa grid: it creates the controller and its window, feeds a few
	/// rows, shows the grid, and feeds them again when the grid asks for a refresh.
	/// </summary>
	static class Program
	{
		const int c_nMsgRequestUpdate = 1286;

		static readonly object[,] s_aRows =
		{
			{ "Widget", 12.5, new DateTime(2024, 3, 1) },
			{ "Gadget", 1234.5, new DateTime(2024, 4, 15) },
			{ "Gizmo", 99.0, new DateTime(2024, 5, 30) },
			{ "Doohickey", 7.25, new DateTime(2024, 6, 2) },
		};

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// Handle 1; English UI, cells in the UI culture; not linked to the reporting host.
			NortaRaController controller = new NortaRaController(1, 1033, 0, false);
			controller.CreateForm(0, "NortaRa Host", false);
			Win32APICalls.MessagePosted += delegate (int hWnd, int msg, int wParam, uint lParam)
			{
				if (msg == c_nMsgRequestUpdate)
					Feed(controller, true);
			};
			Feed(controller, false);
			Application.Run((Form)controller.GetGridControl());
		}

		// Header in row 2, data from row 3, columns B to D (1-based sheet coordinates); a refresh
		// feeds where the grid's data range now starts (one column right with the formula column).
		static void Feed(NortaRaController _controller, bool _fUpdate)
		{
			int nRow1, nClm1, nRowLast, nClmLast;
			if (!_fUpdate || !_controller.GetUpdateRange(out nRow1, out nClm1, out nRowLast, out nClmLast))
			{
				nRow1 = 2;
				nClm1 = 2;
			}
			int nRow2 = nRow1 + s_aRows.GetLength(0), nClm2 = nClm1 + 2;
			_controller.BeginSetupGrid(_fUpdate);
			_controller.SetDataRange(_fUpdate, nRow1, nClm1, nRow2, nClm2);
			string[] astrHeaders = { "Product", "Price", "Date" };
			for (int i = 0; i < astrHeaders.Length; i++)
			{
				_controller.SetText(nRow1, nClm1 + i, astrHeaders[i]);
				_controller.SetColumnInfo(nClm1 + i, (i + 1) + ":" + astrHeaders[i].ToLowerInvariant(), i == 1 ? "#,##0.00" : (i == 2 ? "yyyy-mm-dd" : "@"));
			}
			for (int r = 0; r < s_aRows.GetLength(0); r++)
			{
				_controller.SetText(nRow1 + 1 + r, nClm1, (string)s_aRows[r, 0]);
				_controller.SetDouble(nRow1 + 1 + r, nClm1 + 1, (double)s_aRows[r, 1]);
				_controller.SetDateTime(nRow1 + 1 + r, nClm1 + 2, (DateTime)s_aRows[r, 2]);
			}
			_controller.EndSetupGrid();
		}
	}
}
