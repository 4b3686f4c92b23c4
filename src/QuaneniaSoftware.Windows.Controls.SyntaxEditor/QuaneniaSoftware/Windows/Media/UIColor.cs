using System;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media {

	/// <summary>
	/// Represents a color that can be read from web notation and mixed with another color.
	/// </summary>
	public struct UIColor {

		private readonly Color color;

		/// <summary>Initializes a new instance of the <see cref="UIColor"/> structure.</summary>
		public UIColor(Color color) {
			this.color = color;
		}

		/// <summary>Returns the color that lies <paramref name="amount"/> (0 to 1) of the way from the first color to the second.</summary>
		public static UIColor FromMix(Color color1, Color color2, double amount) {
			amount = Math.Max(0, Math.Min(1, amount));
			return new UIColor(Color.FromArgb(
				Mix(color1.A, color2.A, amount), Mix(color1.R, color2.R, amount), Mix(color1.G, color2.G, amount), Mix(color1.B, color2.B, amount)));
		}

		/// <summary>Reads a web color (<c>#RGB</c>, <c>#RRGGBB</c>, <c>#AARRGGBB</c> or a color name).</summary>
		/// <exception cref="FormatException">The text is not a color.</exception>
		public static UIColor FromWebColor(string value) {
			if (value == null)
				throw new ArgumentNullException("value");
			object result = ColorConverter.ConvertFromString(value.Trim());
			if (!(result is Color))
				throw new FormatException(value);
			return new UIColor((Color)result);
		}

		private static byte Mix(byte value1, byte value2, double amount) {
			return (byte)Math.Round(value1 + (value2 - value1) * amount);
		}

		/// <summary>Returns the color as a WPF <see cref="Color"/>.</summary>
		public Color ToColor() {
			return color;
		}

	}

}
