using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using JalvoNix.Charting.ChartControlContracts;
using JalvoNix.Charting.Contracts;

using System.Windows.Controls;

namespace JalvoNix.Charting.ChartAdapter
{
    /// <summary>
    /// Wraps one chart presenter created per CreateChartControl call; every member except
    /// GetSupportedChartTypes, PreloadAssemblies and ShutdownBrowserEngine needs a chart control to
    /// have been created first, otherwise _chartControlPresenter is still null.
    /// </summary>
    public class ChartAdapter : IChartAdapter
    {
        private IChartControlPresenter _chartControlPresenter;

        public UniqueChartID CreateChartControl(object controlHost)
        {
            var uniqueChartID = new UniqueChartID();
            return CreateChartControl(uniqueChartID, IntPtr.Zero, controlHost);
        }

        public UniqueChartID CreateChartControl(IntPtr ownerWindow, object controlHost)
        {
            var uniqueChartID = new UniqueChartID();
            return CreateChartControl(uniqueChartID, ownerWindow, controlHost);
        }

        public UniqueChartID CreateChartControl(string chartViewKeyAsText, object controlHost)
        {
            var uniqueChartID = new UniqueChartID(chartViewKeyAsText);
            return CreateChartControl(uniqueChartID, IntPtr.Zero, controlHost);
        }

        /// <summary>
        /// Order matters here: the presenter must exist and its browser engine be initialized
        /// before the chart is created, and handlers are attached only after the view exists.
        /// Calling this again replaces the presenter without unregistering the previous one's
        /// events.
        /// </summary>
        private UniqueChartID CreateChartControl(UniqueChartID uniqueChartID, IntPtr ownerWindow, 
                                                    object controlHost)
        {
            var executionPath = GetExecutionPath();
            // executionPath is passed by ref because the bootstrapper switches it to the x64 or
            // x86 subfolder when the component is found there, and the browser engine must be
            // initialized from that same folder.
            _chartControlPresenter = ChartAdapterBootstrapper.CreateInstanceOfChartControlPresenter(ref executionPath);
            _chartControlPresenter.InitializeBrowserEngine(executionPath);

            _chartControlPresenter.CreateChartControl(uniqueChartID);

            // Only a WPF ContentControl can host the view; any other host object is silently
            // ignored and the view gets no parent.
            var contentControl = controlHost as ContentControl;
            if (contentControl != null)
            {
                _chartControlPresenter.SetViewParent(contentControl);
            }

            _chartControlPresenter.SetOwnerWindow(ownerWindow);

            RegisterEvents();

            return uniqueChartID;
        }

        /// <summary>
        /// An invalid or unsupported LCID is logged and otherwise ignored, so the previous culture
        /// stays in effect.
        /// </summary>
        public void SetCulture(int lcid)
        {
            try
            {
                var cultureInfo = new CultureInfo(lcid);
                SetCulture(cultureInfo);
            }
            catch (Exception)
            {
                ChartAdapterBootstrapper.DumpInfoText("Error setting CultureInfo: " + lcid);
            }
        }

        public void SetCulture(CultureInfo cultureInfo)
        {
            _chartControlPresenter.SetCulture(cultureInfo);
        }

        public void PreloadAssemblies()
        {
            DoPreloadAssemblies();
        }

        /// <summary>
        /// Loads the component and warms up the browser engine and web resources ahead of time
        /// using a throwaway presenter; any failure is only logged so startup is never interrupted.
        /// </summary>
        private void DoPreloadAssemblies()
        {
            try
            {
                var executionPath = GetExecutionPath();
                ChartAdapterBootstrapper.DumpInfoText("PreloadAssemblies - Begin   ExecutionPath=" + executionPath);
                var chartControlPresenter = ChartAdapterBootstrapper.CreateInstanceOfChartControlPresenter(ref executionPath);
                ChartAdapterBootstrapper.DumpInfoText("PreloadAssemblies - After CreateInstanceOfChartControlPresenter");
                chartControlPresenter.InitializeBrowserEngine(executionPath);
                ChartAdapterBootstrapper.DumpInfoText("PreloadAssemblies - After InitializeBrowserEngine");
                chartControlPresenter.PreloadChartWebResourcesAssembly();
                ChartAdapterBootstrapper.DumpInfoText("PreloadAssemblies - After PreloadChartWebResourcesAssembly");
            }
            catch (Exception exception)
            {
                ChartAdapterBootstrapper.DumpInfoText("PreloadAssemblies - Exception: " + exception.Message);
            }
        }

