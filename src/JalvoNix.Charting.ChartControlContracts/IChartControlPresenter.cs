/*
 * Declares the operations a host uses to drive a chart control: start and stop a browser engine,
 * create and show a chart for a UniqueChartID, attach it to an owner window or ContentControl,
 * feed it attributes and their data, and read or set chart type, colors, legend, zoom and status
 * flags. It exposes both a view model and a view, so callers can reach either through one object.
 * The interface fixes no call order, so any ordering is up to implementations.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartControlPresenter
    {
        IChartControlViewModel ViewModel { get; set; }
        IChartControlView View { get; set; }

        /// <summary>
        /// Returns a bool so the caller can tell whether the engine started.
        /// </summary>
        bool InitializeBrowserEngine(string executionPath);

        void ShutdownBrowserEngine();

        void PreloadBrowserControl();

        void PreloadChartWebResourcesAssembly();

        void CreateChartControl(UniqueChartID uniqueChartId);

        void ShowChartControl();

        void SetCulture(System.Globalization.CultureInfo cultureInfo);

        void SetOwnerWindow(IntPtr ownerWindow);

        void SetViewParent(ContentControl parentControl);

        /// <summary>
        /// Sets the attribute chart kind, its table and the whole attribute list in one call, while
        /// SetAttributeInfo takes a single AttributeInfo.
        /// </summary>
        void SetAttributes(AttributeChartType attributeChartType, UniqueTableID uniqueTableId, IList<AttributeInfo> attributeInfos);
        void SetAttributeInfo(AttributeInfo attributeInfo);

        /// <summary>
        /// Dimension and series data share this signature, keyed by UniqueAttributeID, matching the
        /// two same-shaped dictionaries in IChartControlViewModel.
        /// </summary>
        void SetDimensionAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data);

        void SetSeriesAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data);

        void SetZoomOutAllowed(bool isZoomOutAllowed);

        void SetZoomInAllowed(bool isZoomInAllowed);

        void SetRestricted(bool isRestricted);

        void SetAttributeMissing(bool attributeIsMissing);

        void SetInitialChartType(ChartType chartType);

        void SetAllowedChartTypes(IList<ChartType> chartTypes);

        ChartType GetCurrentChartType();

        IList<string> GetColorScheme();

        string GetOthersColor();

        /// <summary>
        /// Both this and SetStandardColors take a color list plus a separate color for the "others"
        /// entry, the same split as GetColorScheme and GetOthersColor.
        /// </summary>
        void SetChartColors(IList<string> colors, string othersColor);

        void SetStandardColors(IList<string> colors, string othersColor);

        void SetLegendVisibility(bool isVisible);

        bool GetLegendVisibility();

        void HideButtonSetStandardColors();

        void SetOnlineHelpInfo(OnlineHelpInfo info);

        void SetDataCountLimitReached(bool dataCountLimitHasBeenReached);

        void SetAttributeSelectionInvalid(bool attributeSelectionIsInvalid);

        void SetViewSize(double width, double height);

        void ClearSelection();

        void RefreshChart();

        void RefreshChartColors();

        /// <summary>
        /// The flag chooses whether the browser is disposed as part of closing, and
        /// IChartControlView.Close takes the same flag.
        /// </summary>
        void CloseView(bool disposeBrowser);

        void RaiseCopyToClipboardInvoked();

        void SignalViewParentIsClosing();
    }
}
