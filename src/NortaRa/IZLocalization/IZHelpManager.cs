using System;
using System.IO;

namespace IZLocalization
{
	/// <summary>
	/// Where the dialogs' help topics live; callers append a relative topic path such as
	/// "datazoom/setting_cell_borders.html".
	/// </summary>
	public static class IZHelpManager
	{
		// The online help the number format dialog names in full.
		const string c_strOnlineHelp = "https://docs.vendor.example/bundle/JalvoNixDesktop/page/";

		/// <summary>
		/// true: the online help; false: the "Help" folder beside the grid's assembly.
		/// </summary>
		public static string GetReportHelpFileName(bool _fOnline)
		{
			if (_fOnline)
				return c_strOnlineHelp;
			return Path.Combine(Path.GetDirectoryName(typeof(IZHelpManager).Assembly.Location), "Help") + Path.DirectorySeparatorChar;
		}
	}
}