        /// <summary>
        /// Uses a fresh presenter instance just to reach the shutdown call, so it works even if no
        /// chart control was ever created; all exceptions are swallowed.
        /// </summary>
        public void ShutdownBrowserEngine()
        {
            try
            {
                var executionPath = GetExecutionPath();
                var chartControlPresenter = ChartAdapterBootstrapper.CreateInstanceOfChartControlPresenter(ref executionPath);
                chartControlPresenter.ShutdownBrowserEngine();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Events are detached before closing so no host handler fires for a view that is being
        /// torn down.
        /// </summary>
        public void CloseChartControl()
        {
            ChartAdapterBootstrapper.DumpInfoText("ChartAdapter - CloseChartControl called");
            UnregisterEvents();
            
            // close chart control but keep browser alive
            _chartControlPresenter.CloseView(false);
        }

        public void CloseChartControl(bool disposeBrowser)
        {
            ChartAdapterBootstrapper.DumpInfoText("ChartAdapter - CloseChartControl called");
            UnregisterEvents();
            _chartControlPresenter.CloseView(disposeBrowser);
        }

        public void SignalViewParentIsClosing()
        {
            _chartControlPresenter.SignalViewParentIsClosing();
        }

        public void ShowChartControl()
        {
            _chartControlPresenter.ShowChartControl();
        }

        public void SetSize(double width, double height)
        {
            _chartControlPresenter.SetViewSize(width, height);
        }

        public void SetAttributes(AttributeChartType attributeChartType, UniqueTableID uniqueTableId, IList<AttributeInfo> attributeInfos)
        {
            _chartControlPresenter.SetAttributes(attributeChartType, uniqueTableId, attributeInfos);
        }

        public void SetAttributeInfo(AttributeInfo attributeInfo)
        {
            _chartControlPresenter.SetAttributeInfo(attributeInfo);
        }

        public void SetDimensionAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data)
        {
            _chartControlPresenter.SetDimensionAttributeData(uniqueAttributeId, data);
        }

        public void SetSeriesAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data)
        {
            _chartControlPresenter.SetSeriesAttributeData(uniqueAttributeId, data);
        }

        public void RefreshChart()
        {
            _chartControlPresenter.RefreshChart();
        }

        public void ClearSelection()
        {
            _chartControlPresenter.ClearSelection();
        }

        public void SetZoomOutAllowed(bool isZoomOutAllowed)
        {
            _chartControlPresenter.SetZoomOutAllowed(isZoomOutAllowed);
        }

        public void SetZoomInAllowed(bool isZoomInAllowed)
        {
            _chartControlPresenter.SetZoomInAllowed(isZoomInAllowed);
        }

        public void SetRestricted(bool isRestricted)
        {
            _chartControlPresenter.SetRestricted(isRestricted);
        }

        public void SetAttributeMissing(bool attributeIsMissing)
        {
            _chartControlPresenter.SetAttributeMissing(attributeIsMissing);
        }

        /// <summary>
        /// Returns every value of the ChartType enum, independent of which types were allowed via
        /// SetAllowedChartTypes.
        /// </summary>
        public IList<ChartType> GetSupportedChartTypes()
        {
            var chartTypes = Enum.GetValues(typeof(ChartType));
            return chartTypes.Cast<ChartType>().ToList();
        }

        public void SetInitialChartType(ChartType chartType)
        {
            _chartControlPresenter.SetInitialChartType(chartType);
        }
        
        public void SetAllowedChartTypes(IList<ChartType> chartTypes)
        {
            _chartControlPresenter.SetAllowedChartTypes(chartTypes);
        }

        public ChartType GetCurrentChartType()
        {
            return _chartControlPresenter.GetCurrentChartType();
        }

        public IList<string> GetColorScheme()
        {
            return _chartControlPresenter.GetColorScheme();
        }

