using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;
using System;
using System.Collections.Generic;

class DebuggableAstNodeMatch : MarshalByRefObject, IDebuggableAstNodeMatch
{
	private IAstNodeMatch _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableAstNodeMatch"/> class.
	/// </summary>
	public DebuggableAstNodeMatch (IAstNodeMatch member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		_member = member;
	}
	
	/// <summary>
	/// Gets the label used in the parser to access the node.
	/// </summary>
	/// <returns>
	/// The label used in the parser to access the result of the node match.
	/// </returns>
	public string Label { get { return _member.Label; } }

	/// <summary>
	/// Gets the AST node of the match.
	/// </summary>
	/// <returns>
	/// The AST node of the match, if a node match.
	/// </returns>
	public IDebuggableAstNode Node { get { if (_member.Node == null) return null; return new DebuggableAstNode (_member.Node); } }
}

class DebuggableAstNode : MarshalByRefObject, IDebuggableAstNode
{
	private IAstNode _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableAstNode"/> class.
	/// </summary>
	public DebuggableAstNode (IAstNode member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		_member = member;
	}

	/// <summary>
	/// Gets the index in the referenced text that followed the last position of the AST node.
	/// </summary>
	/// <returns>
	/// An offset greater than the last position index of the AST node.
	/// </returns>
	public int? EndOffset { get { return _member.EndOffset; } }

	/// <summary>
	/// Gets the index in the referenced text where the first position of the AST node occurs.
	/// </summary>
	/// <returns>
	/// A value greater than zero that represents an index into a text snapshot's text where the first position of the AST node occurs.
	/// </returns>
	public int? StartOffset { get { return _member.StartOffset; } }

	/// <summary>
	/// Gets the tree string representation of the AST node.
	/// </summary>
	public string TreeString { get { return _member.ToTreeString(0); } }

	/// <summary>
	/// Gets the text representation of the AST node.
	/// </summary>
	/// <returns>
	/// The text representation of the AST node.
	/// </returns>
	public string Value { get { return _member.Value; } }
}

class DebuggableMatchConditionWrapper : MarshalByRefObject, IDebuggableMatchCondition
{
	private IMatchCondition _member;
	private Grammar _grammar;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableMatchConditionWrapper"/> class.
	/// </summary>
	public DebuggableMatchConditionWrapper (Grammar grammar, IMatchCondition match)
	{
		if (grammar == null) throw new ArgumentNullException ("grammar");
		if (match == null) throw new ArgumentNullException ("match");
		_grammar = grammar;
		_member = match;
	}

	/// <summary>
	/// Gets the number of callbacks applied to the match condition.
	/// </summary>
	/// <returns>
	/// The number of callbacks applied to the match condition.
	/// </returns>
	public int CallbackCount { get { return _member.CallbackCount; } }

	/// <summary>
	/// Gets a set of terminals that can match the match condtion.
	/// </summary>
	/// <returns>
	/// A collection of terminals that can match the match condtion.
	/// </returns>
	public IEnumerable<IDebuggableTerminal> FirstSet 
	{ 
		get
		{
			IEnumerable<Terminal> terminals = _member.GetFirstSet (_grammar);
			List<IDebuggableTerminal> results;
			if (terminals != null) 
			{
				results = new List<IDebuggableTerminal> ();
				foreach (Terminal terminal in terminals)
					results.Add (new DebuggableTerminal (terminal));
				return results;
			}
			return null;
		} 
	}
}

class DebuggableNonTerminal : InfiniteLifetimeObjectBase, IDebuggableNonTerminal
{
	private NonTerminal _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableNonTerminal"/> class.
	/// </summary>
	public DebuggableNonTerminal (NonTerminal member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		SetMember (member);
	}

	internal NonTerminal GetNonTerminal ()
	{
		return _member;
	}

	private void SetMember (NonTerminal member)
	{
		_member = member;
	}
	
	/// <summary>
	/// Gets the contextual range in the EBNF grammar in which the term is defined.
	/// </summary>
	/// <returns>
	/// A range within the EBNF grammar in which the term is defined, or a null range if the term was not created using EBNF.
	/// </returns>
	public TextPositionRange EbnfPositionRange { get { return _member.EbnfPositionRange; } }

