namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {
  /// <summary>
  /// Represents an <see cref="IContentProvider"/> that supports arbitrary object instances.
  /// </summary>
  public class DirectContentProvider : IContentProvider {

    private object content;

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectContentProvider"/> class.
    /// </summary>
    /// <param name="content">The content.</param>
    public DirectContentProvider(object content) {
      this.Content = content;
    }
    
    object IContentProvider.GetContent() {
      return Content;
    }

    /// <summary>
    /// Gets or sets the content.
    /// </summary>
    public object Content {
      get { return content; }
      set { content = value; }
    }
  }
}
