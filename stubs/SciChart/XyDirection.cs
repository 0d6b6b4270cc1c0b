// Stand-in for Abt.Controls.SciChart.XyDirection (a chart renderer's zoom direction).
namespace Abt.Controls.SciChart
{
    public enum XyDirection
    {
        XDirection,
        YDirection,
        XYDirection
    }
}
