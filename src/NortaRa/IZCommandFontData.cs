/*
 * Holds one font selection for a formatting command. Init reads a SpreadsheetGear IFont into name,
 * size, style flags and color, clears every change flag and returns an equivalent
 * System.Drawing.Font that a font dialog can start from. The Change methods, or ApplyChanges for
 * all of them at once, then store new values and mark each property as changed. Callers read the
 * internal value fields together with their Changed flags to decide which properties to write
 * back.
 */
using IZLocalization;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;

namespace NortaRa
{
	#region IZCommandFontData

	public class IZCommandFontData
	{
		/// <summary>
		/// Each property has a value, an Old slot and a Changed flag; the flag is false after Init
		/// and true once the matching Change method has run.
		/// </summary>
		internal bool m_fFontNameChanged;
		internal string m_strFontName;
		internal string m_strFontNameOld;
		internal bool m_fFontSizeChanged;
		internal double m_rFontSize;
		internal double m_rFontSizeOld;
		internal bool m_fBoldChanged;
		internal bool m_fBold;
		internal bool m_fBoldOld;
		internal bool m_fItalicChanged;
		internal bool m_fItalic;
		internal bool m_fItalicOld;
		internal bool m_fUnderlineChanged;
		internal bool m_fUnderline;
		internal bool m_fUnderlineOld;
		internal bool m_fStrikeThroughChanged;
		internal bool m_fStrikeThrough;
		internal bool m_fStrikeThroughOld;
		internal bool m_fColorChanged;
		internal Color m_clrFont;
		internal Color m_clrFontOld;

		public IZCommandFontData()
		{
		}

		public Font Init(IFont _font)
		{
			FontStyle fs = FontStyle.Regular;
			if (_font.Bold)
				fs = fs | FontStyle.Bold;
			if (_font.Italic)
				fs = fs | FontStyle.Italic;
			// Any underline style other than None maps to FontStyle.Underline, because a
			// System.Drawing font only has underline on or off; e.g. a bold font with a double
			// underline yields Bold | Underline.
			if (_font.Underline != UnderlineStyle.None)
				fs = fs | FontStyle.Underline;
			if (_font.Strikethrough)
				fs = fs | FontStyle.Strikeout;
			// The double size is narrowed to float for the System.Drawing constructor.
			Font fOld = new Font(_font.Name, (float)_font.Size, fs);

			this.m_strFontName = _font.Name;
			this.m_rFontSize = _font.Size;
			this.m_fBold = _font.Bold;
			this.m_fItalic = _font.Italic;
			this.m_fUnderline = _font.Underline != UnderlineStyle.None;
			this.m_fStrikeThrough = _font.Strikethrough;
			this.m_clrFont = _font.Color;

			// Clearing the flags here means a reused instance reports no pending changes until a
			// Change method runs again.
			this.m_fFontNameChanged = false;
			this.m_fFontSizeChanged = false;
			this.m_fBoldChanged = false;
			this.m_fItalicChanged = false;
			this.m_fUnderlineChanged = false;
			this.m_fStrikeThroughChanged = false;
			this.m_fColorChanged = false;

			return fOld;
		}

		/// <summary>
		/// Calls every Change method, so afterwards each flag is true even for properties equal to
		/// the values from Init; the name comes from the font family.
		/// </summary>
		public void ApplyChanges(Font _font, Color _clrFont)
		{
			ChangeFontName(_font.FontFamily.Name);
			ChangeFontSize(_font.Size);
			ChangeBold(_font.Bold);
			ChangeItalic(_font.Italic);
			ChangeUnderline(_font.Underline);
			ChangeStrikeThrough(_font.Strikeout);
			ChangeFontColor(_clrFont);
		}

		public void ChangeFontName(string _strFontName)
		{
			this.m_strFontName = _strFontName;
			this.m_fFontNameChanged = true;
		}

		public void ChangeFontSize(double _rFontSize)
		{
			this.m_rFontSize = _rFontSize;
			this.m_fFontSizeChanged = true;
		}

		public void ChangeFontColor(Color _clrFont)
		{
			this.m_clrFont = _clrFont;
			this.m_fColorChanged = true;
		}

		public void ChangeBold(bool _fBold)
		{
			this.m_fBold = _fBold;
			this.m_fBoldChanged = true;
		}

		public void ChangeItalic(bool _fItalic)
		{
			this.m_fItalic = _fItalic;
			this.m_fItalicChanged = true;
		}

		public void ChangeUnderline(bool _fUnderline)
		{
			this.m_fUnderline = _fUnderline;
			this.m_fUnderlineChanged = true;
		}

		public void ChangeStrikeThrough(bool _fStrikeThrough)
		{
			this.m_fStrikeThrough = _fStrikeThrough;
			this.m_fStrikeThroughChanged = true;
		}
	}

	#endregion
}
