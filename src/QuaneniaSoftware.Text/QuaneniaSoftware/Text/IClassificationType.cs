namespace QuaneniaSoftware.Text {

	/// <summary>Represents a kind of text (keyword, comment, ...) that highlighting styles are keyed by.</summary>
	public interface IClassificationType {

		/// <summary>Gets the unique key of the classification type.</summary>
		string Key { get; }

		/// <summary>Gets the description of the classification type.</summary>
		string Description { get; }

	}

}
