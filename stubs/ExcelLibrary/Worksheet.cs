// Stand-in for ExcelLibrary.SpreadSheet (a spreadsheet writer): a sheet; the workbook is written with NPOI.
namespace ExcelLibrary.SpreadSheet
{
    public class Worksheet
    {
        public string Name { get; private set; }

        public CellCollection Cells { get; private set; }

        public Worksheet(string name)
        {
            Name = name;
            Cells = new CellCollection();
        }
    }
}
