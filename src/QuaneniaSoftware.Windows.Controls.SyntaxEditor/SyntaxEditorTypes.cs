using System;
using System.Collections.Generic;
using System.Windows;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Specifies the selection modes.
	/// </summary>
	[Flags]
	public enum SelectionModes {
		None = 0x0,
		ContinuousStream = 0x1,
		Block = 0x2,
		All = ContinuousStream | Block
	}

	/// <summary>
	/// Specifies the state of macro recording.
	/// </summary>
	public enum MacroRecordingState {
		Ready,
		Recording,
		Paused
	}

	/// <summary>
	/// Specifies the placement of a view within a split editor.
	/// </summary>
	public enum EditorViewPlacement {
		Default,
		Left,
		Upper,
		UpperLeft
	}

	/// <summary>
	/// Specifies how a location is converted to a position.
	/// </summary>
	public enum LocationToPositionAlgorithm {
		Absolute,
		BestFit,
		Block
	}

	/// <summary>
	/// Specifies the visibility of a view line.
	/// </summary>
	public enum TextViewLineVisibility {
		FullyVisible,
		PartiallyVisible,
		NoneVisible
	}

	/// <summary>
	/// Specifies how a view line changed in the last layout.
	/// </summary>
	public enum TextViewLineChange {
		None,
		NewOrReformatted,
		Translated,
		Removed
	}

	/// <summary>
	/// Specifies the caret style.
	/// </summary>
	public enum CaretStyle {
		Line,
		Block,
		Underline
	}

	/// <summary>
	/// Specifies a character casing.
	/// </summary>
	public enum CharacterCasing {
		Normal,
		Lower,
		Upper
	}

	/// <summary>
	/// Specifies how lines are wrapped.
	/// </summary>
	public enum WordWrapMode {
		None,
		Word,
		Character
	}

	/// <summary>
	/// Specifies a cut/copy/drag action.
	/// </summary>
	public enum CutCopyDragAction {
		Cut,
		Copy,
		Drag
	}

	/// <summary>
	/// Specifies a paste/drag-drop action.
	/// </summary>
	public enum PasteDragDropAction {
		Paste,
		PasteComplete,
		DragEnter,
		DragOver,
		Drop
	}

	/// <summary>
	/// Routed event arguments for a property change.
	/// </summary>
	public class PropertyChangedRoutedEventArgs<T> : RoutedEventArgs {
		public PropertyChangedRoutedEventArgs(RoutedEvent routedEvent, T oldValue, T newValue) : base(routedEvent) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		public T OldValue { get; private set; }
		public T NewValue { get; private set; }
	}

	/// <summary>
	/// Event arguments for a text change of the editor's document.
	/// </summary>
	public class EditorSnapshotChangedEventArgs : TextSnapshotChangedEventArgs {
		public EditorSnapshotChangedEventArgs(TextSnapshotChangedEventArgs e) : base(e.OldSnapshot, e.NewSnapshot, e.TextChange) {
		}

		/// <summary>
		/// Gets the range of the new snapshot that the change touched.
		/// </summary>
		public TextSnapshotRange ChangedSnapshotRange {
			get {
				int start = int.MaxValue, end = 0;
				if (this.TextChange != null) {
					foreach (ITextChangeOperation operation in this.TextChange.Operations) {
						ITextChangeRangedOperation ranged = operation as ITextChangeRangedOperation;
						if (ranged == null)
							continue;
						start = Math.Min(start, ranged.StartOffset);
						end = Math.Max(end, ranged.DeletionEndOffset + ranged.LengthDelta);
					}
				}
				if (start == int.MaxValue)
					return new TextSnapshotRange(this.NewSnapshot, 0, this.NewSnapshot.Length);
				end = Math.Min(this.NewSnapshot.Length, Math.Max(start, end));
				return new TextSnapshotRange(this.NewSnapshot, Math.Min(start, end), end);
			}
		}
	}

	/// <summary>
	/// Event arguments for a cut, copy or drag.
	/// </summary>
	public class CutCopyDragEventArgs : RoutedEventArgs {
		public CutCopyDragEventArgs(CutCopyDragAction action, IDataStore dataStore) {
			this.Action = action;
			this.DataStore = dataStore;
		}

		public CutCopyDragAction Action { get; private set; }
		public IDataStore DataStore { get; private set; }
	}

	/// <summary>
	/// Event arguments for a paste or drop.
	/// </summary>
	public class PasteDragDropEventArgs : RoutedEventArgs {
		public PasteDragDropEventArgs(PasteDragDropAction action, IDataStore dataStore, string text) {
			this.Action = action;
			this.DataStore = dataStore;
			this.Text = text;
		}

		public PasteDragDropAction Action { get; private set; }
		public IDataStore DataStore { get; private set; }
		public string Text { get; set; }
	}

	/// <summary>
	/// Event arguments for a view's selection change.
	/// </summary>
	public class EditorViewSelectionEventArgs : RoutedEventArgs {
		public EditorViewSelectionEventArgs(IEditorView view) {
			this.View = view;
		}

		public IEditorView View { get; private set; }
		public IEditorViewSelection Selection { get { return this.View.Selection; } }
	}

	/// <summary>
	/// Event arguments for the layout of a view's text area.
	/// </summary>
	public class TextViewTextAreaLayoutEventArgs : EventArgs {
		public TextViewTextAreaLayoutEventArgs(ITextView view, System.Collections.IEnumerable removedLines) {
			this.View = view;
			this.RemovedLines = removedLines;
		}

		public ITextView View { get; private set; }
		public System.Collections.IEnumerable RemovedLines { get; private set; }
	}

	/// <summary>
	/// Records edit actions into a macro and plays it back.
	/// </summary>
	public class MacroRecording {
		private MacroAction current;
		private SyntaxEditor owner;

		internal MacroRecording(SyntaxEditor owner) {
			this.owner = owner;
		}

		public MacroRecordingState State { get; private set; }
		public MacroAction LastMacroAction { get; private set; }

		internal void Add(IEditAction action) {
			if ((this.State == MacroRecordingState.Recording) && (action != null) && (action.CanRecordInMacro))
				this.current.Add(action);
		}

		public void Record() {
			this.current = new MacroAction();
			this.SetState(MacroRecordingState.Recording);
		}

		public void Stop() {
			if (this.State == MacroRecordingState.Ready)
				return;
			this.LastMacroAction = this.current;
			this.current = null;
			this.SetState(MacroRecordingState.Ready);
		}

		public void Cancel() {
			this.current = null;
			this.SetState(MacroRecordingState.Ready);
		}

		public void Pause() {
			if (this.State == MacroRecordingState.Recording)
				this.SetState(MacroRecordingState.Paused);
		}

		public void Resume() {
			if (this.State == MacroRecordingState.Paused)
				this.SetState(MacroRecordingState.Recording);
		}

		private void SetState(MacroRecordingState state) {
			this.State = state;
			this.owner.OnMacroRecordingStateChanged();
		}
	}
}
