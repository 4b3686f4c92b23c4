using QuaneniaSoftware.Products.Text.LLParser;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

internal class PropertySetterNode<T0, T1> : ParseTreeNode<T0>
    where T0 : IAstNode
{
    private IEnumerable<ITreeConstructionNode> _childNodes;
    private string _propertyName;
    private MatchProcessor _handler;
    private Func<T0, T1> _get;
    private Action<T0, T1> _set;

    /// <summary>
    /// Initializes a new instance of the PropertySetterNode&lt;T0, T1&gt; class.
    /// </summary>
    /// <param name="propertySpecifier">An expression containing the property to match.</param>
    /// <param name="childNodes">A collection of child nodes.</param>
    public PropertySetterNode(
        Expression<Func<T0, T1>> propertySpecifier,
        params ITreeConstructionNode[] childNodes
    )
    {
        if (propertySpecifier == null)
            throw new ArgumentNullException("propertySpecifier");

        _childNodes = childNodes;

        // Determine the property information from the expression tree
        MemberExpression memberExpression = propertySpecifier.Body as MemberExpression;
        if (memberExpression != null)
        {
            // Get the property name
            if ((memberExpression.Member != null) && (!String.IsNullOrEmpty(memberExpression.Member.Name)))
                _propertyName = memberExpression.Member.Name;
        }

        // Validate that the expression names a member
        if ((memberExpression == null) || (memberExpression.Member == null))
            throw new ArgumentException(StringResources.GetString(SRName.DefinitionArgExceptionObjectPropertyIdentifierExpressionBodyInvalid, typeof(T0).Name), "propertySpecifier");

        // Get the delegate for the get method using a late-bounded delegate, though we're doing this at instantiate time and not invoke time
        PropertyInfo propertyInfo = memberExpression.Member as PropertyInfo;
        if (propertyInfo == null)
            throw new ArgumentException(StringResources.GetString(SRName.DefinitionArgExceptionObjectPropertyNameIsNotPublicProperty, typeof(T0).Name, _propertyName), "propertySpecifier");

        MethodInfo getMethod = propertyInfo.GetGetMethod();
        if (getMethod == null)
            throw new ArgumentException(StringResources.GetString(SRName.DefinitionArgExceptionObjectPropertyDoesNotHaveGetMethod, typeof(T0).Name, propertyInfo.Name), "propertySpecifier");
        _get = (Func<T0, T1>)Delegate.CreateDelegate(typeof(Func<T0, T1>), getMethod);

        // Get the delegate for the set method using a late-bounded delegate, though we're doing this at instantiate time and not invoke time
        MethodInfo setMethod = propertyInfo.GetSetMethod();
        if (setMethod == null)
            throw new ArgumentException(StringResources.GetString(SRName.DefinitionArgExceptionObjectPropertyDoesNotHaveSetMethod, typeof(T0).Name, propertyInfo.Name), "propertySpecifier");
        _set = (Action<T0, T1>)Delegate.CreateDelegate(typeof(Action<T0, T1>), setMethod);

        // Determine which handler to use for the type
        if (typeof(T1).IsSubclassOf(typeof(Enum)))
        {
            // Only enumerations with the flags attribute, meaning a set of bitflags, are supported
            object[] flagsAttributes = typeof(T1).GetCustomAttributes(typeof(FlagsAttribute), false);
            if (flagsAttributes.Length > 0)
                _handler = this.EnumHandlerWithFlags;
        }
        else if (typeof(T1) == typeof(bool))
            _handler = this.BooleanHandler;
        else if (typeof(T1) == typeof(int))
            _handler = this.IntHandler;
        else if (typeof(T1) == typeof(string))
            _handler = this.StringHandler;

        // Throw an exception since a handler was not found
        if (_handler == null)
            throw new ArgumentException(StringResources.GetString(SRName.DefinitionArgExceptionObjectPropertyNoHandlerExists, typeof(T0).Name, _propertyName, typeof(T1).FullName), "propertySpecifier");
    }

    private void BooleanHandler(
        T0 scope,
        IAstNodeMatchCollection astNodes
    )
    {
        bool? value = null;

        foreach (ITreeConstructionNode treeConstructionNode in _childNodes)
        {
            if (treeConstructionNode == null)
                continue;

            IAstNode foundNode = treeConstructionNode.CreateNode(astNodes);
            if (foundNode == null)
                continue;

            // Widen the scope to cover the node
            if ((foundNode.StartOffset.HasValue) && ((!scope.StartOffset.HasValue) || (foundNode.StartOffset.Value < scope.StartOffset.Value)))
                scope.StartOffset = foundNode.StartOffset;
            if ((foundNode.EndOffset.HasValue) && ((!scope.EndOffset.HasValue) || (foundNode.EndOffset.Value > scope.EndOffset.Value)))
                scope.EndOffset = foundNode.EndOffset;

            if (treeConstructionNode.IsList)
            {
                if (foundNode.HasChildren)
                {
                    foreach (IAstNode child in foundNode.Children)
                    {
                        bool boolVal;
                        if ((child != null) && (Boolean.TryParse(child.Value, out boolVal)))
                            value = (value.HasValue ? value | boolVal : boolVal);
                    }
                }
            }
            else
            {
                bool boolVal;
                if (Boolean.TryParse(foundNode.Value, out boolVal))
                    value = (value.HasValue ? value | boolVal : boolVal);
            }
        }

        if (!value.HasValue)
            return;

        // Set the result of the property invocation
        _set(scope, (T1)(object)((bool)(object)_get(scope) | value.Value));
    }

    private void EnumHandlerWithFlags(
        T0 scope,
        IAstNodeMatchCollection astNodes
    )
    {
        int? value = null;

        foreach (ITreeConstructionNode treeConstructionNode in _childNodes)
        {
            if (treeConstructionNode == null)
                continue;

            IAstNode foundNode = treeConstructionNode.CreateNode(astNodes);
            if (foundNode == null)
                continue;

            // Widen the scope to cover the node
            if ((foundNode.StartOffset.HasValue) && ((!scope.StartOffset.HasValue) || (foundNode.StartOffset.Value < scope.StartOffset.Value)))
                scope.StartOffset = foundNode.StartOffset;
            if ((foundNode.EndOffset.HasValue) && ((!scope.EndOffset.HasValue) || (foundNode.EndOffset.Value > scope.EndOffset.Value)))
                scope.EndOffset = foundNode.EndOffset;

            if (treeConstructionNode.IsList)
            {
                if (foundNode.HasChildren)
                {
                    foreach (IAstNode child in foundNode.Children)
                    {
                        // Parse the value
                        if ((child != null) && (child.Value != null) && (Enum.IsDefined(typeof(T1), child.Value)))
                        {
                            int flagValue = (int)Enum.Parse(typeof(T1), child.Value, true);
                            value = (value.HasValue ? value | flagValue : flagValue);
                        }
                    }
                }
            }
            else
            {
                // Parse the value
                if ((foundNode.Value != null) && (Enum.IsDefined(typeof(T1), foundNode.Value)))
                {
                    int flagValue = (int)Enum.Parse(typeof(T1), foundNode.Value, true);
                    value = (value.HasValue ? value | flagValue : flagValue);
                }
            }
        }

        if (!value.HasValue)
            return;

        // Set the result of the property invocation
        _set(scope, (T1)(object)((int)(object)_get(scope) | value.Value));
    }

    private void IntHandler(
        T0 scope,
        IAstNodeMatchCollection astNodes
    )
    {
        int? value = null;

        foreach (ITreeConstructionNode treeConstructionNode in _childNodes)
        {
            if (treeConstructionNode == null)
                continue;

            IAstNode foundNode = treeConstructionNode.CreateNode(astNodes);
            if (foundNode == null)
                continue;

            // Widen the scope to cover the node
            if ((foundNode.StartOffset.HasValue) && ((!scope.StartOffset.HasValue) || (foundNode.StartOffset.Value < scope.StartOffset.Value)))
                scope.StartOffset = foundNode.StartOffset;
            if ((foundNode.EndOffset.HasValue) && ((!scope.EndOffset.HasValue) || (foundNode.EndOffset.Value > scope.EndOffset.Value)))
                scope.EndOffset = foundNode.EndOffset;

            if (treeConstructionNode.IsList)
            {
                if (foundNode.HasChildren)
                {
                    foreach (IAstNode child in foundNode.Children)
                    {
                        // Parse the value
                        int intValue;
                        if ((child != null) && (Int32.TryParse(child.Value, out intValue)))
                            value = (value.HasValue ? value + intValue : intValue);
                    }
                }
            }
            else
            {
                // Parse the value
                int intValue;
                if (Int32.TryParse(foundNode.Value, out intValue))
                    value = (value.HasValue ? value + intValue : intValue);
            }
        }

        if (!value.HasValue)
            return;

        // Set the result of the property invocation
        _set(scope, (T1)(object)((int)(object)_get(scope) + value.Value));
    }

    private void StringHandler(
        T0 scope,
        IAstNodeMatchCollection astNodes
    )
    {
        string value = null;

        foreach (ITreeConstructionNode treeConstructionNode in _childNodes)
        {
            if (treeConstructionNode == null)
                continue;

            IAstNode foundNode = treeConstructionNode.CreateNode(astNodes);
            if (foundNode == null)
                continue;

            // Widen the scope to cover the node
            if ((foundNode.StartOffset.HasValue) && ((!scope.StartOffset.HasValue) || (foundNode.StartOffset.Value < scope.StartOffset.Value)))
                scope.StartOffset = foundNode.StartOffset;
            if ((foundNode.EndOffset.HasValue) && ((!scope.EndOffset.HasValue) || (foundNode.EndOffset.Value > scope.EndOffset.Value)))
                scope.EndOffset = foundNode.EndOffset;

            if (treeConstructionNode.IsList)
            {
                if (foundNode.HasChildren)
                {
                    foreach (IAstNode child in foundNode.Children)
                    {
                        if (child == null)
                            continue;

                        if (value != null)
                            value += child.Value;
                        else
                            value = child.Value;
                    }
                }
            }
            else
            {
                if (value != null)
                    value += foundNode.Value;
                else
                    value = foundNode.Value;
            }
        }

        if (value == null)
            return;

        // Set the result of the property invocation
        _set(scope, (T1)(object)((string)(object)_get(scope) + value));
    }

    public override IEnumerable<ITreeConstructionNode> GetChildNodes()
    {
        return _childNodes;
    }

    public string GetPropertyName()
    {
        return _propertyName;
    }

    /// <summary>
    /// Returns an EBNF-equivalent string representing the instance.
    /// </summary>
    /// <returns>A string representing the instance in EBNF syntax.</returns>
    public override string GetEbnfText()
    {
        // Build the EBNF-equivalent string
        bool first = true;
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        if (this.GetChildNodes() != null)
        {
            foreach (ITreeConstructionNode childNode in this.GetChildNodes())
            {
                if (first)
                    first = false;
                else
                    builder.Append(" ");

                if (childNode != null)
                    builder.Append(childNode.ToEbnfString());
            }
        }
        builder.Append("}");
        builder.Append(".");
        builder.Append(_propertyName);
        builder.Append("}");

        return builder.ToString();
    }

    /// <summary>
    /// Sets the appropriate property on the scope.
    /// </summary>
    /// <param name="scope">Reference to the object to set the property on.</param>
    /// <param name="astNodes">A copy of an <see cref="T:AstNodeMatchCollection"></see>.</param>
    public override void ApplyMatches2(
        T0 scope,
        IAstNodeMatchCollection astNodes
    )
    {
        if (_childNodes != null)
            _handler(scope, astNodes);
    }

    /// <summary>
    /// Represents a method that is compatible with the necessary delegate that is needed to generate the syntax tree.
    /// </summary>
    private delegate void MatchProcessor(
        T0 scope,
        IAstNodeMatchCollection astNodes
    );
}
