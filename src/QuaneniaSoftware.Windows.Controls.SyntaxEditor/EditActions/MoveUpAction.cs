using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving up.
    /// </summary>
    public class MoveUpAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            view.Selection.SelectRange(
                new TextPositionRange(view.PositionFinder.GetPositionForLineDelta(
                view.Selection.FirstPosition, -1, true, false)),
                view.Selection.Mode, false);
        }
    }
}
