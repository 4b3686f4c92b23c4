using System;
using QuaneniaSoftware.Text.Undo;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Text {

	/// <summary>A text document: the current snapshot, the operations that change it, and its undo history.</summary>
	public interface ITextDocument {

		/// <summary>Gets the current snapshot.</summary>
		ITextSnapshot CurrentSnapshot { get; }

		/// <summary>Gets or sets whether changes that check for it are refused.</summary>
		bool IsReadOnly { get; set; }

		/// <summary>Gets or sets the number of columns of a tab stop.</summary>
		int TabSize { get; set; }

		/// <summary>Gets the undo history.</summary>
		IUndoHistory UndoHistory { get; }

		/// <summary>Creates a change against the current snapshot.</summary>
		ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options);

		/// <summary>Deletes text; returns whether the text changed.</summary>
		bool DeleteText(ITextChangeType type, int offset, int length, ITextChangeOptions options = null);

		/// <summary>Deletes text; returns whether the text changed.</summary>
		bool DeleteText(ITextChangeType type, TextRange textRange, ITextChangeOptions options = null);

		/// <summary>Inserts text; returns whether the text changed.</summary>
		bool InsertText(ITextChangeType type, int offset, string text, ITextChangeOptions options = null);

		/// <summary>Replaces text; returns whether the text changed.</summary>
		bool ReplaceText(ITextChangeType type, int offset, int length, string text, ITextChangeOptions options = null);

		/// <summary>Replaces text; returns whether the text changed.</summary>
		bool ReplaceText(ITextChangeType type, TextRange textRange, string text, ITextChangeOptions options = null);

		/// <summary>Replaces the whole text, as an undoable change.</summary>
		void SetText(string text);

		/// <summary>Occurs after a change made a new snapshot.</summary>
		event EventHandler<TextSnapshotChangedEventArgs> TextChanged;
	}

	/// <summary>A document whose text is code in a language.</summary>
	public interface ICodeDocument : ITextDocument {

		/// <summary>Gets or sets the language.</summary>
		ISyntaxLanguage Language { get; set; }

		/// <summary>Gets the properties (language services keep their per-document data here).</summary>
		PropertyDictionary Properties { get; }

		/// <summary>Occurs after <see cref="Language"/> changed.</summary>
		event EventHandler<SyntaxLanguageChangedEventArgs> LanguageChanged;
	}

	/// <summary>Event data for a change of a document's language.</summary>
	public class SyntaxLanguageChangedEventArgs : EventArgs {

		/// <summary>Initializes a new instance of the <c>SyntaxLanguageChangedEventArgs</c> class.</summary>
		public SyntaxLanguageChangedEventArgs(ISyntaxLanguage oldValue, ISyntaxLanguage newValue) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		/// <summary>Gets the old language.</summary>
		public ISyntaxLanguage OldValue { get; private set; }

		/// <summary>Gets the new language.</summary>
		public ISyntaxLanguage NewValue { get; private set; }
	}
}
