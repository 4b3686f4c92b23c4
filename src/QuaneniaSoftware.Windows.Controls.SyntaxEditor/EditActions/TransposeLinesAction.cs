using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class TransposeLinesAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				if (view.IsVirtualLine(view.Selection.EndPosition)) return;

				ITextSnapshot snapshot = view.CurrentSnapshot;
				TextPosition position = view.Selection.EndPosition;

				// On the last line, transpose with the line above, or short-circuit if it is the only line
				if (position.Line == snapshot.Lines.Count - 1) {
					if (position.Line == 0)
						return;
					position = new TextPosition(position.Line - 1, position.Character);
				}

				try {
					view.SyntaxEditor.BeginUndoGroup();

					EditorViewTextChangeOptions textChangeOptions = new EditorViewTextChangeOptions(view);
					textChangeOptions.CheckReadOnly = true;
					textChangeOptions.RetainSelection = true;

					ITextChange textChange = snapshot.CreateTextChange(TextChangeTypes.TransposeLines, textChangeOptions);

					// Get the lines
					ITextSnapshotLine line1 = snapshot.Lines[position.Line];
					ITextSnapshotLine line2 = snapshot.Lines[position.Line + 1];

					// Delete the lower line since it will end up being the upper line
					textChange.DeleteText(new TextRange(line1.EndOffset, line2.EndOffset));

					// Insert the lower line before the start of the upper line now
					textChange.InsertText(line1.StartOffset, snapshot.GetSubstring(line2.TextRange) + "\r\n");

					// Apply the changes now
					textChange.Apply();

					// Set the selection to the character immediately below the selection
					view.Selection.StartOffset = view.PositionToOffset(new TextPosition(position.Line + 1, position.Character));
				}
				finally {
					view.SyntaxEditor.EndUndoGroup();
				}
			}
			else throw new ArgumentNullException("view");
		}
	}
}
