using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>A grammar: a root non-terminal and, through its productions, every other symbol.</summary>
	public class Grammar {

		private readonly string key;
		private NonTerminal root;
		private EbnfNonTerminal rootTerm;
		private CompiledGrammar compiledData;

		/// <summary>Initializes a new instance of the <c>Grammar</c> class.</summary>
		public Grammar(string key) {
			this.key = key;
		}

		/// <summary>Gets whether the grammar is compiled.</summary>
		public bool IsCompiled {
			get { return compiledData != null; }
		}

		/// <summary>Gets the key.</summary>
		public string Key {
			get { return key; }
		}

		/// <summary>Gets or sets the root non-terminal.</summary>
		public NonTerminal Root {
			get { return root; }
			set {
				root = value;
				rootTerm = (value != null) ? new EbnfNonTerminal(value) : null;
			}
		}

		/// <summary>Gets the term the parse starts with: a reference to the root.</summary>
		internal EbnfNonTerminal RootTerm {
			get { return rootTerm; }
		}

		/// <summary>Gets the compiled data, or <c>null</c> when not compiled.</summary>
		internal CompiledGrammar CompiledData {
			get { return compiledData; }
		}

		/// <summary>Compiles the grammar once; throws <see cref="InvalidGrammarException"/> for an invalid grammar.</summary>
		public void Compile() {
			if (compiledData == null)
				compiledData = GenerateCompiledData();
		}

		/// <summary>Generates the compiled data from the grammar as it is now.</summary>
		internal CompiledGrammar GenerateCompiledData() {
			return new GrammarCompiler(this).Compile();
		}

		/// <summary>Returns the grammar as EBNF text.</summary>
		public string ToEbnfString() {
			return new EbnfRepresentation(this).ToString();
		}

	}

	/// <summary>The version of the rules that compiled data was made from.</summary>
	internal class RuleVersion {

		public RuleVersion(int number) {
			Number = number;
		}

		/// <summary>Gets the version number (the compiled model has one version, 0); the debugger starts with it as its step depth.</summary>
		public int Number { get; private set; }

	}

	/// <summary>A compiled grammar: its symbols and the op-code program that <see cref="ParserRunner"/> runs.</summary>
	internal class CompiledGrammar {

		private readonly List<NonTerminal> nonTerminals;
		private readonly List<Terminal> terminals;
		private readonly ParserRunner runner;

		public CompiledGrammar(List<NonTerminal> nonTerminals, List<Terminal> terminals, ParserRunner runner) {
			this.nonTerminals = nonTerminals;
			this.terminals = terminals;
			this.runner = runner;
			CurrentRuleVersion = new RuleVersion(0);
		}

		public IEnumerable<NonTerminal> AllNonTerminals {
			get { return nonTerminals; }
		}

		public IEnumerable<Terminal> AllTerminals {
			get { return terminals; }
		}

		public RuleVersion CurrentRuleVersion { get; private set; }

		public IEnumerable<Terminal> Terminals {
			get { return terminals; }
		}

		/// <summary>Returns a new runner of the program.</summary>
		public ParserRunner CreateRunner() {
			return runner.Clone();
		}

		/// <summary>Returns the non-terminals in the order they were reached from the root.</summary>
		public IEnumerable<NonTerminal> GetNonTerminals() {
			return nonTerminals;
		}

	}

}
