// Stand-in for Abt.Controls.SciChart.Model.DataSeries.IDataSeries (a chart renderer's data series).
namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>
    /// The points of one series and the name the legend shows for it.
    /// </summary>
    public interface IDataSeries
    {
        string SeriesName { get; set; }

        /// <summary>
        /// The X extent of the points, null when there are none.
        /// </summary>
        IRange XRange { get; }

        /// <summary>
        /// The Y extent of the points, null when there are none.
        /// </summary>
        IRange YRange { get; }
    }
}
