/*
 * Binds to a new motor teach view model. On becoming visible it refreshes the model's
 * configuration and starts the model's timer; when hidden it stops the timer. Typed input in
 * numeric fields is filtered down to digits, '.' and '-'.
 */
using Torrozo.Hestia.UI.ViewModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// TMMotorTeach.xaml 的交互逻辑
    /// </summary>
    public partial class TMMotorTeach : UserControl
    {
        public TMMotorTeach()
        {
            InitializeComponent();
            DataContext = new TMMotorTeachViewModel();

            IsVisibleChanged += TMCalibrationLoadStationInIsVisibleChanged;
        }

        private void TMCalibrationLoadStationInIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The configuration refresh comes before the timer is enabled, and it happens only on
            // the way to visible.
            if (IsVisible) (DataContext as TMMotorTeachViewModel).UpdateConfig();

            (DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        /// <summary>
        /// Refuses a chunk holding any character outside 0-9, '.' and '-'. "-0.25" is accepted and
        /// "a1" is refused.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
