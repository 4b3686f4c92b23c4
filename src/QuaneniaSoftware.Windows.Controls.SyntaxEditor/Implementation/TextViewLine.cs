using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Undo;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Represents a line within a text view.
	/// </summary>
	internal abstract class TextViewLine : ITextViewLine {

		private TextViewLineChange changeCore;
		private TextPosition cachedEndPosition = TextPosition.Empty;
		private int cachedFirstNonWhitespaceCharacterOffset = int.MaxValue;
		private TextPosition cachedStartPosition = TextPosition.Empty;
		private TextViewLineLayout layout;
		private double translationYCore;
		private ITextView viewCore;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextViewLine"/> class.
		/// </summary>
		/// <param name="view">The owning view.</param>
		/// <param name="layout">The text view line layout.</param>
		public TextViewLine(ITextView view, TextViewLineLayout layout) {
			this.viewCore = view;
			this.layout = layout;
		}

		/// <summary>
		/// Clears cached values when the change state changes.
		/// </summary>
		private void ChangeCore_Changed(object sender, EventArgs e) {
			cachedEndPosition = TextPosition.Empty;
			cachedFirstNonWhitespaceCharacterOffset = int.MaxValue;
			cachedStartPosition = TextPosition.Empty;
		}

		/// <summary>
		/// Calculates the first non-whitespace offset.
		/// </summary>
		private void CalculateFirstNonWhitespaceOffset() {

			// Determine if a cached value is used
			if (cachedFirstNonWhitespaceCharacterOffset < int.MaxValue)
				return;
			//
			ITextSnapshotReader reader = this.ViewCore.CurrentSnapshot.GetReader(this.StartOffset);
			int textEnd = this.EndOffset;
			while ((!reader.IsAtSnapshotEnd) && (reader.Offset < textEnd)) {

				// Get the current character
				char c = reader.ReadCharacter();

				// Determine if a non-whitespace character was reached
				if ((c != '\t') && (c != ' ')) {
					textEnd = reader.Offset - 1;
					break;
				}
			}

			// Store the character index of the first non-whitespace character, or of the line end if none was found
			cachedFirstNonWhitespaceCharacterOffset = this.OffsetToCharacterIndex(textEnd);
		}

		/// <summary>
		/// Gets the view line layout.
		/// </summary>
		/// <value>The view line layout.</value>
		internal TextViewLineLayout Layout {
			get { return layout; }
		}

		/// <summary>
		/// Gets the <see cref="ITextView"/> object this object supports.
		/// </summary>
		/// <value>An <see cref="ITextView"/> object.</value>
		internal ITextView ViewCore {
			get { return viewCore; }
		}

		#region ITextViewLine Interface

		/// <summary>
		/// Gets the distance between the top and the baseline of the content.
		/// </summary>
		/// <value>
		/// A <see cref="Double"/> which contains the distance between the top and the baseline of the content.
		/// </value>
		public double Baseline {
			get { return layout.Baseline; }
		}

		/// <summary>
		/// Gets the bounding rectangle of the line in view coordinates.
		/// </summary>
		/// <value>
		/// A <see cref="Rect"/> which contains the bounding rectangle of the line in view coordinates.
		/// </value>
		public Rect Bounds {
			get { return layout.GetRenderBounds(); }
		}

		/// <summary>
		/// Gets or sets the line's TextViewLineChange.
		/// </summary>
		/// <value>A <see cref="TextViewLineChange"/> value.</value>
		public TextViewLineChange Change {
			get { return changeCore; }
			internal set {
				changeCore = value;
				this.ChangeCore_Changed(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the value indicating the count of characters in the line.
		/// </summary>
		/// <value>An <see cref="Int32"/> which contains the value indicating the number of characters in the line.</value>
		public int CharacterCount {
			get { return (this.Layout.TextSourceCharacterRange.Length - (this.HasHardLineBreak ? 1 : 0)); }
		}

		/// <summary>
		/// Returns the document offset of the specified character index of the line.
		/// </summary>
		/// <param name="characterIndex">The index of the character</param>
		/// <returns>An <see cref="Int32"/> value that represents the document offset of the specified character index of the line.</returns>
		/// <remarks><paramref name="characterIndex"/> is normalized into the range between <see cref="StartOffset"/> to <see cref="EndOffset"/>.</remarks>
		public int CharacterIndexToOffset(int characterIndex) {
			characterIndex = Math.Max(0, Math.Min(this.CharacterCount, characterIndex));
			return layout.CharacterIndexToOffset(layout.TextSourceCharacterRange.Min + characterIndex);
		}

		/// <summary>
		/// Returns the text position of the specified character index of the line.
		/// </summary>
		/// <param name="characterIndex">The index of the character.</param>
		/// <returns>A <see cref="TextPosition"/> object that represents the position of the specified character index of the line.</returns>
		/// <remarks><paramref name="characterIndex"/> is normalized into the range between <see cref="StartOffset"/> to <see cref="EndOffset"/>.</remarks>
		public TextPosition CharacterIndexToPosition(int characterIndex) {
			TextPosition endPosition = this.EndPosition;
			int extraColumns = characterIndex - this.CharacterCount;
			if (extraColumns <= 0) {
				int offset = CharacterIndexToOffset(characterIndex);
				return this.ViewCore.OffsetToPosition(offset);
			}
			return new TextPosition(endPosition.Line, endPosition.Character + extraColumns);
		}

		/// <summary>
		/// Gets the end position of the line's underlying view.
		/// </summary>
		/// <value>
		/// A <see cref="TextPosition"/> which contains the end position of the line's underlying view.
		/// </value>
		public TextPosition EndPosition {
			get {
				if (cachedEndPosition.IsEmpty)
					cachedEndPosition = this.ViewCore.OffsetToPosition(this.EndOffset);
				return cachedEndPosition;
			}
		}

		/// <summary>
		/// Gets the document offset of the first character of the next line.
		/// </summary>
		/// <value>An <see cref="Int32"/> value representing the offset in the document.</value>
		public int EndOffset {
			get { return (layout.EndOffset - (this.HasHardLineBreak ? 1 : 0)); }
		}

		/// <summary>
		/// Gets the document offset of the first character of the next line including the line terminator.
		/// </summary>
		/// <value>An <see cref="Int32"/> value representing the offset in the document.</value>
		public int EndOffsetIncludingLineTerminator {
			get { return (layout.EndOffset - ((layout.EndOffset - 1 == this.ViewCore.CurrentSnapshot.Length) ? 1 : 0)); }
		}

		/// <summary>
		/// Gets the character index of the first non-whitespace character of the line.
		/// </summary>
		/// <value>An <see cref="Int32"/> value.</value>
		/// <remarks>If no non-whitespace character is found, the <see cref="ITextViewLine.CharacterCount"/> is returned.</remarks>
		public int FirstNonWhitespaceCharacterIndex {
			get {
				this.CalculateFirstNonWhitespaceOffset();
				return cachedFirstNonWhitespaceCharacterOffset;
			}
		}

		/// <summary>
		/// Gets the document offset of the first non-whitespace character of the line.
		/// </summary>
		/// <value>An <see cref="Int32"/> value.</value>
		public int FirstNonWhitespaceOffset {
			get { return this.CharacterIndexToOffset(this.FirstNonWhitespaceCharacterIndex); }
		}

		/// <summary>
		/// Returns the offset in document space which corresponds to the leading edge of the character at the index of the specified
		/// document offset.
		/// </summary>
		/// <param name="offset">The document offset.</param>
		/// <returns>A <see cref="TextBounds"/> structure containing the bounds of the character.</returns>
		/// <remarks>If the text is not visible, i.e. the line's <see cref="ITextViewLine.Visibility"/> is <see cref="TextViewLineVisibility.NoneVisible"/> or the
		/// line is fully collapsed, the <see cref="TextBounds.IsYValid"/> value is set to <c>false</c>.</remarks>
		public TextBounds GetCharacterBounds(int offset) {
			TextBounds bounds = layout.GetTextBounds(this.ViewCore, offset, 0);
			if (this.Visibility == TextViewLineVisibility.NoneVisible)
				bounds.IsYValid = false;
			return bounds;
		}

		/// <summary>
		/// Returns the bounding rectangle in document space which corresponds to the specified text position.
		/// </summary>
		/// <param name="position">The text position</param>
		/// <returns>A <see cref="TextBounds"/> structure containing the bounds of the character.</returns>
		/// <remarks>If the text is not visible, i.e. the line's <see cref="ITextViewLine.Visibility"/> is <see cref="TextViewLineVisibility.NoneVisible"/> or the line is
		/// fully collapsed, the <see cref="TextBounds.IsYValid"/> value is set to <c>false</c>.</remarks>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="position"/> is not a position valid for the underlying text buffer.</exception>
		public TextBounds GetCharacterBounds(TextPosition position) {
			TextPosition lineEndPosition = this.EndPosition;
			int extraColumns = ((position > lineEndPosition) ? (position.Character - lineEndPosition.Character) : 0);
			int trailingColumns = extraColumns;
			int offset = this.ViewCore.PositionToOffset(position);
			TextBounds bounds = layout.GetTextBounds(this.ViewCore, offset, trailingColumns);
			if (this.Visibility == TextViewLineVisibility.NoneVisible)
				bounds.IsYValid = false;
			return bounds;
		}

		/// <summary>
		/// Returns the column in the line represented by the specified document offset.
		/// </summary>
		/// <param name="offset">The document offset.</param>
		/// <returns>An <see cref="Int32"/> representing the zero-based column corresponding to the specified document offset.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="offset"/> is not a valid, zero-based offset in the document.</exception>
		/// <remarks><paramref name="offset"/> is normalized into the range between <see cref="StartOffset"/>.<see cref="TextPosition.Line"/> and <see cref="EndOffset"/>.<see cref="TextPosition.Line"/>.</remarks>
		/// <remarks>A column number represents the number of characters from the start of the line, not the number of spaces.  For example, in a line with a tab at
		/// the start, a position immediately to the right of the tab will return a column of one, not the visual width of the tab.  The visual width of a tab may be
		/// determined by measuring the distance between two positions or offsets.</remarks>
		public int GetCharacterColumn(int offset) {
			return (int)Math.Round(this.GetCharacterBounds(offset).X / Math.Max(1d, this.ViewCore.SyntaxEditor.RenderingCache.DefaultTextRunProperties.CharacterSize.Width));
		}

		/// <summary>
		/// Returns the column in the line represented by the specified text position.
		/// </summary>
		/// <param name="position">The text position.</param>
		/// <returns>An <see cref="Int32"/> representing the zero-based column corresponding to the specified text position.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="position"/> is not a valid, zero-based text position in the document.</exception>
		/// <remarks><paramref name="position"/> is normalized into the range between <see cref="StartPosition"/> and <see cref="EndPosition"/>.</remarks>
		/// <remarks>A column number represents the number of characters from the start of the line, not the number of spaces.  For example, in a line with a tab at
		/// the start, a position immediately to the right of the tab will return a column of one, not the visual width of the tab.  The visual width of a tab may be
		/// determined by measuring the distance between two positions or offsets.</remarks>
		public int GetCharacterColumn(TextPosition position) {
			int column = this.GetCharacterColumn(this.ViewCore.PositionToOffset(position));
			if (position > this.EndPosition)
				column += position.Character - this.EndPosition.Character;
			return column;
		}

		/// <summary>
		/// Returns the bounds for the specified intra-text spacer in text view coordinates.
		/// </summary>
		/// <param name="tagKey">The key for the intra-text spacer tag for which to get bounds.</param>
		/// <returns>The bounds for the specified intra-text spacer in text view coordinates; <see cref="TextBounds.Empty"/> if the intra-text spacer specified by <paramref name="tagKey"/> does not exist.</returns>
		public TextBounds GetIntraTextSpacerBounds(object tagKey) {
			if (tagKey == null)
				throw new ArgumentNullException("tagKey");
			//
			return layout.GetTextBounds(tagKey);
		}

		/// <summary>
		/// Returns a <see cref="TagSnapshotRange{T}"/> containing an <see cref="IIntraTextSpacerTag"/> at the specified index.
		/// </summary>
		/// <param name="characterIndex">The index of the character.</param>
		/// <returns>The <see cref="TagSnapshotRange{T}"/> where the character is located; <strong>Empty</strong> if there is no <see cref="IIntraTextSpacerTag"/> at the specified index.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="characterIndex"/> is outside the range of 0 and <see cref="ITextViewLine.CharacterCount"/>.</exception>
		public TagSnapshotRange<IIntraTextSpacerTag> GetIntraTextSpacerTag(int characterIndex) {
			return layout.GetIntraTextSpacerTagRange(layout.TextSourceCharacterRange.Min + characterIndex);
		}

		/// <summary>
		/// Returns all <see cref="IIntraTextSpacerTag"/> objects which overlap this line as <see cref="TagSnapshotRange{T}"/> objects.
		/// </summary>
		/// <typeparam name="TTag">The type of tag for which to retrieve intra-text spacer ranges.</typeparam>
		/// <returns>An <see cref="IEnumerable{T}"/> of <see cref="TagSnapshotRange{T}"/> objects.</returns>
		public IEnumerable<TagSnapshotRange<TTag>> GetIntraTextSpacerTags<TTag>() where TTag : IIntraTextSpacerTag {
			foreach (TagSnapshotRange<TTag> item in layout.GetIntraTextSpacerTagRanges<TTag>())
				yield return item;
		}

		/// <summary>
		/// Gets an <see cref="IList"/> of <see cref="TextBounds"/> objects that correspond to the specified text range.
		/// </summary>
		/// <param name="textRange">The text range to retrieve bounds for.</param>
		/// <returns>
		/// An <see cref="IList"/> of <see cref="TextBounds"/> representing the bounds corresponding to the specified text range.
		/// </returns>
		public IList<TextBounds> GetTextBounds(TextRange textRange) {

			// Get the bounds list
			int trailingColumns = (((textRange.IsZeroLength) && (textRange.StartOffset == this.ViewCore.CurrentSnapshot.Length)) ? 1 : 0);
			IList<TextBounds> result = layout.GetTextBounds(this.ViewCore, textRange, 0, trailingColumns);
			//
			if (this.Visibility == TextViewLineVisibility.NoneVisible) {
				for (int index = 0; index < result.Count; index++) {
					TextBounds tempBounds = result[index];
					tempBounds.IsYValid = false;
					result[index] = tempBounds;
				}
			}
			//
			return result;
		}

		/// <summary>
		/// Gets an <see cref="IList"/> of <see cref="TextBounds"/> objects that correspond to the specified text position range.
		/// </summary>
		/// <param name="positionRange">The text position range to retrieve bounds for.</param>
		/// <returns>
		/// An <see cref="IList"/> of <see cref="TextBounds"/> representing the bounds corresponding to the specified text position range.
		/// </returns>
		public IList<TextBounds> GetTextBounds(TextPositionRange positionRange) {
			int startIndex = this.PositionToCharacterIndex(positionRange.StartPosition);
			int endIndex = this.PositionToCharacterIndex(positionRange.EndPosition);
			int charCount = this.CharacterCount;
			int startOffset = this.CharacterIndexToOffset(startIndex);
			int endOffset = this.CharacterIndexToOffset(endIndex);
			IList<TextBounds> result = layout.GetTextBounds(this.ViewCore, new TextRange(startOffset, endOffset), Math.Max(0, startIndex - charCount), Math.Max(0, endIndex - charCount));
			//
			if (this.Visibility == TextViewLineVisibility.NoneVisible) {
				for (int index = 0; index < result.Count; index++) {
					TextBounds tempBounds = result[index];
					tempBounds.IsYValid = false;
					result[index] = tempBounds;
				}
			}
			//
			return result;
		}

		/// <summary>
		/// Gets a value indicating whether the line has a hard line break.
		/// </summary>
		/// <value>
		/// A <see cref="Boolean"/> value indicating whether the line has a hard line break.
		/// </value>
		public bool HasHardLineBreak {
			get { return layout.HasHardLineBreak; }
		}

		/// <summary>
		/// Gets the number of columns to the first non-whitespace character of the line.
		/// </summary>
		/// <value>An <see cref="Int32"/> value.</value>
		/// <remarks>
		/// If no non-whitespace character is found, the <see cref="ITextViewLine.CharacterCount"/> is returned.
		/// </remarks>
		public int IndentAmount {
			get {
				int offset = this.CharacterIndexToOffset(this.FirstNonWhitespaceCharacterIndex);
				return this.GetCharacterColumn(offset);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this is the first line in the view.
		/// </summary>
		/// <value>A <see cref="Boolean"/> value.</value>
		public bool IsFirstLine {
			get { return (this.StartOffset == 0); }
		}

		/// <summary>
		/// Gets a value indicating whether this is the last line in the view.
		/// </summary>
		/// <value>A <see cref="Boolean"/> value.</value>
		public bool IsLastLine {
			get { return (this.EndOffset == this.ViewCore.CurrentSnapshot.Length); }
		}

		/// <summary>
		/// Returns the character index of the specified document offset.
		/// </summary>
		/// <param name="offset">The document offset</param>
		/// <returns>An <see cref="Int32"/> value that represents the character index of the specified document offset.</returns>
		/// <remarks><paramref name="offset"/> is normalized into the range between <see cref="StartOffset"/> to <see cref="EndOffset"/>.</remarks>
		public int OffsetToCharacterIndex(int offset) {
			offset = Math.Max(layout.StartOffset, Math.Min(layout.EndOffset, offset));
			return (layout.OffsetToCharacterIndex(offset) - layout.TextSourceCharacterRange.Min);
		}

		/// <summary>
		/// Gets a <see cref="TextPositionRange"/> representing the range of the line in text editor position coordinates.
		/// </summary>
		/// <value>A <see cref="TextPositionRange"/> that represents the position range of this text line.</value>
		public TextPositionRange PositionRange {
			get { return new TextPositionRange(this.StartPosition, this.EndPosition); }
		}

		/// <summary>
		/// Returns the character index of the specified text position.
		/// </summary>
		/// <param name="position">The text position.</param>
		/// <returns>An <see cref="Int32"/> that represents the character index representing the specified text position.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="position"/> is outside the range from <see cref="ITextViewLine.StartPosition"/> to <see cref="ITextViewLine.EndPosition"/> (inclusively).</exception>
		/// <remarks><paramref name="position"/> is normalized into the range between <see cref="StartPosition"/> to <see cref="EndPosition"/>.</remarks>
		public int PositionToCharacterIndex(TextPosition position) {
			TextPosition endPosition = this.EndPosition;
			int extraColumns = ((position > endPosition) ? (position.Character - endPosition.Character) : 0);
			int offset = this.ViewCore.PositionToOffset(position);
			return (this.OffsetToCharacterIndex(offset) + extraColumns);
		}

		/// <summary>
		/// Gets a <see cref="SavePointChangeType"/> value indicating the type of change the line has compared to the last save point.
		/// </summary>
		/// <value>A <see cref="SavePointChangeType"/> value.</value>
		public SavePointChangeType SavePointChangeType {
			get {
				if (this.ViewCore.SyntaxEditor.AreLineModificationMarksVisible)
					return this.ViewCore.SyntaxEditor.Document.UndoHistory.GetChangeTypeForLineRange(this.StartPosition.Line, this.EndPosition.Line);
				return SavePointChangeType.Unmodified;
			}
		}

		/// <summary>
		/// Gets the size of the view line.
		/// </summary>
		/// <value>A <see cref="Size"/> representing the size of the line.</value>
		public Size Size {
			get { return layout.Size; }
		}

		/// <summary>
		/// Gets the snapshot range that corresponds to this line.
		/// </summary>
		/// <value>The snapshot range that corresponds to this line.</value>
		public TextSnapshotRange SnapshotRange {
			get { return new TextSnapshotRange(this.ViewCore.CurrentSnapshot, this.TextRange); }
		}

		/// <summary>
		/// Gets the snapshot range that corresponds to this line including the trailing line terminator.
		/// </summary>
		/// <value>The snapshot range that corresponds to this line including the trailing line terminator.</value>
		public TextSnapshotRange SnapshotRangeIncludingLineTerminator {
			get { return new TextSnapshotRange(this.ViewCore.CurrentSnapshot, this.TextRangeIncludingLineTerminator); }
		}

		/// <summary>
		/// Gets the beginning position of the line's underlying view.
		/// </summary>
		/// <value>
		/// A <see cref="TextPosition"/> which contains the beginning position of the line's underlying view.
		/// </value>
		public TextPosition StartPosition {
			get {
				if (cachedStartPosition.IsEmpty)
					cachedStartPosition = this.ViewCore.OffsetToPosition(this.StartOffset);
				return cachedStartPosition;
			}
		}

		/// <summary>
		/// Gets the document offset of the first character of the line.
		/// </summary>
		/// <value>An <see cref="Int32"/> value representing the offset in the document.</value>
		public int StartOffset {
			get { return layout.StartOffset; }
		}

		/// <summary>
		/// Gets or sets the text of the line (not including the line terminator).
		/// </summary>
		/// <value>The text contained in the line, not including the line terminator.</value>
		/// <remarks>Setting the <see cref="Text"/> property replaces just the text of the line and preserves the line terminator.</remarks>
		public string Text {
			get { return this.ViewCore.CurrentSnapshot.GetSubstring(this.TextRange, LineTerminator.None); }
			set { this.ViewCore.SyntaxEditor.Document.ReplaceText(TextChangeTypes.TextReplacement, this.TextRange, value); }
		}

		/// <summary>
		/// Gets a <see cref="TextRange"/> representing the range of the line in text editor document coordinates, not including the line terminator.
		/// </summary>
		/// <value>A <see cref="TextRange"/> that represents the document range of this text line.</value>
		public TextRange TextRange {
			get { return new TextRange(this.StartOffset, this.EndOffset); }
		}

		/// <summary>
		/// Gets a <see cref="TextRange"/> representing the range of the line in text editor document coordinates, including the line terminator.
		/// </summary>
		/// <value>A <see cref="TextRange"/> that represents the document range of this text line.</value>
		public TextRange TextRangeIncludingLineTerminator {
			get { return new TextRange(this.StartOffset, this.EndOffsetIncludingLineTerminator); }
		}

		/// <summary>
		/// Gets the visibility of the line within its view.
		/// </summary>
		/// <value>A <see cref="TextViewLineVisibility"/> value indicating the line's visibility within its underlying view.</value>
		public abstract TextViewLineVisibility Visibility { get; }

		/// <summary>
		/// Returns a string that represents the line.
		/// </summary>
		/// <returns>A string that represents the line.</returns>
		public override string ToString() {
			return string.Format(CultureInfo.CurrentCulture, "Text: {0}", this.TextRange);
		}

		/// <summary>
		/// Gets or sets the translation of the line in the Y-axis.
		/// </summary>
		/// <value>A <see cref="Double"/> value.</value>
		public double TranslationY {
			get { return translationYCore; }
			internal set { translationYCore = value; }
		}

		/// <summary>
		/// Gets the index of this logical line's word-wrap segment.
		/// </summary>
		/// <value>An <see cref="Int32"/> representing the value indicating the index of this logical line's word-wrap segment.</value>
		public int WordWrapIndex {
			get { return layout.WordWrapIndex; }
		}

		#endregion ITextViewLine Interface

	}

	internal class PrinterViewLine : TextViewLine, IPrinterViewLine {
		public PrinterViewLine(IPrinterView view, TextViewLineLayout layout) : base(view, layout) { }
		public IPrinterView View => this.ViewCore as IPrinterView;
		public override TextViewLineVisibility Visibility => TextViewLineVisibility.FullyVisible;

	}


}
