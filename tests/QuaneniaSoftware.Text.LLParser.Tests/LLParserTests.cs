using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Debugging;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;
using Xunit;
using TC = QuaneniaSoftware.Text.Parsing.LLParser.TreeConstruction;

namespace LLParserTests {

	/// <summary>
	/// Flags, so AddToProperty can OR several modifiers into one value.
	/// </summary>
	[Flags]
	public enum Modifiers { None = 0, Public = 1, Static = 2 }

	public class Declaration : DefaultAstNode {
		public string Name { get; set; }
		public Modifiers Modifiers { get; set; }
		public int Size { get; set; }
		public ICollection<string> Tags { get; } = new List<string>();
	}

	public class LLParserTests {

		/// <summary>
		/// Terminal ids 1–5 are used by number elsewhere, for example AreNext(1, 20) and
		/// Semicolon.Id.
		/// </summary>
		private static readonly Terminal Id = new Terminal(1, "Id", @"[a-zA-Z]\w*");
		private static readonly Terminal Number = new Terminal(2, "Number", @"\d+");
		private static readonly Terminal Plus = new Terminal(3, "+");
		private static readonly Terminal Equal = new Terminal(4, "=");
		private static readonly Terminal Semicolon = new Terminal(5, ";");

		private static Grammar CreateGrammar(NonTerminal root) {
			return new Grammar("Test") { Root = root };
		}

		// Sum ::= first:Operand rest:('+' Operand)* --> Sum[[first] rest];  Operand ::= Number | Id
		private static LLParser CreateSumParser() {
			NonTerminal sum = new NonTerminal("Sum");
			NonTerminal operand = new NonTerminal("Operand");
			sum.Production = new EbnfProduction(operand["first"] + (Plus + operand).ZeroOrMore()["rest"],
				TC.Named("Sum", TC.Labelled("first"), TC.Relabel("rest", "rest", true)));
			// Operand makes no node of its own: its labelled token stands in the tree directly, as
			// in 1[0-1].
			operand.Production = new EbnfProduction(Number["v"] | Id["v"], TC.Labelled("v"));
			return new LLParser(CreateGrammar(sum));
		}

		[Fact]
		public void ParsesTextToAnAstAndReportsErrorsAtTheirPositions() {
			LLParser parser = CreateSumParser();

			ParseResult result = parser.Parse("1 + x+2");
			Assert.True(result.Succeeded);
			Assert.Empty(result.Errors);
			// Ranges are [start-end) character offsets. Whitespace is skipped but counted.
			Assert.Equal("Sum[0-7]\n  1[0-1]\n  +[2-3]\n  x[4-5]\n  +[5-6]\n  2[6-7]\n", result.Ast.ToTreeString(0).Replace("\r", ""));
			// With no rest, no Sum node is made and the single operand is the root.
			Assert.Equal("x[0-1]\n", parser.Parse("x").Ast.ToTreeString(0).Replace("\r", ""));

			result = parser.Parse("1 +\n + 2");
			Assert.False(result.Succeeded);
			IParseError error = result.Errors.First();
			Assert.Equal("Operand expected", error.Description);
			// Line and character are 0-based: the stray '+' is at character 1 of the second line.
			Assert.Equal(1, error.PositionRange.StartPosition.Line);
			Assert.Equal(1, error.PositionRange.StartPosition.Character);

			// Trailing input still counts as success but adds an error at the first unconsumed
			// token, offset 2.
			result = parser.Parse("1 2");
			Assert.True(result.Succeeded);
			Assert.Equal(new[] { "Parsing completed before the end of the input." }, result.Errors.Select(e => e.Description));
			Assert.Equal(2, result.Errors[0].PositionRange.StartPosition.Character);
		}

