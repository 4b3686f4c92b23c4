// Stand-in for the outside spreadsheet library: undoable commands and the command manager that
// runs them and keeps the undo and redo stacks.
using System.Collections.Generic;

namespace SpreadsheetGear.Windows.Forms
{
    public enum CommandUndoSupport { UndoController }

    public abstract class Command
    {
        protected Command(IWorkbook workbook)
        {
        }

        public virtual CommandUndoSupport UndoSupport
        {
            get { return CommandUndoSupport.UndoController; }
        }

        public abstract string DisplayText { get; }

        protected internal abstract bool Execute();

        protected internal abstract bool Undo();
    }

    public static class CommandRange
    {
        // "Insert" ("Delete") on entire rows or columns, else "Insert Cells" ("Delete Cells").
        private static string Caption(IRange range, string verb)
        {
            Range r = (Range)range;
            return r.IsEntireRows || r.IsEntireColumns ? verb : verb + " Cells";
        }

        public class Insert : Command
        {
            private readonly IRange m_range;
            private readonly InsertShiftDirection m_shift;

            public Insert(IRange range, InsertShiftDirection shift)
                : base(((Range)range).Sheet.Book)
            {
                m_range = range;
                m_shift = shift;
            }

            public override string DisplayText
            {
                get { return Caption(m_range, "Insert"); }
            }

            protected internal override bool Execute()
            {
                m_range.Insert(m_shift);
                return true;
            }

            protected internal override bool Undo()
            {
                m_range.Delete(m_shift == InsertShiftDirection.Down ? DeleteShiftDirection.Up : DeleteShiftDirection.Left);
                return true;
            }
        }

        public class Delete : Command
        {
            private readonly IRange m_range;
            private readonly DeleteShiftDirection m_shift;
            private object m_before;

            public Delete(IRange range, DeleteShiftDirection shift)
                : base(((Range)range).Sheet.Book)
            {
                m_range = range;
                m_shift = shift;
            }

            public override string DisplayText
            {
                get { return Caption(m_range, "Delete"); }
            }

            protected internal override bool Execute()
            {
                m_before = ((Range)m_range).Sheet.Snapshot();
                m_range.Delete(m_shift);
                return true;
            }

            protected internal override bool Undo()
            {
                ((Range)m_range).Sheet.Restore(m_before);
                return true;
            }
        }
    }

    // A typed entry or a cleared selection made in the view; undo writes the old formulas back.
    internal class EntryCommand : Command
    {
        private readonly Range m_range;
        private readonly string m_strFormula;
        private readonly string m_strText;
        private string[,] m_old;

        internal EntryCommand(Range range, string formula, string text)
            : base(range.Sheet.Book)
        {
            m_range = range;
            m_strFormula = formula;
            m_strText = text;
        }

        public override string DisplayText
        {
            get { return m_strText; }
        }

        protected internal override bool Execute()
        {
            m_old = new string[m_range.RowCount, m_range.ColumnCount];
            for (int r = 0; r < m_range.RowCount; r++)
                for (int c = 0; c < m_range.ColumnCount; c++)
                    m_old[r, c] = m_range[r, c].Formula;
            m_range.Formula = m_strFormula;
            return true;
        }

        protected internal override bool Undo()
        {
            for (int r = 0; r < m_range.RowCount; r++)
                for (int c = 0; c < m_range.ColumnCount; c++)
                    m_range[r, c].Formula = m_old[r, c];
            return true;
        }
    }

    public class CommandManager
    {
        private readonly Stack<Command> m_undo = new Stack<Command>();
        private readonly Stack<Command> m_redo = new Stack<Command>();

        public CommandManager(IWorkbookSet workbookSet)
        {
            // The views of the set run their own edits through this manager.
            ((WorkbookSet)workbookSet).CommandManager = this;
        }

        public virtual bool Execute(Command command)
        {
            if (!command.Execute())
                return false;
            m_undo.Push(command);
            m_redo.Clear();
            return true;
        }

        public bool Undo()
        {
            if (m_undo.Count == 0 || !m_undo.Peek().Undo())
                return false;
            m_redo.Push(m_undo.Pop());
            return true;
        }

        public bool Redo()
        {
            if (m_redo.Count == 0 || !m_redo.Peek().Execute())
                return false;
            m_undo.Push(m_redo.Pop());
            return true;
        }

        public string UndoDisplayText
        {
            get { return m_undo.Count == 0 ? string.Empty : "Undo " + m_undo.Peek().DisplayText; }
        }

        public string RedoDisplayText
        {
            get { return m_redo.Count == 0 ? string.Empty : "Redo " + m_redo.Peek().DisplayText; }
        }
    }
}
