/*
 * Empty view model for the main frame; it only inherits ChartingBaseViewModel.
 */
namespace Torrozo.UI.Charting.ViewModel
{
    public class MainFrameViewModel : ChartingBaseViewModel
    {
        public MainFrameViewModel()
        {

        }
    }
}
