/*
 * Code-behind for a user control whose data context is a new hardware configuration view model.
 * Each time the control becomes visible it reloads that configuration and starts the view model's
 * timer; when it is hidden it only stops the timer. Typed text containing anything other than
 * digits, dots or minus signs is rejected.
 */
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// PMHardwareConfig.xaml 的交互逻辑
    /// </summary>
    public partial class PMHardwareConfig : UserControl
    {
        public PMHardwareConfig()
        {
            this.InitializeComponent();
            DataContext = new HardwareConfigViewModel();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(HardwareConfigView_IsVisibleChanged);
        }

        private void HardwareConfigView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The reload comes before the timer is switched on, so polling starts from fresh
            // values.
            if (IsVisible)
                (DataContext as HardwareConfigViewModel).UpdateConfig();
            (DataContext as TimerViewModelBase).EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // The pattern matches any run of characters outside digits, '.' and '-'. "12.5" and
            // "-3" pass, while "1e3" fails on the 'e'. Empty text matches nothing and passes.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
