using System; using System.Collections.Generic; using System.Windows; using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Provides data for the current language changed event.
	/// </summary>
	public class EditorDocumentLanguageChangedEventArgs : PropertyChangedRoutedEventArgs<ISyntaxLanguage> {

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorDocumentLanguageChangedEventArgs"/> class.
		/// </summary>
		/// <param name="routedEvent">The <see cref="RoutedEvent"/> to associate with this <see cref="EditorDocumentLanguageChangedEventArgs"/>.</param>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		public EditorDocumentLanguageChangedEventArgs(RoutedEvent routedEvent, ISyntaxLanguage oldValue, ISyntaxLanguage newValue) : base(routedEvent, oldValue, newValue) {}

	}

}
