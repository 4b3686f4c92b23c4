// Stand-in for the outside spreadsheet library: a rectangular range of one worksheet with its
// values, formats, sizes, merging, comments, insert/delete and addresses. A property read over
// cells that differ is "not defined": null for text (number format, font name), otherwise the
// sheet's default value, which is also what writing null puts back.
using System;
using System.Linq;
using SpreadsheetGear.Drawing;

namespace SpreadsheetGear
{
    internal sealed class Range : IRange
    {
        internal enum Kind { Cells, Columns, Rows }

        internal readonly Worksheet Sheet;
        internal readonly Area A;
        private readonly Kind m_kind;

        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2, Kind kind = Kind.Cells)
        {
            if (r1 < 0 || c1 < 0 || r2 >= Worksheet.MaxRows || c2 >= Worksheet.MaxCols || r1 > r2 || c1 > c2)
                throw new ArgumentOutOfRangeException(null, "The range lies outside the worksheet.");
            Sheet = sheet;
            A = new Area(r1, c1, r2, c2);
            m_kind = kind;
        }

        internal Range(Worksheet sheet, int r, int c)
            : this(sheet, r, c, r, c)
        {
        }

        internal bool IsEntireColumns
        {
            get { return A.R1 == 0 && A.R2 == Worksheet.MaxRows - 1; }
        }

        internal bool IsEntireRows
        {
            get { return A.C1 == 0 && A.C2 == Worksheet.MaxCols - 1; }
        }

        internal T Read<T>(string key, Func<Fmt, T> get)
        {
            T v;
            return Sheet.Uniform(A, key, get, out v) ? v : get(Sheet.Default);
        }

        internal string ReadText(string key, Func<Fmt, string> get)
        {
            string v;
            return Sheet.Uniform(A, key, get, out v) ? v : null;
        }

        internal void Write(Action<Fmt> set)
        {
            Sheet.Apply(A, set);
        }

        #region Ranges

        public IRange this[int row, int column]
        {
            get { return new Range(Sheet, A.R1 + row, A.C1 + column); }
        }

        public IRange this[int row1, int column1, int row2, int column2]
        {
            get { return new Range(Sheet, A.R1 + row1, A.C1 + column1, A.R1 + row2, A.C1 + column2); }
        }

        public IRange this[string address]
        {
            get
            {
                Area a;
                if (!Formulas.TryParseReference(address, out a))
                    throw new ArgumentException("Invalid address: " + address);
                return this[a.R1, a.C1, a.R2, a.C2];
            }
        }

        public IRange Cells
        {
            get { return new Range(Sheet, A.R1, A.C1, A.R2, A.C2); }
        }

        public IRange Columns
        {
            get { return new Range(Sheet, A.R1, A.C1, A.R2, A.C2, Kind.Columns); }
        }

        public IRange Rows
        {
            get { return new Range(Sheet, A.R1, A.C1, A.R2, A.C2, Kind.Rows); }
        }

        public IRange EntireColumn
        {
            get { return new Range(Sheet, 0, A.C1, Worksheet.MaxRows - 1, A.C2); }
        }

        public IRange EntireRow
        {
            get { return new Range(Sheet, A.R1, 0, A.R2, Worksheet.MaxCols - 1); }
        }

        public int Row
        {
            get { return A.R1; }
        }

        public int Column
        {
            get { return A.C1; }
        }

        public int RowCount
        {
            get { return A.R2 - A.R1 + 1; }
        }

        public int ColumnCount
        {
            get { return A.C2 - A.C1 + 1; }
        }

        public IRange Intersect(IRange range)
        {
            Area b = ((Range)range).A;
            if (!A.Overlaps(b))
                return null;
            return new Range(Sheet, Math.Max(A.R1, b.R1), Math.Max(A.C1, b.C1), Math.Min(A.R2, b.R2), Math.Min(A.C2, b.C2));
        }

        public string GetAddress(bool rowAbsolute, bool columnAbsolute, ReferenceStyle referenceStyle, bool external, IRange relativeTo)
        {
            string address = Formulas.Address(A, rowAbsolute, columnAbsolute, referenceStyle, (Range)relativeTo);
            return external ? Sheet.Name + "!" + address : address;
        }

        #endregion

        #region Values

        public object Value
        {
            get { return Sheet.GetValue(A.R1, A.C1); }
            set
            {
                for (int r = A.R1; r <= A.R2; r++)
                    for (int c = A.C1; c <= A.C2; c++)
                        SetValue(r, c, value);
                Sheet.Touch();
            }
        }

