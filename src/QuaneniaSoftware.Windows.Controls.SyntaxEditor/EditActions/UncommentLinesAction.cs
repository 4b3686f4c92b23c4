namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
  using System;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

  /// <summary>
  /// Remove line comments from the selected lines.
  /// </summary>
  public class UncommentLinesAction : EditActionBase {
    #region CanExecute

    /// <summary>
    /// Indicates whether the edit action can execute on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> involved in the execution.</param>
    /// <returns>
    /// True if the edit action can execute on the specified view; otherwise, false.
    /// </returns>
    public override bool CanExecute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      var document = view.SyntaxEditor.Document;
      if ((document != null) && (document.Language != null))
        return (document.Language.GetService<ILineCommenter>() != null);

      return false;
    }

    #endregion

    #region Execute

    /// <summary>
    /// Executes the edit action on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
    public override void Execute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      var document = view.SyntaxEditor.Document;
      if ((document != null) && (document.Language != null)) {
        var commenter = document.Language.GetService<ILineCommenter>();
        if (commenter != null) {
          try {
            view.SyntaxEditor.BeginUpdate();
            var selectionState = view.Selection.CaptureState();
            commenter.Uncomment(new TextSnapshotRange(view.CurrentSnapshot, view.Selection.TextRange), new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
            selectionState.Restore();
          }
          finally {
            view.SyntaxEditor.EndUpdate();
          }
        }
      }
    }

    #endregion
  }
}
