/*
 * Declares the options dialog view: a WPF Dispatcher and Loaded event, a browser control to
 * initialize, and a dialog shown over a Windows Forms owner window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartOptionsView
    {
        Dispatcher Dispatcher { get; }

        IChartOptionsViewModel ViewModel { get; set; }

        event RoutedEventHandler Loaded;

        void ShowOptionsDialog(IWin32Window win32Window);

        void InitializeBrowserControl();

        /// <summary>
        /// Receives the same color, legend and chart-type values as
        /// IChartOptionsPresenter.ShowDialog, without the owner window.
        /// </summary>
        void InitializeFromChartData(string[] colorScheme, string othersColor,
                                     bool legendVisible, string[] standardColorScheme,
                                     string standardOthersColor, IList<ChartType> allowedChartTypes);
    }
}