		[Fact]
		public void LabelledSubProductionGivesItsOwnNode() {
			// Assign ::= lhs:Id '=' rhs:(n:Number ('+' n2:Number)* --> Sum[[n] [n2]]) --> Assign[[lhs] [rhs]]
			NonTerminal assign = new NonTerminal("Assign");
			EbnfProduction sum = new EbnfProduction(Number["n"] + (Plus + Number["n2"]).ZeroOrMore(),
				TC.Named("Sum", TC.Labelled("n"), TC.Labelled("n2")));
			assign.Production = new EbnfProduction(Id["lhs"] + Equal + sum["rhs"],
				TC.Named("Assign", TC.Labelled("lhs"), TC.Labelled("rhs")));

			ParseResult result = new LLParser(CreateGrammar(assign)).Parse("x = 1 + 2");

			// The labelled sub-production builds its own Sum node, spanning 4-9, inside Assign.
			Assert.Equal("Assign[0-9]\n  x[0-1]\n  Sum[4-9]\n    1[4-5]\n    2[8-9]\n", result.Ast.ToTreeString(0).Replace("\r", ""));
		}

		[Fact]
		public void BuildsTypedAstNodesThroughPropertyNodes() {
			// Declaration ::= mods:('Public' | 'Static')* name:Id size:Number tags:Id*
			Terminal isPublic = new Terminal(10, "Public"), isStatic = new Terminal(11, "Static");
			NonTerminal declaration = new NonTerminal("Declaration");
			declaration.Production = new EbnfProduction((isPublic | isStatic).ZeroOrMore()["mods"] + Id["name"] + Number["size"] + Id.ZeroOrMore()["tags"],
				TC.Ast<Declaration>(
					TC.AddToProperty<Declaration, Modifiers>(d => d.Modifiers, TC.Relabel("mods", "mods", true)),
					TC.Property<Declaration, string>(d => d.Name, TC.Labelled("name")),
					TC.Property<Declaration, int>(d => d.Size, TC.Labelled("size")),
					TC.Collection<Declaration, string>(d => d.Tags, TC.Relabel("tags", "tags", true))));

			ParseResult result = new LLParser(CreateGrammar(declaration)).Parse("Static Public count 42 a b");

			Declaration node = Assert.IsType<Declaration>(result.Ast);
			// Modifiers written in any order are combined into one flags value.
			Assert.Equal(Modifiers.Public | Modifiers.Static, node.Modifiers);
			Assert.Equal("count", node.Name);
			Assert.Equal(42, node.Size);
			Assert.Equal(new[] { "a", "b" }, node.Tags);
			Assert.Equal(0, node.StartOffset);
			// 26 is the length of the whole input, so the node spans all of it.
			Assert.Equal(26, node.EndOffset);
			// A lambda that is not a property access is rejected when the node is built.
			Assert.Throws<ArgumentException>(() => TC.Property<Declaration, double>(d => 1.0, TC.Labelled("x")));
		}

		[Fact]
		public void PrintsTheGrammarAsEbnf() {
			string ebnf = CreateSumParser().Grammar.ToEbnfString().Replace("\r", "");
			Assert.Equal("[Test]\n\nSum\n\t::=first> Operand rest> (+ Operand)*\n\t\t--> Sum[[first] rest:rest]\n\t;\n\n"
				+ "Operand\n\t::=\n\t\t  v> Number\n\t\t| v> Id\n\t\t--> [v]\n\t;", ebnf);
			Assert.Equal("Id*", Id.ZeroOrMore().ToString());
		}

		[Fact]
		public void RejectsLookAheadConflictsUnlessACallbackDecides() {
			Terminal b = new Terminal(20, "b");
			NonTerminal pair = new NonTerminal("Pair");
			EbnfConcatenation idThenB = Id + b;
			pair.Production = new EbnfProduction(idThenB | (Id + Number));
			// Both alternatives start with Id, so one token of look-ahead cannot choose between
			// them.
			InvalidGrammarException exception = Assert.Throws<InvalidGrammarException>(() => new LLParser(CreateGrammar(pair)));
			Assert.Contains("Id", exception.Message);

			// The callback looks at token ids 1 (Id) and 20 (b), deciding the conflict by a second
			// token.
			idThenB.CanMatchCallback = state => state.TokenReader.AreNext(1, 20);
			pair.Production = new EbnfProduction(idThenB | (Id + Number));
			LLParser parser = new LLParser(CreateGrammar(pair));
			Assert.Equal("Pair[0-4]\n  x[0-1]\n  17[2-4]\n", parser.Parse("x 17").Ast.ToTreeString(0).Replace("\r", ""));
			Assert.Equal("Pair[0-3]\n  x[0-1]\n  b[2-3]\n", parser.Parse("x b").Ast.ToTreeString(0).Replace("\r", ""));
		}

