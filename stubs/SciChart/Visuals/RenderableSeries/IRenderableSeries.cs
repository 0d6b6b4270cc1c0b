// Stand-in for Abt.Controls.SciChart.Visuals.RenderableSeries.IRenderableSeries (a chart renderer's plotted series).
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    /// <summary>
    /// A series as the chart shows it.
    /// </summary>
    public interface IRenderableSeries
    {
        bool IsVisible { get; set; }
        Color SeriesColor { get; }
        IDataSeries DataSeries { get; set; }
    }
}
