using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Parsing {

	/// <summary>Represents a node of an abstract syntax tree.</summary>
	public interface IAstNode {

		/// <summary>Gets the child nodes.</summary>
		IList<IAstNode> Children { get; }

		/// <summary>Gets or sets the offset that follows the node, if known.</summary>
		int? EndOffset { get; set; }

		/// <summary>Gets whether the node has child nodes.</summary>
		bool HasChildren { get; }

		/// <summary>Gets or sets the offset where the node starts, if known.</summary>
		int? StartOffset { get; set; }

		/// <summary>Gets the node's value.</summary>
		string Value { get; }

		/// <summary>Returns the node and its descendants as indented text, one node a line.</summary>
		string ToTreeString(int indentLevel);

	}

}
