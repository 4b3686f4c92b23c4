using System.Windows.Forms;

namespace IZLocalization
{
	/// <summary>
	/// Shows error messages under one title, unless switched off (the controller does so while the
	/// host feeds data).
	/// </summary>
	public static class IZErrorManager
	{
		static bool s_fShowErrorMessages = true;
		static string s_strMessageBoxTitle = string.Empty;

		public static bool ShowErrorMessages
		{
			get { return s_fShowErrorMessages; }
			set { s_fShowErrorMessages = value; }
		}

		public static string MessageBoxTitle
		{
			get { return s_strMessageBoxTitle; }
			set { s_strMessageBoxTitle = value; }
		}

		public static void ShowErrorMessageBox(string _strMessage)
		{
			if (s_fShowErrorMessages)
			{
				MessageBox.Show(_strMessage, s_strMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
