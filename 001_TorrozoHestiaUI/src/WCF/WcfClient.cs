/*
 * Keeps one shared set of service clients for the UI and tracks whether the runtime accepts event
 * registration. Initialize creates the clients, forwards incoming events to
 * UiApplication.Instance.EV and starts a periodic job whose Run callback repeats Register.
 * Register stores each outcome as the connection state. InvokeService_DoOperation checks that
 * state before forwarding an operation, and Terminate stops the job and closes the clients.
 */
using System;
using System.Collections.Generic;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Core.WCF;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.WCF;
using Torrozo.Jet.UI;
using Torrozo.Hestia.UI.Properties;

namespace Torrozo.Hestia.UI.Wcf
{
    internal class WcfClient : Singleton<WcfClient>
    {
        private Torrozo.Hestia.UI.WCF.RecipeServiceClient _recipe;
        private InvokeServiceClient _invoke;
        private QueryDataServiceClient _query;
        private EventServiceClient _event;
        private AccountServiceClient _account;
        /// <summary>
        /// Identifies this UI to the event service, and the same value is used to register on every
        /// tick and to unregister in Terminate.
        /// </summary>
        private Guid _guid;
        private PeriodicJob _runJob;
        /// <summary>
        /// Holds the latest registration outcome, and its Result backs IsConnectedWithRT and gates
        /// operations.
        /// </summary>
        private Retry _retryConnectRT = new Retry();
        private RD_TRIG trigger = new RD_TRIG();
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool IsConnectedWithRT { get { return _retryConnectRT.Result; } }

        public InvokeServiceClient Invoker { get { return _invoke; } }

        public Torrozo.Hestia.UI.WCF.RecipeServiceClient Recipe { get { return _recipe; } }

        public QueryDataServiceClient Query { get { return _query; } }

        public AccountServiceClient Account { get { return _account; } }

        /// <summary>
        /// Must run before any property or operation is used, because every client field is null
        /// until this point.
        /// </summary>
        public void Initialize()
        {
            this._invoke = new InvokeServiceClient();
            this._recipe = new Torrozo.Hestia.UI.WCF.RecipeServiceClient();
            this._query = new QueryDataServiceClient();
            this._account = new AccountServiceClient();
            this._event = new EventServiceClient(new EventServiceCallback());
            this._event.OnEvent += EventService_OnEvent;
            this._guid = Guid.NewGuid();
            this._runJob = new PeriodicJob(1000, Run, "", true, true);
            // Registers once right away, so the connection state is set without waiting for the
            // job's first tick.
            Register();
        }

        private void EventService_OnEvent(Torrozo.Core.RT.Event.EventItem obj)
        {
            UiApplication.Instance.EV.Event(obj);
        }

        /// <summary>
        /// The periodic job stops first, so no tick registers again after UnRegister; then every
        /// channel is closed.
        /// </summary>
        public void Terminate()
        {
            this._runJob.Stop();
            this._event.UnRegister(_guid);
            this._event.Close();
            this._invoke.Close();
            this._recipe.Close();
            this._query.Close();
            this._account.Close();
        }

        public void Register()
        {
            // A failed registration sets Result to false, which blocks InvokeService_DoOperation
            // until a later registration succeeds.
            _retryConnectRT.Result = this._event.Register(_guid);
            
            //状态改变提交事件
            if(_retryConnectRT.IsErrored) UiApplication.Instance.EV.Event(Properties.Resources.WcfClient_Register_connecting_rt);
            if (_retryConnectRT.IsSucceeded) UiApplication.Instance.EV.Event(Properties.Resources.WcfClient_Register_Connected_with_rt);
        }

        /// <summary>
        /// This is the periodic job's callback. Re-registering on each tick refreshes the
        /// connection state, so a runtime that was unreachable is picked up again on a later tick.
        /// It always returns true.
        /// </summary>
        public bool Run()
        {
            Register();
            return true;
        }

        public void InvokeService_DoOperation(RtOperation operationName, params object[] args)
        {
            // Sends the enum member's name as the operation name.
            InvokeService_DoOperation(operationName.ToString(), args);
        }

        public void InvokeService_DoOperation(string operationName, params object[] args)
        {
            // Without a registered connection the call is not sent, and a message naming the
            // operation and its arguments is posted instead. For args 5 and "x" the suffix is
            // "(5,x,)", and with no args it is "()".
            if (!_retryConnectRT.Result)
            {
                string parms = "";
                if (args.Length==0)
                {
                    parms = "()";
                }
                else
                {
                    parms += "(";
                    foreach (var arg in args)
                    {
                        parms += arg+",";
                    }
                    parms += ")";
                }
                UiApplication.Instance.EV.Event(
                    string.Format("未连接控制系统，无法操作{0}{1}", operationName, parms));
                return;
            }
            _invoke.DoOperation(operationName, args);
        }
    }
}
