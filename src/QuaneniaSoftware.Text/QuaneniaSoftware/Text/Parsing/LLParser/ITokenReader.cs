using QuaneniaSoftware.Text.Lexing;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>Reads the tokens of a text one by one for a parser.</summary>
	public interface ITokenReader {

		/// <summary>Advances to the next token.</summary>
		void Advance();

		/// <summary>Advances until the look-ahead token has the specified id; returns <c>false</c> at the end of input.</summary>
		bool AdvanceTo(int tokenId);

		/// <summary>Advances until the look-ahead token has one of the specified ids; returns <c>false</c> at the end of input.</summary>
		bool AdvanceTo(params int[] tokenIds);

		/// <summary>Returns whether the next tokens have the specified ids, in order.</summary>
		bool AreNext(params int[] tokenIds);

		/// <summary>Returns the token <paramref name="count"/> tokens ahead (1 is the look-ahead token).</summary>
		IToken GetLookAheadToken(int count);

		/// <summary>Returns the text of the specified token.</summary>
		string GetTokenText(IToken token);

		/// <summary>Moves back to the first token.</summary>
		void Initialize();

		/// <summary>Gets whether the look-ahead token is the end token.</summary>
		bool IsAtEnd { get; }

		/// <summary>Gets the next token to read; at the end of input this is the end token, never <c>null</c>.</summary>
		IToken LookAheadToken { get; }

		/// <summary>Gets the offset that follows the last read token.</summary>
		int Offset { get; }

		/// <summary>Converts an offset to a position.</summary>
		TextPosition OffsetToPosition(int offset);

		/// <summary>Moves back to the last pushed position; returns whether the position changed.</summary>
		bool Pop();

		/// <summary>Pushes the current position so that <see cref="Pop"/> can return to it.</summary>
		void Push();

		/// <summary>Gets the last read token, or <c>null</c> before the first.</summary>
		IToken Token { get; }

	}

}
