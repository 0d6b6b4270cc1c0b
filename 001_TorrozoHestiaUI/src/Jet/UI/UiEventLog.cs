using System;
using System.Collections.Generic;
using Torrozo.Core.RT.Event;
using Torrozo.Core.RT.Log;

namespace Torrozo.Jet.UI
{
    /// <summary>
    /// The program's event log: the events of the UI and of the runtime, kept in order of arrival
    /// and handed to OnEvent as they come. A new OnEvent handler first gets the events kept so far,
    /// so the entries of the start (the link to the runtime) reach the top bar made after them.
    /// </summary>
    public class UiEventLog
    {
        private readonly List<EventItem> _events = new List<EventItem>();
        private readonly object _locker = new object();

        private Action<EventItem> _onEvent;

        public event Action<EventItem> OnEvent
        {
            add
            {
                List<EventItem> kept;
                lock (_locker)
                {
                    kept = new List<EventItem>(_events);
                    _onEvent += value;
                }
                foreach (var item in kept)
                    value(item);
            }
            remove
            {
                lock (_locker)
                {
                    _onEvent -= value;
                }
            }
        }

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
            Action<EventItem> handler;
            lock (_locker)
            {
                _events.Add(item);
                handler = _onEvent;
            }
            LOG.Info(string.Format("{0} {1} {2}", item.Type, item.Level, item.Description));
            if (handler != null)
                handler(item);
        }
    }
}
