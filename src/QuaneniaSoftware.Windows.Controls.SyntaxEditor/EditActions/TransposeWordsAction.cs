namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
  using System;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

  /// <summary>
  /// Swaps the position of two current words (or the surrounding words if no word is current).
  /// </summary>
  public class TransposeWordsAction : EditActionBase {
    #region IEditAction Implementation

    /// <summary>
    /// Executes the edit action on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
    public override void Execute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      // Find first word
      var reader = view.CurrentSnapshot.GetReader(view.Selection.EndOffset);
      reader.GoToCurrentWordStart();

      while ((!char.IsLetterOrDigit(reader.Character)) && (!reader.IsAtSnapshotStart))
        reader.GoToPreviousWordStart();

      if (!char.IsLetterOrDigit(reader.Character)) return;

      var wordStart = reader.Offset;
      reader.GoToCurrentWordEnd();
      var firstWord = new TextRange(wordStart, reader.Offset);

      // Find second word
      reader.GoToNextWordStart();
      while ((!char.IsLetterOrDigit(reader.Character)) && (!reader.IsAtSnapshotEnd))
        reader.GoToNextWordStart();

      if (!char.IsLetterOrDigit(reader.Character)) return;

      wordStart = reader.Offset;
      reader.GoToCurrentWordEnd();
      var secondWord = new TextRange(wordStart, reader.Offset);

      // Swap
      try {
        view.SyntaxEditor.BeginUpdate();

        var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true };
        var textChange = reader.Snapshot.CreateTextChange(TextChangeTypes.TransposeWords, options);
        textChange.DeleteText(secondWord);
        textChange.ReplaceText(firstWord, reader.Snapshot.GetSubstring(secondWord));
        textChange.InsertText(secondWord.StartOffset + (secondWord.Length - firstWord.Length), reader.Snapshot.GetSubstring(firstWord));
        textChange.Apply();
      }
      finally {
        view.SyntaxEditor.EndUpdate();
      }
    }

    #endregion
  }
}
