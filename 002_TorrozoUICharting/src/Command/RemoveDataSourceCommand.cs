/*
 * Removes a data source together with every chart series drawn from it, or disposes and clears all
 * sources and series when the name is null or empty. Series of the named source are removed one at
 * a time through RemoveDataSeriesCommand, which also clears their data. The source is then
 * disposed and dropped from DataSources if that key exists. Afterwards a property change is raised
 * and a garbage collection is forced. Failures are logged and shown as a warning on the UI
 * dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Torrozo.UI.Charting.ViewModel;

using DataAnalysisControl.Core;
using Torrozo.DataAnalysis.Log;

namespace Torrozo.UI.Charting.Command
{
    public class RemoveDataSourceCommand : ICommand
    {
        public RemoveDataSourceCommand(string sourceName)
        {
            _sourceName = sourceName;
        }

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
                if (string.IsNullOrEmpty(_sourceName))
                {
                    // This path disposes each source rather than clearing series data one by one
                    // as RemoveDataSeriesCommand does.
                    foreach (var item in viewModel.DataSources)
                        item.Value.Dispose();
                    viewModel.DataSources.Clear();
                    viewModel.RenderableSeries.Clear();
                }
                else
                {
                    for (int i = 0; i < viewModel.RenderableSeries.Count; i++)
                    {
                        var series = viewModel.RenderableSeries[i] as View.MyLineSeries;
                        if (series.DataSource.Title == _sourceName)
                        {
                            new RemoveDataSeriesCommand(series.UniqueId).Execute(viewModel);
                            // Setting i to -1 restarts the scan at index 0 after the loop
                            // increment, because each removal shifts later series down. With
                            // series [A1, B, A2] and source A, removing A1 restarts at B, and A2,
                            // now at index 1, is found next.
                            i = -1;
                        }
                    }
                    if (viewModel.DataSources.Keys.Contains(_sourceName))
                    {
                        viewModel.DataSources[_sourceName].Dispose();
                        viewModel.DataSources.Remove(_sourceName);
                    }
                }
                viewModel.InvokePropertyChanged();
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                hint = string.Format("删除数据源{0}出错", _sourceName);
                CONTEXT.WriteLog(ex, hint);

                AsyncShowWarningMessageBox(hint, "警告");
            }
        }

        private string _sourceName;
    }
}
