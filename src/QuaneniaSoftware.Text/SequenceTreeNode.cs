#pragma warning disable 1591

using System.Collections.Generic;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>
/// Represents a tree construction node that is a composite of tree construction nodes.
/// </summary>
internal class SequenceTreeNode : TreeConstructionNodeBase
{
	private IEnumerable<ITreeConstructionNode> terms;
	private ITreeConstructionNode tree;

	/// <summary>
	/// Initializes a new instance of the <see cref="SequenceTreeNode"/> class.
	/// </summary>
	/// <param name="tree">The tree.</param>
	/// <param name="terms">The terms.</param>
	public SequenceTreeNode(ITreeConstructionNode tree, params ITreeConstructionNode[] terms)
	{
		this.tree = tree;
		this.terms = terms;
	}

	/// <summary>
	/// Gets the children of the tree construction node.
	/// </summary>
	/// <value>An <see cref="IEnumerable{T}"/> that represents the children of the tree construction node.</value>
	public override IEnumerable<ITreeConstructionNode> Children
	{
		get { return this.terms; }
	}

	/// <summary>
	/// Creates a model <see cref="IAstNode"/> from this tree construction node.
	/// </summary>
	/// <param name="matches">The <see cref="IAstNodeMatchCollection"/> containing a match for the term implementing this tree construction node.</param>
	public override IAstNode CreateNode(IAstNodeMatchCollection matches)
	{
		if (matches == null)
			return null;

		IAstNode node = this.tree.CreateNode(matches);
		string nonTerminalKey = null;
		if (node != null)
			nonTerminalKey = node.Value;

		// Create a new AST node to wrap the other AST nodes
		var result = new DefaultAstNode()
		{
			EndOffset = matches.EndOffset,
			StartOffset = matches.StartOffset,
			Value = nonTerminalKey,
		};

		if (this.terms == null)
			return result;

		foreach (var term in this.terms)
		{
			if (term == null)
				continue;

			IAstNode childToAdd = term.CreateNode(matches);
			if (childToAdd == null)
				continue;

			if (term.IsList)
			{
				if (childToAdd.HasChildren)
				{
					foreach (var listItem in childToAdd.Children)
						result.Children.Add(listItem);
				}
			}
			else
				result.Children.Add(childToAdd);
		}
		return result;
	}

	/// <summary>
	/// Gets the EBNF string for the tree construction node.
	/// </summary>
	/// <returns>The EBNF string for the tree construction node.</returns>
	public override string ToEbnfString()
	{
		var result = new System.Text.StringBuilder();
		result.Append("%(");
		result.Append(this.tree.ToEbnfString());
		result.Append("%)");
		if (this.terms != null)
		{
			var isFirst = true;
			foreach (var term in this.terms)
			{
				if (!isFirst)
					result.Append("");
				else
					isFirst = false;

				if (term != null)
					result.Append(term.ToEbnfString());
			}
		}
		return result.ToString();
	}
}
