/*
 * Converts between the program's border style enum and SpreadsheetGear line style plus weight, and
 * builds GDI+ pens for drawing a style.
 */
using SpreadsheetGear;
using System.Drawing;

namespace NortaRa
{
	public static class NortaRaBorderStylesHelper
	{
		public static Pen CreatePenFromGridBorderStyle(Color _clr, NortaRaBorderStyle _style)
		{
			// Double gets a one-pixel pen like Thin; any style not listed, None included, returns
			// null, so callers must check for null and dispose the pen they receive.
			switch (_style)
			{
			case NortaRaBorderStyle.NortaRaBorderStyleThin:
				return new Pen(_clr, 1);
			case NortaRaBorderStyle.NortaRaBorderStyleMedium:
				return new Pen(_clr, 2);
			case NortaRaBorderStyle.NortaRaBorderStyleThick:
				return new Pen(_clr, 3);
			case NortaRaBorderStyle.NortaRaBorderStyleDouble:
				return new Pen(_clr, 1);
			}
			return null;
		}

		public static NortaRaBorderStyle BorderStyleFromLineStyle(LineStyle _linestyle, BorderWeight _weight)
		{
			// Line style is tested before weight, so Double wins at any weight, and any other
			// non-None line style is classified by weight alone, with every weight other than
			// Medium or Thick becoming Thin.
			if (_linestyle == LineStyle.None)
			{
				return NortaRaBorderStyle.NortaRaBorderStyleNone;
			}
			else if (_linestyle == LineStyle.Double)
			{
				return NortaRaBorderStyle.NortaRaBorderStyleDouble;
			}
			else if (_weight == BorderWeight.Medium)
			{
				return NortaRaBorderStyle.NortaRaBorderStyleMedium;
			}
			else if (_weight == BorderWeight.Thick)
			{
				return NortaRaBorderStyle.NortaRaBorderStyleThick;
			}
			else
			{
				return NortaRaBorderStyle.NortaRaBorderStyleThin;
			}
		}

		public static void LineStyleFromBorderStyle(NortaRaBorderStyle _style, out LineStyle _linestyle, out BorderWeight _weight)
		{
			// These defaults cover styles absent from the switch, such as None, which come out as
			// no line at thin weight.
			_linestyle = LineStyle.None;
			_weight = BorderWeight.Thin;
			switch (_style)
			{
			case NortaRaBorderStyle.NortaRaBorderStyleThin:
				_linestyle = LineStyle.Continuous;
				_weight = BorderWeight.Thin;
				return;
			case NortaRaBorderStyle.NortaRaBorderStyleMedium:
				_linestyle = LineStyle.Continuous;
				_weight = BorderWeight.Medium;
				return;
			case NortaRaBorderStyle.NortaRaBorderStyleThick:
				_linestyle = LineStyle.Continuous;
				_weight = BorderWeight.Thick;
				return;
			case NortaRaBorderStyle.NortaRaBorderStyleDouble:
				_linestyle = LineStyle.Double;
				_weight = BorderWeight.Thick;
				return;
			}
		}
	}
}
