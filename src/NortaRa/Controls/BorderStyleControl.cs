/*
 * Lets the user pick one of five line styles (None, Thin, Medium, Double, Thick) from a vertical
 * stack of buttons, each showing a sample line in LineColor. OnPaint lays out the button
 * rectangles from the current size and draws them. The mouse handlers hit-test against those
 * stored rectangles to update the hovered and selected indices and the tooltip. A click sets
 * BorderStyle, which raises SelectedBorderStyleChanged only when the value differs. OnPaint,
 * OnMouseClick and GetToolTipText use the same index order, so they must be changed together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NortaRa.Controls
{
    public class BorderStyleControl : UserControl
    {

        public BorderStyleControl()
        {
            InitializeComponent();
            // Index 1 is the Thin button, matching the style set next. The index and BorderStyle
            // stay in step only through clicks, because the BorderStyle setter does not move
            // m_nCurrentSelected.
            m_nCurrentSelected = 1;
            BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleThin;
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        #region Variables

        /// <summary>
        /// Filled by OnPaint. Until the first paint all five are empty rectangles, so mouse
        /// hit-tests match nothing.
        /// </summary>
        private Rectangle[] m_arcButton = new Rectangle[5];
        /// <summary>
        /// -1 matches no button index, so no button draws in its hover state.
        /// </summary>
        private int m_nCurrentHotTrack = -1;
        private int m_nCurrentSelected = -1;
        private NortaRaBorderStyle m_style;
        private Color m_clrLine = Color.Black;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip tooltip;
        #endregion

        #region Properties

        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Occurs when the value of the BorderStyle property changes.")]
        public event EventHandler SelectedBorderStyleChanged;
        /// <summary>
        /// Repaints before notifying, so the control already shows the new state when handlers run.
        /// </summary>
        public void OnSelectedBorderStyleChanged(EventArgs _e)
        {
            Refresh();
            if (SelectedBorderStyleChanged != null)
                SelectedBorderStyleChanged(this, _e);
        }

        #endregion

        #region Overrides
        protected override void OnMouseMove(MouseEventArgs _e)
        {
            base.OnMouseMove(_e);
            // If the pointer lies in a gap between buttons, no rectangle matches and the previous
            // hover index stays.
            for (int i = 0; i < m_arcButton.Length; i++)
            {
                if (m_arcButton[i].Contains(_e.Location))
                {
                    m_nCurrentHotTrack = i;
                    tooltip.SetToolTip(this, GetToolTipText(i));
                }
            }
            Refresh();
        }

        protected override void OnMouseClick(MouseEventArgs _e)
        {
            base.OnMouseClick(_e);
            for (int i = 0; i < m_arcButton.Length; i++)
            {
                if (m_arcButton[i].Contains(_e.Location))
                {
                    m_nCurrentSelected = i;
                    // Maps the clicked index to a style in the order OnPaint draws them. Assigning
                    // BorderStyle raises the change event only if the style differs, so clicking
                    // the already selected button notifies no one.
                    switch(i)
                    {
                        case 0:
                            BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleNone;
                            break;
                        case 1:
                            BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleThin;
                            break;
                        case 2:
                            BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleMedium;
                            break;
                        case 3:
                            BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleDouble;
                            break;
                        case 4:
                            BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleThick;
                            break;
                    }
                    tooltip.SetToolTip(this, GetToolTipText(i));
                }
            }
            Refresh();
        }

        protected override void OnMouseLeave(EventArgs _e)
        {
            base.OnMouseLeave(_e);
            // Hover must be cleared here because OnMouseMove never resets it.
            m_nCurrentHotTrack = -1;
            Refresh();
        }

        protected override void OnPaintBackground(PaintEventArgs _e)
        {
            using (Brush br = new SolidBrush(NortaRaColors.ColorPickerBackgroundDocked))
            {
                _e.Graphics.FillRectangle(br, _e.ClipRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs _e)
        {
            Graphics g = _e.Graphics;

            // Divides the height, less an 8-pixel margin, into five equal slots, with each button
            // inset 5 pixels at the top and bottom of its slot. With Height 108, nHeight is 20,
            // the buttons start at y = 10, 30, 50, 70 and 90, and each is 10 pixels tall and 4
            // pixels in from either side.
            int nHeight = (Height - 8) / 5;
            int nTop = 5;

            for (int i = 0; i < 5; i++)
            {
                m_arcButton[i] = new Rectangle(4, nTop + 5, Width - 8, nHeight - 10);
                nTop += nHeight;
            }

            DrawItemRectangle(g, m_arcButton[0], 0, NortaRaBorderStyle.NortaRaBorderStyleNone);
            DrawItemRectangle(g, m_arcButton[1], 1, NortaRaBorderStyle.NortaRaBorderStyleThin);
            DrawItemRectangle(g, m_arcButton[2], 2, NortaRaBorderStyle.NortaRaBorderStyleMedium);
            DrawItemRectangle(g, m_arcButton[3], 3, NortaRaBorderStyle.NortaRaBorderStyleDouble);
            DrawItemRectangle(g, m_arcButton[4], 4, NortaRaBorderStyle.NortaRaBorderStyleThick);
        }
        #endregion

        #region Helper Functions

        internal void DrawItemRectangle(Graphics _g, Rectangle _rc, int _iItem, NortaRaBorderStyle _style)
        {
            // Fill and outline depend on state, checked in this priority: selected and hovered,
            // then hovered, then selected, and otherwise a plain outline only.
            bool fIsSelected = _iItem == m_nCurrentSelected;
            bool fIsHover = _iItem == m_nCurrentHotTrack;
            bool fSelectedAndHover = (fIsSelected && fIsHover);

            using (Brush brHover = new SolidBrush(NortaRaColors.ButtonHoverLight))
            using (Brush brSelected = new SolidBrush(NortaRaColors.ButtonHoverDark))
            using (Brush brSelectedAndHover = new SolidBrush(NortaRaColors.SelectedAndHover))
            using (Pen penHighlighted = new Pen(NortaRaColors.SelectedBorder))
            using (Pen penBorder = new Pen(NortaRaColors.ButtonBorder))
            {
                if (fSelectedAndHover)
                {
                    _g.FillRectangle(brSelectedAndHover, _rc);
                    _g.DrawRectangle(penHighlighted, _rc);
                }
                else if (fIsHover)
                {
                    _g.FillRectangle(brHover, _rc);
                    _g.DrawRectangle(penHighlighted, _rc);
                }
                else if (fIsSelected)
                {
                    _g.FillRectangle(brSelected, _rc);
                    _g.DrawRectangle(penHighlighted, _rc);
                }
                else
                {
                    _g.DrawRectangle(penBorder, _rc);
                }
            }

            // None draws only the button frame. For a rectangle with top 10 and height 10, Bottom
            // is 20 and nMiddle is 15, so a Double draws at 14 and 16, inset 6 pixels from each
            // side.
            if (_style != NortaRaBorderStyle.NortaRaBorderStyleNone)
            {
                using (Pen pen = NortaRaBorderStylesHelper.CreatePenFromGridBorderStyle(LineColor, _style))
                {
                    int nMiddle = (_rc.Bottom + _rc.Top) / 2;
                    if (_style == NortaRaBorderStyle.NortaRaBorderStyleDouble)
                    {
                        _g.DrawLine(pen, _rc.Left + 6, nMiddle-1, _rc.Right-6, nMiddle-1);
                        _g.DrawLine(pen, _rc.Left + 6, nMiddle + 1, _rc.Right-6, nMiddle+1);
                    }
                    else
                        _g.DrawLine(pen, _rc.Left + 6, nMiddle, _rc.Right - 6, nMiddle);
                }
            }
        }

        protected string GetToolTipText(int _iItem)
        {
            // Indices outside 0 to 4 fall through and return the empty string.
            string strTooltipText = string.Empty;
            switch (_iItem)
            {
                case 0:
                    strTooltipText = IZLocalization.IZResourceManager.GetString("JalvoNix.LineStyleNone");
                    break;
                case 1:
                    strTooltipText = IZLocalization.IZResourceManager.GetString("JalvoNix.LineStyleThin");
                    break;
                case 2:
                    strTooltipText = IZLocalization.IZResourceManager.GetString("JalvoNix.LineStyleMedium");
                    break;
                case 3:
                    strTooltipText = IZLocalization.IZResourceManager.GetString("JalvoNix.LineStyleDouble");
                    break;
                case 4:
                    strTooltipText = IZLocalization.IZResourceManager.GetString("JalvoNix.LineStyleThick");
                    break;
            }
            return strTooltipText;
        }
        #endregion
        #region Properties
        public NortaRaBorderStyle BorderStyle
        {
            get
            {
                return m_style;
            }
            set
            {
                // Compares before assigning, so the event fires only on a real change.
                bool fDidChange = (m_style != value);
                m_style = value;

                if (fDidChange)
                    OnSelectedBorderStyleChanged(EventArgs.Empty);
            }
        }

        public Color LineColor
        {
            get
            {
                return m_clrLine;
            }
            set
            {
                // Setting the color does not repaint; the new color appears at the next paint.
                m_clrLine = value;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is the tooltip's container, so disposing it also frees the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tooltip is created inside components so that Dispose releases it, and its delays are
        /// in milliseconds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            //
            // tooltip
            //
            this.tooltip.AutoPopDelay = 5000;
            this.tooltip.InitialDelay = 500;
            this.tooltip.ReshowDelay = 1000;
            //
            // BorderStyleControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BorderStyleControl";
            this.ResumeLayout(false);

        }
    }
}