	/// <summary>
	/// Gets the error alias used instead of the term's name in error messages.
	/// </summary>
	/// <returns>
	/// The error alias used instead of the term's name in error messages.
	/// </returns>
	public string ErrorAlias { get { return _member.ErrorAlias; } }

	/// <summary>
	/// Gets the unique key that identifies the node.
	/// </summary>
	/// <returns>
	/// The unique key that identifies the node.
	/// </returns>
	public string Key { get { return _member.Key; } }
}

class DebuggableTerminal : InfiniteLifetimeObjectBase, IDebuggableTerminal
{
	private Terminal _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableTerminal"/> class.
	/// </summary>
	public DebuggableTerminal (Terminal member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		_member = member;
	}
	
	/// <summary>
	/// Gets the contextual range in the EBNF grammar in which the term is defined.
	/// </summary>
	/// <returns>
	/// A range within the EBNF grammar in which the term is defined, or a null range if the term was not created using EBNF.
	/// </returns>
	public TextPositionRange EbnfPositionRange { get { return _member.EbnfPositionRange; } }

	/// <summary>
	/// Gets the error alias used instead of the term's name in error messages.
	/// </summary>
	/// <returns>
	/// The error alias used instead of the term's name in error messages.
	/// </returns>
	public string ErrorAlias { get { return _member.ErrorAlias; } }

	/// <summary>
	/// Gets the unique integer identifier for the term.
	/// </summary>
	/// <returns>
	/// A non-negative integer greater than or equal to zero for concrete terminals, or a null value for abstract terminals.
	/// </returns>
	public int? Id { get { return _member.Id; } }

	/// <summary>
	/// Gets the unique key that identifies the node.
	/// </summary>
	/// <returns>
	/// The unique key that identifies the node.
	/// </returns>
	public string Key { get { return _member.Key; } }
}

class DebuggableTerm : InfiniteLifetimeObjectBase, IDebuggableEbnfTerm
{
	private EbnfTerm _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableTerm"/> class.
	/// </summary>
	public DebuggableTerm (EbnfTerm member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		SetMember (member);
	}

	internal EbnfTerm GetEbnfTerm ()
	{
		return _member;
	}

	private void SetMember (EbnfTerm member)
	{
		_member = member;
	}

	/// <summary>
	/// Gets the contextual range in the EBNF grammar in which the term is defined.
	/// </summary>
	/// <returns>
	/// A range within the EBNF grammar in which the term is defined, or a null range if the term was not created using EBNF.
	/// </returns>
	public TextPositionRange EbnfPositionRange { get { return this.GetEbnfTerm().EbnfPositionRange; } }

	/// <summary>
	/// Gets the match condition used as criteria in classifying whether the node collection is part of the result represented by the term.
	/// </summary>
	/// <returns>
	/// The match condition used as criteria in classifying whether the node collection is part of the result represented by the term, or a null value if there is no condition.
	/// </returns>
	public IDebuggableMatchCondition MatchCondition { get { if (this.GetEbnfTerm().MatchCondition != null) return new DebuggableMatchConditionWrapper (this.GetEbnfTerm().Grammar, this.GetEbnfTerm().MatchCondition); return null; } }
	
	/// <summary>
	/// Returns a string representation of the object.
	/// </summary>
	/// <returns>The string representation of the object.</returns>
	public override string ToString()
	{
		return this.GetEbnfTerm().ToString();
	}
}

class DebuggableParseError : MarshalByRefObject, IParseError
{
	private IParseError _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableParseError"/> class.
	/// </summary>
	public DebuggableParseError (IParseError member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		_member = member;
	}

	/// <summary>
	/// Gets a value indicating the semantic highlighting type to apply to the parse error.
	/// </summary>
	public IClassificationType ClassificationType { get { return _member.ClassificationType; } }

	/// <summary>
	/// Gets the error's long description.
	/// </summary>
	/// <returns>
	/// The error's long description.
	/// </returns>
	public string Description { get { return _member.Description; } }

	/// <summary>
	/// Gets the error's severity level.
	/// </summary>
	/// <returns>
	/// The error's severity level.
	/// </returns>
	public ParseErrorLevel Level { get { return _member.Level; } }

