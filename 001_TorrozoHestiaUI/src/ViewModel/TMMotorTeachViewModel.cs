/*
 * Empty view model that only passes its name to the base class.
 */
namespace Torrozo.Hestia.UI.ViewModel
{
    class TMMotorTeachViewModel : TMViewModelBase
    {
        public TMMotorTeachViewModel() : base("TMMotorTeachViewModel")
        {
        }
    }
}
