using System.Globalization;

namespace IZLocalization
{
	/// <summary>
	/// Ids of the built-in number formats the format dialog lists first.
	/// </summary>
	public enum IZFormatStrings
	{
		Nummer0, Nummer00, Nummer000, Nummer0000,
		Waehrung00, Waehrung000, Waehrung0000, Waehrung00000,
		Datum000, Datum001, Datum002, Datum003, Datum004, Datum005, Datum006, Datum007,
		Zeit000, Zeit001, Zeit002, Zeit003,
		Prozent00, Prozent000
	}

	/// <summary>
	/// Gives the format code of each id for the current (cell) culture: number codes use the
	/// invariant separators of format codes, currency codes the culture's symbol and its place,
	/// date and time codes the culture's patterns.
	/// </summary>
	public static class IZFormatManager
	{
		public static string GetFormatString(IZFormatStrings _id)
		{
			CultureInfo ci = CultureInfo.CurrentCulture;
			DateTimeFormatInfo dtf = ci.DateTimeFormat;
			switch (_id)
			{
			case IZFormatStrings.Nummer0: return "0";
			case IZFormatStrings.Nummer00: return "0.00";
			case IZFormatStrings.Nummer000: return "#,##0";
			case IZFormatStrings.Nummer0000: return "#,##0.00";
			case IZFormatStrings.Waehrung00: return Currency(ci, "#,##0");
			case IZFormatStrings.Waehrung000: return Currency(ci, "#,##0.00");
			case IZFormatStrings.Waehrung0000: return Currency(ci, "#,##0") + ";[Red]-" + Currency(ci, "#,##0");
			case IZFormatStrings.Waehrung00000: return Currency(ci, "#,##0.00") + ";[Red]-" + Currency(ci, "#,##0.00");
			case IZFormatStrings.Datum000: return DateCode(dtf.ShortDatePattern);
			case IZFormatStrings.Datum001: return DateCode(dtf.LongDatePattern);
			case IZFormatStrings.Datum002: return DateCode(dtf.YearMonthPattern);
			case IZFormatStrings.Datum003: return DateCode(dtf.MonthDayPattern);
			case IZFormatStrings.Datum004: return DateCode(dtf.ShortDatePattern + " " + dtf.ShortTimePattern);
			case IZFormatStrings.Datum005: return DateCode(dtf.ShortDatePattern + " " + dtf.LongTimePattern);
			case IZFormatStrings.Datum006: return DateCode(dtf.LongDatePattern + " " + dtf.ShortTimePattern);
			case IZFormatStrings.Datum007: return "dddd, " + DateCode(dtf.ShortDatePattern);
			case IZFormatStrings.Zeit000: return DateCode(dtf.ShortTimePattern);
			case IZFormatStrings.Zeit001: return DateCode(dtf.LongTimePattern);
			case IZFormatStrings.Zeit002: return "[h]:mm:ss";
			case IZFormatStrings.Zeit003: return "mm:ss.0";
			case IZFormatStrings.Prozent00: return "0%";
			case IZFormatStrings.Prozent000: return "0.00%";
			}
			return "General";
		}

		// Places the quoted currency symbol as the culture's positive pattern does.
		static string Currency(CultureInfo _ci, string _strNumber)
		{
			string strSymbol = "\"" + _ci.NumberFormat.CurrencySymbol + "\"";
			switch (_ci.NumberFormat.CurrencyPositivePattern)
			{
			case 0: return strSymbol + _strNumber;
			case 1: return _strNumber + strSymbol;
			case 2: return strSymbol + " " + _strNumber;
			default: return _strNumber + " " + strSymbol;
			}
		}

		// .NET date patterns read as format codes, except the AM/PM designator.
		static string DateCode(string _strPattern)
		{
			return _strPattern.Replace("tt", "AM/PM").Replace("'", "\"");
		}
	}
}