        private void SetValue(int r, int c, object value)
        {
            if (value is DateTime)
            {
                if (Sheet.Effective(r, c).NumberFormat == "General")
                    Sheet.Apply(new Area(r, c, r, c), f => f.NumberFormat = Formulas.DateFormat((DateTime)value));
                value = ((DateTime)value).ToOADate();
            }
            else if (value != null && !(value is string) && !(value is bool))
                value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            Cell cell = Sheet.GetCell(r, c, true);
            cell.Value = value;
            cell.Formula = null;
            Sheet.DropIfEmpty(r, c);
        }

        public string Formula
        {
            get
            {
                Cell cell = Sheet.GetCell(A.R1, A.C1, false);
                return cell == null ? string.Empty : cell.Formula ?? Formulas.EntryText(cell.Value);
            }
            // A formula is stored exactly as typed and is read only when evaluated.
            // SpreadsheetGear parses it on entry, rejects a malformed one and reads it back in its
            // own normalised spelling.
            set
            {
                for (int r = A.R1; r <= A.R2; r++)
                    for (int c = A.C1; c <= A.C2; c++)
                    {
                        // Text-formatted cells keep what is typed as text.
                        if (string.IsNullOrEmpty(value) || Sheet.Effective(r, c).NumberFormat == "@")
                            SetValue(r, c, string.IsNullOrEmpty(value) ? null : value);
                        else if (value.StartsWith("=") && value.Length > 1)
                        {
                            Cell cell = Sheet.GetCell(r, c, true);
                            cell.Value = null;
                            cell.Formula = value;
                        }
                        else
                        {
                            string dateFormat;
                            SetValue(r, c, Formulas.ParseEntry(value, out dateFormat));
                            if (dateFormat != null && Sheet.Effective(r, c).NumberFormat == "General")
                                Sheet.Apply(new Area(r, c, r, c), f => f.NumberFormat = dateFormat);
                        }
                    }
                Sheet.Touch();
            }
        }

        public void ClearContents()
        {
            foreach (var kv in Sheet.CellsIn(A).ToList())
            {
                kv.Value.Value = null;
                kv.Value.Formula = null;
                Sheet.DropIfEmpty(Worksheet.Row(kv.Key), Worksheet.Col(kv.Key));
            }
            Sheet.Touch();
        }

        #endregion

        #region Formats

        public string NumberFormat
        {
            get { return ReadText("NumberFormat", f => f.NumberFormat); }
            set { Write(f => f.NumberFormat = value ?? Sheet.Default.NumberFormat); }
        }

        public NumberFormatType NumberFormatType
        {
            get { return Formulas.Classify(NumberFormat); }
        }

        public IFont Font
        {
            get { return new RangeFont(this); }
        }

        public IInterior Interior
        {
            get { return new RangeInterior(this); }
        }

        public IBorders Borders
        {
            get { return new RangeBorders(this); }
        }

        public HAlign HorizontalAlignment
        {
            get { return Read("HAlign", f => f.HAlign); }
            set { Write(f => f.HAlign = value); }
        }

        public VAlign VerticalAlignment
        {
            get { return Read("VAlign", f => f.VAlign); }
            set { Write(f => f.VAlign = value); }
        }

        public bool WrapText
        {
            get { return Read("Wrap", f => f.Wrap); }
            set { Write(f => f.Wrap = value); }
        }

        // True when every cell lies in a merged area; merging one cell does nothing.
        public bool MergeCells
        {
            get
            {
                if (A.Size > 65536)
                    return false;
                for (int r = A.R1; r <= A.R2; r++)
                    for (int c = A.C1; c <= A.C2; c++)
                        if (Sheet.MergeIndexAt(r, c) < 0)
                            return false;
                return true;
            }
            set
            {
                Area a = A;
                Sheet.Merges.RemoveAll(m => m.Overlaps(a));
                if (value && A.Size > 1)
                    Sheet.Merges.Add(A);
                Sheet.Touch();
            }
        }

        #endregion

        #region Rows and columns

        // One size or hidden state over lines lo..hi; lines without an entry have the default.
        private T LineRead<T>(bool rows, Func<Line, T> get, T fallback)
        {
            int lo = rows ? A.R1 : A.C1, hi = rows ? A.R2 : A.C2;
            var map = rows ? Sheet.RowLines : Sheet.ColLines;
            var values = map.Where(kv => kv.Key >= lo && kv.Key <= hi).Select(kv => get(kv.Value)).ToList();
            if (values.Count < hi - lo + 1)
                values.Add(get(null));
            return values.Distinct().Count() == 1 ? values[0] : fallback;
        }

        private void LineWrite(bool rows, Action<Line> set)
        {
            int lo = rows ? A.R1 : A.C1, hi = rows ? A.R2 : A.C2;
            for (int i = lo; i <= hi; i++)
                set(Sheet.GetLine(rows, i, true));
            Sheet.Touch();
        }

        public double ColumnWidth
        {
            get { return LineRead(false, l => Worksheet.SizeOf(l, false), Worksheet.DefaultWidth); }
            set { LineWrite(false, l => l.Size = value); }
        }

