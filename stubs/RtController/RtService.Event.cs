// Stand-in for the tool's runtime controller (RT): its event service.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torrozo.Core.RT.Event;
using Torrozo.Hestia.Common.Interface;

namespace RtController
{
    /// <summary>
    /// Keeps the callback of each registered client and sends every event to all of them; a
    /// client whose callback fails is dropped.
    /// </summary>
    public partial class RtService : IEventService
    {
        private readonly Dictionary<Guid, IEventServiceCallback> _clients = new Dictionary<Guid, IEventServiceCallback>();

        public bool Register(Guid id)
        {
            var callback = OperationContext.Current.GetCallbackChannel<IEventServiceCallback>();
            lock (_clients)
            {
                _clients[id] = callback;
            }
            return true;
        }

        public void UnRegister(Guid id)
        {
            lock (_clients)
            {
                _clients.Remove(id);
            }
        }

        public void SendEvent(EventItem item)
        {
            List<KeyValuePair<Guid, IEventServiceCallback>> clients;
            lock (_clients)
            {
                clients = new List<KeyValuePair<Guid, IEventServiceCallback>>(_clients);
            }
            foreach (var client in clients)
            {
                try
                {
                    client.Value.SendEvent(item);
                }
                catch (Exception)
                {
                    UnRegister(client.Key);
                }
            }
        }

        /// <summary>
        /// An event of that level and type, with the text as its description and the event code given.
        /// </summary>
        public void SendEvent(string description, EventLevel level = EventLevel.Info, EventType type = EventType.Physical, string eventEnum = null)
        {
            SendEvent(new EventItem
            {
                Type = type,
                Level = level,
                EventEnum = eventEnum,
                Source = "RT",
                Description = description,
                GlobalDescription_en = description,
                GlobalDescription_zh = description,
                OccuringTime = DateTime.Now,
            });
        }
    }
}
