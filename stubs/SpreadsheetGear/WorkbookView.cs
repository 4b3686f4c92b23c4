// Stand-in for the outside spreadsheet library: its WinForms grid view. An owner-drawn grid that
// shows the active worksheet (values in their number formats, fonts, fills, borders, merged
// areas, sizes, hidden lines), keeps a selection and an active cell, edits cells in place, copies
// and pastes (within the process), prints the first page and guards access with a lock.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SdColor = System.Drawing.Color;

namespace SpreadsheetGear.Windows.Forms
{
    public delegate void ShowErrorEventHandler(object sender, ShowErrorEventArgs e);

    public class ShowErrorEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class WorkbookView : Control
    {
        private const int HeaderWidth = 40, HeaderHeight = 20;

        // What Copy took: the cells' formulas or values, formats and comments.
        private sealed class Clip
        {
            public int Rows, Cols, Row, Col;
            public Cell[,] Cells;
        }

        private static Clip s_clip;
        private static Range s_cutFrom;

        private WorkbookSet m_set;
        private Workbook m_book;
        private Range m_selection;
        private int m_activeRow, m_activeCol, m_anchorRow, m_anchorCol;
        private int m_topRow, m_leftCol;
        private int m_updateCount;
        private bool m_fMouseSelecting;
        private readonly VScrollBar m_vscroll = new VScrollBar();
        private readonly HScrollBar m_hscroll = new HScrollBar();
        private readonly TextBox m_editor = new TextBox();
        private readonly Dictionary<string, Font> m_fonts = new Dictionary<string, Font>();

        public WorkbookView()
        {
            DoubleBuffered = true;
            BackColor = SdColor.White;
            AllowEditCommands = true;
            m_vscroll.Dock = DockStyle.Right;
            m_hscroll.Dock = DockStyle.Bottom;
            m_vscroll.Maximum = Worksheet.MaxRows - 1;
            m_hscroll.Maximum = Worksheet.MaxCols - 1;
            m_vscroll.Scroll += (s, e) => { m_topRow = m_vscroll.Value; Invalidate(); };
            m_hscroll.Scroll += (s, e) => { m_leftCol = m_hscroll.Value; Invalidate(); };
            m_editor.Visible = false;
            m_editor.BorderStyle = BorderStyle.FixedSingle;
            m_editor.KeyDown += Editor_KeyDown;
            m_editor.Leave += (s, e) => EndEdit(true);
            Controls.Add(m_editor);
            Controls.Add(m_vscroll);
            Controls.Add(m_hscroll);
            var set = new WorkbookSet();
            Attach(set, set.AddNew());
        }

        #region Events and settings

        public event ShowErrorEventHandler ShowError;

        // Raised when the selection (or the active cell) changes.
        public event EventHandler RangeSelectionChanged;

        // Raised when in-cell editing starts and when it ends (committed or cancelled).
        public event EventHandler CellBeginEdit;
        public event EventHandler CellEndEdit;

        public bool HollowSelection { get; set; }
        public bool AllowEditCommands { get; set; }
        public bool AllowRangeExplorer { get; set; }
        public bool AllowShapeExplorer { get; set; }
        public bool AllowWorkbookDesigner { get; set; }
        public bool AllowWorkbookExplorer { get; set; }

        // The active workbook in the stand-in's text format; setting it loads such text.
        public string WorkbookSetState
        {
            get { return string.Join("\n", m_book.Write()); }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                var set = new WorkbookSet();
                var book = new Workbook(set, "Book1");
                book.Read(value.Split('\n'));
                set.Books.Add(book);
                Attach(set, book);
            }
        }

        #endregion

        #region Workbook, selection, lock

        private void Attach(WorkbookSet set, Workbook book)
        {
            if (m_set != null)
                m_set.Changed -= Set_Changed;
            m_set = set;
            m_set.Changed += Set_Changed;
            m_book = book;
            m_selection = null;
            m_activeRow = m_activeCol = m_anchorRow = m_anchorCol = m_topRow = m_leftCol = 0;
            Invalidate();
        }

        private void Set_Changed(object sender, EventArgs e)
        {
            if (m_updateCount == 0 && IsHandleCreated)
                Invalidate();
        }

