using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Text.Undo {

	/// <summary>The undo and redo history of a <see cref="TextDocument"/>, with the change state of each line.</summary>
	public class UndoHistory : IUndoHistory {

		private readonly TextDocument document;
		private readonly Stack<List<TextChange>> undoStack = new Stack<List<TextChange>>();
		private readonly Stack<List<TextChange>> redoStack = new Stack<List<TextChange>>();
		private readonly List<SavePointChangeType> lineChangeTypes = new List<SavePointChangeType>();
		private List<TextChange> openGroup;
		private int groupDepth;

		internal UndoHistory(TextDocument document) {
			this.document = document;
			// One entry per line, all Unmodified. OnLinesReplaced must keep the count equal to the
			// document's line count.
			for (int index = document.CurrentSnapshot.Lines.Count; index > 0; index--)
				lineChangeTypes.Add(SavePointChangeType.Unmodified);
		}

		/// <inheritdoc/>
		public bool CanUndo {
			// Changes in an open group count, because Undo closes the group and pushes it first.
			get { return (undoStack.Count > 0) || ((openGroup != null) && (openGroup.Count > 0)); }
		}

		/// <inheritdoc/>
		public bool CanRedo {
			get { return redoStack.Count > 0; }
		}

		/// <inheritdoc/>
		public bool Undo() {
			// Closing first turns pending grouped changes into an undo unit. It also resets the
			// depth to zero, so later EndGroup calls are ignored.
			this.CloseGroup();
			if (undoStack.Count == 0)
				return false;
			List<TextChange> unit = undoStack.Pop();
			// Changes are undone last to first, and each change's operations in reverse. Each
			// inverse removes the inserted length and puts back the deleted text, so the offsets
			// of earlier operations still hold. Example: inserting "ab" at 5 is undone by deleting
			// 2 characters at 5.
			for (int index = unit.Count - 1; index >= 0; index--) {
				IList<ITextChangeOperation> operations = unit[index].Operations;
				TextChange inverse = (TextChange)document.CurrentSnapshot.CreateTextChange(unit[index].Type, new TextChangeOptions() { Source = this });
				for (int operationIndex = operations.Count - 1; operationIndex >= 0; operationIndex--) {
					ITextChangeRangedOperation operation = (ITextChangeRangedOperation)operations[operationIndex];
					inverse.AddResolvedOperation(operation.StartOffset, operation.InsertedText.Length, operation.DeletedText);
				}
				inverse.ApplyWithoutUndo();
			}
			// The same unit moves between the stacks, so repeated undo and redo never rebuild it.
			redoStack.Push(unit);
			return true;
		}

		/// <inheritdoc/>
		public bool Redo() {
			this.CloseGroup();
			if (redoStack.Count == 0)
				return false;
			List<TextChange> unit = redoStack.Pop();
			// Redo replays changes and operations in their original order, swapping deleted length
			// for inserted text.
			foreach (TextChange change in unit) {
				TextChange redo = (TextChange)document.CurrentSnapshot.CreateTextChange(change.Type, new TextChangeOptions() { Source = this });
				foreach (ITextChangeRangedOperation operation in change.Operations)
					redo.AddResolvedOperation(operation.StartOffset, operation.DeletedText.Length, operation.InsertedText);
				redo.ApplyWithoutUndo();
			}
			undoStack.Push(unit);
			return true;
		}

		/// <inheritdoc/>
		public void BeginGroup() {
			// Only the outermost call opens a list; nested calls just count. Begin, Begin, End
			// leaves the group open at depth 1.
			if (groupDepth++ == 0)
				openGroup = new List<TextChange>();
		}

		/// <inheritdoc/>
		public void EndGroup() {
			// An EndGroup with no matching BeginGroup leaves the depth at zero and does nothing.
			if ((groupDepth > 0) && (--groupDepth == 0))
				this.CloseGroup();
		}

		/// <inheritdoc/>
		public void Clear() {
			// Line change states are kept, so saved and unsaved markers outlive the history.
			undoStack.Clear();
			redoStack.Clear();
			if (openGroup != null)
				openGroup.Clear();
		}

		/// <inheritdoc/>
		public void SetSavePoint() {
			// Only Unsaved lines become Saved; Unmodified lines stay Unmodified.
			for (int index = 0; index < lineChangeTypes.Count; index++) {
				if (lineChangeTypes[index] == SavePointChangeType.Unsaved)
					lineChangeTypes[index] = SavePointChangeType.Saved;
			}
		}

		/// <inheritdoc/>
		public SavePointChangeType GetChangeTypeForLineRange(int startLineIndex, int endLineIndex) {
			SavePointChangeType result = SavePointChangeType.Unmodified;
			int last = Math.Min(Math.Max(startLineIndex, endLineIndex), lineChangeTypes.Count - 1);
			for (int index = Math.Max(0, Math.Min(startLineIndex, endLineIndex)); index <= last; index++) {
				if (lineChangeTypes[index] > result)
					result = lineChangeTypes[index];
			}
			return result;
		}

		/// <summary>Records an applied change as an undo unit, or in the open undo group.</summary>
		internal void Record(TextChange change) {
			// Any new change ends the chance to redo.
			redoStack.Clear();
			if (openGroup != null)
				openGroup.Add(change);
			else
				undoStack.Push(new List<TextChange>() { change });
		}

		/// <summary>Marks lines as changed: <paramref name="oldCount"/> lines from <paramref name="startLineIndex"/> became <paramref name="newCount"/> lines.</summary>
		internal void OnLinesReplaced(int startLineIndex, int oldCount, int newCount) {
			// Every replaced line is marked Unsaved, even if its text came back unchanged. Joining
			// two lines at index 3 calls (3, 2, 1) and leaves one Unsaved entry. A newCount of 0
			// only removes.
			lineChangeTypes.RemoveRange(startLineIndex, oldCount);
			lineChangeTypes.InsertRange(startLineIndex, Enumerable.Repeat(SavePointChangeType.Unsaved, newCount));
		}

		private void CloseGroup() {
			// Resets nesting even when called mid-group. Empty groups are dropped, not pushed.
			groupDepth = 0;
			if (openGroup == null)
				return;
			if (openGroup.Count > 0)
				undoStack.Push(openGroup);
			openGroup = null;
		}
	}
}
