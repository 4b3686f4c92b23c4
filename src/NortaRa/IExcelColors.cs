using System.Drawing;

namespace NortaRa
{
	/// <summary>
	/// A colour palette for OfficeColorPicker: the colours, and a localized name per index. The
	/// names run past the colours with the picker's extra entries (the automatic colour last).
	/// </summary>
	public interface IExcelColors
	{
		int ColorCount { get; }
		Color[] SelectableColors { get; }
		string GetColorName(int _iClr);
		void SetTextColorAutomaticKey(string _strKey);
	}
}
