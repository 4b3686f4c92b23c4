using QuaneniaSoftware.Text.Searching;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Finds and replaces text in an editor view, starting at its selection.
	/// </summary>
	public interface IEditorViewSearcher {

		/// <summary>Selects the next match.</summary>
		ISearchResultSet FindNext(IEditorSearchOptions options);

		/// <summary>Replaces every match in the document.</summary>
		ISearchResultSet ReplaceAll(IEditorSearchOptions options);

		/// <summary>Replaces the selection if it is a match, then selects the next match.</summary>
		ISearchResultSet ReplaceNext(IEditorSearchOptions options);

	}

}
