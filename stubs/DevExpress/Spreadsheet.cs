// Stand-in for the DevExpress spreadsheet API, written from the add-in's callers; it hands on to
// ClosedXML. Indexes are from 0 as the callers use them: row index i is ClosedXML row i + 1.
using System;
using System.IO;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class Indexed<TKey, T>
    {
        private readonly Func<TKey, T> get;

        internal Indexed(Func<TKey, T> get) { this.get = get; }

        public T this[TKey key] => get(key);
    }

    public class Workbook
    {
        private XLWorkbook book = new XLWorkbook();

        public Indexed<int, Worksheet> Worksheets => new Indexed<int, Worksheet>(i => new Worksheet(book.Worksheet(i + 1)));

        // The callers' paths use '\', which is no separator on Linux.
        public void LoadDocument(string path) => book = new XLWorkbook(path.Replace('\\', Path.DirectorySeparatorChar));
        public void SaveDocument(string path) => book.SaveAs(path.Replace('\\', Path.DirectorySeparatorChar));
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, unlike DevExpress, which holds back
        /// recalculation and redraw between them.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class Worksheet
    {
        internal Worksheet(IXLWorksheet sheet)
        {
            Rows = new Indexed<int, Row>(i => new Row(sheet.Row(i + 1)));
            Columns = new Indexed<string, Indexed<int, Cell>>(letter => new Indexed<int, Cell>(i => new Cell(sheet.Cell(i + 1, letter))));
        }

        public Indexed<int, Row> Rows { get; }
        public Indexed<string, Indexed<int, Cell>> Columns { get; }
    }

    public class Row
    {
        private readonly IXLRow row;

        internal Row(IXLRow row) { this.row = row; }

        public void CopyFrom(Row source)
        {
            if (source.row.RowNumber() == row.RowNumber()) return;
            source.row.CopyTo(row);
            row.Height = source.row.Height;
        }
    }

    public class Cell
    {
        private readonly IXLCell cell;

        internal Cell(IXLCell cell) { this.cell = cell; }

        public object Value
        {
            get => cell.Value.IsNumber ? (object)cell.Value.GetNumber() : cell.Value.ToString();
            set
            {
                if (value == null) cell.Value = Blank.Value;
                else if (value is string text) cell.Value = text;
                else cell.Value = Convert.ToDouble(value);
            }
        }
    }
}
