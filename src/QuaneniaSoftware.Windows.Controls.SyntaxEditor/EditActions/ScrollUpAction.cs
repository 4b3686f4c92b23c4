using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for scrolling up.
    /// </summary>
    public class ScrollUpAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            // Scroll up first
            view.Scroller.ScrollVerticallyByLine(-1);

            if (view.VisibleViewLines.FullyVisibleCount <= 0)
                return;

            // Move the caret
            if (view.Selection.EndPosition > view.VisibleViewLines[view.VisibleViewLines.FullyVisibleCount - 1].EndPosition)
            {
                double xCoordinate = view.Selection.PreferredHorizontalLocation;
                IEditorViewLine viewLine = view.VisibleViewLines[view.VisibleViewLines.FullyVisibleCount - 1];
                TextPosition position = viewLine.LocationToPosition(xCoordinate, LocationToPositionAlgorithm.BestFit);
                view.Selection.SelectRange(new TextPositionRange(position), view.Selection.Mode, false);
            }
        }
    }
}
