using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using JalvoNix.Charting.ChartControlContracts;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// The presenter the adapter loads: keeps the chart's data and settings in the view model and
    /// hands them to the view.
    /// </summary>
    public class ChartControlPresenter : IChartControlPresenter
    {
        public IChartControlViewModel ViewModel { get; set; }
        public IChartControlView View { get; set; }

        public bool InitializeBrowserEngine(string executionPath)
        {
            return BrowserEngine.Initialize(executionPath);
        }

        public void ShutdownBrowserEngine()
        {
            BrowserEngine.Shutdown();
        }

        public void PreloadBrowserControl()
        {
            BrowserEngine.ClosePage(BrowserEngine.OpenPage("preload"));
        }

        public void PreloadChartWebResourcesAssembly()
        {
            BrowserEngine.PreloadWebResources();
        }

        public void CreateChartControl(UniqueChartID uniqueChartId)
        {
            ViewModel = new ChartControlViewModel
            {
                UniqueChartID = uniqueChartId,
                Dispatcher = Dispatcher.CurrentDispatcher
            };
            ViewModel.ShowOptionsDialog += ViewModel_ShowOptionsDialog;

            View = new ChartControlView { ViewModel = ViewModel, Visibility = Visibility.Collapsed };
            View.InitializeBrowserControl(BrowserEngine.ExecutionPath);
            // The view registers first, so the view model holds a changed colour before the
            // adapter reads the scheme.
            View.RegisterForChartOptionsChangedEvents();
        }

        public void ShowChartControl()
        {
            View.Visibility = Visibility.Visible;
            View.RefreshChart();
        }

        public void SetCulture(CultureInfo cultureInfo)
        {
            ViewModel.CultureInfo = cultureInfo;
        }

        public void SetOwnerWindow(IntPtr ownerWindow)
        {
            ViewModel.OwnerWindow = ownerWindow;
        }

        public void SetViewParent(ContentControl parentControl)
        {
            ViewModel.ParentControl = parentControl;
            View.SetViewParent(parentControl);
        }

        public void SetAttributes(AttributeChartType attributeChartType, UniqueTableID uniqueTableId, IList<AttributeInfo> attributeInfos)
        {
            ViewModel.IsDuringDataInitialization = true;
            ViewModel.AttributeChartType = attributeChartType;
            ViewModel.UniqueTableID = uniqueTableId;
            ViewModel.Attributes = new List<AttributeInfo>(attributeInfos ?? new AttributeInfo[0]);
            ViewModel.DimensionAttributeDataInfos.Clear();
            ViewModel.SeriesAttributeDataInfos.Clear();
            ViewModel.HasChartData = false;
            View.ClearSelection();
            ViewModel.RaiseMustUpdateViewNotification();
        }

        public void SetAttributeInfo(AttributeInfo attributeInfo)
        {
            var index = ViewModel.Attributes.ToList().FindIndex(a => a.UniqueId.Equals(attributeInfo.UniqueId));
            if (index < 0)
            {
                ViewModel.Attributes.Add(attributeInfo);
            }
            else
            {
                ViewModel.Attributes[index] = attributeInfo;
            }
            ViewModel.RaiseMustUpdateViewNotification();
        }

        public void SetDimensionAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data)
        {
            ViewModel.DimensionAttributeDataInfos[uniqueAttributeId] = CreateAttributeDataInfo(uniqueAttributeId, data);
            ViewModel.HasChartData = true;
        }

        public void SetSeriesAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data)
        {
            ViewModel.SeriesAttributeDataInfos[uniqueAttributeId] = CreateAttributeDataInfo(uniqueAttributeId, data);
            ViewModel.HasChartData = true;
        }

        /// <summary>
        /// Data with any value is numeric; data carrying display strings only is string data.
        /// </summary>
        private static AttributeDataInfo CreateAttributeDataInfo(UniqueAttributeID uniqueAttributeId, IList<ChartData> data)
        {
            data = data ?? new List<ChartData>();
            return new AttributeDataInfo
            {
                UniqueId = uniqueAttributeId,
                AttributeDataType = data.Any(d => d.Value.HasValue) ? AttributeDataType.Numeric : AttributeDataType.String,
                ChartData = data
            };
        }

        public void SetZoomOutAllowed(bool isZoomOutAllowed)
        {
            ViewModel.IsZoomOutAllowed = isZoomOutAllowed;
            View.RefreshZoomButtons();
        }

        public void SetZoomInAllowed(bool isZoomInAllowed)
        {
            ViewModel.IsZoomInAllowed = isZoomInAllowed;
            View.RefreshZoomButtons();
        }

        public void SetRestricted(bool isRestricted)
        {
            ViewModel.IsRestricted = isRestricted;
            View.RefreshZoomButtons();
        }

        public void SetAttributeMissing(bool attributeIsMissing)
        {
            ViewModel.AttributeIsMissing = attributeIsMissing;
            View.SetAttributeMissing(attributeIsMissing);
        }

        public void SetDataCountLimitReached(bool dataCountLimitHasBeenReached)
        {
            ViewModel.DataCountLimitHasBeenReached = dataCountLimitHasBeenReached;
            View.SetDataCountLimitReached(dataCountLimitHasBeenReached);
        }

        public void SetAttributeSelectionInvalid(bool attributeSelectionIsInvalid)
        {
            ViewModel.AttributeSelectionIsInvalid = attributeSelectionIsInvalid;
            View.SetAttributeSelectionInvalid(attributeSelectionIsInvalid);
        }

        public void SetInitialChartType(ChartType chartType)
        {
            ViewModel.InitialChartType = chartType;
            ViewModel.ChartType = chartType;
            ViewModel.RaiseMustUpdateViewNotification();
        }

        /// <summary>
        /// A current chart type that is no longer allowed gives way to the first allowed one.
        /// </summary>
        public void SetAllowedChartTypes(IList<ChartType> chartTypes)
        {
            ViewModel.AllowedChartTypes = new List<ChartType>(chartTypes);
            if (chartTypes.Count > 0 && !chartTypes.Contains(ViewModel.ChartType))
            {
                ViewModel.ChartType = chartTypes[0];
                ViewModel.RaiseMustUpdateViewNotification();
            }
        }

        public ChartType GetCurrentChartType()
        {
            return ViewModel.ChartType;
        }

        public IList<string> GetColorScheme()
        {
            return ViewModel.ColorScheme;
        }

        public string GetOthersColor()
        {
            return ViewModel.OthersColor;
        }

        public void SetChartColors(IList<string> colors, string othersColor)
        {
            ViewModel.ColorScheme = new List<string>(colors);
            ViewModel.OthersColor = othersColor;
            View.RefreshChartColors();
        }

        public void SetStandardColors(IList<string> colors, string othersColor)
        {
            ViewModel.StandardColors = new List<string>(colors);
            ViewModel.StandardOthersColor = othersColor;
        }

        public void SetLegendVisibility(bool isVisible)
        {
            ViewModel.IsLegendVisible = isVisible;
            ViewModel.RaiseMustUpdateViewNotification();
        }

        public bool GetLegendVisibility()
        {
            return ViewModel.IsLegendVisible;
        }

        public void HideButtonSetStandardColors()
        {
            ViewModel.IsButtonSetStandardColorsHidden = true;
        }

        public void SetOnlineHelpInfo(OnlineHelpInfo info)
        {
            ViewModel.OnlineHelpInfo = info;
        }

        public void SetViewSize(double width, double height)
        {
            View.SetSize(width, height);
        }

        public void ClearSelection()
        {
            View.ClearSelection();
        }

        public void RefreshChart()
        {
            ViewModel.IsDuringDataInitialization = false;
            View.RefreshChart();
        }

        public void RefreshChartColors()
        {
            View.RefreshChartColors();
        }

        public void CloseView(bool disposeBrowser)
        {
            ViewModel.ShowOptionsDialog -= ViewModel_ShowOptionsDialog;
            View.Close(disposeBrowser);
        }

        public void RaiseCopyToClipboardInvoked()
        {
            View.DoCopyToClipboard();
        }

        /// <summary>
        /// The parent is closing: the view leaves it, so that the parent can go without it.
        /// </summary>
        public void SignalViewParentIsClosing()
        {
            View.SetViewParent((ContentControl)null);
            ViewModel.ParentControl = null;
        }

        private void ViewModel_ShowOptionsDialog(string[] colorScheme, string othersColor, bool legendVisible)
        {
            var optionsViewModel = new ChartOptionsViewModel
            {
                UniqueChartID = ViewModel.UniqueChartID,
                WindowTitle = string.Format(ChartTexts.Get("ChartSettingsTitle", ViewModel.CultureInfo),
                                            string.Join(", ", ViewModel.Attributes.Select(a => a.Name))),
                CloseButtonText = ChartTexts.Get("CloseDialog", ViewModel.CultureInfo),
                CultureInfo = ViewModel.CultureInfo,
                OnlineHelpInfo = ViewModel.OnlineHelpInfo,
                IsButtonSetStandardColorsHidden = ViewModel.IsButtonSetStandardColorsHidden,
                ChartOptionsChangedNotifier = ViewModel.ChartOptionsChangedNotifier
            };
            var optionsPresenter = new ChartOptionsPresenter { ViewModel = optionsViewModel };
            var owner = ViewModel.OwnerWindow != IntPtr.Zero ? new OwnerWindow(ViewModel.OwnerWindow) : null;
            optionsPresenter.ShowDialog(owner, colorScheme, othersColor, legendVisible,
                ViewModel.StandardColors.ToArray(), ViewModel.StandardOthersColor, ViewModel.AllowedChartTypes);
        }

        private class OwnerWindow : System.Windows.Forms.IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
