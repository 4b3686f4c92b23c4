using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving down by a page.
    /// </summary>
    public class MovePageDownAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            // Move down
            TextPosition firstVisiblePosition = view.PositionFinder.GetPositionForLineDelta(view.FirstVisiblePosition, view.VisibleViewLines.FullyVisibleCount, true, false);
            view.FirstVisiblePosition = firstVisiblePosition;

            // Move the caret
            TextPosition position = view.PositionFinder.GetPositionForLineDelta(view.Selection.EndPosition, view.VisibleViewLines.FullyVisibleCount, true, false);
            view.Selection.SelectRange(new TextPositionRange(position), view.Selection.Mode, false);
        }
    }
}
