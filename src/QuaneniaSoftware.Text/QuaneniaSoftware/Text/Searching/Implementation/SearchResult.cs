using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Searching.Implementation {

	/// <summary>Represents one match of a find or replace operation.</summary>
	public class SearchResult : ISearchResult {

		/// <summary>Initializes a new instance of the <c>SearchResult</c> class.</summary>
		public SearchResult(TextRange findRange, TextRange replaceRange, string replaceText) {
			this.FindRange = findRange;
			this.ReplaceRange = replaceRange;
			this.ReplaceText = replaceText;
		}

		/// <summary>Gets the range of the found text.</summary>
		public TextRange FindRange { get; private set; }

		/// <summary>Gets the range of the replacement text, or <see cref="TextRange.Deleted"/>.</summary>
		public TextRange ReplaceRange { get; private set; }

		/// <summary>Gets the replacement text, if any.</summary>
		public string ReplaceText { get; private set; }

	}

	/// <summary>Represents the results of a find or replace operation.</summary>
	public class SearchResultSet : ISearchResultSet {

		private readonly List<ISearchResult> results = new List<ISearchResult>();

		/// <summary>Gets the results, in document order.</summary>
		public IList<ISearchResult> Results {
			get { return results; }
		}

		/// <summary>Gets or sets whether the search wrapped past the document end.</summary>
		public bool PassedDocumentEnd { get; set; }

	}

}
