using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// The base of the edit actions.
	/// </summary>
	public abstract class EditActionBase : IEditAction {
		public virtual bool CanRecordInMacro {
			get { return true; }
		}

		public virtual bool CanExecute(IEditorView view) {
			return (view != null);
		}

		public abstract void Execute(IEditorView view);

		public virtual void ReadFromXml(System.Xml.XmlReader reader) {
		}

		public virtual void WriteToXml(System.Xml.XmlWriter writer) {
		}
	}

	/// <summary>
	/// Holds a set of enumeration flags.
	/// </summary>
	internal class FlagManager {
		private long flags;

		public bool IsSet(Enum flag) {
			long value = Convert.ToInt64(flag);
			return ((this.flags & value) == value);
		}

		public void Set(Enum flag, bool isSet) {
			long value = Convert.ToInt64(flag);
			if (isSet)
				this.flags |= value;
			else
				this.flags &= ~value;
		}
	}

	/// <summary>
	/// Creates a view line for a layout.
	/// </summary>
	internal delegate T CreateViewLine<T>(TextViewLineLayout layout);

	/// <summary>
	/// Read-only line collection over an observable list of lines.
	/// </summary>
	internal class ViewLineCollection<T> : IEnumerable<T> where T : class, ITextViewLine {
		private ObservableCollection<T> lines;

		public ViewLineCollection(ObservableCollection<T> lines) {
			this.lines = lines;
		}

		public T this[int index] {
			get { return this.lines[index]; }
		}

		public int Count {
			get { return this.lines.Count; }
		}

		public int FullyVisibleCount {
			get {
				int count = 0;
				foreach (T line in this.lines) {
					if (line.Visibility == TextViewLineVisibility.FullyVisible)
						count++;
				}
				return Math.Max(1, count);
			}
		}

		public double GetMaximumWidth() {
			double width = 0;
			foreach (T line in this.lines)
				width = Math.Max(width, line.Bounds.Width);
			return width;
		}

		public IEnumerator<T> GetEnumerator() {
			return this.lines.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		/// <summary>
		/// Returns the lines as a text view line collection.
		/// </summary>
		public ITextViewLineCollection ToTextViewLineCollection() {
			return new TextViewLineCollectionAdapter(this);
		}

		private class TextViewLineCollectionAdapter : ITextViewLineCollection {
			private ViewLineCollection<T> owner;

			public TextViewLineCollectionAdapter(ViewLineCollection<T> owner) {
				this.owner = owner;
			}

			public ITextViewLine this[int index] { get { return this.owner[index]; } }
			public int Count { get { return this.owner.Count; } }
			public int FullyVisibleCount { get { return this.owner.FullyVisibleCount; } }
			public double GetMaximumWidth() { return this.owner.GetMaximumWidth(); }

			public IEnumerator<ITextViewLine> GetEnumerator() {
				foreach (T line in this.owner)
					yield return line;
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return this.GetEnumerator();
			}
		}
	}

	/// <summary>
	/// The visible lines of an editor view.
	/// </summary>
	internal class EditorViewLineCollection : ViewLineCollection<IEditorViewLine>, IEditorViewLineCollection {
		public EditorViewLineCollection(ObservableCollection<IEditorViewLine> lines) : base(lines) {
		}
	}

	/// <summary>
	/// The visible lines of a printer view.
	/// </summary>
	internal class PrinterViewLineCollection : ViewLineCollection<IPrinterViewLine>, IPrinterViewLineCollection {
		public PrinterViewLineCollection(ObservableCollection<IPrinterViewLine> lines) : base(lines) {
		}
	}

	/// <summary>
	/// The state of a mouse selection.
	/// </summary>
	internal class MouseSelectionData {
		public int AnchorWordOffset { get; set; }
		public bool AnchorInTextArea { get; set; }
		public TextPosition AnchorViewLineStartPosition { get; set; }
	}

	/// <summary>
	/// Cached transforms between a view and its text area.
	/// </summary>
	internal class TransformCachedData {
	}

	/// <summary>
	/// How text on the clipboard was selected when it was copied.
	/// </summary>
	[Serializable]
	internal class ClipboardSelectionInfo {
		private bool isFullLine;
		private bool isBlock;

		public ClipboardSelectionInfo(bool isFullLine, bool isBlock) {
			this.isFullLine = isFullLine;
			this.isBlock = isBlock;
		}

		public bool IsBlock() {
			return this.isBlock;
		}

		public bool IsFullLine() {
			return this.isFullLine;
		}
	}

	/// <summary>
	/// Marks clipboard text copied from an empty selection (a whole line) or from a block.
	/// </summary>
	[Serializable]
	internal class CutZeroLengthLineInfo : ClipboardSelectionInfo {
		public CutZeroLengthLineInfo(bool isFullLine, bool isBlock) : base(isFullLine, isBlock) {
		}
	}

	/// <summary>
	/// Offset helpers of the edit actions.
	/// </summary>
	internal static class Helper {
		private static bool IsSpace(ITextSnapshot snapshot, int offset) {
			return (offset >= 0) && (offset < snapshot.Length) && (snapshot[offset] == ' ');
		}

		/// <summary>
		/// Returns the offset of the tab stop before (or after) the spaces at the offset.
		/// </summary>
		public static int GetTabStopOffset(IEditorView view, TextSnapshotOffset snapshotOffset, bool backward) {
			ITextSnapshot snapshot = snapshotOffset.Snapshot;
			int offset = snapshotOffset.Offset;
			if (!IsSpace(snapshot, offset))
				return offset;
			int tabSize = Math.Max(1, view.SyntaxEditor.Document.TabSize);
			ITextSnapshotLine line = snapshot.Lines[snapshot.Lines.IndexOf(offset)];
			int column = offset - line.StartOffset;
			if (backward) {
				int stop = (column / tabSize) * tabSize;
				while ((column > stop) && IsSpace(snapshot, offset - 1)) {
					offset--;
					column--;
				}
			}
			else {
				int stop = (column / tabSize + 1) * tabSize;
				while ((column < stop) && IsSpace(snapshot, offset)) {
					offset++;
					column++;
				}
			}
			return offset;
		}

		/// <summary>
		/// Returns the offset after the spaces that lead to the next tab stop.
		/// </summary>
		public static int GetDistanceToVirtualSpaceEnd(IEditorView view, TextSnapshotOffset snapshotOffset, bool backward) {
			return GetTabStopOffset(view, snapshotOffset, backward);
		}

		/// <summary>
		/// Returns the offset to delete to when deleting up to a word start, not crossing a line end
		/// when <paramref name="stopAtLineEnd"/> is set.
		/// </summary>
		public static int FindVirtualCharacterEndOffset(IEditorView view, TextSnapshotOffset snapshotOffset, bool stopAtLineEnd) {
			ITextSnapshot snapshot = snapshotOffset.Snapshot;
			int offset = Math.Max(0, Math.Min(snapshot.Length, snapshotOffset.Offset));
			if (stopAtLineEnd) {
				int caretOffset = view.Selection.EndOffset;
				ITextSnapshotLine caretLine = snapshot.Lines[snapshot.Lines.IndexOf(Math.Min(snapshot.Length, caretOffset))];
				if (offset > caretLine.EndOffset)
					offset = Math.Max(caretOffset, caretLine.EndOffset);
			}
			return offset;
		}

		/// <summary>
		/// Returns the offset to extend a selection to for a word move, stopping at line ends.
		/// </summary>
		public static int GetWordSelectionOffset(IEditorView view, TextSnapshotOffset snapshotOffset, bool backward) {
			ITextSnapshot snapshot = snapshotOffset.Snapshot;
			int offset = Math.Max(0, Math.Min(snapshot.Length, snapshotOffset.Offset));
			int current = Math.Max(0, Math.Min(snapshot.Length, view.Selection.EndOffset));
			ITextSnapshotLine line = snapshot.Lines[snapshot.Lines.IndexOf(current)];
			if (!backward && (current < line.EndOffset) && (offset > line.EndOffset))
				return line.EndOffset;
			if (backward && (current > line.StartOffset) && (offset < line.StartOffset))
				return line.StartOffset;
			return AlignOffsetToSwapSurrogates(view, new TextSnapshotOffset(snapshot, offset), backward);
		}

		/// <summary>
		/// Moves an offset that falls inside a surrogate pair to the pair's edge.
		/// </summary>
		public static int AlignOffsetToSwapSurrogates(IEditorView view, TextSnapshotOffset snapshotOffset, bool backward) {
			ITextSnapshot snapshot = snapshotOffset.Snapshot;
			int offset = Math.Max(0, Math.Min(snapshot.Length, snapshotOffset.Offset));
			if ((offset > 0) && (offset < snapshot.Length) && char.IsHighSurrogate(snapshot[offset - 1]) && char.IsLowSurrogate(snapshot[offset]))
				return (backward ? offset - 1 : offset + 1);
			return offset;
		}
	}

	/// <summary>
	/// The caret of an editor view: the editor's caret model, blinking through a timer.
	/// </summary>
	internal class EditorViewCaret : Caret {
		private EditorView view;
		private UniversalTimer timer;

		internal EditorViewCaret(EditorView view) : base(view.SyntaxEditor) {
			this.view = view;
			this.timer = new UniversalTimer(this.BlinkingTimer_Tick, this.BlinkInterval);
			this.Changed += (sender, e) => this.view.InvalidateCaret();
		}

		internal void Show() {
			this.IsVisible = true;
			if (this.BlinkInterval > 0)
				this.timer.StartOnce(0, this.BlinkInterval);
		}

		internal void Hide() {
			this.timer.Stop();
			this.IsVisible = false;
		}
	}
}
