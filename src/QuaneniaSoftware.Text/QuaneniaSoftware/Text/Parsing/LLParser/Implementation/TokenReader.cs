using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Lexing;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>Reads a list of tokens that ends with an end token (id -1).</summary>
	public class TokenReader : ITokenReader {

		private readonly string text;
		private readonly IList<IToken> tokens;
		private readonly int[] lineStarts;
		private readonly Stack<int> positions = new Stack<int>();
		private int index;

		/// <summary>Initializes a new instance of the <c>TokenReader</c> class.</summary>
		/// <param name="text">The text the tokens were read from.</param>
		/// <param name="tokens">The tokens; the last is the end token.</param>
		public TokenReader(string text, IList<IToken> tokens) {
			if (text == null) throw new ArgumentNullException("text");
			if ((tokens == null) || (tokens.Count == 0)) throw new ArgumentNullException("tokens");
			this.text = text;
			this.tokens = tokens;
			this.lineStarts = TextSnapshotLineCollection.GetLineStarts(text);
		}

		/// <summary>Advances to the next token.</summary>
		public void Advance() {
			if (index < tokens.Count - 1)
				index++;
		}

		/// <summary>Advances until the look-ahead token has the specified id; returns <c>false</c> at the end of input.</summary>
		public bool AdvanceTo(int tokenId) {
			return AdvanceTo(new int[] { tokenId });
		}

		/// <summary>Advances until the look-ahead token has one of the specified ids; returns <c>false</c> at the end of input.</summary>
		public bool AdvanceTo(params int[] tokenIds) {
			while (!IsAtEnd && (Array.IndexOf(tokenIds, LookAheadToken.Id) < 0))
				Advance();
			return Array.IndexOf(tokenIds, LookAheadToken.Id) >= 0;
		}

		/// <summary>Returns whether the next tokens have the specified ids, in order.</summary>
		public bool AreNext(params int[] tokenIds) {
			for (int i = 0; i < tokenIds.Length; i++) {
				if (GetLookAheadToken(i + 1).Id != tokenIds[i])
					return false;
			}
			return true;
		}

		/// <summary>Returns the token <paramref name="count"/> tokens ahead (1 is the look-ahead token); the end token past the end.</summary>
		public IToken GetLookAheadToken(int count) {
			return tokens[Math.Max(0, Math.Min(index + count - 1, tokens.Count - 1))];
		}

		/// <summary>Returns the text of the specified token.</summary>
		public string GetTokenText(IToken token) {
			if (token == null) throw new ArgumentNullException("token");
			return text.Substring(token.StartOffset, token.Length);
		}

		/// <summary>Moves back to the first token.</summary>
		public void Initialize() {
			index = 0;
			positions.Clear();
		}

		/// <summary>Gets whether the look-ahead token is the end token.</summary>
		public bool IsAtEnd {
			get { return index >= tokens.Count - 1; }
		}

		/// <summary>Gets the next token to read.</summary>
		public IToken LookAheadToken {
			get { return tokens[index]; }
		}

		/// <summary>Gets the offset that follows the last read token.</summary>
		public int Offset {
			get { return (index > 0) ? tokens[index - 1].EndOffset : 0; }
		}

		/// <summary>Converts an offset to a position.</summary>
		public TextPosition OffsetToPosition(int offset) {
			return TextSnapshotLineCollection.OffsetToPosition(lineStarts, offset);
		}

		/// <summary>Moves back to the last pushed position; returns whether the position changed.</summary>
		public bool Pop() {
			int previous = index;
			index = positions.Pop();
			return index != previous;
		}

		/// <summary>Pushes the current position.</summary>
		public void Push() {
			positions.Push(index);
		}

		/// <summary>Gets the last read token, or <c>null</c> before the first.</summary>
		public IToken Token {
			get { return (index > 0) ? tokens[index - 1] : null; }
		}

	}

	/// <summary>Splits a text into tokens for a grammar's terminals: at each offset the longest match wins (on a tie, a
	/// terminal matched by its key before one with a pattern, then the first); white space is skipped; a character no terminal matches becomes a token with id -2.</summary>
	public class TerminalLexer {

		private readonly List<KeyValuePair<Terminal, Regex>> patterns = new List<KeyValuePair<Terminal, Regex>>();

		/// <summary>Initializes a new instance of the <c>TerminalLexer</c> class for the terminals that have an id.</summary>
		public TerminalLexer(IEnumerable<Terminal> terminals) {
			foreach (Terminal terminal in terminals) {
				if (terminal.Id.HasValue)
					patterns.Add(new KeyValuePair<Terminal, Regex>(terminal, new Regex(@"\G(?:" + (terminal.Pattern ?? Regex.Escape(terminal.Key)) + ")", RegexOptions.CultureInvariant)));
			}
		}

		/// <summary>Returns the tokens of the text, ending with the end token.</summary>
		public IList<IToken> GetTokens(string text) {
			int[] lineStarts = TextSnapshotLineCollection.GetLineStarts(text);
			List<IToken> tokens = new List<IToken>();
			int offset = 0;
			while (offset < text.Length) {
				if (char.IsWhiteSpace(text[offset])) {
					offset++;
					continue;
				}
				Terminal best = null;
				int length = 0;
				foreach (KeyValuePair<Terminal, Regex> pattern in patterns) {
					Match match = pattern.Value.Match(text, offset);
					if (match.Success && ((match.Length > length) || ((match.Length == length) && (best != null) && (best.Pattern != null) && (pattern.Key.Pattern == null)))) {
						best = pattern.Key;
						length = match.Length;
					}
				}
				if (best == null)
					length = 1;
				tokens.Add(new Token((best != null) ? best.Id.Value : -2, (best != null) ? best.Key : null, offset, length,
					TextSnapshotLineCollection.OffsetToPosition(lineStarts, offset), TextSnapshotLineCollection.OffsetToPosition(lineStarts, offset + length)));
				offset += length;
			}
			TextPosition end = TextSnapshotLineCollection.OffsetToPosition(lineStarts, text.Length);
			tokens.Add(new Token(-1, null, text.Length, 0, end, end));
			return tokens;
		}

	}

}
