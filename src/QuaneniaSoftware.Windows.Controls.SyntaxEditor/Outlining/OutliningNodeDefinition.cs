using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining {

	/// <summary>
	/// Describes a kind of outlining node.
	/// </summary>
	public class OutliningNodeDefinition : IOutliningNodeDefinition {

		/// <summary>Initializes a new instance of the <see cref="OutliningNodeDefinition"/> class.</summary>
		/// <param name="key">The unique key of the definition.</param>
		public OutliningNodeDefinition(string key) {
			if (key == null)
				throw new ArgumentNullException("key");
			this.Key = key;
			this.IsCollapsible = true;
		}

		/// <summary>Gets the unique key of the definition.</summary>
		public string Key { get; private set; }

		/// <summary>Gets or sets whether nodes of this kind can be collapsed.</summary>
		public bool IsCollapsible { get; set; }

		/// <summary>Gets or sets whether new nodes of this kind start collapsed.</summary>
		public bool IsDefaultCollapsed { get; set; }

		/// <summary>Gets or sets whether nodes of this kind hold an implementation.</summary>
		public bool IsImplementation { get; set; }

	}

}
