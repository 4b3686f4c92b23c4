namespace NortaRa
{
	/// <summary>
	/// What an undo record of an IZCommand holds (see IZCommand.AddObject).
	/// </summary>
	public enum IZCommandCriteria
	{
		HorizontalAlignment,
		VerticalAlignment,
		MergeCells,
		WordWrap,
		NumberFormat,
		FontName,
		FontSize,
		FontBold,
		FontItalic,
		FontUnderline,
		FontStrikethrough,
		FontColor,
		InteriorColor,
		BorderColorLeft,
		BorderLineStyleLeft,
		BorderWeightLeft,
		BorderColorRight,
		BorderLineStyleRight,
		BorderWeightRight,
		BorderColorTop,
		BorderLineStyleTop,
		BorderWeightTop,
		BorderColorBottom,
		BorderLineStyleBottom,
		BorderWeightBottom,
		ColumnWidth,
		RowHeight,
		ColumnHide,
		ColumnUnhide,
		RowHide,
		RowUnhide
	}

	/// <summary>
	/// Raised by IZCommandManager after each executed command.
	/// </summary>
	public delegate void IZCommandEventHandler(object sender, IZCommandEventArgs e);
}
