/*
 * Opens an empty line below the caret's view line by moving the caret to that line's end and
 * inserting a break, all in one undo group.
 */
using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class OpenLineBelowAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				try {
					view.SyntaxEditor.BeginUndoGroup();

					TextPosition caretPosition = view.Selection.LastPosition;
					if (!view.IsVirtualLine(caretPosition.Line)) {
						IEditorViewLine viewLine = view.GetViewLine(caretPosition);

						// On the last line the snapshot length is used instead; on a virtual line
						// the selection is left as is, so the break replaces it.
						if (!viewLine.IsLastLine)
							view.Selection.StartOffset = viewLine.EndOffset;
						else view.Selection.StartOffset = view.CurrentSnapshot.Length;
					}

					view.ReplaceSelectedText(TextChangeTypes.OpenLine, "\r\n", new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false });
				}
				finally {
					view.SyntaxEditor.EndUndoGroup();
				}
			}
			else throw new ArgumentNullException("view");
		}
	}
}
