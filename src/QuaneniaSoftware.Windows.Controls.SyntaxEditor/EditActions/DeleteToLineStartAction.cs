/*
 * Deletes from the selection back to the start of the caret's view line, folding any existing
 * selection into the deleted range and checking read-only text.
 */
using System;
using System.Linq;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class DeleteToLineStartAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				// With the caret at 9 on a view line starting at 4, the range is 4–9; an empty
				// result, such as a caret already at line start, deletes nothing.
				TextRange textRange = TextRange.Union(view.Selection.TextRange, new TextRange(view.CurrentViewLine.StartOffset));
				textRange.Normalize();

				if (!textRange.IsZeroLength)
					view.SyntaxEditor.Document.DeleteText(TextChangeTypes.Delete, textRange.StartOffset, textRange.Length, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
			}
			else throw new ArgumentNullException("view");
		}
	}
}
