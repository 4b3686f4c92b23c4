/*
 * Fills a collection property of an AST node from the nodes that a fixed set of child
 * tree-construction nodes build out of parser matches. The constructor compiles the property
 * expression into a getter, keeps the member name for EBNF text, and picks one collecting routine
 * by item type. ApplyMatches2 then runs that routine. Each routine fetches the collection and asks
 * every child to build a node. It widens the target node's offsets to cover that node, then adds
 * its value, or for list children the values of its children.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using QuaneniaSoftware.Products.Text.LLParser;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;

#pragma warning disable 436

internal class CollectionMatcher<TAstNode, TItem> : ParseTreeNode<TAstNode> where TAstNode : QuaneniaSoftware.Text.Parsing.IAstNode
{
	private IEnumerable<ITreeConstructionNode> childNodes;
	private string propertyName = "";
	/// <summary>
	/// Chosen once in the constructor, so applying matches needs no further type checks on TItem.
	/// </summary>
	private MatchHandler handler;

	private Func<TAstNode, ICollection<TItem>> collectionGetter;

	public CollectionMatcher(Expression<Func<TAstNode, ICollection<TItem>>> expression, params ITreeConstructionNode[] childNodes)
	{
		if (expression == null)
		{
			throw new ArgumentNullException("");
		}
		this.childNodes = childNodes;
		collectionGetter = expression.Compile();
		// Only a direct member access such as n => n.Items yields a name; any other body leaves
		// propertyName empty, which then shows up in exception text and EBNF output.
		if (expression.Body is MemberExpression memberExpression && memberExpression.Member != null && !string.IsNullOrEmpty(memberExpression.Member.Name))
		{
			propertyName = memberExpression.Member.Name;
		}
		if (typeof(TItem) == typeof(string))
		{
			handler = CollectAttributeValues;
		}
		else if (typeof(TItem) == typeof(int))
		{
			handler = CollectAttributeIntValues;
		}
		else if (typeof(TItem) == typeof(bool))
		{
			handler = CollectAttributeBoolValues;
		}
		else
		{
			// Accepts IAstNode itself or any type assignable to it; these items are added as nodes
			// rather than parsed from text.
			if (typeof(IAstNode).IsAssignableFrom(typeof(TItem)))
			{
				handler = CollectAttributeNodeValues;
				return;
			}
			// Any other item type, such as double, is rejected at construction rather than when
			// matches are applied.
			throw new ArgumentException(StringResources.GetString(SRName.aa, typeof(TAstNode).Name, propertyName, typeof(TItem).FullName), "");
		}
	}

	private void CollectAttributeNodeValues(TAstNode node, IAstNodeMatchCollection matches)
	{
		ICollection<TItem> collection = collectionGetter(node);
		// A null collection means nothing is added and the node's offsets are left unchanged; the
		// same holds in every routine below.
		if (collection == null)
		{
			return;
		}
		foreach (ITreeConstructionNode childNode in childNodes)
		{
			if (childNode == null)
			{
				continue;
			}
			IAstNode child = childNode.CreateNode(matches);
			if (child == null)
			{
				continue;
			}
			// Widens the node's span to enclose each child. For example, a node at 10–20 and a
			// child at 5–25 leave the node at 5–25, while a child at 12–15 changes nothing. A
			// missing node offset is simply taken from the child.
			if (child.StartOffset.HasValue && (!node.StartOffset.HasValue || child.StartOffset.Value < node.StartOffset.Value))
			{
				node.StartOffset = child.StartOffset;
			}
			if (child.EndOffset.HasValue && (!node.EndOffset.HasValue || child.EndOffset.Value > node.EndOffset.Value))
			{
				node.EndOffset = child.EndOffset;
			}
			// A list child's built node is not stored itself; its non-null children are added one
			// by one, and a list with no children contributes nothing.
			if (!childNode.IsList)
			{
				// The double cast compiles for any TItem but throws InvalidCastException at run
				// time if the built node is not actually a TItem.
				collection.Add((TItem)(object)child);
			}
			else if (child.HasChildren)
			{
				foreach (IAstNode item in child.Children)
				{
					if (item != null)
					{
						collection.Add((TItem)(object)item);
					}
				}
			}
		}
	}

	private void CollectAttributeBoolValues(TAstNode node, IAstNodeMatchCollection matches)
	{
		ICollection<bool> collection = (ICollection<bool>)(object)collectionGetter(node);
		if (collection == null)
		{
			return;
		}
		foreach (ITreeConstructionNode childNode in childNodes)
		{
			if (childNode == null)
			{
				continue;
			}
			IAstNode child = childNode.CreateNode(matches);
			if (child == null)
			{
				continue;
			}
			if (child.StartOffset.HasValue && (!node.StartOffset.HasValue || child.StartOffset.Value < node.StartOffset.Value))
			{
				node.StartOffset = child.StartOffset;
			}
			if (child.EndOffset.HasValue && (!node.EndOffset.HasValue || child.EndOffset.Value > node.EndOffset.Value))
			{
				node.EndOffset = child.EndOffset;
			}
			if (!childNode.IsList)
			{
				// Text that does not parse is dropped silently: "True" is added as true, "yes"
				// adds nothing.
				if (bool.TryParse(child.Value, out bool value))
				{
					collection.Add(value);
				}
			}
			else if (child.HasChildren)
			{
				foreach (IAstNode item in child.Children)
				{
					if (item != null && bool.TryParse(item.Value, out bool itemValue))
					{
						collection.Add(itemValue);
					}
				}
			}
		}
	}

	private void CollectAttributeIntValues(TAstNode node, IAstNodeMatchCollection matches)
	{
		ICollection<int> collection = (ICollection<int>)(object)collectionGetter(node);
		if (collection == null)
		{
			return;
		}
		foreach (ITreeConstructionNode childNode in childNodes)
		{
			if (childNode == null)
			{
				continue;
			}
			IAstNode child = childNode.CreateNode(matches);
			if (child == null)
			{
				continue;
			}
			if (child.StartOffset.HasValue && (!node.StartOffset.HasValue || child.StartOffset.Value < node.StartOffset.Value))
			{
				node.StartOffset = child.StartOffset;
			}
			if (child.EndOffset.HasValue && (!node.EndOffset.HasValue || child.EndOffset.Value > node.EndOffset.Value))
			{
				node.EndOffset = child.EndOffset;
			}
			if (!childNode.IsList)
			{
				// Same rule for integers: "42" adds 42, while "4.2" or an empty value adds
				// nothing.
				if (int.TryParse(child.Value, out int value))
				{
					collection.Add(value);
				}
			}
			else if (child.HasChildren)
			{
				foreach (IAstNode item in child.Children)
				{
					if (item != null && int.TryParse(item.Value, out int itemValue))
					{
						collection.Add(itemValue);
					}
				}
			}
		}
	}

	private void CollectAttributeValues(TAstNode node, IAstNodeMatchCollection matches)
	{
		ICollection<string> collection = (ICollection<string>)(object)collectionGetter(node);
		if (collection == null)
		{
			return;
		}
		foreach (ITreeConstructionNode childNode in childNodes)
		{
			if (childNode == null)
			{
				continue;
			}
			IAstNode child = childNode.CreateNode(matches);
			if (child == null)
			{
				continue;
			}
			if (child.StartOffset.HasValue && (!node.StartOffset.HasValue || child.StartOffset.Value < node.StartOffset.Value))
			{
				node.StartOffset = child.StartOffset;
			}
			if (child.EndOffset.HasValue && (!node.EndOffset.HasValue || child.EndOffset.Value > node.EndOffset.Value))
			{
				node.EndOffset = child.EndOffset;
			}
			if (!childNode.IsList)
			{
				// String values are added exactly as built, with no parsing or filtering of empty
				// text.
				collection.Add(child.Value);
			}
			else if (child.HasChildren)
			{
				foreach (IAstNode item in child.Children)
				{
					if (item != null)
					{
						collection.Add(item.Value);
					}
				}
			}
		}
	}

	public override IEnumerable<ITreeConstructionNode> GetChildNodes() => childNodes;

	public override string GetEbnfText()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("{");
		// Alternatives are joined by " | ", and a null child still gets a separator; children a
		// and b with property Items give "{a | b}Items}".
		if (GetChildNodes() != null)
		{
			bool isFirst = true;
			foreach (ITreeConstructionNode childNode in GetChildNodes())
			{
				if (!isFirst)
				{
					builder.Append(" | ");
				}
				isFirst = false;
				if (childNode != null)
				{
					builder.Append(childNode.ToEbnfString());
				}
			}
		}
		builder.Append("}");
		builder.Append(propertyName);
		builder.Append("}");
		return builder.ToString();
	}

	public override void ApplyMatches2(TAstNode node, IAstNodeMatchCollection matches)
	{
		// The handler runs only when a child array exists; without one the node is left untouched.
		if (childNodes != null)
		{
			handler(node, matches);
		}
	}

	private delegate void MatchHandler(TAstNode node, IAstNodeMatchCollection matches);
}
