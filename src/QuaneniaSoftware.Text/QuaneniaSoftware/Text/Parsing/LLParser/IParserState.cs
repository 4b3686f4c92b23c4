using System.Collections.Generic;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>A method called when a term matched.</summary>
	public delegate void ParserCallback(IParserState state);

	/// <summary>A method called when a term failed; its result tells the parser how to go on (<c>null</c>: report and fail).</summary>
	public delegate IParserErrorResult ParserErrorCallback(IParserState state);

	/// <summary>A method that decides whether a term can match at the current token.</summary>
	public delegate bool ParserCanMatchCallback(IParserState state);

	/// <summary>Tells the parser how to go on after a term failed.</summary>
	public interface IParserErrorResult {

		/// <summary>Gets whether the parser reports the failure as an error.</summary>
		bool CanReportError { get; }

		/// <summary>Gets whether the parser continues as if the term matched.</summary>
		bool CanContinue { get; }

	}

	/// <summary>The state of one parse.</summary>
	public interface IParserState {

		/// <summary>Gets the builder of the AST.</summary>
		IAstNodeBuilder AstNodeBuilder { get; }

		/// <summary>Gets the errors reported so far.</summary>
		IEnumerable<IParseError> ParseErrors { get; }

		/// <summary>Gets the token reader.</summary>
		ITokenReader TokenReader { get; }

		/// <summary>Reports an error at the look-ahead token.</summary>
		IParseError ReportError(ParseErrorLevel level, string description);

		/// <summary>Reports that the non-terminal was expected at the look-ahead token.</summary>
		IParseError ReportNonTerminalExpectedError(NonTerminal nonTerminal);

		/// <summary>Reports that the non-terminal was expected at the specified range.</summary>
		IParseError ReportNonTerminalExpectedError(NonTerminal nonTerminal, TextPositionRange positionRange);

		/// <summary>Reports that the terminal was expected at the look-ahead token.</summary>
		IParseError ReportTerminalExpectedError(Terminal terminal);

		/// <summary>Reports that the terminal was expected at the specified range.</summary>
		IParseError ReportTerminalExpectedError(Terminal terminal, TextPositionRange positionRange);

	}

}
