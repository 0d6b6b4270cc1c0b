/*
 * Rebuilds one plotted series, found by its unique name in the chart view model, from its raw
 * points using a new factor and offset. It replaces the series' points in one batch and renames
 * its legend entry. Any exception is logged and shown as a warning box queued on the UI
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Abt.Controls.SciChart.Model.DataSeries;
using Torrozo.UI.Charting.View;
using Torrozo.UI.Charting.ViewModel;

using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// Re-plots one series from its raw points as RawData * factor + offset, at timestamp +
    /// TimeMove, and shows the new factor and offset in its legend text.
    /// </summary>
    public class ChangeFactorOffsetCommand : ICommand
    {
        public ChangeFactorOffsetCommand(string uniqueDataName, double newFactor, double newOffset)
        {
            _uniqueDataName = uniqueDataName;
            _newFactor = newFactor;
            _newOffset = newOffset;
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
                // A series removed in the meantime, or one without raw points, is left alone.
                MyLineSeries serie = viewModel.GetDataLineSeries(_uniqueDataName);
                if (serie == null || serie.Points == null)
                    return;

                // Every timestamp is shifted by the source's TimeMove. For example, 10:00:00 with
                // a TimeMove of 5 seconds is plotted at 10:00:05.
                TimeSpan timeMove = serie.DataSource.TimeMove;
                // If the series is not of this exact type, xyt is null and the Clear below throws
                // into the catch, which logs and warns.
                XyDataSeries<DateTime, float> xyt = serie.DataSeries as XyDataSeries<DateTime, float>;
                List<DateTime> xList = new List<DateTime>();
                List<float> yList = new List<float>();
                // The loop is bounded by the TimeStamp count and uses the same index into RawData.
                // For example, raw 2.0 with factor 1.5 and offset 0.5 becomes 3.5.
                for (int jj = 0; jj < serie.Points.TimeStamp.Count; jj++)
                {
                    xList.Add(serie.Points.TimeStamp[jj] + timeMove);
                    yList.Add((float)(serie.Points.RawData[jj] * _newFactor + _newOffset));
                }
                // Clearing and then appending both lists replaces every point, so the factors
                // applied earlier do not stack.
                xyt.Clear();
                xyt.Append(xList, yList);

                // Same legend text as MyLineSeries.DisplayName gives.
                if (_newOffset == 0)
                    xyt.SeriesName = string.Format("{0}   x{1}", serie.DisplayName, _newFactor);
                else
                    xyt.SeriesName = string.Format("{0}   x{1}+{2}", serie.DisplayName, _newFactor, _newOffset);
            }
            catch (Exception ex)
            {
                hint = string.Format("Charting修改DataSeries之{0}的系数发生异常", _uniqueDataName);
                CONTEXT.WriteLog(ex, hint);

                AsyncShowWarningMessageBox(hint, "警告");
            }
        }

        /// <summary>
        /// These values are fixed at construction, so each new factor and offset needs its own
        /// command instance.
        /// </summary>
        private string _uniqueDataName;
        private double _newFactor;
        private double _newOffset;
    }
}
