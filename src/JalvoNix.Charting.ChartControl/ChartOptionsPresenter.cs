using System.Collections.Generic;
using System.Windows.Forms;
using JalvoNix.Charting.ChartControlContracts;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// Shows the options dialog for the chart's current settings.
    /// </summary>
    public class ChartOptionsPresenter : IChartOptionsPresenter
    {
        public IChartOptionsViewModel ViewModel { get; set; }
        public IChartOptionsView View { get; set; }

        /// <summary>
        /// Each call builds a new view. The browser page is opened before the data is loaded, and
        /// the call blocks until the modal form closes.
        /// </summary>
        public void ShowDialog(IWin32Window win32Window, string[] colorScheme, string othersColor, bool legendVisible,
            string[] standardColors, string standardOthersColor, IList<ChartType> allowedChartTypes)
        {
            View = new ChartOptionsView { ViewModel = ViewModel };
            View.InitializeBrowserControl();
            View.InitializeFromChartData(colorScheme, othersColor, legendVisible, standardColors, standardOthersColor, allowedChartTypes);
            View.ShowOptionsDialog(win32Window);
        }
    }
}
