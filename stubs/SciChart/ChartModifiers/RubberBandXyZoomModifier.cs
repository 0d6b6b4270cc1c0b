// Stand-in for Abt.Controls.SciChart.ChartModifiers.RubberBandXyZoomModifier (a chart renderer's mouse behaviour).
namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Zooms to a rectangle drawn with the mouse.
    /// </summary>
    public class RubberBandXyZoomModifier : ChartModifierBase
    {
    }
}
