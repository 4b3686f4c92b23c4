using System;
using System.Collections.Generic;
using System.Text;
using QuaneniaSoftware.Text.Undo;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A text document: a chain of snapshots, each made from the one before by an <see cref="ITextChange"/>.</summary>
	public class TextDocument : ITextDocument {

		private TextSnapshot currentSnapshot;
		private readonly UndoHistory undoHistory;
		private bool isReadOnly;
		private int tabSize = 4;

		/// <summary>Initializes a new instance of the <c>TextDocument</c> class with no text.</summary>
		public TextDocument() : this(string.Empty) {}

		/// <summary>Initializes a new instance of the <c>TextDocument</c> class.</summary>
		public TextDocument(string text) {
			// The first snapshot is version 0 and holds only line feeds; a null text gives an
			// empty document.
			currentSnapshot = new TextSnapshot(this, new TextVersion(this, 0), TextSnapshot.NormalizeLineTerminators(text));
			undoHistory = new UndoHistory(this);
		}

		/// <inheritdoc/>
		public ITextSnapshot CurrentSnapshot {
			get { return currentSnapshot; }
		}

		/// <inheritdoc/>
		public bool IsReadOnly {
			get { return isReadOnly; }
			set { isReadOnly = value; }
		}

		/// <inheritdoc/>
		public int TabSize {
			get { return tabSize; }
			set {
				// Must be at least 1, since tab widths are computed modulo this size.
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");
				tabSize = value;
			}
		}

		/// <inheritdoc/>
		public IUndoHistory UndoHistory {
			get { return undoHistory; }
		}

		/// <inheritdoc/>
		public event EventHandler<TextSnapshotChangedEventArgs> TextChanged;

		/// <inheritdoc/>
		public ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options) {
			return currentSnapshot.CreateTextChange(type, options);
		}

		/// <inheritdoc/>
		public bool DeleteText(ITextChangeType type, int offset, int length, ITextChangeOptions options = null) {
			return this.ReplaceText(type, offset, length, string.Empty, options);
		}

		/// <inheritdoc/>
		public bool DeleteText(ITextChangeType type, TextRange textRange, ITextChangeOptions options = null) {
			return this.ReplaceText(type, textRange.FirstOffset, textRange.AbsoluteLength, string.Empty, options);
		}

		/// <inheritdoc/>
		public bool InsertText(ITextChangeType type, int offset, string text, ITextChangeOptions options = null) {
			return this.ReplaceText(type, offset, 0, text, options);
		}

		/// <inheritdoc/>
		public bool ReplaceText(ITextChangeType type, TextRange textRange, string text, ITextChangeOptions options = null) {
			return this.ReplaceText(type, textRange.FirstOffset, textRange.AbsoluteLength, text, options);
		}

		/// <inheritdoc/>
		public bool ReplaceText(ITextChangeType type, int offset, int length, string text, ITextChangeOptions options = null) {
			ITextChange change = this.CreateTextChange(type, options);
			change.ReplaceText(offset, length, text);
			return change.Apply();
		}

		/// <inheritdoc/>
		public void SetText(string text) {
			this.ReplaceText(TextChangeTypes.TextReplacement, 0, currentSnapshot.Length, text);
		}

		/// <summary>Applies a change made against the current snapshot; returns whether a new snapshot was made.</summary>
		internal bool ApplyTextChange(TextChange change, bool recordUndo) {
			// A change built against an older snapshot is refused, not rebased, so nothing is
			// recorded and no event is raised.
			if (change.Snapshot != currentSnapshot)
				return false;
			if (change.Options.CheckReadOnly && isReadOnly)
				return false;

			IList<ITextChangeOperation> operations = change.Operations;
			bool hasEffect = false;
			// A change whose operations neither delete nor insert makes no new version, no undo
			// entry and no event.
			foreach (TextChangeOperation operation in operations)
				hasEffect |= (operation.DeletedLength > 0) || (operation.InsertedText.Length > 0);
			if (!hasEffect)
				return false;

			// Apply the operations in order, each to the text left by the ones before it
			StringBuilder text = new StringBuilder(currentSnapshot.Text);
			// The counters carry over between operations, so lines are counted only over the
			// distance between start offsets. This works because each operation changes text only
			// from its own start, which leaves the counted prefix intact. The second loop walks
			// back when an operation starts before the previous one.
			int countedOffset = 0;
			int countedLine = 0;
			foreach (TextChangeOperation operation in operations) {
				int start = operation.StartOffset;
				for (; countedOffset < start; countedOffset++) {
					if (text[countedOffset] == '\n')
						countedLine++;
				}
				for (; countedOffset > start; countedOffset--) {
					if (text[countedOffset - 1] == '\n')
						countedLine--;
				}
				// The deleted text is stored on the operation before it is removed from the
				// builder.
				string deletedText = text.ToString(start, operation.DeletedLength);
				operation.DeletedText = deletedText;
				text.Remove(start, operation.DeletedLength);
				text.Insert(start, operation.InsertedText);
				// Line spans are line feeds plus one: deleting "a\nb" spans 2 lines, and inserting
				// "" spans 1.
				undoHistory.OnLinesReplaced(countedLine, CountLineFeeds(deletedText) + 1, CountLineFeeds(operation.InsertedText) + 1);
			}

			TextSnapshot oldSnapshot = currentSnapshot;
			// Version numbers rise by exactly one per applied change.
			TextVersion version = new TextVersion(this, oldSnapshot.Version.Number + 1);
			((TextVersion)oldSnapshot.Version).SetNext(change, version);
			currentSnapshot = new TextSnapshot(this, version, text.ToString());
			if (recordUndo)
				undoHistory.Record(change);

			// The event is raised only after the new snapshot and the undo record are in place, so
			// handlers see the new state.
			this.OnTextChanged(new TextSnapshotChangedEventArgs(oldSnapshot, currentSnapshot, change));
			return true;
		}

		/// <summary>Raises the <see cref="TextChanged"/> event.</summary>
		protected virtual void OnTextChanged(TextSnapshotChangedEventArgs e) {
			EventHandler<TextSnapshotChangedEventArgs> handler = this.TextChanged;
			if (handler != null)
				handler(this, e);
		}

		private static int CountLineFeeds(string text) {
			int count = 0;
			foreach (char c in text) {
				if (c == '\n')
					count++;
			}
			return count;
		}
	}
}
