namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	public partial class EditorSelectionMargin {
		/// <summary>
		/// The key of the selection margin, which other margins order against.
		/// </summary>
		internal const string MarginKey = "Selection";
	}
}
