namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion

	/// <summary>
	/// A selection to document start action for the editor.
	/// </summary>
	public class SelectToDocumentStartAction : EditActionBase {

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance to execute within.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			// Ensure that the view is not null
			if (view == null)
				throw new ArgumentNullException("view");
			
			// Check for virtual space, block mode or a virtual first line
			if (
				(view.SyntaxEditor.IsVirtualSpaceAtLineEndEnabled) ||
				(view.Selection.Mode == SelectionModes.Block) ||
				(view.IsVirtualLine(0))
			) {
				// Move!
				if (view.SyntaxEditor.IsSelectionModeAllowed(view.Selection.Mode))
					view.Selection.EndPosition = new TextPosition(0, 0);
			} else if (view.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
				view.Selection.EndOffset = 0;
			}
		}
	}
}
