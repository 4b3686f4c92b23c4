namespace QuaneniaSoftware.Text.Parsing.Implementation {

	/// <summary>An error found while parsing.</summary>
	public class ParseError : IParseError {

		private readonly ParseErrorLevel level;
		private readonly string description;
		private readonly TextPositionRange positionRange;

		/// <summary>Initializes a new instance of the <c>ParseError</c> class.</summary>
		public ParseError(ParseErrorLevel level, string description, TextPositionRange positionRange) {
			this.level = level;
			this.description = description;
			this.positionRange = positionRange;
		}

		/// <summary>Gets the classification type (none is set).</summary>
		public IClassificationType ClassificationType {
			get { return null; }
		}

		/// <summary>Gets the error's description.</summary>
		public string Description {
			get { return description; }
		}

		/// <summary>Gets the error's severity.</summary>
		public ParseErrorLevel Level {
			get { return level; }
		}

		/// <summary>Gets the range of the parsed text that the error is for.</summary>
		public TextPositionRange PositionRange {
			get { return positionRange; }
		}

		/// <summary>Returns the position and the description.</summary>
		public override string ToString() {
			return positionRange.StartPosition + " " + level + ": " + description;
		}

	}

}
