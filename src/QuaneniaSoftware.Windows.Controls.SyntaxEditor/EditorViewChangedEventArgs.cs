using System; using System.Collections.Generic; using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Provides data for the event that signals that the view has changed.
	/// </summary>
	public class EditorViewChangedEventArgs : PropertyChangedRoutedEventArgs<IEditorView> {

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorViewChangedEventArgs"/> class.
		/// </summary>
		/// <param name="routedEvent">The <see cref="RoutedEvent"/> to associate with this <see cref="EditorViewChangedEventArgs"/>.</param>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		public EditorViewChangedEventArgs(RoutedEvent routedEvent, IEditorView oldValue, IEditorView newValue) : base(routedEvent, oldValue, newValue) {}

	}

}
