namespace JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation
{
  partial class SelectContainerForActivationView
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.containerList = new System.Windows.Forms.ComboBox();
      this.statusDisplay = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // containerList
      // 
      this.containerList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.containerList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.containerList.FormattingEnabled = true;
      this.containerList.Location = new System.Drawing.Point(0, 2);
      this.containerList.Margin = new System.Windows.Forms.Padding(0);
      this.containerList.Name = "containerList";
      this.containerList.Size = new System.Drawing.Size(372, 21);
      this.containerList.TabIndex = 1;
      // 
      // statusDisplay
      // 
      this.statusDisplay.AutoSize = true;
      this.statusDisplay.ForeColor = System.Drawing.SystemColors.GrayText;
      this.statusDisplay.Location = new System.Drawing.Point(2, 25);
      this.statusDisplay.Margin = new System.Windows.Forms.Padding(0);
      this.statusDisplay.Name = "statusDisplay";
      this.statusDisplay.Size = new System.Drawing.Size(187, 13);
      this.statusDisplay.TabIndex = 4;
      this.statusDisplay.Text = "Container will be automatically created";
      // 
      // SelectContainerForActivationView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.statusDisplay);
      this.Controls.Add(this.containerList);
      this.Margin = new System.Windows.Forms.Padding(2);
      this.Name = "SelectContainerForActivationView";
      this.Size = new System.Drawing.Size(373, 45);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ComboBox containerList;
    private System.Windows.Forms.Label statusDisplay;
  }
}
