using System.Collections;
using System.Resources;
using JalvoNix.Charting.ChartLocalization;

namespace IZLocalization
{
	/// <summary>
	/// The grid's string lookup. The undo caption table (GetUndoDisplayTextKey) is the charting
	/// one, inherited from ChartResourceManager; GetString reads the grid's own groups, keys
	/// "Group.Key" as there ("JalvoNix.CommandFont" reads "CommandFont" from Resources/JalvoNix.resx).
	/// Unlike ChartResourceManager.GetString it leaves the thread cultures alone, because the
	/// controller sets the cell culture apart from the UI culture.
	/// </summary>
	public class IZResourceManager : ChartResourceManager
	{
		static Hashtable s_htManager = new Hashtable();

		public static string GetString(string _strKey)
		{
			int iFirstPeriod = _strKey.IndexOf(".");
			string strGroup = "NortaRa.IZLocalization.Resources." + _strKey.Substring(0, iFirstPeriod);
			string strKey = _strKey.Substring(iFirstPeriod + 1);
			ResourceManager manager;
			lock (s_htManager)
			{
				manager = s_htManager[strGroup] as ResourceManager;
				if (manager == null)
				{
					manager = new ResourceManager(strGroup, typeof(IZResourceManager).Assembly);
					s_htManager.Add(strGroup, manager);
				}
			}
			// An unknown key (e.g. one set through SetTextColorAutomaticKey) shows its name.
			return manager.GetString(strKey) ?? strKey;
		}
	}
}
