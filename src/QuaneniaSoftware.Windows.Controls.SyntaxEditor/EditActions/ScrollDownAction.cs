using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for scrolling down.
    /// </summary>
    public class ScrollDownAction : EditActionBase
    {
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to perform the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new System.ArgumentNullException("view");

            // Scroll down first
            view.Scroller.ScrollVerticallyByLine(1);

            // Move the caret
            if (view.Selection.EndPosition < view.FirstVisiblePosition)
            {
                if (view.VisibleViewLines.Count <= 0)
                    return;

                IEditorViewLine viewLine = view.VisibleViewLines[0];
                double xCoordinate = view.Selection.PreferredHorizontalLocation;
                TextPosition position = viewLine.LocationToPosition(xCoordinate, LocationToPositionAlgorithm.BestFit);
                view.Selection.SelectRange(new TextPositionRange(position), view.Selection.Mode, false);
            }
        }
    }
}
