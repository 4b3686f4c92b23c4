namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Specifies the common images shown beside completion items and in quick info.
	/// </summary>
	public enum CommonImage {

		/// <summary>A class.</summary>
		Class,

		/// <summary>A constant.</summary>
		Constant,

		/// <summary>An enumeration.</summary>
		Enumeration,

		/// <summary>An event.</summary>
		Event,

		/// <summary>A field.</summary>
		Field,

		/// <summary>An interface.</summary>
		Interface,

		/// <summary>A keyword.</summary>
		Keyword,

		/// <summary>A method.</summary>
		Method,

		/// <summary>A namespace.</summary>
		Namespace,

		/// <summary>A property.</summary>
		Property,

		/// <summary>A structure.</summary>
		Structure,

	}

}
