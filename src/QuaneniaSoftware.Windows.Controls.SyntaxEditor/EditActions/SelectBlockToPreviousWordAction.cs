namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	#region Using Directives
	using System;
	using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
	using QuaneniaSoftware.Text;
	#endregion // Using Directives

	/// <summary>
	/// A block selection to the previous word action for the editor.
	/// </summary>
	public class SelectBlockToPreviousWordAction : EditActionBase {

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> instance to execute within.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			// Ensure that the view is not null
			if (view == null)
				throw new ArgumentNullException("view");
			
			// Check that the selection mode is allowed
			if (!view.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.Block))
				return;
			
			// Get the block selection end to offset
			int blockSelectionEnd = Helper.GetWordSelectionOffset(view, new TextSnapshotOffset(view.CurrentSnapshot, view.FindPreviousWordStart()), true);

			// Select!
			view.Selection.SelectRange(view.Selection.StartPosition, view.OffsetToPosition(blockSelectionEnd), SelectionModes.Block);
		}
	}
}