        public string GetOthersColor()
        {
            return _chartControlPresenter.GetOthersColor();
        }

        public void SetChartColors(IList<string> colors, string othersColor)
        {
            _chartControlPresenter.SetChartColors(colors, othersColor);
        }

        public void SetStandardColors(IList<string> colors, string othersColor)
        {
            _chartControlPresenter.SetStandardColors(colors, othersColor);
        }

        public void SetLegendVisibility(bool isLegendVisible)
        {
            _chartControlPresenter.SetLegendVisibility(isLegendVisible);
        }

        public bool GetLegendVisibility()
        {
            return _chartControlPresenter.GetLegendVisibility();
        }

        public void SetOnlineHelpInfo(string helpFilePath, string keyword)
        {
            _chartControlPresenter.SetOnlineHelpInfo(new OnlineHelpInfo
            {
                HelpFilePath = helpFilePath,
                Keyword = keyword
            });
        }

        public void SetDataCountLimitReached(bool dataCountLimitHasBeenReached)
        {
            _chartControlPresenter.SetDataCountLimitReached(dataCountLimitHasBeenReached);
        }

        public void SetAttributeSelectionInvalid(bool attributeSelectionIsInvalid)
        {
            _chartControlPresenter.SetAttributeSelectionInvalid(attributeSelectionIsInvalid);
        }

        public void HideButtonSetStandardColors()
        {
            _chartControlPresenter.HideButtonSetStandardColors();
        }

        /// <summary>
        /// Unlike the events below, this one has no empty default handler, so the relay must check
        /// it for null.
        /// </summary>
        public event Action<GetFormattedAxisTextEventArgs> GetFormattedAxisText;

        /// <summary>
        /// Base folder of the current AppDomain; the bootstrapper looks for the chart component
        /// here or in its x64/x86 subfolder.
        /// </summary>
        private string GetExecutionPath()
        {
            return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }

        private void RegisterEvents()
        {
            _chartControlPresenter.ViewModel.ZoomInOnValueIndicesOccurred +=ViewModel_ZoomInOnValueIndicesOccurred;
            _chartControlPresenter.ViewModel.ZoomOutOccurred += ViewModel_ZoomOutOccurred;
            _chartControlPresenter.ViewModel.SelectionOnValueIndicesOccurred += ViewModel_SelectionOnValueIndicesOccurred;
            _chartControlPresenter.ViewModel.GetFormattedAxisText += ViewModel_GetFormattedAxisText;

            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.ChartTypeChanged += ChartOptionsChangedNotifier_ChartTypeChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.ColorChanged += ChartOptionsChangedNotifier_ColorChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.LegendVisibleChanged += ChartOptionsChangedNotifier_LegendVisibilityChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.StandardColorSchemeChanged += ChartOptionsChangedNotifier_StandardColorSchemeChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.CopyToClipboardInvoked += ChartOptionsChangedNotifier_CopyToClipboardInvoked;
        }

        /// <summary>
        /// Must mirror RegisterEvents exactly; a handler left attached would keep this adapter
        /// reachable from the view model.
        /// </summary>
        private void UnregisterEvents()
        {
            _chartControlPresenter.ViewModel.ZoomOutOccurred -= ViewModel_ZoomOutOccurred;
            _chartControlPresenter.ViewModel.ZoomInOnValueIndicesOccurred -= ViewModel_ZoomInOnValueIndicesOccurred;
            _chartControlPresenter.ViewModel.SelectionOnValueIndicesOccurred -= ViewModel_SelectionOnValueIndicesOccurred;
            _chartControlPresenter.ViewModel.GetFormattedAxisText -= ViewModel_GetFormattedAxisText;

            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.ChartTypeChanged -= ChartOptionsChangedNotifier_ChartTypeChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.ColorChanged -= ChartOptionsChangedNotifier_ColorChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.LegendVisibleChanged -= ChartOptionsChangedNotifier_LegendVisibilityChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.StandardColorSchemeChanged -= ChartOptionsChangedNotifier_StandardColorSchemeChanged;
            _chartControlPresenter.ViewModel.ChartOptionsChangedNotifier.CopyToClipboardInvoked -= ChartOptionsChangedNotifier_CopyToClipboardInvoked;
        }

