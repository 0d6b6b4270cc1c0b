using System;
using System.ServiceModel;

namespace Torrozo.Hestia.Common.Interface
{
    /// <summary>
    /// A client registers under its id and then gets the runtime's events through its callback.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IEventServiceCallback))]
    public interface IEventService
    {
        [OperationContract]
        bool Register(Guid id);

        [OperationContract]
        void UnRegister(Guid id);
    }
}
