namespace QuaneniaSoftware.Text.Lexing {

	/// <summary>Represents a token: a run of text that a lexer recognized as one terminal.</summary>
	public interface IToken {

		/// <summary>Returns whether the token contains the specified offset.</summary>
		bool Contains(int offset);

		/// <summary>Returns whether the token contains the specified position.</summary>
		bool Contains(TextPosition position);

		/// <summary>Gets the offset that follows the token.</summary>
		int EndOffset { get; }

		/// <summary>Gets the position that follows the token.</summary>
		TextPosition EndPosition { get; }

		/// <summary>Gets the token's terminal id (-1 for the end token).</summary>
		int Id { get; }

		/// <summary>Gets the token's terminal key.</summary>
		string Key { get; }

		/// <summary>Gets or sets the length of the token's text.</summary>
		int Length { get; set; }

		/// <summary>Gets the id of the lexical state the token was read in.</summary>
		int LexicalStateId { get; }

		/// <summary>Gets the token's position range.</summary>
		TextPositionRange PositionRange { get; }

		/// <summary>Gets or sets the offset where the token starts.</summary>
		int StartOffset { get; set; }

		/// <summary>Gets the position where the token starts.</summary>
		TextPosition StartPosition { get; }

		/// <summary>Gets the token's text range.</summary>
		TextRange TextRange { get; }

	}

}
