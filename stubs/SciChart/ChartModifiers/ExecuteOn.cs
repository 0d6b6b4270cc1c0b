// Stand-in for Abt.Controls.SciChart.ChartModifiers.ExecuteOn (the mouse button a chart behaviour reacts to).
namespace Abt.Controls.SciChart.ChartModifiers
{
    public enum ExecuteOn
    {
        MouseLeftButton,
        MouseMiddleButton,
        MouseRightButton
    }
}
