// Stand-in for Abt.Controls.SciChart.Model.DataSeries.XyDataSeries (a chart renderer's X-Y series).
using System;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// A series of X-Y points.
    /// </summary>
    public class XyDataSeries<TX, TY> : DataSeries<TX, TY>
        where TX : IComparable
        where TY : IComparable
    {
    }
}
