using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>Represents the result of a parser error.</summary>
internal class ParserErrorResult : IParserErrorResult {

	private bool canReportError;
	private bool canContinue;

	/// <summary>Initializes a new instance of the <c>ParserErrorResult</c> class.</summary>
	public ParserErrorResult() {
		this.SetCanReportError(true);
	}

	/// <summary>Gets whether the current position can report an error match.</summary>
	public bool CanReportError {
		get { return this.canReportError; }
	}

	/// <summary>Sets whether the current position can report an error match.</summary>
	public void SetCanReportError(bool value) {
		this.canReportError = value;
	}

	/// <summary>Gets whether the current position can continue processing.</summary>
	public bool CanContinue {
		get { return this.canContinue; }
	}

	/// <summary>Sets whether the current position can continue processing.</summary>
	public void SetCanContinue(bool value) {
		this.canContinue = value;
	}
}
