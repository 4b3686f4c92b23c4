namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Turns the find and replace text a user types into a regular expression and its replacement.</summary>
	public interface ISearchPatternProvider {

		/// <summary>Gets the unique key of the provider.</summary>
		string Key { get; }

		/// <summary>Gets the description shown to users.</summary>
		string Description { get; }

		/// <summary>Returns the regular expression pattern for the find text.</summary>
		string GetFindPattern(string findText);

		/// <summary>Returns the regular expression replacement pattern for the replace text.</summary>
		string GetReplacePattern(string replaceText);

	}

}
