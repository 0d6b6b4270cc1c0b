// Stand-in for Abt.Controls.SciChart.ChartModifiers.RolloverModifier (a chart renderer's mouse behaviour).
namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Shows the values under the mouse.
    /// </summary>
    public class RolloverModifier : ChartModifierBase
    {
    }
}
