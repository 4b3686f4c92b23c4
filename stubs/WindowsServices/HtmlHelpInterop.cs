// Stand-in for the Windows HTML Help API (hhctrl): there is no HTML Help window here.
namespace IZLocalization
{
	/// <summary>
	/// Stand-in for the Windows HTML Help API (hhctrl), which titles the help window. There is no
	/// HTML Help window here, so nothing is done.
	/// </summary>
	public static class HtmlHelpInterop
	{
		public static void SetHelpTitle(string _strHelpNamespace, string _strTitle)
		{
		}
	}
}
