/*
 * Sets up the editor view and turns a mouse press into a selection. The static constructor
 * registers the routed events, the read-only dependency properties, metadata overrides and class
 * handlers once for the type. The instance constructor subscribes to layout, tag and
 * collapsed-region events, creates the managers and line collections, then syncs to the document
 * and retokenizes. StartMouseSelection maps the pressed point to a text position and selects by
 * character, word, block or whole line depending on click count, modifier keys and whether the
 * point is over the text area. It records anchor data in mouseSelectionData, which the
 * Shift-extend branches read back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Compatibility;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	#region EditorView

	public partial class EditorView : TextView, IEditorView, ITextPositionFinder, ITextViewLineFormattingOptions, IEditorViewIntelliPrompt, IEditorViewScroller, IEditorViewSearcher, IEditorViewTextChangeActions {

		#region Constructor

		/// <summary>
		/// Called when the EditorView class is initialized.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorView() {
			// Register events
			MouseHoverEvent = EventManager.RegisterRoutedEvent("MouseHover", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(EditorView));
			// Bubbling means handlers on ancestor elements also receive the event after the view's
			// own handlers, unless a handler marks it handled.
			SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(EventHandler<EditorViewSelectionEventArgs>), typeof(EditorView));

			// Register dependency properties
			canSplitHorizontallyPropertyKey = DependencyPropertyEx.RegisterReadOnly("CanSplitHorizontally", typeof(bool), typeof(EditorView), new FrameworkPropertyMetadata(false));
			canSplitVerticallyPropertyKey = DependencyPropertyEx.RegisterReadOnly("CanSplitVertically", typeof(bool), typeof(EditorView), new FrameworkPropertyMetadata(false));
			isActivePropertyKey = DependencyPropertyEx.RegisterReadOnly("IsActive", typeof(bool), typeof(EditorView), new FrameworkPropertyMetadata(false));
			// The public read-only property fields are taken from the keys, so the keys must be
			// registered first; only code holding a key can set the matching property.
			CanSplitHorizontallyProperty = canSplitHorizontallyPropertyKey.DependencyProperty;
			CanSplitVerticallyProperty = canSplitVerticallyPropertyKey.DependencyProperty;
			IsActiveProperty = isActivePropertyKey.DependencyProperty;
			// Makes WPF look up the default style keyed by the EditorView type instead of the base
			// type's style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorView), new FrameworkPropertyMetadata(typeof(EditorView)));

			// IsTabStop and Focusable are forced on so the view takes part in Tab navigation and
			// so the Focus call in StartMouseSelection can succeed.
			Control.IsTabStopProperty.OverrideMetadata(typeof(EditorView), new FrameworkPropertyMetadata(true));
			FrameworkElement.FocusableProperty.OverrideMetadata(typeof(EditorView), new FrameworkPropertyMetadata(true));
			FrameworkElement.SnapsToDevicePixelsProperty.OverrideMetadata(typeof(EditorView), new FrameworkPropertyMetadata(true));

			// Register class handlers
			EventManager.RegisterClassHandler(typeof(EditorView), EditorView.SelectionChangedEvent, new EventHandler<EditorViewSelectionEventArgs>(OnSelectionChangedEvent));
			EventManager.RegisterClassHandler(typeof(EditorView), EditorView.MouseHoverEvent, new MouseEventHandler(OnMouseHoverEvent));
			EventManager.RegisterClassHandler(typeof(EditorView), FrameworkElement.RequestBringIntoViewEvent, new RequestBringIntoViewEventHandler(OnRequestBringIntoView));
		}

		/// <summary>
		/// Initializes a new instance of the <b>EditorView</b> class.
		/// </summary>
		/// <param name="syntaxEditor">The owner editor.</param>
		/// <param name="viewPlacement">The view's placement in the container.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		internal EditorView(SyntaxEditor syntaxEditor, EditorViewPlacement viewPlacement) : base(syntaxEditor, syntaxEditor.Document.CurrentSnapshot) {

			this.placement = viewPlacement;

			// Subscribed before OnDocumentChanged and RetokenizeFromStart run at the end, so
			// layout requests those calls may raise reach the view.
			ViewLineLayoutManager.LayoutRequested += new EventHandler(OnViewLineLayoutManagerLayoutRequested);
			ViewLineLayoutManager.LayoutRequired += new EventHandler(OnViewLineLayoutManagerLayoutRequired);

			// Create tag aggregators
			this.classificationTagAggregator = this.CreateTagAggregator<IClassificationTag>();
			// Two separate aggregators are kept, one for classification tags and one for
			// intra-text spacer tags, each with its own TagsChanged handler.
			this.classificationTagAggregator.TagsChanged += new EventHandler<TagsChangedEventArgs>(OnClassificationTagAggregatorTagsChanged);
			this.spacerTagAggregator = this.CreateTagAggregator<IIntraTextSpacerTag>();
			this.spacerTagAggregator.TagsChanged += new EventHandler<TagsChangedEventArgs>(OnIntraTextSpacerTagAggregatorTagsChanged);

			// Create other managers
			this.collapsedRegionManager = new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.CollapsedRegionManager(this);
			// Region changes are reported with a snapshot range, letting the handler work on the
			// affected span.
			this.collapsedRegionManager.RegionsChanged += new EventHandler<TextSnapshotRangeEventArgs>(OnCollapsedRegionManagerRegionsChanged);
			this.scrollBarManager = new EditorViewScrollBarManager(this);

			// Create the lines
			this.viewLines = new System.Collections.ObjectModel.ObservableCollection<IEditorViewLine>();
			// viewLines is the mutable list; viewLineCollection is built over it and is the
			// wrapper handed out as the view's line collection.
			this.viewLineCollection = new EditorViewLineCollection(this.viewLines);

			// Called last, once the aggregators, managers and line collections exist, since the
			// document sync and full retokenize come after everything they might touch is set up.
			this.OnDocumentChanged();
			this.RetokenizeFromStart();

			// Attach IME composition helper
			ImeCompositionHelper.Attach(this);
		}

		#endregion  // Constructor

		#region Events

		/// <summary>
		/// Occurs after a mouse hover occurs.
		/// </summary>
		[Description("Occurs after a mouse hover occurs.")]
		public event MouseEventHandler MouseHover {
			// The accessors store handlers through AddHandler and RemoveHandler on the routed
			// event, so the event must be raised with RaiseEvent rather than a delegate call.
			add {
				this.AddHandler(MouseHoverEvent, value);
			}
			remove {
				this.RemoveHandler(MouseHoverEvent, value);
			}
		}

		/// <summary>
		/// Occurs after the selection is changed.
		/// </summary>
		[Description("Occurs after the selection is changed.")]
		public event EventHandler<EditorViewSelectionEventArgs> SelectionChanged {
			add {
				this.AddHandler(SelectionChangedEvent, value);
			}
			remove {
				this.RemoveHandler(SelectionChangedEvent, value);
			}
		}

		#endregion  // Events

		#region Methods

		#region StartMouseSelection

		/// <summary>
		/// Starts tracking a mouse selection.
		/// </summary>
		/// <param name="e">The mouse button event arguments.</param>
		/// <exception cref="ArgumentNullException"><i>e</i> is a null reference (Nothing in Visual Basic).</exception>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public void StartMouseSelection(MouseButtonEventArgs e) {
			// The null check comes first, because every later step reads the event arguments.
			if (e == null) throw new ArgumentNullException("e");

			// Ignore while a macro is recording
			if (this.SyntaxEditor.MacroRecording.State == MacroRecordingState.Recording) return;

			// Focus the view on a left button press
			if ((e.LeftButton == MouseButtonState.Pressed) && (!FocusHelper.IsFocusWithin(this))) {
				// The flag is set only around the Focus call, so focus handlers running inside it
				// can tell the focus came from a mouse press; it is cleared right after.
				this.flagManager.Set(Flags.IsFocusingFromMouse, true);
				this.Focus();
				this.flagManager.Set(Flags.IsFocusingFromMouse, false);
			}

			// Modifiers are read from the keyboard state at call time, not from the mouse event.
			bool isControlKeyDown = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);
			bool isAltKeyDown = ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt);
			bool isShiftKeyDown = ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift);

			// An even count is treated as a double click; for example, counts 2 and 4 select a
			// word, while 3 falls through to the modifier checks.
			int clickCount = e.ClickCount;

			// The point is taken relative to the layer stack and resolved with best fit; an empty
			// result ends the method before any scrolling or selection change.
			TextPosition textPosition = LocationToPosition(e.GetPosition(this.layerStack), LocationToPositionAlgorithm.BestFit);
			if (textPosition == TextPosition.Empty) return;

			// Scroll the character into view
			TextBounds characterBounds = this.GetCharacterBounds(textPosition);
			// The character is only scrolled into view when its vertical bounds are valid; the
			// rectangle is first converted from text-area coordinates.
			if (characterBounds.IsYValid) {
				Rect characterRect = this.TransformFromTextArea(characterBounds.Rect);
				this.BringIntoView(characterRect);
			}

			// Only a left-button press changes the selection here; any left press that reaches
			// this point is marked handled, even when a branch does nothing because its selection
			// mode is not allowed.
			if ((e.ChangedButton == MouseButton.Left) && (e.ButtonState == MouseButtonState.Pressed)) {
				if (this.IsMouseOverTextArea(e)) {
					this.mouseSelectionData.AnchorWordOffset = this.PositionToOffset(textPosition);
					this.mouseSelectionData.AnchorInTextArea = true;

					// Branch order matters: a double click wins over any modifier, Ctrl+Alt+Shift
					// is tested before Alt+Shift and Alt, and Ctrl+Shift before Ctrl. For example,
					// Alt+Shift with Ctrl also held extends by words, not characters.
					if (clickCount % 2 == 0) {
						// Track double click
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
							// When continuous-stream mode is not allowed, the fallback below just
							// places the caret and leaves the selection state unchanged.
							this.selection.SelectRange(this.CurrentSnapshot.GetWordTextRange(this.mouseSelectionData.AnchorWordOffset), SelectionModes.ContinuousStream);
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingContinuousStreamWords);
						}
						else
							this.selection.SelectRange(new TextPositionRange(textPosition, textPosition), SelectionModes.ContinuousStream);

					} else if (isControlKeyDown && isAltKeyDown && isShiftKeyDown) {
						// Extend a block selection by words
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.Block)) {
							// The word at the current selection start is compared with the word at
							// the stored anchor offset from an earlier press.
							TextRange currentWordTextRange = this.CurrentSnapshot.GetWordTextRange(this.selection.StartOffset);
							TextRange anchorWordTextRange = this.CurrentSnapshot.GetWordTextRange(this.mouseSelectionData.AnchorWordOffset);

							// The anchor word is before the current word
							if (currentWordTextRange.StartOffset > anchorWordTextRange.StartOffset) {
								this.selection.SelectRange(new TextRange(currentWordTextRange.EndOffset, anchorWordTextRange.StartOffset), SelectionModes.Block);
							} else {
								this.selection.SelectRange(new TextRange(currentWordTextRange.StartOffset, anchorWordTextRange.EndOffset), SelectionModes.Block);
							}
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingBlockWords);
						}

					} else if (isAltKeyDown && isShiftKeyDown) {
						// Extend a block selection by characters
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.Block)) {
							// Keeps the existing selection start and moves the other corner of the
							// block to the clicked position.
							this.selection.SelectRange(this.selection.StartPosition, textPosition, SelectionModes.Block);
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingBlockCharacters);
						}

					} else if (isAltKeyDown) {
						// Start a block selection
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.Block)) {
							// Alt alone starts an empty block selection at the click, which the
							// state set below lets later mouse moves grow.
							this.selection.SelectRange(textPosition, textPosition, SelectionModes.Block);
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingBlockCharacters);
						}

					} else if (isControlKeyDown && isShiftKeyDown) {
						// Extend a continuous stream selection by words
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
							TextRange currentWordTextRange = this.CurrentSnapshot.GetWordTextRange(this.selection.StartOffset);
							TextRange anchorWordTextRange = this.CurrentSnapshot.GetWordTextRange(this.mouseSelectionData.AnchorWordOffset);

							// The anchor word is before the current word
							if (currentWordTextRange.StartOffset > anchorWordTextRange.StartOffset) {
								this.selection.SelectRange(new TextRange(currentWordTextRange.EndOffset, anchorWordTextRange.StartOffset), SelectionModes.ContinuousStream);
							} else {
								this.selection.SelectRange(new TextRange(currentWordTextRange.StartOffset, anchorWordTextRange.EndOffset), SelectionModes.ContinuousStream);
							}
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingContinuousStreamWords);
						}

					} else if (isControlKeyDown) {
						// Select the word
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
							this.selection.SelectRange(this.CurrentSnapshot.GetWordTextRange(this.mouseSelectionData.AnchorWordOffset), SelectionModes.ContinuousStream);
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingContinuousStreamWords);
						}

					} else if (isShiftKeyDown) {
						// Extend a continuous stream selection by characters
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
							this.selection.SelectRange(new TextPositionRange(this.selection.StartPosition, textPosition), SelectionModes.ContinuousStream);
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingContinuousStreamCharacters);
						}

					} else {
						// Handle a simple mouse down
						this.selection.SelectRange(new TextPositionRange(textPosition, textPosition), SelectionModes.ContinuousStream);
						if (this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
							this.UpdateSelectionState(SelectionState.SelectingContinuousStreamCharacters);
						}
					}

				} else {
					// The mouse is outside of the text area, so select by lines
					this.mouseSelectionData.AnchorInTextArea = false;
					IEditorViewLine viewLine = this.GetViewLine(textPosition);

					// Without continuous-stream mode, the press only puts the caret at the start
					// of the clicked line.
					if (!this.SyntaxEditor.IsSelectionModeAllowed(SelectionModes.ContinuousStream)) {
						this.selection.SelectRange(new TextPositionRange(viewLine.StartPosition, viewLine.StartPosition), SelectionModes.ContinuousStream);
					} else if (isShiftKeyDown) {
						// Ensure the anchor view line is within the selection
						TextPositionRange selectionRange = this.selection.PositionRange.NormalizedTextPositionRange;
						if (!selectionRange.IntersectsWith(this.mouseSelectionData.AnchorViewLineStartPosition))
							this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(this.selection.EndPosition).StartPosition;

						// If the mouse position occurs at or after the anchor view line start position,
						// extend the selection to the start of the line after the one the mouse is over
						if (textPosition >= this.mouseSelectionData.AnchorViewLineStartPosition) {
							if (viewLine.IsLastLine) {
								this.selection.SelectRange(new TextPositionRange(this.mouseSelectionData.AnchorViewLineStartPosition, viewLine.EndPosition), SelectionModes.ContinuousStream);
							} else {
								this.selection.SelectRange(new TextPositionRange(this.mouseSelectionData.AnchorViewLineStartPosition, viewLine.NextLine.StartPosition), SelectionModes.ContinuousStream);
							}

						// If the mouse position occurs before the anchor view line start position,
						// extend the selection from the anchor line to the start of the line the mouse is over
						} else {
							IEditorViewLine anchorViewLine = this.GetViewLine(this.mouseSelectionData.AnchorViewLineStartPosition);
							if (anchorViewLine.IsLastLine) {
								this.selection.SelectRange(new TextPositionRange(this.mouseSelectionData.AnchorViewLineStartPosition, viewLine.StartPosition), SelectionModes.ContinuousStream);
							} else {
								this.selection.SelectRange(new TextPositionRange(anchorViewLine.NextLine.StartPosition, viewLine.StartPosition), SelectionModes.ContinuousStream);
							}
						}
						this.UpdateSelectionState(SelectionState.SelectingContinuousStreamCharacters);

					} else {
						// Select the line the mouse is over
						this.mouseSelectionData.AnchorViewLineStartPosition = this.GetViewLine(textPosition).StartPosition;
						if (viewLine.IsLastLine) {
							this.selection.SelectRange(new TextPositionRange(viewLine.StartPosition, viewLine.EndPosition), SelectionModes.ContinuousStream);
						} else {
							this.selection.SelectRange(new TextPositionRange(viewLine.StartPosition, viewLine.NextLine.StartPosition), SelectionModes.ContinuousStream);
						}
						this.UpdateSelectionState(SelectionState.SelectingContinuousStreamCharacters);
					}
				}

				// Marked handled for every left press, so ancestors do not also act on it.
				e.Handled = true;

			} else if ((e.ChangedButton == MouseButton.Right) && (e.ButtonState == MouseButtonState.Pressed)) {
				// Move the caret on right click, if allowed
				if ((this.SyntaxEditor.CanMoveCaretOnMouseRightClick) && (this.IsMouseOverTextArea(e))) {
					// A right click inside the current selection keeps the selection; only a click
					// outside it collapses the selection to the clicked position. The right-click
					// event is not marked handled.
					if (!this.selection.Contains(textPosition))
						this.selection.StartPosition = textPosition;
				}
			}
		}

		#endregion

		#endregion  // Methods
	}

	#endregion
}
