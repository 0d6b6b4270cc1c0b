// Stand-in for the tool's runtime controller (RT): the service that takes operations.
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Torrozo.Hestia.Common.Interface;

namespace RtController
{
    /// <summary>
    /// Records each operation, carries it out where RtOperations has a method of its name, and
    /// sends an event for it to the registered clients.
    /// </summary>
    public partial class RtService : IInvokeService
    {

        public void DoOperation(string operationName, params object[] args)
        {
            args = args ?? new object[0];
            lock (_state.Locker)
            {
                _state.Operations.Add(Tuple.Create(operationName, args));
            }
            string text = string.Format("{0}({1})", operationName, string.Join(",", args.Select(a => a is Array ? string.Join(",", ((Array)a).Cast<object>()) : Convert.ToString(a))));
            MethodInfo method = typeof(RtOperations).GetMethod(operationName, new[] { typeof(object[]) });
            try
            {
                if (method != null)
                    method.Invoke(_operations, new object[] { args });
                SendEvent("RT received " + text);
            }
            catch (TargetInvocationException ex)
            {
                SendEvent(string.Format("RT failed {0}: {1}", text, ex.InnerException.Message), Torrozo.Core.RT.Event.EventLevel.Error);
            }
        }
    }
}
