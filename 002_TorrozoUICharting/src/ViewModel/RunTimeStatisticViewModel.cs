using Abt.Controls.SciChart.Visuals;
using Torrozo.UI.Charting.ViewModel;

namespace DataAnalysisControl.Charting.ViewModel
{
    /// <summary>
    /// View model of the run-time statistic chart; it keeps the chart it belongs to.
    /// </summary>
    public class RunTimeStatisticViewModel : ChartingBaseViewModel
    {
        public RunTimeStatisticViewModel(SciChartSurface sciChart)
        {
            SciChart = sciChart;
        }

        public SciChartSurface SciChart { get; private set; }
    }
}
