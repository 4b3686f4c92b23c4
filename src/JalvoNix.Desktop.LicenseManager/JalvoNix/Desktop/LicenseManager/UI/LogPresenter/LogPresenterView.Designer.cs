namespace JalvoNix.Desktop.LicenseManager.UI.LogPresenter
{
  partial class LogPresenterView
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogPresenterView));
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.clearTextToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip1
      // 
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearTextToolStripButton});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(757, 25);
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";
      this.toolStrip1.Visible = false;
      // 
      // clearTextToolStripButton
      // 
      this.clearTextToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.clearTextToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("clearTextToolStripButton.Image")));
      this.clearTextToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.clearTextToolStripButton.Name = "clearTextToolStripButton";
      this.clearTextToolStripButton.Size = new System.Drawing.Size(61, 22);
      this.clearTextToolStripButton.Text = "Clear Log";
      // 
      // textBox1
      // 
      this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBox1.Location = new System.Drawing.Point(0, 0);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.ReadOnly = true;
      this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBox1.Size = new System.Drawing.Size(757, 189);
      this.textBox1.TabIndex = 1;
      this.textBox1.WordWrap = false;
      // 
      // LogPresenterView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textBox1);
      this.Controls.Add(this.toolStrip1);
      this.Name = "LogPresenterView";
      this.Size = new System.Drawing.Size(757, 189);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.TextBox textBox1;
    private System.Windows.Forms.ToolStripButton clearTextToolStripButton;
  }
}
