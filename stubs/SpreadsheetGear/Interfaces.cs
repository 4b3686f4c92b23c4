// Stand-in for the outside spreadsheet library: the interfaces of its workbook model, with the
// members NortaRa calls. Rows and columns are 0-based.
using System.Collections;

namespace SpreadsheetGear
{
    public interface IRange
    {
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange this[string address] { get; }
        IRange Cells { get; }
        IRange Columns { get; }
        IRange Rows { get; }
        IRange EntireColumn { get; }
        IRange EntireRow { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        int ColumnCount { get; }
        object Value { get; set; }
        string Formula { get; set; }
        string NumberFormat { get; set; }
        NumberFormatType NumberFormatType { get; }
        IFont Font { get; }
        IInterior Interior { get; }
        IBorders Borders { get; }
        HAlign HorizontalAlignment { get; set; }
        VAlign VerticalAlignment { get; set; }
        bool MergeCells { get; set; }
        bool WrapText { get; set; }
        double ColumnWidth { get; set; }
        double RowHeight { get; set; }
        bool Hidden { get; set; }
        IComment Comment { get; }
        IComment AddComment(string text);
        void ClearComments();
        void ClearContents();
        void Insert(InsertShiftDirection shift);
        void Delete(DeleteShiftDirection shift);
        void AutoFit();
        IRange Intersect(IRange range);
        string GetAddress(bool rowAbsolute, bool columnAbsolute, ReferenceStyle referenceStyle, bool external, IRange relativeTo);
    }

    public interface IFont
    {
        string Name { get; set; }
        double Size { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        UnderlineStyle Underline { get; set; }
        bool Strikethrough { get; set; }
        Drawing.Color Color { get; set; }
    }

    public interface IInterior
    {
        Drawing.Color Color { get; set; }
    }

    public interface IBorders
    {
        IBorder this[BordersIndex index] { get; }
    }

    public interface IBorder
    {
        Drawing.Color Color { get; set; }
        LineStyle LineStyle { get; set; }
        BorderWeight Weight { get; set; }
        bool ColorDefined { get; }
        bool LineStyleDefined { get; }
        bool WeightDefined { get; }
    }

    public interface IComment
    {
        Shapes.IShape Shape { get; }
    }

    public interface IWorksheet
    {
        IRange Cells { get; }
        IRange UsedRange { get; }
        INames Names { get; }
        IPageSetup PageSetup { get; }
        bool ProtectContents { get; set; }
        Shapes.IShapes Shapes { get; }
        IWorksheetWindowInfo WindowInfo { get; }
        void Delete();
    }

    public interface IWorksheetWindowInfo
    {
        bool DisplayHeadings { get; set; }
    }

    public interface IWorksheets
    {
        IWorksheet this[int index] { get; }
        IWorksheet Add();
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        string FullName { get; set; }
        bool IsModified { get; set; }
        void Save();
        void SaveAs(string filename, FileFormat fileFormat);
    }

    public interface IWorkbooks
    {
        IWorkbook Open(string filename);
    }

    public interface IWorkbookSet
    {
        IWorkbooks Workbooks { get; }
    }

    public interface INames
    {
        IName this[string name] { get; }
        IName Add(string name, string refersTo);
    }

    public interface IName
    {
        string RefersTo { get; set; }
        IRange RefersToRange { get; }
        void Delete();
    }

    public interface IPageSetup
    {
        int FirstPageNumber { get; set; }
        int Zoom { get; set; }
        int FitToPagesTall { get; set; }
        int FitToPagesWide { get; set; }
        bool FitToPages { get; set; }
        PageOrientation Orientation { get; set; }
        double TopMargin { get; set; }
        double BottomMargin { get; set; }
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        double HeaderMargin { get; set; }
        double FooterMargin { get; set; }
        bool CenterHorizontally { get; set; }
        bool CenterVertically { get; set; }
        bool BlackAndWhite { get; set; }
        bool PrintGridlines { get; set; }
        bool PrintHeadings { get; set; }
        string LeftHeader { get; set; }
        string CenterHeader { get; set; }
        string RightHeader { get; set; }
        string LeftFooter { get; set; }
        string CenterFooter { get; set; }
        string RightFooter { get; set; }
        string PrintArea { get; set; }
        string PrintTitleRows { get; set; }
        string PrintTitleColumns { get; set; }
        Order Order { get; set; }
    }
}

namespace SpreadsheetGear.Shapes
{
    public interface IShapes : IEnumerable
    {
    }

    public interface IShape
    {
        ShapeType Type { get; }
        ITextFrame TextFrame { get; }
        IRange TopLeftCell { get; }
        IRange BottomRightCell { get; }
    }

    public interface ITextFrame
    {
        ICharacters Characters { get; }
        bool AutoSize { get; set; }
    }

    public interface ICharacters
    {
        string Text { get; set; }
    }
}
