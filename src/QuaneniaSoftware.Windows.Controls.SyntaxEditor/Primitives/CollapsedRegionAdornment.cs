namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{


	#region CollapsedRegionAdornment

	/// <summary>
	/// An adornment control that is displayed in place of a collapsed outlining region.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class CollapsedRegionAdornment : System.Windows.Controls.ContentControl
	{

		// Fields
		private System.DateTime lastMouseDownTimeStamp = System.DateTime.Now.AddDays(-1);


		// The tagged snapshot range representing the collapsed region in the editor
		private QuaneniaSoftware.Text.Tagging.TagSnapshotRange<ITaggedOutlineCollapsedRegion> tag;


		// Methods

		/// <summary>
		/// Initializes the <see cref="CollapsedRegionAdornment"/> class.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static CollapsedRegionAdornment()
		{
			// Override metadata

			// Make this control not tabbable
			System.Windows.Controls.Control.IsTabStopProperty.OverrideMetadata(typeof(CollapsedRegionAdornment), new System.Windows.FrameworkPropertyMetadata(false));

			// Override the default style property
			System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CollapsedRegionAdornment), new System.Windows.FrameworkPropertyMetadata(typeof(CollapsedRegionAdornment)));

			// Make this control not focusable
			System.Windows.UIElement.FocusableProperty.OverrideMetadata(typeof(CollapsedRegionAdornment), new System.Windows.FrameworkPropertyMetadata(false));

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CollapsedRegionAdornment"/> class.
		/// </summary>
		/// <param name="tag">The editor snapshot range representing the collapsed region.</param>
		internal CollapsedRegionAdornment(QuaneniaSoftware.Text.Tagging.TagSnapshotRange<ITaggedOutlineCollapsedRegion> tag)
		{
			// Validate the parameters
			if (tag == null)
				throw new System.ArgumentNullException("tag");

			// Save the tag
			this.tag = tag;

		}

		/// <summary>
		/// Called before the MouseLeftButtonDown event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e == null)
				throw new System.ArgumentNullException("e");

			// Mark the event as handled
			e.Handled = true;

			// Handle potential double-click
			bool isDoubleClick = System.DateTime.Now.Subtract(this.lastMouseDownTimeStamp).TotalMilliseconds < NativeMethods.GetDoubleClickTime();
			this.lastMouseDownTimeStamp = System.DateTime.Now;

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining.IOutliningNode outliningNode = null;

			// Get the associated outlining node
			QuaneniaSoftware.Text.IEditorDocument document = this.tag.SnapshotRange.Snapshot.Document as QuaneniaSoftware.Text.IEditorDocument;
			if (document != null)
			{
				if (document.OutliningManager != null)
				{
					// Get the tagged snapshot range translated to the current snapshot
					QuaneniaSoftware.Text.TextSnapshotRange collapsedSnapshotRange = this.tag.SnapshotRange.TranslateTo(document.CurrentSnapshot, QuaneniaSoftware.Text.TextRangeTrackingModes.ExpandBothEdges);
					if (!collapsedSnapshotRange.IsDeleted)
					{
						// Find the outlining node
						outliningNode = document.OutliningManager.RootNode.FindNodeRecursive(collapsedSnapshotRange.StartOffset);
					}
				}
			}
			if (outliningNode == null)
				return;

			// Get the parent editor view
			IEditorView view = this.Parent is Primitives.RegionAdornmentControl ? ((Primitives.RegionAdornmentControl)this.Parent).View as IEditorView : null;
			if (view != null)
			{
				// Get the node's snapshot range, translated to the view's snapshot where possible
				QuaneniaSoftware.Text.TextSnapshotRange nodeSnapshotRange = outliningNode.SnapshotRange;
				if (nodeSnapshotRange.Snapshot.Document == view.CurrentSnapshot.Document)
					nodeSnapshotRange = nodeSnapshotRange.TranslateTo(view.CurrentSnapshot, QuaneniaSoftware.Text.TextRangeTrackingModes.ExpandBothEdges);

				// Focus the view
				view.Focus();

				// Double-clicking expands the node and places the caret at its start.  Single-clicking selects the node's text.
				if (isDoubleClick)
				{
					if (!outliningNode.Definition.IsCollapsible)
						return;

					// Expand the outlining node
					outliningNode.IsCollapsed = false;

					// Set the selection to the beginning of the region
					if (!nodeSnapshotRange.IsDeleted)
						view.Selection.StartOffset = nodeSnapshotRange.StartOffset;
				}
				else
				{
					// Select the text of the region
					if (!nodeSnapshotRange.IsDeleted)
						view.Selection.SelectRange(nodeSnapshotRange.TextRange, QuaneniaSoftware.Windows.Controls.SyntaxEditor.SelectionModes.ContinuousStream);
				}
			}

		}

	}

	#endregion // CollapsedRegionAdornment

}
