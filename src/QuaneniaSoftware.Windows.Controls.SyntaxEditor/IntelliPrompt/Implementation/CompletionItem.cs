namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// Represents an item of a completion list.
	/// </summary>
	public class CompletionItem : ICompletionItem {

		/// <summary>Initializes a new instance of the <see cref="CompletionItem"/> class.</summary>
		/// <param name="text">The display text.</param>
		public CompletionItem(string text) : this(text, null, null) {}

		/// <summary>Initializes a new instance of the <see cref="CompletionItem"/> class.</summary>
		/// <param name="text">The display text.</param>
		/// <param name="imageSourceProvider">The image shown beside the item, or <c>null</c>.</param>
		/// <param name="autoCompletePreText">The text inserted on commit, or <c>null</c> to insert <paramref name="text"/>.</param>
		public CompletionItem(string text, IImageSourceProvider imageSourceProvider, string autoCompletePreText) {
			this.Text = text;
			this.ImageSourceProvider = imageSourceProvider;
			this.AutoCompletePreText = autoCompletePreText;
		}

		/// <summary>Gets or sets the text inserted on commit, or <c>null</c> to insert <see cref="Text"/>.</summary>
		public string AutoCompletePreText { get; set; }

		/// <summary>Gets or sets the image shown beside the item.</summary>
		public IImageSourceProvider ImageSourceProvider { get; set; }

		/// <summary>Gets or sets the display text.</summary>
		public string Text { get; set; }

		/// <summary>Returns the display text.</summary>
		public override string ToString() {
			return this.Text;
		}

	}

}
