using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>Creates the tree construction nodes that shape a production's AST node.</summary>
	public static class TreeConstruction {

		/// <summary>The first node matched under the label.</summary>
		public static ITreeConstructionNode Labelled(string label) {
			return new LabelledChildNode(label);
		}

		/// <summary>A node with the tag as value holding the children's nodes; a lone child's node is returned as it is.</summary>
		public static ITreeConstructionNode Named(string tag, params ITreeConstructionNode[] children) {
			return new NamedNode(tag, children);
		}

		/// <summary>As <see cref="Named"/>, with the value taken from the value group's node.</summary>
		public static ITreeConstructionNode Sequence(ITreeConstructionNode valueGroup, params ITreeConstructionNode[] children) {
			return new SequenceNode(valueGroup, children);
		}

		/// <summary>A node with the value of the tree's node holding the terms' nodes.</summary>
		public static ITreeConstructionNode SequenceTree(ITreeConstructionNode tree, params ITreeConstructionNode[] terms) {
			return new SequenceTreeNode(tree, terms);
		}

		/// <summary>A node with the new label as value holding the nodes matched under the label; as a list its
		/// children go to the parent directly.</summary>
		public static ITreeConstructionNode Relabel(string newLabel, string equalToLabel, bool isList = false) {
			return new RelabelTreeConstructionNode(newLabel, equalToLabel) { IsList = isList };
		}

		/// <summary>A typed node whose properties the builders set.</summary>
		public static ITreeConstructionNode Ast<TAstNode>(params INodeBuilder<TAstNode>[] builders) where TAstNode : class, IAstNode, new() {
			AstNodeCreator<TAstNode> creator = new AstNodeCreator<TAstNode>();
			foreach (INodeBuilder<TAstNode> builder in builders)
				creator.AddCallback(builder);
			return creator;
		}

		/// <summary>Sets the property to the value of the nodes (string, int, bool, enum or AST node).</summary>
		public static INodeBuilder<TAstNode> Property<TAstNode, TProperty>(Expression<Func<TAstNode, TProperty>> property, params ITreeConstructionNode[] nodes) where TAstNode : IAstNode {
			return new PropertyAssignmentNode<TAstNode, TProperty>(property, nodes);
		}

		/// <summary>Adds the value of the nodes to the property (or of flags, append to strings, add to ints).</summary>
		public static INodeBuilder<TAstNode> AddToProperty<TAstNode, TProperty>(Expression<Func<TAstNode, TProperty>> property, params ITreeConstructionNode[] nodes) where TAstNode : IAstNode {
			return new PropertySetterNode<TAstNode, TProperty>(property, nodes);
		}

		/// <summary>Adds the nodes (or their values) to the collection property.</summary>
		public static INodeBuilder<TAstNode> Collection<TAstNode, TItem>(Expression<Func<TAstNode, ICollection<TItem>>> collection, params ITreeConstructionNode[] nodes) where TAstNode : IAstNode {
			return new CollectionMatcher<TAstNode, TItem>(collection, nodes);
		}

	}

}
