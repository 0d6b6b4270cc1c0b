// Stand-in for Abt.Controls.SciChart.ChartModifiers.LegendModifier (a chart renderer's legend source).
using System.Collections.ObjectModel;
using System.Windows;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Offers the series of its chart as LegendData, for a SciChartLegend to list.
    /// </summary>
    public class LegendModifier : ChartModifierBase
    {
        public static readonly DependencyProperty GetLegendDataForProperty = DependencyProperty.Register("GetLegendDataFor", typeof(SourceMode), typeof(LegendModifier));
        public static readonly DependencyProperty LegendDataProperty = DependencyProperty.Register("LegendData", typeof(ObservableCollection<IRenderableSeries>), typeof(LegendModifier));

        public SourceMode GetLegendDataFor
        {
            get { return (SourceMode)GetValue(GetLegendDataForProperty); }
            set { SetValue(GetLegendDataForProperty, value); }
        }

        public ObservableCollection<IRenderableSeries> LegendData
        {
            get { return (ObservableCollection<IRenderableSeries>)GetValue(LegendDataProperty); }
            set { SetValue(LegendDataProperty, value); }
        }

        protected override void OnAttached()
        {
            // GetLegendDataFor is ignored here; SciChart's modifier uses it to choose which series
            // of the surface the legend gets.
            LegendData = ParentSurface == null ? null : ParentSurface.RenderableSeries;
        }
    }
}
