/*
 * Aligns the time axes of chart data sources by their recipe sync points. Sources whose SyncPoint
 * has a real StepTime are gathered in DataSourceList order. The first becomes the reference; every
 * later one gets TimeMove equal to the reference StepTime minus its own, and its series are
 * rebuilt with shifted timestamps. Sources whose StepTime is DateTime.MinValue get a zero shift
 * and series rebuilt from unshifted points. Sources with a null SyncPoint are left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Abt.Controls.SciChart.Model.DataSeries;
using Torrozo.UI.Charting.Model;
using Torrozo.UI.Charting.ViewModel;

using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Command
{
    public class SourceTimeSyncCommand : ICommand
    {
        public SourceTimeSyncCommand(string dataSourceName, DateTime syncTimePoint, string syncStepName)
        {
            _dataSourceName = dataSourceName;
            _syncTimePoint = syncTimePoint;
            _syncStepName = syncStepName;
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
                CommonViewModel viewmodel = (CommonViewModel)parameter;
                // A name not found among the DataSources keys ends the command before any series
                // is changed.
                if (!viewmodel.DataSources.Keys.Contains(_dataSourceName))
                {
                    hint = string.Format("数据源{0}不存在", _dataSourceName);
                    return;
                }
                List<IDataSource> lstRecipeDataSource = new List<IDataSource>();
                foreach (var item in viewmodel.DataSourceList)
                {
                    if (item.SyncPoint != null)
                    {
                        // A StepTime of DateTime.MinValue sends the source to the reset branch
                        // instead of the alignment list.
                        if (item.SyncPoint.StepTime != DateTime.MinValue)
                        {
                            lstRecipeDataSource.Add(item);
                        }
                        else
                        {
                            item.TimeMove = new TimeSpan(0);
                            foreach (View.MyLineSeries serie in viewmodel.RenderableSeries)
                            {
                                if (serie.DataSource == item)
                                {
                                    // Only series whose DataSeries is an XyDataSeries<DateTime,
                                    // float> are rebuilt here; others keep their data.
                                    XyDataSeries<DateTime, float> xyt = serie.DataSeries as XyDataSeries<DateTime, float>;
                                    if (xyt != null)
                                    {
                                        List<DateTime> xList = new List<DateTime>();
                                        List<float> yList = new List<float>();
                                        for (int jj = 0; jj < serie.Points.TimeStamp.Count; jj++)
                                        {
                                            xList.Add(serie.Points.TimeStamp[jj]);
                                            yList.Add((float)(serie.Points.RawData[jj] * serie.Factor + serie.Offset));
                                        }
                                        // An empty point list leaves the existing series data in
                                        // place rather than clearing it.
                                        if (xList.Count > 0)
                                        {
                                            xyt.Clear();
                                            xyt.Append(xList, yList);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Alignment needs at least two sources. The reference at index 0 keeps its own
                // TimeMove and series as they were.
                if (lstRecipeDataSource.Count >= 2)
                {
                    var syncSource = lstRecipeDataSource[0];
                    for (int i = 1; i < lstRecipeDataSource.Count; i++)
                    {
                        var source = lstRecipeDataSource[i];
                        // If the reference step is at 10:00:05 and this source's at 10:00:02,
                        // TimeMove is +3 s, so each of its timestamps moves 3 s later and the
                        // steps line up.
                        source.TimeMove = syncSource.SyncPoint.StepTime - source.SyncPoint.StepTime;
                        foreach (View.MyLineSeries serie in viewmodel.RenderableSeries)
                        {
                            if (serie.DataSource == source)
                            {
                                XyDataSeries<DateTime, float> xyt = serie.DataSeries as XyDataSeries<DateTime, float>;
                                List<DateTime> xList = new List<DateTime>();
                                List<float> yList = new List<float>();
                                for (int jj = 0; jj < serie.Points.TimeStamp.Count; jj++)
                                {
                                    xList.Add(serie.Points.TimeStamp[jj] + source.TimeMove);
                                    // The plotted value is the raw value scaled by Factor plus
                                    // Offset; raw 2.5 with factor 2 and offset 1 gives 6.
                                    yList.Add((float)(serie.Points.RawData[jj] * serie.Factor + serie.Offset));
                                }
                                if (xList.Count > 0)
                                {
                                    xyt.Clear();
                                    xyt.Append(xList, yList);
                                }
                            }
                        }
                    }
                }
                viewmodel.InvokePropertyChanged();
                return;
            }
            catch (Exception ex)
            {
                // The user sees the exception's own message, while the log entry carries text
                // naming the source.
                hint = ex.Message;

                CONTEXT.WriteLog(ex, string.Format("执行数据源{0}时间同步功能发生失败", _dataSourceName));
                AsyncShowWarningMessageBox(hint, "警告");
            }
        }

        private string _dataSourceName;
        private DateTime _syncTimePoint;
        private string _syncStepName;
    }
}
