using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Products.Text.LLParser;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>
	/// Compiles a grammar into the op-code program that <see cref="ParserRunner"/> interprets. Each term's code
	/// leaves one result (1 matched, 0 failed) on the runner's loop stack; a non-terminal's production is a
	/// procedure (-51 call, -11 return). Decisions use the terms' FIRST sets (<see cref="LookAheadCondition"/>).
	/// </summary>
	internal class GrammarCompiler {

		// A jump target, patched once the code is complete
		private class Label {
			/// <summary>
			/// Uses holds the code positions of operands to overwrite with this address once Mark
			/// has set it.
			/// </summary>
			public int Address = -1;
			public readonly List<int> Uses = new List<int>();
		}

		// Marks nodes walked completely, so that only a node still being walked (a cycle) makes the walker throw
		private class CycleWalker : DependencyWalker {
			protected override void OnDependencyVisiting(DependencyNode node) {
				node.SetWalked(false);
			}
			protected override void OnDependencyVisited(DependencyNode node) {
				node.SetWalked(true);
			}
		}

		private readonly Grammar grammar;
		private readonly List<NonTerminal> nonTerminals = new List<NonTerminal>();
		private readonly List<Terminal> terminals = new List<Terminal>();
		private readonly Dictionary<EbnfTerm, HashSet<Terminal>> firstSets = new Dictionary<EbnfTerm, HashSet<Terminal>>();
		private readonly List<int> code = new List<int>();
		private readonly List<Label> labels = new List<Label>();
		private readonly List<string> values = new List<string>();
		private readonly List<DependencyNode> productions = new List<DependencyNode>();
		private readonly Dictionary<DependencyNode, int> productionIndexes = new Dictionary<DependencyNode, int>();
		private readonly List<LookAheadCondition> conditions = new List<LookAheadCondition>();
		private readonly List<ParserCallback> successCallbacks = new List<ParserCallback>();
		private readonly List<ParserErrorCallback> errorCallbacks = new List<ParserErrorCallback>();
		private readonly Dictionary<NonTerminal, Label> procedures = new Dictionary<NonTerminal, Label>();
		private readonly Queue<NonTerminal> pendingProcedures = new Queue<NonTerminal>();
		private bool changed;

		public GrammarCompiler(Grammar grammar) {
			this.grammar = grammar;
		}

		public CompiledGrammar Compile() {
			if (grammar.Root == null)
				throw new InvalidGrammarException(StringResources.GetString(SRName.ExGrammarNoRoot, grammar.Key));
			// Must run first: it gives every reachable term a FIRST set entry, which ComputeFirst
			// indexes without checking.
			Collect(grammar.RootTerm);

			// FIRST sets and nullability, iterated until no set grows
			do {
				changed = false;
				ComputeFirst(grammar.RootTerm);
				foreach (NonTerminal nonTerminal in nonTerminals)
					ComputeFirst(nonTerminal.Production);
			}
			while (changed);

			// Runs before any code is emitted, so a grammar with a cycle throws before a program
			// is built.
			new CycleWalker().Walk(grammar.RootTerm);

			// A term's condition is its FIRST set plus its own can-match callback, if any.
			// Conflicts are checked only after every condition exists, because CheckConflicts
			// reads them.
			foreach (EbnfTerm term in firstSets.Keys) {
				LookAheadCondition condition = new LookAheadCondition(firstSets[term].ToArray());
				if (term.CanMatchCallback != null)
					condition.AddCallback(term.CanMatchCallback);
				term.MatchCondition = condition;
			}
			foreach (EbnfAlternation alternation in firstSets.Keys.OfType<EbnfAlternation>())
				CheckConflicts(alternation);

			// The root's code comes first. Each non-terminal's procedure is emitted once, after
			// being queued by its first reference, and emitting a body may queue more.
			EmitTerm(grammar.RootTerm);
			code.Add(-11);
			while (pendingProcedures.Count > 0) {
				NonTerminal nonTerminal = pendingProcedures.Dequeue();
				Mark(procedures[nonTerminal]);
				EmitTerm(nonTerminal.Production);
				code.Add(-11);
			}
			// Patching runs last, when every label has its address.
			foreach (Label label in labels) {
				foreach (int use in label.Uses)
					code[use] = label.Address;
			}

			ParserRunner runner = new ParserRunner(code.ToArray(), values.ToArray(), productions.ToArray(), conditions.ToArray(), successCallbacks.ToArray(), errorCallbacks.ToArray());
			return new CompiledGrammar(nonTerminals, terminals, runner);
		}

		private void Collect(EbnfTerm term) {
			// Each term is visited once, which also stops recursion through self-referencing
			// non-terminals.
			if (firstSets.ContainsKey(term))
				return;
			firstSets.Add(term, new HashSet<Terminal>());
			term.Grammar = grammar;
			EbnfTerminal terminal = term as EbnfTerminal;
			if ((terminal != null) && !terminals.Contains(terminal.Terminal))
				terminals.Add(terminal.Terminal);
			EbnfNonTerminal reference = term as EbnfNonTerminal;
			if ((reference != null) && !nonTerminals.Contains(reference.NonTerminal)) {
				// A referenced non-terminal with no production throws here, before any set is
				// computed.
				if (reference.NonTerminal.Production == null)
					throw new InvalidGrammarException(StringResources.GetString(SRName.ExGrammarNoProduction, reference.NonTerminal.Key));
				nonTerminals.Add(reference.NonTerminal);
				Collect(reference.NonTerminal.Production);
			}
			foreach (EbnfTerm child in term.GetTerms())
				Collect(child);
		}

		private void ComputeFirst(EbnfTerm term) {
			HashSet<Terminal> first = firstSets[term];
			int count = first.Count;
			bool nullable = false;
			foreach (EbnfTerm child in term.GetTerms())
				ComputeFirst(child);
			switch (term.Type) {
				case NodeKind.Terminal2:
					first.Add(((EbnfTerminal)term).Terminal);
					break;
				case NodeKind.NonTerminalReference:
					EbnfProduction production = ((EbnfNonTerminal)term).NonTerminal.Production;
					first.UnionWith(firstSets[production]);
					nullable = production.nullable;
					break;
				case NodeKind.Production2:
				case NodeKind.Alternation:
					foreach (EbnfTerm child in term.GetTerms()) {
						first.UnionWith(firstSets[child]);
						nullable |= child.nullable;
					}
					break;
				case NodeKind.Quantifier:
					EbnfQuantifier quantifier = (EbnfQuantifier)term;
					first.UnionWith(firstSets[quantifier.Child]);
					// A quantifier can match nothing when its minimum is 0 or when its child can.
					nullable = (quantifier.Minimum == 0) || quantifier.Child.nullable;
					break;
				case NodeKind.Concatenation:
					// Children are added up to and including the first that can't be empty: "A? B
					// C" gives FIRST(A) and FIRST(B). The concatenation can be empty only if every
					// child can.
					nullable = true;
					foreach (EbnfTerm child in term.GetTerms()) {
						first.UnionWith(firstSets[child]);
						if (!child.nullable) {
							nullable = false;
							break;
						}
					}
					break;
			}
			// Any growth or change in nullability forces another pass.
			if ((first.Count != count) || (nullable != term.nullable))
				changed = true;
			term.nullable = nullable;
		}

		private void CheckConflicts(EbnfAlternation alternation) {
			// Throws on the first pair of alternatives whose conditions share a token.
			for (int i = 0; i < alternation.Productions.Count; i++) {
				for (int j = i + 1; j < alternation.Productions.Count; j++) {
					LookAheadCondition first = (LookAheadCondition)alternation.Productions[i].MatchCondition;
					int? tokenId = first.FindFirstCommonTokenId((LookAheadCondition)alternation.Productions[j].MatchCondition);
					if (tokenId.HasValue) {
						Terminal terminal = terminals.First(t => t.Id == tokenId);
						throw new InvalidGrammarException(StringResources.GetString(SRName.ExGrammarAmbiguousAlternatives,
							alternation.Productions[i].ToString().Trim(), alternation.Productions[j].ToString().Trim(), terminal.Key));
					}
				}
			}
		}

		private Label NewLabel() {
			Label label = new Label();
			labels.Add(label);
			return label;
		}

		private void Mark(Label label) {
			label.Address = code.Count;
		}

		private void EmitJump(int opCode, Label target) {
			code.Add(opCode);
			// The operand position is recorded and holds -1 until Compile patches it.
			target.Uses.Add(code.Count);
			code.Add(-1);
		}

		private void EmitJump(int opCode, int operand, Label target) {
			code.Add(opCode);
			code.Add(operand);
			target.Uses.Add(code.Count);
			code.Add(-1);
		}

		private int IndexOf(DependencyNode node) {
			int index;
			// Each node gets one index, its position in productions, which later calls reuse.
			if (!productionIndexes.TryGetValue(node, out index)) {
				index = productions.Count;
				productions.Add(node);
				productionIndexes.Add(node, index);
			}
			return index;
		}

		/// <summary>
		/// Equal items share one index; an absent item is appended.
		/// </summary>
		private static int IndexOf<T>(List<T> list, T item) {
			int index = list.IndexOf(item);
			if (index < 0) {
				index = list.Count;
				list.Add(item);
			}
			return index;
		}

		// Jumps to target unless the look-ahead satisfies the term's condition
		private void EmitCondition(EbnfTerm term, Label target) {
			LookAheadCondition condition = (LookAheadCondition)term.MatchCondition;
			if (condition.HasCallbacks()) {
				code.Add(-93);
				EmitJump(-61, IndexOf(conditions, condition), target);
			}
			else {
				EmitJump(-60, IndexOf(conditions, condition), target);
			}
		}

		// Reports the symbols the term starts with as expected
		private void EmitExpected(EbnfTerm term) {
			List<DependencyNode> symbols = new List<DependencyNode>();
			CollectExpected(term, symbols);
			// Duplicates are dropped, so each symbol is reported once.
			foreach (DependencyNode symbol in symbols.Distinct()) {
				code.Add((symbol is Terminal) ? -66 : -67);
				code.Add(IndexOf(symbol));
			}
		}

		private static void CollectExpected(EbnfTerm term, List<DependencyNode> symbols) {
			EbnfSymbol symbol = term as EbnfSymbol;
			if (symbol != null) {
				symbols.Add(symbol.Symbol);
				return;
			}
			foreach (EbnfTerm child in term.GetTerms()) {
				CollectExpected(child, symbols);
				// In a concatenation, only children up to the first that can't be empty can start
				// a match.
				if ((term.Type == NodeKind.Concatenation) && !child.nullable)
					break;
			}
		}

		private void EmitTerm(EbnfTerm term) {
			bool group = term.Label != null;
			if (group)
				code.Add(-75);
			code.Add(-90);
			code.Add(IndexOf(term));
			code.Add(-92);

			Label end = NewLabel();
			Label ownFailure = NewLabel();
			Label childFailure = NewLabel();
			EmitCore(term, ownFailure, childFailure);
			EmitJump(-10, end);

			// The term itself failed: report what was expected, unless its error callback says otherwise
			if (ownFailure.Uses.Count > 0) {
				Mark(ownFailure);
				if (term.ErrorCallback != null) {
					Label skip = NewLabel();
					code.Add(-23);
					code.Add(IndexOf(errorCallbacks, term.ErrorCallback));
					EmitJump(-40, skip);
					EmitExpected(term);
					Mark(skip);
					code.Add(-24);
				}
				else {
					EmitExpected(term);
				}
				EmitJump(-10, end);
			}

			// A term within failed and reported it
			Mark(childFailure);
			if (term.ErrorCallback != null) {
				code.Add(-22);
				code.Add(IndexOf(errorCallbacks, term.ErrorCallback));
				code.Add(-24);
			}

			Mark(end);
			if (term.SuccessCallback != null) {
				Label skip = NewLabel();
				EmitJump(-41, skip);
				code.Add(-20);
				code.Add(IndexOf(successCallbacks, term.SuccessCallback));
				Mark(skip);
			}
			code.Add(-91);
			code.Add(IndexOf(term));

			// A labelled term's matches become the children of one node with the label
			if (group) {
				Label drop = NewLabel();
				Label after = NewLabel();
				EmitJump(-41, drop);
				code.Add(-79);
				code.Add(IndexOf(values, term.Label));
				EmitJump(-10, after);
				Mark(drop);
				code.Add(-76);
				Mark(after);
			}
		}

		// Leaves 1 on the loop stack and falls through on success; leaves 0 and jumps to a failure label otherwise
		private void EmitCore(EbnfTerm term, Label ownFailure, Label childFailure) {
			Label ok = NewLabel();
			switch (term.Type) {
				case NodeKind.Terminal2: {
					Terminal terminal = ((EbnfTerminal)term).Terminal;
					if (terminal.Id.HasValue)
						EmitJump(-63, terminal.Id.Value, ownFailure);
					else
						EmitJump(-64, IndexOf(values, terminal.Key), ownFailure);
					code.Add(-71);
					break;
				}
				case NodeKind.NonTerminalReference: {
					NonTerminal nonTerminal = ((EbnfNonTerminal)term).NonTerminal;
					Label noMatch = NewLabel();
					// A nullable reference may match nothing, so it is called without a look-ahead
					// check.
					if (!term.nullable)
						EmitCondition(term, noMatch);
					Label procedure;
					if (!procedures.TryGetValue(nonTerminal, out procedure)) {
						procedure = NewLabel();
						procedures.Add(nonTerminal, procedure);
						// The body is queued at the first reference; later references jump to the
						// same label.
						pendingProcedures.Enqueue(nonTerminal);
					}
					EmitJump(-51, procedure);
					EmitJump(-41, childFailure);
					if (!term.nullable) {
						EmitJump(-10, ok);
						Mark(noMatch);
						code.Add(-45);
						EmitJump(-10, ownFailure);
					}
					break;
				}
				case NodeKind.Production2: {
					EbnfProduction production = (EbnfProduction)term;
					if ((production.TreeConstructor ?? production.DefaultTreeConstructor) == null) {
						EmitTerm(production.PatternExpression);
						EmitJump(-41, childFailure);
						break;
					}
					Label drop = NewLabel();
					code.Add(-75);
					EmitTerm(production.PatternExpression);
					EmitJump(-41, drop);
					code.Add((production.TreeConstructor != null) ? -77 : -78);
					code.Add(IndexOf(production));
					EmitJump(-10, ok);
					Mark(drop);
					code.Add(-76);
					EmitJump(-10, childFailure);
					break;
				}
				case NodeKind.Concatenation: {
					IList<EbnfTerm> terms = ((EbnfConcatenation)term).Terms;
					if (terms.Count == 0) {
						code.Add(-44);
						break;
					}
					Label failed = NewLabel();
					for (int i = 0; i < terms.Count - 1; i++) {
						EmitTerm(terms[i]);
						EmitJump(-40, failed);
					}
					EmitTerm(terms[terms.Count - 1]);
					EmitJump(-41, childFailure);
					EmitJump(-10, ok);
					Mark(failed);
					code.Add(-45);
					EmitJump(-10, childFailure);
					break;
				}
				case NodeKind.Alternation: {
					EbnfTerm fallback = null;
					foreach (EbnfTerm alternative in ((EbnfAlternation)term).Productions) {
						// The first nullable alternative becomes the fallback, and it is still
						// tried in order under its own condition first.
						if ((fallback == null) && alternative.nullable)
							fallback = alternative;
						Label next = NewLabel();
						EmitCondition(alternative, next);
						EmitTerm(alternative);
						EmitJump(-41, childFailure);
						EmitJump(-10, ok);
						Mark(next);
					}
					// No alternative starts here: take one that matches nothing, or fail
					if (fallback != null) {
						EmitTerm(fallback);
						EmitJump(-41, childFailure);
					}
					else {
						code.Add(-45);
						EmitJump(-10, ownFailure);
					}
					break;
				}
				case NodeKind.Quantifier: {
					EbnfQuantifier quantifier = (EbnfQuantifier)term;
					Label top = NewLabel();
					Label exit = NewLabel();
					Label failed = NewLabel();
					Label check = NewLabel();
					// Loop slots: the minimum (and maximum) and the count
					if (quantifier.Maximum.HasValue) {
						code.Add(-30);
						code.Add(quantifier.Minimum);
						code.Add(quantifier.Maximum.Value);
					}
					else {
						code.Add(-35);
						code.Add(quantifier.Minimum);
					}
					Mark(top);
					// The loop leaves through exit when the look-ahead does not satisfy the
					// child's condition.
					EmitCondition(quantifier.Child, exit);
					EmitTerm(quantifier.Child);
					EmitJump(-40, failed);
					if (quantifier.Maximum.HasValue) {
						EmitJump(-33, top);
						code.Add(-44);
						EmitJump(-10, ok);
					}
					else {
						EmitJump(-38, top);
					}
					Mark(failed);
					EmitJump(quantifier.Maximum.HasValue ? -32 : -37, childFailure);
					Mark(exit);
					EmitJump(quantifier.Maximum.HasValue ? -31 : -36, check);
					Mark(check);
					EmitJump(-41, ownFailure);
					break;
				}
			}
			// The success paths that jump over failure code land here.
			Mark(ok);
		}

	}

}