        public IWorkbookSet ActiveWorkbookSet
        {
            get { return m_set; }
        }

        public IWorkbook ActiveWorkbook
        {
            get { return m_book; }
            set
            {
                var book = (Workbook)value;
                if (book.Set != m_set)
                    m_set.Books.Add(book);
                m_book = book;
                m_selection = null;
                m_activeRow = m_activeCol = m_topRow = m_leftCol = 0;
                Invalidate();
            }
        }

        public IWorksheet ActiveWorksheet
        {
            get { return Sheet; }
        }

        /// <summary>
        /// Always the workbook's first sheet in this stub, so ActiveWorksheet, editing, painting
        /// and printing never reach any other sheet; in the library the view shows the workbook's
        /// active worksheet.
        /// </summary>
        private Worksheet Sheet
        {
            get { return m_book == null ? null : m_book.Sheets.FirstOrDefault(); }
        }

        public IRange RangeSelection
        {
            get
            {
                if (m_selection == null || m_selection.Sheet != Sheet)
                    return Sheet == null ? null : new Range(Sheet, m_activeRow, m_activeCol);
                return m_selection;
            }
            set
            {
                var range = (Range)value;
                m_selection = range;
                m_activeRow = m_anchorRow = range.Row;
                m_activeCol = m_anchorCol = range.Column;
                ScrollTo(m_activeRow, m_activeCol);
                OnRangeSelectionChanged();
            }
        }

        private Range ActiveCell
        {
            get { return Sheet == null ? null : new Range(Sheet, m_activeRow, m_activeCol); }
        }

        public void GetLock()
        {
            Monitor.Enter(m_set.Lock);
        }

        public void ReleaseLock()
        {
            if (Monitor.IsEntered(m_set.Lock))
                Monitor.Exit(m_set.Lock);
        }

        public void BeginUpdate()
        {
            m_updateCount++;
        }

        public void EndUpdate()
        {
            if (m_updateCount > 0 && --m_updateCount == 0)
                Invalidate();
        }

        private void OnRangeSelectionChanged()
        {
            Invalidate();
            if (RangeSelectionChanged != null)
                RangeSelectionChanged(this, EventArgs.Empty);
        }

        private void Select(int anchorRow, int anchorCol, int row, int col)
        {
            row = Math.Max(0, Math.Min(Worksheet.MaxRows - 1, row));
            col = Math.Max(0, Math.Min(Worksheet.MaxCols - 1, col));
            m_anchorRow = anchorRow;
            m_anchorCol = anchorCol;
            m_selection = new Range(Sheet, Math.Min(anchorRow, row), Math.Min(anchorCol, col), Math.Max(anchorRow, row), Math.Max(anchorCol, col));
            if (anchorRow == row && anchorCol == col)
            {
                m_activeRow = row;
                m_activeCol = col;
            }
            ScrollTo(row, col);
            OnRangeSelectionChanged();
        }

        // The selection's corner opposite the anchor, from where Shift+arrow or a drag extends it.
        private void FarCorner(out int row, out int col)
        {
            Range sel = (Range)RangeSelection;
            row = m_anchorRow == sel.Row ? sel.A.R2 : sel.Row;
            col = m_anchorCol == sel.Column ? sel.A.C2 : sel.Column;
        }

        private void ScrollTo(int row, int col)
        {
            if (row < m_topRow || row > m_topRow + 40)
                m_topRow = Math.Max(0, row - 2);
            if (col < m_leftCol || col > m_leftCol + 15)
                m_leftCol = Math.Max(0, col - 1);
            m_vscroll.Value = Math.Min(m_topRow, m_vscroll.Maximum);
            m_hscroll.Value = Math.Min(m_leftCol, m_hscroll.Maximum);
        }

        #endregion

        #region Copy and paste

