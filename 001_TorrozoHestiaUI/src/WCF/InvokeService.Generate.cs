/*
 * Forwards a named operation and its arguments to the remote invoke service through the base
 * wrapper's Invoke, and returns nothing to the caller.
 */
using Torrozo.Core.WCF;
using Torrozo.Core.RT.Event;
using Torrozo.Hestia.Common.Interface;

namespace Torrozo.Hestia.UI.Wcf
{
    public class InvokeServiceClient : ServiceClientWrapper<IInvokeService> , IInvokeService
    {
        public InvokeServiceClient()
            : base("Client_IInvokeService", "InvokeService")
        {
        }
        
        public void DoOperation(string operationName, params object[] args)
        {
			Invoke(svc => { svc.DoOperation(operationName, args); });
        }
    }

}
