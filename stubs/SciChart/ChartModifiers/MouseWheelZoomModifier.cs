// Stand-in for Abt.Controls.SciChart.ChartModifiers.MouseWheelZoomModifier (a chart renderer's mouse behaviour).
using System.Windows;

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Zooms the chart with the mouse wheel in the XyDirection.
    /// </summary>
    public class MouseWheelZoomModifier : ChartModifierBase
    {
        public static readonly DependencyProperty XyDirectionProperty = DependencyProperty.Register("XyDirection", typeof(XyDirection), typeof(MouseWheelZoomModifier),
            new PropertyMetadata(XyDirection.XYDirection));

        public XyDirection XyDirection
        {
            get { return (XyDirection)GetValue(XyDirectionProperty); }
            set { SetValue(XyDirectionProperty, value); }
        }
    }
}
