/*
 * Modal dialog that asks whether deleting cells should shift the remaining cells up or left; OK
 * closes it with DialogResult.OK and callers then read DeleteShiftDirection. Load sets the help
 * page, and HelpRequested passes the controller's product name as the help title.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SpreadsheetGear;
using IZLocalization;

namespace NortaRa
{
	public class DeleteCellsForm : Form
	{
		private NortaRaController m_ctrllr;
		private IContainer components;
		private Button btnOK;
		private Button btnCancel;
		private GroupBox grpOrientation;
		private RadioButton rbnShiftUp;
		private RadioButton rbnShiftLeft;
		private HelpProvider hlpProvider;

		public DeleteCellsForm(NortaRaController _ctrllr)
		{
			m_ctrllr = _ctrllr;
			InitializeComponent();
		}

		private void btnOK_Click(object _sender, System.EventArgs _e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void DeleteCellsForm_Load(object _sender, System.EventArgs _e)
		{
			hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "DataZoom/Clearing_and_Deleting_Cells_Rows_and_Columns.html".ToLower();
		}

		public DeleteShiftDirection DeleteShiftDirection
		{
			get
			{
				// Up is checked by default in InitializeComponent, so every state other than Left
				// being checked maps to Up.
				return rbnShiftLeft.Checked ? DeleteShiftDirection.Left : DeleteShiftDirection.Up;
			}
		}

		private void DeleteCellsForm_HelpRequested(object _sender, HelpEventArgs _hlpevent)
		{
			HtmlHelpInterop.SetHelpTitle(hlpProvider.HelpNamespace, m_ctrllr.ProductName);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeleteCellsForm));
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.grpOrientation = new GroupBox();
			this.rbnShiftUp = new RadioButton();
			this.rbnShiftLeft = new RadioButton();
			this.hlpProvider = new HelpProvider();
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
			this.btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// grpOrientation
			// 
			this.grpOrientation.Controls.Add(this.rbnShiftUp);
			this.grpOrientation.Controls.Add(this.rbnShiftLeft);
			resources.ApplyResources(this.grpOrientation, "grpOrientation");
			this.grpOrientation.Name = "grpOrientation";
			this.grpOrientation.TabStop = false;
			// 
			// rbnShiftUp
			// 
			resources.ApplyResources(this.rbnShiftUp, "rbnShiftUp");
			this.rbnShiftUp.Checked = true;
			this.rbnShiftUp.Name = "rbnShiftUp";
			this.rbnShiftUp.TabStop = true;
			this.rbnShiftUp.UseVisualStyleBackColor = true;
			// 
			// rbnShiftLeft
			// 
			resources.ApplyResources(this.rbnShiftLeft, "rbnShiftLeft");
			this.rbnShiftLeft.Name = "rbnShiftLeft";
			this.rbnShiftLeft.TabStop = true;
			this.rbnShiftLeft.UseVisualStyleBackColor = true;
			// 
			// DeleteCellsForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.grpOrientation);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.hlpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.hlpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeleteCellsForm";
			this.hlpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			this.ShowInTaskbar = false;
			this.HelpRequested += new HelpEventHandler(this.DeleteCellsForm_HelpRequested);
			this.Load += new System.EventHandler(this.DeleteCellsForm_Load);
			this.grpOrientation.ResumeLayout(false);
			this.grpOrientation.PerformLayout();
			this.ResumeLayout(false);
		}
	}

}
