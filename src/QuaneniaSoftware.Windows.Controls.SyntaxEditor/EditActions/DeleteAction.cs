using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Deletes the selected text, or the character after the caret when no text is selected.
	/// </summary>
	public class DeleteAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
	{
		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
		/// <exception cref="ArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");
				
			var selectionRange = view.Selection.TextRange;
			var normalizedSelectionRange = selectionRange.NormalizedTextRange;
			if (normalizedSelectionRange.Length != 0) {
				// Delete selected text
				view.DeleteSelectedText(QuaneniaSoftware.Text.TextChangeTypes.Delete, new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewTextChangeOptions(view) { CheckReadOnly = true });
				return;
			}

			if (!view.Selection.IsZeroLength) {
				// Collapse a selection that spans only virtual space
				view.Selection.StartPosition = view.Selection.FirstPosition;
				return;
			}

			if (normalizedSelectionRange.EndOffset >= view.CurrentSnapshot.Length)
				return;
			
			string replaceString = view.GetVirtualCharacterFillString(view.Selection.EndPosition, true);
			int replaceLength = 1;
			if (string.IsNullOrEmpty(replaceString))
				replaceLength = Math.Max(1, QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.Helper.GetDistanceToVirtualSpaceEnd(view, new QuaneniaSoftware.Text.TextSnapshotOffset(view.CurrentSnapshot, normalizedSelectionRange.EndOffset), false) - normalizedSelectionRange.EndOffset);
			
			view.SyntaxEditor.Document.ReplaceText(QuaneniaSoftware.Text.TextChangeTypes.Delete, normalizedSelectionRange.EndOffset, replaceLength, replaceString, new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewTextChangeOptions(view) { CheckReadOnly = true });
		}
	}
}
