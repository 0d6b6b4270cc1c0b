/*
 * Pushes each runtime event to a registered client, one-way, with no reply.
 */
using System.ServiceModel;
using Torrozo.Core.RT.Event;

namespace Torrozo.Hestia.Common.Interface
{
    public interface IEventServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void SendEvent(EventItem ev);
    }
}
