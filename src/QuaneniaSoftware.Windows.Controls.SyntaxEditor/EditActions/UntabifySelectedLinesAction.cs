namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
  using System;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

  /// <summary>
  /// Converts tabs to spaces in all the selected lines in the editor.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Untabify")]
  public class UntabifySelectedLinesAction : EditActionBase {
    #region IEditAction Implementation

    /// <summary>
    /// Executes the edit action on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
    public override void Execute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      var currentSnapshot = view.CurrentSnapshot;
      var firstLine = currentSnapshot.Lines.IndexOf(view.Selection.FirstOffset);
      var lastLine = currentSnapshot.Lines.IndexOf(view.Selection.LastOffset);
      var textRange = new TextRange(currentSnapshot.Lines[firstLine].StartOffset, currentSnapshot.Lines[lastLine].EndOffset);
      try {
        view.SyntaxEditor.BeginUpdate();
        var selectionState = view.Selection.CaptureState();

        var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true };
        if (ConvertTabsToSpacesAction.ConvertTabsToSpaces(view.CurrentSnapshot, new[] { textRange }, options, view.SyntaxEditor.Document.TabSize, true))
          selectionState.Restore();
      }
      finally {
        view.SyntaxEditor.EndUpdate();
      }
    }

    #endregion
  }
}
