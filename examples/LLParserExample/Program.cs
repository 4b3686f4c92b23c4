using System;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

namespace LLParserExample {

	/// <summary>Parses an arithmetic expression given on the command line and prints its AST and errors.</summary>
	internal static class Program {

		// Expr   ::= first:Term rest:(('+' | '-') Term)*    --> Expr[[first] rest]
		// Term   ::= first:Factor rest:(('*' | '/') Factor)* --> Term[[first] rest]
		// Factor ::= v:Number | '(' v:Expr ')'               --> [v]
		private static Grammar CreateGrammar() {
			Terminal number = new Terminal(1, "Number", @"\d+(\.\d+)?");
			Terminal plus = new Terminal(2, "+");
			Terminal minus = new Terminal(3, "-");
			Terminal times = new Terminal(4, "*");
			Terminal divide = new Terminal(5, "/");
			Terminal open = new Terminal(6, "(");
			Terminal close = new Terminal(7, ")");

			NonTerminal expr = new NonTerminal("Expr");
			NonTerminal term = new NonTerminal("Term");
			NonTerminal factor = new NonTerminal("Factor");

			expr.Production = new EbnfProduction(term["first"] + ((plus | minus) + term).ZeroOrMore()["rest"],
				TreeConstruction.Named("Expr", TreeConstruction.Labelled("first"), TreeConstruction.Relabel("rest", "rest", true)));
			term.Production = new EbnfProduction(factor["first"] + ((times | divide) + factor).ZeroOrMore()["rest"],
				TreeConstruction.Named("Term", TreeConstruction.Labelled("first"), TreeConstruction.Relabel("rest", "rest", true)));
			factor.Production = new EbnfProduction(number["v"] | (open + expr["v"] + close), TreeConstruction.Labelled("v"));

			Grammar grammar = new Grammar("Arithmetic");
			grammar.Root = expr;
			return grammar;
		}

		private static int Main(string[] args) {
			if (args.Length == 0) {
				Console.WriteLine("Usage: LLParserExample <expression>, e.g. LLParserExample \"1 + 2 * (3 - 4)\"");
				return 2;
			}
			string text = string.Join(" ", args);
			LLParser parser = new LLParser(CreateGrammar());
			ParseResult result = parser.Parse(text);

			Console.WriteLine("Text: " + text);
			if (result.Ast != null)
				Console.Write(result.Ast.ToTreeString(0));
			foreach (IParseError error in result.Errors)
				Console.WriteLine("Error at line {0}, column {1}: {2}", error.PositionRange.StartPosition.Line + 1, error.PositionRange.StartPosition.Character + 1, error.Description);
			Console.WriteLine(result.Errors.Count == 0 ? "No errors." : result.Errors.Count + " error(s).");
			return (result.Succeeded && (result.Errors.Count == 0)) ? 0 : 1;
		}

	}

}
