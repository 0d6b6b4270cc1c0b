/*
 * Loads the XAML view and gives it a new DataSeriesViewModel of its own as DataContext, so each
 * instance binds to a separate view model.
 */
using System.Windows;
using System.Windows.Controls;
using Torrozo.UI.Charting.ViewModel;
using Torrozo.UI.Charting.Model;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSeriesView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSeriesView : UserControl
    {
        public DataSeriesView()
        {
            InitializeComponent();

            this.DataContext = new DataSeriesViewModel();
        }
    }
}
