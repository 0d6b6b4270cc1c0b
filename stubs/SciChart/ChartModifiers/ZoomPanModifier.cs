// Stand-in for Abt.Controls.SciChart.ChartModifiers.ZoomPanModifier (a chart renderer's mouse behaviour).
using System.Windows;

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Pans the chart while the ExecuteOn button is held.
    /// </summary>
    public class ZoomPanModifier : ChartModifierBase
    {
        public static readonly DependencyProperty ExecuteOnProperty = DependencyProperty.Register("ExecuteOn", typeof(ExecuteOn), typeof(ZoomPanModifier));

        public ExecuteOn ExecuteOn
        {
            get { return (ExecuteOn)GetValue(ExecuteOnProperty); }
            set { SetValue(ExecuteOnProperty, value); }
        }
    }
}
