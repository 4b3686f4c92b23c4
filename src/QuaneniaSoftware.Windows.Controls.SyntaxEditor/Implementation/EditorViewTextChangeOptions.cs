namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {
  /// <summary>
  /// Represents a set of text change options for an <see cref="EditorView"/>.
  /// </summary>
  public class EditorViewTextChangeOptions : QuaneniaSoftware.Text.Implementation.TextChangeOptions, IEditorViewTextChangeOptions {

    // Fields
    private bool isBlock;
    /// <summary>
    /// Explicitly false, matching the documented default, so inserted text stays unselected unless
    /// a caller asks.
    /// </summary>
    private bool selectInsertedText = false;
    private bool virtualCharacterFill;

    /// <summary>
    /// Initializes a new instance of the EditorViewTextChangeOptions class.
    /// </summary>
    public EditorViewTextChangeOptions() {
      // Virtual character fill starts on, so a default instance pads the space past line ends
      // unless a caller turns this off; the other two flags start false.
      this.VirtualCharacterFill = true;
    }

    /// <summary>
    /// Initializes a new instance of the <b>EditorViewTextChangeOptions</b> class and associates it with a source.
    /// </summary>
    /// <param name="source">An <see cref="Object"/> that represents the source of this text changing operation.</param>
    public EditorViewTextChangeOptions(object source) 
      : this() {
      // Chaining to the parameterless constructor first keeps the fill default on when a source is
      // given, then records which object started the change.
      this.Source = source;
    }

    /// <summary>
    /// Gets or sets whether the text change is a block operation.
    /// </summary>
    /// <value>
    /// <c>true</c> if this <see cref="EditorViewTextChangeOptions"/> is a block operation; otherwise, <c>false</c>.
    /// </value>
    public bool IsBlock {
      get { return this.isBlock; }
      set { this.isBlock = value; }
    }

    /// <summary>
		/// Gets or sets if the inserted text should be selected.  Defaults to 'false'.
    /// </summary>
    public bool SelectInsertedText {
      get { return this.selectInsertedText; }
      set { this.selectInsertedText = value; }
    }

    /// <summary>
    /// Gets or sets whether the text change fills virtual character space.
    /// </summary>
    /// <value>
    /// <c>true</c> if this <see cref="EditorViewTextChangeOptions"/> fills virtual characters; otherwise, <c>false</c>.
    /// </value>
    public bool VirtualCharacterFill {
      get { return this.virtualCharacterFill;}
      set { this.virtualCharacterFill = value; }
    }

  }
}
