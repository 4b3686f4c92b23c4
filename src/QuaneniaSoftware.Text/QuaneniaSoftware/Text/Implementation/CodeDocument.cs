using System;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A text document whose text is code in a language.</summary>
	public class CodeDocument : TextDocument, ICodeDocument {

		private ISyntaxLanguage language;
		private readonly PropertyDictionary properties = new PropertyDictionary();

		/// <summary>Initializes a new instance of the <c>CodeDocument</c> class with no text.</summary>
		public CodeDocument() {}

		/// <summary>Initializes a new instance of the <c>CodeDocument</c> class.</summary>
		public CodeDocument(string text) : base(text) {}

		/// <inheritdoc/>
		public ISyntaxLanguage Language {
			get { return language; }
			set {
				if (language == value)
					return;
				ISyntaxLanguage oldValue = language;
				language = value;
				EventHandler<SyntaxLanguageChangedEventArgs> handler = this.LanguageChanged;
				if (handler != null)
					handler(this, new SyntaxLanguageChangedEventArgs(oldValue, value));
			}
		}

		/// <inheritdoc/>
		public PropertyDictionary Properties {
			get { return properties; }
		}

		/// <inheritdoc/>
		public event EventHandler<SyntaxLanguageChangedEventArgs> LanguageChanged;
	}
}
