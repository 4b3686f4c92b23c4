using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Undo;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// A view of a text snapshot within a SyntaxEditor.
	/// </summary>
	public interface ITextView {
		SyntaxEditor SyntaxEditor { get; }
		ITextSnapshot CurrentSnapshot { get; }
		ICollapsedRegionManager CollapsedRegionManager { get; }
		ITextViewLineFormattingOptions ViewLineFormattingOptions { get; }
		FrameworkElement VisualElement { get; }
		ITextViewLineCollection VisibleViewLines { get; }
		Rect TextAreaViewportBounds { get; }

		ITagAggregator<T> CreateTagAggregator<T>();
		TextPosition OffsetToPosition(int offset);
		int PositionToOffset(TextPosition position);
		Point TransformFromTextArea(Point location);
		Rect TransformFromTextArea(Rect bounds);
		Point TransformToTextArea(Point location);
		Rect TransformToTextArea(Rect bounds);

		event EventHandler<TextViewTextAreaLayoutEventArgs> TextAreaLayout;
		event EventHandler MarginsDestroyed;
	}

	/// <summary>
	/// An editable view within a SyntaxEditor.
	/// </summary>
	public interface IEditorView : ITextView {
		IEditorViewSelection Selection { get; }
		ITextPositionFinder PositionFinder { get; }
		IEditorViewScroller Scroller { get; }
		IEditorViewSearcher Searcher { get; }
		new IEditorViewLineCollection VisibleViewLines { get; }
		IEditorViewLine CurrentViewLine { get; }
		TextPosition FirstVisiblePosition { get; set; }
		double FirstVisibleX { get; set; }
		string SelectedText { get; }
		bool ScrollToCaretOnSelectionChange { get; set; }
		bool HasFocus { get; }
		bool IsActive { get; }
		EditorViewPlacement Placement { get; }

		void Activate();
		bool Focus();
		void ExecuteEditAction(IEditAction action);
		bool ReplaceSelectedText(ITextChangeType type, string text, IEditorViewTextChangeOptions options);
		bool DeleteSelectedText(ITextChangeType type, IEditorViewTextChangeOptions options);
		int FindNextWordStart();
		int FindPreviousWordStart();
		int GetCharacterColumn(TextPosition position);
		TextRange GetCurrentWordTextRange();
		string GetVirtualCharacterFillString(TextPosition position, bool fill);
		bool IsVirtualCharacter(TextPosition position, bool lineTerminatorsAreVirtual);
		bool IsVirtualLine(int lineIndex);
		bool IsVirtualLine(TextPosition position);
		IEditorViewLine GetViewLine(TextPosition position);
		IEditorViewLine GetViewLine(int offset);
		IEditorViewLine GetViewLine(double verticalLocation, LocationToPositionAlgorithm algorithm);
		IEditorViewLine GetViewLine(IEditorViewLine viewLine, int lineDelta);
		IEditorViewLine GetViewLine(IEditorViewLine viewLine, int lineDelta, bool allowVirtualLines);
		TextPosition LocationToPosition(Point location, LocationToPositionAlgorithm algorithm);
		void StartMouseSelection(MouseButtonEventArgs e);
	}

	/// <summary>
	/// A view of a printed page.
	/// </summary>
	public interface IPrinterView : ITextView {
		new IPrinterViewLineCollection VisibleViewLines { get; }
		int PageCount { get; }
		int PageNumber { get; }
		TextPosition FirstVisiblePosition { get; set; }
	}

	/// <summary>
	/// Saved selection state that can be restored.
	/// </summary>
	public interface IEditorViewSelectionState {
		void Restore();
	}

	/// <summary>
	/// The selection of an editor view.
	/// </summary>
	public interface IEditorViewSelection {
		TextPosition StartPosition { get; set; }
		TextPosition EndPosition { get; set; }
		int StartOffset { get; set; }
		int EndOffset { get; set; }
		TextPosition FirstPosition { get; }
		TextPosition LastPosition { get; }
		int FirstOffset { get; }
		int LastOffset { get; }
		int Length { get; }
		bool IsZeroLength { get; }
		bool IsNormalized { get; }
		bool IsReadOnly { get; }
		SelectionModes Mode { get; }
		TextPositionRange PositionRange { get; }
		TextSnapshotRange SnapshotRange { get; }
		TextRange TextRange { get; }
		double PreferredHorizontalLocation { get; set; }

		void SelectRange(int startOffset, int length);
		void SelectRange(int startOffset, int length, SelectionModes mode);
		void SelectRange(TextRange textRange);
		void SelectRange(TextRange textRange, SelectionModes mode);
		void SelectRange(TextPositionRange positionRange);
		void SelectRange(TextPositionRange positionRange, SelectionModes mode);
		void SelectRange(TextPositionRange positionRange, SelectionModes mode, bool resetPreferredHorizontalLocation);
		void SelectRange(TextPosition startPosition, TextPosition endPosition, SelectionModes mode);
		void CollapseLeft();
		void CollapseRight();
		bool Contains(TextPosition position);
		TextRange[] GetTextRanges();
		Range[] GetCharacterIndexRanges(bool includeVirtualSpace, int minimumLineCount);
		IEditorViewSelectionState CaptureState();
	}

	/// <summary>
	/// A line of a text view.
	/// </summary>
	public interface ITextViewLine {
		double Baseline { get; }
		Rect Bounds { get; }
		int CharacterCount { get; }
		int StartOffset { get; }
		int EndOffset { get; }
		int EndOffsetIncludingLineTerminator { get; }
		TextPosition StartPosition { get; }
		TextPosition EndPosition { get; }
		TextPositionRange PositionRange { get; }
		TextRange TextRange { get; }
		TextSnapshotRange SnapshotRange { get; }
		string Text { get; }
		bool HasHardLineBreak { get; }
		bool IsFirstLine { get; }
		bool IsLastLine { get; }
		int FirstNonWhitespaceCharacterIndex { get; }
		int FirstNonWhitespaceOffset { get; }
		SavePointChangeType SavePointChangeType { get; }
		Size Size { get; }
		TextViewLineVisibility Visibility { get; }
		int WordWrapIndex { get; }

		int CharacterIndexToOffset(int characterIndex);
		TextPosition CharacterIndexToPosition(int characterIndex);
		int OffsetToCharacterIndex(int offset);
		int PositionToCharacterIndex(TextPosition position);
		TextBounds GetCharacterBounds(int offset);
		TextBounds GetCharacterBounds(TextPosition position);
		IList<TextBounds> GetTextBounds(TextRange textRange);
		IList<TextBounds> GetTextBounds(TextPositionRange positionRange);
	}

	/// <summary>
	/// A line of an editor view.
	/// </summary>
	public interface IEditorViewLine : ITextViewLine {
		bool IsVirtualLine { get; }
		IEditorViewLine NextLine { get; }
		IEditorViewLine PreviousLine { get; }
		IEditorView View { get; }
		bool IsVirtualCharacter(int characterIndex, bool lineTerminatorsAreVirtual);
		TextPosition LocationToPosition(double x, LocationToPositionAlgorithm algorithm);
		TextPosition LocationToPosition(double x, LocationToPositionAlgorithm algorithm, bool forceVirtualSpace);
	}

	/// <summary>
	/// A line of a printer view.
	/// </summary>
	public interface IPrinterViewLine : ITextViewLine {
		IPrinterView View { get; }
	}

	/// <summary>
	/// The visible lines of a text view.
	/// </summary>
	public interface ITextViewLineCollection : IEnumerable<ITextViewLine> {
		ITextViewLine this[int index] { get; }
		int Count { get; }
		int FullyVisibleCount { get; }
		double GetMaximumWidth();
	}

	/// <summary>
	/// The visible lines of an editor view.
	/// </summary>
	public interface IEditorViewLineCollection : IEnumerable<IEditorViewLine> {
		IEditorViewLine this[int index] { get; }
		int Count { get; }
		int FullyVisibleCount { get; }
		double GetMaximumWidth();
	}

	/// <summary>
	/// The visible lines of a printer view.
	/// </summary>
	public interface IPrinterViewLineCollection : IEnumerable<IPrinterViewLine> {
		IPrinterViewLine this[int index] { get; }
		int Count { get; }
	}

	/// <summary>
	/// Finds positions relative to other positions in a view.
	/// </summary>
	public interface ITextPositionFinder {
		TextPosition GetPositionForLineDelta(TextPosition position, int lineDelta, bool useLineBounds, bool allowVirtualSpace);
		TextPosition GetPositionForCharacterDelta(TextPosition position, int characterDelta, bool moveToAdjacentLines, bool allowVirtualSpace);
		TextPosition GetPositionForLineEnd(TextPosition position);
	}

	/// <summary>
	/// Scrolls an editor view.
	/// </summary>
	public interface IEditorViewScroller {
		void ScrollVerticallyByLine(int lineDelta);
		void ScrollToCaret();
	}

	/// <summary>
	/// Options for formatting view lines.
	/// </summary>
	public interface ITextViewLineFormattingOptions {
		bool IsWhitespaceVisible { get; }
	}

	/// <summary>
	/// Options for a text change made through a view.
	/// </summary>
	public interface IEditorViewTextChangeOptions : ITextChangeOptions {
		bool IsBlock { get; set; }
		bool SelectInsertedText { get; set; }
		bool VirtualCharacterFill { get; set; }
	}

	/// <summary>
	/// The text change actions of an editor view.
	/// </summary>
	public interface IEditorViewTextChangeActions {
		bool ReplaceSelectedText(ITextChangeType type, string text, IEditorViewTextChangeOptions options);
		bool DeleteSelectedText(ITextChangeType type, IEditorViewTextChangeOptions options);
	}

	/// <summary>
	/// The IntelliPrompt services of an editor view.
	/// </summary>
	public interface IEditorViewIntelliPrompt {
	}

	/// <summary>
	/// Tracks the collapsed regions of a view.
	/// </summary>
	public interface ICollapsedRegionManager {
		event EventHandler<TextSnapshotRangeEventArgs> RegionsChanged;
		TextSnapshotRange GetCollapsedRange(TextSnapshotOffset snapshotOffset);
		NormalizedTextSnapshotRangeCollection GetCollapsedRanges(TextSnapshotRange snapshotRange);
	}

	/// <summary>
	/// The caret of an editor.
	/// </summary>
	public interface ICaret {
		int BlinkInterval { get; set; }
		int CharacterColumn { get; }
		CaretStyle InsertStyle { get; set; }
		int InsertWidth { get; set; }
		bool IsVisible { get; }
		int Offset { get; }
		CaretStyle OverwriteStyle { get; set; }
		int OverwriteWidth { get; set; }
		TextPosition Position { get; }
		void ResumeBlinking();
		void SuspendBlinking(bool show);
	}

	/// <summary>
	/// Receives key input of an editor view.
	/// </summary>
	public interface IEditorViewKeyInputEventSink {
		void NotifyKeyDown(IEditorView view, KeyEventArgs e);
		void NotifyKeyUp(IEditorView view, KeyEventArgs e);
	}

	/// <summary>
	/// Receives mouse input of an editor view.
	/// </summary>
	public interface IEditorViewMouseInputEventSink {
		void NotifyMouseDown(IEditorView view, MouseButtonEventArgs e);
		void NotifyMouseEnter(IEditorView view, MouseEventArgs e);
		void NotifyMouseHover(IEditorView view, MouseEventArgs e);
		void NotifyMouseLeave(IEditorView view, MouseEventArgs e);
		void NotifyMouseMove(IEditorView view, MouseEventArgs e);
		void NotifyMouseWheel(IEditorView view, MouseWheelEventArgs e);
	}

	/// <summary>
	/// Receives text input of an editor view.
	/// </summary>
	public interface IEditorViewTextInputEventSink {
		void NotifyTextInput(IEditorView view, TextCompositionEventArgs e);
	}

	/// <summary>
	/// An action that edits through a view.
	/// </summary>
	public interface IEditAction {
		bool CanRecordInMacro { get; }
		bool CanExecute(IEditorView view);
		void Execute(IEditorView view);
		void ReadFromXml(System.Xml.XmlReader reader);
		void WriteToXml(System.Xml.XmlWriter writer);
	}
}
