// Stand-in for Abt.Controls.SciChart.IRange (a chart renderer's axis range).
using System;

namespace Abt.Controls.SciChart
{
    /// <summary>
    /// The lower and upper bound of an axis.
    /// </summary>
    public interface IRange
    {
        IComparable Min { get; set; }
        IComparable Max { get; set; }
    }
}
