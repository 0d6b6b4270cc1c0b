/*
 * Removes line series from a CommonViewModel's chart: all of them when the id given at
 * construction is null or empty, otherwise only the first whose UniqueId matches. Before a series
 * leaves RenderableSeries, the RawData and TimeStamp lists of its data item are cleared, so the
 * data and the plot are emptied together. The data item is found in the series' DataSource.Datas
 * under its SeriesName. A RenderableSeries property change is then raised. Any exception is logged
 * through CONTEXT and shown as a warning box queued on the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Torrozo.UI.Charting.ViewModel;

using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Command
{
    public class RemoveDataSeriesCommand : ICommand
    {
        public RemoveDataSeriesCommand(string uniqueDataId)
        {
            _uniqueDataId = uniqueDataId;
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
                // The parameter must be a CommonViewModel, and every entry of RenderableSeries
                // must be a View.MyLineSeries; otherwise a cast throws and the catch below handles
                // it.
                var viewModel = (CommonViewModel)parameter;
                if (string.IsNullOrEmpty(_uniqueDataId))
                {
                    foreach (View.MyLineSeries item in viewModel.RenderableSeries)
                    {
                        item.DataSource.Datas[item.SeriesName].RawData.Clear();
                        item.DataSource.Datas[item.SeriesName].TimeStamp.Clear();
                    }
                    viewModel.RenderableSeries.Clear();
                }
                else
                {
                    foreach (View.MyLineSeries item in viewModel.RenderableSeries)
                    {
                        if (item.UniqueId == _uniqueDataId)
                        {
                            item.DataSource.Datas[item.SeriesName].RawData.Clear();
                            item.DataSource.Datas[item.SeriesName].TimeStamp.Clear();
                            viewModel.RenderableSeries.Remove(item);
                            // Leaving the loop right after Remove stops enumeration over the
                            // changed collection, so at most one series is removed per call.
                            break;
                        }
                    }
                }
                viewModel.InvokePropertyChanged("RenderableSeries");
            }
            catch (Exception ex)
            {
                hint = string.Format("Chating删除DataSeries之{0}发生异常", _uniqueDataId);
                CONTEXT.WriteLog(ex, hint);

                AsyncShowWarningMessageBox(hint, "警告");
            }
        }

        private string _uniqueDataId;
    }
}
