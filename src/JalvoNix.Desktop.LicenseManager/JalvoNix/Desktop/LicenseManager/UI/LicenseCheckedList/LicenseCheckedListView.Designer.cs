namespace JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList
{
  partial class LicenseCheckedListView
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
      this.licenseList = new System.Windows.Forms.CheckedListBox();
      this.SuspendLayout();
      // 
      // licenseList
      // 
      this.licenseList.CheckOnClick = true;
      this.licenseList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.licenseList.FormattingEnabled = true;
      this.licenseList.IntegralHeight = false;
      this.licenseList.Location = new System.Drawing.Point(0, 0);
      this.licenseList.Name = "licenseList";
      this.licenseList.Size = new System.Drawing.Size(373, 120);
      this.licenseList.TabIndex = 0;
      // 
      // LicenseCheckedListView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.licenseList);
      this.Name = "LicenseCheckedListView";
      this.Size = new System.Drawing.Size(373, 120);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.CheckedListBox licenseList;
  }
}
