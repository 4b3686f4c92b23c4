namespace NortaRa
{
	/// <summary>
	/// Line styles offered by the border dialog. None must stay 0: BorderPreviewControl tests a
	/// side's style against 0.
	/// </summary>
	public enum NortaRaBorderStyle
	{
		NortaRaBorderStyleNone = 0,
		NortaRaBorderStyleThin,
		NortaRaBorderStyleMedium,
		NortaRaBorderStyleDouble,
		NortaRaBorderStyleThick
	}
}
