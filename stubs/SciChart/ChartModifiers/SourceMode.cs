// Stand-in for Abt.Controls.SciChart.ChartModifiers.SourceMode (which series a legend lists).
namespace Abt.Controls.SciChart.ChartModifiers
{
    public enum SourceMode
    {
        AllSeries
    }
}
