namespace QuaneniaSoftware.Text.Lexing {

	/// <summary>A token read by a lexer.</summary>
	public class Token : IToken {

		private readonly int id;
		private readonly string key;
		private int startOffset;
		private int length;
		private TextPosition startPosition;
		private TextPosition endPosition;

		/// <summary>Initializes a new instance of the <c>Token</c> class.</summary>
		public Token(int id, string key, int startOffset, int length, TextPosition startPosition, TextPosition endPosition) {
			this.id = id;
			this.key = key;
			this.startOffset = startOffset;
			this.length = length;
			this.startPosition = startPosition;
			this.endPosition = endPosition;
		}

		/// <summary>Returns whether the token contains the specified offset.</summary>
		public bool Contains(int offset) {
			return (offset >= startOffset) && (offset < startOffset + length);
		}

		/// <summary>Returns whether the token contains the specified position.</summary>
		public bool Contains(TextPosition position) {
			return (position >= startPosition) && (position < endPosition);
		}

		/// <summary>Gets the offset that follows the token.</summary>
		public int EndOffset {
			get { return startOffset + length; }
		}

		/// <summary>Gets the position that follows the token.</summary>
		public TextPosition EndPosition {
			get { return endPosition; }
		}

		/// <summary>Gets the token's terminal id.</summary>
		public int Id {
			get { return id; }
		}

		/// <summary>Gets the token's terminal key.</summary>
		public string Key {
			get { return key; }
		}

		/// <summary>Gets or sets the length of the token's text.</summary>
		public int Length {
			get { return length; }
			set { length = value; }
		}

		/// <summary>Gets the id of the lexical state (the lexer has one state, 0).</summary>
		public int LexicalStateId {
			get { return 0; }
		}

		/// <summary>Gets the token's position range.</summary>
		public TextPositionRange PositionRange {
			get { return new TextPositionRange(startPosition, endPosition); }
		}

		/// <summary>Gets or sets the offset where the token starts.</summary>
		public int StartOffset {
			get { return startOffset; }
			set { startOffset = value; }
		}

		/// <summary>Gets the position where the token starts.</summary>
		public TextPosition StartPosition {
			get { return startPosition; }
		}

		/// <summary>Gets the token's text range.</summary>
		public TextRange TextRange {
			get { return new TextRange(startOffset, startOffset + length); }
		}

		/// <summary>Returns the token's key and range.</summary>
		public override string ToString() {
			return key + "[" + startOffset + "-" + EndOffset + "]";
		}

	}

}
