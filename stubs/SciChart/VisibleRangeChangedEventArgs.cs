// Stand-in for Abt.Controls.SciChart.VisibleRangeChangedEventArgs (a chart renderer's axis event).
using System;

namespace Abt.Controls.SciChart
{
    /// <summary>
    /// Raised by an axis after its visible range changed.
    /// </summary>
    public class VisibleRangeChangedEventArgs : EventArgs
    {
        public VisibleRangeChangedEventArgs(IRange oldVisibleRange)
        {
            OldVisibleRange = oldVisibleRange;
        }

        /// <summary>
        /// The range the axis showed before the change.
        /// </summary>
        public IRange OldVisibleRange { get; private set; }
    }
}
