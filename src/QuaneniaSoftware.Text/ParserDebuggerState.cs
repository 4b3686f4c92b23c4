#pragma warning disable 1591

using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>
/// Represents debugger state information.
/// </summary>
internal class ParserDebuggerState : InfiniteLifetimeObjectBase, IDebuggerState
{
	// Fields
	private int depth;
	private ParserRunner controller;
	private EbnfRepresentation ebnfSyntaxDefinition;
	private IParserState parserState;
	private bool isBreakForCanMatch;
	private IList<IDebuggableNonTerminal> nonTerminals;
	private Stack<IDebuggableNonTerminal> nonTerminalStack;
	private IList<IDebuggableTerminal> terminals;
	private Stack<IDebuggableEbnfTerm> termStack;
	private readonly List<IBreakpoint> breakpoints = new List<IBreakpoint>();

	/// <summary>
	/// Initializes a new instance of the <see cref="ParserDebuggerState"/> class.
	/// </summary>
	/// <param name="parser">The <see cref="ILLParser"/> that the state is for.</param>
	/// <exception cref="ArgumentNullException">
	/// <para><paramref name="parser"/> is <see langword="null"/>.</para>
	/// </exception>
	public ParserDebuggerState(ILLParser parser)
	{
		if (parser == null) throw new ArgumentNullException("parser");

		// Get the grammar implementation
		var grammarImpl = parser.Grammar;

		// Convert the compiled non terminals to IDebuggableNonTerminal types
		this.LoadNonTerminals(grammarImpl.CompiledData.AllNonTerminals);

		// Convert the terminals to IDebuggableTerminal types
		this.LoadTerminals(grammarImpl.CompiledData.AllTerminals);

		// (Re)Initialize the stacks
		this.NonTerminalStack = new Stack<IDebuggableNonTerminal>();
		this.TermStack = new Stack<IDebuggableEbnfTerm>();

		// Store the depth
		this.SetDepth(grammarImpl.CompiledData.CurrentRuleVersion.Number);

		this.EbnfSyntaxDefinition = new EbnfRepresentation(grammarImpl);
		foreach (var node in this.EbnfSyntaxDefinition.Keys)
			node.SetEbnfPositionRange(this.EbnfSyntaxDefinition[node]);
	}

	/// <summary>
	/// Gets the depth.
	/// </summary>
	/// <returns>The depth.</returns>
	internal int GetDepth()
	{
		return this.depth;
	}

	/// <summary>
	/// Sets the depth.
	/// </summary>
	/// <param name="value">The depth.</param>
	internal void SetDepth(int value)
	{
		this.depth = value;
	}

	/// <summary>
	/// Gets the parser runner that controls this state.
	/// </summary>
	/// <returns>The <see cref="ParserRunner"/>.</returns>
	internal ParserRunner GetController()
	{
		return this.controller;
	}

	/// <summary>
	/// Sets the parser runner that controls this state.
	/// </summary>
	/// <param name="value">The <see cref="ParserRunner"/>.</param>
	internal void SetController(ParserRunner value)
	{
		this.controller = value;
	}

	/// <summary>
	/// Loads the non-terminals.
	/// </summary>
	/// <param name="nonTerminals">An <see cref="IEnumerable{T}"/> of the <see cref="NonTerminal"/> instances.</param>
	private void LoadNonTerminals(IEnumerable<NonTerminal> nonTerminals)
	{
		// Create the list of IDebuggableNonTerminal
		var items = new List<IDebuggableNonTerminal>();
		foreach (var nonTerminalImpl in nonTerminals)
			items.Add(new DebuggableNonTerminal(nonTerminalImpl));

		// Store the read-only list
		this.NonTerminals = items.AsReadOnly();
	}

	/// <summary>
	/// Loads the terminals.
	/// </summary>
	/// <param name="terminals">An <see cref="IEnumerable{T}"/> of the <see cref="Terminal"/> instances.</param>
	private void LoadTerminals(IEnumerable<Terminal> terminals)
	{
		// Create the IDebuggableTerminal collection
		var items = new List<IDebuggableTerminal>();
		foreach (var terminal in terminals)
			items.Add(new DebuggableTerminal(terminal));

		// Store the read-only IDebuggableTerminal collection
		this.Terminals = items.AsReadOnly();
	}

	/// <summary>
	/// Gets the ebnf representation for the parser.
	/// </summary>
	private EbnfRepresentation EbnfSyntaxDefinition
	{
		get { return this.ebnfSyntaxDefinition; }
		set { this.ebnfSyntaxDefinition = value; }
	}

	/// <summary>
	/// Gets the internal <see cref="IParserState"/>.
	/// </summary>
	/// <returns>The <see cref="IParserState"/>.</returns>
	internal IParserState GetParserState()
	{
		return this.parserState;
	}

	/// <summary>
	/// Sets the internal <see cref="IParserState"/>.
	/// </summary>
	/// <param name="value">The <see cref="IParserState"/>.</param>
	internal void SetParserState(IParserState value)
	{
		this.parserState = value;
	}

	/// <summary>
	/// Clears the state.
	/// </summary>
	private void ClearState()
	{
		this.NonTerminalStack.Clear();
		this.TermStack.Clear();
	}

