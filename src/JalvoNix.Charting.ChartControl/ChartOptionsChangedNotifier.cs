using System;
using JalvoNix.Charting.ChartControlContracts;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// Carries the options dialog's changes to the chart view and the adapter.
    /// </summary>
    public class ChartOptionsChangedNotifier : IChartOptionsChangedNotifier
    {
        /// <summary>
        /// Index -1 stands for the others colour; 0 and up index the colour scheme.
        /// </summary>
        public void RaiseColorChanged(int colorIndex, string color)
        {
            ColorChanged(colorIndex, color);
        }

        public void RaiseLegendVisibleChanged(bool legendVisible)
        {
            LegendVisibleChanged(legendVisible);
        }

        /// <summary>
        /// The chart type arrives as the enum member name, for example "Column".
        /// </summary>
        public void RaiseChartTypeChanged(string chartType)
        {
            ChartTypeChanged(chartType);
        }

        public void RaiseStandardColorSchemeChanged(string[] colorScheme, string othersColor)
        {
            StandardColorSchemeChanged(colorScheme, othersColor);
        }

        public void RaiseCopyToClipboardInvoked()
        {
            CopyToClipboardInvoked();
        }

        /// <summary>
        /// Empty default handlers let every Raise method run with no subscriber.
        /// </summary>
        public event Action<int, string> ColorChanged = (s, t) => { };
        public event Action<bool> LegendVisibleChanged = s => { };
        public event Action<string> ChartTypeChanged = s => { };
        public event Action<string[], string> StandardColorSchemeChanged = (s, t) => { };
        public event Action CopyToClipboardInvoked = () => { };
    }
}
