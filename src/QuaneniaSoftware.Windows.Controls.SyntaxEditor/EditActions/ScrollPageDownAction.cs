using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for scrolling down by a page.
    /// </summary>
    public class ScrollPageDownAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            if (view.VisibleViewLines.FullyVisibleCount <= 0)
                return;

            view.FirstVisiblePosition = view.GetViewLine(view.VisibleViewLines[0], view.VisibleViewLines.FullyVisibleCount - 1).StartPosition;
        }
    }
}
