// Stand-in for the outside spreadsheet library: the in-memory worksheet (cells, formats, row and
// column sizes, merged areas, names, comments, page setup) and its insert/delete shifting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear.Shapes;
using Color = SpreadsheetGear.Drawing.Color;

namespace SpreadsheetGear
{
    internal struct Edge
    {
        public Color Color;
        public LineStyle Style;
        public BorderWeight Weight;

        public static readonly Edge None = new Edge { Color = Color.Black, Style = LineStyle.None, Weight = BorderWeight.Thin };
    }

    // One cell's (or row's, column's, sheet's) format. Sides: 0 left, 1 top, 2 right, 3 bottom.
    internal sealed class Fmt
    {
        public string NumberFormat = "General";
        public string FontName = "Arial";
        public double FontSize = 10;
        public bool Bold, Italic, Strike, Wrap;
        public UnderlineStyle Underline;
        public Color FontColor = Color.Black;
        public Color Interior = Color.Transparent;
        public HAlign HAlign = HAlign.General;
        public VAlign VAlign = VAlign.Bottom;
        public Edge Left = Edge.None, Top = Edge.None, Right = Edge.None, Bottom = Edge.None;

        public Fmt Clone()
        {
            return (Fmt)MemberwiseClone();
        }

        public ref Edge Side(int side)
        {
            switch (side)
            {
                case 0: return ref Left;
                case 1: return ref Top;
                case 2: return ref Right;
                default: return ref Bottom;
            }
        }

        public string ToText()
        {
            var parts = new List<string> { Uri.EscapeDataString(NumberFormat), Uri.EscapeDataString(FontName), FontSize.ToString("R", Inv),
                Bold ? "1" : "0", Italic ? "1" : "0", Strike ? "1" : "0", Wrap ? "1" : "0", ((int)Underline).ToString(),
                FontColor.ToArgb().ToString(), Interior.ToArgb().ToString(), ((int)HAlign).ToString(), ((int)VAlign).ToString() };
            for (int i = 0; i < 4; i++)
                parts.Add(Side(i).Color.ToArgb() + "," + (int)Side(i).Style + "," + (int)Side(i).Weight);
            return string.Join(";", parts);
        }

        public static Fmt Parse(string text)
        {
            string[] p = text.Split(';');
            var f = new Fmt
            {
                NumberFormat = Uri.UnescapeDataString(p[0]), FontName = Uri.UnescapeDataString(p[1]), FontSize = double.Parse(p[2], Inv),
                Bold = p[3] == "1", Italic = p[4] == "1", Strike = p[5] == "1", Wrap = p[6] == "1", Underline = (UnderlineStyle)int.Parse(p[7]),
                FontColor = Color.FromArgb(int.Parse(p[8])), Interior = Color.FromArgb(int.Parse(p[9])),
                HAlign = (HAlign)int.Parse(p[10]), VAlign = (VAlign)int.Parse(p[11])
            };
            for (int i = 0; i < 4; i++)
            {
                string[] e = p[12 + i].Split(',');
                f.Side(i) = new Edge { Color = Color.FromArgb(int.Parse(e[0])), Style = (LineStyle)int.Parse(e[1]), Weight = (BorderWeight)int.Parse(e[2]) };
            }
            return f;
        }

        internal static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;
    }

    internal sealed class Cell
    {
        public object Value;        // null, double, string or bool
        public string Formula;      // set for formula cells ("=SUM(B2:B5)")
        public Fmt Fmt;
        public string Comment;
        public bool CommentAutoSize;

        public bool IsEmpty
        {
            get { return Value == null && Formula == null && Fmt == null && Comment == null; }
        }
    }

    // A row's or a column's size (NaN: default), hidden state and format.
    internal sealed class Line
    {
        public double Size = double.NaN;
        public bool Hidden;
        public Fmt Fmt;
    }

    internal struct Area
    {
        public int R1, C1, R2, C2;

        public Area(int r1, int c1, int r2, int c2)
        {
            R1 = r1; C1 = c1; R2 = r2; C2 = c2;
        }

        public bool Contains(int r, int c)
        {
            return r >= R1 && r <= R2 && c >= C1 && c <= C2;
        }

        public bool Overlaps(Area a)
        {
            return a.R1 <= R2 && a.R2 >= R1 && a.C1 <= C2 && a.C2 >= C1;
        }

