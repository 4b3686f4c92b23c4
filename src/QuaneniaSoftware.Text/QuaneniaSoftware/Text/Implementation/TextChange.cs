using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Collects text operations against a snapshot and applies them to its document.</summary>
	public class TextChange : ITextChange {

		// Held weakly once applied, so the undo history and version chain keep only the operations' texts
		private TextSnapshot snapshot;
		private WeakReference<TextSnapshot> appliedSnapshot;
		private readonly List<ITextChangeOperation> operations = new List<ITextChangeOperation>();
		private int lengthDelta;
		private int lastTextReplacementOperationIndex = -1;
		private bool isApplied;

		internal TextChange(TextSnapshot snapshot, ITextChangeType type, ITextChangeOptions options) {
			this.snapshot = snapshot;
			this.Type = type;
			this.Options = options ?? new TextChangeOptions();
		}

		/// <inheritdoc/>
		public ITextSnapshot Snapshot {
			get {
				TextSnapshot target = snapshot;
				if ((target == null) && (appliedSnapshot != null))
					appliedSnapshot.TryGetTarget(out target);
				return target;
			}
		}

		/// <inheritdoc/>
		public ITextChangeType Type { get; private set; }

		/// <inheritdoc/>
		public ITextChangeOptions Options { get; private set; }

		/// <inheritdoc/>
		public IList<ITextChangeOperation> Operations {
			get { return new ReadOnlyCollection<ITextChangeOperation>(operations); }
		}

		/// <inheritdoc/>
		public int LastTextReplacementOperationIndex {
			get { return lastTextReplacementOperationIndex; }
		}

		/// <inheritdoc/>
		public void DeleteText(int offset, int length) {
			this.ReplaceText(offset, length, string.Empty);
		}

		/// <inheritdoc/>
		public void DeleteText(TextRange textRange) {
			this.ReplaceText(textRange.FirstOffset, textRange.AbsoluteLength, string.Empty);
		}

		/// <inheritdoc/>
		public void InsertText(int offset, string text) {
			this.ReplaceText(offset, 0, text);
		}

		/// <inheritdoc/>
		public void ReplaceText(TextRange textRange, string text) {
			this.ReplaceText(textRange.FirstOffset, textRange.AbsoluteLength, text);
		}

		/// <inheritdoc/>
		public void ReplaceText(int offset, int length, string text) {
			if (isApplied)
				throw new InvalidOperationException();
			if (this.Options.OffsetDelta == TextChangeOffsetDelta.SequentialOnly)
				offset += lengthDelta;
			if ((offset < 0) || (length < 0) || (offset + length > snapshot.Length + lengthDelta))
				throw new ArgumentOutOfRangeException("offset");
			this.AddResolvedOperation(offset, length, TextSnapshot.NormalizeLineTerminators(text));
		}

		/// <inheritdoc/>
		public bool Apply() {
			if (isApplied)
				return false;
			return this.Apply(true);
		}

		/// <summary>Adds an operation whose offsets are already resolved (by ReplaceText, or by undo and redo).</summary>
		internal void AddResolvedOperation(int offset, int length, string text) {
			TextChangeOperation operation = new TextChangeOperation(offset, length, text);
			if ((offset == 0) && (length > 0) && (length == snapshot.Length + lengthDelta))
				lastTextReplacementOperationIndex = operations.Count;
			operations.Add(operation);
			lengthDelta += operation.LengthDelta;
		}

		/// <summary>Applies the change without recording it in the undo history.</summary>
		internal bool ApplyWithoutUndo() {
			return this.Apply(false);
		}

		private bool Apply(bool recordUndo) {
			isApplied = snapshot.TextDocument.ApplyTextChange(this, recordUndo);
			if (isApplied) {
				appliedSnapshot = new WeakReference<TextSnapshot>(snapshot);
				snapshot = null;
			}
			return isApplied;
		}
	}
}
