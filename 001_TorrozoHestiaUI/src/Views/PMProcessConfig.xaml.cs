/*
 * Code-behind for a user control whose data context is a new process configuration view model.
 * Whenever the control becomes visible it reloads that configuration and then enables the view
 * model's timer; hiding it only disables the timer. Typed input is filtered so only digits, dots
 * and minus signs get through.
 */
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// PMProcessConfig.xaml 的交互逻辑
    /// </summary>
    public partial class PMProcessConfig : UserControl
    {
        public PMProcessConfig()
        {
            InitializeComponent();
            this.DataContext = new ProcessConfigViewModel();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ProcessConfigView_IsVisibleChanged);
        }
        void ProcessConfigView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reloading only on showing means a hidden view's values stay as they were until it is
            // shown again.
            if (IsVisible)
                (DataContext as ProcessConfigViewModel).UpdateConfig();
            (DataContext as TimerViewModelBase).EnableTimer(IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // Checks each typed chunk only, not the whole box. So "--1..2" can still be built up
            // one character at a time.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
