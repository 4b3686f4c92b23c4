using System.Collections.Generic;

namespace QuaneniaSoftware.Text {

	/// <summary>A set of text operations made against one snapshot and applied to its document at once.</summary>
	public interface ITextChange {

		/// <summary>Gets the snapshot the change was created against.</summary>
		ITextSnapshot Snapshot { get; }

		/// <summary>Gets the type of the change.</summary>
		ITextChangeType Type { get; }

		/// <summary>Gets the options.</summary>
		ITextChangeOptions Options { get; }

		/// <summary>Gets the operations, in the order they are applied.</summary>
		IList<ITextChangeOperation> Operations { get; }

		/// <summary>Gets the index of the last operation that replaced the whole text, or <c>-1</c>.</summary>
		int LastTextReplacementOperationIndex { get; }

		/// <summary>Adds a deletion.</summary>
		void DeleteText(int offset, int length);

		/// <summary>Adds a deletion.</summary>
		void DeleteText(TextRange textRange);

		/// <summary>Adds an insertion.</summary>
		void InsertText(int offset, string text);

		/// <summary>Adds a replacement.</summary>
		void ReplaceText(int offset, int length, string text);

		/// <summary>Adds a replacement.</summary>
		void ReplaceText(TextRange textRange, string text);

		/// <summary>Applies the operations to the document; returns whether a new snapshot was made.</summary>
		bool Apply();
	}

	/// <summary>An operation of an <see cref="ITextChange"/>.</summary>
	public interface ITextChangeOperation {
	}

	/// <summary>An operation that replaces a range of text.</summary>
	public interface ITextChangeRangedOperation : ITextChangeOperation {

		/// <summary>Gets the offset where the operation starts, in the text as left by the operations before it.</summary>
		int StartOffset { get; }

		/// <summary>Gets the end offset of the deleted text, in the same text as <see cref="StartOffset"/>.</summary>
		int DeletionEndOffset { get; }

		/// <summary>Gets the inserted length minus the deleted length.</summary>
		int LengthDelta { get; }

		/// <summary>Gets the deleted text.</summary>
		string DeletedText { get; }

		/// <summary>Gets the inserted text.</summary>
		string InsertedText { get; }
	}

	/// <summary>Identifies the kind of an <see cref="ITextChange"/>.</summary>
	public interface ITextChangeType {

		/// <summary>Gets the key.</summary>
		string Key { get; }
	}

	/// <summary>Options of an <see cref="ITextChange"/>.</summary>
	public interface ITextChangeOptions {

		/// <summary>Gets or sets whether the change fails when the document is read-only.</summary>
		bool CheckReadOnly { get; set; }

		/// <summary>Gets or sets how operation offsets are read.</summary>
		TextChangeOffsetDelta OffsetDelta { get; set; }

		/// <summary>Gets or sets whether views keep their selection through the change.</summary>
		bool RetainSelection { get; set; }

		/// <summary>Gets or sets the object that made the change.</summary>
		object Source { get; set; }
	}
}