		[Fact]
		public void RejectsLeftRecursion() {
			// Sum ::= Sum '+' Number | Number
			NonTerminal sum = new NonTerminal("Sum");
			// The first alternative starts with Sum itself.
			sum.Production = new EbnfProduction((sum + Plus + Number) | Number);
			InvalidGrammarException exception = Assert.Throws<InvalidGrammarException>(() => new LLParser(CreateGrammar(sum)));
			Assert.Equal("The grammar has a circular dependency at 'Sum'.", exception.Message);
		}

		[Fact]
		public void ErrorCallbackRecoversAndParsingContinues() {
			// Statements ::= Statement*;  Statement ::= Id '=' Number ';'  (on error: skip past ';')
			NonTerminal statements = new NonTerminal("Statements"), statement = new NonTerminal("Statement");
			statements.Production = new EbnfProduction(statement.ZeroOrMore());
			statement.Production = new EbnfProduction(Id + Equal + Number + Semicolon);
			// The callback skips to the next ';' and past it, so the bad statement is dropped and
			// the next one parses.
			statement.Production.ErrorCallback = state => {
				state.TokenReader.AdvanceTo(Semicolon.Id.Value);
				state.TokenReader.Advance();
				return LLParser.CreateErrorResult(true, true);
			};

			ParseResult result = new LLParser(CreateGrammar(statements)).Parse("a = 1; b = ; c = 3;");

			Assert.True(result.Succeeded);
			IParseError error = Assert.Single(result.Errors);
			Assert.Equal("Number expected", error.Description);
			// 11 is the offset of the ';' in "b = ;", where the number was expected.
			Assert.Equal(11, error.PositionRange.StartPosition.Character);
			Assert.Equal(new[] { "a", "c" }, result.Ast.Children.Select(s => s.Children[0].Value));
		}

		/// <summary>
		/// Records the non-terminal on top of the stack and the look-ahead token's offset at each
		/// break. It also counts how often parsing stops.
		/// </summary>
		private class DebuggerHost : IDebugger {
			public IDebuggerState State;
			public readonly List<string> Breaks = new List<string>();
			public int Stops;
			public void NotifyBreak() {
				Breaks.Add(State.NonTerminalStack.Peek().Key + "@" + State.TokenReader.LookAheadToken.StartOffset);
			}
			public void Stop() {
				Stops++;
			}
		}

		[Fact]
		public void DebuggerBreaksAtABreakpointAndResumes() {
			LLParser parser = CreateSumParser();
			DebuggerHost host = new DebuggerHost() { State = parser.DebuggerState };
			host.State.AddBreakpoint(host.State.NonTerminals.First(n => n.Key == "Operand"));

			// Parsing pauses at the first Operand breakpoint and returns before the rest of the
			// input.
			parser.ParseWithDebugger("1 + 2", host);
			Assert.Equal(new[] { "Operand@0" }, host.Breaks);
			Assert.Equal(0, host.Stops);

			parser.ResumeDebugger();
			Assert.Equal(new[] { "Operand@0", "Operand@4" }, host.Breaks);
			// The last resume runs to the end, with no breakpoint left, and Stop is called once.
			parser.ResumeDebugger();
			Assert.Equal(1, host.Stops);
			Assert.Equal("Sum", host.State.RootNode.Value);
			Assert.Empty(host.State.ParseErrors);
		}

	}

}
