namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for scrolling the caret's line to the bottom.
    /// </summary>
    public class ScrollLineToVisibleBottomAction : Implementation.EditActionBase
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
            view.FirstVisiblePosition = view.GetViewLine(viewLine, System.Math.Min(0, -(view.VisibleViewLines.FullyVisibleCount-1))).StartPosition;
        }
    }
}
