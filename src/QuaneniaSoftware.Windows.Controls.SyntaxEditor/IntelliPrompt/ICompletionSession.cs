namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Represents a completion session: a list of items filtered and selected by the typed text.
	/// </summary>
	public interface ICompletionSession : IIntelliPromptSession {

		/// <summary>Gets or sets whether the matched part of item text is highlighted.</summary>
		bool CanHighlightMatchedText { get; set; }

		/// <summary>Commits the selected item and closes the session.</summary>
		void Commit();

		/// <summary>Gets the item matchers, tried in order.</summary>
		ICompletionItemMatcherCollection ItemMatchers { get; }

		/// <summary>Gets the items.</summary>
		ICompletionItemCollection Items { get; }

		/// <summary>Gets or sets the match options.</summary>
		CompletionMatchOptions MatchOptions { get; set; }

		/// <summary>Gets the current selection, or <c>null</c>.</summary>
		CompletionSelection Selection { get; }

		/// <summary>Gets the text typed since the session's start.</summary>
		string TypedText { get; }

	}

}
