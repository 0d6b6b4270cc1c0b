using System;
using System.Collections.Generic;
using Torrozo.Core.RT.Event;
using Torrozo.Core.RT.Log;

namespace Torrozo.Jet.UI
{
    /// <summary>
    /// The program's event log: the events of the UI and of the runtime, kept in order of arrival
    /// and handed to OnEvent as they come.
    /// </summary>
    public class UiEventLog
    {
        private readonly List<EventItem> _events = new List<EventItem>();
        private readonly object _locker = new object();

        public event Action<EventItem> OnEvent;

        public List<EventItem> Events
        {
            get { lock (_locker) { return new List<EventItem>(_events); } }
        }

        public void Event(string description)
        {
            Event(description, EventLevel.Info);
        }

        public void Event(string description, EventLevel level)
        {
            Event(new EventItem
            {
                Type = EventType.Physical,
                Level = level,
                Source = "UI",
                Description = description,
                GlobalDescription_en = description,
                GlobalDescription_zh = description,
                OccuringTime = DateTime.Now,
            });
        }

        public void Event(EventItem item)
        {
            lock (_locker)
            {
                _events.Add(item);
            }
            LOG.Info(string.Format("{0} {1} {2}", item.Type, item.Level, item.Description));
            var handler = OnEvent;
            if (handler != null)
                handler(item);
        }
    }
}
