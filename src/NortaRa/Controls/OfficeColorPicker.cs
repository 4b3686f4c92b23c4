using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NortaRa.Controls
{
    /// <summary>
    /// Colour picker: a swatch button that drops down a palette (IExcelColors) with an automatic
    /// entry on top and, for a palette that names one, a "more colours" entry below.
    /// </summary>
    public class OfficeColorPicker : UserControl
    {
        public OfficeColorPicker()
        {
            // Default size 40 x 22 pixels.
            this.Size = new Size(40, 22);
            // ResizeRedraw is needed because the swatch and arrow are placed relative to the
            // current size.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        // Its own size, also inside a tool strip.
        public override Size GetPreferredSize(Size _proposedSize)
        {
            return Size;
        }

        public event EventHandler SelectedColorChanged;

        public Color Color
        {
            get { return m_clr; }
            // Repaints only; SelectedColorChanged is raised by SelectColor, not by this setter.
            set { m_clr = value; Invalidate(); }
        }

        /// <summary>
        /// The colour the automatic entry stands for.
        /// </summary>
        public Color ColorAutomatic
        {
            get { return m_clrAutomatic; }
            set { m_clrAutomatic = value; }
        }

        /// <summary>
        /// The "Colors." key whose text the automatic entry shows.
        /// </summary>
        [DefaultValue("Automatic")]
        public string TextColorAutomaticKey
        {
            get { return m_strTextColorAutomaticKey; }
            set { m_strTextColorAutomaticKey = value; }
        }

        /// <summary>
        /// Rows the palette is laid out in; 0 keeps the palette's own rows of 7 (or 10) colours.
        /// </summary>
        [DefaultValue(0)]
        public int RowCount
        {
            get { return m_nRowCount; }
            set { m_nRowCount = value; }
        }

        /// <summary>
        /// The palette; Excel2003Colors unless set.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExcelColors Colors
        {
            get { return m_colors; }
            set { m_colors = value; }
        }

        protected override void OnPaint(PaintEventArgs _e)
        {
            Graphics g = _e.Graphics;
            Rectangle rc = ClientRectangle;
            g.Clear(m_fHover ? NortaRaColors.ButtonHoverLight : BackColor);
            // 3 pixels are left at the top and left, and 13 at the right for the arrow; at 40 x 22
            // the swatch is 24 x 15 at (3, 3). Math.Max keeps it at least 1 pixel on very small
            // sizes.
            Rectangle rcSwatch = new Rectangle(3, 3, Math.Max(1, rc.Width - 16), Math.Max(1, rc.Height - 7));
            // Transparent is shown as white.
            using (Brush br = new SolidBrush(m_clr == Color.Transparent ? Color.White : m_clr))
                g.FillRectangle(br, rcSwatch);
            using (Pen pen = new Pen(NortaRaColors.ButtonBorder))
            {
                g.DrawRectangle(pen, rcSwatch);
                // One pixel less because DrawRectangle covers width + 1 pixels.
                g.DrawRectangle(pen, 0, 0, rc.Width - 1, rc.Height - 1);
            }
            // The drop-down arrow.
            int x = rc.Width - 10, y = rc.Height / 2 - 1;
            // At 40 x 22 the triangle spans (30, 10) to (36, 10) with its tip at (33, 13).
            g.FillPolygon(Brushes.Black, new Point[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
            if (Focused)
                ControlPaint.DrawFocusRectangle(g, new Rectangle(1, 1, rc.Width - 2, rc.Height - 2), NortaRaColors.FocusDashedBorder, BackColor);
        }

        protected override void OnMouseEnter(EventArgs _e) { m_fHover = true; Invalidate(); base.OnMouseEnter(_e); }
        protected override void OnMouseLeave(EventArgs _e) { m_fHover = false; Invalidate(); base.OnMouseLeave(_e); }

        protected override void OnClick(EventArgs _e)
        {
            base.OnClick(_e);
            ShowPalette();
        }

        protected override void OnKeyDown(KeyEventArgs _e)
        {
            base.OnKeyDown(_e);
            // Space, Down and Enter open the palette as a click does.
            if (_e.KeyCode == Keys.Space || _e.KeyCode == Keys.Down || _e.KeyCode == Keys.Enter)
                ShowPalette();
        }

        /// <summary>
        /// Sets the colour the user picked and raises SelectedColorChanged.
        /// </summary>
        public void SelectColor(Color _clr)
        {
            this.Color = _clr;
            // Raised even when the colour has not changed.
            if (SelectedColorChanged != null)
                SelectedColorChanged(this, EventArgs.Empty);
        }

        protected void ShowPalette()
        {
            // The automatic key sits in the palette's (static) name list, so it is set each time.
            m_colors.SetTextColorAutomaticKey(m_strTextColorAutomaticKey);
            // A new drop-down and panel are built on every opening.
            ToolStripDropDown dropdown = new ToolStripDropDown();
            dropdown.Padding = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost(new PalettePanel(this, dropdown));
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            dropdown.Items.Add(host);
            // Opens under the control's bottom-left corner.
            dropdown.Show(this, new Point(0, Height));
        }

        /// <summary>
        /// The drop-down: automatic entry, colour grid, optional "more colours" entry.
        /// </summary>
        class PalettePanel : Control
        {
            const int c_nCell = 18;
            const int c_nTextRow = 22;
            OfficeColorPicker m_picker;
            ToolStripDropDown m_dropdown;
            ToolTip m_tip = new ToolTip();
            int m_nColumns;
            int m_nRows;
            bool m_fMoreColors;
            /// <summary>
            /// -3 means nothing is hot.
            /// </summary>
            int m_iHot = -3;

            public PalettePanel(OfficeColorPicker _picker, ToolStripDropDown _dropdown)
            {
                m_picker = _picker;
                m_dropdown = _dropdown;
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                int nCount = m_picker.m_colors.ColorCount;
                // With RowCount set, columns = ceil(count / RowCount), for example 40 colours in 4
                // rows gives 10; otherwise 10 when the count is a multiple of 10, else 7.
                m_nColumns = m_picker.m_nRowCount > 0 ? (nCount + m_picker.m_nRowCount - 1) / m_picker.m_nRowCount : (nCount % 10 == 0 ? 10 : 7);
                // Rows are worked out again from the columns, so 40 colours with RowCount 6 give 7
                // columns and 6 rows.
                m_nRows = (nCount + m_nColumns - 1) / m_nColumns;
                // Only an Excel2007Colors palette gets the "more colours" entry.
                m_fMoreColors = m_picker.m_colors is Excel2007Colors;
                // Grid plus one text row, or two with "more colours", plus margins; 10 x 4 cells
                // give 184 x 100, or 184 x 122.
                Size = new Size(m_nColumns * c_nCell + 4, m_nRows * c_nCell + c_nTextRow * (m_fMoreColors ? 2 : 1) + 6);
                BackColor = NortaRaColors.ColorPickerBackgroundDocked;
            }

            // -1 automatic, -2 more colours, else the colour index; -3 nothing.
            int HitTest(Point _pt)
            {
                // The whole top text row is the automatic entry.
                if (_pt.Y < c_nTextRow)
                    return -1;
                // The grid starts 2 pixels in; integer division truncates toward zero, so X of 0
                // or 1 still maps to column 0.
                int iRow = (_pt.Y - c_nTextRow - 2) / c_nCell, iClm = (_pt.X - 2) / c_nCell;
                if (_pt.Y >= c_nTextRow + 2 && iRow < m_nRows && iClm >= 0 && iClm < m_nColumns)
                {
                    int i = iRow * m_nColumns + iClm;
                    // Empty cells after the last colour in the final row count as nothing.
                    return i < m_picker.m_colors.ColorCount ? i : -3;
                }
                // Below the grid and its 4-pixel gap is the "more colours" entry, when there is
                // one.
                return m_fMoreColors && _pt.Y > c_nTextRow + m_nRows * c_nCell + 4 ? -2 : -3;
            }

            string AutomaticText
            {
                // Names are indexed with the colours first, then the "more colours" text at
                // ColorCount when present, then the automatic text; with 40 colours and "more
                // colours" that is index 41.
                get { return m_picker.m_colors.GetColorName(m_picker.m_colors.ColorCount + (m_fMoreColors ? 1 : 0)); }
            }

            protected override void OnPaint(PaintEventArgs _e)
            {
                Graphics g = _e.Graphics;
                g.Clear(BackColor);
                Rectangle rcAuto = new Rectangle(2, 2, Width - 5, c_nTextRow - 4);
                DrawTextEntry(g, rcAuto, AutomaticText, m_iHot == -1, m_picker.m_clrAutomatic);
                Color[] aclr = m_picker.m_colors.SelectableColors;
                for (int i = 0; i < aclr.Length; i++)
                {
                    // Cell i sits at column i % columns and row i / columns, as a 14-pixel square
                    // inset 2 pixels in an 18-pixel cell; HitTest assumes SelectableColors has
                    // ColorCount entries.
                    Rectangle rc = new Rectangle(2 + (i % m_nColumns) * c_nCell + 2, c_nTextRow + 2 + (i / m_nColumns) * c_nCell + 2, c_nCell - 4, c_nCell - 4);
                    using (Brush br = new SolidBrush(aclr[i]))
                        g.FillRectangle(br, rc);
                    // A cell is marked selected only while the current colour is fully opaque.
                    bool fSelected = NortaRaColors.ColorEquals(aclr[i], m_picker.m_clr) && m_picker.m_clr.A == 255;
                    using (Pen pen = new Pen(m_iHot == i ? NortaRaColors.SelectedAndHover : (fSelected ? NortaRaColors.SelectedBorder : NortaRaColors.ButtonBorder)))
                        g.DrawRectangle(pen, Rectangle.Inflate(rc, 1, 1));
                }
                if (m_fMoreColors)
                {
                    Rectangle rcMore = new Rectangle(2, c_nTextRow + m_nRows * c_nCell + 6, Width - 5, c_nTextRow - 4);
                    DrawTextEntry(g, rcMore, m_picker.m_colors.GetColorName(m_picker.m_colors.ColorCount), m_iHot == -2, Color.Empty);
                }
            }

            void DrawTextEntry(Graphics _g, Rectangle _rc, string _strText, bool _fHot, Color _clrSwatch)
            {
                if (_fHot)
                    using (Brush br = new SolidBrush(NortaRaColors.ButtonHoverLight))
                        _g.FillRectangle(br, _rc);
                using (Pen pen = new Pen(_fHot ? NortaRaColors.ButtonHoverDark : NortaRaColors.SeparatorBoxBorder))
                    _g.DrawRectangle(pen, _rc);
                int nText = 4;
                // Color.Empty means no swatch, as for the "more colours" entry; the text then
                // starts 4 pixels in.
                if (_clrSwatch != Color.Empty)
                {
                    using (Brush br = new SolidBrush(_clrSwatch))
                        _g.FillRectangle(br, _rc.X + 3, _rc.Y + 3, _rc.Height - 6, _rc.Height - 6);
                    nText = _rc.Height + 2;
                }
                TextRenderer.DrawText(_g, _strText, Font, new Rectangle(_rc.X + nText, _rc.Y, _rc.Width - nText, _rc.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }

            protected override void OnMouseMove(MouseEventArgs _e)
            {
                int iHot = HitTest(_e.Location);
                if (iHot != m_iHot)
                {
                    m_iHot = iHot;
                    // Tooltip names only the colour cells; the text entries get none.
                    m_tip.SetToolTip(this, iHot >= 0 ? m_picker.m_colors.GetColorName(iHot) : null);
                    Invalidate();
                }
                base.OnMouseMove(_e);
            }

            protected override void OnMouseUp(MouseEventArgs _e)
            {
                base.OnMouseUp(_e);
                int iHit = HitTest(_e.Location);
                // Clicks outside any entry keep the drop-down open.
                if (iHit == -3)
                    return;
                // Closed before the colour dialog opens, so the two are never shown together.
                m_dropdown.Close();
                if (iHit == -1)
                {
                    m_picker.SelectColor(m_picker.m_clrAutomatic);
                }
                else if (iHit == -2)
                {
                    using (ColorDialog dlg = new ColorDialog())
                    {
                        // Starts from the current colour; Cancel leaves it unchanged.
                        dlg.Color = m_picker.m_clr;
                        dlg.FullOpen = true;
                        if (dlg.ShowDialog(m_picker) == DialogResult.OK)
                            m_picker.SelectColor(dlg.Color);
                    }
                }
                else
                {
                    m_picker.SelectColor(m_picker.m_colors.SelectableColors[iHit]);
                }
            }

            protected override void Dispose(bool _fDisposing)
            {
                // The tooltip belongs to this panel and is released with it.
                if (_fDisposing)
                    m_tip.Dispose();
                base.Dispose(_fDisposing);
            }
        }

        private Color m_clr = Color.Black;
        private Color m_clrAutomatic = SystemColors.WindowText;
        private string m_strTextColorAutomaticKey = "Automatic";
        private int m_nRowCount;
        /// <summary>
        /// Excel2003Colors has no "more colours" entry.
        /// </summary>
        private IExcelColors m_colors = new Excel2003Colors();
        private bool m_fHover;
    }
}
