/*
 * Runs an LL parser written as a flat bytecode program of ints, where each opcode is followed by
 * its operands and jump operands are absolute indices into the same array. Each instruction acts
 * on the token reader, the AST node builder, error reporting or a user callback, then moves the
 * program counter. Two int stacks carry state between instructions: the opcode stack holds return
 * addresses for calls, and the loop stack holds match flags, loop counters and limits that later
 * branch opcodes test and pop. Parse resets, runs to completion and resets again under a lock,
 * while AttachDebugger installs a debugger state that ParseWithDebugger later resumes after a
 * break.
 */
#define CODE_ANALYSIS

using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Globalization;
using QuaneniaSoftware.Products.Text.LLParser;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;
using System.Diagnostics.CodeAnalysis;

internal class ParserRunner
{

    /// <summary>
    /// The bytecode program, where operands index into m_Values, m_Productions,
    /// m_LookAheadConditions or the callback arrays, or give absolute jump targets in this array.
    /// </summary>
    private int[] m_OpCodes;
    /// <summary>
    /// Return addresses pushed by opcode -51 and popped by -11; it starts with 20 slots and grows
    /// by doubling.
    /// </summary>
    private int[] m_OpCodeStack;
    /// <summary>
    /// Number of occupied return addresses; zero means execution is at top level, so -11 ends the
    /// run instead of returning.
    /// </summary>
    private int m_codeStackPointer;
    /// <summary>
    /// Index of the current opcode, and jumps assign it absolute targets read from operand slots.
    /// </summary>
    private int m_ProgramCounter;
    /// <summary>
    /// Non-null only between AttachDebugger and the next Reset, so Parse and ClearLocked both
    /// detach it.
    /// </summary>
    private ParserDebuggerState m_DebuggerState;
    private QuaneniaSoftware.Text.Parsing.LLParser.ParserErrorCallback[] m_ProductionFailureCallbacks;
    private QuaneniaSoftware.Text.Parsing.LLParser.ParserCallback[] m_ProductionSuccessCallbacks;
    /// <summary>
    /// Indexed by operands and cast per opcode to EbnfTerm, EbnfProduction, NonTerminal or
    /// Terminal, so a wrong entry type throws InvalidCastException.
    /// </summary>
    private DependencyNode[] m_Productions;
    /// <summary>
    /// Holds MatchFailed/MatchSucceeded flags and loop frames of limits and counters; it starts
    /// with 100 slots and grows by doubling.
    /// </summary>
    private int[] m_LoopStack;
    private int m_LoopStackPointer;
    /// <summary>
    /// Start position of the last reported "expected" error, used by -66 and -67 to avoid a second
    /// report at the same lookahead start.
    /// </summary>
    private TextPosition? m_LastErrorPosition;
    private LookAheadCondition[] m_LookAheadConditions;
    /// <summary>
    /// Cached copy of m_OpCodes[m_ProgramCounter]; every case updates both in one expression so the
    /// switch always sees the next instruction.
    /// </summary>
    private int m_OpCode;
    /// <summary>
    /// Strings picked by operands, used as labels for AST nodes and matches and as token keys
    /// compared by -64.
    /// </summary>
    private string[] m_Values;
    /// <summary>
    /// Read and written only through IsPaused and SetPaused; Reset leaves it unchanged.
    /// </summary>
    private bool m_fPaused;
    /// <summary>
    /// MatchFailed is 0, the same value -35 and -30 push as a fresh loop counter, and -43 treats
    /// any value other than 0 as success.
    /// </summary>
    private const int MatchFailed = 0;
    private const int MatchSucceeded = 1;

    public ParserRunner(
      int[] opCodes,
      string[] values,
      DependencyNode[] productions,
      LookAheadCondition[] lookAheadConditions,
      QuaneniaSoftware.Text.Parsing.LLParser.ParserCallback[] productionSuccessCallbacks,
      QuaneniaSoftware.Text.Parsing.LLParser.ParserErrorCallback[] productionFailureCallbacks)
    {
        this.m_OpCodes = opCodes;
        this.m_Values = values;
        this.m_Productions = productions;
        this.m_LookAheadConditions = lookAheadConditions;
        this.m_ProductionSuccessCallbacks = productionSuccessCallbacks;
        this.m_ProductionFailureCallbacks = productionFailureCallbacks;
        // Reading opCodes[0] here means an empty program throws at construction; the program
        // counter keeps its default of zero, matching this cached opcode.
        this.m_OpCode = opCodes[0];
        this.m_OpCodeStack = new int[20];
        this.m_LoopStack = new int[100];
    }

