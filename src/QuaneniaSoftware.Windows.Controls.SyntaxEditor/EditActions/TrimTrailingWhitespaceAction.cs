/*
 * Removes whitespace that ends a line, on the caret's line when nothing is selected or across
 * every selected range. Execute picks the ranges. TrimTrailingWhitespace builds one text change
 * that shares a single buffer reader across them. TrimTrailingWhitespaceOnTextRange queues a
 * deletion for each run of non-newline whitespace followed by a newline or by the range end, and
 * the change is applied once.
 */
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
  using System;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

  /// <summary>
  /// Trims trailing whitespace from the specified text ranges.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Whitespace")]
  public class TrimTrailingWhitespaceAction : EditActionBase {
    /// <summary>
    /// Because the run open at the range end is also deleted, a range ending mid-line trims the
    /// whitespace just before its end.
    /// </summary>
    private static void TrimTrailingWhitespaceOnTextRange(ITextBufferReader reader, TextRange textRange, ITextChange textChange) {
      textRange.Normalize();
      reader.Offset = textRange.StartOffset;

      var trimming = false;
      var startOffset = reader.Offset;
      while (reader.Offset < textRange.EndOffset) {
        var ch = reader.Read();
        if ((ch != '\n') && (char.IsWhiteSpace(ch)))
          trimming = true;

        else {
          // In "ab  \n" starting at 0, startOffset is 2 after 'b'. Reading '\n' leaves the offset
          // at 5, so 5 - 1 - 2 = 2 spaces are deleted and the newline is kept.
          if ((trimming) && (ch == '\n'))
            textChange.DeleteText(startOffset, reader.Offset - 1 - startOffset);

          trimming = false;
          // startOffset marks where a possible trailing run begins, just after the last newline or
          // non-whitespace character read.
          startOffset = reader.Offset;
        }
      }

      // Trim last instance of trimming
      if (trimming)
        textChange.DeleteText(startOffset, reader.Offset - startOffset);
    }

    private static bool TrimTrailingWhitespace(ITextSnapshot snapshot, TextRange[] textRanges, ITextChangeOptions options) {
      options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
      var textChange = snapshot.CreateTextChange(TextChangeTypes.TrimTrailingWhitespace, options);

      var reader = snapshot.GetReader(0).BufferReader;
      foreach (var textRange in textRanges)
        TrimTrailingWhitespaceOnTextRange(reader, textRange, textChange);

      return textChange.Apply();
    }

    #region IEditAction Implementation

    /// <summary>
    /// Executes the edit action on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
    public override void Execute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      if (view.Selection.Length <= 0) {
        var currentLine = view.CurrentSnapshot.Lines[view.CurrentSnapshot.Lines.IndexOf(view.Selection.EndOffset)];
        // An empty caret line has nothing to trim, so no change is created.
        if (currentLine.Length <= 0) return;

        var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true, RetainSelection = true };
        TrimTrailingWhitespaceAction.TrimTrailingWhitespace(view.CurrentSnapshot, new[] { currentLine.TextRange }, options);
      }
      else {
        try {
          view.SyntaxEditor.BeginUpdate();
          var selectionState = view.Selection.CaptureState();

          var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true };
          // The captured selection is restored only when Apply returns true. EndUpdate in finally
          // runs even if trimming throws.
          if (TrimTrailingWhitespaceAction.TrimTrailingWhitespace(view.CurrentSnapshot, view.Selection.GetTextRanges(), options))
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
