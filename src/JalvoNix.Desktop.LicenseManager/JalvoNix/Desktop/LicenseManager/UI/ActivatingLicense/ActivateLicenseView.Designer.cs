namespace JalvoNix.Desktop.LicenseManager.UI.ActivatingLicense
{
  partial class ActivateLicenseView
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.ticketLabel = new System.Windows.Forms.Label();
      this.ticketBox = new System.Windows.Forms.TextBox();
      this.getInformationButton = new System.Windows.Forms.Button();
      this.validationLabel = new System.Windows.Forms.Label();
      this.licensesLabel = new System.Windows.Forms.Label();
      this.licenseList = new JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList.LicenseCheckedListView();
      this.containerLabel = new System.Windows.Forms.Label();
      this.containerView = new JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation.SelectContainerForActivationView();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // ticketLabel
      // 
      this.ticketLabel.AutoSize = true;
      this.ticketLabel.Location = new System.Drawing.Point(12, 15);
      this.ticketLabel.Name = "ticketLabel";
      this.ticketLabel.Size = new System.Drawing.Size(40, 13);
      this.ticketLabel.TabIndex = 0;
      this.ticketLabel.Text = "Ticket:";
      // 
      // ticketBox
      // 
      this.ticketBox.Location = new System.Drawing.Point(80, 12);
      this.ticketBox.Name = "ticketBox";
      this.ticketBox.Size = new System.Drawing.Size(250, 20);
      this.ticketBox.TabIndex = 1;
      // 
      // getInformationButton
      // 
      this.getInformationButton.Location = new System.Drawing.Point(336, 10);
      this.getInformationButton.Name = "getInformationButton";
      this.getInformationButton.Size = new System.Drawing.Size(117, 23);
      this.getInformationButton.TabIndex = 2;
      this.getInformationButton.Text = "Get information";
      this.getInformationButton.UseVisualStyleBackColor = true;
      // 
      // validationLabel
      // 
      this.validationLabel.AutoSize = true;
      this.validationLabel.ForeColor = System.Drawing.Color.Red;
      this.validationLabel.Location = new System.Drawing.Point(77, 36);
      this.validationLabel.Name = "validationLabel";
      this.validationLabel.Size = new System.Drawing.Size(0, 13);
      this.validationLabel.TabIndex = 3;
      // 
      // licensesLabel
      // 
      this.licensesLabel.AutoSize = true;
      this.licensesLabel.Location = new System.Drawing.Point(12, 58);
      this.licensesLabel.Name = "licensesLabel";
      this.licensesLabel.Size = new System.Drawing.Size(52, 13);
      this.licensesLabel.TabIndex = 4;
      this.licensesLabel.Text = "Licenses:";
      // 
      // licenseList
      // 
      this.licenseList.Location = new System.Drawing.Point(80, 58);
      this.licenseList.Name = "licenseList";
      this.licenseList.Size = new System.Drawing.Size(373, 120);
      this.licenseList.TabIndex = 5;
      // 
      // containerLabel
      // 
      this.containerLabel.AutoSize = true;
      this.containerLabel.Location = new System.Drawing.Point(12, 189);
      this.containerLabel.Name = "containerLabel";
      this.containerLabel.Size = new System.Drawing.Size(55, 13);
      this.containerLabel.TabIndex = 6;
      this.containerLabel.Text = "Container:";
      // 
      // containerView
      // 
      this.containerView.Location = new System.Drawing.Point(80, 186);
      this.containerView.Name = "containerView";
      this.containerView.Size = new System.Drawing.Size(373, 45);
      this.containerView.TabIndex = 7;
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(297, 240);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 8;
      this.okButton.Text = "Activate";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(378, 240);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 9;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // ActivateLicenseView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(465, 275);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.containerView);
      this.Controls.Add(this.containerLabel);
      this.Controls.Add(this.licenseList);
      this.Controls.Add(this.licensesLabel);
      this.Controls.Add(this.validationLabel);
      this.Controls.Add(this.getInformationButton);
      this.Controls.Add(this.ticketBox);
      this.Controls.Add(this.ticketLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ActivateLicenseView";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Activate licenses";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label ticketLabel;
    private System.Windows.Forms.TextBox ticketBox;
    private System.Windows.Forms.Button getInformationButton;
    private System.Windows.Forms.Label validationLabel;
    private System.Windows.Forms.Label licensesLabel;
    private JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList.LicenseCheckedListView licenseList;
    private System.Windows.Forms.Label containerLabel;
    private JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation.SelectContainerForActivationView containerView;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
  }
}
