/*
 * Command for a chart view that turns off the display of every series the view model holds by
 * setting each one's IsVisible to false.
 */
using System;
using System.Windows.Input;
using Torrozo.UI.Charting.ViewModel;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// Hides every plotted series; nothing is removed.
    /// </summary>
    public class HidAllSeriesCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The parameter must be the CommonViewModel, since any other type throws on this cast.
            var viewModel = (CommonViewModel)parameter;
            foreach (var item in viewModel.RenderableSeries)
            {
                item.IsVisible = false;
            }
        }

        #endregion
    }
}
