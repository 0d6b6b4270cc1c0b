/*
 * Gives the data display view the shared CommonViewModel instance to bind to.
 */
namespace Torrozo.UI.Charting.ViewModel
{
    public class DataDisplayViewModel : ChartingBaseViewModel
    {
        public DataDisplayViewModel()
        {
            CommonViewModel = Torrozo.UI.Charting.ViewModel.CommonViewModel.Instance;
        }

        public CommonViewModel CommonViewModel { get; set; }
    }
}
