/*
 * Declares what a chart view offers its presenter: a WPF Dispatcher and Visibility, a browser
 * control to initialize and dispose, parent attachment, sizing, refresh and clipboard or
 * screenshot actions, and setters for data-limit, invalid-selection and missing-attribute states.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartControlView
    {
        Visibility Visibility { get; set; }
        Dispatcher Dispatcher { get; }

        IChartControlViewModel ViewModel { get; set; }

        void InitializeBrowserControl(string executionPath);

        /// <summary>
        /// One overload attaches to a native window handle and the other to a WPF ContentControl,
        /// so a view can be hosted either way.
        /// </summary>
        void SetViewParent(IntPtr parentWindow);
        void SetViewParent(ContentControl parentControl);

        Window GetParent();

        void SetSize(double width, double height);

        void ClearSelection();

        void RefreshChart();

        void RefreshChartColors();

        void RefreshZoomButtons();

        void DoCopyToClipboard();

        void CreateChartWindowScreenshot();

        void SetDataCountLimitReached(bool dataCountLimitHasBeenReached);

        void SetAttributeSelectionInvalid(bool attributeSelectionIsInvalid);

        void SetAttributeMissing(bool attributeIsMissing);

        void RaiseBrowserAddressHasChanged(string url);

        void Close(bool disposeBrowser);

        void DisposeBrowserControl();

        void RegisterForChartOptionsChangedEvents();

        void UnregisterForChartOptionsChangedEvents();

        /// <summary>
        /// Takes any Delegate and returns an IAsyncResult, so a caller can queue work on the view
        /// without waiting for it.
        /// </summary>
        IAsyncResult BeginInvoke(Delegate method);
    }
}