        // Copies the selection (within this process).
        public void Copy()
        {
            Range sel = (Range)RangeSelection;
            Worksheet ws = sel.Sheet;
            var clip = new Clip { Rows = sel.RowCount, Cols = sel.ColumnCount, Row = sel.Row, Col = sel.Column };
            clip.Cells = new Cell[clip.Rows, clip.Cols];
            for (int r = 0; r < clip.Rows; r++)
                for (int c = 0; c < clip.Cols; c++)
                {
                    Cell cell = ws.GetCell(sel.Row + r, sel.Column + c, false);
                    clip.Cells[r, c] = new Cell
                    {
                        Value = cell == null ? null : cell.Value,
                        Formula = cell == null ? null : cell.Formula,
                        Comment = cell == null ? null : cell.Comment,
                        Fmt = ws.Effective(sel.Row + r, sel.Column + c).Clone()
                    };
                }
            s_clip = clip;
            s_cutFrom = null;
        }

        // Copies the selection; the next Paste moves the cells (clearing the source).
        public void Cut()
        {
            Copy();
            s_cutFrom = (Range)RangeSelection;
        }

        // Pastes the copied block at the selection, through the command manager; a selection that
        // holds the block several times over gets it repeated.
        public void Paste()
        {
            if (s_clip == null)
                return;
            Run(new PasteCommand(s_clip, (Range)RangeSelection, s_cutFrom));
            if (s_cutFrom != null)
            {
                s_cutFrom = null;
                s_clip = null;
            }
        }

        // A paste, or after Cut a move ("Cut"): a moved cell keeps its references, a copied one
        // has them shifted. Undo puts back the sheets as they were.
        private sealed class PasteCommand : Command
        {
            private readonly Clip m_clip;
            private readonly Range m_target, m_cutFrom;
            private object m_before, m_beforeSource;

            public PasteCommand(Clip clip, Range target, Range cutFrom)
                : base(target.Sheet.Book)
            {
                m_clip = clip;
                m_target = target;
                m_cutFrom = cutFrom;
            }

            public override string DisplayText
            {
                get { return m_cutFrom != null ? "Cut" : "Paste"; }
            }

            protected internal override bool Execute()
            {
                Clip clip = m_clip;
                Range sel = m_target;
                Worksheet ws = sel.Sheet;
                m_before = ws.Snapshot();
                if (m_cutFrom != null)
                {
                    m_beforeSource = m_cutFrom.Sheet == ws ? null : m_cutFrom.Sheet.Snapshot();
                    foreach (var kv in m_cutFrom.Sheet.CellsIn(m_cutFrom.A).ToList())
                        m_cutFrom.Sheet.CellMap.Remove(kv.Key);
                    m_cutFrom.Sheet.Touch();
                }
                int rows = sel.RowCount % clip.Rows == 0 ? sel.RowCount : clip.Rows;
                int cols = sel.ColumnCount % clip.Cols == 0 ? sel.ColumnCount : clip.Cols;
                for (int r = 0; r < rows && sel.Row + r < Worksheet.MaxRows; r++)
                    for (int c = 0; c < cols && sel.Column + c < Worksheet.MaxCols; c++)
                    {
                        Cell from = clip.Cells[r % clip.Rows, c % clip.Cols];
                        Cell to = ws.GetCell(sel.Row + r, sel.Column + c, true);
                        to.Value = from.Value;
                        to.Formula = from.Formula == null || m_cutFrom != null ? from.Formula
                            : Formulas.OffsetReferences(from.Formula, sel.Row + r - (clip.Row + r % clip.Rows), sel.Column + c - (clip.Col + c % clip.Cols));
                        to.Comment = from.Comment;
                        to.Fmt = from.Fmt.Clone();
                    }
                ws.Touch();
                return true;
            }

            protected internal override bool Undo()
            {
                m_target.Sheet.Restore(m_before);
                if (m_beforeSource != null)
                    m_cutFrom.Sheet.Restore(m_beforeSource);
                return true;
            }
        }

        #endregion

        #region Printing

        // Prints the used range of the active sheet, as far as it fits on one page.
        public void Print(bool showPrintDialog)
        {
            using (var doc = new PrintDocument())
            {
                doc.PrintPage += (s, e) =>
                {
                    Range used = (Range)Sheet.UsedRange;
                    DrawCells(e.Graphics, e.MarginBounds, used.Row, used.Column, false, false);
                    e.HasMorePages = false;
                };
                if (showPrintDialog)
                {
                    using (var dlg = new PrintDialog { Document = doc })
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                            return;
                }
                doc.Print();
            }
        }

