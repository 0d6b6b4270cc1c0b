using System;
using System.Configuration;
using Torrozo.Core.Account;
using Torrozo.Core.Util;
using Torrozo.Hestia.UI.Wcf;

namespace Torrozo.Jet.UI
{
    /// <summary>
    /// The program as a whole: its link to the runtime, its event log, its culture and the account
    /// it runs under, which App.config names (there is no sign-in).
    /// </summary>
    public class UiApplication : Singleton<UiApplication>
    {
        private string _culture;
        private readonly UiEventLog _ev = new UiEventLog();

        public event Action<string> CultureChanged;

        public UiApplication()
        {
            _culture = ConfigurationManager.AppSettings["Culture"] ?? "en-US";
            CurrentUserName = ConfigurationManager.AppSettings["UserName"];
            if (!string.IsNullOrEmpty(CurrentUserName))
                CurrentAccount = new Account(CurrentUserName, Account.ParsePermission(ConfigurationManager.AppSettings["UserPermission"]));
        }

        internal WcfClient WCF { get { return Singleton<WcfClient>.Instance; } }

        public UiEventLog EV { get { return _ev; } }

        public string CurrentUserName { get; private set; }

        public Account CurrentAccount { get; private set; }

        public string Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                if (CultureChanged != null)
                    CultureChanged(value);
            }
        }

        /// <summary>
        /// Connects to the runtime; the connection state and the runtime's events then go to EV.
        /// </summary>
        public void Initialize()
        {
            WCF.Initialize();
        }

        public void Terminate()
        {
            WCF.Terminate();
        }

        /// <summary>
        /// Ends the session of the current user: there is no sign-in screen, so the program closes.
        /// </summary>
        public void Logoff()
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
