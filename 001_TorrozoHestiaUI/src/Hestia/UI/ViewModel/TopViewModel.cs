using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;

namespace Hestia.UI.ViewModel
{
    /// <summary>
    /// The view model of the top bar.
    /// </summary>
    public class TopViewModel : TimerViewModelBase
    {
        public TopViewModel() : base("TopViewModel")
        {
        }

        /// <summary>
        /// Asks the runtime to reset its alarms; while not connected it is only reported.
        /// </summary>
        public void Reset()
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.Reset);
        }
    }
}
