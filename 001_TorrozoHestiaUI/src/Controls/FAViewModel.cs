using Torrozo.Core.UI.MVVM;

namespace Torrozo.Hestia.UI.Controls
{
    /// <summary>
    /// View model of the FA (MES) view. The view turns its timer on while shown.
    /// </summary>
    public class FAViewModel : TimerViewModelBase
    {
        public FAViewModel() : base("FAViewModel")
        {
        }
    }
}
