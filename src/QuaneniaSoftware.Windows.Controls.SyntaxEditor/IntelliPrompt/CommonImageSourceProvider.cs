using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Provides a drawn 16x16 image for a <see cref="CommonImage"/>.
	/// </summary>
	public class CommonImageSourceProvider : IImageSourceProvider {

		private readonly CommonImage image;

		/// <summary>Initializes a new instance of the <see cref="CommonImageSourceProvider"/> class.</summary>
		/// <param name="image">The common image.</param>
		public CommonImageSourceProvider(CommonImage image) {
			this.image = image;
		}

		/// <summary>Gets the common image.</summary>
		public CommonImage Image {
			get { return image; }
		}

		/// <summary>Returns a frozen drawing of the image: a shape coloured by kind.</summary>
		public ImageSource GetImageSource() {
			Color color;
			Geometry shape;
			switch (image) {
				case CommonImage.Method:
				case CommonImage.Event:
					color = Color.FromRgb(0x65, 0x2D, 0x90);
					shape = Geometry.Parse("M8,2 L14,5 L14,11 L8,14 L2,11 L2,5 Z");
					break;
				case CommonImage.Property:
				case CommonImage.Field:
				case CommonImage.Constant:
					color = Color.FromRgb(0x00, 0x53, 0x9C);
					shape = new RectangleGeometry(new Rect(3, 5, 10, 6));
					break;
				case CommonImage.Keyword:
				case CommonImage.Namespace:
					color = Color.FromRgb(0x42, 0x42, 0x42);
					shape = new RectangleGeometry(new Rect(2, 2, 12, 12));
					break;
				default:
					color = Color.FromRgb(0xC2, 0x7D, 0x1A);
					shape = new EllipseGeometry(new Point(8, 8), 6, 6);
					break;
			}
			SolidColorBrush brush = new SolidColorBrush(color);
			DrawingGroup group = new DrawingGroup();
			group.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0, 0, 16, 16))));
			group.Children.Add(new GeometryDrawing(brush, null, shape));
			DrawingImage result = new DrawingImage(group);
			result.Freeze();
			return result;
		}

	}

}
