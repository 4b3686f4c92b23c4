using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Inserts a tab stop or indentation string, if multiline selection.
	/// </summary>
	public class InsertTabStopOrIndentAction : IndentAction {

		/// <summary>
		/// This method is called when the edit action is invoked.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> context.</param>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new System.ArgumentNullException("view");

			// Check for a multiline selection or toggle to indent/outdent
			if (view.Selection.PositionRange.Lines == 1) {
				string text = IndentAction.GetIndentationString(view, view.Selection.FirstOffset);
				view.ReplaceSelectedText(
					TextChangeTypes.Typing,
					text,
					new EditorViewTextChangeOptions(view) { CheckReadOnly = true }
				);
				return;
			}

			// Indent
			base.Execute(view);
		}
	}
}
