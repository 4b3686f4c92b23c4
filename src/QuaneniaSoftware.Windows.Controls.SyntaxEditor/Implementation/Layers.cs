using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Adornments;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// A layer of a view's text area.
	/// </summary>
	public interface ITextViewLayer {
		string Key { get; }
		FrameworkElement VisualElement { get; }
	}
}

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Adornments {

	/// <summary>
	/// A layer that holds adornment elements.
	/// </summary>
	public interface IAdornmentLayer : ITextViewLayer {
		void AddAdornment(UIElement element, Point location);
		void RemoveAllAdornments();
	}

	/// <summary>
	/// Defines an adornment layer by key.
	/// </summary>
	public class AdornmentLayerDefinition {
		public AdornmentLayerDefinition(string key) {
			this.Key = key;
		}

		public string Key { get; private set; }
	}
}

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// The stack of layers that make up a view's text area.
	/// </summary>
	internal class TextViewLayerStack : Grid {
		public ITextSnapshot Snapshot { get; set; }

		public void AddViewLayer(ITextViewLayer layer) {
			if (layer == null)
				throw new ArgumentNullException("layer");
			this.Children.Add(layer.VisualElement);
		}

		public ITextViewLayer FindViewLayer(string key) {
			foreach (UIElement child in this.Children) {
				ITextViewLayer layer = child as ITextViewLayer;
				if ((layer != null) && (layer.Key == key))
					return layer;
			}
			return null;
		}
	}

	/// <summary>
	/// A layer that shows the background or foreground visuals of the laid out lines.
	/// </summary>
	internal class TextAreaContentLayer : FrameworkElement, ITextViewLayer {
		private bool isForeground;
		private VisualCollection visuals;
		private object nativeContentLayer;

		public TextAreaContentLayer(bool isForeground) {
			this.isForeground = isForeground;
			this.visuals = new VisualCollection(this);
			this.IsHitTestVisible = false;
		}

		public string Key {
			get { return (this.isForeground ? "Text" : "TextBackground"); }
		}

		public FrameworkElement VisualElement {
			get { return this; }
		}

		/// <summary>
		/// Gets or sets the content source of the layer; setting <c>null</c> releases the shown visuals.
		/// </summary>
		public object NativeContentLayer {
			get { return this.nativeContentLayer; }
			set {
				this.nativeContentLayer = value;
				if (value == null)
					this.visuals.Clear();
			}
		}

		/// <summary>
		/// Shows the visuals of the laid out lines.
		/// </summary>
		public void OnLayoutChanged(IEnumerable<TextViewLineLayout> layouts) {
			this.visuals.Clear();
			this.nativeContentLayer = layouts;
			if (layouts == null)
				return;
			foreach (TextViewLineLayout layout in layouts) {
				TextViewLineLayout.TextViewLineVisual visual = (this.isForeground ? layout.VisualForeground : layout.VisualBackground);
				if (visual == null)
					continue;
				DependencyObject parent = VisualTreeHelper.GetParent(visual);
				TextAreaContentLayer owner = parent as TextAreaContentLayer;
				if (owner != null)
					owner.visuals.Remove(visual);
				this.visuals.Add(visual);
			}
		}

		protected override int VisualChildrenCount {
			get { return this.visuals.Count; }
		}

		protected override Visual GetVisualChild(int index) {
			return this.visuals[index];
		}
	}

	/// <summary>
	/// An adornment layer created for a layer definition.
	/// </summary>
	internal class CustomAdornmentLayer : Canvas, IAdornmentLayer {
		private ITextView view;
		private AdornmentLayerDefinition definition;

		public CustomAdornmentLayer(ITextView view, AdornmentLayerDefinition definition) {
			this.view = view;
			this.definition = definition;
		}

		public string Key {
			get { return this.definition.Key; }
		}

		public FrameworkElement VisualElement {
			get { return this; }
		}

		public ITextView View {
			get { return this.view; }
		}

		public void AddAdornment(UIElement element, Point location) {
			Canvas.SetLeft(element, location.X);
			Canvas.SetTop(element, location.Y);
			this.Children.Add(element);
		}

		public void RemoveAllAdornments() {
			this.Children.Clear();
		}
	}
}
