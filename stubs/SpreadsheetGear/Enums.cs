// Stand-in for the outside spreadsheet library: the enumerations NortaRa uses.
namespace SpreadsheetGear
{
    public enum HAlign { General, Left, Center, Right }
    public enum VAlign { Top, Center, Bottom }
    public enum BordersIndex { EdgeLeft, EdgeTop, EdgeBottom, EdgeRight, InsideVertical, InsideHorizontal }
    public enum LineStyle { None, Continuous, Double }
    public enum BorderWeight { Hairline, Thin, Medium, Thick }
    public enum UnderlineStyle { None, Single }
    public enum InsertShiftDirection { Down, Right }
    public enum DeleteShiftDirection { Up, Left }
    public enum ReferenceStyle { A1, R1C1 }
    public enum FileFormat { OpenXMLWorkbook, Excel8 }
    public enum NumberFormatType { General, Number, Currency, Date, DateTime, Time, Percent, Fraction, Scientific, Text }
    public enum PageOrientation { Portrait, Landscape }
    public enum Order { DownThenOver, OverThenDown }
}

namespace SpreadsheetGear.Shapes
{
    public enum ShapeType { Comment }
}
