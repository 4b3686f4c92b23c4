/*
 * Relays chart option changes as paired Raise methods and events: a color by index, legend
 * visibility, chart type, the standard color scheme with its others color, and a copy-to-clipboard
 * request. Chart type travels here as a string, not as the ChartType enum.
 */
using System;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartOptionsChangedNotifier
    {
        void RaiseColorChanged(int colorIndex, string color);

        event Action<int, string> ColorChanged;

        void RaiseLegendVisibleChanged(bool legendVisible);

        event Action<bool> LegendVisibleChanged;

        void RaiseChartTypeChanged(string chartType);

        event Action<string> ChartTypeChanged;

        void RaiseStandardColorSchemeChanged(string[] colorScheme, string othersColor);

        event Action<string[], string> StandardColorSchemeChanged;

        void RaiseCopyToClipboardInvoked();

        event Action CopyToClipboardInvoked;
    }
}
