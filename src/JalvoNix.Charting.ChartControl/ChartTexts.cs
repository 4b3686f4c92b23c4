using System.Globalization;
using System.Threading;
using JalvoNix.Charting.ChartLocalization;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// The component's texts, read from the ChartText resources of the localization part.
    /// </summary>
    internal static class ChartTexts
    {
        /// <summary>
        /// GetString sets the thread's cultures; the host's cultures are put back afterwards.
        /// </summary>
        public static string Get(string name, CultureInfo cultureInfo)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                return ChartResourceManager.GetString("ChartText." + name, cultureInfo ?? uiCulture);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
