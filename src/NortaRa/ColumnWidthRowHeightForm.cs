/*
 * Modal dialog that asks for one positive number, used for either a row height or a column width
 * depending on the flag given to the constructor. The constructor takes the window title from one
 * of two hidden labels and shows the matching caption label. Load then points the help provider at
 * a page chosen by the same flag. OK closes the dialog only after the text parses to a number
 * above zero, and callers then read the result through Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IZLocalization;

namespace NortaRa
{
	public class ColumnWidthRowHeightForm : Form
	{
		private bool m_fRowHeight;
		private NortaRaController m_ctrllr;
		private IContainer components;
		private Button btnOK;
		private Button btnCancel;
		private Label lblWidth;
		private TextBox etfValue;
		private Label lblHeight;
		private Label lblRowHeight;
		private Label lblColumnWidth;
		private HelpProvider hlpProvider;

		public ColumnWidthRowHeightForm(NortaRaController _ctrllr, bool _fRowHeight)
		{
			m_ctrllr = _ctrllr;
			m_fRowHeight = _fRowHeight;
			InitializeComponent();
			// The title is copied from lblRowHeight or lblColumnWidth, so this must run after
			// InitializeComponent has applied the localized resources to those labels.
			this.Text = _fRowHeight ? lblRowHeight.Text : lblColumnWidth.Text;
			if (_fRowHeight)
			{
				lblHeight.Visible = true;
				lblWidth.Visible = false;
			}
			else
			{
				lblHeight.Visible = false;
				lblWidth.Visible = true;
			}
		}

		private void ColumnWidthRowHeightForm_Load(object _sender, EventArgs _e)
		{
			if (m_fRowHeight)
			{
				hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "DataZoom/Sizing_Rows_and_Columns_Using_Menu_Commands.html".ToLower();
			}
			else
			{
				hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "DataZoom/Breite_von_Spalten_per_Menue_festlegen.html".ToLower();
			}
		}

		public double Value
		{
			// Parses with the current culture and throws FormatException on text that does not
			// parse, so read this only after the dialog has returned OK.
			get { return Convert.ToDouble(this.etfValue.Text); }
			set { this.etfValue.Text = value.ToString(); }
		}

		private void btnOK_Click(object _sender, EventArgs _e)
		{
			try
			{
				// Zero, negative and unparsable text all land in the catch, which shows the error
				// and keeps the dialog open with focus on the box; Cancel needs no handler because
				// btnCancel carries DialogResult.Cancel.
				if (Convert.ToDouble(etfValue.Text) <= 0.0)
					throw new InvalidOperationException();
				this.DialogResult = DialogResult.OK;
			}
			catch
			{
				IZErrorManager.ShowErrorMessageBox(IZResourceManager.GetString("Error.InvalidNumber"));
				etfValue.Focus();
			}
		}

		private void ColumnWidthRowHeightForm_HelpRequested(object _sender, HelpEventArgs _hlpevent)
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnWidthRowHeightForm));
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.lblWidth = new Label();
			this.etfValue = new TextBox();
			this.lblHeight = new Label();
			this.lblRowHeight = new Label();
			this.lblColumnWidth = new Label();
			this.hlpProvider = new HelpProvider();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// lblWidth
			// 
			resources.ApplyResources(this.lblWidth, "lblWidth");
			this.lblWidth.Name = "lblWidth";
			// 
			// etfValue
			// 
			resources.ApplyResources(this.etfValue, "etfValue");
			this.etfValue.Name = "etfValue";
			// 
			// lblHeight
			// 
			resources.ApplyResources(this.lblHeight, "lblHeight");
			this.lblHeight.Name = "lblHeight";
			// 
			// lblRowHeight
			// 
			resources.ApplyResources(this.lblRowHeight, "lblRowHeight");
			this.lblRowHeight.Name = "lblRowHeight";
			// 
			// lblColumnWidth
			// 
			resources.ApplyResources(this.lblColumnWidth, "lblColumnWidth");
			this.lblColumnWidth.Name = "lblColumnWidth";
			// 
			// ColumnWidthRowHeightForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.lblColumnWidth);
			this.Controls.Add(this.lblRowHeight);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.etfValue);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.hlpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColumnWidthRowHeightForm";
			this.hlpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			this.ShowInTaskbar = false;
			this.HelpRequested += new HelpEventHandler(this.ColumnWidthRowHeightForm_HelpRequested);
			this.Load += new EventHandler(this.ColumnWidthRowHeightForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