	/// <summary>
	/// Clears the state and attaches it to the controlling parser runner.
	/// </summary>
	internal void Start()
	{
		this.ClearState();
		this.GetController().AttachDebugger(this);
	}

	/// <summary>
	/// Releases the controlling parser runner and clears the state.
	/// </summary>
	internal void Stop()
	{
		this.GetController().ClearLocked();
		this.ClearState();
	}

	/// <summary>
	/// Adds a breakpoint for the specified <see cref="IDebuggableSymbol"/>.
	/// </summary>
	/// <param name="symbol">The <see cref="IDebuggableSymbol"/>.</param>
	/// <exception cref="ArgumentNullException">
	/// <para><paramref name="symbol"/> is <see langword="null"/>.</para>
	/// </exception>
	public void AddBreakpoint(IDebuggableSymbol symbol)
	{
		if (symbol == null) throw new ArgumentNullException("symbol");
		this.Breakpoints.Add(new Breakpoint(symbol));
	}

	/// <summary>
	/// See <see cref="IDebuggerState.Breakpoints"/> for more details.
	/// </summary>
	public IList<IBreakpoint> Breakpoints
	{
		get { return this.breakpoints; }
	}

	/// <summary>
	/// See <see cref="IDebuggerState.Ebnf"/> for more details.
	/// </summary>
	public string Ebnf
	{
		get { return this.EbnfSyntaxDefinition.ToString(); }
	}

	/// <summary>
	/// See <see cref="IDebuggerState.IsBreakForCanMatch"/> for more details.
	/// </summary>
	public bool IsBreakForCanMatch
	{
		get { return this.isBreakForCanMatch; }
	}

	/// <summary>
	/// Sets whether to break for can-match checks.
	/// </summary>
	/// <param name="value">Whether to break for can-match checks.</param>
	internal void SetBreakForCanMatch(bool value)
	{
		this.isBreakForCanMatch = value;
	}

	/// <summary>
	/// See <see cref="IDebuggerState.Matches"/> for more details.
	/// </summary>
	public IList<IDebuggableAstNodeMatch> Matches
	{
		get
		{
			var results = new List<IDebuggableAstNodeMatch>();
			if (this.GetParserState() != null)
			{
				foreach (var astNodeMatch in this.GetParserState().AstNodeBuilder.Matches)
					results.Add(new DebuggableAstNodeMatch(astNodeMatch));
			}
			return results;
		}
	}

	/// <summary>
	/// See <see cref="IDebuggerState.NonTerminals"/> for more details.
	/// </summary>
	public IList<IDebuggableNonTerminal> NonTerminals
	{
		get { return this.nonTerminals; }
		private set { this.nonTerminals = value; }
	}

	/// <summary>
	/// See <see cref="IDebuggerState.NonTerminalStack"/> for more details.
	/// </summary>
	public Stack<IDebuggableNonTerminal> NonTerminalStack
	{
		get { return this.nonTerminalStack; }
		private set { this.nonTerminalStack = value; }
	}

	/// <summary>
	/// See <see cref="IDebuggerState.ParseErrors"/> for more details.
	/// </summary>
	public IEnumerable<IParseError> ParseErrors
	{
		get
		{
			if (this.GetParserState() != null)
			{
				var results = new List<IParseError>();
				foreach (var parseError in this.GetParserState().ParseErrors)
					results.Add(new DebuggableParseError(parseError));
				return results;
			}
			return null;
		}
	}

	/// <summary>
	/// Removes the breakpoints for the specified <see cref="IDebuggableSymbol"/>.
	/// </summary>
	/// <param name="symbol">The <see cref="IDebuggableSymbol"/>.</param>
	public void RemoveBreakpoint(IDebuggableSymbol symbol)
	{
		if (symbol == null) throw new ArgumentNullException("symbol");
		for (var index = this.Breakpoints.Count - 1; index >= 0; index--)
		{
			if (this.Breakpoints[index].Symbol == symbol)
				this.Breakpoints.RemoveAt(index);
		}
	}

	/// <summary>
	/// See <see cref="IDebuggerState.RootNode"/> for more details.
	/// </summary>
	public IDebuggableAstNode RootNode
	{
		get
		{
			if (this.GetParserState() != null)
			{
				var rootNode = this.GetParserState().AstNodeBuilder.RootNode;
				if (rootNode != null)
					return new DebuggableAstNode(rootNode);
			}
			return null;
		}
	}

	/// <summary>
	/// See <see cref="IDebuggerState.Terminals"/> for more details.
	/// </summary>
	public IList<IDebuggableTerminal> Terminals
	{
		get { return this.terminals; }
		private set { this.terminals = value; }
	}

	/// <summary>
	/// See <see cref="IDebuggerState.TermStack"/> for more details.
	/// </summary>
	public Stack<IDebuggableEbnfTerm> TermStack
	{
		get { return this.termStack; }
		private set { this.termStack = value; }
	}

	/// <summary>
	/// See <see cref="IDebuggerState.TokenReader"/> for more details.
	/// </summary>
	public ITokenReader TokenReader
	{
		get
		{
			if (this.GetParserState() != null)
				return new DebuggableTokenReader(this.GetParserState().TokenReader);
			return null;
		}
	}
}
