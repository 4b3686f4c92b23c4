using System;
using System.Collections.Generic;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// The editor's default key table: a key sink that runs the edit action bound to a key through the view.
	/// </summary>
	internal class EditorKeyBindings : IEditorViewKeyInputEventSink {
		/// <summary>
		/// Keyed by key plus the exact modifier set. A press matches only when the held modifiers
		/// equal a stored set, so Ctrl+Shift+Left never falls back to Ctrl+Left. Each factory
		/// builds a new action for every press.
		/// </summary>
		private Dictionary<KeyValuePair<Key, ModifierKeys>, Func<IEditAction>> bindings = new Dictionary<KeyValuePair<Key, ModifierKeys>, Func<IEditAction>>();

		public EditorKeyBindings() {
			const ModifierKeys None = ModifierKeys.None, Shift = ModifierKeys.Shift, Ctrl = ModifierKeys.Control, Alt = ModifierKeys.Alt;

			// Caret moves and selection
			this.Add(Key.Left, None, () => new MoveLeftAction());
			this.Add(Key.Right, None, () => new MoveRightAction());
			this.Add(Key.Up, None, () => new MoveUpAction());
			this.Add(Key.Down, None, () => new MoveDownAction());
			this.Add(Key.Home, None, () => new MoveToLineStartAfterIndentationAction());
			this.Add(Key.End, None, () => new MoveToLineEndAction());
			this.Add(Key.PageUp, None, () => new MovePageUpAction());
			this.Add(Key.PageDown, None, () => new MovePageDownAction());
			this.Add(Key.Left, Ctrl, () => new MoveToPreviousWordAction());
			this.Add(Key.Right, Ctrl, () => new MoveToNextWordAction());
			this.Add(Key.Home, Ctrl, () => new MoveToDocumentStartAction());
			this.Add(Key.End, Ctrl, () => new MoveToDocumentEndAction());
			this.Add(Key.PageUp, Ctrl, () => new MoveToVisibleTopAction());
			this.Add(Key.PageDown, Ctrl, () => new MoveToVisibleBottomAction());
			this.Add(Key.OemCloseBrackets, Ctrl, () => new MoveToMatchingBracketAction());
			this.Add(Key.Left, Shift, () => new SelectLeftAction());
			this.Add(Key.Right, Shift, () => new SelectRightAction());
			this.Add(Key.Up, Shift, () => new SelectUpAction());
			this.Add(Key.Down, Shift, () => new SelectDownAction());
			this.Add(Key.Home, Shift, () => new SelectToLineStartAfterIndentationAction());
			this.Add(Key.End, Shift, () => new SelectToLineEndAction());
			this.Add(Key.PageUp, Shift, () => new SelectPageUpAction());
			this.Add(Key.PageDown, Shift, () => new SelectPageDownAction());
			this.Add(Key.Left, Ctrl | Shift, () => new SelectToPreviousWordAction());
			this.Add(Key.Right, Ctrl | Shift, () => new SelectToNextWordAction());
			this.Add(Key.Home, Ctrl | Shift, () => new SelectToDocumentStartAction());
			this.Add(Key.End, Ctrl | Shift, () => new SelectToDocumentEndAction());
			this.Add(Key.OemCloseBrackets, Ctrl | Shift, () => new SelectToMatchingBracketAction());
			this.Add(Key.Left, Alt | Shift, () => new SelectBlockLeftAction());
			this.Add(Key.Right, Alt | Shift, () => new SelectBlockRightAction());
			this.Add(Key.Up, Alt | Shift, () => new SelectBlockUpAction());
			this.Add(Key.Down, Alt | Shift, () => new SelectBlockDownAction());
			this.Add(Key.A, Ctrl, () => new SelectAllAction());
			this.Add(Key.W, Ctrl, () => new SelectWordAction());
			this.Add(Key.Escape, None, () => new CollapseSelectionAction());
			this.Add(Key.OemPlus, Alt | Shift, () => new CodeBlockSelectionExtendAction());
			this.Add(Key.OemMinus, Alt | Shift, () => new CodeBlockSelectionContractAction());

			// Scrolling
			this.Add(Key.Up, Ctrl, () => new ScrollUpAction());
			// Ctrl+Up and Ctrl+Down scroll the view and are distinct from the plain Up and Down
			// caret moves.
			this.Add(Key.Down, Ctrl, () => new ScrollDownAction());

			// Deletion and insertion
			this.Add(Key.Back, None, () => new BackspaceAction());
			// Shift+Back and, below, Shift+Enter need their own entries. Without them, holding
			// Shift while typing would find no binding, because the lookup requires an exact
			// modifier match.
			this.Add(Key.Back, Shift, () => new BackspaceAction());
			this.Add(Key.Back, Ctrl, () => new BackspaceToPreviousWordAction());
			this.Add(Key.Delete, None, () => new DeleteAction());
			this.Add(Key.Delete, Ctrl, () => new DeleteToNextWordAction());
			this.Add(Key.Delete, Ctrl | Shift, () => new DeleteLineAction());
			this.Add(Key.Enter, None, () => new InsertLineBreakAction());
			this.Add(Key.Enter, Shift, () => new InsertLineBreakAction());
			this.Add(Key.Enter, Ctrl, () => new OpenLineAboveAction());
			this.Add(Key.Enter, Ctrl | Shift, () => new OpenLineBelowAction());
			this.Add(Key.Tab, None, () => new InsertTabStopOrIndentAction());
			this.Add(Key.Insert, None, () => new ToggleOverwriteModeAction());
			this.Add(Key.D, Ctrl, () => new DuplicateLineAction());

			// Transforms
			this.Add(Key.U, Ctrl, () => new MakeLowercaseAction());
			this.Add(Key.U, Ctrl | Shift, () => new MakeUppercaseAction());
			this.Add(Key.T, Ctrl, () => new TransposeCharactersAction());
			this.Add(Key.T, Ctrl | Shift, () => new TransposeWordsAction());
			this.Add(Key.T, Alt | Shift, () => new TransposeLinesAction());

			// Clipboard
			this.Add(Key.C, Ctrl, () => new CopyToClipboardAction());
			this.Add(Key.Insert, Ctrl, () => new CopyToClipboardAction());
			this.Add(Key.L, Ctrl, () => new CutLineToClipboardAction());
			this.Add(Key.V, Ctrl, () => new PasteFromClipboardAction());
			this.Add(Key.Insert, Shift, () => new PasteFromClipboardAction());

			// Undo and redo
			this.Add(Key.Z, Ctrl, () => new UndoAction());
			// Alt+Back only matches because NotifyKeyDown maps Key.System to SystemKey.
			this.Add(Key.Back, Alt, () => new UndoAction());
			this.Add(Key.Y, Ctrl, () => new RedoAction());
			this.Add(Key.Z, Ctrl | Shift, () => new RedoAction());

			// Macros
			this.Add(Key.R, Ctrl | Shift, () => new ToggleMacroRecordingAction());
			this.Add(Key.P, Ctrl | Shift, () => new RunMacroAction());

			// Outlining
			this.Add(Key.M, Ctrl | Alt, () => new ToggleOutliningExpansionAction());
			this.Add(Key.L, Ctrl | Alt, () => new ToggleAllOutliningExpansionAction());

			// Searching and IntelliPrompt
			this.Add(Key.I, Ctrl, () => new IncrementalSearchAction());
			this.Add(Key.I, Ctrl | Shift, () => new ReverseIncrementalSearchAction());
			this.Add(Key.Space, Ctrl, () => new RequestIntelliPromptCompletionSessionAction());
			this.Add(Key.Space, Ctrl | Shift, () => new RequestIntelliPromptParameterInfoSessionAction());
		}

		/// <summary>
		/// The indexer overwrites, so a second Add for the same key and modifier pair replaces the
		/// first binding instead of throwing.
		/// </summary>
		private void Add(Key key, ModifierKeys modifiers, Func<IEditAction> createAction) {
			this.bindings[new KeyValuePair<Key, ModifierKeys>(key, modifiers)] = createAction;
		}

		public void NotifyKeyDown(IEditorView view, KeyEventArgs e) {
			// While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
			// Without this mapping, none of the Alt bindings could ever match.
			Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
			Func<IEditAction> createAction;
			// Modifiers are read from Keyboard at handling time. Unbound combinations return
			// without setting Handled, so the key still reaches later handlers and text input.
			if (!this.bindings.TryGetValue(new KeyValuePair<Key, ModifierKeys>(key, Keyboard.Modifiers), out createAction))
				return;
			view.ExecuteEditAction(createAction());
			// Handled is set only after the action has run, so it stays false if ExecuteEditAction
			// throws.
			e.Handled = true;
		}

		public void NotifyKeyUp(IEditorView view, KeyEventArgs e) {
		}
	}
}
