using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving to the end of a line.
    /// </summary>
    public class MoveToLineEndAction : EditActionBase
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

            // If it's a virtual line, move to the starting position of the view line
            if (viewLine.IsVirtualLine)
                view.Selection.StartPosition = viewLine.StartPosition;
            // Otherwise, go to the end of the line
            else
                view.Selection.StartPosition = view.PositionFinder.GetPositionForLineEnd(view.Selection.EndPosition);
        }
    }
}
