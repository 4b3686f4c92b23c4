using System;
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;
using QuaneniaSoftware.Text.Parsing.Implementation;

/// <summary>Represents a creation node.</summary>
internal class RelabelTreeConstructionNode : TreeConstructionNodeBase {

	// Member Variables
	private string equalToLabel;
	private string newLabel;

	/// <summary>Initializes a new instance of the <c>RelabelTreeConstructionNode</c> class.</summary>
	/// <param name="newLabel">The new label to apply to the node.</param>
	/// <param name="equalToLabel">The label to which the node label should be equal.</param>
	/// <exception cref="ArgumentNullException"> equalToLabel cannot be <c>null</c> or empty.</exception>
	public RelabelTreeConstructionNode(string newLabel, string equalToLabel) {
		if (String.IsNullOrEmpty(equalToLabel)) throw new ArgumentNullException("equalToLabel");
		this.newLabel = newLabel;
		this.equalToLabel = equalToLabel;
	}

	/// <summary>Creates the node represented by this instance.</summary>
	/// <param name="matches">A read-only <c>IAstNodeMatchCollection</c> of nodes to use in assembling the new node.</param>
	/// <returns>The created node.</returns>
	public override IAstNode CreateNode(IAstNodeMatchCollection matches) {
		IAstNode creationNode = null;

		if (matches != null) {
			foreach (IAstNodeMatch match in matches) {
				if ((match.Node != null) && (match.Label == equalToLabel) && (match.Node.Children.Count > 0)) {
					creationNode = new DefaultAstNode() { EndOffset = match.Node.EndOffset, StartOffset = match.Node.StartOffset, Value = newLabel };
					foreach (IAstNode node in match.Node.Children) creationNode.Children.Add(node);
					return creationNode;
				}
			}
		}
		return null;
	}

	/// <summary>Returns a human-readable EBNF-like string that represents this instance.</summary>
	public override string ToEbnfString() {
		return newLabel + ":" + equalToLabel;
	}
}
