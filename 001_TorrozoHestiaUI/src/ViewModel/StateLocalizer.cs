using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Properties;

namespace Torrozo.Hestia.UI.ViewModel
{
    /// <summary>
    /// The text shown for a scheduler unit's state.
    /// </summary>
    public static class StateLocalizer
    {
        public static object Display(SchedulerUnitState state)
        {
            return state == SchedulerUnitState.Uninit ? Resources.StateLocalizer_Display_Uninit : state.ToString();
        }
    }
}
