using System; using System.Collections.Generic; using System.Windows; using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Provides data for the event that signals that the view's current text document has changed.
	/// </summary>
	public class EditorDocumentChangedEventArgs : PropertyChangedRoutedEventArgs<IEditorDocument> {

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorDocumentChangedEventArgs"/> class.
		/// </summary>
		/// <param name="routedEvent">The <see cref="RoutedEvent"/> to associate with this <see cref="EditorDocumentChangedEventArgs"/>.</param>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		public EditorDocumentChangedEventArgs(RoutedEvent routedEvent, IEditorDocument oldValue, IEditorDocument newValue) : base(routedEvent, oldValue, newValue) {}

	}

}
