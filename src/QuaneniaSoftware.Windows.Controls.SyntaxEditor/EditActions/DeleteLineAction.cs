using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions
{
	/// <summary>
	/// Deletes the current and/or selected lines.
	/// </summary>
	public class DeleteLineAction : QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditActionBase
	{
		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
		/// <exception cref="ArgumentNullException"><paramref name="view"/> is <see langword="null"/>.</exception>
		public override void Execute(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");
			
			// Determine delete range
			var startOffset = view.GetViewLine(view.Selection.FirstPosition).StartOffset;
			var endOffset = view.GetViewLine(view.Selection.LastPosition).EndOffset;
			var position = view.Selection.LastPosition;
			var extraOffset = (position.Line < view.CurrentSnapshot.Lines.Count - 1 ? 1 : 0);
			var deleteRange = new QuaneniaSoftware.Text.TextRange(startOffset, endOffset + extraOffset);

			if (deleteRange.IsZeroLength)
				return;
			
			view.SyntaxEditor.Document.DeleteText(
				QuaneniaSoftware.Text.TextChangeTypes.Delete,
				deleteRange.StartOffset,
				deleteRange.Length,
				new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewTextChangeOptions(view) { CheckReadOnly = true }
			);
		}
	}
}
