/*
 * Code-behind for an overview control that holds one view model, both as its data context and in a
 * field. On load it reads the view's permission, disables the graphic canvas, the monitor table
 * and the manual operation group for partial control, and tells the view model whether full
 * control applies. Visibility switches the view model's timer on or off. The power entry box is
 * coloured by range against the RF scale. Typed text is limited to digits, dots and minus signs.
 */
using Torrozo.Core.Account;
using Torrozo.Core.UI.MVVM;
using Hestia.UI.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// PMOverview.xaml 的交互逻辑
    /// </summary>
    public partial class PMOverview : UserControl
    {
        /// <summary>
        /// Same object as DataContext; the power check reads Rf through this field.
        /// </summary>
        private PMOverviewViewModel _vm;
        public PMOverview()
        {
            InitializeComponent();

            _vm = new PMOverviewViewModel();
            DataContext = _vm;
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OverviewView_IsVisibleChanged);

            Loaded += new RoutedEventHandler(OverviewView_Loaded);
        }

        void OverviewView_Loaded(object sender, RoutedEventArgs e)
        {
            PMOverviewViewModel vm = DataContext as PMOverviewViewModel;
            Name = "overview";
            ViewPermission permission = this.GetPermission();
            // Only PartlyControl disables the three areas; any other permission leaves them
            // enabled.
            if (permission == ViewPermission.PartlyControl)
            {
                this.canvasGraphicDevice.IsEnabled = false;
                this.gridMonitorTable.IsEnabled = false;
                this.groupManualOperation.IsEnabled = false;
            }
            // True only for FullyControl, so PartlyControl and every other value give false.
            vm.IsFullControlPermission = permission == ViewPermission.FullyControl;
        }

        /// <summary>
        /// Unlike on load, nothing is refreshed here; only the timer follows visibility.
        /// </summary>
        void OverviewView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (DataContext as TimerViewModelBase).EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Marks the power entry red when it cannot be parsed or lies outside zero to ScalePower
        /// inclusive; with a scale of 500, "500" stays black and "-1" or "500.1" turns red. Before
        /// any RF data has arrived the scale is unknown and every entry is red.
        /// </summary>
        private void InputTextBoxPower_TextChanged(object sender, TextChangedEventArgs e)
        {
            double result;
            bool pass = true;
            // TryParse uses the current culture's number format, so the accepted decimal separator
            // follows the system settings.
            if (!Double.TryParse((sender as TextBox).Text, out result))
                pass = false;
            else if (_vm.Rf == null || result < 0 || result > _vm.Rf.ScalePower)
                pass = false;

            (sender as TextBox).Foreground = pass ? Brushes.Black : Brushes.Red;
        }

        private static bool IsTextAllowed(string text)
        {
            // A match means at least one character outside digits, '.' and '-'; for example "3.0"
            // passes and "3,0" is rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
