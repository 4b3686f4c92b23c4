/*
 * Applies alignment, merge and word-wrap changes to a cell range as an undoable spreadsheet
 * command. A caller fills an IZCommandAlignmentData with Init and then Change* calls, each of
 * which sets a new value and a flag; Execute acts only on flagged properties. For each flagged
 * property it saves the range-wide value into the shared data object, records through AddObject
 * every cell whose own value differs, and then sets the new value on the whole range. Undo replays
 * this in reverse: first the saved range-wide value, then the recorded cells.
 */
using System;
using System.Linq;
using System.Text;
using SpreadsheetGear;
using SpreadsheetGear.Windows;
using NortaRa;

namespace NortaRa
{
    #region IZCommandAlignmentData
    /// <summary>
    /// Carries the requested changes into IZCommandAlignment and, after Execute, the old range-wide
    /// values that Undo needs. Both methods write to the same instance, so it belongs to one
    /// command.
    /// </summary>
    public class IZCommandAlignmentData
    {
        internal bool m_fHorzAlignmentChanged;
        internal HAlign m_alignHorz;
        internal HAlign m_alignHorzOld;
        internal bool m_fVertAlignmentChanged;
        internal VAlign m_alignVert;
        internal VAlign m_alignVertOld;
        internal bool m_fMergeCellsChanged;
        internal bool m_fMergeCells;
        internal bool m_fMergeCellsOld;
        internal bool m_fWordWrapChanged;
        internal bool m_fWordWrap;
        internal bool m_fWordWrapOld;
        /// <summary>
        /// Copies the range's current settings and clears all four flags. Change* calls must
        /// therefore come after it, because a Change* call made earlier is forgotten.
        /// </summary>
        public void Init(IRange _range) 
        {
            m_alignHorz = _range.HorizontalAlignment;
            m_alignVert = _range.VerticalAlignment;
            m_fMergeCells = _range.MergeCells;
            m_fWordWrap = _range.WrapText;

            m_fHorzAlignmentChanged = false;
            m_fVertAlignmentChanged = false;
            m_fMergeCellsChanged = false;
            m_fWordWrapChanged = false;
        }
        /// <summary>
        /// Marks horizontal alignment for Execute; the other three setters follow the same
        /// value-plus-flag pattern.
        /// </summary>
        public void ChangeHorzAlignment(HAlign _align)
        {
            m_alignHorz = _align;
            m_fHorzAlignmentChanged = true;
        }
        public void ChangeVertAlignment(VAlign _align)
        {
            m_alignVert = _align;
            m_fVertAlignmentChanged = true;
        }
        public void ChangeMergeCells(bool _fMergeCells)
        {
            m_fMergeCells = _fMergeCells;
            m_fMergeCellsChanged = true;
        }
        public void ChangeWordWrap(bool _fWordWrap)
        {
            m_fWordWrap = _fWordWrap;
            m_fWordWrapChanged = true;
        }
    }

    #endregion // IZCommandAlignmentData

    #region IZCommandAlignment
    public class IZCommandAlignment : IZCommand
    {
        #region Members
        /// <summary>
        /// Holds the caller's data object; Execute also writes the old values into it for Undo.
        /// </summary>
        private IZCommandAlignmentData m_data;
        #endregion // Members

        #region Constructor
        public IZCommandAlignment(SpreadsheetGear.Windows.Forms.WorkbookView _workbookView,
            IRange _range, IZCommandAlignmentData _data) : base(_workbookView, _range)
        {
            m_data = _data;
        }

        #endregion // Constructor

        #region DisplayText
        public override string DisplayText
        {
            get
            {
                return IZLocalization.IZResourceManager.GetString("JalvoNix.CommandAlignment");
            }
        }
        #endregion // DisplayText