        public long Size
        {
            get { return (long)(R2 - R1 + 1) * (C2 - C1 + 1); }
        }
    }

    internal sealed class Worksheet : IWorksheet, IWorksheetWindowInfo, IShapes
    {
        public const int MaxRows = 1048576;
        public const int MaxCols = 16384;
        public const double DefaultWidth = 8.43;
        public const double DefaultHeight = 12.75;
        private const long SmallArea = 65536;

        internal Workbook Book;
        internal string Name;
        internal Fmt Default = new Fmt();
        internal Dictionary<long, Cell> CellMap = new Dictionary<long, Cell>();
        internal Dictionary<int, Line> RowLines = new Dictionary<int, Line>();
        internal Dictionary<int, Line> ColLines = new Dictionary<int, Line>();
        internal List<Area> Merges = new List<Area>();
        internal readonly Names NameList;
        internal readonly PageSetup Page = new PageSetup();
        private readonly Dictionary<string, object> m_readCache = new Dictionary<string, object>();

        internal Worksheet(Workbook book, string name)
        {
            Book = book;
            Name = name;
            NameList = new Names(this);
            DisplayHeadings = true;
        }

        #region IWorksheet

        public IRange Cells
        {
            get { return new Range(this, 0, 0, MaxRows - 1, MaxCols - 1); }
        }

        public IRange UsedRange
        {
            get
            {
                bool any = false;
                Area a = new Area(int.MaxValue, int.MaxValue, 0, 0);
                foreach (var kv in CellMap)
                {
                    if (kv.Value.Value == null && kv.Value.Formula == null && kv.Value.Fmt == null)
                        continue;
                    int r = Row(kv.Key), c = Col(kv.Key);
                    a = new Area(Math.Min(a.R1, r), Math.Min(a.C1, c), Math.Max(a.R2, r), Math.Max(a.C2, c));
                    any = true;
                }
                return any ? new Range(this, a.R1, a.C1, a.R2, a.C2) : new Range(this, 0, 0, 0, 0);
            }
        }

        public INames Names
        {
            get { return NameList; }
        }

        public IPageSetup PageSetup
        {
            get { return Page; }
        }

        public bool ProtectContents { get; set; }

        public IShapes Shapes
        {
            get { return this; }
        }

        public IWorksheetWindowInfo WindowInfo
        {
            get { return this; }
        }

        public bool DisplayHeadings { get; set; }

        public void Delete()
        {
            Book.Sheets.Remove(this);
            Book.IsModified = true;
            Book.Set.RaiseChanged();
        }

        // The comments' shapes.
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Only comment boxes are listed as shapes in this stub, while the library's shape
            // collection also holds pictures, charts and other drawn shapes.
            return CellMap.Where(kv => kv.Value.Comment != null)
                .Select(kv => (IShape)new CommentShape(this, Row(kv.Key), Col(kv.Key))).ToList().GetEnumerator();
        }

        #endregion

        #region Cells and formats

        internal static long Key(int r, int c)
        {
            return (long)r * MaxCols + c;
        }

        internal static int Row(long key)
        {
            return (int)(key / MaxCols);
        }

        internal static int Col(long key)
        {
            return (int)(key % MaxCols);
        }

        internal Cell GetCell(int r, int c, bool create)
        {
            Cell cell;
            if (!CellMap.TryGetValue(Key(r, c), out cell) && create)
                CellMap[Key(r, c)] = cell = new Cell();
            return cell;
        }

        internal void DropIfEmpty(int r, int c)
        {
            Cell cell = GetCell(r, c, false);
            if (cell != null && cell.IsEmpty)
                CellMap.Remove(Key(r, c));
        }

        internal Line GetLine(bool rows, int i, bool create)
        {
            var map = rows ? RowLines : ColLines;
            Line line;
            if (!map.TryGetValue(i, out line) && create)
                map[i] = line = new Line();
            return line;
        }

        internal Fmt Effective(int r, int c)
        {
            Cell cell = GetCell(r, c, false);
            if (cell != null && cell.Fmt != null)
                return cell.Fmt;
            Line line = GetLine(true, r, false);
            if (line != null && line.Fmt != null)
                return line.Fmt;
            line = GetLine(false, c, false);
            if (line != null && line.Fmt != null)
                return line.Fmt;
            return Default;
        }

