// Stand-in for ExcelLibrary.SpreadSheet (a spreadsheet writer): the workbook, written with NPOI as an .xls file.
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;

namespace ExcelLibrary.SpreadSheet
{
    public class Workbook
    {
        public List<Worksheet> Worksheets { get; private set; }

        public Workbook()
        {
            Worksheets = new List<Worksheet>();
        }

        /// <summary>
        /// Writes the worksheets, in order, to an Excel 97-2003 (.xls) file, replacing the file.
        /// </summary>
        public void Save(string file)
        {
            var workbook = new HSSFWorkbook();
            foreach (var worksheet in Worksheets)
            {
                var sheet = workbook.CreateSheet(worksheet.Name);
                foreach (var item in worksheet.Cells.Items)
                {
                    var row = sheet.GetRow(item.Key.Item1) ?? sheet.CreateRow(item.Key.Item1);
                    var cell = row.CreateCell(item.Key.Item2);
                    if (item.Value.Value is double)
                        cell.SetCellValue((double)item.Value.Value);
                    else
                        cell.SetCellValue(item.Value.Value == null ? "" : item.Value.Value.ToString());
                }
                foreach (var width in worksheet.Cells.ColumnWidth.Widths)
                    sheet.SetColumnWidth(width.Key, width.Value);
            }
            using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
        }
    }
}
