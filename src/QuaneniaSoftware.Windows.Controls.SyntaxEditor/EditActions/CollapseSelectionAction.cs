using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for collapsing a selection.
    /// </summary>
    public class CollapseSelectionAction : EditActionBase
    {
        /// <summary>
        /// Returns whether the action can be executed.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the operation.</param>
        /// <returns>whether the action can be executed;<c>false</c> otherwise.</returns>
        public override bool CanExecute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            return !view.Selection.IsZeroLength;
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            if ((view.Selection.IsNormalized) !=
                (view.SyntaxEditor.SelectionCollapsesToAnchor))
                view.Selection.CollapseRight();
            else
                view.Selection.CollapseLeft();
        }
    }
}
