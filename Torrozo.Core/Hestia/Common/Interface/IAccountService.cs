using System.ServiceModel;

namespace Torrozo.Hestia.Common.Interface
{
    /// <summary>
    /// The runtime's accounts. The program makes the client but calls no operation yet.
    /// </summary>
    [ServiceContract]
    public interface IAccountService
    {
    }
}
