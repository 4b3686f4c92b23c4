/*
 * Replaces the selection with the platform newline, checking read-only text; virtual character
 * fill is off, so no padding is written before the break.
 */
using System;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	public class InsertLineBreakAction : EditActionBase
	{
		public override void Execute(IEditorView view) {
			if (view != null)
				view.ReplaceSelectedText(TextChangeTypes.Enter, Environment.NewLine, new EditorViewTextChangeOptions(view) { CheckReadOnly = true, VirtualCharacterFill = false });
			else throw new ArgumentNullException("view");
		}
	}
}
