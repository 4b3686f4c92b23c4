using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving to the previous word.
    /// </summary>
    public class MoveToPreviousWordAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            TextPosition endPosition = view.Selection.EndPosition;
            if (view.IsVirtualLine(endPosition.Line))
            {
                if (endPosition.Character > 0)
                    view.Selection.StartPosition = new TextPosition(endPosition.Line, endPosition.Character - 1);
            }
            else
            {
                int offset = Helper.AlignOffsetToSwapSurrogates(view, new TextSnapshotOffset(view.CurrentSnapshot, view.FindPreviousWordStart()), true);
                view.Selection.StartOffset = offset;
            }
        }
    }
}
