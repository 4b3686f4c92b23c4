using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving left.
    /// </summary>
    public class MoveLeftAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            if (!view.Selection.IsZeroLength)
            {
                view.Selection.CollapseLeft();
                return;
            }
            else
            {
                view.Selection.StartPosition = view.PositionFinder.GetPositionForCharacterDelta(view.Selection.EndPosition, -1, view.SyntaxEditor.CanMoveCaretToPreviousLineAtLineStart, false);
            }
        }
    }
}
