using System;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {

	/// <summary>
	/// Represents a quick info session: an <see cref="IntelliPromptQuickInfo"/> popup below a view offset showing the content of a provider.
	/// </summary>
	public class QuickInfoSession : IntelliPromptSessionBase, IQuickInfoSession {

		private static readonly IIntelliPromptSessionType quickInfoSessionType = new IntelliPromptSessionType("QuickInfo");

		/// <summary>Gets or sets the content provider.</summary>
		public IContentProvider Content { get; set; }

		/// <summary>Opens the session below the offset, showing the provider's content.</summary>
		/// <param name="view">The view.</param>
		/// <param name="offset">The offset.</param>
		public void Open(IEditorView view, int offset) {
			object content = (this.Content != null ? this.Content.GetContent() : null);
			if (content == null)
				return;
			IntelliPromptQuickInfo quickInfo = new IntelliPromptQuickInfo(this);
			quickInfo.Template = CreateTemplate();
			quickInfo.DataContext = content;
			this.OpenPopup(view, offset, quickInfo);
		}

		internal static ControlTemplate CreateTemplate() {
			FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
			border.SetValue(Border.BackgroundProperty, SystemColors.InfoBrush);
			border.SetValue(Border.BorderBrushProperty, SystemColors.ControlDarkBrush);
			border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
			border.SetValue(Border.PaddingProperty, new Thickness(4, 2, 4, 2));
			FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
			presenter.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding());
			border.AppendChild(presenter);
			return new ControlTemplate(typeof(Control)) { VisualTree = border };
		}

		/// <summary>Gets the type of the session.</summary>
		public override IIntelliPromptSessionType SessionType {
			get { return quickInfoSessionType; }
		}

	}

	/// <summary>
	/// Represents a parameter info session: a popup below the caret showing the signature content of a provider,
	/// closed when the caret leaves the call (Escape, or typing its closing parenthesis).
	/// </summary>
	public class ParameterInfoSession : IntelliPromptSessionBase, IEditorViewTextInputEventSink {

		private static readonly IIntelliPromptSessionType parameterInfoSessionType = new IntelliPromptSessionType("ParameterInfo");

		/// <summary>Gets or sets the content provider.</summary>
		public IContentProvider Content { get; set; }

		/// <summary>Closes the session when a closing parenthesis is typed.</summary>
		public void NotifyTextInput(IEditorView view, System.Windows.Input.TextCompositionEventArgs e) {
			if ((e != null) && (e.Text == ")"))
				this.Close(true);
		}

		/// <summary>Opens the session below the offset (the start of the argument list), showing the provider's content.</summary>
		/// <param name="view">The view.</param>
		/// <param name="offset">The offset.</param>
		public void Open(IEditorView view, int offset) {
			object content = (this.Content != null ? this.Content.GetContent() : null);
			if (content == null)
				return;
			Control control = new Control() { Template = QuickInfoSession.CreateTemplate(), DataContext = content, Focusable = false };
			this.OpenPopup(view, offset, control);
		}

		/// <summary>Gets the type of the session.</summary>
		public override IIntelliPromptSessionType SessionType {
			get { return parameterInfoSessionType; }
		}

	}

}
