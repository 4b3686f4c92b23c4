namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Represents an item of a completion list.
	/// </summary>
	public interface ICompletionItem {

		/// <summary>Gets the text inserted before the caret when the item is committed, or <c>null</c> to use <see cref="Text"/>.</summary>
		string AutoCompletePreText { get; }

		/// <summary>Gets the display text.</summary>
		string Text { get; }

	}

}
