using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Torrozo.Core.UI.ControlDataContext
{
    /// <summary>
    /// The process data that a chart shows: a table with the sample time first and one column per
    /// data key, named with the key's display name, and one row per sample time. At most capacity
    /// rows are kept; the oldest go first.
    /// </summary>
    public class ProcessDataChartDataItem : INotifyPropertyChanged
    {
        private const string TimeColumn = "Time";

        private readonly int _capacity;

        public event PropertyChangedEventHandler PropertyChanged;

        public ProcessDataChartDataItem(int capacity)
        {
            _capacity = capacity;
            Columns = new List<Tuple<string, string, bool>>();
            Data = CreateTable(Columns);
        }

        /// <summary>
        /// (key, display name, shown at first) of each data column, in the table's order.
        /// </summary>
        public List<Tuple<string, string, bool>> Columns { get; private set; }

        public DataTable Data { get; private set; }

        /// <summary>
        /// The name of what is shown, e.g. the data log name of a past run.
        /// </summary>
        public string Info { get; private set; }

        /// <summary>
        /// Takes the columns key -&gt; (key, display name, shown at first). The same columns keep the
        /// table and its rows; other columns start a new, empty table.
        /// </summary>
        public void UpdateColumns(Dictionary<string, Tuple<string, string, bool>> columns)
        {
            var newColumns = columns.Values.ToList();
            if (newColumns.SequenceEqual(Columns))
                return;

            Columns = newColumns;
            Data = CreateTable(newColumns);
            InvokePropertyChanged("Columns");
            InvokePropertyChanged("Data");
        }

        /// <summary>
        /// Adds a row of the values polled now, by key; a column whose key has no value stays
        /// empty. No values (no answer from the runtime) add no row.
        /// </summary>
        public void AppendData(Dictionary<string, object> values)
        {
            if (values == null)
                return;
            DataRow row = Data.NewRow();
            row[TimeColumn] = DateTime.Now;
            for (int i = 0; i < Columns.Count; i++)
            {
                object value;
                if (values.TryGetValue(Columns[i].Item1, out value) && value != null)
                    row[i + 1] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            AddRow(row);
        }

        /// <summary>
        /// Shows the recorded samples instead of the rows: one row per sample time, in time order.
        /// Samples of keys that are no column are left out.
        /// </summary>
        public void UpdateData(List<HistoryDataItem> items)
        {
            Data.Rows.Clear();
            if (items == null)
                return;
            foreach (var sample in items.GroupBy(d => d.Time).OrderBy(g => g.Key))
            {
                DataRow row = Data.NewRow();
                row[TimeColumn] = sample.Key;
                foreach (var item in sample)
                {
                    int index = Columns.FindIndex(c => c.Item1 == item.Key);
                    if (index >= 0)
                        row[index + 1] = item.Value;
                }
                AddRow(row);
            }
        }

        public void ClearData()
        {
            Data.Rows.Clear();
            SetInfo(null);
        }

        public void SetInfo(string info)
        {
            Info = info;
            InvokePropertyChanged("Info");
        }

        private void AddRow(DataRow row)
        {
            Data.Rows.Add(row);
            while (Data.Rows.Count > _capacity)
                Data.Rows.RemoveAt(0);
        }

        private static DataTable CreateTable(List<Tuple<string, string, bool>> columns)
        {
            var table = new DataTable();
            table.Columns.Add(TimeColumn, typeof(DateTime));
            foreach (var column in columns)
                table.Columns.Add(column.Item2, typeof(double));
            return table;
        }

        private void InvokePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
