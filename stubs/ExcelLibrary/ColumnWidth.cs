// Stand-in for ExcelLibrary.SpreadSheet (a spreadsheet writer): column widths; the workbook is written with NPOI.
using System.Collections.Generic;

namespace ExcelLibrary.SpreadSheet
{
    /// <summary>
    /// The width of each column that has one, in 1/256 of a character.
    /// </summary>
    public class ColumnWidth
    {
        internal readonly Dictionary<ushort, ushort> Widths = new Dictionary<ushort, ushort>();

        public ushort this[ushort column]
        {
            get { return Widths[column]; }
            set { Widths[column] = value; }
        }
    }
}
