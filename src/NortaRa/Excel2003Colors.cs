/*
 * Supplies a fixed 42-color palette, plus a parallel table of localization keys, to color pickers
 * through the IExcelColors interface. The Color fields form a 6-row by 7-column grid that
 * s_aSelectableColors flattens row by row, so index = (row-1)*7 + (column-1); for example
 * ColorRow2Clm3 sits at index 9. GetColorName turns an index into a resource lookup using
 * s_astrSelectableColorsNames. That table has one extra last entry, the "Automatic" key, which
 * SetTextColorAutomaticKey can replace. Both arrays are static, so every instance shares one
 * palette and one name table.
 */
using System;
using System.Text;
using System.Drawing;

namespace NortaRa
{
    #region class Excel2003Colors
    public class Excel2003Colors : IExcelColors
    {
        /// <summary>
        /// Colors count
        /// </summary>
        public int ColorCount
        {
            get
            {
                // Counts only the 42 colors. The name table holds one more entry, so index 42 is
                // valid for GetColorName but not for SelectableColors.
                return s_aSelectableColors.Length;
            }
        }
        /// <summary>
        /// Selectable Colors 
        /// </summary>
        public Color[] SelectableColors
        {
            get
            {
                // Returns the shared static array itself, not a copy, so a caller that writes into
                // it changes the palette for every instance.
                return s_aSelectableColors;
            }
        }
        /// <summary>
        /// Get Color Name 
        /// </summary>
        /// <param name="_iClr"> index</param>
        /// <returns>Color name</returns>
        public string GetColorName(int _iClr)
        {
            // Stays empty when the lookup throws, which is the result callers see for an index
            // outside 0..42.
            string strRes = string.Empty;
            try
            {
                string strKey = s_astrSelectableColorsNames[_iClr];
                // The resource key is "Colors." plus the table entry; for example, index 1 gives
                // "Colors.DarkRed".
                strRes = IZLocalization.IZResourceManager.GetString("Colors." + strKey);
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so this method does not throw for a bad
                // index.
                IZLocalization.IZDumpManager.DumpException(e);
            }
            return strRes;
        }

        public void SetTextColorAutomaticKey(string _strKey)
        {
            // Overwrites the final slot (index 42, initially "Automatic") of the static table. The
            // new key therefore applies to all instances and to every later GetColorName(42) call,
            // and it is still looked up under the "Colors." prefix.
            s_astrSelectableColorsNames[s_astrSelectableColorsNames.Length - 1] = _strKey;
        }
        #region Members
        /// <summary>
        /// Static initializers run in textual order, so these Color fields must stay above the
        /// arrays that copy them. If they were moved below, the arrays would capture default, empty
        /// Color values.
        /// </summary>
        internal static Color ColorRow1Clm1 = Color.FromArgb(0, 0, 0);
        internal static Color ColorRow2Clm1 = Color.FromArgb(51, 51, 51);
        internal static Color ColorRow3Clm1 = Color.FromArgb(128, 128, 128);
        internal static Color ColorRow4Clm1 = Color.FromArgb(150, 150, 150);
        internal static Color ColorRow5Clm1 = Color.FromArgb(192, 192, 192);
        internal static Color ColorRow6Clm1 = Color.FromArgb(255, 255, 255);

        internal static Color ColorRow1Clm2 = Color.FromArgb(128, 0, 0);
        internal static Color ColorRow2Clm2 = Color.FromArgb(153, 51, 0);
        internal static Color ColorRow3Clm2 = Color.FromArgb(255, 0, 0);
        internal static Color ColorRow4Clm2 = Color.FromArgb(255, 128, 128);
        internal static Color ColorRow5Clm2 = Color.FromArgb(255, 204, 153);
        internal static Color ColorRow6Clm2 = Color.FromArgb(255, 255, 204);

        internal static Color ColorRow1Clm3 = Color.FromArgb(128, 128, 0);
        internal static Color ColorRow2Clm3 = Color.FromArgb(255, 102, 0);
        internal static Color ColorRow3Clm3 = Color.FromArgb(255, 153, 0);
        internal static Color ColorRow4Clm3 = Color.FromArgb(255, 204, 0);
        internal static Color ColorRow5Clm3 = Color.FromArgb(255, 255, 0);
        internal static Color ColorRow6Clm3 = Color.FromArgb(255, 255, 153);

