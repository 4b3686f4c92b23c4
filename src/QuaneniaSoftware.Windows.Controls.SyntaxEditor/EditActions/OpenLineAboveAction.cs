/*
 * Opens an empty line above the caret's view line and leaves the caret on it, in one undo group.
 * On a virtual line, no break is inserted; the selection is just replaced with an empty string.
 */
using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class OpenLineAboveAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				TextPosition caretPosition = view.Selection.FirstPosition;
				if (!view.IsVirtualLine(caretPosition.Line)) {
					try {
						view.SyntaxEditor.BeginUndoGroup();

						if (caretPosition.Line != 0) {
							view.Selection.StartOffset = view.GetViewLine(caretPosition).StartOffset;
							view.ReplaceSelectedText(TextChangeTypes.OpenLine, "\r\n", new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false });
							view.Selection.StartOffset = view.GetViewLine(caretPosition).StartOffset;
						}
						else {
							view.Selection.StartOffset = 0;
							view.ReplaceSelectedText(TextChangeTypes.OpenLine, "\r\n", new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false });
							view.Selection.StartOffset = 0;
						}
					}
					finally {
						view.SyntaxEditor.EndUndoGroup();
					}
				}
				else {
					view.ReplaceSelectedText(TextChangeTypes.OpenLine, string.Empty, new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false });
				}
			}
			else throw new ArgumentNullException("view");
		}
	}
}
