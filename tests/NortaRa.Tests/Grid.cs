using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NortaRa;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace NortaRa.Tests
{
	// A controller with its grid window, as a host sets it up, and ways to drive the window.
	static class Grid
	{
		public static NortaRaController Create()
		{
			NortaRaController ctrllr = new NortaRaController(1, 1033, 0, false);
			ctrllr.CreateForm(0, "Test", false);
			return ctrllr;
		}

		public static NortaRaForm Form(NortaRaController _ctrllr) { return (NortaRaForm)_ctrllr.GetGridControl(); }
		public static WorkbookView View(NortaRaController _ctrllr) { return Form(_ctrllr).WorkbookView; }
		public static IWorksheet Sheet(NortaRaController _ctrllr) { return View(_ctrllr).ActiveWorksheet; }

		// Header in row 2, nRows data rows from row 3, columns B..D (1-based, as the host counts).
		public static void Feed(NortaRaController _ctrllr, bool _fUpdate, int _nRows)
		{
			_ctrllr.BeginSetupGrid(_fUpdate);
			_ctrllr.SetDataRange(_fUpdate, 2, 2, 2 + _nRows, 4);
			string[] astrHeaders = { "Name", "Value", "When" };
			for (int i = 0; i < 3; i++)
			{
				_ctrllr.SetText(2, 2 + i, astrHeaders[i]);
				_ctrllr.SetColumnInfo(2 + i, (7 + i) + ":" + astrHeaders[i].ToLowerInvariant());
			}
			for (int r = 3; r < 3 + _nRows; r++)
			{
				_ctrllr.SetText(r, 2, "row" + r);
				_ctrllr.SetDouble(r, 3, 1.5 * r);
				_ctrllr.SetDateTime(r, 4, new DateTime(2020, 1, r));
			}
			_ctrllr.EndSetupGrid();
		}

		public static T Field<T>(object _obj, string _strName)
		{
			return (T)_obj.GetType().GetField(_strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_obj);
		}

		public static void Click(NortaRaController _ctrllr, params string[] _astrPath)
		{
			ToolStripItemCollection items = Form(_ctrllr).menuMain.Items;
			ToolStripMenuItem item = null;
			foreach (string strText in _astrPath)
			{
				item = items.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == strText);
				items = item.DropDownItems;
			}
			item.PerformClick();
		}

		// Clicks a menu item that opens modal windows and works them: each step gets the topmost
		// open window and returns true when it has done its part.
		public static void Drive(NortaRaController _ctrllr, string[] _astrMenu, params Func<Form, bool>[] _asteps)
		{
			int iStep = 0, nTicks = 0;
			using (Timer timer = new Timer())
			{
				timer.Interval = 30;
				timer.Tick += delegate
				{
					Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
					if (top == null || top == Form(_ctrllr))
						return;
					if (iStep < _asteps.Length && _asteps[iStep](top))
						iStep++;
					else if (++nTicks > 200)
						top.Close();  // a step that never comes: give up rather than hang
				};
				timer.Start();
				Click(_ctrllr, _astrMenu);
			}
			if (iStep < _asteps.Length)
				throw new InvalidOperationException("step " + iStep + " of the dialog never ran");
		}

		// Posted, so that a window the click opens (an error box) runs its loop outside the timer.
		public static void Ok(Form _dlg) { _dlg.BeginInvoke((MethodInvoker)delegate { Field<Button>(_dlg, "btnOK").PerformClick(); }); }
	}
}
