/*
 * Holds the state shared by the chart presenter and view: chart and table IDs, attributes and
 * their data, browser address, culture, chart type and allowed types, colors, legend, zoom and
 * restriction flags, and status flags. BrowserAddress, CultureInfo and HasChartData each pair with
 * a change event that listeners can subscribe to. User actions go out through Raise methods and
 * their events. For zoom and selection, the Raise methods take a UniqueTableID, while the matching
 * events are typed with a UniqueChartID.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControlContracts
{
    public interface IChartControlViewModel
    {
        UniqueChartID UniqueChartID { get; set; }
        IList<AttributeInfo> Attributes { get; set; }
        /// <summary>
        /// Both dictionaries key AttributeDataInfo by UniqueAttributeID, so each attribute has at
        /// most one series entry and one dimension entry.
        /// </summary>
        Dictionary<UniqueAttributeID, AttributeDataInfo> SeriesAttributeDataInfos { get; set; }
        Dictionary<UniqueAttributeID, AttributeDataInfo> DimensionAttributeDataInfos { get; set; }

        string BrowserAddress { get; set; }
        event Action<string> BrowserAddressChanged;

        OnlineHelpInfo OnlineHelpInfo { get; set; }

        object ParentScope { get; set; }

        System.Globalization.CultureInfo CultureInfo { get; set; }
        event Action<System.Globalization.CultureInfo> CultureInfoChanged;

        AttributeChartType AttributeChartType { get; set; }

        UniqueTableID UniqueTableID { set; get; }

        bool IsZoomOutAllowed { get; set; }

        bool IsZoomInAllowed { get; set; }

        bool IsRestricted { get; set; }

        ChartType ChartType { get; set; }

        ChartType InitialChartType { get; set; }

        IList<ChartType> AllowedChartTypes { get; set; }

        IList<string> ColorScheme { get; set; }

        string OthersColor { get; set; }

        IList<string> StandardColors { get; set; }

        string StandardOthersColor { get; set; }

        bool IsLegendVisible { get; set; }

        bool IsButtonSetStandardColorsHidden { get; set; }

        BitmapImage BitmapImageFromChartWindowScreenshot { get; set; }

        bool IsDuringDataInitialization { get; set; }
        
        bool HasChartData { get; set; }
        event Action<bool> HasChartDataChanged;

        bool DataCountLimitHasBeenReached { get; set; }

        bool AttributeSelectionIsInvalid { get; set; }

        bool AttributeIsMissing { get; set; }

        ContentControl ParentControl { get; set; }

        IntPtr OwnerWindow { get; set; }

        event Action<UniqueChartID, UniqueAttributeID> ZoomOutOccurred;
        /// <summary>
        /// Zoom-in and selection pass a list of longs along with the chart and attribute IDs, while
        /// zoom-out passes only the IDs.
        /// </summary>
        event Action<UniqueChartID, UniqueAttributeID, IList<long>> ZoomInOnValueIndicesOccurred;
        event Action<UniqueChartID, UniqueAttributeID, IList<long>> SelectionOnValueIndicesOccurred;
        
        void RaiseZoomOutOccurred(UniqueTableID uniqueTableId, UniqueAttributeID uniqueAttributeID);

        void RaiseZoomInOnValueIndicesOccurred(UniqueTableID uniqueTableID, UniqueAttributeID uniqueAttributeID, IList<long> valuesToZoomIn);

        void RaiseSelectionOnValueIndicesOccurred(UniqueTableID uniqueTableID, UniqueAttributeID uniqueAttributeID, IList<long> selectedValues);

        void RaiseMustUpdateViewNotification();

        /// <summary>
        /// Takes colors as an array, unlike the IList ColorScheme property, in the same parameter
        /// order as the ShowOptionsDialog event's Action&lt;string[], string, bool&gt;.
        /// </summary>
        void RaiseShowOptionsDialogNotification(string[] colorScheme, string othersColor, bool legendVisible);

        event Action MustUpdateView;
        event Action<string[], string, bool> ShowOptionsDialog;

        void RaiseGetFormattedAxisText(GetFormattedAxisTextEventArgs eventArgs);

        event Action<GetFormattedAxisTextEventArgs> GetFormattedAxisText;

        /// <summary>
        /// IChartOptionsViewModel has a property of the same type, which lets both sides be wired
        /// to one notifier instance.
        /// </summary>
        IChartOptionsChangedNotifier ChartOptionsChangedNotifier { get; set; }

        /// <summary>
        /// Settable here, while IChartControlView exposes its Dispatcher read-only.
        /// </summary>
        Dispatcher Dispatcher { get; set; }
    }
}
