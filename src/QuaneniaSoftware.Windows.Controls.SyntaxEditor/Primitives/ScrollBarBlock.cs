using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{

	/// <summary>
  /// Implements a <see cref="ContentControl" /> that is placed in the lower-right corner of a scrollable region when the
  /// vertical and horizontal scroll bars are visible.
  /// </summary>
  [System.ComponentModel.DesignTimeVisible(false)]
  public class ScrollBarBlock : ContentControl
  {
    /// <summary>
    /// Initializes the <see cref="ScrollBarBlock"/> class.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static ScrollBarBlock()
    {
      ScrollBarBlock.IsTabStopProperty.OverrideMetadata(typeof(ScrollBarBlock), new System.Windows.FrameworkPropertyMetadata(false));
      ScrollBarBlock.DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollBarBlock), new System.Windows.FrameworkPropertyMetadata(typeof(ScrollBarBlock)));
      ScrollBarBlock.FocusableProperty.OverrideMetadata(typeof(ScrollBarBlock), new System.Windows.FrameworkPropertyMetadata(false));
    }
  }
}
