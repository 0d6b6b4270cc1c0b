/*
 * Takes the view model's growth-rate series off the chart if it is currently in RenderableSeries,
 * leaving the GrowthRateRenderableSeries reference itself in place. Unlike the other removal
 * commands, no property change is raised, and errors are only logged, with no warning box shown.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torrozo.UI.Charting.ViewModel;
using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Command
{
    public class RemoveGrowthCurveCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        private void AsyncShowWarningMessageBox(string message, string title)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning)));
        }

        public void Execute(object parameter)
        {
            string hint = string.Empty;
            try
            {
                var viewModel = (CommonViewModel)parameter;
                if (viewModel.RenderableSeries.Contains(viewModel.GrowthRateRenderableSeries))
                    viewModel.RenderableSeries.Remove(viewModel.GrowthRateRenderableSeries);
            }
            catch (Exception ex)
            {
                CONTEXT.WriteLog(ex);
            }
        }
    }
}
