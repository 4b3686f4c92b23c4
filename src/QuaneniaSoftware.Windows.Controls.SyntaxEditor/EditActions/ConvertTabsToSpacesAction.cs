/*
 * Replaces tab characters with spaces up to the next tab stop, on the caret's line when nothing is
 * selected or across every selected range. Execute picks the ranges. ConvertTabsToSpaces builds
 * one text change and one buffer reader shared by all ranges. ConvertTabsToSpacesOnTextRange
 * queues one replacement for each run of adjacent tabs, and the change is applied once.
 */
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
  using System;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

  /// <summary>
  /// Converts tab characters to spaces in the editor.
  /// </summary>
  public class ConvertTabsToSpacesAction : EditActionBase {
    #region Internal Methods

    /// <summary>
    /// The column count starts at zero at the range start, so tab stops line up only when the range
    /// begins a line. tabSpacing must be nonzero because it is used as a modulus. With
    /// convertToEndOfLine set, only tabs before a line's first non-whitespace character are
    /// converted.
    /// </summary>
    private static void ConvertTabsToSpacesOnTextRange(ITextBufferReader reader, TextRange textRange, ITextChange textChange, int tabSpacing, bool convertToEndOfLine) {
      textRange.Normalize();
      reader.Offset = textRange.StartOffset;

      var charCount = 0;
      while (reader.Offset < textRange.EndOffset) {
        var ch = reader.Read();

        if (ch == '\t') {
          var convertFromOffset = reader.Offset - 1;
          // The first tab pads to the next stop and each adjacent tab adds a full stop. With
          // tabSpacing 4, charCount 2 and two tabs, spaceCount is 2 + 4 = 6 and charCount becomes
          // 8.
          var spaceCount = tabSpacing - (charCount % tabSpacing);
          while ((reader.Offset < textRange.EndOffset) && (reader.Peek() == '\t')) {
            reader.Read();
            spaceCount += tabSpacing;
          }

          charCount += spaceCount;
          textChange.ReplaceText(convertFromOffset, reader.Offset - convertFromOffset, new string(' ', spaceCount));
        }

        else if (ch == '\n')
          charCount = 0;

        else {
          charCount++;
          // After the first non-whitespace character the rest of the line is skipped, stopping
          // before its newline so the next read still resets the column.
          if ((convertToEndOfLine) && (!char.IsWhiteSpace(ch))) {
            while ((reader.Offset < textRange.EndOffset) && (reader.Peek() != '\n'))
              reader.Read();
          }
        }
      }
    }

    internal static bool ConvertTabsToSpaces(ITextSnapshot snapshot, TextRange[] textRanges, ITextChangeOptions options, int tabSpacing, bool convertToEndOfLine) {
      options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
      var textChange = snapshot.CreateTextChange(TextChangeTypes.ConvertTabsToSpaces, options);

      // The reader is repositioned for each range, and every queued offset refers to this
      // snapshot.
      var reader = snapshot.GetReader(0).BufferReader;
      foreach (var textRange in textRanges)
        ConvertTabsToSpacesOnTextRange(reader, textRange, textChange, tabSpacing, convertToEndOfLine);

      return textChange.Apply();
    }

    #endregion

    #region IEditAction Implementation

    /// <summary>
    /// Executes the edit action on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
    public override void Execute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      if (view.Selection.Length <= 0) {
        var currentLine = view.CurrentSnapshot.Lines[view.CurrentSnapshot.Lines.IndexOf(view.Selection.EndOffset)];
        // An empty caret line has nothing to convert, so no change is created.
        if (currentLine.Length <= 0) return;

        var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true, RetainSelection = true };
        ConvertTabsToSpacesAction.ConvertTabsToSpaces(view.CurrentSnapshot, new[] { currentLine.TextRange }, options, view.SyntaxEditor.Document.TabSize, false);
      }
      else {
        try {
          view.SyntaxEditor.BeginUpdate();
          var selectionState = view.Selection.CaptureState();

          var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true };
          // The captured selection is restored only when Apply returns true, and EndUpdate in
          // finally runs even if conversion throws.
          if (ConvertTabsToSpacesAction.ConvertTabsToSpaces(view.CurrentSnapshot, view.Selection.GetTextRanges(), options, view.SyntaxEditor.Document.TabSize, false))
            selectionState.Restore();
        }
        finally {
          view.SyntaxEditor.EndUpdate();
        }
      }
    }

    #endregion
  }
}
