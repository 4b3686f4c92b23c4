using System;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Utility;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	
	/// <summary>
	/// Comments the source code lines in the entire document if no text is selected; otherwise,
	/// comments the lines containing selected text.
	/// </summary>
	public class CommentLinesAction : EditActionBase {

		/// <summary>
		/// Executed during idle time to determine if the action can execute.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override bool CanExecute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			ICodeDocument document = view.SyntaxEditor.Document;
			return ((document != null) && (document.Language != null) && (document.Language.GetService<ILineCommenter>() != null));
		}

		/// <summary>
		/// Executed when the action occurs.
		/// </summary>
		/// <param name="view">The context view.</param>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");

			ICodeDocument document = view.SyntaxEditor.Document;
			if (document == null) return;

			if (document.Language != null) {
				ILineCommenter LineCommenter = document.Language.GetService<ILineCommenter>();
				if (LineCommenter != null) {
					// Surround the code in a bulk document change to optimize performance
					try {
						view.SyntaxEditor.BeginUpdate();
						IEditorViewSelectionState state = view.Selection.CaptureState();
						LineCommenter.Comment(new TextSnapshotRange(view.CurrentSnapshot, view.Selection.TextRange), new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
						state.Restore();
					}
					finally {
						view.SyntaxEditor.EndUpdate();
					}
				}
			}
		}

	}

}
