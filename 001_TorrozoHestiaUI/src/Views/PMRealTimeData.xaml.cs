/*
 * Binds the control to a new recipe monitor view model and switches that model's timer on once,
 * while the control is being built.
 */
using Torrozo.Core.Util;
using Torrozo.Hestia.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// PMRealTimeData.xaml 的交互逻辑
    /// </summary>
    public partial class PMRealTimeData : UserControl
    {
        public PMRealTimeData()
        {
            InitializeComponent();
            // Each control instance gets its own view model, so each instance also has its own
            // timer.
            DataContext = new RecipeMonitorViewModel();
            (DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(true);
            this.IsVisibleChanged += ProcessView_IsVisibleChanged;

        }

        void ProcessView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
