using System;
using System.Collections.Generic;
using System.Globalization;

namespace JalvoNix.Charting.Contracts
{
	/// <summary>
	/// Contract between the host and a charting component: the host calls these methods and listens
	/// to the events, which carry the UniqueChartID of the chart involved.
	/// </summary>
	public interface IChartAdapter
	{
		#region Methods

		/// <summary>
		/// Three ways to create a chart; each returns the id that later events carry.
		/// </summary>
		UniqueChartID CreateChartControl(IntPtr ownerWindow, object controlHost);

		UniqueChartID CreateChartControl(object controlHost);

		UniqueChartID CreateChartControl(string chartViewKeyAsText, object controlHost);

		void ShowChartControl();

		void CloseChartControl();

		/// <summary>
		/// The flag tells whether the browser is also disposed; the overload without it leaves that
		/// choice to the adapter.
		/// </summary>
		void CloseChartControl(bool disposeBrowser);

		void SetCulture(int lcid);

		void SetCulture(CultureInfo cultureInfo);

		void SignalViewParentIsClosing();

		void PreloadAssemblies();

		void ShutdownBrowserEngine();

		void SetSize(double width, double height);

		/// <summary>
		/// Sets the chart kind, the source table and the attributes shown together.
		/// </summary>
		void SetAttributes(AttributeChartType attributeChartType, UniqueTableID uniqueTableId, IList<AttributeInfo> attributeInfos);

		void SetAttributeInfo(AttributeInfo attributeInfo);

		void SetDimensionAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data);

		void SetSeriesAttributeData(UniqueAttributeID uniqueAttributeId, IList<ChartData> data);

		void RefreshChart();

		void ClearSelection();

		void SetZoomOutAllowed(bool isZoomOutAllowed);

		/// <summary>
		/// The parameter is named isZoomOutAllowed, but the method sets whether zooming in is
		/// allowed.
		/// </summary>
		void SetZoomInAllowed(bool isZoomOutAllowed);

		void SetRestricted(bool isRestricted);

		void SetAttributeMissing(bool attributeIsMissing);

		IList<ChartType> GetSupportedChartTypes();

		void SetInitialChartType(ChartType chartType);

		void SetAllowedChartTypes(IList<ChartType> chartTypes);


		ChartType GetCurrentChartType();

		IList<string> GetColorScheme();

		string GetOthersColor();

		/// <summary>
		/// Colours and othersColor travel as strings, matching the string[] and string that
		/// ColorSchemeChanged reports.
		/// </summary>
		void SetChartColors(IList<string> colors, string othersColor);

		void SetStandardColors(IList<string> colors, string othersColor);

		void SetLegendVisibility(bool isLegendVisible);

		bool GetLegendVisibility();

		void SetOnlineHelpInfo(string helpFilePath, string keyword);

		void SetDataCountLimitReached(bool dataCountLimitHasBeenReached);

		void SetAttributeSelectionInvalid(bool attributeSelectionIsInvalid);

		void HideButtonSetStandardColors();

		#endregion Methods

		#region Events

		event Action<UniqueChartID> ChartControlClosed;

		/// <summary>
		/// The list holds the ChartData.Index values of the points the user zoomed into.
		/// </summary>
		event Action<UniqueChartID, UniqueAttributeID, IList<long>> ZoomInOnValueIndicesOccurred;

		/// <summary>
		/// As with zooming, selected points are reported by their ChartData.Index values.
		/// </summary>
		event Action<UniqueChartID, UniqueAttributeID, IList<long>> SelectionOnValueIndicesOccurred;

		event Action<UniqueChartID, UniqueAttributeID> ZoomOutOperationOccurred;

		event Action<UniqueChartID, ChartType> ChartTypeChanged;

		event Action<UniqueChartID, string[], string> ColorSchemeChanged;

		event Action<UniqueChartID, string[], string> StandardColorsChanged;

		event Action<UniqueChartID, bool> LegendVisibilityChanged;

		/// <summary>
		/// The adapter raises this to have the host format an axis value, then reads the label from
		/// the args' Result.
		/// </summary>
		event Action<GetFormattedAxisTextEventArgs> GetFormattedAxisText;

		#endregion Events
	}

	/// <summary>
	/// Specifies the chart type that is used to visualize the attribute values
	/// </summary>
	public enum AttributeChartType
	{
		/// <summary>
		/// No attribute value has been set yet
		/// </summary>
		None,

		/// <summary>
		/// A frequency chart is used to display the attribute. The frequency chart is
		/// a bar chart where the number of values in each bin is computed by the Chart Adapter
		/// internally
		/// </summary>
		Numeric,

		/// <summary>
		/// A scatter chart is used to display the attribute. Both axes represent a multi-numeric
		/// attribute
		/// </summary>        
		NumericNumeric,

		/// <summary>
		/// A pie chart is used to display the attribute
		/// </summary>
		StringFrequency,

		/// <summary>
		/// A bar chart is used to display the attribute. The supplied value is the total count
		/// of the character values
		/// </summary>
		StringNumeric,

		/// <summary>
		/// A pie chart is used, but in addition the sum values are rendered as area values within
		/// the chart
		/// </summary>
		StringNumericNumeric,

		/// <summary>
		/// A bar chart is used, with total value counts stacked on top of each other
		/// </summary>
		StringMultiNumeric,

		/// <summary>
		/// Has no summary; its meaning rests on how the adapter handles it.
		/// </summary>
		StringStringNumeric,

		/// <summary>
		/// Set to 255 so new kinds can be added before it without changing its value.
		/// </summary>
		Unknown = 255
	}

	/// <summary>
	/// Specifies the overall type of chart that is used to display data items
	/// </summary>
	public enum ChartType
	{
		// Bars
		/// <summary>
		/// A bar chart drawn horizontally
		/// </summary>
		Bar = 1,
		/// <summary>
		/// A bar chart drawn vertically
		/// </summary>
		Column = 2,

		// Pie
		/// <summary>
		/// A chart drawn as pie
		/// </summary>
		Pie = 11,
		/// <summary>
		/// Pie types use numbers from 11, bars from 1 and line types from 21, leaving room in each
		/// group.
		/// </summary>
		Doughnut = 12,

		// Coordinates
		Line = 21
	}
}
