using System.Windows;
using Torrozo.Jet.UI;

namespace Hestia.UI
{
    /// <summary>
    /// The start: the program connects to the runtime and starts its event log, then shows
    /// MainWindow; on exit it leaves the runtime.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            UiApplication.Instance.Initialize();
            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            UiApplication.Instance.Terminate();
            base.OnExit(e);
        }
    }
}
