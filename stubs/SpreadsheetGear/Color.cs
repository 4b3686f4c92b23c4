// Stand-in for the outside spreadsheet library: its colour value, convertible both ways with
// System.Drawing.Color (fully transparent converts to the named Color.Transparent).
namespace SpreadsheetGear.Drawing
{
    public struct Color
    {
        private readonly int m_argb;

        private Color(int _argb)
        {
            m_argb = _argb;
        }

        internal static readonly Color Black = new Color(unchecked((int)0xFF000000));
        internal static readonly Color Transparent = new Color(0x00FFFFFF);

        internal int ToArgb()
        {
            return m_argb;
        }

        internal static Color FromArgb(int _argb)
        {
            return new Color(_argb);
        }

        public static implicit operator Color(System.Drawing.Color _clr)
        {
            // Every fully transparent colour is one value: no fill.
            int argb = _clr.ToArgb();
            return (argb & unchecked((int)0xFF000000)) == 0 ? Transparent : new Color(argb);
        }

        public static implicit operator System.Drawing.Color(Color _clr)
        {
            if (((_clr.m_argb >> 24) & 0xFF) == 0)
                return System.Drawing.Color.Transparent;
            return System.Drawing.Color.FromArgb(_clr.m_argb);
        }

        public static bool operator ==(Color _a, Color _b)
        {
            return _a.m_argb == _b.m_argb;
        }

        public static bool operator !=(Color _a, Color _b)
        {
            return _a.m_argb != _b.m_argb;
        }

        public override bool Equals(object _obj)
        {
            return _obj is Color && ((Color)_obj).m_argb == m_argb;
        }

        public override int GetHashCode()
        {
            return m_argb;
        }
    }
}
