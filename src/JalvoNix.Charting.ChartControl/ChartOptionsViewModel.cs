using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using JalvoNix.Charting.ChartControlContracts;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// State of the options dialog; changes go out through the chart's notifier.
    /// </summary>
    public class ChartOptionsViewModel : IChartOptionsViewModel
    {
        public UniqueChartID UniqueChartID { get; set; }
        public string WindowTitle { get; set; }
        public string CloseButtonText { get; set; }
        /// <summary>
        /// This is set when the options page opens and cleared after the dialog closes.
        /// </summary>
        public string BrowserAddress { get; set; }
        public CultureInfo CultureInfo { get; set; }
        public IList<ChartType> AllowedChartTypes { get; set; }
        /// <summary>
        /// The view edits this list in place; it holds a copy of the array the dialog was given.
        /// </summary>
        public IList<string> ColorScheme { get; set; }
        public string OthersColor { get; set; }
        public bool LegendVisible { get; set; }
        public IList<string> StandardColors { get; set; }
        public string StandardOthersColor { get; set; }
        public OnlineHelpInfo OnlineHelpInfo { get; set; }
        public bool IsButtonSetStandardColorsHidden { get; set; }
        /// <summary>
        /// This is non-null only while the dialog is shown, and child dialogs use it as their
        /// owner.
        /// </summary>
        public Form Form { get; set; }
        public IChartOptionsChangedNotifier ChartOptionsChangedNotifier { get; set; }
    }
}
