namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting {

	/// <summary>
	/// Specifies the style of a line drawn under highlighted text.
	/// </summary>
	public enum HighlightingStyleLineStyle {

		/// <summary>The default (no line).</summary>
		Default,

		/// <summary>No line.</summary>
		None,

		/// <summary>A solid line.</summary>
		Solid,

		/// <summary>A dotted line.</summary>
		Dot,

		/// <summary>A dashed line.</summary>
		Dash,

	}

}
