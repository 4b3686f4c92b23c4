using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// The base of the IntelliPrompt sessions: a popup below a view offset that the session keeps in the view's session
	/// collection and among the editor's key input sinks while it is open.
	/// </summary>
	public abstract class IntelliPromptSessionBase : IIntelliPromptSession, IEditorViewKeyInputEventSink {

		private static readonly ConditionalWeakTable<IEditorView, IntelliPromptSessionCollection> sessionsByView = new ConditionalWeakTable<IEditorView, IntelliPromptSessionCollection>();

		private IEditorView view;
		private Popup popup;
		private int offset;

		/// <summary>Occurs when the session is closed with notification.</summary>
		public event EventHandler Closed;

		/// <summary>
		/// Returns the sessions of the view; they follow the view's layout and close when the view loses the keyboard focus.
		/// </summary>
		private static IntelliPromptSessionCollection GetSessions(IEditorView view) {
			IntelliPromptSessionCollection sessions;
			if (!sessionsByView.TryGetValue(view, out sessions)) {
				sessions = new IntelliPromptSessionCollection();
				sessionsByView.Add(view, sessions);
				view.TextAreaLayout += delegate { sessions.Reposition(); };
				view.VisualElement.IsKeyboardFocusWithinChanged += delegate(object sender, DependencyPropertyChangedEventArgs e) {
					if (!(bool)e.NewValue)
						sessions.CloseAll();
				};
			}
			return sessions;
		}

		/// <summary>Closes the session.</summary>
		/// <param name="sendNotification">Whether to raise <see cref="Closed"/>.</param>
		public virtual void Close(bool sendNotification) {
			IEditorView closingView = view;
			if (closingView == null)
				return;
			view = null;
			popup.IsOpen = false;
			popup.Child = null;
			closingView.SyntaxEditor.Services.Remove(this);
			IntelliPromptSessionCollection sessions;
			if (sessionsByView.TryGetValue(closingView, out sessions))
				sessions.Remove(this);
			this.OnClosed(closingView);

			if (sendNotification) {
				EventHandler handler = this.Closed;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		/// <summary>Gets whether the session is open.</summary>
		public bool IsOpen {
			get { return view != null; }
		}

		/// <summary>Handles a key pressed in the view: Escape closes the session.</summary>
		public virtual void NotifyKeyDown(IEditorView view, KeyEventArgs e) {
			if ((e != null) && (!e.Handled) && (e.Key == Key.Escape)) {
				this.Close(true);
				e.Handled = true;
			}
		}

		/// <summary>Handles a key released in the view.</summary>
		public virtual void NotifyKeyUp(IEditorView view, KeyEventArgs e) {}

		/// <summary>Called after the session has closed.</summary>
		protected virtual void OnClosed(IEditorView view) {}

		/// <summary>Gets the view offset the popup is placed below.</summary>
		protected int Offset {
			get { return offset; }
		}

		/// <summary>Opens the session in the view with the popup content.</summary>
		/// <param name="view">The view.</param>
		/// <param name="offset">The offset the popup is placed below.</param>
		/// <param name="content">The popup content.</param>
		protected void OpenPopup(IEditorView view, int offset, UIElement content) {
			if (view == null)
				throw new ArgumentNullException("view");
			if (this.view != null)
				this.Close(false);

			this.view = view;
			this.offset = offset;
			popup = new Popup();
			popup.Child = content;
			popup.PlacementTarget = view.VisualElement;
			popup.Placement = PlacementMode.Relative;
			popup.StaysOpen = true;
			popup.AllowsTransparency = true;

			view.SyntaxEditor.Services.Add(this);
			GetSessions(view).Add(this);
			this.Reposition();
			popup.IsOpen = true;
		}

		/// <summary>Places the popup below the character at <see cref="Offset"/>.</summary>
		public void Reposition() {
			if ((view == null) || (popup == null))
				return;
			TextPosition position = view.OffsetToPosition(Math.Min(offset, view.CurrentSnapshot.Length));
			IEditorViewLine viewLine = view.GetViewLine(position);
			if (viewLine == null)
				return;
			Rect bounds = view.TransformFromTextArea(viewLine.GetCharacterBounds(position).Rect);
			if (bounds.IsEmpty)
				return;
			popup.HorizontalOffset = bounds.Left;
			popup.VerticalOffset = bounds.Bottom;
		}

		/// <summary>Gets the type of the session.</summary>
		public abstract IIntelliPromptSessionType SessionType { get; }

		/// <summary>Gets the view the session is open in, or <c>null</c>.</summary>
		public IEditorView View {
			get { return view; }
		}

	}

}
