/*
 * Contract for the options dialog presenter. ShowDialog takes a Windows Forms owner plus the
 * current and standard colors, legend flag and allowed chart types, the same values that
 * IChartOptionsView.InitializeFromChartData takes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartOptionsPresenter
    {
        IChartOptionsViewModel ViewModel { get; set; }
        IChartOptionsView View { get; set; }

        void ShowDialog(IWin32Window win32Window, string[] colorScheme, string othersColor, bool legendVisible,
            string[] standardColors, string standardOthersColor, IList<ChartType> allowedChartTypes);
    }
}
