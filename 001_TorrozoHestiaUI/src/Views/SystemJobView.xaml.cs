/*
 * Shows job settings from a SystemJobViewModel. Each time the view becomes visible, the model
 * reloads its config and then its timer is switched on; hiding the view switches the timer off.
 * Input boxes accept only digits and dots.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Torrozo.Hestia.UI.ViewModel;


namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// SystemJobView.xaml 的交互逻辑
    /// </summary>
    public partial class SystemJobView : UserControl
    {
        private SystemJobViewModel _vm;
        public SystemJobView()
        {
            InitializeComponent();
            this.DataContext = _vm = new SystemJobViewModel();
            this.IsVisibleChanged += HardwareConfigView_IsVisibleChanged;
        }

        private void HardwareConfigView_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // The model is reached through DataContext rather than _vm; both refer to the same
            // object as long as the DataContext is not replaced.
            if (this.IsVisible)
                (this.DataContext as SystemJobViewModel).UpdateConfig();

            (this.DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(this.IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        private static bool IsTextAllowed(string text)
        {
            // This pattern has no minus sign, so "2.5" passes while the "-" in "-2" is blocked.
            var regex = new Regex("[^0-9.]+");
            return !regex.IsMatch(text);
        }
    }
}
