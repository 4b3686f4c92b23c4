using System.Collections.Generic;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

namespace QuaneniaSoftware.Text.Parsing.LLParser {

	/// <summary>Makes an AST node from the matches of a production.</summary>
	public interface ITreeConstructionNode {

		/// <summary>Gets whether the created node only carries a list of children for its parent.</summary>
		bool IsList { get; }

		/// <summary>Creates the node, or returns <c>null</c>.</summary>
		IAstNode CreateNode(IAstNodeMatchCollection matches);

		/// <summary>Returns the node as EBNF text.</summary>
		string ToEbnfString();

	}

	/// <summary>Sets part of a typed AST node from matches.</summary>
	public interface INodeBuilder<T> {

		/// <summary>Applies the matches to the node.</summary>
		void Apply(T node, IAstNodeMatchCollection matches);

		/// <summary>Returns the builder as EBNF text.</summary>
		string ToEbnfString();

	}

	/// <summary>Base of the node builders that set a property of a typed AST node.</summary>
	public abstract class ParseTreeNode<T> : INodeBuilder<T> {

		/// <summary>Applies the matches to the node.</summary>
		public abstract void ApplyMatches2(T node, IAstNodeMatchCollection matches);

		/// <summary>Returns the builder as EBNF text.</summary>
		public abstract string GetEbnfText();

		/// <summary>Returns the tree construction nodes the builder reads.</summary>
		public virtual IEnumerable<ITreeConstructionNode> GetChildNodes() {
			return null;
		}

		void INodeBuilder<T>.Apply(T node, IAstNodeMatchCollection matches) {
			ApplyMatches2(node, matches);
		}

		string INodeBuilder<T>.ToEbnfString() {
			return GetEbnfText();
		}

	}

	/// <summary>Base of tree construction nodes that create a typed node and run node builders on it.</summary>
	public abstract class AwareNodeCreatorBase<T> : TreeConstructionNodeBase {

		private readonly List<INodeBuilder<T>> callbacks = new List<INodeBuilder<T>>();

		/// <summary>Adds a node builder; builders run in the order added.</summary>
		public void AddCallback(INodeBuilder<T> callback) {
			callbacks.Add(callback);
		}

		/// <summary>Returns the node builders.</summary>
		public IEnumerable<INodeBuilder<T>> GetCallbackSequence() {
			return callbacks;
		}

	}

}
