/*
 * Looks up localized strings in resource tables embedded in the running assembly, and maps undo
 * operation names to resource keys. GetString splits a dotted key into a resource base name and an
 * entry key, gets the ResourceManager from a per-name cache, and turns escaped control sequences
 * into real characters. The undo-key table is built on the first lookup and shared by all callers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
namespace JalvoNix.Charting.ChartLocalization
{
    public class ChartResourceManager
    {
        /// <summary>
        /// Caches ResourceManager instances by full resource base name, so each one is created
        /// once.
        /// </summary>
        internal static Hashtable m_htManager = new Hashtable();
        internal static Hashtable m_htUndoText = null;
        public static string GetString(string _strKey, CultureInfo cultureInfo)
        {
            string str = string.Empty;
            ResourceManager resManager = null;

            try
            {
                // Changes the calling thread's cultures, and the change lasts after this call;
                // ResourceManager.GetString without a culture argument reads the UI culture.
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;

                // Only the first period splits the key: "Chart.Axis.Title" gives a base name
                // ending "Resources.Chart" and the entry key "Axis.Title". A key with no period
                // gives -1, and Substring throws.
                int iFirstPeriod = _strKey.IndexOf(".");
                string strResourceManagerName = "JalvoNix.Charting.ChartLocalization.Resources." + _strKey.Substring(0, iFirstPeriod);
                string strKey = _strKey.Substring(iFirstPeriod + 1);
                resManager = GetResourceManager(strResourceManagerName);
                str = resManager.GetString(strKey);
                // The two characters "\n" stored in a resource become one newline.
                str = str.Replace("\\n", "\n");
                str = str.Replace("\\r", "\r");
                str = str.Replace("\\t", "\t");
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                throw;
            }

            return str;
        }




        internal static ResourceManager GetResourceManager(string _strKey)
        {
            ResourceManager manager = m_htManager[_strKey] as ResourceManager;
            if (manager == null)
            {
                manager = new ResourceManager(_strKey, Assembly.GetExecutingAssembly());
                m_htManager.Add(_strKey, manager);
            }
            return manager;
        }


        public static string GetUndoDisplayTextKey(string _strUndoText)
        {
            if (m_htUndoText == null)
            {
                CreateUndoTextHashtable();
            }
            string strReturn = null;

            try
            {
                // An unknown undo text returns null rather than throwing.
                strReturn = m_htUndoText[_strUndoText] as string;
            }
            catch (Exception exception)
            {
                string exceptionMsg = exception.Message;
            }
            return strReturn;
        }


        internal static void CreateUndoTextHashtable()
        {
            m_htUndoText = new Hashtable();
            m_htUndoText.Add("Insert", "SSGearCommandInsert");
            m_htUndoText.Add("Delete", "SSGearCommandDelete");
            m_htUndoText.Add("Cut", "SSGearCommandCut");
            m_htUndoText.Add("Copy", "SSGearCommandCopy");
            m_htUndoText.Add("Paste", "SSGearCommandPaste");
            m_htUndoText.Add("Clear", "SSGearCommandClear");
            m_htUndoText.Add("Delete Cells", "SSGearCommandDeleteCells");
            m_htUndoText.Add("Insert Cells", "SSGearCommandInsertCells");
            m_htUndoText.Add("Row Height", "CommandRowHeight");
            m_htUndoText.Add("Column Width", "CommandColumnWidth");
            // Several undo texts share one key, so the mapping is many-to-one.
            m_htUndoText.Add("Copy Down", "SSGearCommandCopy");
            m_htUndoText.Add("Copy Right", "SSGearCommandCopy");
            m_htUndoText.Add("Format Font", "CommandFont");
        }
    }
}
