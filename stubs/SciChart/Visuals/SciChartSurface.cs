// Stand-in for Abt.Controls.SciChart.Visuals.SciChartSurface (a chart renderer's chart): holds the axes,
// series, annotations and modifiers; it draws nothing but its background, which takes the mouse.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals
{
    /// <summary>
    /// A chart of the RenderableSeries on one X and one Y axis.
    /// </summary>
    public class SciChartSurface : Control
    {
        private AnnotationCollection _annotations;

        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register("XAxis", typeof(IAxis), typeof(SciChartSurface),
            new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).AddChild(e.NewValue)));
        public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register("YAxis", typeof(IAxis), typeof(SciChartSurface),
            new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).AddChild(e.NewValue)));
        public static readonly DependencyProperty RenderableSeriesProperty = DependencyProperty.Register("RenderableSeries", typeof(ObservableCollection<IRenderableSeries>), typeof(SciChartSurface),
            new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).AttachModifier()));
        public static readonly DependencyProperty ChartModifierProperty = DependencyProperty.Register("ChartModifier", typeof(ChartModifierBase), typeof(SciChartSurface),
            new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).OnChartModifierChanged(e.NewValue)));

        public SciChartSurface()
        {
            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            Annotations = new AnnotationCollection();
            Background = Brushes.Transparent;
        }

        public IAxis XAxis
        {
            get { return (IAxis)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        public IAxis YAxis
        {
            get { return (IAxis)GetValue(YAxisProperty); }
            set { SetValue(YAxisProperty, value); }
        }

        public ObservableCollection<IRenderableSeries> RenderableSeries
        {
            get { return (ObservableCollection<IRenderableSeries>)GetValue(RenderableSeriesProperty); }
            set { SetValue(RenderableSeriesProperty, value); }
        }

        public ChartModifierBase ChartModifier
        {
            get { return (ChartModifierBase)GetValue(ChartModifierProperty); }
            set { SetValue(ChartModifierProperty, value); }
        }

        public AnnotationCollection Annotations
        {
            get { return _annotations; }
            set
            {
                _annotations = value;
                _annotations.CollectionChanged += Annotations_CollectionChanged;
            }
        }

        /// <summary>
        /// Sets both axes to the extent of the points of the visible series.
        /// </summary>
        public void ZoomExtents()
        {
            IRange x = null;
            IRange y = null;
            foreach (IRenderableSeries series in RenderableSeries)
            {
                if (!series.IsVisible || series.DataSeries == null)
                    continue;
                x = Union(x, series.DataSeries.XRange);
                y = Union(y, series.DataSeries.YRange);
            }
            if (x != null && XAxis != null)
                XAxis.VisibleRange = x;
            if (y != null && YAxis != null)
                YAxis.VisibleRange = y;
        }

        public void InvalidateElement()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// The background is drawn so the surface is hit by the mouse, e.g. for MouseDoubleClick.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The stub paints only its background here, so no series, axes, grid lines or
            // annotations appear on screen; the SciChart surface it imitates draws all of these.
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
        }

        private static IRange Union(IRange a, IRange b)
        {
            if (a == null)
                return b;
            if (b == null)
                return a;
            if (b.Min.CompareTo(a.Min) < 0)
                a.Min = b.Min;
            if (b.Max.CompareTo(a.Max) > 0)
                a.Max = b.Max;
            return a;
        }

        /// <summary>
        /// Axes, annotations and modifiers are logical children, so their bindings see the data
        /// context and the names of the view.
        /// </summary>
        private void AddChild(object child)
        {
            if (child != null)
                AddLogicalChild(child);
        }

        /// <summary>
        /// WPF hands a data context set on the view down through LogicalChildren only.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get { return new List<object> { XAxis, YAxis, ChartModifier }.Concat(Annotations).Where(c => c != null).GetEnumerator(); }
        }

        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (object annotation in e.NewItems)
                AddChild(annotation);
        }

        private void OnChartModifierChanged(object modifier)
        {
            AddChild(modifier);
            AttachModifier();
        }

        private void AttachModifier()
        {
            if (ChartModifier != null)
                ChartModifier.ParentSurface = this;
        }
    }
}
