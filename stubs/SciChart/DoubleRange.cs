// Stand-in for Abt.Controls.SciChart.DoubleRange (a chart renderer's numeric range).
using System;

namespace Abt.Controls.SciChart
{
    /// <summary>
    /// A range of double values.
    /// </summary>
    public class DoubleRange : IRange, ICloneable
    {
        public DoubleRange(double min, double max)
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