        public double RowHeight
        {
            get { return LineRead(true, l => Worksheet.SizeOf(l, true), Worksheet.DefaultHeight); }
            set { LineWrite(true, l => l.Size = value); }
        }

        // Entire rows hide rows, otherwise entire columns hide columns.
        public bool Hidden
        {
            get
            {
                CheckEntire();
                return LineRead(IsEntireRows && !IsEntireColumns, l => l != null && l.Hidden, false);
            }
            set
            {
                CheckEntire();
                LineWrite(IsEntireRows && !IsEntireColumns, l => l.Hidden = value);
            }
        }

        private void CheckEntire()
        {
            if (!IsEntireRows && !IsEntireColumns)
                throw new InvalidOperationException("Hidden needs entire rows or columns.");
        }

        // Fits column widths (or, on Rows, row heights) to the cells' text.
        public void AutoFit()
        {
            // Sizes are estimated from character counts, line breaks and font size rather than
            // from measured text, so they will not match the sizes SpreadsheetGear fits.
            bool rows = m_kind == Kind.Rows;
            var sizes = new System.Collections.Generic.Dictionary<int, double>();
            foreach (var kv in Sheet.CellsIn(A))
            {
                int r = Worksheet.Row(kv.Key), c = Worksheet.Col(kv.Key);
                string text = Sheet.GetText(r, c);
                if (text.Length == 0 || Sheet.MergeIndexAt(r, c) >= 0)
                    continue;
                Fmt f = Sheet.Effective(r, c);
                double size;
                if (rows)
                {
                    int lines = 1 + text.Count(ch => ch == '\n');
                    if (f.Wrap)
                        lines = Math.Max(lines, (int)Math.Ceiling(text.Length * f.FontSize / 10 / Math.Max(1, Sheet.LineSize(false, c))));
                    size = f.FontSize * 1.275 * lines;
                }
                else
                    size = text.Split('\n').Max(s => s.Length) * f.FontSize / 10 * (f.Bold ? 1.1 : 1) + 0.75;
                int key = rows ? r : c;
                double old;
                sizes[key] = sizes.TryGetValue(key, out old) ? Math.Max(old, size) : size;
            }
            int lo = rows ? A.R1 : A.C1, hi = rows ? A.R2 : A.C2;
            if (hi - lo > 65536)
            {
                lo = sizes.Count == 0 ? 0 : sizes.Keys.Min();
                hi = sizes.Count == 0 ? -1 : sizes.Keys.Max();
            }
            for (int i = lo; i <= hi; i++)
            {
                double size;
                Line line = Sheet.GetLine(rows, i, sizes.ContainsKey(i) || rows);
                if (line != null)
                    line.Size = sizes.TryGetValue(i, out size) ? size : rows ? Sheet.Default.FontSize * 1.275 : double.NaN;
            }
            Sheet.Touch();
        }

        public void Insert(InsertShiftDirection shift)
        {
            Sheet.Shift(A, shift == InsertShiftDirection.Down, true);
            if (shift == InsertShiftDirection.Right && A.C1 > 0)
                Sheet.FormatLikeLeft(A);
        }

        public void Delete(DeleteShiftDirection shift)
        {
            Sheet.Shift(A, shift == DeleteShiftDirection.Up, false);
        }

        #endregion

        #region Comments

        public IComment Comment
        {
            get
            {
                Cell cell = Sheet.GetCell(A.R1, A.C1, false);
                return cell == null || cell.Comment == null ? null : new CommentShape(Sheet, A.R1, A.C1);
            }
        }

        public IComment AddComment(string text)
        {
            Sheet.GetCell(A.R1, A.C1, true).Comment = text ?? string.Empty;
            Sheet.Touch();
            return new CommentShape(Sheet, A.R1, A.C1);
        }

        public void ClearComments()
        {
            foreach (var kv in Sheet.CellsIn(A).ToList())
            {
                kv.Value.Comment = null;
                Sheet.DropIfEmpty(Worksheet.Row(kv.Key), Worksheet.Col(kv.Key));
            }
            Sheet.Touch();
        }

