using System.Linq;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>
	/// Parses text with a grammar: the text is split into tokens for the grammar's terminals and run through the
	/// compiled grammar; the result holds the AST and the errors. A parse can also run under a debugger host.
	/// </summary>
	public class LLParser : ILLParser {

		// Joins the debugger state to the host: when the parse ends, the state is stopped before the host is told
		private class DebuggerJoin : IDebugger {
			private readonly ParserDebuggerState state;
			private readonly IDebugger host;

			public DebuggerJoin(ParserDebuggerState state, IDebugger host) {
				this.state = state;
				this.host = host;
			}

			public void NotifyBreak() {
				host.NotifyBreak();
			}

			public void Stop() {
				state.Stop();
				host.Stop();
			}
		}

		private readonly Grammar grammar;
		private readonly ParserRunner runner;
		private readonly TerminalLexer lexer;
		private ParserDebuggerState debuggerState;
		private IDebugger debugger;

		/// <summary>Initializes a new instance of the <c>LLParser</c> class; compiles the grammar if it is not.</summary>
		/// <exception cref="InvalidGrammarException">The grammar cannot be compiled.</exception>
		public LLParser(Grammar grammar) {
			if (grammar == null) throw new System.ArgumentNullException("grammar");
			grammar.Compile();
			this.grammar = grammar;
			this.runner = grammar.CompiledData.CreateRunner();
			this.lexer = new TerminalLexer(grammar.CompiledData.AllTerminals);
		}

		/// <summary>Gets the grammar.</summary>
		public Grammar Grammar {
			get { return grammar; }
		}

		/// <summary>Returns the result an error callback gives to go on as if the failed term matched, or to fail.</summary>
		/// <param name="canContinue">Whether the parser continues as if the term matched.</param>
		/// <param name="canReportError">Whether the failure is still reported as an error.</param>
		public static IParserErrorResult CreateErrorResult(bool canContinue, bool canReportError) {
			ParserErrorResult result = new ParserErrorResult();
			result.SetCanContinue(canContinue);
			result.SetCanReportError(canReportError);
			return result;
		}

		/// <summary>Returns a token reader over the text, for the grammar's terminals.</summary>
		public ITokenReader CreateTokenReader(string text) {
			return new TokenReader(text, lexer.GetTokens(text));
		}

		private ParseState CreateParseState(string text, out AstNodeBuilder builder) {
			ITokenReader reader = CreateTokenReader(text);
			builder = new AstNodeBuilder(reader.LookAheadToken.StartOffset);
			return new ParseState() { TokenReader = reader, AstNodeBuilder = builder };
		}

		/// <summary>Parses the text.</summary>
		public ParseResult Parse(string text) {
			AstNodeBuilder builder;
			ParseState state = CreateParseState(text, out builder);
			bool succeeded = runner.Parse(state, builder);
			return new ParseResult(succeeded, builder.RootNode, state.ParseErrors.ToList());
		}

		/// <summary>Gets the debugger state: symbols, breakpoints and, while debugging, the parse's stacks, matches and errors.</summary>
		public IDebuggerState DebuggerState {
			get {
				if (debuggerState == null) {
					debuggerState = new ParserDebuggerState(this);
					debuggerState.SetController(runner.Clone());
				}
				return debuggerState;
			}
		}

		/// <summary>Starts parsing the text under the debugger host; runs until a breakpoint's non-terminal is entered
		/// (<see cref="IDebugger.NotifyBreak"/>) or the parse ends (<see cref="IDebugger.Stop"/>).</summary>
		public void ParseWithDebugger(string text, IDebugger debugger) {
			if (debugger == null) throw new System.ArgumentNullException("debugger");
			ParserDebuggerState state = (ParserDebuggerState)DebuggerState;
			AstNodeBuilder builder;
			state.SetParserState(CreateParseState(text, out builder));
			state.Start();
			this.debugger = new DebuggerJoin(state, debugger);
			state.SetDepth(grammar.CompiledData.CurrentRuleVersion.Number);
			state.GetController().ParseWithDebugger(this.debugger);
		}

		/// <summary>Resumes a debugged parse until the next breakpoint or the end.</summary>
		public void ResumeDebugger() {
			if (debuggerState == null) return;
			debuggerState.SetDepth(grammar.CompiledData.CurrentRuleVersion.Number);
			debuggerState.GetController().ParseWithDebugger(debugger);
		}

		/// <summary>Resumes a debugged parse until the next term.</summary>
		public void StepDebugger() {
			if (debuggerState == null) return;
			debuggerState.SetDepth(int.MaxValue);
			debuggerState.GetController().ParseWithDebugger(debugger);
		}

		/// <summary>Ends a debugged parse.</summary>
		public void StopDebugger() {
			if (debuggerState != null)
				debuggerState.Stop();
		}

	}

}
