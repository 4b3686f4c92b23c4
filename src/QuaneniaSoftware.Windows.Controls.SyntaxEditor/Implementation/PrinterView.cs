using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Compatibility = QuaneniaSoftware.Compatibility;
using Text = QuaneniaSoftware.Text;
using SyntaxEditor = QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using Adornments = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Adornments;
using Margins = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins;
using PrinterViewMarginPlacement = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins.PrinterViewMarginPlacement;
using Implementation = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using Primitives = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives;
using Events = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.Events;
using IntelliPrompt = QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using TextFormatting = QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;
using QuaneniaSoftware.Text.Utility;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {
	/////////////////////////////////////////////////////////////////////////////////////////////////////
	// PrinterView
	/////////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Describes a text view for a specific <see cref="SyntaxEditor"/> page that may be printed.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal class PrinterView : Primitives.TextView, IPrinterView, ITextViewLineFormattingOptions {
		/// <summary>
		/// Defines the state flags of the view.
		/// </summary>
		#region Flags Enumeration

		/// <summary>
		/// Represents the state flags of the view.
		/// </summary>
		[Flags]
		private enum Flags {
			/// <summary>The <see cref="AreMarginsArranged"/> flag is applied.</summary>
			AreMarginsArranged = 0x0010,
			/// <summary>The <see cref="AreViewLinesLaidOut"/> flag is applied.</summary>
			AreViewLinesLaidOut = 0x0020
		}
		#endregion

		/// <summary>
		/// Represents a manager of flags. 
		/// </summary>
		#region FlagManager Class

		/// <summary>
		/// Represents a manager of flags. 
		/// </summary>
		private class FlagManager {
			private PrinterView.Flags flags;

			/// <summary>
			/// Initializes a new instance of the <see cref="FlagManager"/> class.
			/// </summary>
			public FlagManager() {
			}
			/// <summary>
			/// Determines if the specified flag is set.
			/// </summary>
			/// <param name="flag">The flag to check.</param>
			/// <returns>
			/// <c>true</c> if the flag is set; otherwise, <c>false</c>.
			/// </returns>
			internal bool IsSet(Flags flag) {
				return ((this.flags & flag) == flag);
			}
			/// <summary>
			/// Sets the specified flag.
			/// </summary>
			/// <param name="flag">The flag.</param>
			/// <param name="isSet">A value indicating whether to set the flag.</param>
			internal void Set(Flags flag, bool isSet) {
				if (isSet)
					this.flags |= flag;
				else
					this.flags &= ~flag;
			}
		}
		#endregion

		private Text.Tagging.ITagAggregator<Text.Tagging.IClassificationTag> classificationTagAggregator;
		private FlagManager debugFlags = new FlagManager();
		private Text.Tagging.ITagAggregator<Text.Tagging.IIntraTextSpacerTag> intraTextSpacerAggregator;
		private Text.TextPosition firstVisiblePosition = new Text.TextPosition(0, 0);
		private Margins.Implementation.PrinterViewMarginCollection margins = new Margins.Implementation.PrinterViewMarginCollection();
		private Primitives.TextView.MarginPanel[] marginPanels;
		private Grid rootGrid;
		private Canvas scrollableCanvas;
		private TextViewLayerStack viewLayerStack;
		private TextAreaContentLayer viewLayerTextAreaContent;
		private TextAreaContentLayer viewLayerWhitespace;

		private ObservableCollection<IPrinterViewLine> viewLinesBacking;
		private PrinterViewLineCollection viewLines;
		private static readonly DependencyPropertyKey PageCountPropertyKey;
		private static readonly DependencyPropertyKey PageNumberPropertyKey;
		/// <summary>
		/// Identifies the <see cref="PageCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty;
		/// <summary>
		/// Identifies the <see cref="PageNumber"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PageNumberProperty;

		/// <summary>
		/// Initializes static members of the <see cref="PrinterView"/> class.
		/// </summary>
		static PrinterView() {
			// PageCount
			PageCountPropertyKey = Compatibility.DependencyPropertyEx.RegisterReadOnly("PageCount",
				typeof(int), typeof(PrinterView), new FrameworkPropertyMetadata(0));
			PageCountProperty = PageCountPropertyKey.DependencyProperty;
			// PageNumber
			PageNumberPropertyKey = Compatibility.DependencyPropertyEx.RegisterReadOnly("PageNumber",
				typeof(int), typeof(PrinterView), new FrameworkPropertyMetadata(0));
			PageNumberProperty = PageNumberPropertyKey.DependencyProperty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrinterView"/> class.
		/// </summary>
		/// <param name="syntaxEditor">The owning <see cref="SyntaxEditor"/>.</param>
		/// <param name="snapshot">The snapshot to print.</param>
		/// <param name="pageNumber">The page number of the view.</param>
		public PrinterView(SyntaxEditor syntaxEditor, Text.ITextSnapshot snapshot, int pageNumber) : base(syntaxEditor, snapshot) {
			this.PageNumber = pageNumber;
			this.ViewLineLayoutManager.LayoutRequested += new EventHandler(this.OnViewLineLayoutManagerLayoutRequested);
			this.viewLinesBacking = new ObservableCollection<IPrinterViewLine>();
			this.viewLines = new PrinterViewLineCollection(this.viewLinesBacking);
			this.InitializeLayout();
			this.InitializeMargins();
		}

		#region PrinterView

		/// <summary>
		/// Closes the view and releases its margins.
		/// </summary>
		internal void Close() {
			this.ViewLineLayoutManager.LayoutRequested -= new EventHandler(this.OnViewLineLayoutManagerLayoutRequested);

			// Notify that the view was closed
			SyntaxEditor syntaxEditor = this.SyntaxEditor;
			TextViewEventArgs eventArgs = new TextViewEventArgs(this);
			eventArgs.RoutedEvent = SyntaxEditor.ViewClosedEvent;
			eventArgs.Source = this.SyntaxEditor;
			syntaxEditor.RaiseEvent(eventArgs);

			this.ReleaseResources();
			this.DestroyMarginPanels();
		}

		/// <summary>
		/// Gets the tag aggregator for classification tags.
		/// </summary>
		/// <value>The tag aggregator for classification tags.</value>
		internal Text.Tagging.ITagAggregator<Text.Tagging.IClassificationTag> ClassificationTagAggregator {
			get {
				if (this.classificationTagAggregator == null)
					this.classificationTagAggregator = this.CreateTagAggregator<Text.Tagging.IClassificationTag>();
				return this.classificationTagAggregator;
			}
		}

		/// <summary>
		/// Gets the tag aggregator for intra-text spacer tags.
		/// </summary>
		/// <value>The tag aggregator for intra-text spacer tags.</value>
		internal Text.Tagging.ITagAggregator<Text.Tagging.IIntraTextSpacerTag> IntraTextSpacerTagAggregator {
			get {
				if (this.intraTextSpacerAggregator == null)
					this.intraTextSpacerAggregator = this.CreateTagAggregator<Text.Tagging.IIntraTextSpacerTag>();
				return this.intraTextSpacerAggregator;
			}
		}

		/// <summary>
		/// Creates a new margin panel.
		/// </summary>
		/// <param name="placement">The placement of the panel.</param>
		/// <returns>
		/// The new margin panel.
		/// </returns>
		private Primitives.TextView.MarginPanel CreateMarginPanel(PrinterViewMarginPlacement placement) {
			Primitives.TextView.MarginPanel result;

			#region Create and Insert Left-To-Right Panels

			if ((placement == PrinterViewMarginPlacement.Left) || (placement == PrinterViewMarginPlacement.Right)) {
				if (this.marginPanels == null)
					return null;

				// Create only if needed
				int index = (int)placement;
				if (this.marginPanels[index] == null) {
					result = new Primitives.TextView.MarginPanel();
					this.marginPanels[index] = result;

					result.Orientation = Orientation.Horizontal;
					if (placement == PrinterViewMarginPlacement.Left) {
						// Left panel
						Grid.SetRow(result, 1);
						Grid.SetColumn(result, 0);
						this.rootGrid.Children.Add(result);
					} else {
						// Right panel
						Grid.SetRow(result, 1);
						Grid.SetColumn(result, 2);
						this.rootGrid.Children.Add(result);
					}
				} else
					return this.marginPanels[index];
			}
			#endregion

			#region Create and Insert Top-To-Bottom Panels

			else {
				if (this.marginPanels == null)
					return null;

				// Create only if needed
				int index = (int)placement;
				if (this.marginPanels[index] == null) {
					result = new Primitives.TextView.MarginPanel();
					this.marginPanels[index] = result;

					result.Orientation = Orientation.Vertical;
					if (placement == PrinterViewMarginPlacement.Top) {
						// Top panel
						Grid.SetRow(result, 0);
						Grid.SetColumn(result, 0);
						Grid.SetColumnSpan(result, 3);
						this.rootGrid.Children.Add(result);
					} else {
						// Bottom panel
						Grid.SetRow(result, 2);
						Grid.SetColumn(result, 0);
						Grid.SetColumnSpan(result, 3);
						this.rootGrid.Children.Add(result);
					}
				} else
					return this.marginPanels[index];
			}
			#endregion

			return result;
		}
		/// <summary>
		/// Destroys a margin panel.
		/// </summary>
		/// <param name="placement">The placement to destroy.</param>
		private void DestroyMarginPanel(PrinterViewMarginPlacement placement) {
			if (this.marginPanels != null) {
				Primitives.TextView.MarginPanel panel = this.marginPanels[(int)placement];
				if (panel != null) {
					panel.Children.Clear();
					if (this.rootGrid.Children.Contains(panel))
						this.rootGrid.Children.Remove(panel);
				}
				this.marginPanels[(int)placement] = null;
			}
		}
		/// <summary>
		/// Destroys margin panels.
		/// </summary>
		private void DestroyMarginPanels() {
			this.ResetMargins();

			if (this.marginPanels != null) {
				for (int scan = 0; scan < this.marginPanels.Length; scan++)
					this.DestroyMarginPanel((PrinterViewMarginPlacement)scan);
			}

			this.margins.Clear();
		}
		/// <summary>
		/// Creates the layout of the current object.
		/// </summary>
		private void InitializeLayout() {
			#region Build Layout Structure

			this.rootGrid = new Grid();

			this.rootGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			this.rootGrid.RowDefinitions.Add(new RowDefinition());
			this.rootGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

			this.rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			this.rootGrid.ColumnDefinitions.Add(new ColumnDefinition());
			this.rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

			// Scrollable canvas
			this.scrollableCanvas = new Canvas();
			this.scrollableCanvas.ClipToBounds = true;
			Grid.SetRow(this.scrollableCanvas, 1);
			Grid.SetColumn(this.scrollableCanvas, 1);
			this.rootGrid.Children.Add(this.scrollableCanvas);

			// Create our layer stack
			this.viewLayerStack = new TextViewLayerStack();
			// Create the layers
			this.viewLayerTextAreaContent = new TextAreaContentLayer(false);
			this.viewLayerStack.AddViewLayer(this.viewLayerTextAreaContent);
			this.viewLayerWhitespace = new TextAreaContentLayer(true);
			this.viewLayerStack.AddViewLayer(this.viewLayerWhitespace);
			this.scrollableCanvas.Children.Add(this.viewLayerStack);

			this.scrollableCanvas.SizeChanged += new SizeChangedEventHandler(this.OnScrollableCanvasSizeChanged);

			this.Content = this.rootGrid;
			#endregion
		}
		/// <summary>
		/// Initializes the margins.
		/// </summary>
		internal void InitializeMargins() {
			DestroyMarginPanels();
			this.marginPanels = new Primitives.TextView.MarginPanel[] { null, null, null, null };
			if (SyntaxEditor == null || SyntaxEditor.PrintSettings == null) {
				return;
			}

			#region Initialize Margin Views

			this.margins.Clear();
			foreach (Margins.IPrinterViewMarginFactory factory in this.SyntaxEditor.PrintSettings.ViewMarginFactories) {
				Margins.IPrinterViewMarginCollection viewMargins = factory.CreateMargins(this);
				if (viewMargins != null) {
					foreach (Margins.IPrinterViewMargin viewMargin in viewMargins) {
						this.margins.Add(viewMargin);
					}
				}
			}
			#endregion

			#region Initialize Margin Panels

			foreach (PrinterViewMarginPlacement placement in System.Enum.GetValues(typeof(PrinterViewMarginPlacement))) {
				Margins.IPrinterViewMargin[] margins = this.margins.Get(placement);
				if (margins.Length > 0) {
					Primitives.TextView.MarginPanel panel = this.CreateMarginPanel(placement);

					// Sort ascending
					margins = OrderableHelper.Sort<Margins.IPrinterViewMargin>(margins);

					// Left and top panels show the margins in reverse sorted order
					if ((placement == PrinterViewMarginPlacement.Left) || (placement == PrinterViewMarginPlacement.Top))
						Array.Reverse(margins);

					foreach (Margins.IPrinterViewMargin margin in margins)
						panel.Children.Add(margin.VisualElement);
				}
			}
			#endregion
		}

		/// <summary>
		/// Called when the size of the scrollable canvas changes.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="SizeChangedEventArgs"/> that contains the event data.</param>
		private void OnScrollableCanvasSizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
			this.viewLayerStack.Width = this.scrollableCanvas.ActualWidth;
			this.viewLayerStack.Height = this.scrollableCanvas.ActualHeight;

			// If height changes, re-perform line layout to trigger view lines realization
			if (e.PreviousSize.Height != e.NewSize.Height)
				this.InvalidateViewLines();

			// If width changes, update word wrap or arrange the view layers
			if (e.PreviousSize.Width != e.NewSize.Width) {
				if (this.SyntaxEditor.IsWordWrapEnabled)
					this.InvalidateWordWrap();
				else
					this.ArrangeViewLayers();
			}
		}

		/// <summary>
		/// Called when the layout manager requests a layout operation.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		private void OnViewLineLayoutManagerLayoutRequested(object sender, System.EventArgs e) {
			this.InvalidateViewLines();
		}

		/// <summary>
		/// Performs the actual realization of view lines.
		/// </summary>
		internal void RealizeViewLines() {
			List<PrinterViewLine> previousViewLines = null;
			List<double> previousViewLinesTops = null;

			// If the layer stack has not been sized yet, wait
			if (Double.IsNaN(this.viewLayerStack.Width))
				return;

			// If lines are laying out, do not reenter
			if (this.debugFlags.IsSet(Flags.AreViewLinesLaidOut))
				return;
			this.debugFlags.Set(Flags.AreViewLinesLaidOut, true);

			#region Update Collection Information

			// Get the previous line information
			previousViewLines = new List<PrinterViewLine>(this.viewLinesBacking.Count);
			previousViewLinesTops = new List<double>(this.viewLinesBacking.Count);
			for (int scan = 0; scan < this.viewLinesBacking.Count; scan++) {
				previousViewLines.Add((PrinterViewLine)this.viewLinesBacking[scan]);
				previousViewLinesTops.Add(previousViewLines[scan].Bounds.Top);
			}
			#endregion

			try {

				#region Perform Layout

				// Create a new view line layout collection
				Rect viewportBounds = this.TransformToTextArea(this.TextAreaViewportBounds);

				ViewLineLayoutCollection layouts = this.ViewLineLayoutManager.LayoutView(this,
					this.ClassificationTagAggregator,
					this.IntraTextSpacerTagAggregator,
					new Size(viewportBounds.Width, viewportBounds.Height),
					this.firstVisiblePosition,
					true
					);
				#endregion

				#region Create and Initialize PrinterViewLines

				CreateViewLine<PrinterViewLine> createViewLineMethod = new CreateViewLine<PrinterViewLine>(this.CreatePrinterViewLine);

				this.viewLinesBacking.Clear();
				for (int scan = 0; scan < layouts.Count; scan++) {
					TextFormatting.TextViewLineLayout layout = layouts[scan];

					// Create and initialize the realized line
					if (scan < layouts.GetVisibleLineCount()) {
						PrinterViewLine line = Primitives.TextView.InitializePrinterViewLine<PrinterViewLine>(previousViewLines, previousViewLinesTops, layout, createViewLineMethod);
						this.viewLinesBacking.Add(line);
					}
				}
				#endregion

				#region Mark View Lines as Removed

				foreach (PrinterViewLine line in previousViewLines)
					line.Change = TextViewLineChange.Removed;
				#endregion

				#region Update Text View Information

				this.viewLayerTextAreaContent.OnLayoutChanged(layouts);
				this.viewLayerWhitespace.OnLayoutChanged(layouts);

				// Always ensure the visuals are arranged
				this.ArrangeViewLayers();

				this.viewLayerStack.Snapshot = this.CurrentSnapshot;
				#endregion

			} finally {
				this.debugFlags.Set(Flags.AreViewLinesLaidOut, false);
				this.debugFlags.Set(Flags.AreMarginsArranged, false);
			}

			// Raise view line layout
			this.RaiseTextAreaLayoutEvent(new TextViewTextAreaLayoutEventArgs(this, previousViewLines));
		}

		/// <summary>
		/// Arranges the realized view lines within the view layers.
		/// </summary>
		private void ArrangeViewLayers() {
			if (this.viewLinesBacking != null) {
				Rect viewportRect = new Rect(0, 0, this.viewLayerStack.Width, this.viewLayerStack.Height);

				foreach (PrinterViewLine viewLine in this.viewLinesBacking) {
					if (viewLine.Layout != null) {
						viewLine.Layout.Render(this, viewportRect);
					}
				}
			}
		}

		/// <summary>
		/// Marks the view lines as out of date and invalidates the arrangement.
		/// </summary>
		private void InvalidateViewLines() {
			this.debugFlags.Set(Flags.AreMarginsArranged, true);
			this.InvalidateArrange();
		}

		/// <summary>
		/// Realizes the view lines and arranges the content.
		/// </summary>
		/// <param name="arrangeBounds">The final area within the parent that this element should use to arrange itself and its children.</param>
		/// <returns>The actual size used.</returns>
		protected override Size ArrangeOverride(Size arrangeBounds) {
			this.RealizeViewLines();
			base.ArrangeOverride(arrangeBounds);
			return arrangeBounds;
		}

		/// <summary>
		/// Creates a <see cref="PrinterViewLine"/> object.
		/// </summary>
		/// <param name="layout">The <see cref="TextFormatting.TextViewLineLayout"/> in use by the view line.</param>
		/// <returns>
		/// A <see cref="PrinterViewLine"/> object.
		/// </returns>
		private PrinterViewLine CreatePrinterViewLine(TextFormatting.TextViewLineLayout layout) {
			return new PrinterViewLine(this, layout);
		}

		/// <summary>
		/// Returns the <see cref="Adornments.IAdornmentLayer"/> for the specified <see cref="Adornments.AdornmentLayerDefinition"/>.
		/// </summary>
		/// <param name="layerDefinition">The <see cref="Adornments.AdornmentLayerDefinition"/> for which to retrieve the <see cref="Adornments.IAdornmentLayer"/>.</param>
		/// <returns>
		/// A <see cref="Adornments.IAdornmentLayer"/> object.
		/// </returns>
		public Adornments.IAdornmentLayer GetAdornmentLayer(Adornments.AdornmentLayerDefinition layerDefinition) {
			if (layerDefinition == null)
				throw new ArgumentNullException("layerDefinition");

			// Try to find
			ITextViewLayer layer = this.viewLayerStack.FindViewLayer(layerDefinition.Key);
			if (layer != null)
				return layer as Adornments.IAdornmentLayer;

			CustomAdornmentLayer newLayer = new CustomAdornmentLayer(this, layerDefinition);
			this.viewLayerStack.AddViewLayer(newLayer);
			return newLayer;
		}
		#endregion

		#region IPrinterView Members

		/// <summary>
		/// Returns the collection of visible view lines.
		/// </summary>
		/// <returns>
		/// A read-only collection of visible view lines.
		/// </returns>
		ITextViewLineCollection ITextView.VisibleViewLines {
			get { return this.viewLines.ToTextViewLineCollection(); }
		}

		#region Properties

		/// <summary>
		/// Provides information on which <see cref="ICollapsedReplacementRenderer"/> objects are available
		/// for this view and which are visible.
		/// </summary>
		/// <returns>
		/// <see langword="null"/>; printing does not allow <see cref="ICollapsedReplacementRenderer"/> objects.
		/// </returns>
		public ICollapsedRegionManager CollapsedRegionManager {
			get { return null; }
		}

		/// <summary>
		/// Creates a <see cref="Text.Tagging.ITagAggregator{T}"/> instance for the specified tag type.
		/// </summary>
		/// <typeparam name="T">The tag type.</typeparam>
		/// <returns>A <see cref="Text.Tagging.ITagAggregator{T}"/> instance for the specified tag type.</returns>
		public override Text.Tagging.ITagAggregator<T> CreateTagAggregator<T>() {
			return new PrinterViewTagAggregator<T>(this);
		}

		/// <summary>
		/// Gets or sets the position from which to print.
		/// </summary>
		/// <value>The position where printing begins.</value>
		public Text.TextPosition FirstVisiblePosition {
			get { return this.firstVisiblePosition; }
			set {
				if (this.firstVisiblePosition != value) {
					this.firstVisiblePosition = value;
					this.RealizeViewLines();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether whitespace characters are displayed.
		/// </summary>
		/// <value><see langword="true"/> if whitespace is displayed; otherwise, <see langword="false"/>.</value>
		public bool IsWhitespaceVisible {
			get {
				if (this.SyntaxEditor.PrintSettings == null) {
					return false;
				}
				return SyntaxEditor.PrintSettings.IsWhitespaceVisible;
			}
		}

		/// <summary>
		/// Gets the collection of <see cref="IPrinterViewMargin"/> objects.
		/// </summary>
		/// <value>A <see cref="Margins.IPrinterViewMarginCollection"/> instance that contains zero or more <see cref="IPrinterViewMargin"/> objects.</value>
		public Margins.IPrinterViewMarginCollection Margins {
			get { return this.margins; }
		}

		/// <summary>
		/// Gets the number of pages that will printed for this view, or zero if not yet calculated.
		/// </summary>
		/// <value>An <see cref="Int32"/> that specifies the number of pages that will printed for this view, or zero if not yet calculated.</value>
		public int PageCount {
			get { return (int)GetValue(PageCountProperty); }
			internal set { SetValue(PageCountPropertyKey, value); }
		}

		/// <summary>
		/// Gets the current page number, internally zero based.
		/// </summary>
		/// <value>An <see cref="Int32"/> that specifies the current page number, internally zero based.</value>
		public int PageNumber {
			get { return (int)GetValue(PageNumberProperty); }
			internal set { SetValue(PageNumberPropertyKey, value); }
		}

		/// <summary>
		/// Gets the bounds of the text area viewport, in pixels.
		/// </summary>
		/// <value>An <see cref="Rect"/> structure, in layout space, that corresponds to the bounds of the text area viewport.</value>
		public Rect TextAreaViewportBounds {
			get {
				return VisualHelper.GetTransformToAncestor(this.scrollableCanvas, this).TransformBounds(new Rect(new Point(0, 0), this.scrollableCanvas.RenderSize));
			}
		}

		#endregion

		#region TransformFromTextArea

		/// <summary>
		/// Transforms the specified point to another <see cref="TextView"/>'s coordinate space.
		/// </summary>
		/// <param name="location">The point to transform.</param>
		/// <returns>
		/// A <see cref="Point"/> structure in the current visual object's coordinate space that corresponds to the specified point.
		/// </returns>
		public Point TransformFromTextArea(Point location) {
			return VisualHelper.GetTransformToAncestor(this.viewLayerStack, this).Transform(location);
		}
		/// <summary>
		/// Transforms the specified bounds to another <see cref="TextView"/>'s coordinate space.
		/// </summary>
		/// <param name="bounds">The bounds to transform.</param>
		/// <returns>
		/// A <see cref="Rect"/> structure that is bounds of the transformed <paramref name="bounds"/>.
		/// </returns>
		public Rect TransformFromTextArea(Rect bounds) {
			return VisualHelper.GetTransformToAncestor(this.viewLayerStack, this).TransformBounds(bounds);
		}
		#endregion

		#region TransformToTextArea

		/// <summary>
		/// Transforms the specified location to another <see cref="TextView"/>'s coordinate space.
		/// </summary>
		/// <param name="location">The point to transform.</param>
		/// <returns>
		/// A <see cref="Point"/> structure in the other visual object's coordinate space that corresponds to the specified point.
		/// </returns>
		public Point TransformToTextArea(Point location) {
			return VisualHelper.GetTransformToDescendant(this, this.viewLayerStack).Transform(location);
		}

		/// <summary>
		/// Transforms the specified bounds to another <see cref="TextView"/>'s coordinate space.
		/// </summary>
		/// <param name="bounds">The bounds to transform.</param>
		/// <returns>
		/// A <see cref="Rect"/> structure that is bounds of the transformed <paramref name="bounds"/>.
		/// </returns>
		public Rect TransformToTextArea(Rect bounds) {
			return VisualHelper.GetTransformToDescendant(this, this.viewLayerStack).TransformBounds(bounds);
		}
		#endregion

		/// <summary>
		/// Gets an <see cref="ITextViewLineFormattingOptions"/> object.
		/// </summary>
		/// <value>An <see cref="ITextViewLineFormattingOptions"/> object.</value>
		public ITextViewLineFormattingOptions ViewLineFormattingOptions {
			get { return this; }
		}

		/// <summary>
		/// Returns the collection of realized view lines.
		/// </summary>
		/// <value>The <see cref="IPrinterViewLineCollection"/> instance that contains the visible view lines.</value>
		public IPrinterViewLineCollection VisibleViewLines {
			get { return this.viewLines; }
		}

		/// <summary>
		/// Gets the <see cref="WordWrapMode"/> for the current view.
		/// </summary>
		/// <value>The <see cref="WordWrapMode"/> for the current view.</value>
		public WordWrapMode WordWrapMode {
			get { return WordWrapMode.Word; }
		}
		#endregion
	}
}
