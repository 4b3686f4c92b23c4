namespace QuaneniaSoftware.Text.Parsing {

	/// <summary>The severity of a parse error.</summary>
	public enum ParseErrorLevel {
		/// <summary>Information.</summary>
		Information,
		/// <summary>A warning.</summary>
		Warning,
		/// <summary>An error.</summary>
		Error
	}

	/// <summary>Represents an error found while parsing.</summary>
	public interface IParseError {

		/// <summary>Gets the classification type used to highlight the error, if any.</summary>
		IClassificationType ClassificationType { get; }

		/// <summary>Gets the error's description.</summary>
		string Description { get; }

		/// <summary>Gets the error's severity.</summary>
		ParseErrorLevel Level { get; }

		/// <summary>Gets the range of the parsed text that the error is for.</summary>
		TextPositionRange PositionRange { get; }

	}

}
