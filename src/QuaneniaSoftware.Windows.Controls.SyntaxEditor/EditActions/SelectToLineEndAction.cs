namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion

	/// <summary>
	/// A selection to line end action for the editor.
	/// </summary>
	public class SelectToLineEndAction : EditActionBase {

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance to execute within.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			// Ensure that the view is not null
			if (view == null)
				throw new ArgumentNullException("view");
			
			// Check that the selection mode is currently allowed
			if (view.SyntaxEditor.IsSelectionModeAllowed(view.Selection.Mode)) {
				IEditorViewLine thisViewLine = view.GetViewLine(view.Selection.EndPosition);

				// Special case for virtual lines
				if (thisViewLine.IsVirtualLine)
					view.Selection.EndPosition = thisViewLine.StartPosition;

				// Move!
				else
					view.Selection.EndPosition = view.PositionFinder.GetPositionForLineEnd(view.Selection.EndPosition);
			}
		}
	}
}