        #endregion

        #region Editing

        public void CancelEdit()
        {
            EndEdit(false);
        }

        private void BeginEdit(string text)
        {
            if (!AllowEditCommands || Sheet == null || m_editor.Visible)
                return;
            if (Sheet.ProtectContents)
            {
                RaiseError("The cell is protected.");
                return;
            }
            Rectangle rc = CellBounds(m_activeRow, m_activeCol);
            m_editor.Bounds = new Rectangle(rc.X, rc.Y, Math.Max(rc.Width, 60), Math.Max(rc.Height, m_editor.PreferredHeight));
            m_editor.Text = text ?? ActiveCell.Formula;
            m_editor.Visible = true;
            m_editor.Focus();
            m_editor.SelectionStart = m_editor.Text.Length;
            if (CellBeginEdit != null)
                CellBeginEdit(this, EventArgs.Empty);
        }

        private void EndEdit(bool commit)
        {
            if (!m_editor.Visible)
                return;
            m_editor.Visible = false;
            if (commit)
                Run(new EntryCommand(ActiveCell, m_editor.Text, "Entry '" + m_editor.Text + "'"));
            Focus();
            if (CellEndEdit != null)
                CellEndEdit(this, EventArgs.Empty);
        }

        // A typed entry, a clear or a paste, through the command manager when the set has one.
        private void Run(Command cmd)
        {
            try
            {
                if (m_set.CommandManager != null)
                    m_set.CommandManager.Execute(cmd);
                else
                    cmd.Execute();
            }
            catch (Exception ex)
            {
                RaiseError(ex.Message);
            }
        }

