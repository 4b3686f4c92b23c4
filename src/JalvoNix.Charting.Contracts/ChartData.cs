/*
 * Holds one chart data point: a long index, an optional numeric value and its display text.
 */
using System.Diagnostics;

namespace JalvoNix.Charting.Contracts
{
	[DebuggerDisplay("{DebuggerDisplay}")]
	public class ChartData
	{
		public long Index { get; set; }

		public double? Value { get; set; }

		public string DisplayString { get; set; }

		public string DebuggerDisplay
		{
			get
			{
				// A null Value shows as a marker instead of empty text.
				return string.Format("ChartData (Index={0}, Display='{1}',  Value='{2}')", Index, DisplayString, Value.HasValue ? Value.Value.ToString() : "<< null >>");
			}
		}
	}
}
