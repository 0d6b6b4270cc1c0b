/*
 * Shows statistics held in a HardwareConfigViewModel. On each appearance the model reloads its
 * config before its timer is enabled, and on hiding the timer is disabled. Input boxes accept only
 * digits, dots and minus signs, checked one typed chunk at a time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Torrozo.Hestia.UI.ViewModel;

namespace Torrozo.Hestia.UI.Views
{
    public partial class SystemStatistics : UserControl
    {
        public SystemStatistics()
        {
            InitializeComponent();
            this.DataContext = new HardwareConfigViewModel();
            this.IsVisibleChanged += HardwareConfigView_IsVisibleChanged;
        }

        private void HardwareConfigView_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
                (this.DataContext as HardwareConfigViewModel).UpdateConfig();

            (this.DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(this.IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            var regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }

    }
}
