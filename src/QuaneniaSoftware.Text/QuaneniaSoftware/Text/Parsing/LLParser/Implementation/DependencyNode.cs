using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>The kinds of grammar nodes.</summary>
	public enum NodeKind {
		/// <summary>A non-terminal with its production.</summary>
		RuleDefinition,
		/// <summary>A terminal symbol.</summary>
		Terminal,
		/// <summary>A reference to a terminal within a production.</summary>
		Terminal2,
		/// <summary>A reference to a non-terminal within a production.</summary>
		NonTerminalReference,
		/// <summary>A sequence of terms.</summary>
		Concatenation,
		/// <summary>A choice of terms.</summary>
		Alternation,
		/// <summary>A repeated term.</summary>
		Quantifier,
		/// <summary>A term with a tree constructor.</summary>
		Production2
	}

	/// <summary>Base of every grammar node. Terms are combined with <c>+</c> (sequence) and <c>|</c> (choice);
	/// <c>node["label"]</c> labels a term.</summary>
	public abstract class DependencyNode {

		private TextPositionRange ebnfPositionRange;
		private bool walked;

		/// <summary>Gets where the node stands in the grammar's EBNF text, once a debugger has printed it.</summary>
		public TextPositionRange EbnfPositionRange {
			get { return ebnfPositionRange; }
		}

		/// <summary>Returns the nodes that must be entered before any token is read: a cycle among them is left recursion.</summary>
		internal abstract IEnumerable<DependencyNode> GetDependencies();

		/// <summary>Returns whether a dependency walk may reach the node again (it has been walked completely).</summary>
		internal bool IsWalked() {
			return walked;
		}

		/// <summary>Returns the node's kind.</summary>
		internal abstract NodeKind GetKind();

		internal void SetWalked(bool value) {
			walked = value;
		}

		/// <summary>Stores where the node stands in the grammar's EBNF text.</summary>
		internal void SetEbnfPositionRange(TextPositionRange range) {
			ebnfPositionRange = range;
		}

		/// <summary>Gets a term for the node labelled <paramref name="label"/>: a new reference for a symbol, the term itself otherwise.</summary>
		public EbnfTerm this[string label] {
			get {
				EbnfTerm term = ToTerm(this);
				term.Label = label;
				return term;
			}
		}

		/// <summary>Returns a quantifier that matches the node zero or more times.</summary>
		public EbnfQuantifier ZeroOrMore() {
			return new EbnfQuantifier(this, 0, null);
		}

		/// <summary>Returns the concatenation of two nodes.</summary>
		public static EbnfConcatenation operator +(DependencyNode left, DependencyNode right) {
			EbnfConcatenation result = new EbnfConcatenation();
			AddFlattened(result.Terms, left, true);
			AddFlattened(result.Terms, right, true);
			return result;
		}

		/// <summary>Returns the alternation of two nodes.</summary>
		public static EbnfAlternation operator |(DependencyNode left, DependencyNode right) {
			EbnfAlternation result = new EbnfAlternation();
			AddFlattened(result.Productions, left, false);
			AddFlattened(result.Productions, right, false);
			return result;
		}

		private static void AddFlattened(IList<EbnfTerm> terms, DependencyNode node, bool concatenation) {
			EbnfTerm term = ToTerm(node);
			IList<EbnfTerm> items = null;
			if (term.Label == null && term.ErrorCallback == null && term.SuccessCallback == null && term.CanMatchCallback == null)
				items = concatenation ? (term as EbnfConcatenation)?.Terms : (term as EbnfAlternation)?.Productions;
			if (items == null)
				terms.Add(term);
			else
				foreach (EbnfTerm item in items)
					terms.Add(item);
		}

		/// <summary>Returns the term for a node: a new reference for a terminal or non-terminal, the node itself for a term.</summary>
		internal static EbnfTerm ToTerm(DependencyNode node) {
			if (node is Terminal)
				return new EbnfTerminal((Terminal)node);
			if (node is NonTerminal)
				return new EbnfNonTerminal((NonTerminal)node);
			return (EbnfTerm)node;
		}

	}

	/// <summary>A terminal: a kind of token.</summary>
	public class Terminal : DependencyNode {

		private readonly int? id;
		private readonly string key;
		private readonly string pattern;

		/// <summary>Initializes a new instance of the <c>Terminal</c> class.</summary>
		/// <param name="id">The token id, or <c>null</c> for an abstract terminal, matched by key.</param>
		/// <param name="key">The key; the lexer matches it literally when there is no pattern.</param>
		/// <param name="pattern">The regular expression the lexer matches, or <c>null</c>.</param>
		public Terminal(int? id, string key, string pattern = null) {
			this.id = id;
			this.key = key;
			this.pattern = pattern;
		}

		/// <summary>Gets or sets the name used in error messages instead of the key.</summary>
		public string ErrorAlias { get; set; }

		/// <summary>Gets the token id, or <c>null</c> for an abstract terminal.</summary>
		public int? Id {
			get { return id; }
		}

		/// <summary>Gets the key.</summary>
		public string Key {
			get { return key; }
		}

		/// <summary>Gets the regular expression the lexer matches, or <c>null</c> to match the key.</summary>
		public string Pattern {
			get { return pattern; }
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return new DependencyNode[0];
		}

		internal override NodeKind GetKind() {
			return NodeKind.Terminal;
		}

		/// <summary>Returns the key.</summary>
		public override string ToString() {
			return key;
		}

	}

	/// <summary>A non-terminal: a named production.</summary>
	public class NonTerminal : DependencyNode {

		private readonly string key;
		private EbnfProduction production;

		/// <summary>Initializes a new instance of the <c>NonTerminal</c> class.</summary>
		public NonTerminal(string key) {
			this.key = key;
		}

		/// <summary>Gets or sets the name used in error messages instead of the key.</summary>
		public string ErrorAlias { get; set; }

		/// <summary>Gets the key.</summary>
		public string Key {
			get { return key; }
		}

		/// <summary>Gets or sets the production. Without a tree constructor it builds a node named after the key with every match as a child.</summary>
		public EbnfProduction Production {
			get { return production; }
			set {
				production = value;
				if (value != null) {
					value.IsRoot = true;
					value.DefaultTreeConstructor = new DefaultTreeConstructionNode(key);
				}
			}
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return new DependencyNode[] { production };
		}

		internal override NodeKind GetKind() {
			return NodeKind.RuleDefinition;
		}

		/// <summary>Returns the key.</summary>
		public override string ToString() {
			return key;
		}

	}

}
