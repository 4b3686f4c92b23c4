using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {

	/// <summary>Base of tree construction nodes.</summary>
	public abstract class TreeConstructionNodeBase : ITreeConstructionNode {

		/// <summary>Gets the child tree construction nodes.</summary>
		public virtual IEnumerable<ITreeConstructionNode> Children {
			get { return new ITreeConstructionNode[0]; }
		}

		/// <summary>Gets or sets whether the created node only carries a list of children for its parent.</summary>
		public bool IsList { get; set; }

		/// <summary>Creates the node, or returns <c>null</c>.</summary>
		public abstract IAstNode CreateNode(IAstNodeMatchCollection matches);

		/// <summary>Returns the node as EBNF text.</summary>
		public abstract string ToEbnfString();

	}

	/// <summary>The tree constructor of a non-terminal's production that has none set: a node named after the
	/// non-terminal with every match as a child.</summary>
	internal class DefaultTreeConstructionNode : TreeConstructionNodeBase {

		private readonly string value;

		public DefaultTreeConstructionNode(string value) {
			this.value = value;
		}

		public override IAstNode CreateNode(IAstNodeMatchCollection matches) {
			Parsing.Implementation.DefaultAstNode node = new Parsing.Implementation.DefaultAstNode() { StartOffset = matches.StartOffset, EndOffset = matches.EndOffset, Value = value };
			foreach (IAstNodeMatch match in matches)
				node.Children.Add(match.Node);
			return node;
		}

		public override string ToEbnfString() {
			return null;
		}

	}

	/// <summary>A matched node with its label.</summary>
	public class AstNodeMatch : IAstNodeMatch {

		/// <summary>Gets or sets the label.</summary>
		public string Label { get; set; }

		/// <summary>Gets or sets the matched node.</summary>
		public IAstNode Node { get; set; }

	}

}
