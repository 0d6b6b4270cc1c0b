// Stand-in for Hardcodet.Wpf.TaskbarNotification's TaskbarIcon (a notification-area icon with balloons):
// only ShowCustomBalloon, shown as a popup at the bottom right of the work area.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Hardcodet.Wpf.TaskbarNotification
{
    /// <summary>
    /// Shows a custom balloon: the element in a popup that closes after the given time.
    /// </summary>
    public class TaskbarIcon : FrameworkElement
    {
        /// <summary>
        /// An element still showing in an earlier balloon is taken out of it first. Without a
        /// timeout the balloon stays open.
        /// </summary>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            var previous = LogicalTreeHelper.GetParent(balloon) as Popup;
            if (previous != null)
            {
                previous.IsOpen = false;
                previous.Child = null;
            }

            var popup = new Popup
            {
                Child = balloon,
                AllowsTransparency = true,
                PopupAnimation = animation,
                Placement = PlacementMode.AbsolutePoint,
                HorizontalOffset = SystemParameters.WorkArea.Right,
                VerticalOffset = SystemParameters.WorkArea.Bottom,
                StaysOpen = true,
            };
            popup.IsOpen = true;

            if (timeout.HasValue)
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout.Value) };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    popup.IsOpen = false;
                    popup.Child = null;
                };
                timer.Start();
            }
        }
    }
}
