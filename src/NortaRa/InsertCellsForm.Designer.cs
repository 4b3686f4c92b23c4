namespace NortaRa
{
    partial class InsertCellsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertCellsForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpOrientation = new System.Windows.Forms.GroupBox();
            this.rbnShiftDown = new System.Windows.Forms.RadioButton();
            this.rbnShiftRight = new System.Windows.Forms.RadioButton();
            this.hlpProvider = new System.Windows.Forms.HelpProvider();
            this.grpOrientation.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpOrientation
            // 
            this.grpOrientation.Controls.Add(this.rbnShiftDown);
            this.grpOrientation.Controls.Add(this.rbnShiftRight);
            resources.ApplyResources(this.grpOrientation, "grpOrientation");
            this.grpOrientation.Name = "grpOrientation";
            this.grpOrientation.TabStop = false;
            // 
            // rbnShiftDown
            // 
            this.rbnShiftDown.Checked = true;
            resources.ApplyResources(this.rbnShiftDown, "rbnShiftDown");
            this.rbnShiftDown.Name = "rbnShiftDown";
            this.rbnShiftDown.TabStop = true;
            this.rbnShiftDown.UseVisualStyleBackColor = true;
            // 
            // rbnShiftRight
            // 
            resources.ApplyResources(this.rbnShiftRight, "rbnShiftRight");
            this.rbnShiftRight.Name = "rbnShiftRight";
            this.rbnShiftRight.TabStop = true;
            this.rbnShiftRight.UseVisualStyleBackColor = true;
            // 
            // InsertCellsForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpOrientation);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.hlpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.hlpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertCellsForm";
            this.hlpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.InsertCellsForm_HelpRequested);
            this.Load += new System.EventHandler(this.InsertCellsForm_Load);
            this.grpOrientation.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpOrientation;
        private System.Windows.Forms.RadioButton rbnShiftDown;
        private System.Windows.Forms.RadioButton rbnShiftRight;
        private System.Windows.Forms.HelpProvider hlpProvider;
    }
}
