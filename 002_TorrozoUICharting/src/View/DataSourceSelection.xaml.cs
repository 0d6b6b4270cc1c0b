/*
 * Loads the XAML window and, once it has loaded, binds it to a DataSourceSelectionViewModel that
 * receives the window itself.
 */
using System.Windows;
using System.Windows.Controls;
using Torrozo.UI.Charting.ViewModel;
using Microsoft.Win32;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSourceSelection.xaml 的交互逻辑
    /// </summary>
    public partial class DataSourceSelection : Window
    {
        public DataSourceSelection()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(DataSourceSelection_Loaded);
        }

        void DataSourceSelection_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is created in Loaded rather than in the constructor, so it receives a
            // window whose content is already built.
            this.DataContext = new DataSourceSelectionViewModel(this);
        }
    }
}
