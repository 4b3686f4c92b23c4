// Stand-in for the outside spreadsheet library: workbook sets, workbooks and their worksheets.
// Files are written and read in a plain stand-in text format of this stand-in (one record per
// line), whatever the file name or the requested file format; no Excel file is written or read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SpreadsheetGear.Windows.Forms;

namespace SpreadsheetGear
{
    internal sealed class WorkbookSet : IWorkbookSet, IWorkbooks
    {
        internal readonly object Lock = new object();
        internal readonly List<Workbook> Books = new List<Workbook>();
        internal CommandManager CommandManager;
        internal event EventHandler Changed;

        internal Workbook AddNew()
        {
            var book = new Workbook(this, "Book" + (Books.Count + 1));
            book.Sheets.Add(new Worksheet(book, "Sheet1"));
            book.IsModified = false;
            Books.Add(book);
            return book;
        }

        internal void RaiseChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public IWorkbooks Workbooks
        {
            get { return this; }
        }

        public IWorkbook Open(string filename)
        {
            var book = new Workbook(this, Path.GetFullPath(filename));
            book.Read(File.ReadAllLines(filename, Encoding.UTF8));
            Books.Add(book);
            return book;
        }
    }

    internal sealed class Workbook : IWorkbook, IWorksheets
    {
        private const string Header = "SpreadsheetGear stand-in workbook 1";
        internal readonly WorkbookSet Set;
        internal readonly List<Worksheet> Sheets = new List<Worksheet>();

        internal Workbook(WorkbookSet set, string fullName)
        {
            Set = set;
            FullName = fullName;
        }

        public IWorksheets Worksheets
        {
            get { return this; }
        }

        public IWorksheet this[int index]
        {
            get { return index >= 0 && index < Sheets.Count ? Sheets[index] : null; }
        }

        public IWorksheet Add()
        {
            int n = Sheets.Count + 1;
            while (Sheets.Any(s => s.Name == "Sheet" + n))
                n++;
            var sheet = new Worksheet(this, "Sheet" + n);
            Sheets.Add(sheet);
            sheet.Touch();
            return sheet;
        }

        public string FullName { get; set; }

        public bool IsModified { get; set; }

        public void Save()
        {
            File.WriteAllLines(FullName, Write(), Encoding.UTF8);
            IsModified = false;
        }

        public void SaveAs(string filename, FileFormat fileFormat)
        {
            FullName = filename;
            Save();
        }

        #region Stand-in file format

        private static string E(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty);
        }

        private static string U(string s)
        {
            return Uri.UnescapeDataString(s);
        }

        internal IEnumerable<string> Write()
        {
            var inv = Fmt.Inv;
            yield return Header;
            foreach (Worksheet ws in Sheets)
            {
                yield return "sheet\t" + E(ws.Name) + "\t" + (ws.ProtectContents ? 1 : 0) + "\t" + (ws.DisplayHeadings ? 1 : 0);
                yield return "default\t" + ws.Default.ToText();
                foreach (var line in ws.RowLines.Select(kv => Tuple.Create("row", kv.Key, kv.Value))
                    .Concat(ws.ColLines.Select(kv => Tuple.Create("col", kv.Key, kv.Value))))
                    yield return line.Item1 + "\t" + line.Item2 + "\t" + line.Item3.Size.ToString("R", inv) + "\t" + (line.Item3.Hidden ? 1 : 0)
                        + "\t" + (line.Item3.Fmt == null ? "-" : line.Item3.Fmt.ToText());
                foreach (var kv in ws.CellMap)
                {
                    Cell c = kv.Value;
                    string kind = c.Formula != null ? "f" : c.Value is double ? "n" : c.Value is bool ? "b" : c.Value is string ? "s" : "-";
                    string value = c.Formula ?? (c.Value is double ? ((double)c.Value).ToString("R", inv) : c.Value is bool ? ((bool)c.Value ? "1" : "0") : (string)c.Value);
                    yield return "cell\t" + Worksheet.Row(kv.Key) + "\t" + Worksheet.Col(kv.Key) + "\t" + kind + "\t" + E(value)
                        + "\t" + (c.Fmt == null ? "-" : c.Fmt.ToText()) + "\t" + (c.Comment == null ? "-" : "c" + E(c.Comment)) + "\t" + (c.CommentAutoSize ? 1 : 0);
                }
                foreach (Area m in ws.Merges)
                    yield return "merge\t" + m.R1 + "\t" + m.C1 + "\t" + m.R2 + "\t" + m.C2;
                foreach (Name n in ws.NameList.All)
                    yield return "name\t" + E(n.Text) + "\t" + E(n.RefersTo);
                foreach (var p in typeof(PageSetup).GetProperties())
                    yield return "page\t" + p.Name + "\t" + E(Convert.ToString(p.GetValue(ws.Page), inv));
            }
        }

        internal void Read(IEnumerable<string> lines)
        {
            var inv = Fmt.Inv;
            Worksheet ws = null;
            bool first = true;
            foreach (string line in lines)
            {
                if (first)
                {
                    if (line != Header)
                        throw new InvalidDataException("Not a workbook of the spreadsheet stand-in: " + FullName);
                    first = false;
                    continue;
                }
                string[] p = line.Split('\t');
                switch (p[0])
                {
                    case "sheet":
                        Sheets.Add(ws = new Worksheet(this, U(p[1])) { ProtectContents = p[2] == "1", DisplayHeadings = p[3] == "1" });
                        break;
                    case "default":
                        ws.Default = Fmt.Parse(p[1]);
                        break;
                    case "row":
                    case "col":
                        Line l = ws.GetLine(p[0] == "row", int.Parse(p[1]), true);
                        l.Size = double.Parse(p[2], inv);
                        l.Hidden = p[3] == "1";
                        l.Fmt = p[4] == "-" ? null : Fmt.Parse(p[4]);
                        break;
                    case "cell":
                        Cell c = ws.GetCell(int.Parse(p[1]), int.Parse(p[2]), true);
                        string v = U(p[4]);
                        if (p[3] == "f") c.Formula = v;
                        else if (p[3] == "n") c.Value = double.Parse(v, inv);
                        else if (p[3] == "b") c.Value = v == "1";
                        else if (p[3] == "s") c.Value = v;
                        c.Fmt = p[5] == "-" ? null : Fmt.Parse(p[5]);
                        c.Comment = p[6] == "-" ? null : U(p[6].Substring(1));
                        c.CommentAutoSize = p[7] == "1";
                        break;
                    case "merge":
                        ws.Merges.Add(new Area(int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3]), int.Parse(p[4])));
                        break;
                    case "name":
                        ws.NameList.Add(U(p[1]), U(p[2]));
                        break;
                    case "page":
                        var prop = typeof(PageSetup).GetProperty(p[1]);
                        string text = U(p[2]);
                        prop.SetValue(ws.Page, prop.PropertyType.IsEnum ? Enum.Parse(prop.PropertyType, text) : Convert.ChangeType(text, prop.PropertyType, inv));
                        break;
                }
            }
            IsModified = false;
        }

        #endregion
    }
}
