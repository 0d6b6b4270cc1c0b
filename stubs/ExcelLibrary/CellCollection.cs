// Stand-in for ExcelLibrary.SpreadSheet (a spreadsheet writer): the cells of a sheet; the workbook is written with NPOI.
using System;
using System.Collections.Generic;

namespace ExcelLibrary.SpreadSheet
{
    /// <summary>
    /// The cells of a worksheet by row and column, both from 0, and its column widths.
    /// </summary>
    public class CellCollection
    {
        internal readonly Dictionary<Tuple<int, int>, Cell> Items = new Dictionary<Tuple<int, int>, Cell>();

        public ColumnWidth ColumnWidth { get; private set; }

        public CellCollection()
        {
            ColumnWidth = new ColumnWidth();
        }

        public Cell this[int row, int column]
        {
            get { return Items[Tuple.Create(row, column)]; }
            set { Items[Tuple.Create(row, column)] = value; }
        }
    }
}