	/// <summary>
	/// Gets the position range of the portion of the parsed text that appears to be erroneous.
	/// </summary>
	/// <returns>
	/// A <see cref="TextPositionRange"/> value representing the position in the parsed text that appears to be erroneous.
	/// </returns>
	public TextPositionRange PositionRange { get { return _member.PositionRange; } }
}

class DebuggableTokenWrapper : MarshalByRefObject, IToken
{
	private IToken _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableTokenWrapper"/> class.
	/// </summary>
	public DebuggableTokenWrapper (IToken member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		_member = member;
	}

	/// <summary>
	/// Determines whether the token contains the specified offset.
	/// </summary>
	/// <param name="offset">The offset to check.</param>
	/// <returns>
	/// <c>true</c> if the token contains the specified offset; otherwise, <c>false</c>.
	/// </returns>
	public bool Contains (int offset)
	{
		return _member.Contains (offset);
	}

	/// <summary>
	/// Determines whether the token contains the specified position.
	/// </summary>
	/// <param name="position">The position to check.</param>
	/// <returns>
	/// <c>true</c> if the token contains the specified position; otherwise, <c>false</c>.
	/// </returns>
	public bool Contains (TextPosition position)
	{
		return _member.Contains (position);
	}

	/// <summary>
	/// Gets the ending offset.
	/// </summary>
	/// <returns>
	/// The ending offset.
	/// </returns>
	public int EndOffset { get { return _member.EndOffset; } }

	/// <summary>
	/// Gets the ending position.
	/// </summary>
	/// <returns>
	/// The ending position.
	/// </returns>
	public TextPosition EndPosition { get { return _member.EndPosition; } }

	/// <summary>
	/// Gets the unique integer identifier for the item.
	/// </summary>
	/// <returns>
	/// The unique integer identifier for the item.
	/// </returns>
	public int Id { get { return _member.Id; } }

	/// <summary>
	/// Gets the unique key that identifies the node.
	/// </summary>
	/// <returns>
	/// The unique key that identifies the node.
	/// </returns>
	public string Key { get { return _member.Key; } }

	/// <summary>
	/// Gets or sets the length of the text that is contained by the token.
	/// </summary>
	/// <returns>
	/// The length of the text that is contained by the token.
	/// </returns>
	public int Length { get { return _member.Length; } set { _member.Length = value; } }

	/// <summary>
	/// Gets the unique integer identifier of the lexical state.
	/// </summary>
	/// <returns>
	/// The unique integer identifier of the lexical state.
	/// </returns>
	public int LexicalStateId { get { return _member.LexicalStateId; } }

	/// <summary>
	/// Gets the position range.
	/// </summary>
	/// <returns>
	/// The position range.
	/// </returns>
	public TextPositionRange PositionRange { get { return _member.PositionRange; } }

	/// <summary>
	/// Gets or sets the starting offset.
	/// </summary>
	/// <returns>
	/// The starting offset.
	/// </returns>
	public int StartOffset { get { return _member.StartOffset; } set { _member.StartOffset = value; } }

	/// <summary>
	/// Gets the starting position.
	/// </summary>
	/// <returns>
	/// The starting position.
	/// </returns>
	public TextPosition StartPosition { get { return _member.StartPosition; } }
	
	/// <summary>
	/// Gets the text range.
	/// </summary>
	/// <returns>
	/// The text range.
	/// </returns>
	public TextRange TextRange { get { return _member.TextRange; } }
}

class DebuggableTokenReader : MarshalByRefObject, ITokenReader
{
	private ITokenReader _member;

	/// <summary>
	/// Initializes a new instance of the <see cref="DebuggableTokenReader"/> class.
	/// </summary>
	public DebuggableTokenReader (ITokenReader member)
	{
		if (member == null) throw new ArgumentNullException ("member");
		_member = member;
	}

	/// <summary>
	/// Advances to the next token.
	/// </summary>
	/// <remarks>This function does not skip over trivia tokens.</remarks>
	public void Advance ()
	{
		_member.Advance ();
	}

	/// <summary>
	/// Advances the token reader as many times as necessary so that the next token read will be a token with an ID matching the specified token ID.
	/// </summary>
	/// <param name="tokenId">The unique integer identifier of the token to advance to.</param>
	/// <returns>
	/// <c>true</c> if the token was found; otherwise, <c>false</c> if the end of the input was reached.
	/// </returns>
	public bool AdvanceTo (int tokenId)
	{
		return _member.AdvanceTo (tokenId);
	}

