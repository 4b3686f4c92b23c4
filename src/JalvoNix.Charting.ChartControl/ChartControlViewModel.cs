using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using JalvoNix.Charting.ChartControlContracts;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// State of one chart, shared by presenter and view, and the events the adapter relays.
    /// </summary>
    public class ChartControlViewModel : IChartControlViewModel
    {
        /// <summary>
        /// Every set raises BrowserAddressChanged, even when the value is unchanged.
        /// </summary>
        private string _browserAddress;
        /// <summary>
        /// Defaults to the UI culture. Setting it raises CultureInfoChanged with no equality check.
        /// </summary>
        private CultureInfo _cultureInfo = CultureInfo.CurrentUICulture;
        private bool _hasChartData;

        public ChartControlViewModel()
        {
            // Collections start empty, so readers never see null unless a caller assigns null.
            Attributes = new List<AttributeInfo>();
            SeriesAttributeDataInfos = new Dictionary<UniqueAttributeID, AttributeDataInfo>();
            DimensionAttributeDataInfos = new Dictionary<UniqueAttributeID, AttributeDataInfo>();
            ChartType = ChartType.Column;
            InitialChartType = ChartType.Column;
            // By default every ChartType value is allowed.
            AllowedChartTypes = (ChartType[])Enum.GetValues(typeof(ChartType));
            ColorScheme = new List<string> { "#4472C4", "#ED7D31", "#A5A5A5", "#FFC000", "#5B9BD5", "#70AD47", "#264478", "#9E480E" };
            OthersColor = "#BFBFBF";
            // This is a separate copy, so editing ColorScheme in place leaves the standard colours
            // as they were.
            StandardColors = new List<string>(ColorScheme);
            StandardOthersColor = OthersColor;
            IsLegendVisible = true;
            ChartOptionsChangedNotifier = new ChartOptionsChangedNotifier();
        }

        public UniqueChartID UniqueChartID { get; set; }
        public IList<AttributeInfo> Attributes { get; set; }
        public Dictionary<UniqueAttributeID, AttributeDataInfo> SeriesAttributeDataInfos { get; set; }
        public Dictionary<UniqueAttributeID, AttributeDataInfo> DimensionAttributeDataInfos { get; set; }

        public string BrowserAddress
        {
            get { return _browserAddress; }
            set
            {
                // The field is stored before the event fires, so handlers that read the property
                // see the new value.
                _browserAddress = value;
                BrowserAddressChanged(value);
            }
        }
        /// <summary>
        /// Every event starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<string> BrowserAddressChanged = s => { };

        public OnlineHelpInfo OnlineHelpInfo { get; set; }
        public object ParentScope { get; set; }

        public CultureInfo CultureInfo
        {
            get { return _cultureInfo; }
            set
            {
                _cultureInfo = value;
                CultureInfoChanged(value);
            }
        }
        public event Action<CultureInfo> CultureInfoChanged = s => { };

        public AttributeChartType AttributeChartType { get; set; }
        public UniqueTableID UniqueTableID { get; set; }
        public bool IsZoomOutAllowed { get; set; }
        public bool IsZoomInAllowed { get; set; }
        public bool IsRestricted { get; set; }
        public ChartType ChartType { get; set; }
        public ChartType InitialChartType { get; set; }
        public IList<ChartType> AllowedChartTypes { get; set; }
        public IList<string> ColorScheme { get; set; }
        public string OthersColor { get; set; }
        public IList<string> StandardColors { get; set; }
        public string StandardOthersColor { get; set; }
        public bool IsLegendVisible { get; set; }
        public bool IsButtonSetStandardColorsHidden { get; set; }
        public BitmapImage BitmapImageFromChartWindowScreenshot { get; set; }
        public bool IsDuringDataInitialization { get; set; }

        public bool HasChartData
        {
            get { return _hasChartData; }
            set
            {
                // Unlike the other notifying setters, this one fires only on an actual change.
                if (_hasChartData != value)
                {
                    _hasChartData = value;
                    HasChartDataChanged(value);
                }
            }
        }
        public event Action<bool> HasChartDataChanged = s => { };

        public bool DataCountLimitHasBeenReached { get; set; }
        public bool AttributeSelectionIsInvalid { get; set; }
        public bool AttributeIsMissing { get; set; }
        public ContentControl ParentControl { get; set; }
        public IntPtr OwnerWindow { get; set; }

        public event Action<UniqueChartID, UniqueAttributeID> ZoomOutOccurred = (s, t) => { };
        public event Action<UniqueChartID, UniqueAttributeID, IList<long>> ZoomInOnValueIndicesOccurred = (s, t, u) => { };
        public event Action<UniqueChartID, UniqueAttributeID, IList<long>> SelectionOnValueIndicesOccurred = (s, t, u) => { };

        // The events carry this chart's id; the table id only names the data source.
        public void RaiseZoomOutOccurred(UniqueTableID uniqueTableId, UniqueAttributeID uniqueAttributeID)
        {
            ZoomOutOccurred(UniqueChartID, uniqueAttributeID);
        }

        /// <summary>
        /// The index list goes to handlers as given; handlers and the caller share the same
        /// instance.
        /// </summary>
        public void RaiseZoomInOnValueIndicesOccurred(UniqueTableID uniqueTableID, UniqueAttributeID uniqueAttributeID, IList<long> valuesToZoomIn)
        {
            ZoomInOnValueIndicesOccurred(UniqueChartID, uniqueAttributeID, valuesToZoomIn);
        }

        public void RaiseSelectionOnValueIndicesOccurred(UniqueTableID uniqueTableID, UniqueAttributeID uniqueAttributeID, IList<long> selectedValues)
        {
            SelectionOnValueIndicesOccurred(UniqueChartID, uniqueAttributeID, selectedValues);
        }

        public void RaiseMustUpdateViewNotification()
        {
            MustUpdateView();
        }

        /// <summary>
        /// The dialog values go on unchanged to whoever opens the options dialog.
        /// </summary>
        public void RaiseShowOptionsDialogNotification(string[] colorScheme, string othersColor, bool legendVisible)
        {
            ShowOptionsDialog(colorScheme, othersColor, legendVisible);
        }

        public event Action MustUpdateView = () => { };
        public event Action<string[], string, bool> ShowOptionsDialog = (s, t, u) => { };

        /// <summary>
        /// Every handler receives the same args instance.
        /// </summary>
        public void RaiseGetFormattedAxisText(GetFormattedAxisTextEventArgs eventArgs)
        {
            GetFormattedAxisText(eventArgs);
        }

        public event Action<GetFormattedAxisTextEventArgs> GetFormattedAxisText = s => { };

        public IChartOptionsChangedNotifier ChartOptionsChangedNotifier { get; set; }

        public Dispatcher Dispatcher { get; set; }
    }
}
