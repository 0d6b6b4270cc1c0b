/*
 * Binds the event log view to a new event view model. That model's timer is switched on or off at
 * each visibility change, so it runs only while the view is shown.
 */
using Hestia.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// SystemEventLog.xaml 的交互逻辑
    /// </summary>
    public partial class SystemEventLog : UserControl
    {
        public SystemEventLog()
        {
            InitializeComponent();
            DataContext = new JetEventViewModel();
            IsVisibleChanged += JetEventView_IsVisibleChanged;
        }

        void JetEventView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(IsVisible);
        }
    }
}
