/*
 * Holds a fixed palette of seventy colors, six designer rows of ten followed by one standard row
 * of ten, and serves it through the IExcelColors members. All data is static, so every instance
 * shares the same arrays. The names array runs parallel to the color array and has two extra
 * trailing keys. GetColorName turns an index into a localized name through a resource key, and
 * SetTextColorAutomaticKey rewrites the last key for every instance at once.
 */
using System;
using System.Drawing;
using IZLocalization;
namespace NortaRa
{
	internal class Excel2007Colors : IExcelColors
	{
		/// <summary>
		/// Designer colors form six rows of ten; field RowNClmM sits at index (N-1)*10+(M-1) of
		/// s_aSelectableColors, so Row3Clm4 is index 23, whose name in s_astrSelectableColorsNames
		/// is DarkBlue60Light. These fields are not readonly, but Color is a struct, so reassigning
		/// one later does not change the array, which holds copies taken when the type initializes.
		/// </summary>
		internal static Color ColorDesignerRow1Clm1 = Color.FromArgb(255, 255, 255);
		internal static Color ColorDesignerRow1Clm2 = Color.FromArgb(0, 0, 0);
		internal static Color ColorDesignerRow1Clm3 = Color.FromArgb(238, 236, 225);
		internal static Color ColorDesignerRow1Clm4 = Color.FromArgb(31, 73, 125);
		internal static Color ColorDesignerRow1Clm5 = Color.FromArgb(79, 129, 189);
		internal static Color ColorDesignerRow1Clm6 = Color.FromArgb(192, 80, 77);
		internal static Color ColorDesignerRow1Clm7 = Color.FromArgb(155, 187, 89);
		internal static Color ColorDesignerRow1Clm8 = Color.FromArgb(128, 100, 162);
		internal static Color ColorDesignerRow1Clm9 = Color.FromArgb(75, 172, 198);
		internal static Color ColorDesignerRow1Clm10 = Color.FromArgb(247, 150, 70);
		internal static Color ColorDesignerRow2Clm1 = Color.FromArgb(242, 242, 242);
		internal static Color ColorDesignerRow2Clm2 = Color.FromArgb(127, 127, 127);
		internal static Color ColorDesignerRow2Clm3 = Color.FromArgb(221, 217, 195);
		internal static Color ColorDesignerRow2Clm4 = Color.FromArgb(198, 217, 240);
		internal static Color ColorDesignerRow2Clm5 = Color.FromArgb(219, 229, 241);
		internal static Color ColorDesignerRow2Clm6 = Color.FromArgb(242, 220, 219);
		internal static Color ColorDesignerRow2Clm7 = Color.FromArgb(235, 241, 221);
		internal static Color ColorDesignerRow2Clm8 = Color.FromArgb(229, 224, 236);
		internal static Color ColorDesignerRow2Clm9 = Color.FromArgb(219, 238, 243);
		internal static Color ColorDesignerRow2Clm10 = Color.FromArgb(253, 234, 218);
		internal static Color ColorDesignerRow3Clm1 = Color.FromArgb(216, 216, 216);
		internal static Color ColorDesignerRow3Clm2 = Color.FromArgb(89, 89, 89);
		internal static Color ColorDesignerRow3Clm3 = Color.FromArgb(196, 189, 151);
		internal static Color ColorDesignerRow3Clm4 = Color.FromArgb(141, 179, 226);
		internal static Color ColorDesignerRow3Clm5 = Color.FromArgb(184, 204, 228);
		internal static Color ColorDesignerRow3Clm6 = Color.FromArgb(229, 185, 183);
		internal static Color ColorDesignerRow3Clm7 = Color.FromArgb(215, 227, 188);
		internal static Color ColorDesignerRow3Clm8 = Color.FromArgb(204, 193, 217);
		internal static Color ColorDesignerRow3Clm9 = Color.FromArgb(183, 221, 232);
		internal static Color ColorDesignerRow3Clm10 = Color.FromArgb(251, 213, 181);
		internal static Color ColorDesignerRow4Clm1 = Color.FromArgb(191, 191, 191);
		internal static Color ColorDesignerRow4Clm2 = Color.FromArgb(63, 63, 63);
		internal static Color ColorDesignerRow4Clm3 = Color.FromArgb(147, 137, 83);
		internal static Color ColorDesignerRow4Clm4 = Color.FromArgb(84, 141, 212);
		internal static Color ColorDesignerRow4Clm5 = Color.FromArgb(149, 179, 215);
		internal static Color ColorDesignerRow4Clm6 = Color.FromArgb(217, 150, 148);
		internal static Color ColorDesignerRow4Clm7 = Color.FromArgb(195, 214, 155);
		internal static Color ColorDesignerRow4Clm8 = Color.FromArgb(178, 162, 199);
		internal static Color ColorDesignerRow4Clm9 = Color.FromArgb(146, 205, 220);
		internal static Color ColorDesignerRow4Clm10 = Color.FromArgb(250, 192, 143);
		internal static Color ColorDesignerRow5Clm1 = Color.FromArgb(165, 165, 165);
		internal static Color ColorDesignerRow5Clm2 = Color.FromArgb(38, 38, 38);
		internal static Color ColorDesignerRow5Clm3 = Color.FromArgb(73, 68, 41);
		internal static Color ColorDesignerRow5Clm4 = Color.FromArgb(23, 54, 93);
		internal static Color ColorDesignerRow5Clm5 = Color.FromArgb(54, 96, 146);
		internal static Color ColorDesignerRow5Clm6 = Color.FromArgb(149, 55, 52);
		internal static Color ColorDesignerRow5Clm7 = Color.FromArgb(118, 146, 60);
		internal static Color ColorDesignerRow5Clm8 = Color.FromArgb(95, 73, 122);
		internal static Color ColorDesignerRow5Clm9 = Color.FromArgb(49, 133, 155);
		internal static Color ColorDesignerRow5Clm10 = Color.FromArgb(227, 108, 9);
		internal static Color ColorDesignerRow6Clm1 = Color.FromArgb(127, 127, 127);
		internal static Color ColorDesignerRow6Clm2 = Color.FromArgb(12, 12, 12);
		internal static Color ColorDesignerRow6Clm3 = Color.FromArgb(29, 27, 16);
		internal static Color ColorDesignerRow6Clm4 = Color.FromArgb(15, 36, 62);
		internal static Color ColorDesignerRow6Clm5 = Color.FromArgb(36, 64, 97);
		internal static Color ColorDesignerRow6Clm6 = Color.FromArgb(99, 36, 35);
		internal static Color ColorDesignerRow6Clm7 = Color.FromArgb(79, 97, 40);
		internal static Color ColorDesignerRow6Clm8 = Color.FromArgb(63, 49, 81);
		internal static Color ColorDesignerRow6Clm9 = Color.FromArgb(32, 88, 103);
		internal static Color ColorDesignerRow6Clm10 = Color.FromArgb(151, 72, 6);
		/// <summary>
		/// The standard row follows the designer rows and fills indices 60 to 69.
		/// </summary>
		internal static Color ColorStandardRow1Clm1 = Color.FromArgb(192, 0, 0);
		internal static Color ColorStandardRow1Clm2 = Color.FromArgb(255, 0, 0);
		internal static Color ColorStandardRow1Clm3 = Color.FromArgb(255, 192, 0);
		internal static Color ColorStandardRow1Clm4 = Color.FromArgb(255, 255, 0);
		internal static Color ColorStandardRow1Clm5 = Color.FromArgb(146, 208, 80);
		internal static Color ColorStandardRow1Clm6 = Color.FromArgb(0, 176, 80);
		internal static Color ColorStandardRow1Clm7 = Color.FromArgb(0, 176, 240);
		internal static Color ColorStandardRow1Clm8 = Color.FromArgb(0, 112, 192);
		internal static Color ColorStandardRow1Clm9 = Color.FromArgb(0, 32, 96);
		internal static Color ColorStandardRow1Clm10 = Color.FromArgb(112, 48, 160);

