/*
 * Changes column widths, row heights, autofit and hidden state of a range as one undoable command
 * with a caption supplied by the caller. IZCommandRangeData collects what to do: each Change* or
 * Set* call raises a flag. Execute then handles every flagged operation in a fixed order: width,
 * height, autofit columns, autofit rows, then hide and unhide. For each operation it saves the
 * range-wide value into the data object, records through AddObject each column or row whose own
 * value differs, and then applies the change. Undo restores the saved value and then the recorded
 * columns or rows.
 */
using System;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace NortaRa
{
    #region IZCommandRangeData
    /// <summary>
    /// Flags start false, so a new instance requests nothing. The *Old fields are filled by Execute
    /// for Undo, which ties one instance to one command.
    /// </summary>
    public class IZCommandRangeData
    {
        /// <summary>
        /// Each property pairs a Changed flag, checked by Execute and Undo, with a new value and an
        /// Old value saved during Execute.
        /// </summary>
        internal bool m_fColumnWidthChanged;
        internal double m_rColumnWidth;
        internal double m_rColumnWidthOld;
        internal bool m_fRowHeightChanged;
        internal double m_rRowHeight;
        internal double m_rRowHeightOld;
        internal bool m_fOptimalRowHeightChanged;
        internal bool m_fOptimalColumnWidthChanged;
        internal bool m_fColumnHideChanged;
        internal bool m_fColumnUnhideChanged;
        internal bool m_fColumnHidden;
        internal bool m_fColumnHiddenOld;
        internal bool m_fRowHideChanged;
        internal bool m_fRowUnhideChanged;
        internal bool m_fRowHidden;
        internal bool m_fRowHiddenOld;
        public void ChangeColumnWidth(double _rColumnWidth)
        {
            m_rColumnWidth = _rColumnWidth;
            m_fColumnWidthChanged = true;
        }
        public void ChangeRowHeight(double _rRowHeight)
        {
            m_rRowHeight = _rRowHeight;
            m_fRowHeightChanged = true;
        }
        /// <summary>
        /// Autofit needs no value: Execute records the current sizes and calls AutoFit, and Undo
        /// treats it like an explicit width or height change.
        /// </summary>
        public void SetOptimalRowHeight()
        {
            m_fOptimalRowHeightChanged = true;
        }
        public void SetOptimalColumnWidth()
        {
            m_fOptimalColumnWidthChanged = true;
        }
        /// <summary>
        /// Column hide and unhide have separate flags, each with its own record criterion, so Undo
        /// restores only the records of the operation that ran.
        /// </summary>
        public void ChangeColumnHide()
        {
            m_fColumnHideChanged = true;
            m_fColumnHidden = true;
        }
        public void ChangeColumnUnhide()
        {
            m_fColumnUnhideChanged = true;
            m_fColumnHidden = false;
        }

        public void ChangeRowHide()
        {
            m_fRowHideChanged = true;
            m_fRowHidden = true;
        }
        public void ChangeRowUnhide()
        {
            m_fRowUnhideChanged = true;
            m_fRowHidden = false;
        }

    }
    #endregion // IZCommandRangeData

    #region IZCommandRange
    public class IZCommandRange : IZCommand
    {
        #region Members
        private IZCommandRangeData m_data;
        /// <summary>
        /// Returned as DisplayText exactly as given; unlike the other commands, no resource lookup
        /// is done.
        /// </summary>
        private string m_strDisplayText;
        #endregion // Members

        #region Constructor
        public IZCommandRange(SpreadsheetGear.Windows.Forms.WorkbookView _workbookView,
            IRange _range, IZCommandRangeData _data, string _strDisplayText) : base(_workbookView, _range)
        {
            m_data = _data;
            m_strDisplayText = _strDisplayText;
        }

        #endregion // Constructor

        #region DisplayText
        public override string DisplayText
        {
            get
            {
                return m_strDisplayText;
            }
        }
        #endregion // DisplayText

        #region Execute
        protected override bool Execute()
        {
            bool fRes = true;
            try
            {

                if (m_data.m_fColumnWidthChanged)
                {
                    m_data.m_rColumnWidthOld = m_range.ColumnWidth;
                    // Records use -1 for the unused axis and the column's position inside the
                    // range, not its sheet column. For example, for C:E where only E differs, the
                    // record is (-1, 2, width of E), and Undo reaches that column again through
                    // m_range[0, 2].
                    for (int i = 0; i < m_range.ColumnCount; i++)
                        if (m_range[0, i].EntireColumn.ColumnWidth != m_range.ColumnWidth)
                            AddObject(IZCommandCriteria.ColumnWidth, -1, i, m_range[0, i].EntireColumn.ColumnWidth);
                    m_range.ColumnWidth = m_data.m_rColumnWidth;
                }
                if (m_data.m_fRowHeightChanged)
                {
                    m_data.m_rRowHeightOld = m_range.RowHeight;
                    // Rows are recorded as (i, -1, height), with i relative to the range's first
                    // row.
                    for (int i = 0; i < m_range.RowCount; i++)
                        if (m_range[i, 0].EntireRow.RowHeight != m_range.RowHeight)
                            AddObject(IZCommandCriteria.RowHeight, i, -1, m_range[i, 0].EntireRow.RowHeight);
                    m_range.RowHeight = m_data.m_rRowHeight;
                }
                if (m_data.m_fOptimalColumnWidthChanged)
                {
                    // Records under ColumnWidth like an explicit change, so the shared undo branch
                    // can restore the widths that AutoFit altered.
                    m_data.m_rColumnWidthOld = m_range.ColumnWidth;
                    for (int i = 0; i < m_range.ColumnCount; i++)
                        if (m_range[0, i].EntireColumn.ColumnWidth != m_range.ColumnWidth)
                            AddObject(IZCommandCriteria.ColumnWidth, -1, i, m_range[0, i].EntireColumn.ColumnWidth);
                    m_range.EntireColumn.Columns.AutoFit();
                }
                if (m_data.m_fOptimalRowHeightChanged)
                {
                    m_data.m_rRowHeightOld = m_range.RowHeight;
                    for (int i = 0; i < m_range.RowCount; i++)
                        if (m_range[i, 0].EntireRow.RowHeight != m_range.RowHeight)
                            AddObject(IZCommandCriteria.RowHeight, i, -1, m_range[i, 0].EntireRow.RowHeight);
                    m_range.EntireRow.Rows.AutoFit();
                }

                // Hidden is read and set on the whole range for columns and rows alike. The
                // recorded entries are told apart by criterion and by which axis holds -1.
                if (m_data.m_fColumnHideChanged)
                {
                    m_data.m_fColumnHiddenOld = m_range.Hidden;
                    for (int i = 0; i < m_range.ColumnCount; i++)
                        if (m_range[0, i].EntireColumn.Hidden != m_range.Hidden)
                            AddObject(IZCommandCriteria.ColumnHide, -1, i, m_range[0, i].EntireColumn.Hidden);
                    m_range.Hidden = true;
                }
                if (m_data.m_fColumnUnhideChanged)
                {
                    m_data.m_fColumnHiddenOld = m_range.Hidden;
                    for (int i = 0; i < m_range.ColumnCount; i++)
                        if (m_range[0, i].EntireColumn.Hidden != m_range.Hidden)
                            AddObject(IZCommandCriteria.ColumnUnhide, -1, i, m_range[0, i].EntireColumn.Hidden);
                    m_range.Hidden = false;
                }

                if (m_data.m_fRowHideChanged)
                {
                    m_data.m_fRowHiddenOld = m_range.Hidden;
                    for (int i = 0; i < m_range.RowCount; i++)
                        if (m_range[i, 0].EntireRow.Hidden != m_range.Hidden)
                            AddObject(IZCommandCriteria.RowHide, i, -1, m_range[i, 0].EntireRow.Hidden);
                    m_range.Hidden = true;
                }
                if (m_data.m_fRowUnhideChanged)
                {
                    m_data.m_fRowHiddenOld = m_range.Hidden;
                    for (int i = 0; i < m_range.RowCount; i++)
                        if (m_range[i, 0].EntireRow.Hidden != m_range.Hidden)
                            AddObject(IZCommandCriteria.RowUnhide, i, -1, m_range[i, 0].EntireRow.Hidden);
                    m_range.Hidden = false;
                }
            }
            catch (Exception e)
            {
                // Any exception stops the remaining operations and reports failure; whatever was
                // already applied stays in place.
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
                // Autofit shares this branch because it stored the same ColumnWidth records and
                // old width.
                if (m_data.m_fColumnWidthChanged || m_data.m_fOptimalColumnWidthChanged)
                {
                    // Applied before the record loop; each recorded column then gets its own
                    // earlier width back.
                    m_range.ColumnWidth= m_data.m_rColumnWidthOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.ColumnWidth)
                                m_range[0, data.Column].EntireColumn.ColumnWidth = (double)data.Object;
                    }
                }
                // Heights follow the same order: the range-wide value first, then each recorded
                // row.
                if (m_data.m_fRowHeightChanged || m_data.m_fOptimalRowHeightChanged)
                {
                    m_range.RowHeight = m_data.m_rRowHeightOld;
                    if (CommandData != null)
                        {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.RowHeight)
                                m_range[data.Row, 0].EntireRow.RowHeight = (double)data.Object;
                    }
                }
                // Each hide or unhide branch filters by its own criterion, so records from a
                // different operation are left alone.
                if (m_data.m_fColumnHideChanged)
                {
                    m_range.Hidden = m_data.m_fColumnHiddenOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.ColumnHide)
                                m_range[0, data.Column].EntireColumn.Hidden = (bool)data.Object;
                    }
                }
                if (m_data.m_fColumnUnhideChanged)
                {
                    m_range.Hidden = m_data.m_fColumnHiddenOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.ColumnUnhide)
                                m_range[0, data.Column].EntireColumn.Hidden = (bool)data.Object;
                    }
                }
                if (m_data.m_fRowHideChanged)
                {
                    // Row branches mirror the column ones, restoring through EntireRow with the
                    // recorded range-relative row index.
                    m_range.Hidden = m_data.m_fRowHiddenOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.RowHide)
                                m_range[data.Row, 0].EntireRow.Hidden = (bool)data.Object;
                    }
                }
                if (m_data.m_fRowUnhideChanged)
                {
                    m_range.Hidden = m_data.m_fRowHiddenOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.RowUnhide)
                                m_range[data.Row, 0].EntireRow.Hidden = (bool)data.Object;
                    }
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
    #endregion //IZCommandRange
}
