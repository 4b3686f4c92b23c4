/*
 * Builds and manages the visual layout of an editor view: an outer grid holding fixed margins,
 * scroll bars and splitters around an inner grid, which holds the text layers and scrollable
 * margins. CreateLayout assigns innerGrid and outerGrid, so it must run before GetMarginPanel or
 * RemoveMarginPanel touch a panel, and it requires scrollBarManager to be assigned already because
 * it asks it for both scroll bars. Margin panels are created lazily, one per placement, and cached
 * in marginPanels by the placement's integer value. Scrollable placements go into the zoom-scaled
 * inner grid and fixed placements into the unscaled outer grid. RemoveMarginPanel reverses a
 * single placement, and ClearMargins reverses them all and then empties the margin collection.
 */
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins.Implementation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{
	/// <summary>
	/// An editable content area control within a SyntaxEditor.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[DesignTimeVisible(false)]
	public partial class EditorView : TextView, IEditorView, ITextPositionFinder, ITextViewLineFormattingOptions, IEditorViewIntelliPrompt, IEditorViewScroller, IEditorViewSearcher, IEditorViewTextChangeActions
	{
		#region Constants

		private const int MouseHoverDelay = 300;

		#endregion

		#region Static Fields

		/// <summary>
		/// Identifies the <see cref="MouseHover"/> event.
		/// </summary>
		public static readonly RoutedEvent MouseHoverEvent;

		/// <summary>
		/// Identifies the <see cref="SelectionChanged"/> event.
		/// </summary>
		public static readonly RoutedEvent SelectionChangedEvent;

		/// <summary>
		/// Keys for the read-only dependency properties below; by the WPF read-only property
		/// pattern, only code holding a key can set CanSplitHorizontally, CanSplitVertically or
		/// IsActive, while outside callers can only read them.
		/// </summary>
		private static readonly DependencyPropertyKey canSplitHorizontallyPropertyKey;
		private static readonly DependencyPropertyKey canSplitVerticallyPropertyKey;
		private static readonly DependencyPropertyKey isActivePropertyKey;

		/// <summary>
		/// Identifies the <see cref="CanSplitHorizontally"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanSplitHorizontallyProperty;

		/// <summary>
		/// Identifies the <see cref="CanSplitVertically"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanSplitVerticallyProperty;

		/// <summary>
		/// Identifies the <see cref="IsActive"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty;

		#endregion

		private QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewCaret caret; // The caret
		private ICollapsedRegionManager collapsedRegionManager; // A reference to the region control's collapsed region manager
		private System.Windows.Controls.Border backgroundBorder; // The selection background border behind the text area canvas
		private TextPosition cachedPosition = TextPosition.Null;
		private int cachedValue = 0;

		private EditorViewMarginCollection marginCollection; // The editor view margin collection
		/// <summary>
		/// One slot per placement, indexed by the placement cast to int, with null meaning no panel
		/// exists yet; ClearMargins walks indices 0 to 7 and casts each back to a placement, so the
		/// length must match the eight placements handled in GetMarginPanel.
		/// </summary>
		private TextView.MarginPanel[] marginPanels = new TextView.MarginPanel[8]; // Margin panels docked in each placement
		private Grid outerGrid; // The outer grid layout container
		private Canvas scrollableCanvas; // The scrollable canvas area, defining the docking region for scrollable margins
		private Grid innerGrid; // The secondary inner grid layout container, that contains the text area and scrollable margins
		private EditorViewScrollBarManager scrollBarManager; // A collection of scroll bar pieces
		private TextViewLayerStack layerStack; // The text area layout container
		private TextAreaContentLayer backgroundLayer; // The text area background layer
		private TextAreaContentLayer foregroundLayer; // The text area foreground layer
		private TransformCachedData transformCachedData = null; // Cached transformation data
		private EditorViewPlacement placement; // The primary or secondary placement of a multi-view control

		private ObservableCollection<IEditorViewLine> viewLines; // The collection of lines being displayed
		private EditorViewLineCollection viewLineCollection; // The editor view line collection
		private int maxLineIndex = 0;
		private TextSnapshotOffset trackedOffset;

		private TextSnapshotRange cachedRange;
		private MouseEventArgs lastMouseEventArgs = null; // The last known mouse args
		private MouseSelectionData mouseSelectionData = null; // Info about the mouse selection

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		private UniversalTimer.TickHandler idleTickHandler = null;
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		private UniversalTimer.TickHandler hoverTickHandler = null;

		private EventHandler cachedEventHandler = null;
		private EditorViewSelectionEventArgs selectionEventArgs = null; // The cached selection event args

		private ITagAggregator<IClassificationTag> classificationTagAggregator = null;
		private FlagManager flagManager = new FlagManager();
		private ITagAggregator<IIntraTextSpacerTag> spacerTagAggregator = null; // The tag aggregator for intra-text spacer tags
		private IEditorViewSelection selection = null; // The selection
		private byte flags = 0; // Flags

		/// <summary>
		/// Gets the collection of view lines representing the view contents and formatting.
		/// </summary>
		ITextViewLineCollection ITextView.VisibleViewLines => viewLineCollection.ToTextViewLineCollection();


		/// <summary>
		/// Returns the cached panel for a placement, creating it and inserting it into the right
		/// grid cell on first request; it returns null only when the panel array itself is null.
		/// </summary>
		private MarginPanel GetMarginPanel(EditorViewMarginPlacement placement)
		{
			// Get the appropriate panel
			if (marginPanels != null)
			{
				// The placement value is used directly as the array index, so a value outside 0 to
				// 7 throws rather than returning null.
				var index = (int)placement;
				if (marginPanels[index] == null)
				{
					// The panel is stored before the switch, so a placement matching none of the
					// cases is cached but never added to any grid.
					var newMarginPanel = new MarginPanel();
					marginPanels[index] = newMarginPanel;
					switch (placement)
					{
					    // Horizontal orientation lets several left margins sit side by side; row
					    // 1, column 0 of the inner grid is the cell left of the text area, so the
					    // margin scrolls and zooms with the text.
					    case EditorViewMarginPlacement.ScrollableLeft:
							newMarginPanel.Orientation = Orientation.Horizontal;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 1);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 0);
							innerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Row 0 spanning all three inner columns puts the top margin above the
						// text area and above both side margins.
						case EditorViewMarginPlacement.ScrollableTop:
							newMarginPanel.Orientation = Orientation.Vertical;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 0);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 0);
							newMarginPanel.SetValue(Grid.ColumnSpanProperty, (int) 3);
							innerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Column 2 of the inner grid is the auto-width column right of the text
						// area.
						case EditorViewMarginPlacement.ScrollableRight:
							newMarginPanel.Orientation = Orientation.Horizontal;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 1);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 2);
							innerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Row 2 is the inner grid's auto-height bottom row, spanning all three
						// columns so it runs under the side margins too.
						case EditorViewMarginPlacement.ScrollableBottom:
							newMarginPanel.Orientation = Orientation.Vertical;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 2);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 0);
							newMarginPanel.SetValue(Grid.ColumnSpanProperty, (int) 3);
							innerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Row 1 with a row span of 2 covers both the inner grid row and the
						// horizontal scroll bar row (row 2) of the outer grid, so a fixed left
						// margin runs the full height beside both.
						case EditorViewMarginPlacement.FixedLeft:
							newMarginPanel.Orientation = Orientation.Horizontal;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 1);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 0);
							newMarginPanel.SetValue(Grid.RowSpanProperty, (int) 2);
							outerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Spanning all four outer columns places the fixed top margin above the
						// inner grid, the vertical scroll bar column and the fixed right column.
						case EditorViewMarginPlacement.FixedTop:
							newMarginPanel.Orientation = Orientation.Vertical;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 0);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 0);
							newMarginPanel.SetValue(Grid.ColumnSpanProperty, (int) 4);
							outerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Column 3 lies right of the vertical scroll bar in column 2, and the row
						// span of 2 lets it reach alongside the horizontal scroll bar row.
						case EditorViewMarginPlacement.FixedRight:
							newMarginPanel.Orientation = Orientation.Horizontal;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 1);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 3);
							newMarginPanel.SetValue(Grid.RowSpanProperty, (int) 2);
							outerGrid.Children.Add(newMarginPanel);
						break;
					    
						// Row 3 is below the horizontal scroll bar row, so a fixed bottom margin
						// sits under the scroll bars across all four columns.
						case EditorViewMarginPlacement.FixedBottom:
							newMarginPanel.Orientation = Orientation.Vertical;
							newMarginPanel.SetValue(Grid.RowProperty, (int) 3);
							newMarginPanel.SetValue(Grid.ColumnProperty, (int) 0);
							newMarginPanel.SetValue(Grid.ColumnSpanProperty, (int) 4);
							outerGrid.Children.Add(newMarginPanel);
						break;		
					}
				}
				return marginPanels[index];
			}
			return null;
		}

		/// <summary>
		/// Empties and detaches the panel for one placement and clears its slot, so the next
		/// GetMarginPanel call for that placement builds a fresh panel; a missing array or empty
		/// slot makes this a no-op.
		/// </summary>
		private void RemoveMarginPanel(EditorViewMarginPlacement placement)
		{
			if (marginPanels == null)
			{
				return;
			}

			var tag = marginPanels[(int)placement];
			if (tag == null)
			{
				return;
			}
			
		    // Children are cleared first, so the margin elements are released from the panel
		    // before the panel itself leaves the visual tree.
		    tag.Children.Clear();

			// Scrollable panels were added to innerGrid and fixed ones to outerGrid, so removal
			// must look in the grid the matching GetMarginPanel case used.
			switch (placement)
			{
			    case EditorViewMarginPlacement.ScrollableLeft:
			    case EditorViewMarginPlacement.ScrollableTop:
			    case EditorViewMarginPlacement.ScrollableRight:
			    case EditorViewMarginPlacement.ScrollableBottom:
					// The Contains check limits removal to a panel that is still a child of the
					// grid.
					if (innerGrid.Children.Contains(tag))
					{
						innerGrid.Children.Remove(tag);
					}
				break;

			    case EditorViewMarginPlacement.FixedLeft:
			    case EditorViewMarginPlacement.FixedTop:
			    case EditorViewMarginPlacement.FixedRight:
			    case EditorViewMarginPlacement.FixedBottom:
					if (outerGrid.Children.Contains(tag))
					{
						outerGrid.Children.Remove(tag);
					}
				break;		
			}
			
			marginPanels[(int)placement] = null;
		}

		/// <summary>
		/// Removes every margin panel, then empties the margin collection; marginCollection must be
		/// non-null here.
		/// </summary>
		private void ClearMargins()
		{
			// This runs before any panel is emptied, so it still sees the margins in place.
			OnMarginsDestroyed();

			if (marginPanels != null)
			{
				for (var i = 0; i < marginPanels.Length; i++)
				{
					RemoveMarginPanel((EditorViewMarginPlacement)i);
				}
			}
			
			marginCollection.Clear();
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void CreateLayout()
		{
			// Create the layout panes
			innerGrid = new Grid();
			// Inner grid is 3 by 3: auto-sized edge rows and columns hold scrollable margins, and
			// the star-sized center cell (row 1, column 1) holds the text area.
			innerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			innerGrid.RowDefinitions.Add(new RowDefinition());
			innerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			innerGrid.ColumnDefinitions.Add(new ColumnDefinition());
			innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			// Outer grid is 4 by 4: row 0 fixed top margins, row 1 the inner grid, row 2 the
			// horizontal scroll bar, row 3 fixed bottom margins; columns run fixed left, inner
			// grid, vertical scroll bar, fixed right.
			outerGrid = new Grid();
			outerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			outerGrid.RowDefinitions.Add(new RowDefinition());
			outerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			outerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition());
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

			// Add the inner grid
			Grid.SetRow(innerGrid, 1);
			Grid.SetColumn(innerGrid, 1);
			outerGrid.Children.Add(innerGrid);

			// The background border shares the text cell with the canvas and is added before it,
			// so it is drawn behind the text layers.
			backgroundBorder = new Border() { Cursor = Cursors.IBeam };
			backgroundBorder.SetBinding(Border.BackgroundProperty, new Binding(nameof(EditorView.SyntaxEditor)) { Source = SyntaxEditor, Mode = BindingMode.OneWay });
			Grid.SetRow(backgroundBorder, 1);
			Grid.SetColumn(backgroundBorder, 1);
			innerGrid.Children.Add(backgroundBorder);

			// ClipToBounds keeps layer content that is scrolled outside the canvas from drawing
			// over the surrounding margins.
			scrollableCanvas = new Canvas { ClipToBounds = true };
			Grid.SetRow(scrollableCanvas, 1);
			Grid.SetColumn(scrollableCanvas, 1);
			innerGrid.Children.Add(scrollableCanvas);

			// ScaleX and ScaleY are bound to the same animated zoom property, so zoom is uniform;
			// because it is a LayoutTransform on innerGrid, layout is re-measured at the new
			// scale, while fixed margins and scroll bars in the outer grid keep their size.
			var transform = new ScaleTransform();
			BindingOperations.SetBinding(transform, ScaleTransform.ScaleXProperty, new Binding() { Source = SyntaxEditor, Path = new PropertyPath(QuaneniaSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor.ZoomLevelAnimatedProperty) });
			BindingOperations.SetBinding(transform, ScaleTransform.ScaleYProperty, new Binding() { Source = SyntaxEditor, Path = new PropertyPath(QuaneniaSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor.ZoomLevelAnimatedProperty) });
			innerGrid.LayoutTransform = transform;

			layerStack = new TextViewLayerStack { Cursor = Cursors.IBeam };
			// The selection and caret are built here with a reference to this view, so they do not
			// exist until CreateLayout has run.
			selection = new EditorViewSelection(this);
			backgroundLayer = new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.TextAreaContentLayer(false);
			// The background layer is added to the stack before the foreground layer.
			layerStack.AddViewLayer(backgroundLayer);
			foregroundLayer = new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.TextAreaContentLayer(true);
			layerStack.AddViewLayer(foregroundLayer);
			caret = new QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation.EditorViewCaret(this);

			// The layer stack sits on the clipping canvas rather than directly in the grid cell.
			scrollableCanvas.Children.Add(layerStack); // Add the text area layer stack
			scrollableCanvas.SizeChanged += OnScrollableCanvasSizeChanged;

			// Add the scroll bar corner block
			var scrollBarBlock = new ScrollBarBlock();
			// Row 2, column 2 is the corner where the horizontal and vertical scroll bar areas
			// meet.
			Grid.SetRow(scrollBarBlock, 2);
			Grid.SetColumn(scrollBarBlock, 2);
			outerGrid.Children.Add(scrollBarBlock);

			// Add the horizontal scroll bar container
			var horizontalScrollBarTrayContainer = new ScrollBarTrayContainer();
			// Columns are splitter, left tray, star-sized scroll bar, right tray, so the scroll
			// bar takes whatever width the trays leave.
			horizontalScrollBarTrayContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			horizontalScrollBarTrayContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			horizontalScrollBarTrayContainer.ColumnDefinitions.Add(new ColumnDefinition());
			horizontalScrollBarTrayContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

			Grid.SetRow(horizontalScrollBarTrayContainer, 2);
			Grid.SetColumn(horizontalScrollBarTrayContainer, 1);
			outerGrid.Children.Add(horizontalScrollBarTrayContainer);

			// Add side splitter
			var sideZeroSizeContentControl = new ZeroSizeContentControl() { HasHeight = false, VerticalContentAlignment = VerticalAlignment.Stretch };
			var sideScrollBarSplitter = new ScrollBarSplitter() { Orientation = System.Windows.Controls.Orientation.Vertical };
			// The splitter beside the horizontal scroll bar follows CanSplitVertically; the
			// converter maps false to Collapsed, so the splitter takes no space when splitting is
			// off.
			sideScrollBarSplitter.SetBinding(VisibilityProperty, new Binding(nameof(EditorView.CanSplitVertically)) { Source = this, Mode = BindingMode.OneWay, Converter = new BooleanToVisibilityConverter() });
			sideZeroSizeContentControl.Content = sideScrollBarSplitter;
			horizontalScrollBarTrayContainer.Children.Add(sideZeroSizeContentControl);

			// Add left scroll bar tray
			var leftScrollBarTray = new ScrollBarTray() { Orientation = Orientation.Horizontal };
			Grid.SetColumn(leftScrollBarTray, 1);
			// All four trays bind their ContentTemplate one way to the same SyntaxEditor template
			// property, so changing it on the editor restyles every tray together.
			leftScrollBarTray.SetBinding(ContentControl.ContentTemplateProperty, new Binding() { Source = SyntaxEditor, Path = new PropertyPath(QuaneniaSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor.SyntaxEditorScrollBarTrayTemplateProperty), Mode = BindingMode.OneWay });
			horizontalScrollBarTrayContainer.Children.Add(leftScrollBarTray);

			// Add horizontal scroll bar
			var horizontalScrollBarView = scrollBarManager.CreateHorizontalScrollBar();
			Grid.SetColumn(horizontalScrollBarView, 2);
			horizontalScrollBarTrayContainer.Children.Add(horizontalScrollBarView);

			// Add right scroll bar tray
			var rightScrollBarTray = new ScrollBarTray() { Orientation = Orientation.Horizontal };
			Grid.SetColumn(rightScrollBarTray, 3);
			rightScrollBarTray.SetBinding(ContentControl.ContentTemplateProperty, new Binding() { Source = SyntaxEditor, Path = new PropertyPath(QuaneniaSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor.SyntaxEditorScrollBarTrayTemplateProperty), Mode = BindingMode.OneWay });
			horizontalScrollBarTrayContainer.Children.Add(rightScrollBarTray);

			// Add the vertical scroll bar container
			var verticalScrollBarTrayContainer = new ScrollBarTrayContainer();
			// Rows mirror the horizontal container: splitter, top tray, star-sized scroll bar,
			// bottom tray.
			verticalScrollBarTrayContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			verticalScrollBarTrayContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			verticalScrollBarTrayContainer.RowDefinitions.Add(new RowDefinition());
			verticalScrollBarTrayContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

			Grid.SetRow(verticalScrollBarTrayContainer, 1);
			Grid.SetColumn(verticalScrollBarTrayContainer, 2);
			outerGrid.Children.Add(verticalScrollBarTrayContainer);

			// Add top splitter
			var topZeroSizeContentControl = new ZeroSizeContentControl() { HasWidth = false, HorizontalContentAlignment = HorizontalAlignment.Stretch };
			var topScrollBarSplitter = new ScrollBarSplitter() { Orientation = Orientation.Horizontal };
			// The splitter above the vertical scroll bar follows CanSplitHorizontally, which is
			// the opposite pairing from the side splitter.
			topScrollBarSplitter.SetBinding(VisibilityProperty, new Binding(nameof(EditorView.CanSplitHorizontally)) { Source = this, Mode = BindingMode.OneWay, Converter = new BooleanToVisibilityConverter() });
			topZeroSizeContentControl.Content = topScrollBarSplitter;
			verticalScrollBarTrayContainer.Children.Add(topZeroSizeContentControl);

			// Add top scroll bar tray
			var topScrollBarTray = new ScrollBarTray() { Orientation = Orientation.Vertical };
			Grid.SetRow(topScrollBarTray, 1);
			topScrollBarTray.SetBinding(ContentControl.ContentTemplateProperty, new Binding() { Source = SyntaxEditor, Path = new PropertyPath(QuaneniaSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor.SyntaxEditorScrollBarTrayTemplateProperty), Mode = BindingMode.OneWay });
			verticalScrollBarTrayContainer.Children.Add(topScrollBarTray);

			// Add vertical scroll bar
			var verticalScrollBarView = scrollBarManager.CreateVerticalScrollBar();
			Grid.SetRow(verticalScrollBarView, 2);
			verticalScrollBarTrayContainer.Children.Add(verticalScrollBarView);

			// Add bottom scroll bar tray
			var bottomScrollBarTray = new ScrollBarTray() { Orientation = Orientation.Vertical };
			Grid.SetRow(bottomScrollBarTray, 3);
			bottomScrollBarTray.SetBinding(ContentControl.ContentTemplateProperty, new Binding() { Source = SyntaxEditor, Path = new PropertyPath(QuaneniaSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor.SyntaxEditorScrollBarTrayTemplateProperty), Mode = BindingMode.OneWay });
			verticalScrollBarTrayContainer.Children.Add(bottomScrollBarTray);

			// The outer grid becomes the content only after the whole tree is built, so the view
			// never shows a partial layout.
			Content = outerGrid; // Add the outer grid
		}

	}
}
