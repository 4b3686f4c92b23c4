namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Represents the options of a find or replace operation.</summary>
	public interface IEditorSearchOptions {

		/// <summary>Gets or sets the text to find.</summary>
		string FindText { get; set; }

		/// <summary>Gets or sets the replacement text.</summary>
		string ReplaceText { get; set; }

		/// <summary>Gets or sets whether the case of letters must match.</summary>
		bool MatchCase { get; set; }

		/// <summary>Gets or sets whether only whole words match.</summary>
		bool MatchWholeWord { get; set; }

		/// <summary>Gets or sets whether to search towards the document start.</summary>
		bool SearchUp { get; set; }

		/// <summary>Gets or sets the provider that turns the find text into a pattern; <c>null</c> means <see cref="SearchPatternProviders.Normal"/>.</summary>
		ISearchPatternProvider PatternProvider { get; set; }

	}

}
