// Stand-in for the outside spreadsheet library: cell references, addresses, the formulas NortaRa
// writes (=SUM(...) and plain references) and arithmetic over them (+ - * / and brackets),
// typed-entry parsing and number format display.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SpreadsheetGear
{
    internal static class Formulas
    {
        private static readonly Regex s_a1 = new Regex(
            @"(?<![A-Za-z0-9_!.])(\$?)([A-Za-z]{1,3})(\$?)(\d+)(?::(\$?)([A-Za-z]{1,3})(\$?)(\d+))?(?![A-Za-z0-9_(])");
        private static readonly Regex s_r1c1 = new Regex(@"^R(\d+)C(\d+)(?::R(\d+)C(\d+))?$", RegexOptions.IgnoreCase);
        private static readonly Regex s_sum = new Regex(@"^SUM\(([^()]*)\)$", RegexOptions.IgnoreCase);
        private static readonly Regex s_token = new Regex(@"\G\s*(SUM\([^()]*\)|[$A-Za-z0-9.:]+|[-+*/()])", RegexOptions.IgnoreCase);
        private static readonly Dictionary<string, ExcelNumberFormat.NumberFormat> s_formats = new Dictionary<string, ExcelNumberFormat.NumberFormat>();

        #region References and addresses

        internal static string ColumnName(int c)
        {
            var sb = new StringBuilder();
            for (c++; c > 0; c = (c - 1) / 26)
                sb.Insert(0, (char)('A' + (c - 1) % 26));
            return sb.ToString();
        }

        private static int ColumnIndex(string letters)
        {
            int c = 0;
            foreach (char ch in letters.ToUpperInvariant())
                c = c * 26 + (ch - 'A' + 1);
            return c - 1;
        }

        // "B2", "B2:D5", "$B$2:$D$5", "R2C2:R7C8", with an optional "=" and "Sheet!" prefix.
        internal static bool TryParseReference(string text, out Area area)
        {
            area = new Area();
            if (string.IsNullOrEmpty(text))
                return false;
            text = text.Trim().TrimStart('=');
            int bang = text.LastIndexOf('!');
            if (bang >= 0)
                text = text.Substring(bang + 1);
            Match m = s_r1c1.Match(text);
            if (m.Success)
            {
                int r1 = int.Parse(m.Groups[1].Value) - 1, c1 = int.Parse(m.Groups[2].Value) - 1;
                area = m.Groups[3].Success
                    ? new Area(r1, c1, int.Parse(m.Groups[3].Value) - 1, int.Parse(m.Groups[4].Value) - 1)
                    : new Area(r1, c1, r1, c1);
                return Valid(area);
            }
            m = s_a1.Match(text);
            if (!m.Success || m.Length != text.Length)
                return false;
            area = ToArea(m);
            return Valid(area);
        }

        private static bool Valid(Area a)
        {
            return a.R1 >= 0 && a.C1 >= 0 && a.R1 <= a.R2 && a.C1 <= a.C2 && a.R2 < Worksheet.MaxRows && a.C2 < Worksheet.MaxCols;
        }

        private static Area ToArea(Match m)
        {
            int r1 = int.Parse(m.Groups[4].Value) - 1, c1 = ColumnIndex(m.Groups[2].Value);
            if (!m.Groups[6].Success)
                return new Area(r1, c1, r1, c1);
            int r2 = int.Parse(m.Groups[8].Value) - 1, c2 = ColumnIndex(m.Groups[6].Value);
            return new Area(Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
        }

        internal static string Address(Area a, bool rowAbs, bool colAbs, ReferenceStyle style, Range relativeTo)
        {
            string first = Cell(a.R1, a.C1, rowAbs, colAbs, style, relativeTo);
            if (a.R1 == a.R2 && a.C1 == a.C2)
                return first;
            return first + ":" + Cell(a.R2, a.C2, rowAbs, colAbs, style, relativeTo);
        }

        private static string Cell(int r, int c, bool rowAbs, bool colAbs, ReferenceStyle style, Range relativeTo)
        {
            if (style == ReferenceStyle.A1)
                return (colAbs ? "$" : "") + ColumnName(c) + (rowAbs ? "$" : "") + (r + 1);
            int r0 = relativeTo == null ? 0 : relativeTo.Row, c0 = relativeTo == null ? 0 : relativeTo.Column;
            return "R" + (rowAbs ? (r + 1).ToString() : (r == r0 ? "" : "[" + (r - r0) + "]"))
                + "C" + (colAbs ? (c + 1).ToString() : (c == c0 ? "" : "[" + (c - c0) + "]"));
        }

        // Moves the references of a formula after cells were inserted or deleted.
        internal static string MapReferences(string formula, bool rows, int lo, int hi, int at, int n, bool insert)
        {
            return s_a1.Replace(formula, m =>
            {
                Area a = ToArea(m);
                if (!Worksheet.MapArea(ref a, rows, lo, hi, at, n, insert))
                    return "#REF!";
                return Rewrite(m, a);
            });
        }

        // Moves the relative parts of a formula's references by an offset (pasting elsewhere).
        internal static string OffsetReferences(string formula, int dr, int dc)
        {
            return s_a1.Replace(formula, m =>
            {
                Area a = ToArea(m);
                int r1 = a.R1 + (m.Groups[3].Value == "$" ? 0 : dr), c1 = a.C1 + (m.Groups[1].Value == "$" ? 0 : dc);
                int r2 = a.R2 + (m.Groups[7].Value == "$" ? 0 : dr), c2 = a.C2 + (m.Groups[5].Value == "$" ? 0 : dc);
                if (!m.Groups[6].Success)
                {
                    r2 = r1;
                    c2 = c1;
                }
                var moved = new Area(r1, c1, r2, c2);
                return Valid(moved) ? Rewrite(m, moved) : "#REF!";
            });
        }

        private static string Rewrite(Match m, Area a)
        {
            string s = m.Groups[1].Value + ColumnName(a.C1) + m.Groups[3].Value + (a.R1 + 1);
            if (m.Groups[6].Success)
                s += ":" + m.Groups[5].Value + ColumnName(a.C2) + m.Groups[7].Value + (a.R2 + 1);
            return s;
        }

        #endregion

        #region Evaluation

        internal static object ValueOf(Worksheet sheet, int r, int c, int depth)
        {
            Cell cell = sheet.GetCell(r, c, false);
            if (cell == null)
                return null;
            if (cell.Formula == null)
                return cell.Value;
            return depth > 100 ? "#REF!" : Evaluate(sheet, cell.Formula.Substring(1).Trim(), depth + 1);
        }

        /// <summary>
        /// Only SUM, plain references, numbers and + - * / with brackets are evaluated. Other
        /// functions, a nested SUM and the ^, &amp; and comparison operators give #NAME?.
        /// SpreadsheetGear calculates the full Excel formula language.
        /// </summary>
        private static object Evaluate(Worksheet sheet, string expr, int depth)
        {
            Match m = s_sum.Match(expr);
            if (m.Success)
            {
                double sum = 0;
                foreach (string part in m.Groups[1].Value.Split(',', ';'))
                {
                    string arg = part.Trim();
                    Area a;
                    double d;
                    if (arg.Length == 0)
                        continue;
                    if (TryParseReference(arg, out a))
                    {
                        foreach (var kv in sheet.CellsIn(a))
                        {
                            object v = ValueOf(sheet, Worksheet.Row(kv.Key), Worksheet.Col(kv.Key), depth);
                            if (v is double)
                                sum += (double)v;
                            else if (v is string && ((string)v).StartsWith("#"))
                                return v;
                        }
                    }
                    else if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        sum += d;
                    else
                        return "#NAME?";
                }
                return sum;
            }
            Area single;
            if (TryParseReference(expr, out single) && single.R1 == single.R2 && single.C1 == single.C2)
                return ValueOf(sheet, single.R1, single.C1, depth) ?? 0.0;
            double number;
            if (double.TryParse(expr, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            // Else arithmetic, its tokens covering the whole expression.
            var tokens = new List<string>();
            int end = 0;
            for (m = s_token.Match(expr); m.Success; m = m.NextMatch())
            {
                tokens.Add(m.Groups[1].Value);
                end = m.Index + m.Length;
            }
            if (tokens.Count < 2 || expr.Substring(end).Trim().Length > 0)
                return "#NAME?";
            int i = 0;
            object value = Operation(sheet, tokens, ref i, depth, 0);
            return i == tokens.Count || value is string ? value : "#NAME?";
        }

        // Operands joined by + and - (level 0) or by * and / (level 1), left to right.
        private static object Operation(Worksheet sheet, List<string> tokens, ref int i, int depth, int level)
        {
            object left = level == 0 ? Operation(sheet, tokens, ref i, depth, 1) : Operand(sheet, tokens, ref i, depth);
            while (left is double && i < tokens.Count && (level == 0 ? "+-" : "*/").Contains(tokens[i]))
            {
                string op = tokens[i++];
                object right = level == 0 ? Operation(sheet, tokens, ref i, depth, 1) : Operand(sheet, tokens, ref i, depth);
                if (!(right is double))
                    return right;
                double a = (double)left, b = (double)right;
                left = op == "+" ? a + b : op == "-" ? a - b : op == "*" ? a * b : b == 0 ? (object)"#DIV/0!" : a / b;
            }
            return left;
        }

        // A number, a cell, SUM(...), a negated operand or a bracketed operation; text is #VALUE!.
        private static object Operand(Worksheet sheet, List<string> tokens, ref int i, int depth)
        {
            string token = i < tokens.Count ? tokens[i++] : ")";
            if (token == "-")
            {
                object negated = Operand(sheet, tokens, ref i, depth);
                return negated is double ? -(double)negated : negated;
            }
            if (token == "(")
            {
                object inner = Operation(sheet, tokens, ref i, depth, 0);
                return i < tokens.Count && tokens[i++] == ")" || inner is string ? inner : "#NAME?";
            }
            // One token: Evaluate takes a number, a cell or SUM(...), and answers #NAME? to the rest.
            object value = Evaluate(sheet, token, depth);
            return value is double || (value is string && ((string)value).StartsWith("#")) ? value : "#VALUE!";
        }

        #endregion

        #region Entries and number formats

        // A typed entry: a number, TRUE/FALSE, a date (with a date format where the cell has
        // General) or text. Parsed in the thread's culture.
        internal static object ParseEntry(string text, out string dateFormat)
        {
            dateFormat = null;
            double d;
            DateTime dt;
            if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d))
                return d;
            if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase))
                return true;
            if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase))
                return false;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) && dt.Year >= 1900)
            {
                dateFormat = DateFormat(dt);
                return dt.ToOADate();
            }
            return text;
        }

        internal static string DateFormat(DateTime dt)
        {
            return dt.TimeOfDay == TimeSpan.Zero ? "m/d/yyyy" : "m/d/yyyy h:mm";
        }

        // Display text of a value in a number format.
        internal static string DisplayText(object value, string format)
        {
            return value is double ? FormatNumber((double)value, format) : EntryText(value);
        }

        internal static string EntryText(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is bool)
                return (bool)value ? "TRUE" : "FALSE";
            if (value is double)
                return ((double)value).ToString("G15", CultureInfo.CurrentCulture);
            return value.ToString();
        }

        private static ExcelNumberFormat.NumberFormat Parsed(string format)
        {
            ExcelNumberFormat.NumberFormat nf;
            if (!s_formats.TryGetValue(format, out nf))
                s_formats[format] = nf = new ExcelNumberFormat.NumberFormat(format);
            return nf;
        }

        internal static string FormatNumber(double value, string format)
        {
            if (string.IsNullOrEmpty(format) || format == "@")
                format = "General";
            try
            {
                ExcelNumberFormat.NumberFormat nf = Parsed(format);
                if (nf.IsValid)
                    return nf.Format(value, CultureInfo.CurrentCulture, false);
            }
            catch (Exception)
            {
                // an unusable format shows the plain number
            }
            return value.ToString("G10", CultureInfo.CurrentCulture);
        }

        internal static NumberFormatType Classify(string format)
        {
            if (string.IsNullOrEmpty(format) || string.Equals(format, "General", StringComparison.OrdinalIgnoreCase))
                return NumberFormatType.General;
            if (format == "@")
                return NumberFormatType.Text;
            // Quoted text, escaped characters, colours and locale tags do not classify.
            string core = Regex.Replace(format.Split(';')[0], "\"[^\"]*\"|\\\\.|_.|\\[(?![hms]+\\])[^\\]]*\\]", "");
            string lower = core.ToLowerInvariant();
            bool date = lower.IndexOfAny(new[] { 'y', 'd' }) >= 0;
            bool time = lower.IndexOfAny(new[] { 'h', 's' }) >= 0;
            if (date && time)
                return NumberFormatType.DateTime;
            if (date || (lower.Contains("m") && !time))
                return NumberFormatType.Date;
            if (time)
                return NumberFormatType.Time;
            if (core.Contains("%"))
                return NumberFormatType.Percent;
            if (lower.Contains("e+") || lower.Contains("e-"))
                return NumberFormatType.Scientific;
            if (core.Contains("/"))
                return NumberFormatType.Fraction;
            if (core.IndexOfAny(new[] { '$', '€', '£', '¥' }) >= 0 || format.Contains("[$"))
                return NumberFormatType.Currency;
            return NumberFormatType.Number;
        }

        #endregion
    }
}
