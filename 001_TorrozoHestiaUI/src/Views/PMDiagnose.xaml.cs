/*
 * Shows diagnostic data from a DiagnoseViewModel whose timer runs only while the view is visible,
 * and refreshes the leak-check result each time the view appears. Typed text is filtered so that
 * only digits, dots and minus signs reach the input boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Torrozo.Core.Common;
using Torrozo.Core.Util;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Hestia.UI.ViewModel;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// PMDiagnose.xaml 的交互逻辑
    /// </summary>
    public partial class PMDiagnose : UserControl
    {
        public PMDiagnose()
        {
            InitializeComponent();
            this.DataContext = new DiagnoseViewModel();
            this.IsVisibleChanged += LeakCheckView_IsVisibleChanged;
        }
        private void LeakCheckView_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            (this.DataContext as TimerViewModelBase).EnableTimer(this.IsVisible);
            if (this.IsVisible)
                (this.DataContext as DiagnoseViewModel).UpdateLeakCheckResult();
        }
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // The pattern matches any run of other characters, so "-1.5" passes and "1e3" is
            // rejected. It checks each typed chunk on its own, not the text that results from it.
            var regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
