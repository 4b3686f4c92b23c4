/*
 * Extends ParseState with two plain flags and a ParseContext that callers set and read, with no
 * checks or side effects on assignment.
 */
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>Represents the state of a parse operation.</summary>
internal class RecoverableParseState : ParseState {

	/// <summary>
	/// Both flags start false and the context starts null, because nothing here assigns them before
	/// a caller does.
	/// </summary>
	private bool recoveryEnabled;
	private bool lookaheadEnabled;
	private ParseContext context;

	public bool RecoveryEnabled {
		get { return this.recoveryEnabled; }
		set { this.recoveryEnabled = value; }
	}

	public bool LookaheadEnabled {
		get { return this.lookaheadEnabled; }
		set { this.lookaheadEnabled = value; }
	}

	public ParseContext Context {
		get { return this.context; }
		set { this.context = value; }
	}
}
