using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Utility;

using QuaneniaSoftware.Products.Text.LLParser;


/// <summary>
/// Represents a rule that modifies an <see cref="IAstNode"/> property instance with a specific <c>TProperty</c> value.
/// </summary>
/// <typeparam name="TAstNode">The type of <see cref="IAstNode"/> that is being constructed.</typeparam>
/// <typeparam name="TProperty">The type of the property that this rule modifies.</typeparam>
internal class PropertyAssignmentNode<TAstNode, TProperty> : ParseTreeNode<TAstNode> where TAstNode : IAstNode {

	private bool mergeOffsets = true;
	private IEnumerable<ITreeConstructionNode> nodes;
	private string propertyName;

	// Delegate which allows the logic for each property type to be stored to avoid branching logic or reflection on each execution
	private delegate void MatchHandler(TAstNode astNode, IAstNodeMatchCollection matches);
	private MatchHandler propertyApplier;

	// A cached delegate used to set the property's value
	private Action<TAstNode, TProperty> setter;

	/// <summary>
	/// Initializes a new instance of the PropertyAssignmentNode class.
	/// </summary>
	/// <exception cref="ArgumentNullException"><paramref name="property"/> is <see langword="null"/>.</exception>
	/// <exception cref="ArgumentException">
	/// The type of <typeparamref name="TProperty"/> is not supported by the rule.
	/// </exception>
	/// <exception cref="ArgumentException">
	/// <paramref name="property"/> is not a simple member expression or the property cannot be written to.
	/// </exception>
	public PropertyAssignmentNode(Expression<Func<TAstNode, TProperty>> property, params ITreeConstructionNode[] nodes) {
		if (property == null) {
			throw new ArgumentNullException("property");
		}

		this.nodes = nodes;

		// Determine the property name
		MemberExpression memberExpression = property.Body as MemberExpression;
		if ((memberExpression != null) && (memberExpression.Member != null)) {
			if (!String.IsNullOrEmpty(memberExpression.Member.Name)) {
				this.propertyName = memberExpression.Member.Name;
			}
		}

		// Ensure the member is a property exposed by the class
		if (memberExpression == null || memberExpression.Member == null) {
			throw new ArgumentException(StringResources.GetString(SRName.LLParser_AstNodeSimpleMemberExpression, typeof(TAstNode).Name), "property");
		}
		PropertyInfo propertyInfo = memberExpression.Member as PropertyInfo;
		if (propertyInfo == null) {
			throw new ArgumentException(StringResources.GetString(SRName.LLParser_AstNodeSimplePropertyNameExpected, typeof(TAstNode).Name, this.propertyName), "property");
		}

		// Determine the setter method that will be used
		MethodInfo setMethod = propertyInfo.GetSetMethod();
		if (setMethod == null) {
			throw new ArgumentException(StringResources.GetString(SRName.LLParser_AstNodePropertyCannotBeWrittenTo, typeof(TAstNode).Name, propertyInfo.Name), "property");
		}
		else {
			this.setter = (Action<TAstNode, TProperty>)Delegate.CreateDelegate(typeof(Action<TAstNode, TProperty>), setMethod);
		}

		// Create the property applier based on the property type
		if (typeof(TProperty).IsSubclassOf(typeof(Enum))) {
			object[] customAttributes = typeof(TProperty).GetCustomAttributes(typeof(FlagsAttribute), false);
			bool hasFlagsAttribute = (customAttributes.Length > 0);

			// Determine if flags can be applied for Enum properties
			if (hasFlagsAttribute) {
				// ACE enumeration property which supports flags
				this.propertyApplier = this.SetAceEnumPropertyWithFlags;
			}
			else {
				// ACE enumeration property which does not support flags
				this.propertyApplier = this.SetAceEnumProperty;
			}
		}
		else if (typeof(IAstNode).IsAssignableFrom(typeof(TProperty))) {
			// Use a class property
			this.propertyApplier = this.SetClassProperty;
		}
		else if (typeof(TProperty) == typeof(bool)) {
			// Use a boolean property
			this.propertyApplier = this.SetBooleanProperty;
		}
		else if (typeof(TProperty) == typeof(string)) {
			// Use a string property
			this.propertyApplier = this.SetStringProperty;
		}
		else if (typeof(TProperty) == typeof(int)) {
			// Use an int property
			this.propertyApplier = this.SetIntProperty;
		}

		if (this.propertyApplier == null) {
			throw new ArgumentException(StringResources.GetString(SRName.LLParser_AstNodePropertyTypeNotSupported, typeof(TAstNode).Name, this.propertyName, typeof(TProperty).FullName), "property");
		}
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	private void SetAceEnumProperty(TAstNode astNode, IAstNodeMatchCollection matches) {
		int? enumValue = null;
		foreach (ITreeConstructionNode node in this.nodes) {
			if (node == null) {
				continue;
			}
			IAstNode match = node.CreateNode(matches);
			if (match == null) {
				continue;
			}

			if (this.mergeOffsets) {
				if (match.StartOffset != null) {
					if ((astNode.StartOffset == null) ||
						(match.StartOffset.Value < astNode.StartOffset.Value)) {
						astNode.StartOffset = match.StartOffset.Value;
					}
				}
				if (match.EndOffset != null) {
					if ((astNode.EndOffset == null) ||
						(match.EndOffset.Value > astNode.EndOffset.Value)) {
						astNode.EndOffset = match.EndOffset.Value;
					}
				}
			}

			if (node.IsList) {
				if (!match.HasChildren) {
					continue;
				}
				foreach (IAstNode childMatch in match.Children) {
					if ((childMatch == null) ||
						(childMatch.Value == null) ||
						(!Enum.IsDefined(typeof(TProperty), childMatch.Value))) {
						continue;
					}
					enumValue = (int)Enum.Parse(typeof(TProperty), childMatch.Value, true);
					break;
				}
				if (enumValue == null) {
					continue;
				}
			}
			else {
				if ((match.Value == null) ||
					(!Enum.IsDefined(typeof(TProperty), match.Value))) {
					continue;
				}
				enumValue = (int)Enum.Parse(typeof(TProperty), match.Value, true);
			}
			break;
		}
		if (enumValue == null) {
			return;
		}
		else {
			this.setter(astNode, (TProperty)(object)enumValue.Value);
		}
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	private void SetAceEnumPropertyWithFlags(TAstNode astNode, IAstNodeMatchCollection matches) {
		int? enumValue = null;
		foreach (ITreeConstructionNode node in this.nodes) {
			if (node == null) {
				continue;
			}
			IAstNode match = node.CreateNode(matches);
			if (match == null) {
				continue;
			}

			if (this.mergeOffsets) {
				if (match.StartOffset != null) {
					if ((astNode.StartOffset == null) ||
						(match.StartOffset.Value < astNode.StartOffset.Value)) {
						astNode.StartOffset = match.StartOffset.Value;
					}
				}
				if (match.EndOffset != null) {
					if ((astNode.EndOffset == null) ||
						(match.EndOffset.Value > astNode.EndOffset.Value)) {
						astNode.EndOffset = match.EndOffset.Value;
					}
				}
			}

			if (node.IsList) {
				if (!match.HasChildren) {
					continue;
				}
				foreach (IAstNode childMatch in match.Children) {
					if ((childMatch == null) ||
						(childMatch.Value == null) ||
						(!Enum.IsDefined(typeof(TProperty), childMatch.Value))) {
						continue;
					}
					int childEnumValue = (int)Enum.Parse(typeof(TProperty), childMatch.Value, true);
					if (enumValue == null) {
						enumValue = childEnumValue;
					}
					else {
						enumValue = enumValue.Value | childEnumValue;
					}
				}
			}
			else {
				if ((match.Value == null) ||
					(!Enum.IsDefined(typeof(TProperty), match.Value))) {
					continue;
				}
				int newEnumValue = (int)Enum.Parse(typeof(TProperty), match.Value, true);
				if (enumValue == null) {
					enumValue = newEnumValue;
				}
				else {
					enumValue = enumValue.Value | newEnumValue;
				}
			}
		}
		if (enumValue == null) {
			return;
		}
		else {
			this.setter(astNode, (TProperty)(object)enumValue.Value);
		}
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	private void SetBooleanProperty(TAstNode astNode, IAstNodeMatchCollection matches) {
		bool tempValue;
		bool? boolValue = null;
		foreach (ITreeConstructionNode node in this.nodes) {
			if (node == null) {
				continue;
			}
			IAstNode match = node.CreateNode(matches);
			if (match == null) {
				continue;
			}

			if (this.mergeOffsets) {
				if (match.StartOffset != null) {
					if ((astNode.StartOffset == null) ||
						(match.StartOffset.Value < astNode.StartOffset.Value)) {
						astNode.StartOffset = match.StartOffset.Value;
					}
				}
				if (match.EndOffset != null) {
					if ((astNode.EndOffset == null) ||
						(match.EndOffset.Value > astNode.EndOffset.Value)) {
						astNode.EndOffset = match.EndOffset.Value;
					}
				}
			}

			if (node.IsList) {
				if (!match.HasChildren) {
					continue;
				}
				foreach (IAstNode childMatch in match.Children) {
					if ((childMatch == null) ||
						(!Boolean.TryParse(childMatch.Value, out tempValue))) {
						continue;
					}
					if (boolValue == null) {
						boolValue = tempValue;
					}
					else {
						boolValue = (bool)boolValue || tempValue;
					}
				}
			}
			else {
				if ((match.Value == null) ||
					(!Boolean.TryParse(match.Value, out tempValue))) {
					continue;
				}
				if (boolValue == null) {
					boolValue = tempValue;
				}
				else {
					boolValue = (bool)boolValue || tempValue;
				}
			}
		}
		if (boolValue == null) {
			return;
		}
		else {
			this.setter(astNode, (TProperty)(object)boolValue.Value);
		}
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	private void SetClassProperty(TAstNode astNode, IAstNodeMatchCollection matches) {
		IAstNode propertyValue = null;
		foreach (ITreeConstructionNode node in this.nodes) {
			if (node == null) {
				continue;
			}
			IAstNode match = node.CreateNode(matches);
			if (match == null) {
				continue;
			}

			if (this.mergeOffsets) {
				if (match.StartOffset != null) {
					if ((astNode.StartOffset == null) ||
						(match.StartOffset.Value < astNode.StartOffset.Value)) {
						astNode.StartOffset = match.StartOffset.Value;
					}
				}
				if (match.EndOffset != null) {
					if ((astNode.EndOffset == null) ||
						(match.EndOffset.Value > astNode.EndOffset.Value)) {
						astNode.EndOffset = match.EndOffset.Value;
					}
				}
			}

			if (!node.IsList) {
				propertyValue = match;
				break;
			}
			if (!match.HasChildren) {
				continue;
			}
			foreach (IAstNode childMatch in match.Children) {
				propertyValue = childMatch;
				break; // Only one child is currently supported
			}
			if (propertyValue != null) {
				break;
			}
		}
		if (propertyValue == null) {
			return;
		}
		else {
			this.setter(astNode, (TProperty)(object)propertyValue);
		}
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	private void SetIntProperty(TAstNode astNode, IAstNodeMatchCollection matches) {
		int tempValue;
		int? intValue = null;
		foreach (ITreeConstructionNode node in this.nodes) {
			if (node == null) {
				continue;
			}
			IAstNode match = node.CreateNode(matches);
			if (match == null) {
				continue;
			}

			if (this.mergeOffsets) {
				if (match.StartOffset != null) {
					if ((astNode.StartOffset == null) ||
						(match.StartOffset.Value < astNode.StartOffset.Value)) {
						astNode.StartOffset = match.StartOffset.Value;
					}
				}
				if (match.EndOffset != null) {
					if ((astNode.EndOffset == null) ||
						(match.EndOffset.Value > astNode.EndOffset.Value)) {
						astNode.EndOffset = match.EndOffset.Value;
					}
				}
			}

			if (node.IsList) {
				if (!match.HasChildren) {
					continue;
				}
				foreach (IAstNode childMatch in match.Children) {
					if ((childMatch == null) ||
						(!Int32.TryParse(childMatch.Value, out tempValue))) {
						continue;
					}
					if (intValue == null) {
						intValue = tempValue;
					}
					else {
						intValue = intValue + tempValue;
					}
				}
			}
			else {
				if ((match.Value == null) ||
					(!Int32.TryParse(match.Value, out tempValue))) {
					continue;
				}
				if (intValue == null) {
					intValue = tempValue;
				}
				else {
					intValue = intValue + tempValue;
				}
			}
		}
		if (intValue == null) {
			return;
		}
		else {
			this.setter(astNode, (TProperty)(object)intValue.Value);
		}
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	private void SetStringProperty(TAstNode astNode, IAstNodeMatchCollection matches) {
		string stringValue = null;
		foreach (ITreeConstructionNode node in this.nodes) {
			if (node == null) {
				continue;
			}
			IAstNode match = node.CreateNode(matches);
			if (match == null) {
				continue;
			}

			if (this.mergeOffsets) {
				if (match.StartOffset != null) {
					if ((astNode.StartOffset == null) ||
						(match.StartOffset.Value < astNode.StartOffset.Value)) {
						astNode.StartOffset = match.StartOffset.Value;
					}
				}
				if (match.EndOffset != null) {
					if ((astNode.EndOffset == null) ||
						(match.EndOffset.Value > astNode.EndOffset.Value)) {
						astNode.EndOffset = match.EndOffset.Value;
					}
				}
			}

			if (node.IsList) {
				if (!match.HasChildren) {
					continue;
				}
				foreach (IAstNode childMatch in match.Children) {
					if (childMatch == null) {
						continue;
					}
					if (stringValue == null) {
						stringValue = childMatch.Value;
					}
					else {
						stringValue += childMatch.Value;
					}
				}
			}
			else {
				if (stringValue == null) {
					stringValue = match.Value;
				}
				else {
					stringValue += match.Value;
				}
			}
		}
		if (stringValue == null) {
			return;
		}
		else {
			this.setter(astNode, (TProperty)(object)stringValue);
		}
	}

	/// <summary>
	/// Gets whether the offsets of the matched nodes are merged into the AST node.
	/// </summary>
	/// <returns><c>true</c> if the offsets are merged; otherwise, <c>false</c>.</returns>
	public bool GetMergeOffsets() {
		return this.mergeOffsets;
	}

	/// <summary>
	/// Sets whether the offsets of the matched nodes are merged into the AST node.
	/// </summary>
	/// <param name="value">Whether the offsets are merged.</param>
	public void SetMergeOffsets(bool value) {
		this.mergeOffsets = value;
	}

	/// <summary>
	/// Returns the tree construction nodes.
	/// </summary>
	/// <returns>The tree construction nodes.</returns>
	public override IEnumerable<ITreeConstructionNode> GetChildNodes() {
		return this.nodes;
	}

	/// <summary>
	/// Returns the name of the property that this rule modifies.
	/// </summary>
	/// <returns>The name of the property that this rule modifies.</returns>
	public string GetPropertyName() {
		return this.propertyName;
	}

	/// <summary>
	/// Prints the value as an EBNF representation.
	/// </summary>
	/// <returns>The value as an EBNF representation.</returns>
	public override string GetEbnfText() {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		if (this.GetChildNodes() != null) {
			bool isFirstNode = true;
			foreach(ITreeConstructionNode node in this.GetChildNodes()) {
				if (isFirstNode == false) {
					sb.Append(" ");
				}
				else {
					isFirstNode = false;
				}
				if (node != null) {
					sb.Append(node.ToEbnfString());
				}
			}	
		}

		sb.Append("{");
		sb.Append(this.propertyName);
		sb.Append("}");

		return sb.ToString();
	}

	/// <summary>
	/// Called when the rule should be applied to a specific match in order to build the properties on an AST node.
	/// </summary>
	/// <param name="astNode">The <see cref="IAstNode"/> instance in which to apply the rule.</param>
	/// <param name="matches">The collection of <see cref="IAstNode"/> matches in the order they appeared within the source code.</param>
	public override void ApplyMatches2(TAstNode astNode, IAstNodeMatchCollection matches) {
		if (this.nodes != null) propertyApplier(astNode, matches);
	}

}