        /// <summary>
        /// The index and colour passed in are not forwarded; instead the complete current scheme
        /// and the others colour are sent so the host always gets a full snapshot.
        /// </summary>
        private void ChartOptionsChangedNotifier_ColorChanged(int colorIndex, string color)
        {
            var chartId = _chartControlPresenter.ViewModel.UniqueChartID;
            var colors = _chartControlPresenter.ViewModel.ColorScheme.ToArray();
            var othersColor = _chartControlPresenter.ViewModel.OthersColor;

            ColorSchemeChanged(chartId, colors, othersColor);
        }

        /// <summary>
        /// The text is parsed case-insensitively; a name that matches no ChartType value is dropped
        /// without raising ChartTypeChanged.
        /// </summary>
        private void ChartOptionsChangedNotifier_ChartTypeChanged(string chartTypeAsText)
        {
            ChartType chartType;
            if (Enum.TryParse(chartTypeAsText, true, out chartType))
            {
                ChartTypeChanged(_chartControlPresenter.ViewModel.UniqueChartID, chartType);
            }
        }

        private void ChartOptionsChangedNotifier_LegendVisibilityChanged(bool legendVisible)
        {
            var chartId = _chartControlPresenter.ViewModel.UniqueChartID;
            LegendVisibilityChanged(chartId, legendVisible);
        }

        private void ChartOptionsChangedNotifier_StandardColorSchemeChanged(string[] colorScheme, string othersColor)
        {
            StandardColorsChanged(_chartControlPresenter.ViewModel.UniqueChartID, colorScheme, othersColor);
        }

        private void ChartOptionsChangedNotifier_CopyToClipboardInvoked()
        {
            _chartControlPresenter.RaiseCopyToClipboardInvoked();
        }

        private void ViewModel_ZoomOutOccurred(UniqueChartID uniqueChartId, UniqueAttributeID uniqueAttributeId)
        {
            ZoomOutOperationOccurred(uniqueChartId, uniqueAttributeId);
        }

        private void ViewModel_ZoomInOnValueIndicesOccurred(UniqueChartID uniqueChartId, UniqueAttributeID uniqueAttributeId, IList<long> valuesToZoomIn)
        {
            ZoomInOnValueIndicesOccurred(uniqueChartId, uniqueAttributeId, valuesToZoomIn);
        }

        private void ViewModel_SelectionOnValueIndicesOccurred(UniqueChartID uniqueChartId, UniqueAttributeID uniqueAttributeId, IList<long> selectedValues)
        {
            SelectionOnValueIndicesOccurred(uniqueChartId, uniqueAttributeId, selectedValues);
        }

        /// <summary>
        /// The event args are passed through by reference, so a host handler can fill in the
        /// formatted text for the view model to read back.
        /// </summary>
        private void ViewModel_GetFormattedAxisText(GetFormattedAxisTextEventArgs eventArgs)
        {
            if (GetFormattedAxisText != null)
            {
                GetFormattedAxisText(eventArgs);
            }
        }

        /// <summary>
        /// Each event starts with an empty handler so it can be raised without a null check even
        /// when the host has not subscribed.
        /// </summary>
        public event Action<UniqueChartID> ChartControlClosed = s => { };
        public event Action<UniqueChartID, UniqueAttributeID, IList<long>> ZoomInOnValueIndicesOccurred = (s, t, u) => { };
        public event Action<UniqueChartID, UniqueAttributeID, IList<long>> SelectionOnValueIndicesOccurred = (s, t, u) => { };
        public event Action<UniqueChartID, UniqueAttributeID> ZoomOutOperationOccurred = (s, t) => { };
        public event Action<UniqueChartID, ChartType> ChartTypeChanged = (s, t) => { };
        public event Action<UniqueChartID, string[], string> ColorSchemeChanged = (s, t, u) => { };
        public event Action<UniqueChartID, string[], string> StandardColorsChanged = (s, t, u) => { };
        public event Action<UniqueChartID, bool> LegendVisibilityChanged = (s, t) => { };
    }
}
