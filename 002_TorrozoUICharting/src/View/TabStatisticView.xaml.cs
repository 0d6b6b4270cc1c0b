/*
 * Hosts a statistics tab whose view model is built once in the constructor and bound to grid1. The
 * view model is started each time the control becomes visible and stopped each time it is hidden,
 * so its work runs only while the tab is shown.
 */
using System.Windows.Controls;
using Torrozo.UI.Charting.ViewModel;
using System.Windows;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// TabStatisticView.xaml 的交互逻辑
    /// </summary>
    public partial class TabStatisticView : UserControl
    {
        TabStatisticViewModel _viewModel;
        public TabStatisticView()
        {
            InitializeComponent();
            _viewModel = new TabStatisticViewModel();
            this.grid1.DataContext = _viewModel;
            this.IsVisibleChanged += TabStatisticView_IsVisibleChanged;

        }

        void TabStatisticView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                _viewModel.Start();
            else
                _viewModel.Stop();
        }
    }
}
