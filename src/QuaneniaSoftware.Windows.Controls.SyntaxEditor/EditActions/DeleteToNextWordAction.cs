/*
 * Deletes forward to the next word start, or deletes the selection when it has text. With only a
 * caret, ReplaceText removes the characters up to the word while inserting the virtual character
 * fill string for the caret's position, so both happen in one change with read-only checks.
 */
using System;
using System.Linq;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class DeleteToNextWordAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				TextRange textRange = view.Selection.TextRange.NormalizedTextRange;

				// When the selection has no offset length but is not itself zero-length, the else
				// branch below only collapses it onto its first position and deletes nothing.
				if (textRange.Length == 0) {
					if (view.Selection.IsZeroLength) {
						// Force filling virtual characters
						if ((textRange.EndOffset < view.CurrentSnapshot.Length)) {
							string virtualCharacterFillString = view.GetVirtualCharacterFillString(view.Selection.EndPosition, true);
							int wordStartOffset = view.FindNextWordStart();
							int endOffset = Helper.FindVirtualCharacterEndOffset(
								view, 
								new TextSnapshotOffset(view.CurrentSnapshot, wordStartOffset), 
								true
							);

							// If the fill-aware end falls at or before the caret, the lookup is
							// retried with false, and Math.Max keeps the length given to
							// ReplaceText from going negative.
							if (endOffset <= textRange.EndOffset) {
								// Make sure the end offset we're going to delete to occurs after the current selection's end offset
								endOffset = Math.Max(textRange.EndOffset, Helper.FindVirtualCharacterEndOffset(view, new TextSnapshotOffset(view.CurrentSnapshot, wordStartOffset), false));
							}

							view.SyntaxEditor.Document.ReplaceText(TextChangeTypes.Delete, textRange.EndOffset, endOffset - textRange.EndOffset, virtualCharacterFillString, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
						}
					}
					else view.Selection.StartPosition = view.Selection.FirstPosition;
				}
				else {
					view.DeleteSelectedText(TextChangeTypes.Delete, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
				}
			}
			else throw new ArgumentNullException("view");
		}
	}
}
