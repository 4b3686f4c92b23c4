using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>
	/// Represents the list of a completion session: each item drawn with its image and its text, the typed text highlighted.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
	public class IntelliPromptCompletionList : ListBox {

		/// <summary>Identifies the IsPartialSelection attached property, set on the item container of a partial selection.</summary>
		public static readonly DependencyProperty IsPartialSelectionProperty = DependencyProperty.RegisterAttached("IsPartialSelection", typeof(bool), typeof(IntelliPromptCompletionList),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the Session attached property, inherited by the list's items.</summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.RegisterAttached("Session", typeof(ICompletionSession), typeof(IntelliPromptCompletionList),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the TypedText attached property, inherited by the list's items.</summary>
		public static readonly DependencyProperty TypedTextProperty = DependencyProperty.RegisterAttached("TypedText", typeof(string), typeof(IntelliPromptCompletionList),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

		private readonly CompletionSession session;

		/// <summary>Initializes a new instance of the <see cref="IntelliPromptCompletionList"/> class.</summary>
		/// <param name="session">The session the list shows.</param>
		public IntelliPromptCompletionList(CompletionSession session) {
			if (session == null)
				throw new ArgumentNullException("session");
			this.session = session;
			SetSession(this, session);
			this.Focusable = false;
			Style itemStyle = new Style(typeof(ListBoxItem));
			itemStyle.Setters.Add(new Setter(UIElement.FocusableProperty, false));
			this.ItemContainerStyle = itemStyle;
			this.MaxHeight = 220;
			this.MinWidth = 160;
			this.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);

			FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
			panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
			image.SetValue(FrameworkElement.WidthProperty, 16.0);
			image.SetValue(FrameworkElement.HeightProperty, 16.0);
			image.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 4, 0));
			image.SetBinding(Image.SourceProperty, new Binding("ImageSourceProvider") { Converter = new ImageSourceProviderConverter() });
			panel.AppendChild(image);
			FrameworkElementFactory text = new FrameworkElementFactory(typeof(IntelliPromptCompletionItemText));
			text.SetBinding(IntelliPromptCompletionItemText.ItemProperty, new Binding());
			panel.AppendChild(text);
			this.ItemTemplate = new DataTemplate() { VisualTree = panel };
		}

		/// <summary>Returns whether the item container shows a partial selection.</summary>
		public static bool GetIsPartialSelection(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (bool)obj.GetValue(IsPartialSelectionProperty);
		}

		/// <summary>Returns the session of the list that contains the element.</summary>
		public static ICompletionSession GetSession(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (ICompletionSession)obj.GetValue(SessionProperty);
		}

		/// <summary>Returns the typed text of the list that contains the element.</summary>
		public static string GetTypedText(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (string)obj.GetValue(TypedTextProperty);
		}

		/// <summary>Commits the session when an item is double-clicked.</summary>
		protected override void OnMouseDoubleClick(MouseButtonEventArgs e) {
			base.OnMouseDoubleClick(e);
			if ((e != null) && (this.SelectedItem != null)) {
				e.Handled = true;
				session.Commit();
			}
		}

		internal void Select(CompletionSelection selection) {
			ListBoxItem previous = this.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) as ListBoxItem;
			if (previous != null)
				previous.ClearValue(IsPartialSelectionProperty);
			this.SelectedItem = (selection != null ? selection.Item : null);
			if (selection == null)
				return;
			this.ScrollIntoView(selection.Item);
			this.UpdateLayout();
			ListBoxItem container = this.ItemContainerGenerator.ContainerFromItem(selection.Item) as ListBoxItem;
			if (container != null)
				SetIsPartialSelection(container, selection.State == CompletionSelectionState.Partial);
		}

		/// <summary>Sets whether the item container shows a partial selection.</summary>
		public static void SetIsPartialSelection(DependencyObject obj, bool value) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			obj.SetValue(IsPartialSelectionProperty, value);
		}

		internal void SetItems(IList<ICompletionItem> items, string typedText) {
			this.ItemsSource = items;
			this.SetValue(TypedTextProperty, typedText ?? string.Empty);
		}

		/// <summary>Sets the session of the list.</summary>
		public static void SetSession(DependencyObject obj, ICompletionSession value) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			obj.SetValue(SessionProperty, value);
		}

	}

}
