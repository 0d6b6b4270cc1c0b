// Stand-in for Abt.Controls.SciChart.Visuals.Axes.AutoRange (a chart renderer's axis ranging mode).
namespace Abt.Controls.SciChart.Visuals.Axes
{
    public enum AutoRange
    {
        Once,
        Always,
        Never
    }
}
