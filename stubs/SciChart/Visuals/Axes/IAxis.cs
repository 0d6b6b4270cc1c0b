// Stand-in for Abt.Controls.SciChart.Visuals.Axes.IAxis (a chart renderer's axis).
using System;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// An axis with the range it shows.
    /// </summary>
    public interface IAxis
    {
        IRange VisibleRange { get; set; }
        AutoRange AutoRange { get; set; }
        event EventHandler<VisibleRangeChangedEventArgs> VisibleRangeChanged;
        void InvalidateElement();
    }
}
