namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
  using System;
  using System.Globalization;
  using System.Xml;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

  /// <summary>
  /// Represents a typing operation in the editor.
  /// </summary>
  public class TypingAction : EditActionBase {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="TypingAction"/> class.
    /// </summary>
    /// <param name="text">The text input in the editor.</param>
    /// <param name="overwrite">A value indicating whether overtype mode is active.</param>
    public TypingAction(string text, bool overwrite) {
      Text = text;
      Overwrite = overwrite;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets whether overtype mode is active.
    /// </summary>
    public bool Overwrite { get; private set; }

    /// <summary>
    /// Gets the text input in the editor.
    /// </summary>
    public string Text { get; private set; }

    #endregion

    #region Execute

    /// <summary>
    /// Executes the edit action on the specified view.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> to perform the action on.</param>
    public override void Execute(IEditorView view) {
      if (view == null) throw new ArgumentNullException(nameof(view));

      if (this.Text != null) {
        try {
          view.SyntaxEditor.BeginUpdate();

          if (Overwrite && view.Selection.IsZeroLength)
            view.Selection.EndPosition = new TextPosition(view.Selection.EndPosition.Line, view.Selection.EndPosition.Character + 1);

          view.ReplaceSelectedText(TextChangeTypes.Typing, this.Text, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
        }
        finally {
          view.SyntaxEditor.EndUpdate();
        }
      }
    }

    #endregion

    #region ReadFromXml

    /// <summary>
    /// Reads the current action from its XML representation.
    /// </summary>
    /// <param name="reader">The <see cref="XmlReader"/> to read from.</param>
    public override void ReadFromXml(XmlReader reader) {
      if (reader == null) throw new ArgumentNullException(nameof(reader));

      this.Text = reader.GetAttribute("Text");
      this.Overwrite = Convert.ToBoolean(reader.GetAttribute("Overwrite"), CultureInfo.InvariantCulture);
    }

    #endregion

    #region WriteToXml

    /// <summary>
    /// Writes the current action to its XML representation.
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write to.</param>
    public override void WriteToXml(XmlWriter writer) {
      if (writer == null) throw new ArgumentNullException(nameof(writer));

      writer.WriteAttributeString("Text", this.Text);
      writer.WriteAttributeString("Overwrite", this.Overwrite.ToString(CultureInfo.InvariantCulture));
    }

    #endregion
  }
}
