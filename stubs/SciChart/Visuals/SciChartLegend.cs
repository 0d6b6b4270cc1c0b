// Stand-in for Abt.Controls.SciChart.Visuals.SciChartLegend (a chart renderer's legend).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals
{
    /// <summary>
    /// Lists the names of the series in LegendData.
    /// </summary>
    public class SciChartLegend : ItemsControl
    {
        public static readonly DependencyProperty LegendDataProperty = DependencyProperty.Register("LegendData", typeof(ObservableCollection<IRenderableSeries>), typeof(SciChartLegend),
            new PropertyMetadata(null, (d, e) => ((SciChartLegend)d).ItemsSource = (ObservableCollection<IRenderableSeries>)e.NewValue));

        public SciChartLegend()
        {
            // Only each series name is shown, as text; SciChart's legend template also shows each
            // series' colour.
            DisplayMemberPath = "DataSeries.SeriesName";
        }

        public ObservableCollection<IRenderableSeries> LegendData
        {
            get { return (ObservableCollection<IRenderableSeries>)GetValue(LegendDataProperty); }
            set { SetValue(LegendDataProperty, value); }
        }
    }
}
