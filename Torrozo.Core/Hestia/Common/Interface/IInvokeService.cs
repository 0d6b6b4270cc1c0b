using System.ServiceModel;

namespace Torrozo.Hestia.Common.Interface
{
    /// <summary>
    /// Sends an operation to the runtime by its name, with its arguments.
    /// </summary>
    [ServiceContract]
    public interface IInvokeService
    {
        [OperationContract]
        void DoOperation(string operationName, params object[] args);
    }
}
