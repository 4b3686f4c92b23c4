namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion

	/// <summary>
	/// A page up selection action for the editor.
	/// </summary>
	public class SelectPageUpAction : EditActionBase {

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
			if (!view.SyntaxEditor.IsSelectionModeAllowed(view.Selection.Mode))
				return;
			
			// Select!
			view.Selection.SelectRange(new TextPositionRange(
				view.Selection.StartPosition,
				view.PositionFinder.GetPositionForLineDelta(view.Selection.EndPosition, -view.VisibleViewLines.FullyVisibleCount, true, view.Selection.Mode == SelectionModes.Block)),
				view.Selection.Mode,
				false);
		}
	}
}
