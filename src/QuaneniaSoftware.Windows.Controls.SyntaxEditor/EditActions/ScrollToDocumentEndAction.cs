namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for scrolling to the end of the document.
    /// </summary>
    public class ScrollToDocumentEndAction : Implementation.EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            if (view.VisibleViewLines.FullyVisibleCount > 0)
            {
                IEditorViewLine viewLine = view.GetViewLine(view.CurrentSnapshot.Length);
                view.FirstVisiblePosition = view.PositionFinder.GetPositionForLineDelta(viewLine.StartPosition, -(view.VisibleViewLines.FullyVisibleCount - 1), true, false);
            }
        }
    }
}
