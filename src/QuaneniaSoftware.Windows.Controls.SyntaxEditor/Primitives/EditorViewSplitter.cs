using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{
	/// <summary>
  /// Implements a splitter control that can be used to resize adjacent views.
  /// </summary>
  [DesignTimeVisible(false)]
  public class EditorViewSplitter : Thumb
  {
    #region Dependency Properties

    /// <summary>
    /// Identifies the <see cref="EditorViewSplitter.Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(EditorViewSplitter),
      new FrameworkPropertyMetadata(Orientation.Horizontal));
      
    #endregion

    // Private Fields
    private DateTime lastActiveTime = DateTime.Now;

    /// <summary>
    /// Initializes the <see cref="EditorViewSplitter"/> class.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static EditorViewSplitter()
    {

      // Force the default focusability to false.  This is very important for performance as well as preventing the splitter
      // from actively taking focus.
      IsTabStopProperty.OverrideMetadata(typeof(EditorViewSplitter), new FrameworkPropertyMetadata(false));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorViewSplitter), new FrameworkPropertyMetadata(typeof(EditorViewSplitter)));
      EditorViewSplitter.FocusableProperty.OverrideMetadata(typeof(EditorViewSplitter), new FrameworkPropertyMetadata(false));
    }
    
    /// <summary>
    /// Invokes the mouse left button down processing.
    /// </summary>
    internal void InvokeMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      this.OnMouseLeftButtonDown(e);
    }
    
    /// <summary>
    /// Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
    /// </summary>
    /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      if (!e.Handled)
      {
        // Check for the double click
        DateTime newActiveTime = DateTime.Now;
        TimeSpan elapsedTime = newActiveTime.Subtract(this.lastActiveTime);
        bool isDoubleClick = (elapsedTime.TotalMilliseconds < NativeMethods.GetDoubleClickTime());
        this.lastActiveTime = DateTime.Now;

        // Remove split if double-click occurs
        if (isDoubleClick)
        {
          EditorViewHost viewHost = this.Parent as EditorViewHost;
          if (viewHost != null)
          {
            SyntaxEditor syntaxEditor = (SyntaxEditor)VisualTreeHelperExtended.GetAncestor(viewHost, typeof(SyntaxEditor));
            if (syntaxEditor != null)
            {
              // Check if it's the horizontal splitter
              if (this.Orientation == Orientation.Horizontal)
              {
                if (syntaxEditor.HorizontalSplitPercentage <= .1)
                  syntaxEditor.HorizontalSplitPercentage = .5;
                else
                  syntaxEditor.HasHorizontalSplit = false;
              }
              else
              {
                if (syntaxEditor.VerticalSplitPercentage <= .1)
                  syntaxEditor.VerticalSplitPercentage = .5;
                else
                  syntaxEditor.HasVerticalSplit = false;
              }

              // Mark as handled
              e.Handled = true;
            }
          }
        }
      }

      // Pass through to the base to drag the splitter
      base.OnMouseLeftButtonDown(e);
    }
    
    /// <summary>
    /// Gets or sets the orientation.
    /// </summary>
    /// <value>The orientation.</value>
    public Orientation Orientation
    {
      get { return (Orientation)this.GetValue(OrientationProperty); }
      set { this.SetValue(OrientationProperty, value); }
    }
  }
}
