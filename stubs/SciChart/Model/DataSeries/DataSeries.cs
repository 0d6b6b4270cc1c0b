// Stand-in for Abt.Controls.SciChart.Model.DataSeries.DataSeries (a chart renderer's data series).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// Keeps the appended points in order, and tells the legend when its name changes.
    /// </summary>
    public abstract class DataSeries<TX, TY> : IDataSeries, INotifyPropertyChanged
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> _xValues = new List<TX>();
        private readonly List<TY> _yValues = new List<TY>();
        private string _seriesName;

        public event PropertyChangedEventHandler PropertyChanged;

        public string SeriesName
        {
            get { return _seriesName; }
            set
            {
                _seriesName = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SeriesName"));
            }
        }

        public IList<TX> XValues
        {
            get { return _xValues; }
        }

        public IList<TY> YValues
        {
            get { return _yValues; }
        }

        public IRange XRange
        {
            get { return GetRange(_xValues); }
        }

        public IRange YRange
        {
            get { return GetRange(_yValues); }
        }

        /// <summary>
        /// Appends the points pairwise; both sequences must have the same length.
        /// </summary>
        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            List<TX> xs = x.ToList();
            List<TY> ys = y.ToList();
            if (xs.Count != ys.Count)
                throw new InvalidOperationException("X and Y values must have the same count");
            // Append and Clear raise no change event here; SciChart's data series raise
            // DataSeriesChanged so that their chart redraws.
            _xValues.AddRange(xs);
            _yValues.AddRange(ys);
        }

        public void Clear()
        {
            _xValues.Clear();
            _yValues.Clear();
        }

        private static IRange GetRange<T>(List<T> values) where T : IComparable
        {
            if (values.Count == 0)
                return null;
            T min = values.Min();
            T max = values.Max();
            if (min is DateTime)
                return new DateRange((DateTime)(object)min, (DateTime)(object)max);
            return new DoubleRange(Convert.ToDouble(min), Convert.ToDouble(max));
        }
    }
}
