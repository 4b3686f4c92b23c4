/*
 * Holds the state the options dialog works with: window title, close button text, browser address
 * and culture, current and standard color schemes with their others colors, legend flag, allowed
 * chart types and help info. It also carries the hosting Windows Forms Form and the notifier
 * through which option changes are raised.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartOptionsViewModel
    {
        UniqueChartID UniqueChartID { get; set; }

        string WindowTitle { get; set; }

        string CloseButtonText { get; set; }

        string BrowserAddress { get; set; }

        CultureInfo CultureInfo { get; set; }
        IList<ChartType> AllowedChartTypes { get; set; }
        IList<string> ColorScheme { get; set; }
        string OthersColor { get; set; }
        bool LegendVisible { get; set; }
        IList<string> StandardColors { get; set; }
        string StandardOthersColor { get; set; }
        OnlineHelpInfo OnlineHelpInfo { get; set; }
        bool IsButtonSetStandardColorsHidden { get; set; }
        Form Form { get; set; }
        IChartOptionsChangedNotifier ChartOptionsChangedNotifier { get; set; }
    }
}
