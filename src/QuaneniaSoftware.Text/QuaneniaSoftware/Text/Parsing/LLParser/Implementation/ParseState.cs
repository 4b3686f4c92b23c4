using System.Collections.Generic;
using QuaneniaSoftware.Products.Text.LLParser;
using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.Text.Parsing.Implementation;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>The state of one parse: the token reader, the AST builder and the errors reported.</summary>
	public class ParseState : IParserState {

		private readonly List<IParseError> parseErrors = new List<IParseError>();

		/// <summary>Gets or sets the builder of the AST.</summary>
		public IAstNodeBuilder AstNodeBuilder { get; set; }

		/// <summary>Gets the errors reported so far.</summary>
		public IEnumerable<IParseError> ParseErrors {
			get { return parseErrors; }
		}

		/// <summary>Gets or sets the token reader.</summary>
		public ITokenReader TokenReader { get; set; }

		private TextPositionRange GetLookAheadRange() {
			TextPositionRange? range = TokenRangeFactory.GetTokenRange(TokenReader, null);
			return range ?? new TextPositionRange(TextPosition.Empty);
		}

		/// <summary>Reports an error at the look-ahead token.</summary>
		public IParseError ReportError(ParseErrorLevel level, string description) {
			return ReportError(level, description, GetLookAheadRange());
		}

		private IParseError ReportError(ParseErrorLevel level, string description, TextPositionRange positionRange) {
			ParseError error = new ParseError(level, description, positionRange);
			parseErrors.Add(error);
			return error;
		}

		/// <summary>Reports that the non-terminal was expected at the look-ahead token.</summary>
		public IParseError ReportNonTerminalExpectedError(NonTerminal nonTerminal) {
			return ReportNonTerminalExpectedError(nonTerminal, GetLookAheadRange());
		}

		/// <summary>Reports that the non-terminal was expected at the specified range.</summary>
		public IParseError ReportNonTerminalExpectedError(NonTerminal nonTerminal, TextPositionRange positionRange) {
			return ReportError(ParseErrorLevel.Error, StringResources.GetString(SRName.ParseErrorExpected, nonTerminal.ErrorAlias ?? nonTerminal.Key), positionRange);
		}

		/// <summary>Reports that the terminal was expected at the look-ahead token.</summary>
		public IParseError ReportTerminalExpectedError(Terminal terminal) {
			return ReportTerminalExpectedError(terminal, GetLookAheadRange());
		}

		/// <summary>Reports that the terminal was expected at the specified range.</summary>
		public IParseError ReportTerminalExpectedError(Terminal terminal, TextPositionRange positionRange) {
			return ReportError(ParseErrorLevel.Error, StringResources.GetString(SRName.ParseErrorExpected, terminal.ErrorAlias ?? terminal.Key), positionRange);
		}

	}

	/// <summary>The context of a parse.</summary>
	public class ParseContext {
	}

	/// <summary>Returns the position ranges of tokens.</summary>
	internal static class TokenRangeFactory {

		/// <summary>Returns the range of the token, or of the look-ahead token when <paramref name="token"/> is <c>null</c>.</summary>
		public static TextPositionRange? GetTokenRange(ITokenReader reader, IToken token) {
			if (token == null)
				token = (reader != null) ? reader.LookAheadToken : null;
			if (token == null)
				return null;
			return token.PositionRange;
		}

	}

}
