// Stand-in for Abt.Controls.SciChart.DateRange (a chart renderer's time range).
using System;

namespace Abt.Controls.SciChart
{
    /// <summary>
    /// A range of DateTime values.
    /// </summary>
    public class DateRange : IRange, ICloneable
    {
        public DateRange(DateTime min, DateTime max)
        {
            Min = min;
            Max = max;
        }

        public IComparable Min { get; set; }
        public IComparable Max { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
