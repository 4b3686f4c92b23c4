/*
 * Applies a font change described by a shared data object to a worksheet range as an undoable
 * command, and reverses it. Execute handles each attribute flagged as changed (name, size, bold,
 * italic, underline, strikethrough, color) the same way: it saves the range-wide value into the
 * data object, records through AddObject each cell whose own value differs from that range-wide
 * value, then sets the new value on the whole range. Undo walks the same flags, first restoring
 * the saved range-wide value and then replaying the recorded per-cell values from CommandData, so
 * cells that differed before get their own values back. Both methods report failure by returning
 * false instead of throwing.
 */
using IZLocalization;
using SpreadsheetGear;

namespace NortaRa
{
    /// <summary>
    /// The command uses the base class's m_workbookView, m_range, AddObject and CommandData;
    /// per-cell undo records go in through AddObject and come back through CommandData, told apart
    /// by their IZCommandCriteria value.
    /// </summary>
    public class IZCommandFont : IZCommand
    {
        /// <summary>
        /// Holds the requested new values and the Changed flags; Execute also writes the previous
        /// range-wide values into it and Undo reads them back, so the same instance must be kept
        /// between the two calls.
        /// </summary>
        private IZCommandFontData m_data;

        /// <summary>
        /// Stays empty until Execute names the change; DisplayText falls back to the default text
        /// while it is empty.
        /// </summary>
        private string m_strDisplayText = string.Empty;
        private string m_strDisplayTextDefault = IZResourceManager.GetString("JalvoNix.CommandFont");

        #region ctor

        /// <summary>
        /// The range given here is the one whose font is changed, and _data is kept by reference,
        /// so values Execute writes into it are visible to the caller.
        /// </summary>
        public IZCommandFont(SpreadsheetGear.Windows.Forms.WorkbookView _workbookView, IRange _range, IZCommandFontData _data)
            : base(_workbookView, _range)
        {
            m_data = _data;
        }

        #endregion

        #region IZCommand Overrides

        public override string DisplayText
        {
            get
            {
                // Before Execute runs, or when no attribute was flagged, the generic font-command
                // text is returned.
                if (string.IsNullOrEmpty(m_strDisplayText))
                {
                    return m_strDisplayTextDefault;
                }
                else
                {
                    return m_strDisplayText;
                }
            }
        }

        protected void SetDisplayText(string _strDisplayText)
        {
            // Only the first call stores its text; a later call in the same Execute finds the
            // field set and replaces it with the default. Example: changing name and size stores
            // the name text, then the size step puts back the generic text, so a change of two or
            // more attributes shows the generic label.
            if (string.IsNullOrEmpty(m_strDisplayText))
            {
                m_strDisplayText = _strDisplayText;
            }
            else
            {
                m_strDisplayText = m_strDisplayTextDefault;
            }
        }

        protected override bool Execute()
        {
            bool fSuccess = true;

            try
            {
                IRange rangeUsed = m_workbookView.ActiveWorksheet.UsedRange;
                // Intersecting with the entire columns of the used range keeps the rows of m_range
                // but drops columns outside the used area, which limits the per-cell scan.
                // Example: m_range B1:F10 with used range A1:C5 gives B1:C10.
                IRange rangeToProcess = m_range.Intersect(rangeUsed.EntireColumn);

                // When m_range shares no column with the used range, the intersection is null and
                // the whole selection is scanned instead.
                if (rangeToProcess == null)
                {
                    rangeToProcess = m_range;
                }

                if (m_data.m_fFontNameChanged)
                {
                    // The range-level value is captured before the scan; cells that already match
                    // it need no record, because restoring it on the whole range restores them
                    // too.
                    m_data.m_strFontNameOld = m_range.Font.Name;

                    // Indexes here are relative to rangeToProcess, while the Row and Column passed
                    // to AddObject are absolute worksheet positions, which Undo later uses with
                    // Cells.
                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Name != m_range.Font.Name)
                            {
                                AddObject(IZCommandCriteria.FontName, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Name);
                            }
                        }
                    }

                    // The new value is set only after the scan, because the scan compares each
                    // cell against the range's value before the change.
                    m_range.Font.Name = m_data.m_strFontName;
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFontName"));
                }

