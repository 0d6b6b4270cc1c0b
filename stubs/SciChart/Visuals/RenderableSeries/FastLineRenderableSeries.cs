// Stand-in for Abt.Controls.SciChart.Visuals.RenderableSeries.FastLineRenderableSeries (a chart renderer's line series).
using System.Windows;
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    /// <summary>
    /// A line through the points of its data series, with its colour, width and visibility.
    /// </summary>
    public class FastLineRenderableSeries : DependencyObject, IRenderableSeries
    {
        /// <summary>
        /// XAxisId and YAxisId default to null here; SciChart's series default to the id of the
        /// default axis.
        /// </summary>
        public static readonly DependencyProperty XAxisIdProperty = DependencyProperty.Register("XAxisId", typeof(string), typeof(FastLineRenderableSeries));
        public static readonly DependencyProperty YAxisIdProperty = DependencyProperty.Register("YAxisId", typeof(string), typeof(FastLineRenderableSeries));
        /// <summary>
        /// The stub is a plain DependencyObject and draws nothing; SciChart's series is a visual
        /// element that renders the line.
        /// </summary>
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register("DataSeries", typeof(IDataSeries), typeof(FastLineRenderableSeries));
        public static readonly DependencyProperty SeriesColorProperty = DependencyProperty.Register("SeriesColor", typeof(Color), typeof(FastLineRenderableSeries), new PropertyMetadata(Colors.Black));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(int), typeof(FastLineRenderableSeries), new PropertyMetadata(1));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(FastLineRenderableSeries), new PropertyMetadata(true));

        public string XAxisId
        {
            get { return (string)GetValue(XAxisIdProperty); }
            set { SetValue(XAxisIdProperty, value); }
        }

        public string YAxisId
        {
            get { return (string)GetValue(YAxisIdProperty); }
            set { SetValue(YAxisIdProperty, value); }
        }

        public IDataSeries DataSeries
        {
            get { return (IDataSeries)GetValue(DataSeriesProperty); }
            set { SetValue(DataSeriesProperty, value); }
        }

        public Color SeriesColor
        {
            get { return (Color)GetValue(SeriesColorProperty); }
            set { SetValue(SeriesColorProperty, value); }
        }

        public int StrokeThickness
        {
            get { return (int)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }
    }
}
