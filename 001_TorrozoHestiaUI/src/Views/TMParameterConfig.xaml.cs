/*
 * Binds to a new parameter configuration view model. On becoming visible it reloads the model's
 * configuration and then starts the model's timer; on hiding, the timer stops. Text typed into
 * numeric fields may contain only digits, dots and minus signs.
 */
using System.Windows;
using System.Windows.Controls;
using Torrozo.Hestia.UI.ViewModel;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// TMParameterConfig.xaml 的交互逻辑
    /// </summary>
    public partial class TMParameterConfig : UserControl
    {
        public TMParameterConfig()
        {
            InitializeComponent();
            DataContext = new TMParameterConfigViewModel();

            IsVisibleChanged += TMCalibrationLoadStationInIsVisibleChanged;
        }

        private void TMCalibrationLoadStationInIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The reload happens only when the view becomes visible, and it runs before the timer
            // is switched back on.
            if (IsVisible) (DataContext as TMParameterConfigViewModel).UpdateConfig();

            (DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        /// <summary>
        /// Any character other than a digit, '.' or '-' in the typed chunk blocks the whole chunk.
        /// "3.0" is let through and "3 0" is blocked because of the space.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
