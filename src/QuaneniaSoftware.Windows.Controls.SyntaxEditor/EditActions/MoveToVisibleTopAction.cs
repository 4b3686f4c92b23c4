using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>
    /// Represents an <see cref="IEditAction"/> for moving the caret to the top of the first visible line.
    /// </summary>
    public class MoveToVisibleTopAction : EditActionBase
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
                double preferredHorizontalLocation = view.Selection.PreferredHorizontalLocation;
                IEditorViewLine viewLine = view.VisibleViewLines[0];
                TextPosition position = viewLine.LocationToPosition(preferredHorizontalLocation, LocationToPositionAlgorithm.BestFit);
                view.Selection.SelectRange(new TextPositionRange(position), view.Selection.Mode, false);
            }
        }
    }
}
