using System.Collections.Generic;
using QuaneniaSoftware.Products.Text.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

internal class DependencyWalker
{
	/// <summary>
	/// Each node is walked once. Reaching a visited node whose IsWalked() is false throws, which makes the
	/// first cycle found an invalid grammar.
	/// </summary>
	private void Walk(Dictionary<DependencyNode, DependencyNode> visited, DependencyNode node)
	{
		if (node == null)
		{
			return;
		}
		if (visited.ContainsKey(node))
		{
			if (node.IsWalked())
			{
				return;
			}
			throw new InvalidGrammarException(StringResources.GetString(SRName.ExGrammarCircularDependency, new object[] { node }));
		}
		visited.Add(node, node);
		// Visiting fires before the dependencies are walked and Visited after, so overrides see
		// nodes in pre- and post-order.
		OnDependencyVisiting(node);
		foreach (DependencyNode current in node.GetDependencies())
		{
			if (current != null)
			{
				Walk(visited, current);
			}
		}
		OnDependencyVisited(node);
	}

	protected virtual void OnDependencyVisited(DependencyNode node)
	{
	}

	protected virtual void OnDependencyVisiting(DependencyNode node)
	{
	}

	public void Walk(DependencyNode node)
	{
		Walk(new Dictionary<DependencyNode, DependencyNode>(), node);
	}
}
