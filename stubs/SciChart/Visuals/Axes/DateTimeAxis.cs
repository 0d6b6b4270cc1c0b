// Stand-in for Abt.Controls.SciChart.Visuals.Axes.DateTimeAxis (a chart renderer's time axis).
using System;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// A time axis; it starts on today.
    /// </summary>
    public class DateTimeAxis : AxisBase
    {
        public DateTimeAxis()
        {
            VisibleRange = new DateRange(DateTime.Today, DateTime.Today.AddDays(1));
        }
    }
}
