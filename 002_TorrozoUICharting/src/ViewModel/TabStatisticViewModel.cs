/*
 * Computes per-series statistics for the time window between the chart's two vertical lines, and
 * can export them to CSV. Start shows the lines through PlotViewModel, computes once and starts a
 * one-second DispatcherTimer. Each tick recomputes only while the vertical-line toggle is checked
 * and CommonViewModel's Time1 or Time2 has changed. DoDataStatistic reads the line positions from
 * the static PlotView and shifts them into each data source's own time. It then fills
 * StatisticDataList with the count, minimum, maximum, mean and variance of the scaled values. Stop
 * only halts the timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.Model;
using Torrozo.UI.Charting.View;
using DataAnalysisControl.Core;
using Microsoft.Win32;
using Abt.Controls.SciChart.Visuals.Annotations;

namespace Torrozo.UI.Charting.ViewModel
{
    public class TabStatisticViewModel : ChartingBaseViewModel
    {
        /// <summary>
        /// One row of the statistics table. Deviation holds the population variance computed in
        /// DoDataStatistic, not its square root.
        /// </summary>
        public class ChartingDataStatisticResult
        {
            public string SourceName { get; set; }
            public string DataName { get; set; }
            public string UserDefinedName { get; set; }

            public double Average { get; set; }
            public double Min { get; set; }
            public double Max { get; set; }
            public double Deviation { get; set; }
            public double TotalNum { get; set; }

            public string UniqueName { get; set; }
        }

        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher thread it was created on, so the handler
        /// can read the chart's controls directly.
        /// </summary>
        DispatcherTimer _timer = new DispatcherTimer();

        public TabStatisticViewModel()
        {
            StatisticDataList = new ObservableCollection<ChartingDataStatisticResult>();
            StatisticDataBeginTime = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss");
            StatisticDataEndTime = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss");
            StatisticDataTimeSpan = "00:00:00";

            Export2File = new ChartingCommand(o => true, o => Export2CsvFile(o));

            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Tick += new EventHandler(_timer_Tick);
        }

        public ICommand Export2File { get; set; }

        public ObservableCollection<ChartingDataStatisticResult> StatisticDataList { get; set; }

        public string StatisticDataBeginTime { get; set; }
        public string StatisticDataEndTime { get; set; }
        public string StatisticDataTimeSpan { get; set; }

        public void Start()
        {
            PlotViewModel.ShowVerticalTimeLines(true);
            DoDataStatistic();
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// The last values of Time1 and Time2 seen by a tick; they serve only as change triggers,
        /// since DoDataStatistic reads the line positions themselves.
        /// </summary>
        DateTime _lastTime1 = DateTime.MinValue, _lastTime2 = DateTime.MaxValue;
        void _timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (PlotViewModel.PlotView.toggleVerticalLine.IsChecked.HasValue && PlotViewModel.PlotView.toggleVerticalLine.IsChecked.Value)
                    if (_lastTime1 != CommonViewModel.Instance.Time1 || _lastTime2 != CommonViewModel.Instance.Time2)
                    {
                        _lastTime1 = CommonViewModel.Instance.Time1;
                        _lastTime2 = CommonViewModel.Instance.Time2;
                        DoDataStatistic();
                    }
            }
            catch (Exception ex)
            {
                CONTEXT.WriteLog(ex);
            }
        }

        /// <summary>
        /// Writes a UTF-8 header row, then one comma-separated line per result in StatisticDataList
        /// order. Cancelling the dialog writes nothing, and any error is logged and reported in a
        /// message box.
        /// </summary>
        private void Export2CsvFile(object obj)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.FileName = "数据统计";
                sfd.DefaultExt = ".csv";
                sfd.Filter = "Excel (.csv)|*.csv";
                if (sfd.ShowDialog() == true)
                {
                    using (StreamWriter fs = new StreamWriter(sfd.FileName, false, Encoding.UTF8))
                    {
                        fs.Write("【数据源名称】,【变量名】,【用户定义名称】,【总数量】,【最小值】,【最大值】,【平均值】,【方差】");
                        fs.WriteLine();
                        foreach (ChartingDataStatisticResult data in StatisticDataList)
                        {
                            fs.Write(data.SourceName);
                            fs.Write(",");
                            fs.Write(data.DataName);
                            fs.Write(",");
                            fs.Write(data.UserDefinedName);
                            fs.Write(",");
                            fs.Write(data.TotalNum);
                            fs.Write(",");
                            fs.Write(data.Min);
                            fs.Write(",");
                            fs.Write(data.Max);
                            fs.Write(",");
                            fs.Write(data.Average);
                            fs.Write(",");
                            fs.Write(data.Deviation);
                            fs.Write("\n");
                        }
                        fs.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                CONTEXT.WriteLog(exc);
                MessageBox.Show("数据导出失败：\n" + exc.Message, "数据导出", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// 以红色参考点为参考，对所有数据源进行数据统计(统计红色参考线画到的位置即可)
        /// </summary>
        private void DoDataStatistic()
        {
            // If either line has no position, the method returns before clearing, so the previous
            // results stay on screen.
            if (PlotViewModel.PlotView.vertical_Line1.X1 == null ||
                PlotViewModel.PlotView.vertical_Line2.X1 == null)
                return;
            System.Diagnostics.Debug.WriteLine("Calc Statistic Data");
            StatisticDataList.Clear();
            StatisticDataBeginTime = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss");
            StatisticDataEndTime = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss");
            StatisticDataTimeSpan = "00:00:00";

            var commonViewModel = CommonViewModel.Instance;
            //取时间范围
            DateTime beginTime = PlotViewModel.PlotView.vertical_Line1.X1 == null ? DateTime.Now : (DateTime)PlotViewModel.PlotView.vertical_Line1.X1;
            DateTime endTime = PlotViewModel.PlotView.vertical_Line2.X1 == null ? DateTime.Now : (DateTime)PlotViewModel.PlotView.vertical_Line2.X1;
            // The lines may be in either order, so they are swapped to make beginTime the earlier
            // one.
            if (beginTime >= endTime)
            {
                var tmp = beginTime;
                beginTime = endTime;
                endTime = tmp;
            }

            // Each visible series with a data source yields one row, even when no sample lies in
            // the window.
            foreach (MyLineSeries rs in commonViewModel.RenderableSeries)
            {
                if (rs == null || !rs.IsVisible)
                    continue;
                //DataSource为null的直接略过，原则上DataSource为null,Series.isvisible总为false
                if (rs.DataSource == null)
                    continue;

                //数据源中的物理时间+相对时间偏移量=显示时间
                var beginTimeSource = beginTime - rs.DataSource.TimeMove;
                // Display time is source time plus TimeMove, so the window is moved back by
                // TimeMove. With TimeMove of +5 minutes, a display window from 10:10 to 10:30
                // selects source samples between 10:05 and 10:25.
                var endTimeSource = endTime - rs.DataSource.TimeMove;
                //数据系数
                double factor = rs.Factor;
                double offset = rs.Offset;
                DataItem data = rs.Points;

                List<double> list = new List<double>();
                list.Clear();

                //求最值
                double min = Double.MaxValue;
                double max = Double.MinValue;

                //求平均值
                double totalValue = 0;
                double averageValue = 0;

                //求方差
                double avalueSum = 0;
                double avalue = 0;

                int count = 0;

                DateTime time = DateTime.MinValue;
                double measure = 0;
                // A factor of zero is treated as 1, and each value is scaled as raw * factor +
                // offset; raw 3 with factor 2 and offset 1 gives 7.
                if (factor == 0) factor = 1;
                for (int iCount = 0; iCount < data.RawData.Count; iCount++)
                {
                    time = data.TimeStamp[iCount];
                    measure = data.RawData[iCount] * factor + offset;

                    // Both bounds are exclusive, so a sample exactly on either line is left out.
                    if (time > beginTimeSource && time < endTimeSource)
                    {
                        if (measure < min) min = measure;
                        if (measure > max) max = measure;
                        totalValue = totalValue + measure;
                        count++;
                        list.Add(measure);
                    }
                }

                //如果有数据
                if (count > 0)
                {
                    // The variance divides by count, not count - 1. Values 2, 4 and 6 give mean 4
                    // and squared deviations 4 + 0 + 4 = 8, and 8 / 3 rounds to 2.667.
                    averageValue = totalValue / count;
                    //总和除以总和数量，就是方差
                    for (int iCount = 0; iCount < list.Count; iCount++)
                    {
                        avalue = (list[iCount] - averageValue);
                        avalueSum += (avalue * avalue);
                    }
                    avalueSum = avalueSum / count;
                }

                // With no samples, min and max still hold their start values and are shown as 0,
                // as are the mean and variance.
                if (min == Double.MaxValue) min = 0;
                if (max == Double.MinValue) max = 0;

                StatisticDataList.Add(new ChartingDataStatisticResult()
                {
                    SourceName = rs.DataSourceName,
                    DataName = rs.SeriesDisplayName,
                    UserDefinedName = rs.DisplayName,
                    Average = Math.Round(averageValue,3),
                    Deviation = Math.Round(avalueSum,3),
                    Max = Math.Round(max,3),
                    Min = Math.Round(min,3),
                    TotalNum = count
                });
            }

            StatisticDataBeginTime = beginTime.ToString("yyyy/MM/dd HH:mm:ss");
            StatisticDataEndTime = endTime.ToString("yyyy/MM/dd HH:mm:ss");
            //get the duration time
            var tim = endTime - beginTime;
            // Hours are the total hours padded to two digits; minutes and seconds are unpadded. A
            // span of 3907 seconds gives 01, 5 and 7.
            StatisticDataTimeSpan = string.Format("{0}小时{1}分{2}秒", ((int)tim.TotalHours).ToString("00"), tim.Minutes, tim.Seconds);
            
            // These properties are plain, so the view is told of the new values explicitly once
            // all rows have been added.
            InvokePropertyChanged("StatisticDataBeginTime");
            InvokePropertyChanged("StatisticDataEndTime");
            InvokePropertyChanged("StatisticDataTimeSpan");
            InvokePropertyChanged("StatisticDataList");
        }
    }
}
