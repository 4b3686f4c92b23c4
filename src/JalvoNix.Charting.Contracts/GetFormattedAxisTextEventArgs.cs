/*
 * Carries a chart id, attribute id and value to an axis-text handler; Result holds the text it
 * sets.
 */
namespace JalvoNix.Charting.Contracts
{
	public class GetFormattedAxisTextEventArgs
	{
		public UniqueChartID UniqueChartId { get; set; }

		public UniqueAttributeID UniqueAttributeId { get; set; }

		public double Value { get; set; }

		public string Result { get; set; }
	}
}
