namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion

	/// <summary>
	/// A select all action for the editor.
	/// </summary>
	public class SelectAllAction : EditActionBase {

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance to execute within.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			// Ensure that the view is not null
			if (view == null)
				throw new ArgumentNullException("view");
			
			// Check that the continuous stream selection mode is currently allowed
			if (!view.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream))
				return;
			
			// Select all
			view.ScrollToCaretOnSelectionChange = view.SyntaxEditor.ScrollToCaretOnSelectAll;
			try {
				view.Selection.SelectRange(0, view.CurrentSnapshot.Length, SelectionModes.ContinuousStream);
			}
			finally {
				view.ScrollToCaretOnSelectionChange = true;
			}
		}
	}
}
