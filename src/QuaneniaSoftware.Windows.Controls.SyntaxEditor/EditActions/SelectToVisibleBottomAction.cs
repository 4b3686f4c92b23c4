namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion

	/// <summary>
	/// A selection to visible bottom action for the editor.
	/// </summary>
	public class SelectToVisibleBottomAction : EditActionBase {

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance to execute within.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			// Ensure that the view is not null
			if (view == null)
				throw new ArgumentNullException("view");
			
			// Check that the selection mode is allowed, and that the number of fully visible lines is non-zero
			if (
				(view.SyntaxEditor.IsSelectionModeAllowed(view.Selection.Mode)) &&
				(view.VisibleViewLines.FullyVisibleCount > 0)
			) {
				// Select
				double horizPosition = view.Selection.PreferredHorizontalLocation;
				IEditorViewLine viewLine = view.VisibleViewLines[view.VisibleViewLines.FullyVisibleCount - 1];

				TextPosition newEndPosition = viewLine.LocationToPosition(horizPosition, LocationToPositionAlgorithm.BestFit);

				view.Selection.SelectRange(
					new TextPositionRange(view.Selection.StartPosition, newEndPosition),
					view.Selection.Mode,
					false
				);
			}
		}
	}
}
