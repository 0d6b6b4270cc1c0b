/*
 * Each command is bound to one data source channel and its line settings, fixed when the command
 * is built. Execute takes the chart's CommonViewModel as its parameter. It builds a MyLineSeries
 * from the named source, adds it to RenderableSeries and raises the change by name. Any failure is
 * logged through CONTEXT and shown as a warning box, so the error never leaves Execute.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Torrozo.UI.Charting.View;
using Torrozo.UI.Charting.ViewModel;

using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// Plots one channel of a data source as a new series. White leaves the series its preset
    /// colour, and a null display name its default one; the data is then fetched by the view
    /// model's loop.
    /// </summary>
    public class AddDataSeriesCommand : ICommand
    {
        public AddDataSeriesCommand(string dataSourceName, string seriesName, string displayName, Color lineColor, float factor, float offset, int lineWidth)
        {
            _dataSourceName = dataSourceName;
            _seriesName = seriesName;
            _displayName = displayName;
            _lineColor = lineColor;
            _factor = factor;
            _offset = offset;
            _lineWidth = lineWidth;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        private void AsyncShowWarningMessageBox(string message, string title)
        {
            // BeginInvoke queues the box on the UI dispatcher, so Execute returns at once and the
            // box can be shown even from another thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning)));
        }

        public void Execute(object parameter)
        {
            string hint = string.Empty;
            try
            {
                // If the parameter is not a CommonViewModel, the cast throws and the catch below
                // reports it. A null parameter gets through the cast and fails on the next line
                // instead.
                var viewModel = (CommonViewModel)parameter;
                // An unknown source or channel throws here and is reported below.
                MyLineSeries line = new MyLineSeries(_seriesName, viewModel.DataSources[_dataSourceName]);
                line.Factor = _factor;
                line.Offset = _offset;
                line.LineThickness = _lineWidth;
                if (_lineColor != Colors.White)
                    line.SeriesColor = _lineColor;
                if (_displayName != null)
                    line.DisplayName = _displayName;

                viewModel.RenderableSeries.Add(line);
                // The series collection is changed in place, so its name is raised here to make
                // the bindings refresh.
                viewModel.InvokePropertyChanged("RenderableSeries");
            }
            catch (Exception ex)
            {
                // The hint names the source and the channel and is both logged and shown.
                hint = string.Format("Charting添加数据源{0}的{1}发生异常", _dataSourceName, _seriesName);
                CONTEXT.WriteLog(ex, hint);

                AsyncShowWarningMessageBox(hint, "警告");
            }
        }

        /// <summary>
        /// These settings never change after construction, so running the same command twice plots
        /// the same channel twice.
        /// </summary>
        private string _dataSourceName;
        private string _seriesName;
        private string _displayName;
        private Color _lineColor;
        private float _factor;
        private float _offset;
        private int _lineWidth;
    }
}