                if (m_data.m_fFontSizeChanged)
                {
                    m_data.m_rFontSizeOld = m_range.Font.Size;

                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Size != m_range.Font.Size)
                            {
                                AddObject(IZCommandCriteria.FontSize, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Size);
                            }
                        }
                    }

                    m_range.Font.Size = m_data.m_rFontSize;
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFontSize"));
                }

                if (m_data.m_fBoldChanged)
                {
                    m_data.m_fBoldOld = m_range.Font.Bold;

                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Bold != m_range.Font.Bold)
                            {
                                AddObject(IZCommandCriteria.FontBold, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Bold);
                            }
                        }
                    }

                    m_range.Font.Bold = m_data.m_fBold;
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFontBold"));
                }

                if (m_data.m_fItalicChanged)
                {
                    m_data.m_fItalicOld = m_range.Font.Italic;

                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Italic != m_range.Font.Italic)
                            {
                                AddObject(IZCommandCriteria.FontItalic, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Italic);
                            }
                        }
                    }

                    m_range.Font.Italic = m_data.m_fItalic;
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFontItalic"));
                }

                if (m_data.m_fUnderlineChanged)
                {
                    // At range level only whether underline was on is kept; the exact
                    // UnderlineStyle of each differing cell is recorded in the loop below.
                    m_data.m_fUnderlineOld = m_range.Font.Underline != UnderlineStyle.None;

                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Underline != m_range.Font.Underline)
                            {
                                AddObject(IZCommandCriteria.FontUnderline, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Underline);
                            }
                        }
                    }

                    // The data object holds underline as a bool, so true maps to Single and false
                    // to None.
                    m_range.Font.Underline = m_data.m_fUnderline == true ? UnderlineStyle.Single : UnderlineStyle.None;
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFontUnderline"));
                }

                if (m_data.m_fStrikeThroughChanged)
                {
                    m_data.m_fStrikeThroughOld = m_range.Font.Strikethrough;

                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Strikethrough != m_range.Font.Strikethrough)
                            {
                                AddObject(IZCommandCriteria.FontStrikethrough, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Strikethrough);
                            }
                        }
                    }

                    m_range.Font.Strikethrough = m_data.m_fStrikeThrough;
                    // Strikethrough sets the generic command text key, not a key of its own.
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFont"));
                }

                if (m_data.m_fColorChanged)
                {
                    // The range color is converted to System.Drawing.Color to be kept in the data
                    // object and converted back to the SpreadsheetGear color type when applied or
                    // restored.
                    m_data.m_clrFontOld = (System.Drawing.Color)m_range.Font.Color;

                    for (int i = 0; i < rangeToProcess.RowCount; i++)
                    {
                        for (int j = 0; j < rangeToProcess.ColumnCount; j++)
                        {
                            IFont fontInner = rangeToProcess[i, j].Font;
                            if (fontInner.Color != m_range.Font.Color)
                            {
                                AddObject(IZCommandCriteria.FontColor, rangeToProcess[i, j].Row, rangeToProcess[i, j].Column, fontInner.Color);
                            }
                        }
                    }

                    m_range.Font.Color = (SpreadsheetGear.Drawing.Color)m_data.m_clrFont;
                    SetDisplayText(IZResourceManager.GetString("JalvoNix.CommandFontColor"));
                }
            }
            catch
            {
                // Any exception skips the remaining attributes; attributes already applied earlier
                // in the try block stay applied, and the caller only sees false.
                fSuccess = false;
            }

            return fSuccess;
        }

        protected override bool Undo()
        {
            bool fSuccess = true;
            try
            {
                // Range-wide restoration must come before the per-cell loop; in the other order
                // the range assignment would overwrite the individual values just restored.
                if (m_data.m_fFontNameChanged)
                {
                    m_range.Font.Name = m_data.m_strFontNameOld;
                    // With CommandData null only the range-wide value is put back for this
                    // attribute.
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontName)
                            {
                                // Each record's Object holds the value read in Execute: a string
                                // for name, a double for size, a bool for bold, italic and
                                // strikethrough, an UnderlineStyle for underline and a
                                // SpreadsheetGear color for color; the casts in these loops depend
                                // on those types.
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Name = data.Object.ToString();
                            }
                        }
                    }
                }

                if (m_data.m_fFontSizeChanged)
                {
                    m_range.Font.Size = m_data.m_rFontSizeOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontSize)
                            {
                                // Size was recorded from IFont.Size, so the boxed value unboxes as
                                // double; any other stored type would throw and end Undo with
                                // false.
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Size = (double)data.Object;
                            }
                        }
                    }
                }

                if (m_data.m_fBoldChanged)
                {
                    m_range.Font.Bold = m_data.m_fBoldOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontBold)
                            {
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Bold = (bool)data.Object;
                            }
                        }
                    }
                }

                if (m_data.m_fItalicChanged)
                {
                    m_range.Font.Italic = m_data.m_fItalicOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontItalic)
                            {
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Italic = (bool)data.Object;
                            }
                        }
                    }
                }

                if (m_data.m_fUnderlineChanged)
                {
                    // The range-wide underline comes back as Single or None only, since just its
                    // on or off state was saved.
                    m_range.Font.Underline = m_data.m_fUnderlineOld == true ? UnderlineStyle.Single : UnderlineStyle.None;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontUnderline)
                            {
                                // Differing cells get their exact recorded UnderlineStyle back,
                                // not just on or off.
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Underline = (UnderlineStyle)data.Object;
                            }
                        }
                    }
                }

                if (m_data.m_fStrikeThroughChanged)
                {
                    m_range.Font.Strikethrough = m_data.m_fStrikeThroughOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontStrikethrough)
                            {
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Strikethrough = (bool)data.Object;
                            }
                        }
                    }
                }

                if (m_data.m_fColorChanged)
                {
                    m_range.Font.Color = (SpreadsheetGear.Drawing.Color)m_data.m_clrFontOld;
                    if (CommandData != null)
                    {
                        foreach (IZCommandData data in CommandData)
                        {
                            if (data.Criteria == IZCommandCriteria.FontColor)
                            {
                                // The recorded value is already a SpreadsheetGear color, so this
                                // cast only unboxes it, unlike the range-wide restore above, which
                                // converts from System.Drawing.Color.
                                m_workbookView.ActiveWorksheet.Cells[data.Row, data.Column].Font.Color = (SpreadsheetGear.Drawing.Color)data.Object;
                            }
                        }
                    }
                }
            }
            catch
            {
                // As in Execute, attributes restored before the exception stay restored, and the
                // remaining ones are left as they were.
                fSuccess = false;
            }

            return fSuccess;
        }
        #endregion
    }
}
