#define CODE_ANALYSIS

#region Imports

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

#endregion

/// <summary>
/// A dictionary used to represent the current state of an EBNF grammar or markup definition.
/// </summary>
[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ebnf")]
internal class EbnfRepresentation : Dictionary<DependencyNode, TextPositionRange> {

	private int line;
	private int column;
	private StringBuilder value = new StringBuilder();

	/// <summary>
	/// Initializes a new instance of the EbnfRepresentation class.
	/// </summary>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	public EbnfRepresentation(Grammar grammar) {
		if (grammar == null) throw new System.ArgumentNullException("grammar");
		// Use the grammar's compiled data if available; otherwise generate it so it's up-to date as of the last grammar change
		var data = grammar.CompiledData ?? grammar.GenerateCompiledData();

		// Iterate all non-terminals in this grammar
		this.Append("[" + grammar.Key + "]");
		foreach (NonTerminal item in data.GetNonTerminals()) {
			this.AppendLine();
			this.AppendLine();
			this.Visit(0, item);
		}

		// In addition, always add a position for the actual root term so tree constructors can use it when calculating their text positions
		this[grammar.RootTerm] = this[grammar.Root];
	}

	/// <summary>
	/// Initializes a new instance of the EbnfRepresentation class.
	/// </summary>
	public EbnfRepresentation(EbnfTerm term) {
		if (term == null) throw new System.ArgumentNullException("term");
		this.Visit(-1, term);
	}

	/// <summary>
	/// Appends the specified text to the EBNF representation.
	/// </summary>
	/// <param name="text">The text to append.</param>
	private void Append(string text) {
		this.value.Append(text);
		this.column += (text).Length;
	}

	/// <summary>
	/// Visits alternations.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="alternation">The alternation to visit.</param>
	/// <param name="isParentheticalGroup">Whether to treat the term as a pareantheticalGroup.</param>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	private void VisitAlternation(int indentLevel, EbnfAlternation alternation, bool isParentheticalGroup) {
		if (alternation.Label != null) {
			this.Append(alternation.Label + "> ");
		}
		if (isParentheticalGroup) {
			this.Append("(");
		}
		if (alternation.Productions != null) {
			if (indentLevel == -1) {
				this.Append(" ");
				for (int i = 0; i < alternation.Productions.Count; i++) {
					if (i > 0) {
						this.Append(" | ");
					}
					this.Visit(indentLevel, alternation.Productions[i]);
				}
				this.Append(" ");
			}
			else {
				for (int i = 0; i < alternation.Productions.Count; i++) {
					var item = alternation.Productions[i];
					this.AppendLine();
					this.Append(new string('\t', indentLevel + 1));
					this.Append((i > 0) ? "| " : "  ");
					this.Visit(indentLevel + 2, item);
				}
				if (isParentheticalGroup) {
					this.AppendLine();
					this.Append(new string('\t', indentLevel + 1));
				}
			}
		}
		if (isParentheticalGroup) {
			this.Append(")");
		}
	}

	/// <summary>
	/// Visits concatenations.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="concatenation">The concatenation to visit.</param>
	/// <param name="isParentheticalGroup">Whether to treat the term as a pareantheticalGroup.</param>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	private void VisitConcatenation(int indentLevel, EbnfConcatenation concatenation, bool isParentheticalGroup) {
		if (concatenation.Label != null) {
			this.Append(concatenation.Label + "> ");
		}
		if (isParentheticalGroup) {
			this.Append("(");
		}
		if (concatenation.Terms != null) {
			for (int i = 0; i < concatenation.Terms.Count; i++) {
				if (i > 0) {
					this.Append(" ");
				}
				this.Visit(indentLevel, concatenation.Terms[i]);
			}
		}
		if (isParentheticalGroup) {
			this.Append(")");
		}
	}

	/// <summary>
	/// Visits non-terminals.
	/// </summary>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	private void VisitNonTerminalReference(EbnfNonTerminal term) {
		this.Append(((term.Label != null) ? term.Label + "> " : string.Empty) + ((term.NonTerminal != null) ? (term.NonTerminal.Key ?? "<null>") : "<null>"));
	}

	/// <summary>
	/// Visits productions.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="production">The production to visit.</param>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.AppendLine(System.String)")]
	private void VisitProduction(int indentLevel, EbnfProduction production) {
		if (production.PatternExpression == null) {
			this.Append("<null pattern>");
			return;
		}
		bool isGroupingTerm = this.IsGroupingTerm(production.PatternExpression);
		bool needsParentheses = (!(production.IsRoot)) && (!(production.PatternExpression is EbnfSymbol));
		string text = null;
		if (production.TreeConstructor != null) {
			text = production.TreeConstructor.ToEbnfString() ?? string.Empty;
		}
		else {
			text = string.Empty;
		}
		if ((indentLevel != -1) && (isGroupingTerm)) {
			if (needsParentheses) {
				this.AppendLine("(");
				this.Append(new string('\t', indentLevel + 1));
			}
			this.Visit(indentLevel, production.PatternExpression, !(production.IsRoot));
			if (!string.IsNullOrEmpty(text)) {
				this.AppendLine();
				int extraIndent = 0;
				if (production.IsRoot) {
					extraIndent = 1;
				}
				else {
					extraIndent = 2;
				}
				this.Append(new string('\t', indentLevel + extraIndent));
				this.Append("--> ");
				this.Append(text);
			}
			if (needsParentheses) {
				this.AppendLine();
				this.Append(new string('\t', indentLevel + 1));
				this.Append(")");
			}
			return;
		}
		if (needsParentheses) {
			this.Append("(");
		}
		this.Visit(indentLevel, production.PatternExpression, !(production.IsRoot));
		if (!string.IsNullOrEmpty(text)) {
			this.Append(" --> ");
			this.Append(text);
		}
		if (needsParentheses) {
			this.Append(")");
		}
	}

	/// <summary>
	/// Visits quantifiers.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="quantifier">The quantifier to visit.</param>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	private void VisitQuantifier(int indentLevel, EbnfQuantifier quantifier) {
		if (quantifier.Label != null) {
			this.Append(quantifier.Label + "> ");
		}
		if (quantifier.Child != null) {
			this.Visit(indentLevel, quantifier.Child);
		}
		else {
			this.Append("<null child>");
		}
		this.Append(EbnfRepresentation.FormatQuantifier(quantifier));
	}

	/// <summary>
	/// Visits terminals.
	/// </summary>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	private void VisitTerminal(EbnfTerminal term) {
		if (term.Label != null) {
			this.Append(term.Label + "> ");
		}
		string text = "<null>";
		if (term.Terminal != null) {
			if (string.IsNullOrEmpty(term.Terminal.Key)) {
				int? id = term.Terminal.Id;
				if (id.HasValue) {
					text = "<" + term.Terminal.Id + ">";
				}
			}
			else {
				text = term.Terminal.Key;
			}
		}
		this.Append(text);
	}

	/// <summary>
	/// Visits a single EBNF term.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="ebnfTerm">The EBNF term to visit.</param>
	private void Visit(int indentLevel, DependencyNode ebnfTerm) {
		this.Visit(indentLevel, ebnfTerm, true);
	}

	/// <summary>
	/// Visits a single EBNF term.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="ebnfTerm">The EBNF term to visit.</param>
	/// <param name="isParentheticalGroup">Whether to treat an alternation or concatenation as a pareantheticalGroup.</param>
	private void Visit(int indentLevel, DependencyNode ebnfTerm, bool isParentheticalGroup) {
		if (ebnfTerm == null) throw new System.ArgumentNullException("ebnfTerm");
		TextPosition startPosition = new TextPosition(this.line, this.column);
		switch (ebnfTerm.GetKind()) {
			case NodeKind.RuleDefinition:
				this.VisitNonTerminal(indentLevel, (NonTerminal)ebnfTerm);
				break;
			case NodeKind.Terminal2:
				this.VisitTerminal((EbnfTerminal)ebnfTerm);
				break;
			case NodeKind.NonTerminalReference:
				this.VisitNonTerminalReference((EbnfNonTerminal)ebnfTerm);
				break;
			case NodeKind.Concatenation:
				this.VisitConcatenation(indentLevel, (EbnfConcatenation)ebnfTerm, isParentheticalGroup);
				break;
			case NodeKind.Alternation:
				this.VisitAlternation(indentLevel, (EbnfAlternation)ebnfTerm, isParentheticalGroup);
				break;
			case NodeKind.Quantifier:
				this.VisitQuantifier(indentLevel, (EbnfQuantifier)ebnfTerm);
				break;
			case NodeKind.Production2:
				this.VisitProduction(indentLevel, (EbnfProduction)ebnfTerm);
				break;
		}
		this[ebnfTerm] = new TextPositionRange(startPosition, new TextPosition(this.line, this.column));
	}

	/// <summary>
	/// Appends a hard new line character to the text being parsed.
	/// </summary>
	private void AppendLine() {
		this.value.AppendLine();
		this.line++;
		this.column = 0;
	}

	/// <summary>
	/// Appends the specified text, followed by a hard new line character to the text being parsed.
	/// </summary>
	/// <param name="text">The text to append.</param>
	private void AppendLine(string text) {
		this.value.AppendLine(text);
		this.line++;
		this.column = 0;
	}

	/// <summary>
	/// Visits non-terminal nodes.
	/// </summary>
	/// <param name="indentLevel">The current indent level.</param>
	/// <param name="nonTerminal">The non-terminal to visit.</param>
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.Append(System.String)")]
	[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Text.Parsing.LLParser.Implementation.EbnfRepresentation.AppendLine(System.String)")]
	private void VisitNonTerminal(int indentLevel, NonTerminal nonTerminal) {
		string text = nonTerminal.Key;
		if (text == null) text = "<null>";
		this.AppendLine(text);
		if (nonTerminal.Production != null) {
			this.Append(new string('\t', indentLevel + 1));
			this.Append("::=");
			this.Visit(indentLevel + 1, nonTerminal.Production);
			this.AppendLine();
		}
		this.Append(new string('\t', indentLevel + 1));
		this.Append(";");
	}

	/// <summary>
	/// Returns whether the specified term is, or wraps, a concatenation or alternation.
	/// </summary>
	/// <param name="term">The pattern expression to examine.</param>
	private bool IsGroupingTerm(EbnfTerm term) {
		switch (term.Type) {

			// Concatenations and alternations are groupings
			case NodeKind.Concatenation:
			case NodeKind.Alternation:
				return true;

			// Look through quantifiers
			case (NodeKind.Quantifier):
				return this.IsGroupingTerm(((EbnfQuantifier)term).Child);

			// Look through productions
			case (NodeKind.Production2):
				return this.IsGroupingTerm(((EbnfProduction)term).PatternExpression);

			// Anything else is not a grouping
			default:
				return false;
		}
	}

	/// <summary>
	/// Gets a string representation of an EBNF quantifier.
	/// </summary>
	/// <param name="quantifier">The quantifier to represent.</param>
	public static string FormatQuantifier(EbnfQuantifier quantifier) {
		if (!quantifier.Maximum.HasValue) {
			if (quantifier.Minimum == 0) {
				return "*";
			}
			if (quantifier.Minimum == 1) {
				return "+";
			}
			return string.Empty;
		}
		if ((quantifier.Minimum == 0) && (quantifier.Maximum.Value == 1)) {
			return "?";
		}
		if ((quantifier.Minimum >= 0) && (quantifier.Maximum.Value > 1)) {
			return "<" + quantifier.Minimum + "-" + quantifier.Maximum.Value + ">";
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns a string that represents the current object. 
	/// </summary>
	public override string ToString() {
		// Return the resulting string
		return this.value.ToString();
	}
}
