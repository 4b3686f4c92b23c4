using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Searching {

	/// <summary>Represents the results of a find or replace operation.</summary>
	public interface ISearchResultSet {

		/// <summary>Gets the results, in document order.</summary>
		IList<ISearchResult> Results { get; }

		/// <summary>Gets whether the search wrapped past the document end (or start when searching up).</summary>
		bool PassedDocumentEnd { get; }

	}

}
