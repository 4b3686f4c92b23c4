using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for selecting right within a block selection.
    /// </summary>
    public class SelectBlockRightAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            if (!view.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.Block))
                return;

            view.Selection.SelectRange(new TextPositionRange(view.Selection.StartPosition, view.PositionFinder.GetPositionForCharacterDelta(view.Selection.EndPosition, 1, false, true)), SelectionModes.Block, true);
        }
    }
}
