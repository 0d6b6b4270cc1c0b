namespace Torrozo.Hestia.UI.WCF
{
    using System;
    using System.ServiceModel;
    using Torrozo.Core.RT.Event;
    using Torrozo.Core.WCF;
    using Torrozo.Hestia.Common.Interface;

    /// <summary>
    /// Registers with the runtime's event service; the events it sends back arrive through the
    /// callback and are raised as OnEvent.
    /// </summary>
    public class EventServiceClient : ServiceClientWrapper<IEventService>, IEventService
    {
        private readonly EventServiceCallback _callback;

        public EventServiceClient(EventServiceCallback callback)
            : base(callback, "Client_IEventService", "EventService")
        {
            _callback = callback;
        }

        public event Action<EventItem> OnEvent
        {
            add { _callback.OnEvent += value; }
            remove { _callback.OnEvent -= value; }
        }

        /// <summary>
        /// False when the runtime could not be reached.
        /// </summary>
        public bool Register(Guid id)
        {
            bool result = false;
            Invoke(svc => { result = svc.Register(id); });
            return result;
        }

        public void UnRegister(Guid id)
        {
            Invoke(svc => { svc.UnRegister(id); });
        }
    }

    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EventServiceCallback : IEventServiceCallback
    {
        public event Action<EventItem> OnEvent;

        public void SendEvent(EventItem ev)
        {
            var handler = OnEvent;
            if (handler != null)
                handler(ev);
        }
    }
}
