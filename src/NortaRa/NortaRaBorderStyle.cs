namespace NortaRa
{
	/// <summary>
	/// Line styles offered by the border dialog.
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
