namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Describes a kind of outlining node (a block, a region, a hidden selection).
	/// </summary>
	public interface IOutliningNodeDefinition {

		/// <summary>Gets the unique key of the definition.</summary>
		string Key { get; }

		/// <summary>Gets whether nodes of this kind can be collapsed.</summary>
		bool IsCollapsible { get; }

		/// <summary>Gets whether new nodes of this kind start collapsed.</summary>
		bool IsDefaultCollapsed { get; }

		/// <summary>Gets whether nodes of this kind hold an implementation (collapsed by "collapse to definitions").</summary>
		bool IsImplementation { get; }

	}

}
