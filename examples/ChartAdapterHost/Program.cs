using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using JalvoNix.Charting.ChartAdapter;
using JalvoNix.Charting.Contracts;

namespace ChartAdapterHost
{
    /// <summary>
    /// The host's part: a window with a ContentControl that ChartAdapter fills with the chart.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var host = new ContentControl();
            var window = new Window { Title = "Chart adapter host", Width = 800, Height = 500, Content = host };
            var adapter = new ChartAdapter();
            adapter.PreloadAssemblies();

            window.Loaded += (s, e) =>
            {
                var ownerWindow = new WindowInteropHelper(window).Handle;
                adapter.CreateChartControl(ownerWindow, host);

                adapter.ZoomInOnValueIndicesOccurred += (id, attribute, indices) => Debug.WriteLine("Zoom in: " + string.Join(",", indices));
                adapter.ZoomOutOperationOccurred += (id, attribute) => Debug.WriteLine("Zoom out");
                adapter.SelectionOnValueIndicesOccurred += (id, attribute, indices) => Debug.WriteLine("Selection: " + string.Join(",", indices));
                adapter.ChartTypeChanged += (id, chartType) => Debug.WriteLine("Chart type: " + chartType);
                adapter.ColorSchemeChanged += (id, colors, others) => Debug.WriteLine("Colours: " + string.Join(",", colors) + " / " + others);
                adapter.StandardColorsChanged += (id, colors, others) => Debug.WriteLine("Standard colours: " + string.Join(",", colors));
                adapter.LegendVisibilityChanged += (id, visible) => Debug.WriteLine("Legend: " + visible);
                adapter.GetFormattedAxisText += args => args.Result = args.Value.ToString("N0");

                var region = new AttributeInfo("Region", "region");
                var sales = new AttributeInfo("Sales", "sales");
                adapter.SetAttributes(AttributeChartType.StringNumeric, new UniqueTableID("orders"), new List<AttributeInfo> { region, sales });
                adapter.SetDimensionAttributeData(region.UniqueId, new List<ChartData>
                {
                    new ChartData { Index = 0, DisplayString = "North" },
                    new ChartData { Index = 1, DisplayString = "South" },
                    new ChartData { Index = 2, DisplayString = "East" },
                    new ChartData { Index = 3, DisplayString = "West" }
                });
                adapter.SetSeriesAttributeData(sales.UniqueId, new List<ChartData>
                {
                    new ChartData { Index = 0, Value = 1200 },
                    new ChartData { Index = 1, Value = 800 },
                    new ChartData { Index = 2, Value = 1500 },
                    new ChartData { Index = 3, Value = 400 }
                });
                adapter.SetAllowedChartTypes(adapter.GetSupportedChartTypes());
                adapter.SetInitialChartType(ChartType.Column);
                adapter.SetChartColors(new List<string> { "#1F77B4", "#FF7F0E", "#2CA02C" }, "#999999");
                adapter.SetStandardColors(new List<string> { "#1F77B4", "#FF7F0E", "#2CA02C" }, "#999999");
                adapter.SetLegendVisibility(true);
                adapter.SetZoomInAllowed(true);
                adapter.SetZoomOutAllowed(true);
                adapter.RefreshChart();
                adapter.ShowChartControl();
            };
            window.Closing += (s, e) =>
            {
                adapter.SignalViewParentIsClosing();
                adapter.CloseChartControl(true);
                adapter.ShutdownBrowserEngine();
            };

            new Application().Run(window);
        }
    }
}
