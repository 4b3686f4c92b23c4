using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {
	/// <summary>
	/// Represents the visual display of quick info in a text editor.
	/// </summary>
	/// <remarks>
	/// This control is not publicly extensible because it relies on a number of internal infrastructures to function.
	/// </remarks>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
	[DesignTimeVisible(false)]
	public class IntelliPromptQuickInfo : Control {
		
		private IQuickInfoSession session; 

		/// <summary>
		/// Initializes the <see cref="IntelliPromptQuickInfo"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static IntelliPromptQuickInfo() {
			Control.IsTabStopProperty.OverrideMetadata(typeof(IntelliPromptQuickInfo), new FrameworkPropertyMetadata(false));
			FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(IntelliPromptQuickInfo), new FrameworkPropertyMetadata(true));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IntelliPromptQuickInfo), new FrameworkPropertyMetadata(typeof(IntelliPromptQuickInfo)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(IntelliPromptQuickInfo), new FrameworkPropertyMetadata(false));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="IntelliPromptQuickInfo"/> class.
		/// </summary>
		/// <param name="session">The <see cref="IQuickInfoSession"/> for which this control is providing quick info content.</param>
		public IntelliPromptQuickInfo(IQuickInfoSession session) {
			if (session == null) throw new ArgumentNullException("session");

			this.Session = session;
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.UIElement.PreviewMouseUp"/> routed event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnPreviewMouseUp(MouseButtonEventArgs e) {
			base.OnPreviewMouseUp(e);

			if ((this.IsKeyboardFocusWithin) && (this.Session != null) && (this.Session.View != null))
				this.Session.View.Focus();
		}

		/// <summary>
		/// Gets the session for which this control is providing quick info content.
		/// </summary>
		public IQuickInfoSession Session {
			get { return this.session; }
			private set { this.session = value; }
		}

	}  // Class

}  // Namespace
