using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Debugging {

	/// <summary>The debugger host: told when a debugged parse breaks and when it stops.</summary>
	public interface IDebugger {

		/// <summary>Called when the parse breaks.</summary>
		void NotifyBreak();

		/// <summary>Called when the parse has ended.</summary>
		void Stop();

	}

	/// <summary>The state of a debugged parse.</summary>
	public interface IDebuggerState {

		/// <summary>Adds a breakpoint for the symbol.</summary>
		void AddBreakpoint(IDebuggableSymbol symbol);

		/// <summary>Gets the breakpoints.</summary>
		IList<IBreakpoint> Breakpoints { get; }

		/// <summary>Gets the grammar as EBNF text.</summary>
		string Ebnf { get; }

		/// <summary>Gets whether the last break was at a can-match check.</summary>
		bool IsBreakForCanMatch { get; }

		/// <summary>Gets the matches of the current level.</summary>
		IList<IDebuggableAstNodeMatch> Matches { get; }

		/// <summary>Gets the grammar's non-terminals.</summary>
		IList<IDebuggableNonTerminal> NonTerminals { get; }

		/// <summary>Gets the non-terminals being parsed, innermost on top.</summary>
		Stack<IDebuggableNonTerminal> NonTerminalStack { get; }

		/// <summary>Gets the errors reported so far.</summary>
		IEnumerable<IParseError> ParseErrors { get; }

		/// <summary>Removes the breakpoints of the symbol.</summary>
		void RemoveBreakpoint(IDebuggableSymbol symbol);

		/// <summary>Gets the root AST node, once built.</summary>
		IDebuggableAstNode RootNode { get; }

		/// <summary>Gets the grammar's terminals.</summary>
		IList<IDebuggableTerminal> Terminals { get; }

		/// <summary>Gets the terms being parsed, innermost on top.</summary>
		Stack<IDebuggableEbnfTerm> TermStack { get; }

		/// <summary>Gets the token reader.</summary>
		ITokenReader TokenReader { get; }

	}

	/// <summary>A terminal or non-terminal seen by a debugger.</summary>
	public interface IDebuggableSymbol {

		/// <summary>Gets where the symbol stands in the grammar's EBNF text.</summary>
		TextPositionRange EbnfPositionRange { get; }

		/// <summary>Gets the name used in error messages.</summary>
		string ErrorAlias { get; }

		/// <summary>Gets the key.</summary>
		string Key { get; }

	}

	/// <summary>A non-terminal seen by a debugger.</summary>
	public interface IDebuggableNonTerminal : IDebuggableSymbol {
	}

	/// <summary>A terminal seen by a debugger.</summary>
	public interface IDebuggableTerminal : IDebuggableSymbol {

		/// <summary>Gets the id, or <c>null</c> for an abstract terminal.</summary>
		int? Id { get; }

	}

	/// <summary>An EBNF term seen by a debugger.</summary>
	public interface IDebuggableEbnfTerm {

		/// <summary>Gets where the term stands in the grammar's EBNF text.</summary>
		TextPositionRange EbnfPositionRange { get; }

		/// <summary>Gets the term's look-ahead condition.</summary>
		IDebuggableMatchCondition MatchCondition { get; }

	}

	/// <summary>A look-ahead condition seen by a debugger.</summary>
	public interface IDebuggableMatchCondition {

		/// <summary>Gets the number of can-match callbacks.</summary>
		int CallbackCount { get; }

		/// <summary>Gets the terminals that the condition accepts.</summary>
		IEnumerable<IDebuggableTerminal> FirstSet { get; }

	}

	/// <summary>An AST node seen by a debugger.</summary>
	public interface IDebuggableAstNode {

		/// <summary>Gets the offset that follows the node.</summary>
		int? EndOffset { get; }

		/// <summary>Gets the offset where the node starts.</summary>
		int? StartOffset { get; }

		/// <summary>Gets the node's tree string.</summary>
		string TreeString { get; }

		/// <summary>Gets the node's value.</summary>
		string Value { get; }

	}

	/// <summary>An AST node match seen by a debugger.</summary>
	public interface IDebuggableAstNodeMatch {

		/// <summary>Gets the label.</summary>
		string Label { get; }

		/// <summary>Gets the node.</summary>
		IDebuggableAstNode Node { get; }

	}

	/// <summary>A breakpoint on a symbol.</summary>
	public interface IBreakpoint {

		/// <summary>Gets the symbol.</summary>
		IDebuggableSymbol Symbol { get; }

	}

}
