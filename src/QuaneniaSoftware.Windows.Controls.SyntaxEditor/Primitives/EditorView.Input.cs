namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{
	#region Using Directives

	using QuaneniaSoftware.Text;
	using System;
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	
	#endregion

	
	/// <summary>
	/// The user interface for an <see cref="Editor"/>.
	/// </summary>
	public partial class EditorView : TextView, IEditorView, ITextPositionFinder, ITextViewLineFormattingOptions, IEditorViewIntelliPrompt, IEditorViewScroller, IEditorViewSearcher, IEditorViewTextChangeActions {
		
		/// <summary>
		/// Returns the <see cref="IEditorViewLine"/> at the specified vertical location.
		/// </summary>
		/// <param name="verticalLocation">The location of interest.</param>
		/// <param name="algorithm">An algorithm indicating how to look up the specified location when the location is not over a valid view line.</param>
		/// <returns>The view line, if found; otherwise, <c>null</c>.</returns>
		public IEditorViewLine GetViewLine(double verticalLocation, LocationToPositionAlgorithm algorithm) {
			foreach (IEditorViewLine viewLine in viewLines) {
				Rect viewLineBounds = viewLine.Bounds;
				if (verticalLocation < viewLineBounds.Top)
					break;
				if (verticalLocation < viewLineBounds.Bottom)
					return viewLine;
			}

			if ((algorithm == LocationToPositionAlgorithm.Absolute) || (viewLines.Count <= 0))
				return null;

			double viewTop = viewLines[0].Bounds.Top;
			double viewBottom = viewLines[viewLines.Count - 1].Bounds.Bottom;
			if (verticalLocation < viewTop) {
				double distanceFromView = viewTop - verticalLocation;
				IEditorViewLine topmostLine = viewLines[0];
				while (!topmostLine.IsFirstLine) {
					topmostLine = topmostLine.PreviousLine;
					distanceFromView -= topmostLine.Bounds.Height;
					if (distanceFromView <= 0)
						break;
				}
				return topmostLine;
			}
			else if (verticalLocation >= viewBottom) {
				double distanceFromView = verticalLocation - viewBottom;
				IEditorViewLine bottommostLine = viewLines[viewLines.Count - 1];
				while (!bottommostLine.IsLastLine) {
					bottommostLine = bottommostLine.NextLine;
					if (bottommostLine.IsVirtualLine)
						break;
					distanceFromView -= bottommostLine.Bounds.Height;
					if (distanceFromView <= 0)
						break;
				}
				return bottommostLine;
			}

			return null;
		}
		
		/// <summary>
		/// Gets whether the user interface has focus.
		/// </summary>
		/// <value>
		/// <b>true</b> if the user interface has focus; otherwise, <b>false</b>.
		/// </value>
		public bool HasFocus {
			get { return this.flagManager.IsSet(Flags.HasFocus); }
		}
		
		/// <summary>
		/// Returns the <see cref="QuaneniaSoftware.Text.TextPosition"/> at the specified location.
		/// </summary>
		/// <param name="location">The location of interest.</param>
		/// <param name="algorithm">An algorithm indicating how to look up the specified location when the location is not over editable text.</param>
		/// <returns>The text position if found; otherwise, <see cref="QuaneniaSoftware.Text.TextPosition.Empty"/>.</returns>
		public TextPosition LocationToPosition(Point location, LocationToPositionAlgorithm algorithm) {
			return this.LocationToPositionInternal(location, algorithm, false);
		}
		
		/// <summary>
		/// Handles when this element's IsKeyboardFocusWithin property changes.
		/// </summary>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> object that contains event data.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
			base.OnIsKeyboardFocusWithinChanged(e);
			if (this.IsKeyboardFocusWithin) {
				this.OnFocusGained();
			}
			else
				this.OnFocusLost();
		}
		
		/// <summary>
		/// Handles when a keyboard key is pressed while the control has focus.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> containing event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			// Notify sinks
			foreach (IEditorViewKeyInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewKeyInputEventSink>(true)) {
				sink.NotifyKeyDown(this, e);
				if (e.Handled) 
					break;
			}
			
			base.OnKeyDown(e);
		}
		
		/// <summary>
		/// Handles when a key is released while the control has focus.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> containing event data.</param>
		protected override void OnKeyUp(KeyEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			// Notify sinks
			foreach (IEditorViewKeyInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewKeyInputEventSink>(true)) {
				sink.NotifyKeyUp(this, e);
				if (e.Handled) 
					break;
			}

			base.OnKeyUp(e);
		}
		
		/// <summary>
		/// Handles when the user interface loses mouse capture.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> containing event data.</param>
		protected override void OnLostMouseCapture(MouseEventArgs e) {
			base.OnLostMouseCapture(e);

			// Stop mouse selection
			this.SetMouseSelectionState(SelectionState.None);
		}

		/// <summary>
		/// Handles when a mouse button is pressed over the user interface.
		/// </summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/> containing event data.</param>
		protected override void OnMouseDown(MouseButtonEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			// Block mouse input while a macro is recording
			if (this.SyntaxEditor.MacroRecording.State == MacroRecordingState.Recording) {
				if ((e.ChangedButton == MouseButton.Left) && (!FocusHelper.IsFocusWithin(this)))
					this.Focus();
				e.Handled = true;
				return;
			}
			
			// Notify sinks
			foreach (IEditorViewMouseInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewMouseInputEventSink>(true)) {
				sink.NotifyMouseDown(this, e);
				if (e.Handled) 
					break;
			}
			
			base.OnMouseDown(e);
			
			if (e.Handled) {
				// Stop mouse selection since this could have been blocked
				this.SetMouseSelectionState(SelectionState.None);
				return;
			}

			if ((e.ChangedButton == MouseButton.Left) || (e.ChangedButton == MouseButton.Right)) {
				if (e.ButtonState == MouseButtonState.Pressed)
					ProcessOnMouseLeftButtonDown(e);
			}
			
			e.Handled = true;
		}
		
		/// <summary>
		/// Handles when the mouse pointer enters the user interface.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> containing event data.</param>
		protected override void OnMouseEnter(MouseEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			MouseHoverTimerStart(e);
			
			// Notify sinks
			foreach (IEditorViewMouseInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewMouseInputEventSink>(true)) {
				sink.NotifyMouseEnter(this, e);
				if (e.Handled) 
					break;
			}
			
			base.OnMouseEnter(e);
		}
		
		/// <summary>
		/// Called when the mouse hovers over the element.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains event data.</param>
		protected virtual void OnMouseHover(MouseEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			// Notify sinks
			foreach (IEditorViewMouseInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewMouseInputEventSink>(true)) {
				sink.NotifyMouseHover(this, e);
				if (e.Handled) 
					break;
			}
		}
		
		/// <summary>
		/// Handles when the mouse is no longer over the user interface.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> containing event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			this.MouseHoverTimerStop();
			
			// Notify sinks
			foreach (IEditorViewMouseInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewMouseInputEventSink>(true)) {
				sink.NotifyMouseLeave(this, e);
				if (e.Handled) 
					break;
			}
			
			base.OnMouseLeave(e);
		}
		
		/// <summary>
		/// Handles when a mouse pointer is moved over the user interface.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> containing event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			MouseHoverTimerRestart(e);
			
			// Notify sinks
			foreach (IEditorViewMouseInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewMouseInputEventSink>(true)) {
				sink.NotifyMouseMove(this, e);
				if (e.Handled) 
					break;
			}

			base.OnMouseMove(e);
			
			if (e.Handled) return;

			// Always edit selection so we can start dragging
			this.ProcessOnMouseMove(e);
		}
		
		/// <summary>Handles when a mouse button is released over the user interface.</summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/> containing event data.</param>
		protected override void OnMouseUp(MouseButtonEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			this.OnMouseUpGeneric(e);
			
			base.OnMouseUp(e);
		}
		
		/// <summary>
		/// Occurs when the mouse wheel is rotated.
		/// </summary>
		/// <param name="e">A <see cref="MouseWheelEventArgs"/> containing event data.</param>
		protected override void OnMouseWheel(MouseWheelEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");
			
			// Notify sinks
			foreach (IEditorViewMouseInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewMouseInputEventSink>(true)) {
				sink.NotifyMouseWheel(this, e);
				if (e.Handled) 
					break;
			}

			base.OnMouseWheel(e);
			
			if (e.Handled) return;

			this.ProcessOnMouseWheel(e);
		}
		
		/// <summary>
		/// Handles when text is input.
		/// </summary>
		/// <param name="e">A <see cref="TextCompositionEventArgs"/> containing event data.</param>
		protected override void OnTextInput(TextCompositionEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");

			// Notify sinks
			foreach (IEditorViewTextInputEventSink sink in this.SyntaxEditor.GetSinksOfType<IEditorViewTextInputEventSink>(true)) {
				sink.NotifyTextInput(this, e);
				if (e.Handled) 
					break;
			}

			base.OnTextInput(e);
			
			if (e.Handled) return;

			this.ProcessOnTextInput(e);
		}
	}
}
