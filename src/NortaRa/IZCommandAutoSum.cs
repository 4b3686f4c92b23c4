/*
 * Writes an =SUM formula over one range into a target cell as an undoable command, optionally
 * moving the selection. The constructor snapshots the target's current formula, so the command
 * must be created before anything else edits that cell. Undo puts the snapshot back and, when a
 * selection range was given, restores the original range as the selection.
 */
using System;
using System.Text;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace NortaRa
{
    #region IZCommandAutoSum
    public class IZCommandAutoSum : IZCommand
    {
        #region Members
        private string m_strOldValue;
        private IRange m_rangeToChange;
        private IRange m_rangeToCalculate;
        private IRange m_rangeToSelect;
        #endregion // Members

        #region Constructor
        public
        IZCommandAutoSum(WorkbookView _workbookView, IRange _range, IRange _rangeToChange, IRange _rangeToCalculate, 
            IRange _rangeToSelect) :
            base (_workbookView, _range)
        {
            m_rangeToChange = _rangeToChange;
            m_rangeToSelect = _rangeToSelect;
            m_rangeToCalculate = _rangeToCalculate;
            m_strOldValue = _rangeToChange.Formula;
        }
        #endregion // Constructor

        #region DisplayText
        public override string DisplayText
        {
            get
            {
                return IZLocalization.IZResourceManager.GetString("JalvoNix.CommandAutoSum");
            }
        }
        #endregion // DisplayText

        #region Execute/Undo 
        protected override bool Execute()
        {
            bool fRes = true;
            try
            {
                string strFormula = "=SUM(";
                // Produces a relative A1 address without a sheet name; for example, a column from
                // B2 to B5 yields "=SUM(B2:B5)".
                strFormula += m_rangeToCalculate.GetAddress(false, false, ReferenceStyle.A1, false, null);
                strFormula += ")";
                m_rangeToChange.Formula = strFormula;
                if (m_rangeToSelect != null)
                    m_workbookView.RangeSelection = m_rangeToSelect;
            }
            catch (Exception e)
            {
                fRes = false;
            }
            return fRes;
        }
        protected override bool Undo()
        {
            bool fRes = true;
            try
            {
                m_rangeToChange.Formula = m_strOldValue;
                // Reselection depends on whether a selection range was given, so Undo moves the
                // selection back to m_range only when Execute moved it.
                if (m_rangeToSelect != null)
                    m_workbookView.RangeSelection = m_range;
            }
            catch (Exception e)
            {
                fRes = false;
            }
            return fRes;
        }
        #endregion // Execute/Undo
    }
    #endregion // IZCommandAutoSum
}
