// Stand-in for ExcelLibrary.SpreadSheet (a spreadsheet writer): a cell; the workbook is written with NPOI.
namespace ExcelLibrary.SpreadSheet
{
    /// <summary>
    /// A cell's value: a double is written as a number, anything else as its text.
    /// </summary>
    public class Cell
    {
        public object Value { get; private set; }

        public Cell(object value)
        {
            Value = value;
        }
    }
}
