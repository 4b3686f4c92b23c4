/*
 * Extends SpreadsheetGear's command manager so that undo and redo captions come from localized
 * resources and listeners are told about every executed command. GetCommandDisplayText is the
 * single translation path for both captions. Execute forwards to the base class and then raises
 * CommandExecuted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace NortaRa
{
    #region IZCommandManager
    public class IZCommandManager : SpreadsheetGear.Windows.Forms.CommandManager
    {
        #region Members
        protected SpreadsheetGear.Windows.Forms.WorkbookView m_workbookView;
        #endregion // Members

        #region Constructor
        public
        IZCommandManager(SpreadsheetGear.Windows.Forms.WorkbookView _workbookView)
            : base(_workbookView.ActiveWorkbookSet) 
        {
            m_workbookView = _workbookView;
        }
        #endregion // Constructor

        #region DisplayText
        /// <summary>
        /// Undo Display Text
        /// </summary>
        new public string UndoDisplayText
        {
            get
            {
                // Declared with new, so callers get the localized text only when they hold an
                // IZCommandManager reference, not a base CommandManager reference.
                return GetCommandDisplayText(base.UndoDisplayText, true);
            }
        }
        /// <summary>
        /// Redo Display Text
        /// </summary>
        new public string RedoDisplayText
        {
            get
            {
                return GetCommandDisplayText(base.RedoDisplayText, false);
            }
        }
        public string GetCommandDisplayText(string _strText, bool _fUndo)
        {
            string strRes = _strText;
            string strUndoRedo = _fUndo ? "Undo " : "Redo ";
            // Removes the first occurrence of "Undo " or "Redo " wherever it sits; for example,
            // "Undo Entry 'A1'" becomes "Entry 'A1'".
            int iRes = strRes.IndexOf(strUndoRedo);
            if (iRes >= 0)
                strRes = strRes.Remove(iRes, strUndoRedo.Length);
            string strKey = IZLocalization.IZResourceManager.GetUndoDisplayTextKey(strRes);
            // Without a mapped key, the stripped English text remains. Cell entries are then
            // caught by the prefix test below and given the localized cell-contents caption.
            if (strKey != null)
                strRes = IZLocalization.IZResourceManager.GetString("JalvoNix." + strKey);
            if (strRes.StartsWith("Entry '"))
                strRes = IZLocalization.IZResourceManager.GetString("JalvoNix.CommandCellContents");
            return strRes;
        }
        #endregion // DisplayText

        #region CommandExecuted
        public event IZCommandEventHandler CommandExecuted;
        #endregion // CommandExecuted

        #region Execute
        public override bool Execute(Command _command)
        {
            bool fRes = base.Execute(_command);
            // Raised after the base call, whatever its result, with the command that was passed
            // in.
            if (CommandExecuted != null)
                CommandExecuted(this, new IZCommandEventArgs(_command));
            return fRes;
        }
        #endregion // Execute
    }
    #endregion // IZCommandManager
}