        // The cells of an area that exist in the map. A caller that removes cells lists them first.
        internal IEnumerable<KeyValuePair<long, Cell>> CellsIn(Area a)
        {
            if (a.Size <= SmallArea)
            {
                for (int r = a.R1; r <= a.R2; r++)
                    for (int c = a.C1; c <= a.C2; c++)
                    {
                        Cell cell;
                        if (CellMap.TryGetValue(Key(r, c), out cell))
                            yield return new KeyValuePair<long, Cell>(Key(r, c), cell);
                    }
            }
            else
            {
                foreach (var kv in CellMap)
                    if (a.Contains(Row(kv.Key), Col(kv.Key)))
                        yield return kv;
            }
        }

        // The formats in effect over an area. A large area is read from the formats that cover it
        // (cells, rows, columns, the sheet default) instead of cell by cell.
        internal IEnumerable<Fmt> FormatsIn(Area a)
        {
            if (a.Size <= SmallArea)
            {
                for (int r = a.R1; r <= a.R2; r++)
                    for (int c = a.C1; c <= a.C2; c++)
                        yield return Effective(r, c);
                yield break;
            }
            foreach (var kv in CellsIn(a))
                if (kv.Value.Fmt != null)
                    yield return kv.Value.Fmt;
            int rowsWithFmt = 0, colsWithFmt = 0;
            foreach (var kv in RowLines)
                if (kv.Value.Fmt != null && kv.Key >= a.R1 && kv.Key <= a.R2)
                {
                    rowsWithFmt++;
                    yield return kv.Value.Fmt;
                }
            foreach (var kv in ColLines)
                if (kv.Value.Fmt != null && kv.Key >= a.C1 && kv.Key <= a.C2)
                {
                    colsWithFmt++;
                    yield return kv.Value.Fmt;
                }
            if (rowsWithFmt < a.R2 - a.R1 + 1 && colsWithFmt < a.C2 - a.C1 + 1)
                yield return Default;
        }

        // Reads one format property over an area: true with the value when all cells agree.
        internal bool Uniform<T>(Area a, string key, Func<Fmt, T> get, out T value)
        {
            string cacheKey = a.Size > 64 ? key + a.R1 + "," + a.C1 + "," + a.R2 + "," + a.C2 : null;
            object cached;
            if (cacheKey != null && m_readCache.TryGetValue(cacheKey, out cached))
            {
                value = cached == null ? default(T) : (T)cached;
                return cached != null;
            }
            bool first = true, same = true;
            value = default(T);
            var cmp = EqualityComparer<T>.Default;
            foreach (Fmt f in FormatsIn(a))
            {
                T v = get(f);
                if (first)
                {
                    value = v;
                    first = false;
                }
                else if (!cmp.Equals(v, value))
                {
                    same = false;
                    break;
                }
            }
            if (!same)
                value = default(T);
            if (cacheKey != null)
                m_readCache[cacheKey] = same ? (object)value : null;
            return same;
        }

        // Changes the format of an area; whole columns, rows or the whole sheet change their line
        // formats (and the cells that carry their own format) instead of every cell.
        internal void Apply(Area a, Action<Fmt> set)
        {
            bool allRows = a.R1 == 0 && a.R2 == MaxRows - 1, allCols = a.C1 == 0 && a.C2 == MaxCols - 1;
            if (allRows && allCols)
            {
                set(Default);
                foreach (Line line in RowLines.Values.Concat(ColLines.Values))
                    if (line.Fmt != null)
                        set(line.Fmt);
                foreach (Cell cell in CellMap.Values)
                    if (cell.Fmt != null)
                        set(cell.Fmt);
            }
            else if (allRows || allCols)
            {
                var own = allRows ? ColLines : RowLines;
                var cross = allRows ? RowLines : ColLines;
                int lo = allRows ? a.C1 : a.R1, hi = allRows ? a.C2 : a.R2;
                for (int i = lo; i <= hi; i++)
                {
                    Line line = GetLine(!allRows, i, true);
                    if (line.Fmt == null)
                        line.Fmt = Default.Clone();
                    set(line.Fmt);
                }
                foreach (var kv in CellsIn(a))
                    if (kv.Value.Fmt != null)
                        set(kv.Value.Fmt);
                // Where a formatted row crosses a changed column (or the reverse) the cell takes
                // its own format, as the row's format would hide the column's.
                foreach (var kv in cross.Where(kv => kv.Value.Fmt != null).ToList())
                    for (int i = lo; i <= hi; i++)
                    {
                        Cell cell = allRows ? GetCell(kv.Key, i, true) : GetCell(i, kv.Key, true);
                        if (cell.Fmt == null)
                        {
                            cell.Fmt = kv.Value.Fmt.Clone();
                            set(cell.Fmt);
                        }
                    }
            }
            else
            {
                for (int r = a.R1; r <= a.R2; r++)
                    for (int c = a.C1; c <= a.C2; c++)
                    {
                        Cell cell = GetCell(r, c, true);
                        if (cell.Fmt == null)
                            cell.Fmt = Effective(r, c).Clone();
                        set(cell.Fmt);
                    }
            }
            Touch();
        }

