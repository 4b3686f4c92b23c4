namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting {

	/// <summary>
	/// Provides the <see cref="IHighlightingStyleRegistry"/> that resolves an object's styles.
	/// </summary>
	public interface IHighlightingStyleRegistryProvider {

		/// <summary>Gets the registry, or <c>null</c> to use the editor's registry.</summary>
		IHighlightingStyleRegistry HighlightingStyleRegistry { get; }

	}

}
