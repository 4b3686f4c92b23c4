using System;
using System.Diagnostics;

namespace IZLocalization
{
	/// <summary>
	/// Logs exceptions that the grid catches and goes on from.
	/// </summary>
	public static class IZDumpManager
	{
		public static void DumpException(Exception _e)
		{
			Trace.WriteLine(DateTime.Now.ToString("s") + " " + _e, "NortaRa");
		}
	}
}