        internal void Touch()
        {
            m_readCache.Clear();
            Book.IsModified = true;
            Book.Set.RaiseChanged();
        }

        internal double LineSize(bool rows, int i)
        {
            return SizeOf(GetLine(rows, i, false), rows);
        }

        // A row's height or a column's width; a line without an entry or a size has the default.
        internal static double SizeOf(Line line, bool rows)
        {
            return line == null || double.IsNaN(line.Size) ? (rows ? DefaultHeight : DefaultWidth) : line.Size;
        }

        internal bool LineHidden(bool rows, int i)
        {
            Line line = GetLine(rows, i, false);
            return line != null && line.Hidden;
        }

        internal int MergeIndexAt(int r, int c)
        {
            return Merges.FindIndex(m => m.Contains(r, c));
        }

        #endregion

        #region Values

        internal object GetValue(int r, int c)
        {
            return Formulas.ValueOf(this, r, c, 0);
        }

        // Display text of a cell: its value in its number format.
        internal string GetText(int r, int c)
        {
            return Formulas.DisplayText(GetValue(r, c), Effective(r, c).NumberFormat);
        }

        #endregion

        #region Insert and delete

        // The sheet's cells, lines, merged areas and name references, for an exact undo.
        internal object Snapshot()
        {
            Func<Cell, Cell> copyCell = c => new Cell { Value = c.Value, Formula = c.Formula, Fmt = c.Fmt == null ? null : c.Fmt.Clone(), Comment = c.Comment, CommentAutoSize = c.CommentAutoSize };
            Func<Line, Line> copyLine = l => new Line { Size = l.Size, Hidden = l.Hidden, Fmt = l.Fmt == null ? null : l.Fmt.Clone() };
            return Tuple.Create(CellMap.ToDictionary(kv => kv.Key, kv => copyCell(kv.Value)),
                RowLines.ToDictionary(kv => kv.Key, kv => copyLine(kv.Value)), ColLines.ToDictionary(kv => kv.Key, kv => copyLine(kv.Value)),
                new List<Area>(Merges), NameList.All.ToDictionary(n => n, n => n.Area));
        }

        internal void Restore(object snapshot)
        {
            var s = (Tuple<Dictionary<long, Cell>, Dictionary<int, Line>, Dictionary<int, Line>, List<Area>, Dictionary<Name, Area?>>)snapshot;
            CellMap = s.Item1;
            RowLines = s.Item2;
            ColLines = s.Item3;
            Merges = s.Item4;
            foreach (var kv in s.Item5)
                kv.Key.Area = kv.Value;
            Touch();
        }