        #endregion
    }

    internal sealed class RangeFont : IFont
    {
        private readonly Range m_range;

        internal RangeFont(Range range)
        {
            m_range = range;
        }

        public string Name
        {
            get { return m_range.ReadText("FontName", f => f.FontName); }
            set { m_range.Write(f => f.FontName = value ?? m_range.Sheet.Default.FontName); }
        }

        public double Size
        {
            get { return m_range.Read("FontSize", f => f.FontSize); }
            set { m_range.Write(f => f.FontSize = value); }
        }

        public bool Bold
        {
            get { return m_range.Read("Bold", f => f.Bold); }
            set { m_range.Write(f => f.Bold = value); }
        }

        public bool Italic
        {
            get { return m_range.Read("Italic", f => f.Italic); }
            set { m_range.Write(f => f.Italic = value); }
        }

        public UnderlineStyle Underline
        {
            get { return m_range.Read("Underline", f => f.Underline); }
            set { m_range.Write(f => f.Underline = value); }
        }

        public bool Strikethrough
        {
            get { return m_range.Read("Strike", f => f.Strike); }
            set { m_range.Write(f => f.Strike = value); }
        }

        public Color Color
        {
            get { return m_range.Read("FontColor", f => f.FontColor); }
            set { m_range.Write(f => f.FontColor = value); }
        }
    }

    internal sealed class RangeInterior : IInterior
    {
        private readonly Range m_range;

        internal RangeInterior(Range range)
        {
            m_range = range;
        }

        public Color Color
        {
            get { return m_range.Read("Interior", f => f.Interior); }
            set { m_range.Write(f => f.Interior = value); }
        }
    }

    internal sealed class RangeBorders : IBorders
    {
        private readonly Range m_range;

        internal RangeBorders(Range range)
        {
            m_range = range;
        }

        public IBorder this[BordersIndex index]
        {
            get { return new RangeBorder(m_range, index); }
        }
    }

    // One side of a range. Inside lines are the left (top) edges of the inner cells, written
    // together with the right (bottom) edges of their neighbours in the range.
    internal sealed class RangeBorder : IBorder
    {
        private readonly Worksheet m_sheet;
        private readonly Area? m_read;
        private readonly int m_side;
        private readonly Area? m_twin;
        private readonly int m_twinSide;

        internal RangeBorder(Range range, BordersIndex index)
        {
            Area a = range.A;
            m_sheet = range.Sheet;
            switch (index)
            {
                case BordersIndex.EdgeLeft: m_read = new Area(a.R1, a.C1, a.R2, a.C1); m_side = 0; break;
                case BordersIndex.EdgeTop: m_read = new Area(a.R1, a.C1, a.R1, a.C2); m_side = 1; break;
                case BordersIndex.EdgeRight: m_read = new Area(a.R1, a.C2, a.R2, a.C2); m_side = 2; break;
                case BordersIndex.EdgeBottom: m_read = new Area(a.R2, a.C1, a.R2, a.C2); m_side = 3; break;
                case BordersIndex.InsideVertical:
                    if (a.C2 > a.C1)
                    {
                        m_read = new Area(a.R1, a.C1 + 1, a.R2, a.C2);
                        m_twin = new Area(a.R1, a.C1, a.R2, a.C2 - 1);
                    }
                    m_side = 0;
                    m_twinSide = 2;
                    break;
                default:
                    if (a.R2 > a.R1)
                    {
                        m_read = new Area(a.R1 + 1, a.C1, a.R2, a.C2);
                        m_twin = new Area(a.R1, a.C1, a.R2 - 1, a.C2);
                    }
                    m_side = 1;
                    m_twinSide = 3;
                    break;
            }
        }

        private bool Uniform<T>(string key, Func<Edge, T> get, out T value)
        {
            int side = m_side;
            if (!m_read.HasValue)
            {
                value = get(Edge.None);
                return true;
            }
            if (m_sheet.Uniform(m_read.Value, key + side, f => get(f.Side(side)), out value))
                return true;
            value = get(Edge.None);
            return false;
        }

        private T Get<T>(string key, Func<Edge, T> get)
        {
            T value;
            Uniform(key, get, out value);
            return value;
        }

        private void Set(Func<Edge, Edge> change)
        {
            int side = m_side, twinSide = m_twinSide;
            if (m_read.HasValue)
                m_sheet.Apply(m_read.Value, f => f.Side(side) = change(f.Side(side)));
            if (m_twin.HasValue)
                m_sheet.Apply(m_twin.Value, f => f.Side(twinSide) = change(f.Side(twinSide)));
        }

        public Color Color
        {
            get { return Get("BColor", e => e.Color); }
            set { Set(e => { e.Color = value; return e; }); }
        }

        public LineStyle LineStyle
        {
            get { return Get("BStyle", e => e.Style); }
            set { Set(e => { e.Style = value; return e; }); }
        }

        public BorderWeight Weight
        {
            get { return Get("BWeight", e => e.Weight); }
            set { Set(e => { e.Weight = value; return e; }); }
        }

        public bool ColorDefined
        {
            get { Color v; return Uniform("BColor", e => e.Color, out v); }
        }

        public bool LineStyleDefined
        {
            get { LineStyle v; return Uniform("BStyle", e => e.Style, out v); }
        }

        public bool WeightDefined
        {
            get { BorderWeight v; return Uniform("BWeight", e => e.Weight, out v); }
        }
    }
}
