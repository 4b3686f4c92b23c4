using System; using System.Collections.Generic; using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Provides data for the text view change events.
	/// </summary>
	public class TextViewEventArgs : RoutedEventArgs {

		private ITextView view;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextViewEventArgs"/> class.
		/// </summary>
		/// <param name="view">The view.</param>
		public TextViewEventArgs(ITextView view) {
			View = view;
		}

		/// <summary>
		/// Gets or sets the current view.
		/// </summary>
		/// <value>The current view.</value>
		public ITextView View {
			get { return view; }
			private set { view = value; }
		}

	}

}
