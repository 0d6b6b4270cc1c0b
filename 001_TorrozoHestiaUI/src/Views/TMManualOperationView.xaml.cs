/*
 * Binds to a new manual operation view model. Each time the view becomes visible, it reloads the
 * model's configuration and then enables the model's timer; when the view is hidden, the timer is
 * disabled. Typed text in numeric fields is limited to digits, dots and minus signs.
 */
using Torrozo.Hestia.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// TMManualOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class TMManualOperationView : UserControl
    {
        public TMManualOperationView()
        {
            InitializeComponent();
            DataContext = new TMManualOperationViewModel();

            IsVisibleChanged += HardwareConfigView_IsVisibleChanged;
        }

        private void HardwareConfigView_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The reload runs only when the view becomes visible, and before the timer is enabled
            // again.
            if (IsVisible)(DataContext as TMManualOperationViewModel).UpdateConfig();

            (DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        /// <summary>
        /// Checks character by character: a chunk is refused if any character is not a digit, '.'
        /// or '-'. So "12.5" gets in and "1,5" does not.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }

        private void AITPm_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
