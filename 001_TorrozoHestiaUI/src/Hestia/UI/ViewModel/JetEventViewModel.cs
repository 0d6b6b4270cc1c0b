using System.Collections.Generic;
using Torrozo.Core.RT.Event;
using Torrozo.Core.UI.MVVM;
using Torrozo.Jet.UI;

namespace Hestia.UI.ViewModel
{
    /// <summary>
    /// View model of the event log view. Each tick takes the events the program's event log
    /// (UiApplication.EV) has received so far, in order of arrival.
    /// </summary>
    public class JetEventViewModel : TimerViewModelBase
    {
        public JetEventViewModel() : base("JetEventViewModel")
        {
            Events = new List<EventItem>();
        }

        public List<EventItem> Events { get; private set; }

        /// <summary>
        /// The list is replaced, and the view told, only when new events have come.
        /// </summary>
        protected override void Poll()
        {
            List<EventItem> events = UiApplication.Instance.EV.Events;
            if (events.Count == Events.Count)
                return;
            Events = events;
            InvokePropertyChanged("Events");
        }
    }
}
