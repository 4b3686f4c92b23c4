namespace JalvoNix.Desktop.LicenseManager.UI
{
  partial class MainView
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
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.activateButton = new System.Windows.Forms.ToolStripButton();
      this.deactivateButton = new System.Windows.Forms.ToolStripButton();
      this.synchronizeButton = new System.Windows.Forms.ToolStripButton();
      this.mainSplit = new System.Windows.Forms.SplitContainer();
      this.contentSplit = new System.Windows.Forms.SplitContainer();
      this.containerList = new System.Windows.Forms.ListBox();
      this.licenseGrid = new System.Windows.Forms.DataGridView();
      this.logView = new JalvoNix.Desktop.LicenseManager.UI.LogPresenter.LogPresenterView();
      this.toolStrip1.SuspendLayout();
      this.mainSplit.Panel1.SuspendLayout();
      this.mainSplit.Panel2.SuspendLayout();
      this.mainSplit.SuspendLayout();
      this.contentSplit.Panel1.SuspendLayout();
      this.contentSplit.Panel2.SuspendLayout();
      this.contentSplit.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.licenseGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // toolStrip1
      // 
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activateButton,
            this.deactivateButton,
            this.synchronizeButton});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(800, 25);
      this.toolStrip1.TabIndex = 0;
      // 
      // activateButton
      // 
      this.activateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.activateButton.Name = "activateButton";
      this.activateButton.Text = "Activate...";
      // 
      // deactivateButton
      // 
      this.deactivateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.deactivateButton.Name = "deactivateButton";
      this.deactivateButton.Text = "Deactivate";
      // 
      // synchronizeButton
      // 
      this.synchronizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.synchronizeButton.Name = "synchronizeButton";
      this.synchronizeButton.Text = "Synchronize";
      // 
      // mainSplit
      // 
      this.mainSplit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainSplit.Location = new System.Drawing.Point(0, 25);
      this.mainSplit.Name = "mainSplit";
      this.mainSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.mainSplit.Panel1.Controls.Add(this.contentSplit);
      this.mainSplit.Panel2.Controls.Add(this.logView);
      this.mainSplit.Size = new System.Drawing.Size(800, 475);
      this.mainSplit.SplitterDistance = 300;
      this.mainSplit.TabIndex = 1;
      // 
      // contentSplit
      // 
      this.contentSplit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.contentSplit.Location = new System.Drawing.Point(0, 0);
      this.contentSplit.Name = "contentSplit";
      this.contentSplit.Panel1.Controls.Add(this.containerList);
      this.contentSplit.Panel2.Controls.Add(this.licenseGrid);
      this.contentSplit.Size = new System.Drawing.Size(800, 300);
      this.contentSplit.SplitterDistance = 260;
      this.contentSplit.TabIndex = 0;
      // 
      // containerList
      // 
      this.containerList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.containerList.FormattingEnabled = true;
      this.containerList.IntegralHeight = false;
      this.containerList.Location = new System.Drawing.Point(0, 0);
      this.containerList.Name = "containerList";
      this.containerList.Size = new System.Drawing.Size(260, 300);
      this.containerList.TabIndex = 0;
      // 
      // licenseGrid
      // 
      this.licenseGrid.AllowUserToAddRows = false;
      this.licenseGrid.AllowUserToDeleteRows = false;
      this.licenseGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.licenseGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.licenseGrid.Location = new System.Drawing.Point(0, 0);
      this.licenseGrid.MultiSelect = false;
      this.licenseGrid.Name = "licenseGrid";
      this.licenseGrid.ReadOnly = true;
      this.licenseGrid.RowHeadersVisible = false;
      this.licenseGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.licenseGrid.Size = new System.Drawing.Size(536, 300);
      this.licenseGrid.TabIndex = 0;
      // 
      // logView
      // 
      this.logView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.logView.Location = new System.Drawing.Point(0, 0);
      this.logView.Name = "logView";
      this.logView.Size = new System.Drawing.Size(800, 171);
      this.logView.TabIndex = 0;
      // 
      // MainView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(800, 500);
      this.Controls.Add(this.mainSplit);
      this.Controls.Add(this.toolStrip1);
      this.Name = "MainView";
      this.Text = "License Manager";
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.mainSplit.Panel1.ResumeLayout(false);
      this.mainSplit.Panel2.ResumeLayout(false);
      this.mainSplit.ResumeLayout(false);
      this.contentSplit.Panel1.ResumeLayout(false);
      this.contentSplit.Panel2.ResumeLayout(false);
      this.contentSplit.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.licenseGrid)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton activateButton;
    private System.Windows.Forms.ToolStripButton deactivateButton;
    private System.Windows.Forms.ToolStripButton synchronizeButton;
    private System.Windows.Forms.SplitContainer mainSplit;
    private System.Windows.Forms.SplitContainer contentSplit;
    private System.Windows.Forms.ListBox containerList;
    private System.Windows.Forms.DataGridView licenseGrid;
    private JalvoNix.Desktop.LicenseManager.UI.LogPresenter.LogPresenterView logView;
  }
}