        private void RaiseError(string message)
        {
            var e = new ShowErrorEventArgs();
            if (ShowError != null)
                ShowError(this, e);
            if (!e.Handled)
                MessageBox.Show(this, message);
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                EndEdit(true);
                Select(m_activeRow + (e.KeyCode == Keys.Enter ? 1 : 0), m_activeCol + (e.KeyCode == Keys.Tab ? 1 : 0),
                    m_activeRow + (e.KeyCode == Keys.Enter ? 1 : 0), m_activeCol + (e.KeyCode == Keys.Tab ? 1 : 0));
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                EndEdit(false);
                e.SuppressKeyPress = true;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Tab: case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Sheet == null)
                return;
            int dr = 0, dc = 0;
            switch (e.KeyCode)
            {
                case Keys.Up: dr = -1; break;
                case Keys.Down: case Keys.Enter: dr = 1; break;
                case Keys.Left: dc = -1; break;
                case Keys.Right: case Keys.Tab: dc = 1; break;
                case Keys.F2: BeginEdit(null); return;
                case Keys.Delete:
                    if (AllowEditCommands && !Sheet.ProtectContents)
                        Run(new EntryCommand((Range)RangeSelection, string.Empty, "Clear"));
                    return;
                case Keys.C: if (e.Control) Copy(); return;
                case Keys.V: if (e.Control && AllowEditCommands) Paste(); return;
                case Keys.Z: if (e.Control && m_set.CommandManager != null) m_set.CommandManager.Undo(); return;
                case Keys.Y: if (e.Control && m_set.CommandManager != null) m_set.CommandManager.Redo(); return;
                default: return;
            }
            if (e.Shift && e.KeyCode != Keys.Enter && e.KeyCode != Keys.Tab)
            {
                int row, col;
                FarCorner(out row, out col);
                Select(m_anchorRow, m_anchorCol, row + dr, col + dc);
            }
            else
                Select(m_activeRow + dr, m_activeCol + dc, m_activeRow + dr, m_activeCol + dc);
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!char.IsControl(e.KeyChar))
            {
                BeginEdit(e.KeyChar.ToString());
                e.Handled = true;
            }
        }

        #endregion

        #region Mouse

        private bool Headings
        {
            get { return Sheet != null && Sheet.DisplayHeadings; }
        }

        // Cell under a point; -1 for the row or column heading.
        private void HitTest(Point p, out int row, out int col)
        {
            int x = Headings ? HeaderWidth : 0, y = Headings ? HeaderHeight : 0;
            row = p.Y < y ? -1 : m_topRow;
            col = p.X < x ? -1 : m_leftCol;
            if (row >= 0)
                for (y += RowPx(row); y <= p.Y && row < Worksheet.MaxRows - 1; y += RowPx(row))
                    row++;
            if (col >= 0)
                for (x += ColPx(col); x <= p.X && col < Worksheet.MaxCols - 1; x += ColPx(col))
                    col++;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (Sheet == null || e.Button != MouseButtons.Left)
                return;
            EndEdit(true);
            int row, col;
            HitTest(e.Location, out row, out col);
            if (row < 0 && col < 0)
                return;
            if (row < 0)
            {
                m_activeRow = 0;
                m_activeCol = col;
                Select(0, col, Worksheet.MaxRows - 1, col);
            }
            else if (col < 0)
            {
                m_activeRow = row;
                m_activeCol = 0;
                Select(row, 0, row, Worksheet.MaxCols - 1);
            }
            else if ((ModifierKeys & Keys.Shift) != 0)
                Select(m_anchorRow, m_anchorCol, row, col);
            else
            {
                Select(row, col, row, col);
                m_fMouseSelecting = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_fMouseSelecting || e.Button != MouseButtons.Left)
                return;
            int row, col, farRow, farCol;
            HitTest(e.Location, out row, out col);
            FarCorner(out farRow, out farCol);
            // A move within the cell the selection already reaches changes nothing, nor repaints.
            if (row >= 0 && col >= 0 && (row != farRow || col != farCol))
                Select(m_anchorRow, m_anchorCol, row, col);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_fMouseSelecting = false;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            BeginEdit(null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            m_topRow = Math.Max(0, Math.Min(Worksheet.MaxRows - 1, m_topRow - Math.Sign(e.Delta) * 3));
            m_vscroll.Value = m_topRow;
            Invalidate();
        }

        #endregion

        #region Painting

        private int ColPx(int c)
        {
            return Sheet.LineHidden(false, c) ? 0 : (int)Math.Round(Sheet.LineSize(false, c) * 7 + 5);
        }

        private int RowPx(int r)
        {
            return Sheet.LineHidden(true, r) ? 0 : (int)Math.Round(Sheet.LineSize(true, r) * 96 / 72);
        }

        private Rectangle CellBounds(int row, int col)
        {
            int x = Headings ? HeaderWidth : 0, y = Headings ? HeaderHeight : 0;
            for (int c = m_leftCol; c < col; c++)
                x += ColPx(c);
            for (int r = m_topRow; r < row; r++)
                y += RowPx(r);
            return new Rectangle(x, y, ColPx(col), RowPx(row));
        }

        private Font GetFont(Fmt f)
        {
            FontStyle style = (f.Bold ? FontStyle.Bold : 0) | (f.Italic ? FontStyle.Italic : 0)
                | (f.Underline != UnderlineStyle.None ? FontStyle.Underline : 0) | (f.Strike ? FontStyle.Strikeout : 0);
            string key = f.FontName + "|" + f.FontSize + "|" + style;
            Font font;
            if (!m_fonts.TryGetValue(key, out font))
                m_fonts[key] = font = new Font(f.FontName, (float)Math.Max(1, f.FontSize), style, GraphicsUnit.Point);
            return font;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Sheet == null)
                return;
            var area = new Rectangle(0, 0, ClientSize.Width - m_vscroll.Width, ClientSize.Height - m_hscroll.Height);
            e.Graphics.SetClip(area);
            DrawCells(e.Graphics, area, m_topRow, m_leftCol, Headings, true);
        }

        // Draws the cells from (top, left) into a rectangle, with headings and selection if asked.
        private void DrawCells(Graphics g, Rectangle area, int top, int left, bool headings, bool selection)
        {
            Worksheet ws = Sheet;
            int x0 = area.X + (headings ? HeaderWidth : 0), y0 = area.Y + (headings ? HeaderHeight : 0);
            // The columns' left and the rows' top edges, each list closed by the last one's far edge;
            // where no column (row) fits, the last one is the one before the first.
            var xs = new List<int>();
            var ys = new List<int>();
            int lastCol = left - 1, lastRow = top - 1, x = x0, y = y0;
            for (int c = left; x < area.Right && c < Worksheet.MaxCols; x += ColPx(c), c++)
            {
                xs.Add(x);
                lastCol = c;
            }
            xs.Add(x);
            for (int r = top; y < area.Bottom && r < Worksheet.MaxRows; y += RowPx(r), r++)
            {
                ys.Add(y);
                lastRow = r;
            }
            ys.Add(y);
            var cellRect = new Func<int, int, Rectangle>((r, c) => Rectangle.FromLTRB(xs[c - left], ys[r - top], xs[c - left + 1], ys[r - top + 1]));
            using (var grid = new Pen(SdColor.FromArgb(218, 220, 221)))
            {
                for (int r = top; r <= lastRow; r++)
                    for (int c = left; c <= lastCol; c++)
                    {
                        Rectangle rc = cellRect(r, c);
                        SdColor fill = ws.Effective(r, c).Interior;
                        if (fill.A != 0)
                            using (var b = new SolidBrush(fill))
                                g.FillRectangle(b, rc);
                        else
                            g.DrawRectangle(grid, rc.X, rc.Y, rc.Width, rc.Height);
                    }
            }
            var covered = new HashSet<long>();
            var shown = new Area(top, left, lastRow, lastCol);
            foreach (Area m in ws.Merges.Where(m => m.Overlaps(shown)))
            {
                for (int r = Math.Max(m.R1, top); r <= Math.Min(m.R2, lastRow); r++)
                    for (int c = Math.Max(m.C1, left); c <= Math.Min(m.C2, lastCol); c++)
                        covered.Add(Worksheet.Key(r, c));
                if (m.R1 >= top && m.C1 >= left)
                {
                    Rectangle first = cellRect(m.R1, m.C1), last = cellRect(Math.Min(m.R2, lastRow), Math.Min(m.C2, lastCol));
                    var rc = Rectangle.FromLTRB(first.Left, first.Top, last.Right, last.Bottom);
                    using (var b = new SolidBrush(BackOf(ws.Effective(m.R1, m.C1))))
                        g.FillRectangle(b, rc);
                    DrawText(g, ws, m.R1, m.C1, rc);
                }
            }
            for (int r = top; r <= lastRow; r++)
                for (int c = left; c <= lastCol; c++)
                    if (!covered.Contains(Worksheet.Key(r, c)))
                        DrawText(g, ws, r, c, cellRect(r, c));
            for (int r = top; r <= lastRow; r++)
                for (int c = left; c <= lastCol; c++)
                    DrawBorders(g, ws, r, c, cellRect(r, c), shown);
            if (headings)
                DrawHeadings(g, area, top, left, lastRow, lastCol, xs, ys);
            if (!selection)
                return;
            Range sel = (Range)RangeSelection;
            if (lastRow < top || lastCol < left || sel.A.R2 < top || sel.A.C2 < left || sel.Row > lastRow || sel.Column > lastCol)
                return;
            Rectangle a = cellRect(Math.Max(sel.Row, top), Math.Max(sel.Column, left));
            Rectangle b2 = cellRect(Math.Min(sel.A.R2, lastRow), Math.Min(sel.A.C2, lastCol));
            var selRect = Rectangle.FromLTRB(a.Left, a.Top, b2.Right, b2.Bottom);
            if (!HollowSelection)
                using (var tint = new SolidBrush(SdColor.FromArgb(40, 0, 90, 200)))
                    g.FillRectangle(tint, selRect);
            using (var pen = new Pen(SdColor.FromArgb(0, 90, 200), 2))
                g.DrawRectangle(pen, selRect);
        }

        private static SdColor BackOf(Fmt f)
        {
            SdColor fill = f.Interior;
            return fill.A == 0 ? SdColor.White : fill;
        }

        private void DrawText(Graphics g, Worksheet ws, int r, int c, Rectangle rc)
        {
            Fmt f = ws.Effective(r, c);
            object value = ws.GetValue(r, c);
            string text = Formulas.DisplayText(value, f.NumberFormat);
            if (text.Length == 0 || rc.Width <= 0 || rc.Height <= 0)
                return;
            using (var sf = new StringFormat())
            using (var brush = new SolidBrush(f.FontColor))
            {
                HAlign h = f.HAlign;
                sf.Alignment = h == HAlign.Center ? StringAlignment.Center
                    : h == HAlign.Right || (h == HAlign.General && value is double) ? StringAlignment.Far
                    : h == HAlign.General && value is bool ? StringAlignment.Center : StringAlignment.Near;
                sf.LineAlignment = f.VAlign == VAlign.Top ? StringAlignment.Near : f.VAlign == VAlign.Center ? StringAlignment.Center : StringAlignment.Far;
                if (!f.Wrap)
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                sf.Trimming = StringTrimming.None;
                var box = new RectangleF(rc.X + 2, rc.Y + 1, rc.Width - 4, rc.Height - 2);
                g.DrawString(text, GetFont(f), brush, box, sf);
            }
        }

        // A cell's edge is its own, or else the facing edge of a neighbour outside the drawn
        // cells (one inside draws its edge itself).
        private static void DrawBorders(Graphics g, Worksheet ws, int r, int c, Rectangle rc, Area shown)
        {
            Fmt f = ws.Effective(r, c);
            for (int side = 0; side < 4; side++)
            {
                Edge e = f.Side(side);
                if (e.Style == LineStyle.None)
                {
                    int nr = side == 1 ? r - 1 : side == 3 ? r + 1 : r, nc = side == 0 ? c - 1 : side == 2 ? c + 1 : c;
                    if (nr < 0 || nc < 0 || nr >= Worksheet.MaxRows || nc >= Worksheet.MaxCols || shown.Contains(nr, nc))
                        continue;
                    e = ws.Effective(nr, nc).Side((side + 2) % 4);
                    if (e.Style == LineStyle.None)
                        continue;
                }
                float width = e.Weight == BorderWeight.Thick ? 3 : e.Weight == BorderWeight.Medium ? 2 : 1;
                SdColor color = e.Color;
                using (var pen = new Pen(color.A == 0 ? SdColor.Black : color, e.Style == LineStyle.Double ? 1 : width))
                {
                    Point p1 = side == 2 ? new Point(rc.Right, rc.Top) : side == 3 ? new Point(rc.Left, rc.Bottom) : rc.Location;
                    Point p2 = side == 0 ? new Point(rc.Left, rc.Bottom) : side == 1 ? new Point(rc.Right, rc.Top) : new Point(rc.Right, rc.Bottom);
                    g.DrawLine(pen, p1, p2);
                    if (e.Style == LineStyle.Double)
                    {
                        int dx = side == 0 ? 2 : side == 2 ? -2 : 0, dy = side == 1 ? 2 : side == 3 ? -2 : 0;
                        g.DrawLine(pen, p1.X + dx, p1.Y + dy, p2.X + dx, p2.Y + dy);
                    }
                }
            }
        }

        private void DrawHeadings(Graphics g, Rectangle area, int top, int left, int lastRow, int lastCol, List<int> xs, List<int> ys)
        {
            using (var back = new SolidBrush(SdColor.FromArgb(240, 240, 240)))
            using (var pen = new Pen(SdColor.Silver))
            using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.FillRectangle(back, area.X, area.Y, area.Width, HeaderHeight);
                g.FillRectangle(back, area.X, area.Y, HeaderWidth, area.Height);
                for (int c = left; c <= lastCol; c++)
                {
                    var rc = Rectangle.FromLTRB(xs[c - left], area.Y, xs[c - left + 1], area.Y + HeaderHeight);
                    g.DrawRectangle(pen, rc);
                    if (rc.Width > 0)
                        g.DrawString(Formulas.ColumnName(c), Font, Brushes.Black, rc, sf);
                }
                for (int r = top; r <= lastRow; r++)
                {
                    var rc = Rectangle.FromLTRB(area.X, ys[r - top], area.X + HeaderWidth, ys[r - top + 1]);
                    g.DrawRectangle(pen, rc);
                    if (rc.Height > 0)
                        g.DrawString((r + 1).ToString(), Font, Brushes.Black, rc, sf);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Font font in m_fonts.Values)
                    font.Dispose();
                m_fonts.Clear();
                if (m_set != null)
                    m_set.Changed -= Set_Changed;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
