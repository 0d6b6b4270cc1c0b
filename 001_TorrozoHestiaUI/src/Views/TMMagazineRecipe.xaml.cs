/*
 * Edits magazine recipes through a TMMagazineRecipeViewModel. Each time the view becomes visible,
 * the model reloads its config and then its magazine list, and only after both is its timer
 * enabled. When the view is hidden, only the timer is disabled. Text input is filtered to digits,
 * dots and minus signs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Core.Util;
using Torrozo.Jet.UI;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// TMMagazineRecipe.xaml 的交互逻辑
    /// </summary>
    public partial class TMMagazineRecipe : UserControl
    {
        public TMMagazineRecipe()
        {
            InitializeComponent();
            this.DataContext = new TMMagazineRecipeViewModel();
            this.IsVisibleChanged += TMCalibrationLoadStationInIsVisibleChanged;
        }

        private void TMCalibrationLoadStationInIsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                (this.DataContext as TMMagazineRecipeViewModel).UpdateConfig();
                (this.DataContext as TMMagazineRecipeViewModel).UpdateMagazineList();
            }
            (this.DataContext as Core.UI.MVVM.TimerViewModelBase).EnableTimer(this.IsVisible);
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Returns true only when the typed text has no character outside 0-9, '.' and '-'. On
        /// false the caller sets e.Handled, so the keystroke never reaches the box; typing "a" is
        /// ignored, for example.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            var regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