        // Shifts the cells of a band: rows (down/up) within the band's columns, or columns
        // (right/left) within its rows. Names, merged areas and formula references follow.
        internal void Shift(Area a, bool rows, bool insert)
        {
            int at = rows ? a.R1 : a.C1;
            int n = rows ? a.R2 - a.R1 + 1 : a.C2 - a.C1 + 1;
            int lo = rows ? a.C1 : a.R1, hi = rows ? a.C2 : a.R2;
            int max = rows ? MaxRows : MaxCols;
            bool whole = rows ? a.C1 == 0 && a.C2 == MaxCols - 1 : a.R1 == 0 && a.R2 == MaxRows - 1;

            var cells = new Dictionary<long, Cell>();
            foreach (var kv in CellMap)
            {
                int r = Row(kv.Key), c = Col(kv.Key);
                int other = rows ? c : r, pos = rows ? r : c;
                if (other >= lo && other <= hi)
                {
                    pos = MapPos(pos, at, n, insert);
                    if (pos < 0 || pos >= max)
                        continue;
                }
                cells[rows ? Key(pos, c) : Key(r, pos)] = kv.Value;
            }
            CellMap = cells;

            if (whole)
            {
                var lines = new Dictionary<int, Line>();
                foreach (var kv in rows ? RowLines : ColLines)
                {
                    int pos = MapPos(kv.Key, at, n, insert);
                    if (pos >= 0 && pos < max)
                        lines[pos] = kv.Value;
                }
                if (rows)
                    RowLines = lines;
                else
                    ColLines = lines;
            }

            var merges = new List<Area>();
            foreach (Area m in Merges)
            {
                Area moved = m;
                if (MapArea(ref moved, rows, lo, hi, at, n, insert))
                    merges.Add(moved);
            }
            Merges = merges;

            foreach (Name name in NameList.All)
                if (name.Area.HasValue)
                {
                    Area moved = name.Area.Value;
                    name.Area = MapArea(ref moved, rows, lo, hi, at, n, insert) ? moved : (Area?)null;
                }

            foreach (Cell cell in CellMap.Values)
                if (cell.Formula != null)
                    cell.Formula = Formulas.MapReferences(cell.Formula, rows, lo, hi, at, n, insert);
            Touch();
        }

        // Cells inserted with a shift to the right take the format of the cells on their left: whole
        // columns the left column's own format and its formatted cells, else each row's left cell.
        internal void FormatLikeLeft(Area a)
        {
            int left = a.C1 - 1;
            Line line = GetLine(false, left, false);
            bool whole = a.R1 == 0 && a.R2 == MaxRows - 1;
            List<int> rows = whole
                ? CellsIn(new Area(0, left, MaxRows - 1, left)).Where(kv => kv.Value.Fmt != null).Select(kv => Row(kv.Key)).ToList()
                : Enumerable.Range(a.R1, a.R2 - a.R1 + 1).ToList();
            for (int c = a.C1; c <= a.C2; c++)
            {
                if (whole && line != null && line.Fmt != null)
                    GetLine(false, c, true).Fmt = line.Fmt.Clone();
                foreach (int r in rows)
                    GetCell(r, c, true).Fmt = Effective(r, left).Clone();
            }
            Touch();
        }

        // New position of a row or column; -1 when it is deleted.
        private static int MapPos(int pos, int at, int n, bool insert)
        {
            if (insert)
                return pos >= at ? pos + n : pos;
            if (pos < at)
                return pos;
            return pos < at + n ? -1 : pos - n;
        }

        // Moves an area lying within the band; false when it is deleted.
        internal static bool MapArea(ref Area a, bool rows, int lo, int hi, int at, int n, bool insert)
        {
            int olo = rows ? a.C1 : a.R1, ohi = rows ? a.C2 : a.R2;
            if (olo < lo || ohi > hi)
                return true;
            int s = rows ? a.R1 : a.C1, e = rows ? a.R2 : a.C2;
            int max = (rows ? MaxRows : MaxCols) - 1;
            if (insert)
            {
                if (s >= at) s += n;
                if (e >= at) e += n;
                if (s > max)
                    return false;
                e = Math.Min(e, max);
            }
            else
            {
                int last = at + n - 1;
                s = s < at ? s : (s <= last ? at : s - n);
                e = e < at ? e : (e <= last ? at - 1 : e - n);
                if (e < s)
                    return false;
            }
            if (rows)
            {
                a.R1 = s; a.R2 = e;
            }
            else
            {
                a.C1 = s; a.C2 = e;
            }
            return true;
        }

