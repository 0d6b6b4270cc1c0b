// Stand-in for Abt.Controls.SciChart.Visuals.Axes.NumericAxis (a chart renderer's value axis).
namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// A value axis; it starts on 0 to 10.
    /// </summary>
    public class NumericAxis : AxisBase
    {
        public NumericAxis()
        {
            VisibleRange = new DoubleRange(0, 10);
        }
    }
}
