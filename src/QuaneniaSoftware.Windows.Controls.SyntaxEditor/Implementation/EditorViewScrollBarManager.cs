/*
 * Builds the editor view's horizontal and vertical scroll bars and keeps them in step with the
 * view's first visible position and horizontal pixel offset, in both directions. The Create
 * methods must run before the Update methods, because the Update methods use the bar fields
 * directly. Vertical units are line indexes when word wrap is off and text offsets when it is on.
 * The isUpdating flag marks pushes from the view into the bars, and the Scroll handlers ignore
 * events while it is set. Holding an arrow button starts a DispatcherTimer that grows SmallChange,
 * and a mouse press or release on either bar resets it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {
	/// <summary>
	/// Represents an object that manages scroll bars for a <see cref="IEditorView"/>. 
	/// </summary>
	internal class EditorViewScrollBarManager {

		/// <summary>
		/// Set on the first arrow-button scroll with the left button held, and cleared only by
		/// TurnOffScrollAcceleration; while it is non-null, no new acceleration setup starts.
		/// </summary>
		private DispatcherTimer acceleratingScrollbarLockTimer;
		/// <summary>
		/// Base horizontal step set by HorizontalScrollRange; it is the acceleration increment and
		/// the value SmallChange returns to on reset.
		/// </summary>
		private int horizontalMinimumChange;
		private ScrollBar horizontalScrollBar;
		/// <summary>
		/// True only inside UpdateFirstVisiblePosition and UpdateHorizontalOffset, so the Scroll
		/// handlers do not push bar values back into the view.
		/// </summary>
		private bool isUpdating;
		private ScrollBar verticalScrollBar;
		private IEditorView view;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorViewScrollBarManager"/> class.
		/// </summary>
		public EditorViewScrollBarManager(IEditorView view) {
			this.view = view;
		}

		/// <summary>
		/// Returns the horizontal scroll bar.
		/// </summary>
		/// <returns>The horizontal scroll bar.</returns>
		internal ScrollBar CreateHorizontalScrollBar() {
			// Created once; later calls return the same bar, so the handlers are attached only
			// once.
			if (this.horizontalScrollBar == null) {
				this.horizontalScrollBar = new ScrollBar() { Orientation = Orientation.Horizontal, SmallChange = 1 };
				this.horizontalScrollBar.Height = 17;

				this.horizontalScrollBar.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.HorizontalScrollBar_PreviewMouseLeftButtonDown);
				this.horizontalScrollBar.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(HorizontalScrollBar_PreviewMouseLeftButtonUp);
				this.horizontalScrollBar.Scroll += new ScrollEventHandler(this.HorizontalScrollBar_Scroll);
			}
			
			return this.horizontalScrollBar;
		}
		
		/// <summary>
		/// Returns the vertical scroll bar.
		/// </summary>
		/// <returns>The vertical scroll bar.</returns>
		internal ScrollBar CreateVerticalScrollBar() {
			if (this.verticalScrollBar == null) {
				this.verticalScrollBar = new ScrollBar() { Orientation = Orientation.Vertical, SmallChange = 1 };
				this.verticalScrollBar.Width = 17;

				this.verticalScrollBar.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.VerticalScrollBar_PreviewMouseLeftButtonDown);
				this.verticalScrollBar.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(VerticalScrollBar_PreviewMouseLeftButtonUp);
				this.verticalScrollBar.Scroll += new ScrollEventHandler(this.VerticalScrollBar_Scroll);
			}
			
			return this.verticalScrollBar;
		}
		
		/// <summary>
		/// Updates the scroll bars.
		/// </summary>
		internal void UpdateScrollBars() {
			// Under word wrap the horizontal bar is zeroed and stays enabled only without tray
			// templates; its parent is collapsed exactly when the bar is enabled.
			if (this.view.SyntaxEditor.IsWordWrapEnabled) {
				this.horizontalScrollBar.Value = 0;
				this.horizontalScrollBar.IsEnabled = ((this.view.SyntaxEditor.ScrollBarTrayLeftTemplate == null) && (this.view.SyntaxEditor.ScrollBarTrayRightTemplate == null));
				UIElement horizontalScrollBarParent = (this.horizontalScrollBar.Parent as UIElement);
				if (horizontalScrollBarParent != null) 
					horizontalScrollBarParent.Visibility = (this.horizontalScrollBar.IsEnabled) ? Visibility.Collapsed : Visibility.Visible;
			}
			else {
				this.horizontalScrollBar.IsEnabled = true;
				UIElement horizontalScrollBarParent = (this.horizontalScrollBar.Parent as UIElement);
				if (horizontalScrollBarParent != null) horizontalScrollBarParent.Visibility = Visibility.Visible;
			}
		}
		
		/// <summary>
		/// Updates the scroll bar ranges.
		/// </summary>
		internal void UpdateScrollRanges(bool updateHorizontal, bool updateVertical) {
			// Viewport bounds in text-area coordinates; every size estimate below uses this width
			// and height.
			Rect textAreaBounds = this.view.TransformToTextArea(this.view.TextAreaViewportBounds);

			if (updateVertical) {
				int maximum, visibleCount;
				if (!this.view.SyntaxEditor.IsWordWrapEnabled) {
					// Without wrap, the maximum is the line count minus 1 (scrolling past the end)
					// or minus the fully visible count. For example, 100 lines with 30 fully
					// visible gives 70, and the viewport becomes max(3, 29) = 29.
					visibleCount = this.view.VisibleViewLines.FullyVisibleCount;
					int count = this.view.CurrentSnapshot.Lines.Count;
					maximum = Math.Max(0, count - ((this.view.SyntaxEditor.CanScrollPastDocumentEnd) ? 1 : visibleCount));
					visibleCount = Math.Max(3, visibleCount - 1);
				}
				else {
					// With wrap, units are characters, and the viewport is estimated at one
					// character per 300 square pixels. For example, 600×400 gives 800, capped at
					// the snapshot length.
					maximum = this.view.CurrentSnapshot.Length;
					visibleCount = Math.Min(maximum, (int)((textAreaBounds.Width * textAreaBounds.Height) / 300));
				}
				this.VerticalScrollRange(maximum, visibleCount);
			}
			
			if (updateHorizontal) {
				if (this.view.SyntaxEditor.IsWordWrapEnabled) {
					this.HorizontalScrollRange(0, 0, 0);
				}
				else {
					double maxWidth = this.view.VisibleViewLines.GetMaximumWidth();
					// The maximum never drops below the current value, and it leaves 15% of the
					// width as slack. For example, a widest line of 1200 in an 800-wide area gives
					// ceil(1200 − 680) = 520.
					int hMax = (int)Math.Max(this.horizontalScrollBar.Value, Math.Max(0, Math.Ceiling(maxWidth - 0.85 * textAreaBounds.Width)));
					// The arrow step is one character width, limited to a fifth of the width and
					// at least 1. For example, 8 and 800 give 8.
					int hMIN = Math.Max(1, (int)Math.Min(this.view.SyntaxEditor.CharacterWidth, Math.Max(3.0, textAreaBounds.Width) / 5.0));
					// Page size is the width less two character widths, with a minimum of 3. For
					// example, 800 − 16 = 784.
					int hViewportSize = Math.Max(3, (int)(textAreaBounds.Width - (2 * this.view.SyntaxEditor.CharacterWidth)));
					this.HorizontalScrollRange(hMax, hMIN, hViewportSize);
				}
			}
		}

		#region Scroll Bar Event Handlers

		private void HorizontalScrollBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			this.TurnOffScrollAcceleration();
		}
	
		private void HorizontalScrollBar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			this.TurnOffScrollAcceleration();
		}
	
		private void HorizontalScrollBar_Scroll(object sender, ScrollEventArgs e) {
			
			if (this.isUpdating) return;

			// The horizontal value is a pixel offset; the fractional part of NewValue is dropped.
			int newValue = (int)e.NewValue;
			if (this.view.FirstVisibleX != newValue)
				this.view.FirstVisibleX = newValue;

			this.ScrollBar_Scroll(this.horizontalScrollBar, e);
		}
	
		private void VerticalScrollBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			this.TurnOffScrollAcceleration();
		}
	
		private void VerticalScrollBar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			this.TurnOffScrollAcceleration();
		}
	
		private void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e) {
			
			if (this.isUpdating) return;

			ScrollEventType type = e.ScrollEventType;
			TextPosition newPosition;

			// Arrow events use the current SmallChange, which grows under acceleration. Page
			// events move by the fully visible count minus one, keeping one line of overlap. All
			// other events map the value to a position.
			switch (type) {
				case ScrollEventType.SmallDecrement:
					this.view.Scroller.ScrollVerticallyByLine((int)-this.verticalScrollBar.SmallChange);
					break;

				case ScrollEventType.SmallIncrement:
					this.view.Scroller.ScrollVerticallyByLine((int)this.verticalScrollBar.SmallChange);
					break;

				case ScrollEventType.LargeDecrement:
					this.view.Scroller.ScrollVerticallyByLine(-(this.view.VisibleViewLines.FullyVisibleCount - 1));
					break;

				case ScrollEventType.LargeIncrement:
					this.view.Scroller.ScrollVerticallyByLine(this.view.VisibleViewLines.FullyVisibleCount - 1);
					break;

				default:
					// Calculate the potential new position
					newPosition = this.VerticalScrollOffsetToPosition((int)e.NewValue);

					// Compare the first visible offsets
					if (this.view.FirstVisiblePosition != newPosition)
						this.view.FirstVisiblePosition = newPosition;
					break;
			}

			this.ScrollBar_Scroll(this.verticalScrollBar, e);
		}
		
		// Converts a scroll bar value to a text position
		private TextPosition VerticalScrollOffsetToPosition(int value) {
			// With wrap, the value is passed to GetViewLine as is. Without wrap, it is a line
			// index at column 0. Either way, the start of that view line is returned.
			if (this.view.SyntaxEditor.IsWordWrapEnabled)
				return this.view.GetViewLine(value).StartPosition;
			else
				return this.view.GetViewLine(new TextPosition(value, 0)).StartPosition;
		}
		
		private void ScrollBar_Scroll(ScrollBar sb, ScrollEventArgs e) {

			// Only arrow-button events can start acceleration.
			switch (e.ScrollEventType) {
				// Arrow buttons
				case ScrollEventType.SmallDecrement:
				case ScrollEventType.SmallIncrement:
					break;
				default:
					return;
			}

			// Setup to track for accelerating scrollbar
			if (this.acceleratingScrollbarLockTimer != null)
				return;
			if (Mouse.LeftButton != MouseButtonState.Pressed)
				return;

			// The timer is assigned before the settings checks. If acceleration turns out to be
			// disabled, the field is still non-null and blocks further setups until a mouse press
			// or release resets it.
			this.acceleratingScrollbarLockTimer = new DispatcherTimer();

			// Acceleration does not run when the maximum is 1 or less or the interval is 250 ms or
			// less.
			if ((this.view.SyntaxEditor == null) ||
				(this.view.SyntaxEditor.ScrollBarAccelerationMaximum <= 1) ||
				(this.view.SyntaxEditor.ScrollBarAccelerationInterval <= TimeSpan.FromMilliseconds(250)))
				return;
				
			// The step is the horizontal base change or one line, and the cap is the step times
			// the acceleration maximum.
			int delay = (sb.Orientation == Orientation.Horizontal) ? this.horizontalMinimumChange : 1;
			int acceleratingScrollbarLockTimerMaximum = delay * this.view.SyntaxEditor.ScrollBarAccelerationMaximum;

			// Tick interval is capped at 10 seconds.
			this.acceleratingScrollbarLockTimer.Interval = (this.view.SyntaxEditor.ScrollBarAccelerationInterval > TimeSpan.FromSeconds(10)) ? TimeSpan.FromSeconds(10) : this.view.SyntaxEditor.ScrollBarAccelerationInterval;				
			this.acceleratingScrollbarLockTimer.Tick += delegate(object sender2, EventArgs e2) {
				// Each tick adds one step until SmallChange reaches cap − step, then jumps to the
				// cap and stops. For example, with step 1 and maximum 4 the sequence is 1, 2, 3,
				// 4. A value above the cap resets to 2 × step.
				if (sb.SmallChange == acceleratingScrollbarLockTimerMaximum - delay) {
					sb.SmallChange = acceleratingScrollbarLockTimerMaximum;
					this.acceleratingScrollbarLockTimer.Stop();
				}
				else if (sb.SmallChange < acceleratingScrollbarLockTimerMaximum)
					sb.SmallChange += delay;
				else
					sb.SmallChange = 2 * delay;
			};
			this.acceleratingScrollbarLockTimer.Start();
		}

		/// <summary>
		/// Clamps the requested position to the vertical range, sets the bar, and then feeds the
		/// bar's value back into the view.
		/// </summary>
		internal void UpdateFirstVisiblePosition(TextPosition firstVisiblePosition) {
			isUpdating = true;

			// Same end allowance as the vertical maximum in UpdateScrollRanges, so the clamp
			// matches the bar's range.
			int linesAtEnd = (this.view.SyntaxEditor.CanScrollPastDocumentEnd) ? 1 : this.view.VisibleViewLines.FullyVisibleCount;
			int value = PositionToVerticalScrollOffset(firstVisiblePosition);
			if (this.view.SyntaxEditor.IsWordWrapEnabled)
				value = Math.Max(0, Math.Min(value, this.view.CurrentSnapshot.Length));
			else
				value = Math.Max(0, Math.Min(value, this.view.CurrentSnapshot.Lines.Count - linesAtEnd));

			if (verticalScrollBar.Value != value)
				verticalScrollBar.Value = value;

			// The position is rebuilt from the clamped value, so the view snaps to the start of a
			// view line within range.
			TextPosition newPosition = this.VerticalScrollOffsetToPosition((int)verticalScrollBar.Value);
			if (this.view.FirstVisiblePosition != newPosition)
				this.view.FirstVisiblePosition = newPosition;

			isUpdating = false;
		}

		internal void UpdateHorizontalOffset(int firstVisibleX) {
			isUpdating = true;
			horizontalScrollBar.Value = firstVisibleX;
			isUpdating = false;
		}
		
		#endregion // Scroll Bar Event Handlers

		#region Private Methods
		
		private void TurnOffScrollAcceleration() {
			
			if (this.acceleratingScrollbarLockTimer == null)
				return;

			// Restores both steps to their base values before discarding the timer.
			this.horizontalScrollBar.SmallChange = this.horizontalMinimumChange;
			this.verticalScrollBar.SmallChange = 1;

			if (this.acceleratingScrollbarLockTimer.IsEnabled)
				this.acceleratingScrollbarLockTimer.Stop();
			this.acceleratingScrollbarLockTimer = null;
		}
		
		/// <summary>
		/// LargeChange equals the viewport, so a page click moves one viewport width.
		/// </summary>
		private void HorizontalScrollRange(int maximum, int minimumChange, int viewportSize) {
			this.horizontalMinimumChange = minimumChange;
			this.horizontalScrollBar.Maximum = maximum;
			this.horizontalScrollBar.SmallChange = minimumChange;
			this.horizontalScrollBar.LargeChange = viewportSize;
			this.horizontalScrollBar.ViewportSize = viewportSize;
		}
		
		private void VerticalScrollRange(int maximum, int viewportSize) {
			this.verticalScrollBar.Maximum = maximum;
			this.verticalScrollBar.ViewportSize = viewportSize;
		}

		// Calculates the offset for a scroll bar based on a text position
		private int PositionToVerticalScrollOffset(TextPosition value) {
			// Inverse of VerticalScrollOffsetToPosition: a view offset under wrap, otherwise the
			// line index.
			if (this.view.SyntaxEditor.IsWordWrapEnabled) {
				return this.view.PositionToOffset(value);
			}
			else {
				return value.Line;
			}
		}
		#endregion // Private Methods
	}
}
