/*
 * Static color constants, including two translucent marker values, and an equality test that
 * compares only RGB.
 */
using System.Drawing;
namespace NortaRa
{
	internal class NortaRaColors
	{
		public static readonly Color ColorIntermediate = Color.FromArgb(42, 0, 0, 1);
		public static readonly Color ColorAutomatic = Color.FromArgb(42, 0, 0, 2);

		internal static bool ColorEquals(Color _clr1, Color _clr2)
		{
			// Alpha is ignored, so ColorAutomatic and ColorIntermediate each compare equal to any
			// color with the same RGB; for example, opaque (0, 0, 2) matches ColorAutomatic, and
			// the two markers differ from each other only in blue.
			return _clr1.R == _clr2.R && _clr1.G == _clr2.G && _clr1.B == _clr2.B;
		}
		internal static Color ButtonHoverLight = Color.FromArgb(255, 240, 207);
		internal static Color ButtonHoverDark = Color.FromArgb(249, 179, 48);
		internal static Color SelectedAndHover = Color.FromArgb(254, 128, 62);
		internal static Color ButtonBorder = Color.FromArgb(172, 168, 153);
		internal static Color FocusDashedBorder = Color.FromArgb(83, 87, 102);
		internal static Color SelectedBorder = Color.FromArgb(0, 0, 128);
		internal static Color SeparatorBoxBorder = Color.FromArgb(192, 192, 192);
		internal static Color SeparatorBoxText = Color.FromArgb(144, 144, 144);
		internal static Color ColorPickerBackgroundDocked = Color.FromArgb(248, 248, 248);
	}
}
