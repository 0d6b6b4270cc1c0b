/*
 * Makes every series in the CommonViewModel's RenderableSeries visible by setting IsVisible to
 * true; the parameter cast is unguarded, so any other object throws to the caller.
 */
using System;
using System.Windows.Input;
using Abt.Controls.SciChart.Visuals.Annotations;
using Torrozo.UI.Charting.ViewModel;

namespace Torrozo.UI.Charting.Command
{
    public class ShowAllSeriesCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var viewModel = (CommonViewModel)parameter;
            foreach (var item in viewModel.RenderableSeries)
            {
                item.IsVisible = true;
            }
        }

        #endregion
    }
}