        internal static Color ColorRow1Clm4 = Color.FromArgb(0, 51, 0);
        internal static Color ColorRow2Clm4 = Color.FromArgb(0, 128, 0);
        internal static Color ColorRow3Clm4 = Color.FromArgb(51, 153, 102);
        internal static Color ColorRow4Clm4 = Color.FromArgb(0, 255, 0);
        internal static Color ColorRow5Clm4 = Color.FromArgb(153, 204, 0);
        internal static Color ColorRow6Clm4 = Color.FromArgb(204, 255, 204);

        internal static Color ColorRow1Clm5 = Color.FromArgb(0, 128, 128);
        internal static Color ColorRow2Clm5 = Color.FromArgb(51, 204, 204);
        internal static Color ColorRow3Clm5 = Color.FromArgb(0, 204, 255);
        internal static Color ColorRow4Clm5 = Color.FromArgb(0, 255, 255);
        internal static Color ColorRow5Clm5 = Color.FromArgb(153, 204, 255);
        internal static Color ColorRow6Clm5 = Color.FromArgb(204, 255, 255);

        internal static Color ColorRow1Clm6 = Color.FromArgb(51, 51, 153);
        internal static Color ColorRow2Clm6 = Color.FromArgb(0, 0, 128);
        internal static Color ColorRow3Clm6 = Color.FromArgb(0, 0, 255);
        internal static Color ColorRow4Clm6 = Color.FromArgb(51, 102, 255);
        internal static Color ColorRow5Clm6 = Color.FromArgb(153, 153, 255);
        internal static Color ColorRow6Clm6 = Color.FromArgb(204, 204, 255);

        internal static Color ColorRow1Clm7 = Color.FromArgb(102, 0, 102);
        internal static Color ColorRow2Clm7 = Color.FromArgb(128, 0, 128);
        internal static Color ColorRow3Clm7 = Color.FromArgb(153, 51, 102);
        internal static Color ColorRow4Clm7 = Color.FromArgb(204, 153, 255);
        internal static Color ColorRow5Clm7 = Color.FromArgb(255, 0, 255);
        internal static Color ColorRow6Clm7 = Color.FromArgb(255, 153, 204);

        /// <summary>
        /// Row-major order: the seven colors of row 1, columns 1 to 7, come first, then row 2, and
        /// so on, for 42 entries in all.
        /// </summary>
        public static Color[] s_aSelectableColors = new Color[] { ColorRow1Clm1, ColorRow1Clm2, 
        ColorRow1Clm3, ColorRow1Clm4, ColorRow1Clm5, ColorRow1Clm6, ColorRow1Clm7,
        ColorRow2Clm1, ColorRow2Clm2, ColorRow2Clm3, ColorRow2Clm4, ColorRow2Clm5, ColorRow2Clm6, ColorRow2Clm7,
        ColorRow3Clm1, ColorRow3Clm2, ColorRow3Clm3, ColorRow3Clm4, ColorRow3Clm5, ColorRow3Clm6, ColorRow3Clm7,
        ColorRow4Clm1, ColorRow4Clm2, ColorRow4Clm3, ColorRow4Clm4, ColorRow4Clm5, ColorRow4Clm6, ColorRow4Clm7,
        ColorRow5Clm1, ColorRow5Clm2, ColorRow5Clm3, ColorRow5Clm4, ColorRow5Clm5, ColorRow5Clm6, ColorRow5Clm7,
        ColorRow6Clm1, ColorRow6Clm2, ColorRow6Clm3, ColorRow6Clm4, ColorRow6Clm5, ColorRow6Clm6, ColorRow6Clm7};

        /// <summary>
        /// GetColorName reads this table with the same index callers use for the palette for the
        /// first 42 entries. The 43rd entry, "Automatic", has no matching color and is the slot
        /// that SetTextColorAutomaticKey replaces.
        /// </summary>
        public static string[]  s_astrSelectableColorsNames = new string[] { "Black", "DarkRed", "DarkYellow", "DarkGreen", "BlueGreen",
        "Indigo", "DarkPurple", "DarkGray", "Brown", "Orange", "Green", "OceanBlue", "DarkBlue","Purple",
        "Gray", "Red", "LightOrange", "SeaGreen", "SkyBlue", "Blue", "Plum", "LightGray", "Coral", "Gold",
        "BrightGreen", "Turquoise","LightBlue",  "Lavender", "Silver", "Tan", "Yellow", "GrassGreen", "PaleBlue", "BlueGray", "Fuchsia",  "White",
        "Ivory", "LightYellow", "LightGreen", "LightTurquoise", "IceBlue", "Rose", "Automatic"};

        #endregion // Members

    }
    #endregion // class Excel2003Colors
}
