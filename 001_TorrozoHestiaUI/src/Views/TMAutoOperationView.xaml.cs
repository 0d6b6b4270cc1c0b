/*
 * Keeps its view model in a field and runs the model's timer only while the view is visible. Its
 * PreviewTextInput filter lets only digits, dots and minus signs into numeric fields.
 */
using Torrozo.Hestia.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// TMAutoOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class TMAutoOperationView : UserControl
    {
        TMAutoOperationViewModel _vm;
        public TMAutoOperationView()
        {
            InitializeComponent();
            DataContext = _vm = new TMAutoOperationViewModel();
            IsVisibleChanged += TMOperationView_IsVisibleChanged;
        }

        private void TMOperationView_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Turns the timer on when the view is shown and off when it is hidden.
            _vm.EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        /// <summary>
        /// A typed chunk is refused if any character is outside 0-9, '.' and '-'. "-1.5" passes,
        /// but "1e3" is refused because of the e.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
