using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving to the start of a line.
    /// </summary>
    public class MoveToLineStartAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");
            
            IEditorViewLine viewLine = view.GetViewLine(view.Selection.EndPosition);

            // Always move to the start of a virtual line
            if (viewLine.IsVirtualLine)
                view.Selection.StartPosition = viewLine.StartPosition;

            // Toggle between line start and view line start
            else if (view.Selection.EndOffset == viewLine.FirstNonWhitespaceOffset)
                view.Selection.StartPosition = viewLine.StartPosition;
            else
                view.Selection.StartOffset = viewLine.FirstNonWhitespaceOffset;
        }
    }
}