    /// <summary>
    /// Executes instructions from the current program counter until -11 at top level returns the
    /// final flag, or a debugger break returns false. All position and stack state stays in fields,
    /// so a later call resumes where a break stopped. An unknown opcode throws
    /// InvalidOperationException.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private bool InterpretGo(
      IParserState ParseData,
      AstNodeBuilder AstParser,
      IDebugger debugger)
    {
        // Set by the failure-callback opcodes -23 and -22 and cleared by -24; while set, -66 and
        // -67 attach this range to their errors and apply duplicate suppression.
        TextPositionRange? lookAheadRange = null;
        ITokenReader tokenReader = ParseData.TokenReader;

        while (true)
        {
            switch (this.m_OpCode)
            {
                // Debugger step point: -93 differs from -92 only in the flag handed to
                // SetBreakForCanMatch.
                case -93:
                case -92:
                {
                    bool breakForCanMatch = (this.m_OpCode == -93);
                    // Moving past the step point before a possible return lets ParseWithDebugger
                    // resume at the next instruction instead of breaking here again.
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    if ((debugger != null) && (this.m_DebuggerState != null))
                    {
                        bool shouldBreak = false;
                        this.m_DebuggerState.SetBreakForCanMatch(breakForCanMatch);
                        // Breaks when the term stack is no deeper than the stored depth; a
                        // matching breakpoint does not break in this pass, it sets the depth to
                        // int.MaxValue so the depth test succeeds at the next step point.
                        if (this.m_DebuggerState.TermStack.Count <= this.m_DebuggerState.GetDepth())
                        {
                            shouldBreak = true;
                        }
                        else if (this.m_DebuggerState.TermStack.Count > 0)
                        {
                            DebuggableTerm term = this.m_DebuggerState.TermStack.Peek() as DebuggableTerm;
                            EbnfSymbol symbol = (term != null) ? term.GetEbnfTerm() as EbnfSymbol : null;
                            if ((symbol != null) && (this.m_DebuggerState.Breakpoints != null))
                            {
                                foreach (IBreakpoint breakpoint in this.m_DebuggerState.Breakpoints)
                                {
                                    DebuggableNonTerminal nonTerminal = (breakpoint != null) ? breakpoint.Symbol as DebuggableNonTerminal : null;
                                    if ((nonTerminal != null) && object.ReferenceEquals(nonTerminal.GetNonTerminal(), symbol.Symbol))
                                    {
                                        this.m_DebuggerState.SetDepth(int.MaxValue);
                                        break;
                                    }
                                }
                            }
                        }
                        if (shouldBreak)
                        {
                            debugger.NotifyBreak();
                            return false;
                        }
                    }
                    break;
                }
                // Undoes -90: it pops the top debuggable term, and pops the non-terminal stack
                // only when the operand's production is an EbnfNonTerminal, mirroring the
                // conditional push.
                case -91:
                {
                    if (this.m_DebuggerState != null)
                    {
                        if (this.m_DebuggerState.TermStack.Count > 0)
                            this.m_DebuggerState.TermStack.Pop();
                        // The operand is read at PC + 1 before the counter moves two slots past
                        // the opcode and its operand.
                        EbnfNonTerminal nonTerminal = this.m_Productions[this.m_OpCodes[this.m_ProgramCounter + 1]] as EbnfNonTerminal;
                        if (nonTerminal != null)
                            this.m_DebuggerState.NonTerminalStack.Pop();
                    }
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                }
                // Pushes a debuggable wrapper for the operand's term, plus a non-terminal entry
                // when the term is an EbnfNonTerminal; without a debugger state it only skips its
                // operand.
                case -90:
                {
                    if (this.m_DebuggerState != null)
                    {
                        EbnfTerm term = (EbnfTerm)this.m_Productions[this.m_OpCodes[this.m_ProgramCounter + 1]];
                        this.m_DebuggerState.TermStack.Push(new DebuggableTerm(term));
                        EbnfNonTerminal nonTerminal = term as EbnfNonTerminal;
                        if (nonTerminal != null)
                            this.m_DebuggerState.NonTerminalStack.Push(new DebuggableNonTerminal(nonTerminal.NonTerminal));
                    }
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                }
                // AST opcodes -80 to -77 close or build nodes at the token reader's current
                // offset; the labeled and production forms take one operand.
                case -80:
                    AstParser.CloseNode(tokenReader.Offset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                case -79:
                    AstParser.CloseLabeledNode(this.m_Values[this.m_OpCodes[this.m_ProgramCounter + 1]], tokenReader.Offset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                case -78:
                    AstParser.BuildDefaultProductionNode((EbnfProduction)this.m_Productions[this.m_OpCodes[this.m_ProgramCounter + 1]], tokenReader.Offset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                case -77:
                    AstParser.BuildProductionNode((EbnfProduction)this.m_Productions[this.m_OpCodes[this.m_ProgramCounter + 1]], tokenReader.Offset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                // -75 and -76 must pair: -75 opens a match bucket at the lookahead token's start
                // offset and -76 closes the most recent one.
                case -76:
                    AstParser.PopMatchBucket();
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                case -75:
                    AstParser.PushMatchBucket(tokenReader.LookAheadToken.StartOffset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                case -74:
                    AstParser.SetLastMatchLabel(this.m_Values[this.m_OpCodes[this.m_ProgramCounter + 1]]);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                case -73:
                    AstParser.AddEmptyMatch(tokenReader.LookAheadToken.StartOffset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                case -72:
                    AstParser.AddLabeledMatch(this.m_Values[this.m_OpCodes[this.m_ProgramCounter + 1]], tokenReader.LookAheadToken.StartOffset);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                // The token is recorded before Advance so the match captures the lookahead token
                // rather than the one after it.
                case -71:
                    AstParser.AddTokenMatch(tokenReader);
                    tokenReader.Advance();
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                case -70:
                    AstParser.AddLabeledTokenMatch(this.m_Values[this.m_OpCodes[this.m_ProgramCounter + 1]], tokenReader);
                    tokenReader.Advance();
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                // With no lookahead range the error is always reported without a position; with a
                // range it is reported only when the range starts somewhere other than the last
                // error. For example, two alternatives both failing at one token yield a single
                // error.
                case -67:
                {
                    IParseError error = null;
                    NonTerminal nonTerminal = (NonTerminal)this.m_Productions[this.m_OpCodes[this.m_ProgramCounter + 1]];
                    if (!lookAheadRange.HasValue)
                        error = ParseData.ReportNonTerminalExpectedError(nonTerminal);
                    else if (!this.m_LastErrorPosition.HasValue || (lookAheadRange.Value.StartPosition != this.m_LastErrorPosition.Value))
                        error = ParseData.ReportNonTerminalExpectedError(nonTerminal, lookAheadRange.Value);
                    // The stored position comes from the error actually returned, and a null error
                    // leaves the previous position in place.
                    if (error != null)
                        this.m_LastErrorPosition = error.PositionRange.StartPosition;
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                }
                case -66:
                {
                    IParseError error = null;
                    Terminal terminal = (Terminal)this.m_Productions[this.m_OpCodes[this.m_ProgramCounter + 1]];
                    if (!lookAheadRange.HasValue)
                        error = ParseData.ReportTerminalExpectedError(terminal);
                    else if (!this.m_LastErrorPosition.HasValue || (lookAheadRange.Value.StartPosition != this.m_LastErrorPosition.Value))
                        error = ParseData.ReportTerminalExpectedError(terminal, lookAheadRange.Value);
                    if (error != null)
                        this.m_LastErrorPosition = error.PositionRange.StartPosition;
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                }
                // Three-slot test (opcode, condition index, else target): success pushes
                // MatchSucceeded and continues at PC + 3, while failure pushes MatchFailed and
                // jumps to the target.
                case -65:
                    if (this.m_LookAheadConditions[this.m_OpCodes[this.m_ProgramCounter + 1]].MatchesState(ParseData))
                    {
                        this.InterpePushLoop(MatchSucceeded);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 3];
                    }
                    else
                    {
                        this.InterpePushLoop(MatchFailed);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 2]];
                    }
                    break;
                // Same layout, comparing the lookahead token's Key with a string from m_Values.
                case -64:
                    if (tokenReader.LookAheadToken.Key == this.m_Values[this.m_OpCodes[this.m_ProgramCounter + 1]])
                    {
                        this.InterpePushLoop(MatchSucceeded);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 3];
                    }
                    else
                    {
                        this.InterpePushLoop(MatchFailed);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 2]];
                    }
                    break;
                // Same layout, comparing the lookahead token's Id directly with the literal
                // operand.
                case -63:
                    if (tokenReader.LookAheadToken.Id == this.m_OpCodes[this.m_ProgramCounter + 1])
                    {
                        this.InterpePushLoop(MatchSucceeded);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 3];
                    }
                    else
                    {
                        this.InterpePushLoop(MatchFailed);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 2]];
                    }
                    break;
                case -62:
                    tokenReader.Advance();
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                // Plain conditional branches with the same three-slot layout but no flag pushed:
                // -61 tests the parser state and -60 tests the token reader.
                case -61:
                    if (this.m_LookAheadConditions[this.m_OpCodes[this.m_ProgramCounter + 1]].MatchesState(ParseData))
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 3];
                    else
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 2]];
                    break;
                case -60:
                    if (this.m_LookAheadConditions[this.m_OpCodes[this.m_ProgramCounter + 1]].MatchesToken(tokenReader))
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 3];
                    else
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 2]];
                    break;
                // Call: the return address is PC + 2, the slot after the target operand, and -11
                // pops it to resume there.
                case -51:
                    this.InterpePushStack(this.m_ProgramCounter + 2);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                // -45 and -44 push a fixed flag without testing anything.
                case -45:
                    this.InterpePushLoop(MatchFailed);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                case -44:
                    this.InterpePushLoop(MatchSucceeded);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                // Branches test the top flag: -43 and -41 only read it, while -42 and -40 pop it
                // first. Each jumps to the operand when the flag is not MatchFailed (or not
                // MatchSucceeded) and otherwise falls through to PC + 2.
                case -43:
                    if (this.m_LoopStack[this.m_LoopStackPointer - 1] != MatchFailed)
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    else
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                case -42:
                    if (this.m_LoopStack[--this.m_LoopStackPointer] != MatchFailed)
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    else
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                case -41:
                    if (this.m_LoopStack[this.m_LoopStackPointer - 1] != MatchSucceeded)
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    else
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                case -40:
                    if (this.m_LoopStack[--this.m_LoopStackPointer] != MatchSucceeded)
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    else
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                // Replaces the top counter with itself plus one and jumps, so a counter of 2
                // becomes 3.
                case -38:
                {
                    int count = this.m_LoopStack[--this.m_LoopStackPointer];
                    this.InterpePushLoop(count + 1);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                }
                // Discards the two-entry frame from -35 (limit, counter) and leaves MatchFailed in
                // its place.
                case -37:
                    this.m_LoopStackPointer -= 2;
                    this.InterpePushLoop(MatchFailed);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                // Pops the counter and then the limit from a -35 frame and pushes failure when
                // fewer iterations ran, so limit 3 with count 2 gives MatchFailed.
                case -36:
                {
                    int count = this.m_LoopStack[--this.m_LoopStackPointer];
                    int limit = this.m_LoopStack[--this.m_LoopStackPointer];
                    this.InterpePushLoop((count < limit) ? MatchFailed : MatchSucceeded);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                }
                // Builds a frame of [limit, 0]: the limit from the operand with the counter above
                // it.
                case -35:
                    this.InterpePushLoop(this.m_OpCodes[this.m_ProgramCounter + 1]);
                    this.InterpePushLoop(0);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                // Counted loop step: the counter is popped and incremented while the limit is only
                // peeked. With limit 2, count 0 becomes 1 and jumps back, then 1 becomes 2 and
                // exits to PC + 2 with both entries removed.
                case -33:
                {
                    int count = this.m_LoopStack[--this.m_LoopStackPointer];
                    int limit = this.m_LoopStack[this.m_LoopStackPointer - 1];
                    if (++count >= limit)
                    {
                        this.m_LoopStackPointer -= 2;
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    }
                    else
                    {
                        this.InterpePushLoop(count);
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    }
                    break;
                }
                // Discards the three-entry frame built by -30 and leaves MatchFailed in its place.
                case -32:
                    this.m_LoopStackPointer -= 3;
                    this.InterpePushLoop(MatchFailed);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                // Pops the counter, skips the entry -30 pushed second, and pops the first one as
                // the minimum, so count 1 with minimum 2 pushes MatchFailed.
                case -31:
                {
                    int count = this.m_LoopStack[--this.m_LoopStackPointer];
                    this.m_LoopStackPointer--;
                    int minimum = this.m_LoopStack[--this.m_LoopStackPointer];
                    this.InterpePushLoop((count < minimum) ? MatchFailed : MatchSucceeded);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                }
                // Builds a three-entry frame from the two operands plus a zero counter on top,
                // consumed by -31 or -32.
                case -30:
                    this.InterpePushLoop(this.m_OpCodes[this.m_ProgramCounter + 1]);
                    this.InterpePushLoop(this.m_OpCodes[this.m_ProgramCounter + 2]);
                    this.InterpePushLoop(0);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 3];
                    break;
                // Three opcodes share one action: invoke the success callback chosen by the
                // operand with the current parser state.
                case -25:
                case -21:
                case -20:
                    this.m_ProductionSuccessCallbacks[this.m_OpCodes[this.m_ProgramCounter + 1]](ParseData);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    break;
                // Clearing the range makes later expected errors report without a position and
                // bypass duplicate suppression.
                case -24:
                    lookAheadRange = null;
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 1];
                    break;
                // Captures the lookahead range, then runs the failure callback. A null result
                // pushes MatchSucceeded. Otherwise CanContinue first overwrites the existing top
                // flag with MatchSucceeded, and then a flag from CanReportError is pushed, so the
                // loop stack must already hold an entry.
                case -23:
                {
                    lookAheadRange = TokenRangeFactory.GetTokenRange(tokenReader, null);
                    IParserErrorResult errorResult = this.m_ProductionFailureCallbacks[this.m_OpCodes[this.m_ProgramCounter + 1]](ParseData);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    if (errorResult == null)
                    {
                        this.InterpePushLoop(MatchSucceeded);
                    }
                    else
                    {
                        if (errorResult.CanContinue)
                        {
                            this.m_LoopStackPointer--;
                            this.InterpePushLoop(MatchSucceeded);
                        }
                        this.InterpePushLoop(errorResult.CanReportError ? MatchSucceeded : MatchFailed);
                    }
                    break;
                }
                // Like -23 but pushes nothing: it only overwrites the existing top flag with
                // MatchSucceeded when the callback returns a result that allows continuing.
                case -22:
                {
                    lookAheadRange = TokenRangeFactory.GetTokenRange(tokenReader, null);
                    IParserErrorResult errorResult = this.m_ProductionFailureCallbacks[this.m_OpCodes[this.m_ProgramCounter + 1]](ParseData);
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter += 2];
                    if ((errorResult != null) && errorResult.CanContinue)
                    {
                        this.m_LoopStackPointer--;
                        this.InterpePushLoop(MatchSucceeded);
                    }
                    break;
                }
                // Return: inside a call it jumps to the popped return address. At top level it
                // pops the final flag, stops the debugger and reports unconsumed input as an error
                // without changing the result; only MatchSucceeded yields true, so a leftover
                // counter or other value gives false.
                case -11:
                {
                    if (this.m_codeStackPointer > 0)
                    {
                        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodeStack[--this.m_codeStackPointer]];
                        break;
                    }
                    int result = this.m_LoopStack[--this.m_LoopStackPointer];
                    if (debugger != null)
                        debugger.Stop();
                    if (!tokenReader.IsAtEnd)
                        ParseData.ReportError(ParseErrorLevel.Error, StringResources.GetString(SRName.ParseErrorCompletedParsingBeforeEof));
                    return (result == MatchSucceeded);
                }
                // Unconditional jump to the absolute address in the operand.
                case -10:
                    this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = this.m_OpCodes[this.m_ProgramCounter + 1]];
                    break;
                // Any unhandled value, including an operand reached by a bad jump, ends the run
                // with this exception.
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, StringResources.GetString(SRName.ExParserInvalidOpCode), this.m_OpCode));
            }
        }
    }

    /// <summary>
    /// Doubles capacity when full and copies only the occupied entries, so the 21st push grows the
    /// stack from 20 to 40 slots.
    /// </summary>
    private void InterpePushStack(int pAddress)
    {
        if (this.m_codeStackPointer >= this.m_OpCodeStack.Length)
        {
            int[] largerStack = new int[2 * this.m_OpCodeStack.Length];
            Array.Copy(this.m_OpCodeStack, 0, largerStack, 0, this.m_codeStackPointer);
            this.m_OpCodeStack = largerStack;
        }
        this.m_OpCodeStack[this.m_codeStackPointer++] = pAddress;
    }

    /// <summary>
    /// Same growth rule as the call stack, so the 101st push grows the stack from 100 to 200 slots.
    /// </summary>
    private void InterpePushLoop(int value)
    {
        if (this.m_LoopStackPointer >= this.m_LoopStack.Length)
        {
            int[] largerStack = new int[2 * this.m_LoopStack.Length];
            Array.Copy(this.m_LoopStack, 0, largerStack, 0, this.m_LoopStackPointer);
            this.m_LoopStack = largerStack;
        }
        this.m_LoopStack[this.m_LoopStackPointer++] = value;
    }

    /// <summary>
    /// Returns to the first instruction and empties both stacks by zeroing their pointers, leaving
    /// old entries unreachable. It also detaches the debugger state and forgets the last error
    /// position, but leaves m_fPaused as it is.
    /// </summary>
    private void Reset()
    {
        this.m_OpCode = this.m_OpCodes[this.m_ProgramCounter = 0];
        this.m_codeStackPointer = 0;
        this.m_DebuggerState = null;
        this.m_LoopStackPointer = 0;
        this.m_LastErrorPosition = null;
    }

    /// <summary>
    /// The new runner receives the same array references, which the constructor stores directly,
    /// but fresh stacks at PC 0, with no debugger state and an unset paused flag.
    /// </summary>
    public ParserRunner Clone() => new ParserRunner(this.m_OpCodes, this.m_Values, this.m_Productions, this.m_LookAheadConditions, this.m_ProductionSuccessCallbacks, this.m_ProductionFailureCallbacks);

    /// <summary>
    /// Does nothing unless AttachDebugger ran. It omits Reset so execution continues from where the
    /// last break stopped, using the parser state and AST builder held by the debugger state.
    /// </summary>
    public void ParseWithDebugger(QuaneniaSoftware.Text.Parsing.LLParser.Debugging.IDebugger debugger)
    {
        lock (this)
        {
            if (this.m_DebuggerState != null)
            {
                this.InterpretGo(this.m_DebuggerState.GetParserState(), (AstNodeBuilder)this.m_DebuggerState.GetParserState().AstNodeBuilder, debugger);
            }
        }
    }

    public bool IsPaused() => this.m_fPaused;

    public void SetPaused(bool value) => this.m_fPaused = value;

    /// <summary>
    /// Passes a null debugger so step points never break. Because Reset clears m_DebuggerState,
    /// calling Parse also detaches any debugger, and the lock serializes it with the other locked
    /// members on this instance.
    /// </summary>
    public bool Parse(IParserState ParseData, AstNodeBuilder AstParser)
    {
        lock (this)
        {
            this.Reset();
            bool succeeded = this.InterpretGo(ParseData, AstParser, null);
            this.Reset();
            return succeeded;
        }
    }

    /// <summary>
    /// The null check runs before taking the lock, and the Reset puts the debugging session at the
    /// first instruction.
    /// </summary>
    public void AttachDebugger(ParserDebuggerState parserBuilder)
    {
        if (parserBuilder == null)
            throw new ArgumentNullException(nameof(parserBuilder));
        lock (this)
        {
            this.Reset();
            this.m_DebuggerState = parserBuilder;
        }
    }

    /// <summary>
    /// Runs Reset under the same lock as Parse, returning to the first instruction and dropping any
    /// attached debugger state.
    /// </summary>
    public void ClearLocked()
    {
        lock (this)
        {
            this.Reset();
        }
    }
}
