using System.Collections.Generic;
using System.Text;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>A parsing tree construction node that creates a flat sequence from each of its children nodes.</summary>
internal class SequenceNode : TreeConstructionNodeBase {
    private IEnumerable<ITreeConstructionNode> children;
    private ITreeConstructionNode valueGroup;

    /// <summary>Initializes a new instance of the <see cref="SequenceNode"/> class.</summary>
    /// <param name="valueGroup">The value group.</param>
    /// <param name="children">The children.</param>
    public SequenceNode(ITreeConstructionNode valueGroup, params ITreeConstructionNode[] children) {
        if (valueGroup == null) throw new System.ArgumentNullException("valueGroup");
        this.valueGroup = valueGroup;
        this.children = children;
    }

    /// <summary>Gets the child schema nodes.</summary>
    /// <value>The child schema nodes.</value>
    public override IEnumerable<ITreeConstructionNode> Children {
        get {
            return this.children;
        }
    }

    /// <summary>Creates an AST node.</summary>
    /// <param name="matches">The <see cref="IAstNodeMatchCollection"/> that are the results of the parsing.</param>
    /// <returns>An AST node.</returns>
    /// <remarks>
    /// A single non-list child result is returned as it is.
    /// Otherwise a new <see cref="IAstNode"/>, whose value comes from the value group, houses all of the children
    /// results together, flattening the first level of list results.
    /// </remarks>
    public override IAstNode CreateNode(IAstNodeMatchCollection matches) {
        IAstNode result = null;
        bool create = false;

        if (matches != null) {
            if (this.children != null) {
                foreach (ITreeConstructionNode child in this.children) {
                    if (child == null)
                        continue;

                    IAstNode node = child.CreateNode(matches);
                    if (node == null)
                        continue;

                    // Skip empty lists
                    if (child.IsList && !node.HasChildren)
                        continue;

                    if (result == null && !child.IsList) {
                        result = node;
                        continue;
                    }

                    if (!create) {
                        // Create the new node
                        IAstNode previous = result;
                        IAstNode realNode = this.valueGroup.CreateNode(matches);
                        result = new DefaultAstNode() { EndOffset = matches.EndOffset, StartOffset = matches.StartOffset, Value = realNode != null ? realNode.Value : null };
                        create = true;
                        if (previous != null)
                            result.Children.Add(previous);
                    }

                    if (child.IsList) {
                        foreach (IAstNode listChild in node.Children) 
                            result.Children.Add(listChild);
                    }
                    else
                        result.Children.Add(node);
                }
            }
        }

        return result;
    }

    /// <summary>Writes the schema node to an EBNF string.</summary>
    /// <returns>The schema node as an EBNF string.</returns>
    public override string ToEbnfString() {
        bool first = true;

        StringBuilder builder = new StringBuilder();
        builder.Append("[");
        builder.Append(this.valueGroup.ToEbnfString());
        builder.Append("]");
        if (this.children != null) {
            foreach (ITreeConstructionNode child in this.children) {
                if (!first) builder.Append(" ");
                if (child != null) builder.Append(child.ToEbnfString());
                first = false;
            }
        }
        builder.Append("]");
        return builder.ToString();
    }
}
