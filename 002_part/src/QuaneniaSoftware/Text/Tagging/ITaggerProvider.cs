namespace QuaneniaSoftware.Text.Tagging {

	/// <summary>The language service that creates the taggers of a document.</summary>
	public interface ITaggerProvider {

		/// <summary>Returns the tagger of type <typeparamref name="T"/> for the document, or <c>null</c>.</summary>
		ITagger<T> GetTagger<T>(ICodeDocument document);

	}

}
