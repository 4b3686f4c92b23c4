using System;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Deletes text to the left of the caret and to the word boundary or tab stop.
	/// </summary>
	public class BackspaceToPreviousWordAction : EditActionBase {
		
		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			
			TextRange textRange = view.Selection.TextRange.NormalizedTextRange;
			// If there is selected text, just delete it
			if (textRange.Length > 0) {
				// Replace the text
				view.DeleteSelectedText(TextChangeTypes.Delete, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
			}
			else if (view.Selection.IsZeroLength) {
				// If the caret offset is at the end of a virtual line, simply move it to column 0
				if (view.IsVirtualLine(view.Selection.EndPosition.Line)) {
					view.Selection.StartPosition = new TextPosition(view.Selection.EndPosition.Line, 0);
				}
				else if (textRange.EndOffset != 0) {
					// Determine the previous word start offset
					int previousWordStartOffset = view.FindPreviousWordStart();
				
					// Determine the tab stop that is less than or equal to the new word start offset
					int newOffset = Helper.GetTabStopOffset(view, new TextSnapshotOffset(view.CurrentSnapshot, previousWordStartOffset), false);
				
					// Ensure that the new offset is not greater than the end offset
					if (newOffset >= textRange.EndOffset)
						newOffset = Math.Min(textRange.EndOffset, Helper.GetTabStopOffset(view, new TextSnapshotOffset(view.CurrentSnapshot, previousWordStartOffset), true));
				
					// Delete the text
					view.SyntaxEditor.Document.DeleteText(TextChangeTypes.Delete, newOffset, textRange.EndOffset - newOffset, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
				}
			}
			else {
				view.Selection.StartPosition = view.Selection.FirstPosition;
			}
		}
		
	}

}
