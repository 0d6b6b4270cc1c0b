// Stand-in for Abt.Controls.SciChart.ChartModifiers.ChartModifierBase (a chart renderer's mouse behaviour).
using System.Windows;
using Abt.Controls.SciChart.Visuals;

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// A behaviour of the chart it is attached to; it is switched with IsEnabled.
    /// </summary>
    public abstract class ChartModifierBase : FrameworkElement
    {
        private SciChartSurface _parentSurface;

        /// <summary>
        /// The chart this modifier works on, set when it is attached.
        /// </summary>
        public SciChartSurface ParentSurface
        {
            get { return _parentSurface; }
            set
            {
                _parentSurface = value;
                OnAttached();
            }
        }

        protected virtual void OnAttached()
        {
        }
    }
}
