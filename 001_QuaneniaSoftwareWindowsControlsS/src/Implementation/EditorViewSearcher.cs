using System;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Searching;
using QuaneniaSoftware.Text.Searching.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Finds and replaces text in an editor view through the <see cref="SnapshotSearcher"/>, selecting what it finds.
	/// </summary>
	public class EditorViewSearcher : IEditorViewSearcher {

		private readonly IEditorView view;

		/// <summary>Initializes a new instance of the <see cref="EditorViewSearcher"/> class.</summary>
		/// <param name="view">The view to search in.</param>
		public EditorViewSearcher(IEditorView view) {
			if (view == null)
				throw new ArgumentNullException("view");
			this.view = view;
		}

		/// <summary>Selects the next match.</summary>
		public ISearchResultSet FindNext(IEditorSearchOptions options) {
			ISearchResultSet resultSet = SnapshotSearcher.FindNext(view.CurrentSnapshot, view.Selection.TextRange, options);
			this.SelectFoundRange(resultSet);
			return resultSet;
		}

		private bool IsReadOnly {
			get { return (view.SyntaxEditor.Document == null) || view.SyntaxEditor.Document.IsReadOnly; }
		}

		/// <summary>Replaces every match in the document.</summary>
		public ISearchResultSet ReplaceAll(IEditorSearchOptions options) {
			if (this.IsReadOnly)
				return new SearchResultSet();
			return SnapshotSearcher.ReplaceAll(view.SyntaxEditor.Document.CurrentSnapshot, options);
		}

		/// <summary>Replaces the selection if it is a match, then selects the next match.</summary>
		public ISearchResultSet ReplaceNext(IEditorSearchOptions options) {
			if (this.IsReadOnly)
				return this.FindNext(options);
			ISearchResultSet resultSet = SnapshotSearcher.ReplaceNext(view.CurrentSnapshot, view.Selection.TextRange, options);
			this.SelectFoundRange(resultSet);
			return resultSet;
		}

		private void SelectFoundRange(ISearchResultSet resultSet) {
			for (int index = resultSet.Results.Count - 1; index >= 0; index--) {
				ISearchResult result = resultSet.Results[index];
				if (result.ReplaceRange.IsDeleted) {
					view.Selection.SelectRange(result.FindRange);
					return;
				}
			}
		}

	}

}
