namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion // Using Directives

	/// <summary>
	/// A word selection action for the editor.
	/// </summary>
	public class SelectWordAction : EditActionBase {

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
			if (!view.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream))
				return;
			
			// Select!
			
			view.Selection.SelectRange(view.GetCurrentWordTextRange());
		}
	}
}
