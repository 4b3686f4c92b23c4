using System.Collections.Generic;
using System.Linq;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>Base of the terms a production is made of.</summary>
	public abstract class EbnfTerm : DependencyNode {

		// Whether the term can match without reading a token (set by the grammar compiler)
		internal bool nullable;

		/// <summary>Gets or sets the callback that decides whether the term is tried; it replaces the look-ahead tokens.</summary>
		public ParserCanMatchCallback CanMatchCallback { get; set; }

		/// <summary>Gets or sets the callback run when the term fails.</summary>
		public ParserErrorCallback ErrorCallback { get; set; }

		/// <summary>Gets the grammar the term was compiled in.</summary>
		public Grammar Grammar { get; internal set; }

		/// <summary>Gets or sets the label under which the term's matches are grouped.</summary>
		public string Label { get; set; }

		/// <summary>Gets the term's look-ahead condition (set when compiled).</summary>
		public IMatchCondition MatchCondition { get; internal set; }

		/// <summary>Gets or sets the callback run when the term matched.</summary>
		public ParserCallback SuccessCallback { get; set; }

		/// <summary>Gets the term's kind.</summary>
		public NodeKind Type {
			get { return GetKind(); }
		}

		/// <summary>Returns the terms directly within this one.</summary>
		internal virtual IEnumerable<EbnfTerm> GetTerms() {
			return new EbnfTerm[0];
		}

		/// <summary>Returns the term as EBNF text.</summary>
		public override string ToString() {
			return new EbnfRepresentation(this).ToString();
		}

	}

	/// <summary>A reference to a terminal or non-terminal.</summary>
	public abstract class EbnfSymbol : EbnfTerm {

		/// <summary>Gets the referenced terminal or non-terminal.</summary>
		public abstract DependencyNode Symbol { get; }

	}

	/// <summary>A reference to a terminal.</summary>
	public class EbnfTerminal : EbnfSymbol {

		private readonly Terminal terminal;

		/// <summary>Initializes a new instance of the <c>EbnfTerminal</c> class.</summary>
		public EbnfTerminal(Terminal terminal) {
			this.terminal = terminal;
		}

		/// <summary>Gets the terminal.</summary>
		public Terminal Terminal {
			get { return terminal; }
		}

		/// <summary>Gets the terminal.</summary>
		public override DependencyNode Symbol {
			get { return terminal; }
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return new DependencyNode[0];
		}

		internal override NodeKind GetKind() {
			return NodeKind.Terminal2;
		}

	}

	/// <summary>A reference to a non-terminal.</summary>
	public class EbnfNonTerminal : EbnfSymbol {

		private readonly NonTerminal nonTerminal;

		/// <summary>Initializes a new instance of the <c>EbnfNonTerminal</c> class.</summary>
		public EbnfNonTerminal(NonTerminal nonTerminal) {
			this.nonTerminal = nonTerminal;
		}

		/// <summary>Gets the non-terminal.</summary>
		public NonTerminal NonTerminal {
			get { return nonTerminal; }
		}

		/// <summary>Gets the non-terminal.</summary>
		public override DependencyNode Symbol {
			get { return nonTerminal; }
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return new DependencyNode[] { nonTerminal };
		}

		internal override NodeKind GetKind() {
			return NodeKind.NonTerminalReference;
		}

	}

	/// <summary>A term whose matches a tree constructor turns into one AST node.</summary>
	public class EbnfProduction : EbnfTerm {

		private readonly EbnfTerm patternExpression;

		/// <summary>Initializes a new instance of the <c>EbnfProduction</c> class.</summary>
		public EbnfProduction(DependencyNode patternExpression, ITreeConstructionNode treeConstructor = null) {
			this.patternExpression = ToTerm(patternExpression);
			this.TreeConstructor = treeConstructor;
		}

		/// <summary>Gets the tree constructor used when <see cref="TreeConstructor"/> is <c>null</c>.</summary>
		public ITreeConstructionNode DefaultTreeConstructor { get; internal set; }

		/// <summary>Gets whether the production is a non-terminal's.</summary>
		public bool IsRoot { get; internal set; }

		/// <summary>Gets the pattern.</summary>
		public EbnfTerm PatternExpression {
			get { return patternExpression; }
		}

		/// <summary>Gets or sets the tree constructor.</summary>
		public ITreeConstructionNode TreeConstructor { get; set; }

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return new DependencyNode[] { patternExpression };
		}

		internal override NodeKind GetKind() {
			return NodeKind.Production2;
		}

		internal override IEnumerable<EbnfTerm> GetTerms() {
			return new EbnfTerm[] { patternExpression };
		}

	}

	/// <summary>A term repeated between a minimum and a maximum number of times.</summary>
	public class EbnfQuantifier : EbnfTerm {

		private readonly EbnfTerm child;
		private readonly int minimum;
		private readonly int? maximum;

		/// <summary>Initializes a new instance of the <c>EbnfQuantifier</c> class.</summary>
		/// <param name="child">The repeated term.</param>
		/// <param name="minimum">The minimum count.</param>
		/// <param name="maximum">The maximum count, or <c>null</c> for no maximum.</param>
		public EbnfQuantifier(DependencyNode child, int minimum, int? maximum) {
			this.child = ToTerm(child);
			this.minimum = minimum;
			this.maximum = maximum;
		}

		/// <summary>Gets the repeated term.</summary>
		public EbnfTerm Child {
			get { return child; }
		}

		/// <summary>Gets the maximum count, or <c>null</c>.</summary>
		public int? Maximum {
			get { return maximum; }
		}

		/// <summary>Gets the minimum count.</summary>
		public int Minimum {
			get { return minimum; }
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return new DependencyNode[] { child };
		}

		internal override NodeKind GetKind() {
			return NodeKind.Quantifier;
		}

		internal override IEnumerable<EbnfTerm> GetTerms() {
			return new EbnfTerm[] { child };
		}

	}

	/// <summary>A choice of terms, taken by the look-ahead in order.</summary>
	public class EbnfAlternation : EbnfTerm {

		private readonly List<EbnfTerm> productions = new List<EbnfTerm>();

		/// <summary>Initializes a new instance of the <c>EbnfAlternation</c> class.</summary>
		public EbnfAlternation(params DependencyNode[] productions) {
			foreach (DependencyNode node in productions)
				this.productions.Add(ToTerm(node));
		}

		/// <summary>Gets the alternatives.</summary>
		public IList<EbnfTerm> Productions {
			get { return productions; }
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			return productions.Cast<DependencyNode>();
		}

		internal override NodeKind GetKind() {
			return NodeKind.Alternation;
		}

		internal override IEnumerable<EbnfTerm> GetTerms() {
			return productions;
		}

	}

	/// <summary>A sequence of terms.</summary>
	public class EbnfConcatenation : EbnfTerm {

		private readonly List<EbnfTerm> terms = new List<EbnfTerm>();

		/// <summary>Initializes a new instance of the <c>EbnfConcatenation</c> class.</summary>
		public EbnfConcatenation(params DependencyNode[] terms) {
			foreach (DependencyNode node in terms)
				this.terms.Add(ToTerm(node));
		}

		/// <summary>Gets the terms.</summary>
		public IList<EbnfTerm> Terms {
			get { return terms; }
		}

		internal override IEnumerable<DependencyNode> GetDependencies() {
			// The terms up to the first one that reads a token
			List<DependencyNode> result = new List<DependencyNode>();
			foreach (EbnfTerm term in terms) {
				result.Add(term);
				if (!term.nullable)
					break;
			}
			return result;
		}

		internal override NodeKind GetKind() {
			return NodeKind.Concatenation;
		}

		internal override IEnumerable<EbnfTerm> GetTerms() {
			return terms;
		}

	}

}