	/// <summary>
	/// Advances the token reader as many times as necessary so that the next token read will be a token with an ID matching one of the specified token IDs.
	/// </summary>
	/// <param name="tokenIds">An array of unique integer identifiers of the tokens to advance to.</param>
	/// <returns>
	/// <c>true</c> if one of the tokens was found; otherwise, <c>false</c> if the end of the input was reached.
	/// </returns>
	public bool AdvanceTo (params int[] tokenIds)
	{
		return _member.AdvanceTo (tokenIds);
	}

	/// <summary>
	/// Returns whether the upcoming tokens has IDs matching the specified token IDs.
	/// </summary>
	/// <param name="tokenIds">An array of unique integer identifiers of the tokens to advance to.</param>
	/// <returns>
	/// <c>true</c> if the upcoming tokens match; otherwise, <c>false</c>.
	/// </returns>
	public bool AreNext (params int[] tokenIds)
	{
		return _member.AreNext (tokenIds);
	}

	/// <summary>
	/// Returns a future token.
	/// </summary>
	/// <param name="count">The number of tokens from the current node that should be looked ahead to get the node.</param>
	/// <returns>
	/// The look-ahead token.
	/// </returns>
	public IToken GetLookAheadToken (int count)
	{
		IToken member = _member.GetLookAheadToken (count);
		if (member == null) return null;
		return new DebuggableTokenWrapper (member);
	}

	/// <summary>
	/// Gets the text represented by the specified token.
	/// </summary>
	/// <param name="token">The token represented by the text to retrieve.</param>
	/// <returns>
	/// The text represented by the specified token.
	/// </returns>
	/// <exception cref="ArgumentNullException"><paramref name="token"/> is a null reference (<b>Nothing</b> in Visual Basic).</exception>
	public string GetTokenText (IToken token)
	{
		return _member.GetTokenText (token);
	}
	
	/// <summary>
	/// Initializes the token reader.
	/// </summary>
	public void Initialize ()
	{
		_member.Initialize ();
	}

	/// <summary>
	/// Gets a value indicating whether the read token is at the end token.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the read token is at the end token; otherwise, <c>false</c>.
	/// </returns>
	public bool IsAtEnd { get { return _member.IsAtEnd; } }

	/// <summary>
	/// Gets a token after the current token.
	/// </summary>
	public IToken LookAheadToken { get { IToken member = _member.LookAheadToken; if (member == null) return null; return new DebuggableTokenWrapper (member); } }

	/// <summary>
	/// Gets the current offset.
	/// </summary>
	public int Offset { get { return _member.Offset; } }

	/// <summary>
	/// Converts an offset to a position.
	/// </summary>
	/// <param name="offset">The offset to convert.</param>
	/// <returns>
	/// The position representing the offset.
	/// </returns>
	public TextPosition OffsetToPosition (int offset)
	{
		return _member.OffsetToPosition (offset);
	}

	/// <summary>
	/// Pops the last position that was pushed off the stack and then performs the equivalent of a reset.
	/// </summary>
	/// <returns>
	/// <c>true</c> if unread tokens were retreated; otherwise, <c>false</c>.
	/// </returns>
	public bool Pop ()
	{
		return _member.Pop ();
	}

	/// <summary>
	/// Pushes the current position on the stack so that future operations can be popped off the stack.
	/// </summary>
	public void Push ()
	{
		_member.Push ();
	}

	/// <summary>
	/// Gets the current token.
	/// </summary>
	public IToken Token { get { IToken member = _member.Token; if (member == null) return null; return new DebuggableTokenWrapper (member); } }
}

class Breakpoint : InfiniteLifetimeObjectBase, IBreakpoint
{
	private IDebuggableSymbol _symbol;

	internal Breakpoint (IDebuggableSymbol symbol)
	{
		if (symbol == null) throw new ArgumentNullException ("symbol");
		_symbol = symbol;
	}
	
    /// <summary>
    /// Gets the <c>Symbol</c> corresponding to this <c>IBreakpoint</c>.
    /// </summary>
    public IDebuggableSymbol Symbol { get { return _symbol; } }
}
