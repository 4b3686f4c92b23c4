using System;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Deletes text by one character to the left of the caret.
	/// </summary>
	public class BackspaceAction : EditActionBase {
		
		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			
			// Get the normalized text interval for the range of text selected
			TextRange textRange = view.Selection.TextRange.NormalizedTextRange;

			if (textRange.Length > 0) {
				// Replace the text
				view.DeleteSelectedText(TextChangeTypes.Delete, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
			}
			else if (view.Selection.IsZeroLength) {
				// Nothing to delete at the start of the document
				if (textRange.EndOffset == 0) return;

				// Determine the virtual character fill
				string virtualCharacterFill = view.GetVirtualCharacterFillString(view.Selection.EndPosition, true);
				if (String.IsNullOrEmpty(virtualCharacterFill)) {
					// Use the tab positions to determine how many spaces to backspace
					int newOffset = Math.Max(1, textRange.EndOffset - Helper.GetTabStopOffset(view, new TextSnapshotOffset(view.CurrentSnapshot, textRange.EndOffset - 1), true));
					
					// Delete the text
					view.SyntaxEditor.Document.DeleteText(TextChangeTypes.Backspace, textRange.EndOffset - newOffset, newOffset, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
				}
				else {
					// Determine the count to move left by
					int tabSize = (virtualCharacterFill.EndsWith("\t", StringComparison.OrdinalIgnoreCase) ? view.SyntaxEditor.Document.TabSize : 1);
					
					// Move the selection start left by that count.  
					// Don't allow the caret to go left of column 0.
					view.Selection.StartPosition = new TextPosition(view.Selection.EndPosition.Line, Math.Max(0, view.Selection.EndPosition.Character - tabSize));
				}
			}
			else {
				view.Selection.StartPosition = view.Selection.FirstPosition;
			}
		}
		
	}

}
