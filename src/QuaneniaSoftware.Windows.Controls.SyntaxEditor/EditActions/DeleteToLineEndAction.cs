/*
 * Deletes from the selection to the end of the caret's view line, folding any existing selection
 * into the deleted range and checking read-only text.
 */
using System;
using System.Linq;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class DeleteToLineEndAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null) {
				// With the caret at 5 on a view line ending at 12, the range is 5–12; Normalize
				// reorders a backward selection.
				TextRange textRange = TextRange.Union(view.Selection.TextRange, new TextRange(view.CurrentViewLine.EndOffset));
				textRange.Normalize();
				
				if (!textRange.IsZeroLength)
					view.SyntaxEditor.Document.DeleteText(TextChangeTypes.Delete, textRange.StartOffset, textRange.Length, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
			}
			else throw new ArgumentNullException("view");
		}
	}
}