        #region Execute
        protected override bool Execute()
        {
            bool fRes = true;
            try
            {
                // Limits the per-cell scan to columns that contain data by intersecting the target
                // with the used range's entire columns. A selection of whole rows is therefore
                // scanned only across the used columns.
                IRange rangeUsed = m_workbookView.ActiveWorksheet.UsedRange;
                IRange rangeToProcess = m_range.Intersect(rangeUsed.EntireColumn);
                // When there is no overlap the intersection is null, and the scan falls back to
                // the full target range.
                if (rangeToProcess == null)
                    rangeToProcess = m_range;

                if (m_data.m_fHorzAlignmentChanged)
                {
                    // Saved before the assignment below, because Undo restores this value to the
                    // whole range before putting back individual cells.
                    m_data.m_alignHorzOld = m_range.HorizontalAlignment;
                    // Only cells that differ from the range-wide value are recorded, with their
                    // sheet row and column. For example, if the range reports Left and B1 is
                    // Right, only (B1, Right) is stored; Undo then returns A1 to Left through the
                    // range and B1 to Right through the record.
                    for (int iRow = 0; iRow < rangeToProcess.RowCount; iRow++)
                        for (int iClm = 0; iClm < rangeToProcess.ColumnCount; iClm++)
                            if (rangeToProcess[iRow, iClm].HorizontalAlignment != m_range.HorizontalAlignment)
                                AddObject(IZCommandCriteria.HorizontalAlignment, rangeToProcess[iRow, iClm].Row, rangeToProcess[iRow, iClm].Column,
                                    rangeToProcess[iRow, iClm].HorizontalAlignment);
                    m_range.HorizontalAlignment = m_data.m_alignHorz;
                }
                // Repeats the save, record and apply steps of horizontal alignment; the next two
                // flagged properties do the same.
                if (m_data.m_fVertAlignmentChanged)
                {
                    m_data.m_alignVertOld = m_range.VerticalAlignment;
                    for (int iRow = 0; iRow < rangeToProcess.RowCount; iRow++)
                        for (int iClm = 0; iClm < rangeToProcess.ColumnCount; iClm++)
                            if (rangeToProcess[iRow, iClm].VerticalAlignment != m_range.VerticalAlignment)
                                AddObject(IZCommandCriteria.VerticalAlignment, rangeToProcess[iRow, iClm].Row, rangeToProcess[iRow, iClm].Column,
                                    rangeToProcess[iRow, iClm].VerticalAlignment);
                    m_range.VerticalAlignment = m_data.m_alignVert;
                }
                if (m_data.m_fMergeCellsChanged)
                {
                    m_data.m_fMergeCellsOld = m_range.MergeCells;
                    for (int iRow = 0; iRow < rangeToProcess.RowCount; iRow++)
                        for (int iClm = 0; iClm < rangeToProcess.ColumnCount; iClm++)
                            if (rangeToProcess[iRow, iClm].MergeCells != m_range.MergeCells)
                                AddObject(IZCommandCriteria.MergeCells, rangeToProcess[iRow, iClm].Row, rangeToProcess[iRow, iClm].Column,
                                    rangeToProcess[iRow, iClm].MergeCells);
                    m_range.MergeCells = m_data.m_fMergeCells;
                }
                if (m_data.m_fWordWrapChanged)
                {
                    m_data.m_fWordWrapOld = m_range.WrapText;
                    for (int iRow = 0; iRow < rangeToProcess.RowCount; iRow++)
                        for (int iClm = 0; iClm < rangeToProcess.ColumnCount; iClm++)
                            if (rangeToProcess[iRow, iClm].WrapText != m_range.WrapText)
                                AddObject(IZCommandCriteria.WordWrap, rangeToProcess[iRow, iClm].Row, rangeToProcess[iRow, iClm].Column,
                                    rangeToProcess[iRow, iClm].WrapText);
                    m_range.WrapText = m_data.m_fWordWrap;
                }
            }
            catch (Exception e)
            {
                // Any exception skips the remaining steps and reports failure; properties already
                // set are not rolled back here.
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
                if (m_data.m_fHorzAlignmentChanged)
                {
                    // The range-wide value must be written before the per-cell loop, or it would
                    // overwrite the cell values just restored.
                    m_range.HorizontalAlignment = m_data.m_alignHorzOld;
                    if (CommandData != null)
                    {
                        // Records are filtered by criterion because one CommandData list holds
                        // entries for all four properties. The cast must match the boxed type that
                        // AddObject stored.
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.HorizontalAlignment)
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].HorizontalAlignment = (HAlign)data.Object;
                    }
                }
                if (m_data.m_fVertAlignmentChanged)
                {
                    m_range.VerticalAlignment = m_data.m_alignVertOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.VerticalAlignment)
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].VerticalAlignment = (VAlign)data.Object;
                    }
                }
                if (m_data.m_fMergeCellsChanged)
                {
                    m_range.MergeCells = m_data.m_fMergeCellsOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.MergeCells)
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].MergeCells = (bool)data.Object;
                    }
                }
                if (m_data.m_fWordWrapChanged)
                {
                    m_range.WrapText = m_data.m_fWordWrapOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                            if (data.Criteria == IZCommandCriteria.WordWrap)
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].WrapText = (bool)data.Object;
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
    #endregion //IZCommandAlignment
}