		/// <summary>
		/// Static initializers run in textual order, so this array must stay declared below the
		/// fields it lists; if it were moved above them, it would capture Color.Empty values. The
		/// order of the entries is the index contract that GetColorName and callers of
		/// SelectableColors rely on.
		/// </summary>
		internal static Color[] s_aSelectableColors = new Color[] 
		{
			ColorDesignerRow1Clm1, ColorDesignerRow1Clm2, ColorDesignerRow1Clm3, ColorDesignerRow1Clm4, ColorDesignerRow1Clm5,
				ColorDesignerRow1Clm6, ColorDesignerRow1Clm7, ColorDesignerRow1Clm8, ColorDesignerRow1Clm9, ColorDesignerRow1Clm10,
			ColorDesignerRow2Clm1, ColorDesignerRow2Clm2, ColorDesignerRow2Clm3, ColorDesignerRow2Clm4, ColorDesignerRow2Clm5,
				ColorDesignerRow2Clm6, ColorDesignerRow2Clm7, ColorDesignerRow2Clm8, ColorDesignerRow2Clm9, ColorDesignerRow2Clm10,
			ColorDesignerRow3Clm1, ColorDesignerRow3Clm2, ColorDesignerRow3Clm3, ColorDesignerRow3Clm4, ColorDesignerRow3Clm5,
				ColorDesignerRow3Clm6, ColorDesignerRow3Clm7, ColorDesignerRow3Clm8, ColorDesignerRow3Clm9, ColorDesignerRow3Clm10,
			ColorDesignerRow4Clm1, ColorDesignerRow4Clm2, ColorDesignerRow4Clm3, ColorDesignerRow4Clm4, ColorDesignerRow4Clm5,
				ColorDesignerRow4Clm6, ColorDesignerRow4Clm7, ColorDesignerRow4Clm8, ColorDesignerRow4Clm9, ColorDesignerRow4Clm10,
			ColorDesignerRow5Clm1, ColorDesignerRow5Clm2, ColorDesignerRow5Clm3, ColorDesignerRow5Clm4, ColorDesignerRow5Clm5,
				ColorDesignerRow5Clm6, ColorDesignerRow5Clm7, ColorDesignerRow5Clm8, ColorDesignerRow5Clm9, ColorDesignerRow5Clm10,
			ColorDesignerRow6Clm1, ColorDesignerRow6Clm2, ColorDesignerRow6Clm3, ColorDesignerRow6Clm4, ColorDesignerRow6Clm5,
				ColorDesignerRow6Clm6, ColorDesignerRow6Clm7, ColorDesignerRow6Clm8, ColorDesignerRow6Clm9, ColorDesignerRow6Clm10,
			ColorStandardRow1Clm1, ColorStandardRow1Clm2, ColorStandardRow1Clm3, ColorStandardRow1Clm4, ColorStandardRow1Clm5,
				ColorStandardRow1Clm6, ColorStandardRow1Clm7, ColorStandardRow1Clm8, ColorStandardRow1Clm9, ColorStandardRow1Clm10
		};

