/*
 * Converts spaces to tabs across every full line the selection touches, using the document's tab
 * size, inside one undo group.
 */
using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tabify")]
	public class TabifySelectedLinesAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {

				ITextSnapshot snapshot = view.CurrentSnapshot;

				// Get a range that covers the full lines of the current selection
				int firstLineIndex = snapshot.Lines.IndexOf(view.Selection.FirstOffset);
				int lastLineIndex = snapshot.Lines.IndexOf(view.Selection.LastOffset);
				TextRange textRange = new TextRange(snapshot.Lines[firstLineIndex].StartOffset, snapshot.Lines[lastLineIndex].EndOffset);

				try {
					view.SyntaxEditor.BeginUndoGroup();
					// The selection is captured before the edit and restored only when the
					// conversion reports that it changed text.
					IEditorViewSelectionState selectionState = view.Selection.CaptureState();

					if (ConvertSpacesToTabsAction.DoConvertSpacesToTabs(view.CurrentSnapshot, new TextRange[] { textRange }, new EditorViewTextChangeOptions(view) { CheckReadOnly = true }, view.SyntaxEditor.Document.TabSize, true)) {
						// Restore the selection state
						selectionState.Restore();
					}
				}
				finally {
					view.SyntaxEditor.EndUndoGroup();
				}
			}
			else throw new ArgumentNullException("view");
		}
	}
}