        #endregion
    }

    internal sealed class Names : INames
    {
        private readonly Worksheet m_sheet;
        internal readonly List<Name> All = new List<Name>();

        internal Names(Worksheet sheet)
        {
            m_sheet = sheet;
        }

        public IName this[string name]
        {
            get { return All.Find(n => string.Equals(n.Text, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IName Add(string name, string refersTo)
        {
            Name found = (Name)this[name];
            if (found == null)
                All.Add(found = new Name(m_sheet, name));
            found.RefersTo = refersTo;
            return found;
        }
    }

    internal sealed class Name : IName
    {
        private readonly Worksheet m_sheet;
        internal readonly string Text;
        internal Area? Area;

        internal Name(Worksheet sheet, string text)
        {
            m_sheet = sheet;
            Text = text;
        }

        public string RefersTo
        {
            get
            {
                if (!Area.HasValue)
                    return "=#REF!";
                Area a = Area.Value;
                string sheet = m_sheet.Name.All(char.IsLetterOrDigit) ? m_sheet.Name : "'" + m_sheet.Name + "'";
                return "=" + sheet + "!" + Formulas.Address(a, true, true, ReferenceStyle.A1, null);
            }
            set
            {
                Area a;
                // Only a plain cell reference is kept here. Any other formula, such as a constant,
                // leaves no area and reads back as =#REF!, whereas the library keeps the formula
                // text as it was set.
                Area = Formulas.TryParseReference(value, out a) ? a : (Area?)null;
                m_sheet.Touch();
            }
        }

        public IRange RefersToRange
        {
            get { return Area.HasValue ? new Range(m_sheet, Area.Value.R1, Area.Value.C1, Area.Value.R2, Area.Value.C2) : null; }
        }

        public void Delete()
        {
            m_sheet.NameList.All.Remove(this);
            m_sheet.Touch();
        }
    }

    // A cell comment and its box (placed one row up and one column right of the cell).
    internal sealed class CommentShape : IComment, IShape, ITextFrame, ICharacters
    {
        private readonly Worksheet m_sheet;
        private readonly int m_row, m_col;

        internal CommentShape(Worksheet sheet, int row, int col)
        {
            m_sheet = sheet;
            m_row = row;
            m_col = col;
        }

        private Cell Cell
        {
            get { return m_sheet.GetCell(m_row, m_col, true); }
        }

        public IShape Shape
        {
            get { return this; }
        }

        public ShapeType Type
        {
            get { return ShapeType.Comment; }
        }

        public ITextFrame TextFrame
        {
            get { return this; }
        }

        public IRange TopLeftCell
        {
            // The box corners are fixed offsets from the cell in this stub, so a comment box
            // cannot be moved or resized. In the library the comment shape keeps a position and
            // size of its own.
            get { return new Range(m_sheet, Math.Max(0, m_row - 1), Math.Min(m_col + 1, Worksheet.MaxCols - 1)); }
        }

        public IRange BottomRightCell
        {
            get { return new Range(m_sheet, Math.Min(m_row + 3, Worksheet.MaxRows - 1), Math.Min(m_col + 3, Worksheet.MaxCols - 1)); }
        }

        public ICharacters Characters
        {
            get { return this; }
        }

        public bool AutoSize
        {
            get { return Cell.CommentAutoSize; }
            set { Cell.CommentAutoSize = value; m_sheet.Touch(); }
        }

        public string Text
        {
            get { return Cell.Comment ?? string.Empty; }
            set { Cell.Comment = value ?? string.Empty; m_sheet.Touch(); }
        }
    }

    internal sealed class PageSetup : IPageSetup
    {
        public int FirstPageNumber { get; set; } = 1;
        public int Zoom { get; set; } = 100;
        public int FitToPagesTall { get; set; } = 1;
        public int FitToPagesWide { get; set; } = 1;
        public bool FitToPages { get; set; }
        public PageOrientation Orientation { get; set; }
        public double TopMargin { get; set; } = 54;
        public double BottomMargin { get; set; } = 54;
        public double LeftMargin { get; set; } = 50.4;
        public double RightMargin { get; set; } = 50.4;
        public double HeaderMargin { get; set; } = 21.6;
        public double FooterMargin { get; set; } = 21.6;
        public bool CenterHorizontally { get; set; }
        public bool CenterVertically { get; set; }
        public bool BlackAndWhite { get; set; }
        public bool PrintGridlines { get; set; }
        public bool PrintHeadings { get; set; }
        public string LeftHeader { get; set; } = string.Empty;
        public string CenterHeader { get; set; } = string.Empty;
        public string RightHeader { get; set; } = string.Empty;
        public string LeftFooter { get; set; } = string.Empty;
        public string CenterFooter { get; set; } = string.Empty;
        public string RightFooter { get; set; } = string.Empty;
        public string PrintArea { get; set; } = string.Empty;
        public string PrintTitleRows { get; set; } = string.Empty;
        public string PrintTitleColumns { get; set; } = string.Empty;
        public Order Order { get; set; }
    }
}
