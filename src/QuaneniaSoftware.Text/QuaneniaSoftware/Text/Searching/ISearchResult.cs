namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Represents one match of a find or replace operation.</summary>
	public interface ISearchResult {

		/// <summary>Gets the range of the found text, in the snapshot that was searched.</summary>
		TextRange FindRange { get; }

		/// <summary>Gets the range of the replacement text after a replace; otherwise <see cref="TextRange.Deleted"/>.</summary>
		TextRange ReplaceRange { get; }

		/// <summary>Gets the text that replaced the found text, if any.</summary>
		string ReplaceText { get; }

	}

}
