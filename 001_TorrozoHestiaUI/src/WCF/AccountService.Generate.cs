/*
 * Client of the runtime's account service, built on the shared service client wrapper.
 */
namespace Torrozo.Hestia.UI.WCF
{
    using Torrozo.Core.WCF;
    using Torrozo.Hestia.Common.Interface;

    public class AccountServiceClient : ServiceClientWrapper<IAccountService>, IAccountService
    {
        public AccountServiceClient()
            : base("Client_IAccountService", "AccountService")
        {
        }
    }
}
