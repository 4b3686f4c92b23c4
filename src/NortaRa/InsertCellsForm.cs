using System.Windows.Forms;
using IZLocalization;
using SpreadsheetGear;

namespace NortaRa
{
    public partial class InsertCellsForm : Form
    {
        /// <summary>
        /// Used only to read the product name for the help title.
        /// </summary>
        private NortaRaController m_ctrllr;

        #region ctor

        /// <summary>
        /// Constructor for the InsertCellsForm.
        /// </summary>
        /// <param name="_ctrllr">Reference to the NortaRaController.</param>
        public InsertCellsForm(NortaRaController _ctrllr)
        {
            this.m_ctrllr = _ctrllr;

            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Callback for the Load event for InsertCellForm.
        /// </summary>
        /// <param name="_sender">Object generating the event.</param>
        /// <param name="_e">EventArgs to be passed to the callback.</param>
        private void InsertCellsForm_Load(object _sender, System.EventArgs _e)
        {
            // Sets the help page opened from this dialog. HelpRequested reads this value to set
            // the title, so it relies on Load having run.
            this.hlpProvider.HelpNamespace = IZHelpManager.GetReportHelpFileName(true) + "datazoom/inserting_cells_rows_and_columns_in_the_workbook_designer.html";
        }

        /// <summary>
        /// Callback for the Click event for btnOK.
        /// </summary>
        /// <param name="_sender">Object generating the event.</param>
        /// <param name="_e">EventArgs to be passed to the callback.</param>
        private void btnOK_Click(object _sender, System.EventArgs _e)
        {
            // Setting DialogResult closes the modal dialog with OK. Cancel is handled through
            // btnCancel's DialogResult, which is set in the designer.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Determine the relocation to apply to the selected cells.
        /// </summary>
        public InsertShiftDirection InsertShiftDirection
        {
            // Returns Right only when that button is checked, otherwise Down. Down is also the
            // button checked by default.
            get
            {
                if (rbnShiftRight.Checked)
                {
                    return InsertShiftDirection.Right;
                }
                else
                {
                    return InsertShiftDirection.Down;
                }
            }
        }

        #endregion

        #region HelpRequested Handler

        /// <summary>
        /// Callback for the HelpRequested event that sets the help file title.
        /// </summary>
        /// <param name="_sender">Object generating the event.</param>
        /// <param name="_hlpevent">EventArgs to be passed to the callback.</param>
        private void InsertCellsForm_HelpRequested(object _sender, System.Windows.Forms.HelpEventArgs _hlpevent)
        {
            HtmlHelpInterop.SetHelpTitle(hlpProvider.HelpNamespace, this.m_ctrllr.ProductName);
        }
        #endregion
    }
}
