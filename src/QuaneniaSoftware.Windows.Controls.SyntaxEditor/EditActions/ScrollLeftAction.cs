using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for scrolling to the left.
    /// </summary>
    public class ScrollLeftAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            view.FirstVisibleX -= (int)System.Math.Round(view.SyntaxEditor.CharacterWidth);
        }
    }
}
