/*
 * A modal Windows Forms dialog that edits a border-format data object in place. Call Init with
 * that object after the constructor and before the user can click, because every border button
 * writes straight into it. Each button reads the picker's current color and the style control's
 * current style when clicked, then stores them into the matching edge fields. It also raises the
 * per-edge and overall changed flags and invalidates the preview. The OK button and the
 * designer-set Cancel button only set DialogResult, so the caller reads the edited object
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IZLocalization;

namespace NortaRa
{
    /// <summary>
    /// Form for border formatting options.
    /// </summary>
    public class FormatBorderForm : Form
    {
        /// <summary>
        /// Set only by Init and then shared with the preview control. Every click handler
        /// dereferences it, so a click before Init would throw.
        /// </summary>
        private IZCommandFormatData m_data;
        /// <summary>
        /// Used only to supply the product name as the help title.
        /// </summary>
        private NortaRaController m_ctrllr;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Its current Color is copied into each edge a border button sets. Changing it also
        /// recolors the sample lines in ctlBorderStyle.
        /// </summary>
        private NortaRa.Controls.OfficeColorPicker copBorderColor;
        private Button btnCancel;
        private Button btnOK;
        private Label lblBorderColor;
        private Label lblBorderType;
        private NortaRa.Controls.BorderPreviewControl ctlPreview;
        private Button btnBorderCross;
        private Button btnBorderBottom;
        private Button btnBorderRight;
        private Button btnBorderVMiddle;
        private Button btnBorderLeft;
        private Button btnBorderFrame;
        private Button btnBorderHMiddle;
        private Button btnBorderTop;
        private Button btnBorderNone;
        /// <summary>
        /// Its BorderStyle is the selection that GetActiveBorderStyle returns. The designer sets it
        /// to None, and Init later overrides it with Thin.
        /// </summary>
        private NortaRa.Controls.BorderStyleControl ctlBorderStyle;
        private HelpProvider hlpProvider;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormatBorderForm(NortaRaController _ctrllr)
        {
            // Stored before InitializeComponent, so the help handler can rely on it once the form
            // exists.
            m_ctrllr = _ctrllr;
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the form.
        /// </summary>
        public void Init(IZCommandFormatData _data)
        {
            // Remember data object.
            m_data = _data;

            // Set default border style.
            this.ctlBorderStyle.BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleThin;

            // Hide certain buttons if they aren't needed.
            if (!m_data.m_fShowHMiddle)
            {
                // Hidden buttons cannot be clicked, so their handlers never run for those edges.
                this.btnBorderHMiddle.Visible = false;
            }
            if (!m_data.m_fShowVMiddle)
            {
                this.btnBorderVMiddle.Visible = false;
            }
            // The cross button disappears only when both middles are hidden. With just HMiddle
            // shown, it stays visible and its handler writes only the HMiddle fields.
            if (!m_data.m_fShowHMiddle && !m_data.m_fShowVMiddle)
            {
                this.btnBorderCross.Visible = false;
            }

            // Initialize the preview control.
            this.ctlPreview.Init(_data);
        }

        /// <summary>
        /// Get the user's chosen border style.
        /// </summary>
        protected NortaRaBorderStyle GetActiveBorderStyle()
        {
            // Read fresh on every button click, so a style change affects only edges clicked after
            // it.
            return this.ctlBorderStyle.BorderStyle;
        }

        /// <summary>
        /// Update the preview control.
        /// </summary>
        protected void UpdatePreview()
        {
            // Invalidate queues a repaint rather than drawing at once, so several changes cost one
            // paint.
            this.ctlPreview.Invalidate();
        }

        private void copBorderColor_SelectedColorChanged(object _sender, EventArgs _e)
        {
            // Only the style sample is recolored; m_data is untouched. Edges already set keep
            // their old color until their button is clicked again.
            this.ctlBorderStyle.LineColor = this.copBorderColor.Color;
            this.ctlBorderStyle.Invalidate();
        }

        /// <summary>
        /// Nothing is needed here, because the style is read through GetActiveBorderStyle at the
        /// moment a border button is clicked.
        /// </summary>
        private void ctlLineStyle_SelectedBorderStyleChanged(object _sender, EventArgs _e)
        {
        }

        /// <summary>
        /// Unlike the single-edge buttons, this always turns the allowed middles on rather than
        /// toggling them.
        /// </summary>
        private void btnBorderCross_Click(object _sender, EventArgs _e)
        {
            if (this.m_data.m_fShowHMiddle)
            {
                this.m_data.m_fBorderHMiddle = true;
                this.m_data.m_clrBorderHMiddle = this.copBorderColor.Color;
                this.m_data.m_nBorderStyleHMiddle = this.GetActiveBorderStyle();
                this.m_data.m_fBorderHMiddleChanged = true;
            }
            if (this.m_data.m_fShowVMiddle)
            {
                this.m_data.m_fBorderVMiddle = true;
                this.m_data.m_clrBorderVMiddle = this.copBorderColor.Color;
                this.m_data.m_nBorderStyleVMiddle = this.GetActiveBorderStyle();
                this.m_data.m_fBorderVMiddleChanged = true;
            }
            // The overall flag is raised only if at least one middle was actually written. With
            // both show flags false, the click changes nothing but still repaints.
            if (this.m_data.m_fShowHMiddle || this.m_data.m_fShowVMiddle)
            {
                this.m_data.m_fBordersChanged = true;
            }
            this.UpdatePreview();
        }

        /// <summary>
        /// Turns the four outer edges on with the current color and style. Both middle edges are
        /// left exactly as they were.
        /// </summary>
        private void btnBorderFrame_Click(object _sender, EventArgs _e)
        {
            this.m_data.m_fBorderLeft = true;
            this.m_data.m_fBorderRight = true;
            this.m_data.m_fBorderTop = true;
            this.m_data.m_fBorderBottom = true;
            this.m_data.m_fBorderLeftChanged = true;
            this.m_data.m_fBorderRightChanged = true;
            this.m_data.m_fBorderTopChanged = true;
            this.m_data.m_fBorderBottomChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.m_data.m_clrBorderLeft = this.copBorderColor.Color;
            this.m_data.m_clrBorderRight = this.copBorderColor.Color;
            this.m_data.m_clrBorderTop = this.copBorderColor.Color;
            this.m_data.m_clrBorderBottom = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleLeft = this.GetActiveBorderStyle();
            this.m_data.m_nBorderStyleRight = this.GetActiveBorderStyle();
            this.m_data.m_nBorderStyleTop = this.GetActiveBorderStyle();
            this.m_data.m_nBorderStyleBottom = this.GetActiveBorderStyle();
            this.UpdatePreview();
        }

        /// <summary>
        /// Clears all six edges, including middles whose buttons are hidden, and sets each style to
        /// None. The stored colors are not changed.
        /// </summary>
        private void btnBorderNone_Click(object _sender, EventArgs _e)
        {
            this.m_data.m_fBorderLeft = false;
            this.m_data.m_fBorderHMiddle = false;
            this.m_data.m_fBorderRight = false;
            this.m_data.m_fBorderTop = false;
            this.m_data.m_fBorderVMiddle = false;
            this.m_data.m_fBorderBottom = false;
            this.m_data.m_nBorderStyleLeft = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.m_data.m_nBorderStyleHMiddle = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.m_data.m_nBorderStyleRight = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.m_data.m_nBorderStyleTop = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.m_data.m_nBorderStyleVMiddle = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.m_data.m_nBorderStyleBottom = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.m_data.m_fBorderLeftChanged = true;
            this.m_data.m_fBorderHMiddleChanged = true;
            this.m_data.m_fBorderRightChanged = true;
            this.m_data.m_fBorderTopChanged = true;
            this.m_data.m_fBorderVMiddleChanged = true;
            this.m_data.m_fBorderBottomChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        private void btnBorderTop_Click(object _sender, EventArgs _e)
        {
            // Toggle rule: the edge is turned on if its stored color equals ColorIntermediate,
            // otherwise it flips. For example, off becomes on and on becomes off, while a
            // ColorIntermediate edge becomes on whatever its flag was. The comparison must come
            // before the next line overwrites the color, which also makes later clicks toggle
            // normally.
            this.m_data.m_fBorderTop = (this.m_data.m_clrBorderTop == NortaRaColors.ColorIntermediate) || (!this.m_data.m_fBorderTop);
            this.m_data.m_clrBorderTop = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleTop = this.GetActiveBorderStyle();
            this.m_data.m_fBorderTopChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        private void btnBorderVMiddle_Click(object _sender, EventArgs _e)
        {
            // Same toggle rule as the top edge, applied to the vertical middle.
            this.m_data.m_fBorderVMiddle = (this.m_data.m_clrBorderVMiddle == NortaRaColors.ColorIntermediate) || (!this.m_data.m_fBorderVMiddle);
            this.m_data.m_clrBorderVMiddle = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleVMiddle = this.GetActiveBorderStyle();
            this.m_data.m_fBorderVMiddleChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        private void btnBorderBottom_Click(object _sender, EventArgs _e)
        {
            // Same toggle rule as the top edge, applied to the bottom.
            this.m_data.m_fBorderBottom = (this.m_data.m_clrBorderBottom == NortaRaColors.ColorIntermediate) || (!this.m_data.m_fBorderBottom);
            this.m_data.m_clrBorderBottom = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleBottom = this.GetActiveBorderStyle();
            this.m_data.m_fBorderBottomChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        private void btnBorderLeft_Click(object _sender, EventArgs _e)
        {
            // Same toggle rule as the top edge, applied to the left.
            this.m_data.m_fBorderLeft = (this.m_data.m_clrBorderLeft == NortaRaColors.ColorIntermediate) || (!this.m_data.m_fBorderLeft);
            this.m_data.m_clrBorderLeft = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleLeft = this.GetActiveBorderStyle();
            this.m_data.m_fBorderLeftChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        private void btnBorderHMiddle_Click(object _sender, EventArgs _e)
        {
            // Same toggle rule as the top edge, applied to the horizontal middle.
            this.m_data.m_fBorderHMiddle = (this.m_data.m_clrBorderHMiddle == NortaRaColors.ColorIntermediate) || (!this.m_data.m_fBorderHMiddle);
            this.m_data.m_clrBorderHMiddle = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleHMiddle = this.GetActiveBorderStyle();
            this.m_data.m_fBorderHMiddleChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        private void btnBorderRight_Click(object _sender, EventArgs _e)
        {
            // Same toggle rule as the top edge, applied to the right.
            this.m_data.m_fBorderRight = (this.m_data.m_clrBorderRight == NortaRaColors.ColorIntermediate) || (!this.m_data.m_fBorderRight);
            this.m_data.m_clrBorderRight = this.copBorderColor.Color;
            this.m_data.m_nBorderStyleRight = this.GetActiveBorderStyle();
            this.m_data.m_fBorderRightChanged = true;
            this.m_data.m_fBordersChanged = true;
            this.UpdatePreview();
        }

        /// <summary>
        /// Builds the help path by appending a relative page to the result of
        /// GetReportHelpFileName(true). ToLower applies only to the page literal, not to the
        /// returned prefix.
        /// </summary>
        private void FormatBorderForm_Load(object _sender, EventArgs _e)
        {
            // get the help file for the current embedding.
            hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "DataZoom/Setting_Cell_Borders.html".ToLower();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it. Cancel gets the same behavior from
            // the DialogResult assigned to it in the designer.
            this.DialogResult = DialogResult.OK;
        }

        private void FormatBorderForm_HelpRequested(object _sender, HelpEventArgs _hlpevent)
        {
            // Runs when help is requested and titles the help window with the controller's product
            // name. It uses the HelpNamespace that the Load handler set.
            HtmlHelpInterop.SetHelpTitle(hlpProvider.HelpNamespace, m_ctrllr.ProductName);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatBorderForm));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.lblBorderColor = new Label();
            this.lblBorderType = new Label();
            this.btnBorderCross = new Button();
            this.btnBorderBottom = new Button();
            this.btnBorderRight = new Button();
            this.btnBorderVMiddle = new Button();
            this.btnBorderLeft = new Button();
            this.btnBorderFrame = new Button();
            this.btnBorderHMiddle = new Button();
            this.btnBorderTop = new Button();
            this.btnBorderNone = new Button();
            this.ctlBorderStyle = new NortaRa.Controls.BorderStyleControl();
            this.ctlPreview = new NortaRa.Controls.BorderPreviewControl();
            this.copBorderColor = new NortaRa.Controls.OfficeColorPicker();
            this.hlpProvider = new HelpProvider();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // lblBorderColor
            // 
            resources.ApplyResources(this.lblBorderColor, "lblBorderColor");
            this.lblBorderColor.Name = "lblBorderColor";
            // 
            // lblBorderType
            // 
            resources.ApplyResources(this.lblBorderType, "lblBorderType");
            this.lblBorderType.Name = "lblBorderType";
            // 
            // btnBorderCross
            // 
            resources.ApplyResources(this.btnBorderCross, "btnBorderCross");
            this.btnBorderCross.Name = "btnBorderCross";
            this.btnBorderCross.UseVisualStyleBackColor = true;
            this.btnBorderCross.Click += new EventHandler(this.btnBorderCross_Click);
            // 
            // btnBorderBottom
            // 
            resources.ApplyResources(this.btnBorderBottom, "btnBorderBottom");
            this.btnBorderBottom.Name = "btnBorderBottom";
            this.btnBorderBottom.UseVisualStyleBackColor = true;
            this.btnBorderBottom.Click += new EventHandler(this.btnBorderBottom_Click);
            // 
            // btnBorderRight
            // 
            resources.ApplyResources(this.btnBorderRight, "btnBorderRight");
            this.btnBorderRight.Name = "btnBorderRight";
            this.btnBorderRight.UseVisualStyleBackColor = true;
            this.btnBorderRight.Click += new EventHandler(this.btnBorderRight_Click);
            // 
            // btnBorderVMiddle
            // 
            resources.ApplyResources(this.btnBorderVMiddle, "btnBorderVMiddle");
            this.btnBorderVMiddle.Name = "btnBorderVMiddle";
            this.btnBorderVMiddle.UseVisualStyleBackColor = true;
            this.btnBorderVMiddle.Click += new EventHandler(this.btnBorderVMiddle_Click);
            // 
            // btnBorderLeft
            // 
            resources.ApplyResources(this.btnBorderLeft, "btnBorderLeft");
            this.btnBorderLeft.Name = "btnBorderLeft";
            this.btnBorderLeft.UseVisualStyleBackColor = true;
            this.btnBorderLeft.Click += new EventHandler(this.btnBorderLeft_Click);
            // 
            // btnBorderFrame
            // 
            resources.ApplyResources(this.btnBorderFrame, "btnBorderFrame");
            this.btnBorderFrame.Name = "btnBorderFrame";
            this.btnBorderFrame.UseVisualStyleBackColor = true;
            this.btnBorderFrame.Click += new EventHandler(this.btnBorderFrame_Click);
            // 
            // btnBorderHMiddle
            // 
            resources.ApplyResources(this.btnBorderHMiddle, "btnBorderHMiddle");
            this.btnBorderHMiddle.Name = "btnBorderHMiddle";
            this.btnBorderHMiddle.UseVisualStyleBackColor = true;
            this.btnBorderHMiddle.Click += new EventHandler(this.btnBorderHMiddle_Click);
            // 
            // btnBorderTop
            // 
            resources.ApplyResources(this.btnBorderTop, "btnBorderTop");
            this.btnBorderTop.Name = "btnBorderTop";
            this.btnBorderTop.UseVisualStyleBackColor = true;
            this.btnBorderTop.Click += new EventHandler(this.btnBorderTop_Click);
            // 
            // btnBorderNone
            // 
            resources.ApplyResources(this.btnBorderNone, "btnBorderNone");
            this.btnBorderNone.Name = "btnBorderNone";
            this.btnBorderNone.UseVisualStyleBackColor = true;
            this.btnBorderNone.Click += new EventHandler(this.btnBorderNone_Click);
            // 
            // ctlBorderStyle
            // 
            this.ctlBorderStyle.BorderStyle = NortaRaBorderStyle.NortaRaBorderStyleNone;
            this.ctlBorderStyle.LineColor = Color.Black;
            resources.ApplyResources(this.ctlBorderStyle, "ctlBorderStyle");
            this.ctlBorderStyle.Name = "ctlBorderStyle";
            this.ctlBorderStyle.SelectedBorderStyleChanged += new EventHandler(this.ctlLineStyle_SelectedBorderStyleChanged);
            // 
            // ctlPreview
            // 
            resources.ApplyResources(this.ctlPreview, "ctlPreview");
            this.ctlPreview.Name = "ctlPreview";
            this.ctlPreview.TabStop = false;
            // 
            // copBorderColor
            // 
            this.copBorderColor.Color = Color.Black;
            this.copBorderColor.ColorAutomatic = SystemColors.WindowText;
            resources.ApplyResources(this.copBorderColor, "copBorderColor");
            this.copBorderColor.Name = "copBorderColor";
            this.copBorderColor.RowCount = 4;
            this.copBorderColor.TextColorAutomaticKey = "Automatic";
            this.copBorderColor.SelectedColorChanged += new EventHandler(this.copBorderColor_SelectedColorChanged);
            // 
            // FormatBorderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ctlBorderStyle);
            this.Controls.Add(this.btnBorderNone);
            this.Controls.Add(this.btnBorderTop);
            this.Controls.Add(this.btnBorderHMiddle);
            this.Controls.Add(this.btnBorderFrame);
            this.Controls.Add(this.btnBorderLeft);
            this.Controls.Add(this.btnBorderVMiddle);
            this.Controls.Add(this.btnBorderRight);
            this.Controls.Add(this.btnBorderBottom);
            this.Controls.Add(this.btnBorderCross);
            this.Controls.Add(this.ctlPreview);
            this.Controls.Add(this.lblBorderType);
            this.Controls.Add(this.lblBorderColor);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.copBorderColor);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.hlpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormatBorderForm";
            this.hlpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.FormatBorderForm_Load);
            this.HelpRequested += new HelpEventHandler(FormatBorderForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
