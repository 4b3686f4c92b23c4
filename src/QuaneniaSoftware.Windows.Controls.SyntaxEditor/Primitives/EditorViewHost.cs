using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{

  /// <summary>
  /// Provides an element that can host various <see cref="EditorView" /> objects.
  /// </summary>
  [DesignTimeVisible(false)]
  public class EditorViewHost : FrameworkElement
  {

    // Private Fields
    private VisualCollection visualChildren;

    private EditorViewSplitter horizontalSplitter;
    private EditorViewSplitter verticalSplitter;
    
    /// <summary>
    /// Initializes the <see cref="EditorViewHost"/> class.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static EditorViewHost()
    {
      // Force the default focusability to false.  This is very important for performance as well as preventing the host
      // from actively taking focus.
      EditorViewHost.FocusableProperty.OverrideMetadata(typeof(EditorViewHost), new FrameworkPropertyMetadata(false));
    }
    
    /// <summary>
    /// Initializes a new instance of <see cref="EditorViewHost"/>.
    /// </summary>
    public EditorViewHost() : base()
    {
      // Create the collection
      this.visualChildren = new VisualCollection(this);

      // Create the horizontal splitter
      this.horizontalSplitter = new EditorViewSplitter();
      this.horizontalSplitter.Visibility = Visibility.Collapsed;
      this.horizontalSplitter.DragCompleted += new DragCompletedEventHandler(OnHorizontalSplitterDragCompleted);
      this.horizontalSplitter.DragDelta += new DragDeltaEventHandler(OnHorizontalSplitterDragDelta);
      this.AddLogicalChild(this.horizontalSplitter);
      this.visualChildren.Add(this.horizontalSplitter);

      // Create the vertical splitter
      this.verticalSplitter = new EditorViewSplitter();
      this.verticalSplitter.Orientation = Orientation.Vertical;
      this.verticalSplitter.Visibility = Visibility.Collapsed;
      this.verticalSplitter.DragCompleted += new DragCompletedEventHandler(OnVerticalSplitterDragCompleted);
      this.verticalSplitter.DragDelta += new DragDeltaEventHandler(OnVerticalSplitterDragDelta);
      this.AddLogicalChild(this.verticalSplitter);
      this.visualChildren.Add(this.verticalSplitter);
    }
    
    /// <summary>
    /// Calculates the actual size of the splitter based on the specified percent and size.
    /// </summary>
    /// <param name="splitterPercent">The percent.</param>
    /// <param name="totalSize">The total size.</param>
    /// <returns>The actual splitter size.</returns>
    private static double CalculateSplitterActualSize(double splitterPercent, double totalSize)
    {
      return Math.Ceiling(Math.Max(3, Math.Min(totalSize - 55, totalSize * splitterPercent)));
    }
    
    /// <summary>
    /// Called when the horizontal splitter drag is completed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">A <see cref="DragCompletedEventArgs" /> that contains event data.</param>
    private void OnHorizontalSplitterDragCompleted(object sender, DragCompletedEventArgs e)
    {
      SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;
      if (syntaxEditor == null) return;

      // Force hide of the splitter if dragging to 0 location
      double actualSpitterPercentage = CalculateSplitterActualSize(syntaxEditor.HorizontalSplitPercentage, this.ActualHeight);
      if (actualSpitterPercentage <= 10)
        syntaxEditor.HasHorizontalSplit = false;
    }
    
     /// <summary>
    /// Called when the horizontal splitter is dragged.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">A <see cref="DragDeltaEventArgs" /> that contains event data.</param>
    private void OnHorizontalSplitterDragDelta(object sender, DragDeltaEventArgs e)
    {
      SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;
      if (syntaxEditor == null) return;

      double actualSpitterPercentage = CalculateSplitterActualSize(syntaxEditor.HorizontalSplitPercentage, this.ActualHeight);
      syntaxEditor.HorizontalSplitPercentage = Math.Max(.0001, Math.Min(1, (actualSpitterPercentage + e.VerticalChange) / (this.ActualHeight - this.horizontalSplitter.DesiredSize.Height)));
      InvalidateArrange();
    }
    
    /// <summary>
    /// Called when the vertical splitter drag is completed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">A <see cref="DragCompletedEventArgs" /> that contains event data.</param>
    private void OnVerticalSplitterDragCompleted(object sender, DragCompletedEventArgs e)
    {
      SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;
      if (syntaxEditor == null) return;

      // Force hide of the splitter if dragging to 0 location
      double actualSpitterPercentage = CalculateSplitterActualSize(syntaxEditor.VerticalSplitPercentage, this.ActualWidth);
      if (actualSpitterPercentage <= 10)
        syntaxEditor.HasVerticalSplit = false;
    }
    
    /// <summary>
    /// Called when the vertical splitter is dragged.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">A <see cref="DragDeltaEventArgs" /> that contains event data.</param>
    private void OnVerticalSplitterDragDelta(object sender, DragDeltaEventArgs e)
    {
      SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;
      if (syntaxEditor == null) return;
      
      double actualSpitterPercentage = CalculateSplitterActualSize(syntaxEditor.VerticalSplitPercentage, this.ActualWidth);
      syntaxEditor.VerticalSplitPercentage = Math.Max(.0001, Math.Min(1, (actualSpitterPercentage + e.HorizontalChange) / (this.ActualWidth - this.verticalSplitter.DesiredSize.Width)));
      InvalidateArrange();
    }
    
    /// <summary>
    /// Starts the splitter drag.
    /// </summary>
    /// <param name="e">A <see cref="MouseButtonEventArgs" /> that contains event data.</param>
    /// <param name="orientation">The orientation to split.</param>
    internal void StartSplitterDrag(MouseButtonEventArgs e, Orientation orientation)
    {
      // Ensure the layout is current
      UpdateLayout();

      // Process based on orientation
      if (orientation == Orientation.Horizontal)
        this.horizontalSplitter.InvokeMouseLeftButtonDown(e);
      else
        this.verticalSplitter.InvokeMouseLeftButtonDown(e);
    }
    
    /// <summary>
    /// Performs a manual refresh of all hosted views in the layout by updating the collection of visual children.
    /// </summary>
    /// <param name="removeOnly">Whether the hosted views should only be removed, without adding the current views.</param>
    internal void UpdateHostedViews(bool removeOnly)
    {
      // Remove the view children of the list
      for (int index = this.visualChildren.Count - 1; index >= 0; index--)
      {
        if (this.visualChildren[index] is IEditorView)
          this.visualChildren.RemoveAt(index);
      }

      if (removeOnly)
        return;

      SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;

      // Check for a view in the upper left partition
      EditorView view;
      if (syntaxEditor != null)
      {
        view = syntaxEditor.GetView(EditorViewPlacement.UpperLeft) as EditorView;
        if (view != null)
          this.visualChildren.Add(view);    
      }

      // Check for a view in the upper-right partition
      if (syntaxEditor != null)
      {
        view = syntaxEditor.GetView(EditorViewPlacement.Upper) as EditorView;
        if (view != null)
          this.visualChildren.Add(view);    
      }

      // Check for a view in left partition
      if (syntaxEditor != null)
      {
        view = syntaxEditor.GetView(EditorViewPlacement.Left) as EditorView;
        if (view != null)
          this.visualChildren.Add(view);    
      }

      // Check for a view in the bottom-right partition
      if (syntaxEditor != null)
      {
        view = syntaxEditor.GetView(EditorViewPlacement.Default) as EditorView;
        if (view != null) 
          this.visualChildren.Add(view);    
      }
    }
		
    /// <summary>When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement" /> derived class.</summary>
    /// <returns>The actual size used.</returns>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    protected override Size ArrangeOverride(Size finalSize)
		{
		  SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;
      if (syntaxEditor == null)
        return finalSize;

		  // Get the views
		  FrameworkElement viewUL = syntaxEditor.GetView(EditorViewPlacement.UpperLeft) as FrameworkElement;
		  FrameworkElement viewU = syntaxEditor.GetView(EditorViewPlacement.Upper) as FrameworkElement;
		  FrameworkElement viewL = syntaxEditor.GetView(EditorViewPlacement.Left) as FrameworkElement;
		  FrameworkElement viewD = syntaxEditor.GetView(EditorViewPlacement.Default) as FrameworkElement;

		  // Manage visibility
		  bool hasUpperView = (viewU != null);
		  bool hasLeftView = (viewL != null);
		  if (this.horizontalSplitter.IsVisible != hasUpperView)
		    this.horizontalSplitter.Visibility = (hasUpperView ? Visibility.Visible : Visibility.Collapsed);
		  if (this.verticalSplitter.IsVisible != hasLeftView)
		    this.verticalSplitter.Visibility = (hasLeftView ? Visibility.Visible : Visibility.Collapsed);

      double horizontalSplitPercentage = (syntaxEditor != null ? syntaxEditor.HorizontalSplitPercentage : .5);
      double verticalSplitPercentage = (syntaxEditor != null ? syntaxEditor.VerticalSplitPercentage : .5);

      // Calculate splitter placement
      double actualHSpitterPercentage = CalculateSplitterActualSize(horizontalSplitPercentage, finalSize.Height);
      double actualVSpitterPercentage = CalculateSplitterActualSize(verticalSplitPercentage, finalSize.Width);
      double splitterY = actualHSpitterPercentage - Math.Round(this.horizontalSplitter.DesiredSize.Height / 2);
      double splitterX = actualVSpitterPercentage - Math.Round(this.verticalSplitter.DesiredSize.Width / 2);
      Point splitterIntersection = new Point(
        splitterX + this.verticalSplitter.DesiredSize.Width,
        splitterY + this.horizontalSplitter.DesiredSize.Height);

		  // Arrange the contents and splitters based on what splits are defined
		  if (hasUpperView && hasLeftView)
		  {
		    if (viewUL != null)
		      viewUL.Arrange(new Rect(0, 0, splitterX, splitterY));
		    if (viewU != null)
		      viewU.Arrange(new Rect(splitterIntersection.X, 0, Math.Max(0, finalSize.Width - splitterIntersection.X), splitterY));
        this.horizontalSplitter.Arrange(new Rect(0, splitterY, finalSize.Width, this.horizontalSplitter.DesiredSize.Height));
        this.verticalSplitter.Arrange(new Rect(splitterX, 0, this.verticalSplitter.DesiredSize.Width, finalSize.Height));
		    if (viewL != null)  
		      viewL.Arrange(new Rect(0, splitterIntersection.Y, splitterX, Math.Max(0, finalSize.Height - splitterIntersection.Y)));
		    if (viewD != null)  
		      viewD.Arrange(new Rect(splitterIntersection.X, splitterIntersection.Y, Math.Max(0, finalSize.Width - splitterIntersection.X), Math.Max(0, finalSize.Height - splitterIntersection.Y)));
		  }
		  else if (hasUpperView)
		  {
        if (viewU != null) 
          viewU.Arrange(new Rect(0, 0, finalSize.Width, splitterY));
        this.horizontalSplitter.Arrange(new Rect(0, splitterY, finalSize.Width, this.horizontalSplitter.DesiredSize.Height));
        if (viewD != null) 
          viewD.Arrange(new Rect(0, splitterIntersection.Y, finalSize.Width, Math.Max(0, finalSize.Height - splitterIntersection.Y)));
		  }
		  else if (hasLeftView)
		  {
				if (viewL != null) 
					viewL.Arrange(new Rect(0, 0, splitterX, finalSize.Height));
        this.verticalSplitter.Arrange(new Rect(splitterX, 0, this.verticalSplitter.DesiredSize.Width, finalSize.Height));
        if (viewD != null) 
          viewD.Arrange(new Rect(splitterIntersection.X, 0, Math.Max(0, finalSize.Width - splitterIntersection.X), finalSize.Height));
		  }
		  else
		  {
        if (viewD != null)
          viewD.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
		  }
			
			// Return the size
			return finalSize;
		}

    /// <summary>
    /// Returns the visual child at the specified index.
    /// </summary>
    /// <param name="index">The index to retrieve.</param>
    /// <returns>The <see cref="Visual" />.</returns>
    protected override Visual GetVisualChild(int index)
    {
      if ((index < 0) || (index >= this.visualChildren.Count))
        throw new ArgumentOutOfRangeException("index");

      return this.visualChildren[index];
    }
    
    /// <summary>
    /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement" /> derived class.
    /// </summary>
    /// <param name="availableSize">The available size that parent elements can give to the child elements.</param>
    /// <returns>
    /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
    /// </returns>
    protected override Size MeasureOverride(Size availableSize)
    {
      // Check for possible infinite size
      if (double.IsPositiveInfinity(availableSize.Width))
        availableSize.Width = 240;
      if (double.IsPositiveInfinity(availableSize.Height))
        availableSize.Height = 120;
      
      Size desiredSize = new Size(0, 0);

      SyntaxEditor syntaxEditor = this.TemplatedParent as SyntaxEditor;

      if (syntaxEditor != null)
      {
        bool hasHorizontalSplit = syntaxEditor.HasHorizontalSplit;
        bool hasVerticalSplit = syntaxEditor.HasVerticalSplit;

        // Measure the splitters
        this.horizontalSplitter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        this.verticalSplitter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

        FrameworkElement viewUL = syntaxEditor.GetView(EditorViewPlacement.UpperLeft) as FrameworkElement;
        FrameworkElement viewU = syntaxEditor.GetView(EditorViewPlacement.Upper) as FrameworkElement;
        FrameworkElement viewL = syntaxEditor.GetView(EditorViewPlacement.Left) as FrameworkElement;
        FrameworkElement viewD = syntaxEditor.GetView(EditorViewPlacement.Default) as FrameworkElement;

        // Reserve the space of each split's splitter
        if (hasHorizontalSplit)
        {
          availableSize.Height = Math.Max(0, availableSize.Height - this.horizontalSplitter.DesiredSize.Height);
          desiredSize.Height += this.horizontalSplitter.DesiredSize.Height;
        }
        if (hasVerticalSplit)
        {
          availableSize.Width = Math.Max(0, availableSize.Width - this.verticalSplitter.DesiredSize.Width);
          desiredSize.Width += this.verticalSplitter.DesiredSize.Width;
        }

        // Cut the available space in half for each split
        if (hasHorizontalSplit) availableSize.Height /= 2;
        if (hasVerticalSplit) availableSize.Width /= 2;

        // Measure the top views
        if (viewUL != null)
          viewUL.Measure(availableSize);
        if (viewU != null)
          viewU.Measure(availableSize);

        // Measure the bottom views
        if (viewL != null)
          viewL.Measure(availableSize);
        if (viewD != null)
          viewD.Measure(availableSize);

        // Calculate the desired width
        desiredSize.Width += Math.Max(
          (viewUL == null ? 0 : viewUL.DesiredSize.Width),
          (viewL == null ? 0 : viewL.DesiredSize.Width));
        desiredSize.Width += Math.Max(
          (viewU == null ? 0 : viewU.DesiredSize.Width),
          (viewD == null ? 0 : viewD.DesiredSize.Width));

        // Calculate the desired height
        desiredSize.Height += Math.Max(
          (viewUL == null ? 0 : viewUL.DesiredSize.Height),
          (viewU == null ? 0 : viewU.DesiredSize.Height));
        desiredSize.Height += Math.Max(
          (viewL == null ? 0 : viewL.DesiredSize.Height),
          (viewD == null ? 0 : viewD.DesiredSize.Height));
      }

      // Return the size
      return desiredSize;
    }

    
    /// <summary>
    /// Gets the number of visual child elements within this element.
    /// </summary>
    /// <returns>The number of visual child elements for this element.</returns>
    protected override int VisualChildrenCount
    {
      get { return this.visualChildren.Count; }
    }
  }
}
