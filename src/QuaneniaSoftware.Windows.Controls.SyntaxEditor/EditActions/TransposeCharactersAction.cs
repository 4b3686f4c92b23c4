/*
 * Swaps the two characters around the caret with a single two-character replace.
 */
using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class TransposeCharactersAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				ITextSnapshotReader reader = view.CurrentSnapshot.GetReader(view.Selection.EndOffset);

				// Move off the line boundaries, or short-circuit if the line has too few characters
				if (reader.IsAtSnapshotLineStart) {
					if (reader.IsAtSnapshotLineEnd)
						return;
					reader.ReadCharacter();
					if (reader.IsAtSnapshotLineEnd)
						return;
				}
				else if (reader.IsAtSnapshotLineEnd) {
					reader.ReadCharacterReverse();
					if (reader.IsAtSnapshotLineStart)
						return;
				}

				int offset = reader.Offset;
				// With "abc" and the caret at offset 2, offsets 1–2 ("bc") become "cb", giving
				// "acb".
				view.SyntaxEditor.Document.ReplaceText(TextChangeTypes.TransposeCharacters, offset - 1, 2, reader.Snapshot[offset] + reader.Snapshot[offset - 1].ToString(), new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
			}
			else throw new ArgumentNullException("view");
		}
	}
}
