// Stand-in for Abt.Controls.SciChart.Visuals.Axes.AxisBase (a chart renderer's axis).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    /// <summary>
    /// Keeps the visible range and raises VisibleRangeChanged whenever a new range is set.
    /// </summary>
    public abstract class AxisBase : Control, IAxis
    {
        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register("VisibleRange", typeof(IRange), typeof(AxisBase),
            new PropertyMetadata(null, (d, e) => ((AxisBase)d).OnVisibleRangeChanged((IRange)e.OldValue)));
        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange", typeof(AutoRange), typeof(AxisBase), new PropertyMetadata(AutoRange.Once));

        public IRange VisibleRange
        {
            get { return (IRange)GetValue(VisibleRangeProperty); }
            set { SetValue(VisibleRangeProperty, value); }
        }

        public AutoRange AutoRange
        {
            get { return (AutoRange)GetValue(AutoRangeProperty); }
            set { SetValue(AutoRangeProperty, value); }
        }

        public event EventHandler<VisibleRangeChangedEventArgs> VisibleRangeChanged;

        public void InvalidateElement()
        {
            InvalidateVisual();
        }

        private void OnVisibleRangeChanged(IRange oldRange)
        {
            // The args carry only the old range; SciChart's VisibleRangeChangedEventArgs also
            // carry the new one.
            EventHandler<VisibleRangeChangedEventArgs> handler = VisibleRangeChanged;
            if (handler != null)
                handler(this, new VisibleRangeChangedEventArgs(oldRange));
        }
    }
}
