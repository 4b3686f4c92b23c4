/*
 * Paints a preview of a cell's border settings, read from an IZCommandFormatData supplied through
 * Init. Each paint fills the background and draws fixed gray guide ticks at the corners and edge
 * midpoints. Outside design mode it then draws the four outer borders and the two optional middle
 * lines from the data's flags, styles and colors. Every position is computed from the current
 * Size, so the preview scales with the control.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NortaRa.Controls
{
    public partial class BorderPreviewControl : UserControl
    {
        /// <summary>
        /// Kept as a reference and read on every repaint, so changes the caller makes to this
        /// object appear after the next Refresh or Invalidate.
        /// </summary>
        private IZCommandFormatData m_data;

        public BorderPreviewControl()
        {
            InitializeComponent();
            // Double buffering with all painting done in WM_PAINT avoids flicker from the separate
            // background fill. ResizeRedraw is needed because every coordinate in OnPaint depends
            // on Size, so a partial repaint after a resize would leave lines at stale positions.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        public void Init(IZCommandFormatData _data)
        {
            // Only stores the reference and requests no repaint, so a caller that calls Init after
            // the control is shown should refresh it as well.
            m_data = _data;
        }

        protected override void OnPaintBackground(PaintEventArgs _e)
        {
            using (Brush br = new SolidBrush(NortaRaColors.ColorPickerBackgroundDocked))
            {
                // Only the clip rectangle needs filling because OnPaint draws all of its lines
                // over it afterwards.
                _e.Graphics.FillRectangle(br, _e.ClipRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs _e)
        {
            Graphics g = _e.Graphics;
            // Integer division: a 201-pixel-wide control gives nXCenter 100. The middle guide
            // ticks and the middle border lines are centered on these values.
            int nXCenter = Size.Width / 2;
            int nYCenter = Size.Height / 2;

            // Each corner gets an L of two 5-pixel strokes meeting 14 pixels in from the side and
            // 17 from the top or bottom. For example, the top-left runs from (9,17) to (14,17) and
            // then up to (14,9), just outside the ends of the border lines, which start at 17 and
            // 21.
            Pen borderRemovePen = new Pen(Color.FromArgb(192, 192, 192));
            g.DrawLine(borderRemovePen, 9, 17, 14, 17);
            g.DrawLine(borderRemovePen, 14, 17, 14, 9);
            g.DrawLine(borderRemovePen, 9, this.Size.Height - 17, 14, this.Size.Height - 17);
            g.DrawLine(borderRemovePen, 14, this.Size.Height - 17, 14, this.Size.Height - 9);
            g.DrawLine(borderRemovePen, this.Size.Width - 9, 17, this.Size.Width - 14, 17);
            g.DrawLine(borderRemovePen, this.Size.Width - 14, 17, this.Size.Width - 14, 9);
            g.DrawLine(borderRemovePen, this.Size.Width - 9, this.Size.Height - 17, this.Size.Width - 14, this.Size.Height - 17);
            g.DrawLine(borderRemovePen, this.Size.Width - 14, this.Size.Height - 17, this.Size.Width - 14, this.Size.Height - 9);

            // Edge midpoints get T marks instead: a 10-pixel crossbar (center ±5) at 17 pixels in,
            // with a stem out to 9 pixels from the edge, level with where the middle lines meet
            // the outer border.
            g.DrawLine(borderRemovePen, nXCenter - 5, 17, nXCenter + 5, 17);
            g.DrawLine(borderRemovePen, nXCenter, 9, nXCenter, 17);
            g.DrawLine(borderRemovePen, nXCenter - 5, this.Size.Height - 17, nXCenter + 5, this.Size.Height - 17);
            g.DrawLine(borderRemovePen, nXCenter, this.Size.Height - 9, nXCenter, this.Size.Height - 17);
            g.DrawLine(borderRemovePen, 14, nYCenter - 5, 14, nYCenter + 5);
            g.DrawLine(borderRemovePen, 9, nYCenter, 14, nYCenter);
            g.DrawLine(borderRemovePen, this.Size.Width - 14, nYCenter - 5, this.Size.Width - 14, nYCenter + 5);
            g.DrawLine(borderRemovePen, this.Size.Width - 9, nYCenter, this.Size.Width - 14, nYCenter);

            // Border drawing is skipped in the designer, where m_data may not have been set. At
            // run time OnPaint dereferences m_data without a null check, so Init must come before
            // the first paint.
            if (!this.DesignMode)
            {
                // Each side follows the same rule. If its flag is set, it is drawn with a pen
                // built from its color and style, unless the style is None. If the flag is clear
                // but its color equals ColorIntermediate, a hatched line is drawn instead.
                // Otherwise the side stays blank.
                if (m_data.m_fBorderTop)
                {
                    if (m_data.m_nBorderStyleTop != NortaRaBorderStyle.NortaRaBorderStyleNone)
                    {
                        using (var pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(m_data.m_clrBorderTop, m_data.m_nBorderStyleTop))
                        {
                            // A Double style draws two lines, one pixel on either side of the
                            // single-line position at y = 21. They fall at 20 and 22, leaving a
                            // one-pixel gap between them.
                            if (m_data.m_nBorderStyleTop == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                            {
                                g.DrawLine(pen, 17, 20, this.Size.Width - 17, 20);
                                g.DrawLine(pen, 17, 22, this.Size.Width - 17, 22);
                            }
                            else
                                g.DrawLine(pen, 17, 21, Size.Width - 17, 21);
                        }
                    }
                }
                else if(m_data.m_clrBorderTop == NortaRaColors.ColorIntermediate)
                {
                    // The hatched pen is 4 pixels wide, with a White and LightGray dotted grid, on
                    // the same row as a single line, so it reads as a wide patterned band.
                    using (HatchBrush hb1 = new HatchBrush(HatchStyle.DottedGrid, Color.White, Color.LightGray))
                    using (Pen pen = new Pen(hb1, 4))
                    {
                        g.DrawLine(pen, 17, 21, Size.Width - 17, 21);
                    }
                }
                // The bottom side mirrors the top from the lower edge: a single line at Height -
                // 21, or a double at Height - 20 and Height - 22. With Height 100 those rows are
                // 79, 80 and 78.
                if (m_data.m_fBorderBottom)
                {
                    if (m_data.m_nBorderStyleBottom != NortaRaBorderStyle.NortaRaBorderStyleNone)
                    {
                        using (var pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(m_data.m_clrBorderBottom, m_data.m_nBorderStyleBottom))
                            if (m_data.m_nBorderStyleBottom == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                            {
                                g.DrawLine(pen, 17, this.Size.Height - 20, this.Size.Width - 17, Size.Height - 20);
                                g.DrawLine(pen, 17, this.Size.Height - 22, this.Size.Width - 17, Size.Height - 22);
                            }
                            else
                                g.DrawLine(pen, 17, this.Size.Height - 21, this.Size.Width - 17, Size.Height - 21);
                    }
                }
                else if (m_data.m_clrBorderBottom == NortaRaColors.ColorIntermediate)
                {
                    using (HatchBrush hb1 = new HatchBrush(HatchStyle.DottedGrid, Color.White, Color.LightGray))
                    using (Pen pen = new Pen(hb1, 4))
                    {
                        g.DrawLine(pen, 17, this.Size.Height -21, this.Size.Width - 17, Size.Height - 21);
                    }
                }
                // The left side is vertical at x = 17 and spans y = 21 to Height - 21. A double is
                // drawn at x = 16 and 18.
                if (m_data.m_fBorderLeft)
                {
                    if (m_data.m_nBorderStyleLeft != NortaRaBorderStyle.NortaRaBorderStyleNone)
                    {
                        using (var pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(m_data.m_clrBorderLeft, m_data.m_nBorderStyleLeft))
                            if (m_data.m_nBorderStyleLeft == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                            {
                                g.DrawLine(pen, 16, 21, 16, this.Size.Height - 21);
                                g.DrawLine(pen, 18, 21, 18, this.Size.Height - 21);
                            }
                            else
                                g.DrawLine(pen, 17, 21, 17, Size.Height - 21);
                    }
                }
                else if (m_data.m_clrBorderLeft == NortaRaColors.ColorIntermediate)
                {
                    using (HatchBrush hb1 = new HatchBrush(HatchStyle.DottedGrid, Color.White, Color.LightGray))
                    using (Pen pen = new Pen(hb1, 4))
                    {
                        g.DrawLine(pen, 17, 21, 17, Size.Height - 21);
                    }
                }
                // The right side mirrors the left at Width - 17, with a double at Width - 16 and
                // Width - 18. With Width 200 that gives 183, 184 and 182.
                if (m_data.m_fBorderRight)
                {
                    if (m_data.m_nBorderStyleRight != NortaRaBorderStyle.NortaRaBorderStyleNone)
                    {
                        using (var pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(m_data.m_clrBorderRight, m_data.m_nBorderStyleRight))
                            if (m_data.m_nBorderStyleRight == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                            {
                                g.DrawLine(pen, this.Size.Width - 16, 21, this.Size.Width - 16, this.Size.Height - 21);
                                g.DrawLine(pen, this.Size.Width - 18, 21, this.Size.Width - 18, this.Size.Height - 21);
                            }
                            else
                                g.DrawLine(pen, this.Size.Width - 17, 21, this.Size.Width - 17, Size.Height - 21);
                    }
                }
                else if (m_data.m_clrBorderRight == NortaRaColors.ColorIntermediate)
                {
                    using (HatchBrush hb1 = new HatchBrush(HatchStyle.DottedGrid, Color.White, Color.LightGray))
                    using (Pen pen = new Pen(hb1, 4))
                    {
                        g.DrawLine(pen, this.Size.Width - 17, 21, this.Size.Width - 17, Size.Height - 21);
                    }
                }
                // The HMiddle border is drawn vertically at nXCenter. It is drawn only when
                // m_fShowHMiddle is set, whatever its own flag.
                if (m_data.m_fShowHMiddle)
                {
                    // Once shown, this line follows the same flag, style and intermediate rule as
                    // the outer sides. The middle lines are painted after the outer borders, so
                    // wherever they cross, the middle line lies on top.
                    if (m_data.m_fBorderHMiddle)
                    {
                        if (m_data.m_nBorderStyleHMiddle != NortaRaBorderStyle.NortaRaBorderStyleNone)
                        {
                            using (var pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(m_data.m_clrBorderHMiddle, m_data.m_nBorderStyleHMiddle))
                                if (m_data.m_nBorderStyleHMiddle == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                                {
                                    // The double sits one pixel either side of the center: with
                                    // Width 200 it is drawn at x = 99 and 101, spanning y = 21 to
                                    // Height - 21.
                                    g.DrawLine(pen, nXCenter - 1, 21, nXCenter - 1, Size.Height - 21);
                                    g.DrawLine(pen, nXCenter + 1, 21, nXCenter + 1, Size.Height - 21);
                                }
                                else
                                    g.DrawLine(pen, nXCenter, 21, nXCenter, Size.Height - 21);
                        }
                    }
                    else if (m_data.m_clrBorderHMiddle == NortaRaColors.ColorIntermediate)
                    {
                        using (HatchBrush hb1 = new HatchBrush(HatchStyle.DottedGrid, Color.White, Color.LightGray))
                        using (Pen pen = new Pen(hb1, 4))
                        {
                            g.DrawLine(pen, nXCenter, 21, nXCenter, Size.Height - 21);
                        }
                    }
                }
                // The VMiddle border is drawn horizontally at nYCenter. It is drawn only when
                // m_fShowVMiddle is set.
                if (m_data.m_fShowVMiddle)
                {
                    // This line runs from x = 17 to Width - 17 at nYCenter. With Height 100 that
                    // is y = 50, and a Double style draws at 49 and 51.
                    if (m_data.m_fBorderVMiddle)
                    {
                        if (m_data.m_nBorderStyleVMiddle != NortaRaBorderStyle.NortaRaBorderStyleNone)
                        {
                            using (var pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(m_data.m_clrBorderVMiddle, m_data.m_nBorderStyleVMiddle))
                                if (m_data.m_nBorderStyleVMiddle == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                                {
                                    g.DrawLine(pen, 17, nYCenter - 1, this.Size.Width - 17, nYCenter - 1);
                                    g.DrawLine(pen, 17, nYCenter + 1, this.Size.Width - 17, nYCenter + 1);
                                }
                                else
                                    g.DrawLine(pen, 17, nYCenter, this.Size.Width - 17, nYCenter);
                        }
                    }
                    else if (m_data.m_clrBorderVMiddle == NortaRaColors.ColorIntermediate)
                    {
                        using (HatchBrush hb1 = new HatchBrush(HatchStyle.DottedGrid, Color.White, Color.LightGray))
                        using (Pen pen = new Pen(hb1, 4))
                        {
                            g.DrawLine(pen, 17, nYCenter, this.Size.Width - 17, nYCenter);
                        }
                    }
                }
            }
        }
    }
}
