/*
 * Hosts the data display view: once loaded, it hands its dataCfgViewRow to the shared
 * CommonViewModel and uses a new DataDisplayViewModel as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Torrozo.UI.Charting.ViewModel;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataDisplayFrame.xaml 的交互逻辑
    /// </summary>
    public partial class DataDisplayFrame : UserControl
    {
        public DataDisplayFrame()
        {
            InitializeComponent();
            Loaded += DataDisplayFrame_Loaded;
        }

        private void DataDisplayFrame_Loaded(object sender, RoutedEventArgs e)
        {
            // The row is published on the singleton before the view model is created.
            CommonViewModel.Instance.DataConfigViewRow = dataCfgViewRow;
            DataContext = new DataDisplayViewModel();
        }
    }
}
