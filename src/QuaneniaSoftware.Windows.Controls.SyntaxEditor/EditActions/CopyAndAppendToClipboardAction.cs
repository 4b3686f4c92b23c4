namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Copies the selected text to the Windows clipboard, appending the current clipboard contents.
	/// </summary>
	public class CopyAndAppendToClipboardAction : CopyToClipboardAction {

		/// <summary>
		/// Returns whether to append to the existing clipboard contents.
		/// </summary>
		protected override bool Append {
			get { return true; }
		}
	}
}
