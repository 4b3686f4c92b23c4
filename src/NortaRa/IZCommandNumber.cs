/*
 * Sets a number format on a range as an undoable command, using the same save, record and apply
 * scheme as the alignment command. Execute saves the range-wide format, records each cell within
 * the used columns whose own format differs, and then assigns the new format to the whole range.
 * Undo writes the saved format back first and then the recorded cell formats.
 */
using System;
using System.Text;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace NortaRa
{
    #region IZCommandNumber
    public class IZCommandNumber : IZCommand
    {
        #region Members
        private string m_strFormat;
        private string m_strFormatOld;
        #endregion // Members

        #region Constructor
        public
        IZCommandNumber(WorkbookView _workbookView, IRange _range, string _strFormat) : base (_workbookView, _range)
        {
            m_strFormat = _strFormat;
        }
        #endregion // Constructor

        #region DisplayText
        public override string DisplayText
        {
            get
            {
                return IZLocalization.IZResourceManager.GetString("JalvoNix.CommandNumber");
            }
        }
        #endregion // DisplayText

        #region Execute
        protected override bool Execute()
        {
            bool fRes = true;
            try
            {
                IRange rangeUsed = m_workbookView.ActiveWorksheet.UsedRange;
                // Intersecting with the used range's entire columns limits the scan; when there is
                // no overlap, the whole target is scanned.
                IRange rangeToProcess = m_range.Intersect(rangeUsed.EntireColumn);
                if (rangeToProcess == null)
                    rangeToProcess = m_range;

                // Must be read before the assignment below, which replaces it on every cell of the
                // range.
                m_strFormatOld = m_range.NumberFormat;
                for (int iRow = 0; iRow < rangeToProcess.RowCount; iRow++)
                    for (int iClm = 0; iClm < rangeToProcess.ColumnCount; iClm++)
                        if (rangeToProcess[iRow, iClm].NumberFormat != m_range.NumberFormat)
                            AddObject(IZCommandCriteria.NumberFormat, rangeToProcess[iRow, iClm].Row, rangeToProcess[iRow, iClm].Column,
                                rangeToProcess[iRow, iClm].NumberFormat);
                m_range.NumberFormat = m_strFormat;
            }
            catch (Exception e)
            {
                fRes = false;
            }
            return fRes;
        }
        #endregion // Execute

        #region Undo
        protected override bool Undo()
        {
            bool fRes = true;
            try
            {
                // Written before the per-cell loop so that the formats the loop restores are not
                // overwritten.
                m_range.NumberFormat = m_strFormatOld;
                if (CommandData != null)
                {
                    foreach (IZCommandData data in CommandData)
                        if (data.Criteria == IZCommandCriteria.NumberFormat)
                             m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].NumberFormat = (string)data.Object;
                }
            }
            catch (Exception e)
            {
                fRes = false;
            }
            return fRes;
        }

        #endregion // Undo
    }
    #endregion //IZCommandNumber
}
