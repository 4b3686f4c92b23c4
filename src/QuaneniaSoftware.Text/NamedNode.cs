using System.Collections.Generic;
using System.Text;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

/// <summary>A parsing tree construction node that creates new <see cref="IAstNode"/> instances with the tag as value to house the results of its children nodes.</summary>
internal class NamedNode : TreeConstructionNodeBase {
    private IEnumerable<ITreeConstructionNode> children;
    private string tag;

    /// <summary>Initializes a new instance of the <see cref="NamedNode"/> class.</summary>
    /// <param name="tag">The value of the tag.</param>
    /// <param name="children">The children.</param>
    public NamedNode(string tag, params ITreeConstructionNode[] children) {
        this.tag = tag;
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
                        IAstNode previous = result;
                        result = new DefaultAstNode() { EndOffset = matches.EndOffset, StartOffset = matches.StartOffset, Value = this.tag };
                        create = true;
                        if (previous != null)
                            result.Children.Add(previous);
                    }

                    if (child.IsList) {
                        foreach (IAstNode listChild in node.Children) 
                            result.Children.Add(listChild);
                    }
                    else {
                        result.Children.Add(node);
                    }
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
        builder.Append(this.tag);
        builder.Append("[");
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