		/// <summary>
		/// Parallel to s_aSelectableColors for indices 0 to 69, then two keys with no color entry,
		/// MoreColors at 70 and Automatic at 71, giving 72 entries against a ColorCount of 70. Some
		/// keys repeat across rows, for example Red at 5 and 61 and DarkBlue at 3 and 68, so those
		/// indices resolve to the same localized text.
		/// </summary>
		internal static string[] s_astrSelectableColorsNames = new string[] 
		{
			"White", "Black", "Tan", "DarkBlue", "Blue", "Red", "Olive", "Lila", "Aqua", "Orange",
			"White5Dark", "Black50Light", "Tan10Dark", "DarkBlue80Light", "Blue80Light", "Red80Light", "Olive80Light", "Purple80Light", "Aqua80Light", "Orange80Light",
			"White15Dark", "Black35Light", "Tan25Dark", "DarkBlue60Light", "Blue60Light", "Red60Light", "Olive60Light", "Purple60Light", "Aqua60Light", "Orange60Light",
			"White25Dark", "Black25Light", "Tan50Dark", "DarkBlue40Light", "Blue40Light", "Red40Light", "Olive40Light", "Purple40Light", "Aqua40Light", "Orange40Light",
			"White35Dark", "Black15Light", "Tan75Dark", "DarkBlue25Dark", "Blue25Dark", "Red25Dark", "Olive25Dark", "Purple25Dark", "Aqua25Dark", "Orange25Dark", 
			"White50Dark", "Black5Light", "Tan90Dark", "DarkBlue50Dark", "Blue50Dark", "Red50Dark", "Olive50Dark", "Purple50Dark", "Aqua50Dark", "Orange50Dark",
			"DarkRed", "Red", "Orange", "Yellow", "LightGreen", "Green", "LightBlue", "Blue", "DarkBlue", "Purple",
			"MoreColors", "Automatic"
		};

		public int ColorCount
		{
			// Counts only real colors, 70, so the two trailing name keys lie outside this range.
			get { return s_aSelectableColors.Length; }
		}

		public Color[] SelectableColors
		{
			// Returns the shared static array itself rather than a copy, so a caller that writes
			// into it changes the palette for every instance.
			get { return s_aSelectableColors; }
		}
		public string GetColorName(int _iClr)
		{
			// An index outside 0 to 71 throws inside the try and yields an empty string after the
			// exception is dumped; the same result follows if the resource lookup throws.
			string strColorName = String.Empty;
			try
			{
				string strKey = s_astrSelectableColorsNames[_iClr];
				// Keys get the Colors. prefix, so index 0 looks up Colors.White and index 71 looks
				// up Colors.Automatic unless SetTextColorAutomaticKey has replaced that key.
				strColorName = IZResourceManager.GetString("Colors." + strKey);
			}
			catch (Exception ex)
			{
				IZDumpManager.DumpException(ex);
				string strMessage = ex.Message;
			}
			return strColorName;
		}

		public void SetTextColorAutomaticKey(string _strKey)
		{
			// Overwrites index 71, the Automatic slot, in the static array, so the change applies
			// to every instance and lasts until it is set again; GetColorName still adds the
			// Colors. prefix to the new key.
			s_astrSelectableColorsNames[s_astrSelectableColorsNames.Length - 1] = _strKey;
		}
	}
}
