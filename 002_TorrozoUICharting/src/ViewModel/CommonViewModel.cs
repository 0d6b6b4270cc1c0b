/*
 * Holds the chart state shared by all charting views as one lazily created instance, and runs two
 * loops over it. Edits such as adding or removing data sources and series are queued by the public
 * methods under _cmdQLocker and applied in order by a 100 ms DispatcherTimer on the UI thread.
 * After Start, a background task polls every 100 ms. Under _dataLocker it picks the series that
 * are due for data, then asks each data source for at most one day per series at a time, grouping
 * series that share a time range into one call. The results are handed back through the
 * dispatcher, appended to both the data source and the chart series, and each series' next read
 * time is moved forward. _dataLocker keeps command execution and data updates from changing the
 * series at the same time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.Model;
using Torrozo.UI.Charting.View;
using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.ViewModel
{
    /// <summary>
    /// Charting 各界面共用的VM
    /// </summary>
    public sealed class CommonViewModel : ChartingBaseViewModel
    {
        #region Member Variables

        /// <summary>
        /// 执行命令队列的定时器
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Set by Start and cleared by Stop. The fetch loop in TaskRun checks it before each pass,
        /// so Stop ends the loop at its next check rather than at once.
        /// </summary>
        private bool _isAlive = false;
        /// <summary>
        /// Counts the starts; a fetch loop ends once another one has started.
        /// </summary>
        private int _runCount = 0;

        /// <summary>
        /// Pending edits to the chart. The public methods below add to it from any thread, and the
        /// timer tick empties it all at once, both under _cmdQLocker.
        /// </summary>
        private Queue<ICommand> _commandQueue = new Queue<ICommand>();

        /// <summary>
        /// 操作命令队列的锁
        /// </summary>
        private object _cmdQLocker = new object();

        /// <summary>
        /// 操作数据的锁
        /// </summary>
        private object _dataLocker = new object();

        #endregion

        #region constructor

        /// <summary>
        /// Private, so Instance is the only way to get the view model. The two view switches and
        /// the panel toggle are plain commands whose CanExecute is always true.
        /// </summary>
        private CommonViewModel()
        {
            DataConfigViewVisibility = Visibility.Collapsed;
            DataDisplayViewVisibility = Visibility.Visible;
            // The visibility setters are private and raise nothing themselves, so each switch
            // raises both names after changing them. The two views are kept opposite: one is
            // Visible and the other Collapsed.
            Switch2DataCfgViewCommand = new ChartingCommand((o) => true, (o) =>
            {
                DataDisplayViewVisibility = Visibility.Collapsed;
                DataConfigViewVisibility = Visibility.Visible;
                InvokePropertyChanged("DataDisplayViewVisibility");
                InvokePropertyChanged("DataConfigViewVisibility");
            });
            Switch2DataDisplayViewCommand = new ChartingCommand((o) => true, (o) =>
            {
                DataConfigViewVisibility = Visibility.Collapsed;
                DataDisplayViewVisibility = Visibility.Visible;
                InvokePropertyChanged("DataDisplayViewVisibility");
                InvokePropertyChanged("DataConfigViewVisibility");
            });

            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            DataSources = new Dictionary<string, IDataSource>();
            ToggleDataDisplayPanelCommand = new ChartingCommand(o => true, o =>
            {
                // DataConfigViewRow is set from outside, and until then the toggle does nothing.
                // The row height flips between 0 and 150, so 150 becomes 0 and 0 becomes 150.
                // IsDataConfigVisiable is raised because it is computed from that height.
                if (DataConfigViewRow != null)
                {
                    DataConfigViewRow.Height = new GridLength(DataConfigViewRow.Height.Value > 0 ? 0 : 150);
                    InvokePropertyChanged("IsDataConfigVisiable");
                }
            });

            // The timer ticks on the dispatcher of the thread that creates the instance, which is
            // the thread that first reads Instance. It starts only in Start.
            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _dispatcherTimer.Tick += new EventHandler(_dispatcherTimer_Tick);
        }

        #endregion 

        #region public methods

        /// <summary>
        /// 执行Task的一些操作
        /// </summary>
        public void Start()
        {
            // A second Start while running is ignored. The run number passed to the task lets an
            // older loop that is still sleeping see that it has been replaced and exit. This way
            // only one fetch loop keeps going after a Stop quickly followed by a Start.
            if (_isAlive) return;

            _isAlive = true;
            int run = ++_runCount;
            Task.Factory.StartNew(() => TaskRun(run));
            _dispatcherTimer.Start();
        }

        /// <summary>
        /// Stops command processing and asks the fetch loop to end. Commands already queued stay in
        /// the queue until the next Start. A fetch pass already under way still finishes and
        /// delivers its data to the UI thread.
        /// </summary>
        public void Stop()
        {
            _dispatcherTimer.Stop();
            _isAlive = false;
        }



        /// <summary>
        /// 定时器主要是执行命令使用，增加、删除Series/数据源，改变等
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Commands run only when _dataLocker can be taken at once. The tick runs on the UI
            // thread, so waiting here while the fetch task holds the lock would freeze the UI. If
            // the lock is busy, the queue is left as it is and tried again on the next tick, 100
            // ms later.
            if (_commandQueue.Count > 0)
            {
               if (Monitor.TryEnter(_dataLocker))//不能在这个地方等待
                {
                    try
                    {
                        IEnumerable<ICommand> commands = null;
                        // The queue is copied and cleared under _cmdQLocker, and the commands run
                        // after that lock is released. Callers can therefore keep enqueuing while
                        // a batch executes, and commands added meanwhile wait for the next tick.
                        lock (_cmdQLocker)
                        {
                            commands = _commandQueue.ToList();
                            _commandQueue.Clear();
                        }

                        foreach (var command in commands)
                        {
                            // Each command receives this view model and runs in queue order. An
                            // exception is logged and ends the batch. The commands after it in the
                            // copied list are not run, and because the queue was already cleared
                            // they are not queued again.
                            command.Execute(this);
                        }
                    }
                    catch (Exception exception)
                    {
                        CONTEXT.WriteLog(exception);
                    }
                    finally
                    {
                        Monitor.Exit(_dataLocker);
                    }
                }
                
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// 单例
        /// </summary>
        private static readonly Lazy<CommonViewModel> _instance = new Lazy<CommonViewModel>(() => new CommonViewModel(), true);
        /// <summary>
        /// The true flag makes Lazy run the constructor only once, even when several threads read
        /// Instance at the same time. Every view model in these files shares this one object.
        /// </summary>
        public static CommonViewModel Instance { get { return _instance.Value; } }

        public ICommand ToggleDataDisplayPanelCommand { get; set; }

        /// <summary>
        /// 数据设置界面的可见性
        /// </summary>
        public Visibility DataConfigViewVisibility { get; private set; }

        /// <summary>
        /// Display界面的，曲线具体z值的可见性
        /// </summary>
        public Visibility DataDisplayViewVisibility { get; private set; }

        /// <summary>
        /// 切换到数据设置界面
        /// </summary>
        public ICommand Switch2DataCfgViewCommand { get; set; }

        /// <summary>
        /// 切换到数据展示界面
        /// </summary>
        public ICommand Switch2DataDisplayViewCommand { get; set; }

        /// <summary>
        /// Y变化速度曲线
        /// </summary>
        public MyLineSeries GrowthRateRenderableSeries { get; set; }

        /// <summary>
        /// 为了展开和合并DataSetting界面
        /// </summary>
        public RowDefinition DataConfigViewRow { get; set; }

        /// <summary>
        /// 数据设置界面是否可见了
        /// </summary>
        public bool IsDataConfigVisiable
        {
            // Visible means the row height is above 0. With no row set yet, it reports false.
            get { return DataConfigViewRow != null && DataConfigViewRow.Height.Value > 0; }
        }

        /// <summary>
        /// 此界面中显示的所有数据的数据源集合，一个IDataSource表示的是一次Step的数据源
        /// 一个Process Job需要很多个Step
        /// </summary>
        public Dictionary<string, IDataSource> DataSources { get; set; }
        public ObservableCollection<IRenderableSeries> RenderableSeries { get; set; }
        
        public DateTime Time1 { get; set; }
        public DateTime Time2 { get; set; }

        private IDataSource _currentSelectedDataSource;
        /// <summary>
        /// 在下拉框里面当前选中的数据源
        /// </summary>
        public IDataSource CurrentSelectedDataSource
        {
            get
            {
                return _currentSelectedDataSource;
            }
            set
            {
                // When a different, non-null source is chosen, its wafer index is settled first.
                // The source's own non-empty WaferDisplayIndex is used if it differs from the
                // previous selection's; otherwise the index is computed from its BeginTime and
                // ChamberName. The result is also stored on the source itself.
                if (value != null && (_currentSelectedDataSource == null || _currentSelectedDataSource != value))
                {
                    if (!string.IsNullOrEmpty(value.WaferDisplayIndex)
                        && (_currentSelectedDataSource == null || !value.WaferDisplayIndex.Equals(_currentSelectedDataSource.WaferDisplayIndex)))
                    {
                        WaferDisplayIndex = value.WaferDisplayIndex;
                    }
                    else
                    {
                        WaferDisplayIndex = GetWaferDisplayIndex(value.BeginTime, value.ChamberName);
                    }

                    value.WaferDisplayIndex = WaferDisplayIndex;
                }

                _currentSelectedDataSource = value;
                // Setting null clears the selection but keeps the old
                // CurrentSelectedDataSourceName. Both change notices are raised on every set, even
                // when the value is unchanged.
                if (_currentSelectedDataSource != null)
                    CurrentSelectedDataSourceName = _currentSelectedDataSource.Title;
                InvokePropertyChanged("CurrentSelectedDataSource");
                InvokePropertyChanged("CurrentSelectedDataSourceName");
            }
        }

        /// <summary>
        /// 根据一条数据的唯一id获得这条数据所在的线
        /// </summary>
        /// <param name="uniqueDataId"></param>
        /// <returns></returns>
        public MyLineSeries GetDataLineSeries(string uniqueDataId)
        {
            // A linear scan that returns the first MyLineSeries whose UniqueId matches, or null
            // when none does. Other series types in RenderableSeries are skipped.
            for (int i = 0; i < RenderableSeries.Count; i++)
            {
                if (RenderableSeries[i] as MyLineSeries != null && ((MyLineSeries)RenderableSeries[i]).UniqueId == uniqueDataId)
                {
                    return RenderableSeries[i] as MyLineSeries;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取所有的线
        /// </summary>
        /// <returns></returns>
        public List<MyLineSeries> GetAllDataLineSeries()
        {
            // Only MyLineSeries entries are returned, in their order in RenderableSeries. The list
            // is new on each call, so changing it does not change the chart.
            List<MyLineSeries> lst = new List<MyLineSeries>();
            for (int i = 0; i < RenderableSeries.Count; i++)
            {
                if (RenderableSeries[i] is MyLineSeries)
                {
                    lst.Add(RenderableSeries[i] as MyLineSeries);
                }
            }

            return lst;
        }

        /// <summary>
        /// 当前显示的数据集的唯一标识
        /// </summary>
        public string CurrentSelectedDataSourceName { get; private set; }

        /// <summary>
        /// 数据源列表
        /// </summary>
        public ObservableCollection<IDataSource> DataSourceList
        {
            get
            {
                // Builds a fresh collection from DataSources on every read, in the dictionary's
                // key order. A binding sees later additions only if this property is raised again.
                var collection = new ObservableCollection<IDataSource>();
                foreach (string key in DataSources.Keys)
                    collection.Add(DataSources[key]);

                return collection;
            }
        }

        /// <summary>
        /// 所有数据源的名称
        /// </summary>
        public List<string> DataSourceNameList
        {
            // A snapshot of the keys, taken anew on every read.
            get { return DataSources.Keys.ToList(); }
        }

        #endregion

        #region 对外命令

        public void ClearGrowthRateCurve()
        {
            // Like every method in this region, this only queues a command. The change happens on
            // a later timer tick, and only while the timer is running after Start.
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new RemoveGrowthCurveCommand());
            }
        }

        /// <summary>
        /// 插入一个数据源
        /// </summary>
        /// <param name="dataSource">数据源头</param>
        public void AddDataSource(IDataSource dataSource)
        {
            lock (_cmdQLocker)
            {
                // The log entry is written while _cmdQLocker is held, so other enqueuing callers
                // wait for it as well.
                CONTEXT.WriteLog("添加数据源");
                _commandQueue.Enqueue(new AddDataSourceCommand(dataSource));
            }
        }

        /// <summary>
        /// 删除一个数据源，会删除数据源绑定的所有数据线
        /// </summary>
        /// <param name="sourceName"></param>
        public void RemoveDataSource(string sourceName)
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new RemoveDataSourceCommand(sourceName));
            }
        }

        /// <summary>
        /// 在图中插入一根线，这根线来源于一个数据源中的某一个数据通道
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="seriesName"></param>
        /// <param name="displayName"></param>
        /// <param name="lineColor"></param>
        /// <param name="factor"></param>
        /// <param name="offset"></param>
        /// <param name="lineWidth"></param>
        public void AddDataSeries(string dataSourceName, string seriesName, string displayName, Color lineColor, float factor, float offset, int lineWidth)
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new AddDataSeriesCommand(dataSourceName, seriesName, displayName, lineColor, factor, offset, lineWidth));
            }
        }

        /// <summary>
        /// 显示当前数据源里面的所有线
        /// </summary>
        public void ShowAllSeries()
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new ShowAllSeriesCommand());
            }
        }

        /// <summary>
        /// 隐藏当前数据源里面的所有线
        /// </summary>
        public void HidAllSeries()
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new HidAllSeriesCommand());
            }
        }

        /// <summary>
        /// 加载预设文件里面的线
        /// </summary>
        public void LoadPresetSetting()
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new LoadPresetSettingCommand());
            }
        }

        /// <summary>
        /// 数据源偏移
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="syncTimePoint"></param>
        public void SyncSourceTime(string dataSourceName, DateTime syncTimePoint, string syncStepName)
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new SourceTimeSyncCommand(dataSourceName, syncTimePoint, syncStepName));
            }

        }

        /// <summary>
        /// 改变线的线参数
        /// </summary>
        /// <param name="uniqueDataName"></param>
        /// <param name="newFactor"></param>
        /// <param name="newOffset"></param>
        public void ChangeDataDisplayFactor(string uniqueDataName, double newFactor, double newOffset)
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new ChangeFactorOffsetCommand(uniqueDataName, newFactor, newOffset));
            }
        }

        /// <summary>
        /// 删除线
        /// </summary>
        /// <param name="uniqueDataId"></param>
        public void RemoveDataSeries(string uniqueDataId)
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new RemoveDataSeriesCommand(uniqueDataId));
            }
        }

        /// <summary>
        /// 导出所有线
        /// </summary>
        public void ExportAllSeries()
        {
            lock (_cmdQLocker)
            {
                _commandQueue.Enqueue(new ExportAllSeriesCommand());
            }
        }

        #endregion
        #region private methods

        private int GetIndex(List<string> Total, int index)
        {
            int i = -1;
            i = Total.FindIndex(x => x == index.ToString().Trim().PadLeft(2, '0'));
            if (i >= 0)
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// 运行Task，从数据源中获得数据
        /// </summary>
        private void TaskRun(int run)
        {
            // Each pass sleeps 100 ms, then leaves if Stop cleared _isAlive. Otherwise it collects
            // the due series, reads their data and hands the results to the UI thread.
            while (_isAlive)
            {
                Thread.Sleep(100);
                // A loop started after this one (a Stop and a Start within the wait) takes over.
                if (run != _runCount)
                    break;
                try
                {
                    // Results as (series unique id, fetched data, end of the range read). The list
                    // is filled outside _dataLocker and applied on the UI thread.
                    List<Tuple<string, DataItem, DateTime>> data = new List<Tuple<string, DataItem, DateTime>>();
                    // For each data source, one request per due series: the source, series name,
                    // unique id, range start and range end.
                    Dictionary<IDataSource, List<Tuple<IDataSource, string, string, DateTime, DateTime>>> dataSourceQuery = new Dictionary<IDataSource, List<Tuple<IDataSource, string, string, DateTime, DateTime>>>();
                    lock (_dataLocker)
                    {
                        foreach (MyLineSeries line in RenderableSeries)
                        {

                            // A series is skipped while its NextQueryTime is still ahead. The
                            // result handler sets it 2 s ahead when a read that reaches the
                            // current day comes back empty.
                            if (DateTime.Now < line.NextQueryTime || line == null || line.DataSource == null)
                            {
                                continue;
                            }

                            IDataSource source = line.DataSource;
                            string chamberName = source.ChamberName;
                            DateTime lastUpdateTime = line.LastUpdateTime;
                            DateTime endTime = source.EndTime;//data end time

                            //读取数据范围是时间范围与有效回数据时间范围的交集
                            if (lastUpdateTime >= endTime)
                            {
                                // The series has read up to its source's EndTime, so it is not
                                // queried again unless LastUpdateTime or EndTime changes.
                                continue;
                            }

                            //每次最多取一天数据，避免一次性查询过多数据内存会溢出
                            DateTime nextEndTime = lastUpdateTime.Date + new TimeSpan(0, 23, 59, 59, 999);
                            // The range ends at the last millisecond of LastUpdateTime's day, or
                            // at EndTime if that is earlier. For example, with LastUpdateTime at
                            // 10:30 and EndTime two days later, this pass reads 10:30 to
                            // 23:59:59.999. With EndTime at 18:00 the same day, it reads 10:30 to
                            // 18:00.
                            if (nextEndTime > endTime)
                                nextEndTime = endTime;

                            string seriesName = line.SeriesName;
                            if (!dataSourceQuery.ContainsKey(source))
                                dataSourceQuery.Add(source, new List<Tuple<IDataSource, string, string, DateTime, DateTime>>());

                            // Requests are keyed by the IDataSource object itself, so series from
                            // the same source end up in one group.
                            dataSourceQuery[source].Add(new Tuple<IDataSource, string, string, DateTime, DateTime>(source, seriesName, line.UniqueId, lastUpdateTime, nextEndTime));
                        }
                    }

                    //比如一次查询包含多条曲线，数据源相同，然后HMI是一条一条曲线显示上去的，通知查询的范围不确定，查询字符串也不确定
                    //以查询范围和数据源分组
                    foreach (IDataSource dataSource in dataSourceQuery.Keys)
                    {
                        Dictionary<string, List<Tuple<IDataSource, string, string, DateTime, DateTime>>> querysOfDataSource = new Dictionary<string, List<Tuple<IDataSource, string, string, DateTime, DateTime>>>();
                        foreach (var query in dataSourceQuery[dataSource])
                        {
                            // The key is built from the tick counts of the start and end, so only
                            // series with exactly the same range share an entry and one GetData
                            // call.
                            string timeRange = string.Format("{0}-{1}", query.Item4.Ticks, query.Item5.Ticks);
                            if (!querysOfDataSource.ContainsKey(timeRange))
                                querysOfDataSource.Add(timeRange, new List<Tuple<IDataSource, string, string, DateTime, DateTime>>());
                            querysOfDataSource[timeRange].Add(query);
                        }

                        //查询的时候，为了使前端数横坐标同步变化，选取最短的截至时间，去掉开始时间晚于它的查询
                        DateTime earliestEndTime;
                        // Starts at MaxValue so that any real range end replaces it. Each range is
                        // represented by its first request, because all requests under one key
                        // share the same range.
                        earliestEndTime = DateTime.MaxValue;

                        // Finds the earliest end time among the ranges.
                        foreach (string key in querysOfDataSource.Keys)
                        {
                            DateTime endTime = querysOfDataSource[key][0].Item5;
                            if (endTime < earliestEndTime)
                                earliestEndTime = endTime;
                        }

                        List<string> keyForRemove = new List<string>();
                        foreach (string key in querysOfDataSource.Keys)
                        {
                            DateTime queryBeginTime = querysOfDataSource[key][0].Item4;
                            // A range that begins after the earliest end waits for a later pass.
                            // For example, ranges of 08:00–15:00 and 16:00–23:59:59.999 on one day
                            // give an earliest end of 15:00. Only the first range is read now, and
                            // the second is considered again on the next pass.
                            if (queryBeginTime > earliestEndTime)
                                keyForRemove.Add(key);
                        }

                        foreach (var key in keyForRemove)
                            querysOfDataSource.Remove(key);

                        foreach (string timeRange in querysOfDataSource.Keys)
                        {
                            List<string> dataNameList = new List<string>();
                            List<string> dataUniqueIdList = new List<string>();
                            foreach (var query in querysOfDataSource[timeRange])
                            {
                                dataNameList.Add(query.Item2);
                                dataUniqueIdList.Add(query.Item3);
                            }
                            if (querysOfDataSource[timeRange].Count > 0)
                            {
                                List<DataItem> newData;
                                Tuple<IDataSource, string, string, DateTime, DateTime> item = querysOfDataSource[timeRange][0];
                                IDataSource source = item.Item1;
                                DateTime lastBeginTime = item.Item4;
                                DateTime lastEndTime = item.Item5;

                                // One call reads every series name in the group for the shared
                                // range. The j-th item of newData is paired with the j-th unique
                                // id, so the code relies on GetData returning one item per
                                // requested name, in the same order. A false return adds nothing,
                                // and those series are asked again on the next pass with the same
                                // range.
                                if (source.GetData(dataNameList, lastBeginTime, lastEndTime, out newData))
                                {
                                    for (int j = 0; j < dataUniqueIdList.Count; j++)
                                    {
                                        data.Add(new Tuple<string, DataItem, DateTime>(dataUniqueIdList[j], newData[j], lastEndTime));
                                    }
                                }
                            }
                        }
                    }


                    //获取数据完成
                    Application.Current.Dispatcher.Invoke(new Action<List<Tuple<string, DataItem, DateTime>>>((o) =>
                    {
                        // Invoke waits until this runs on the UI thread. The next pass of the loop
                        // therefore already sees the updated LastUpdateTime and NextQueryTime and
                        // does not read the same range twice. _dataLocker is taken again here
                        // because the timer's commands also change the series.
                        if (o.Count > 0)
                        {
                            lock (_dataLocker)
                            {
                                DateTime nextQueryTime = DateTime.Now + new TimeSpan(0, 0, 0, 2);
                                foreach (Tuple<string, DataItem, DateTime> tuple in o)
                                {
                                    string uniqueDataName = tuple.Item1;
                                    string dataName = tuple.Item2.DataName;

                                    // The series may have been removed by a command since the
                                    // read; its data is then dropped.
                                    MyLineSeries line = GetDataLineSeries(uniqueDataName);
                                    if (line == null)
                                        continue;

                                    // No points came back. If the range ended today or later, more
                                    // data may still arrive, so the series waits 2 s before
                                    // reading again. For an earlier day, it moves straight on to
                                    // midnight of the next day.
                                    if (tuple.Item2.TimeStamp.Count == 0)
                                    {
                                        if (tuple.Item3.Date >= DateTime.Now.Date)
                                        {
                                            line.NextQueryTime = nextQueryTime;
                                        }
                                        else
                                        {
                                            line.NextQueryTime = DateTime.Now;
                                            line.LastUpdateTime = tuple.Item3.Date + new TimeSpan(1, 0, 0, 0);
                                        }
                                    }
                                    else
                                    {
                                        // With points, reading continues at once. For a past day,
                                        // the next read starts at the following midnight. For
                                        // today, it starts 500 ms after the last point received,
                                        // so a last point at 14:00:01.200 gives 14:00:01.700.
                                        line.NextQueryTime = DateTime.Now;
                                        if (tuple.Item3.Date < DateTime.Now.Date)
                                            line.LastUpdateTime = tuple.Item3.Date + new TimeSpan(1, 0, 0, 0);
                                        else
                                            line.LastUpdateTime = tuple.Item2.TimeStamp[tuple.Item2.TimeStamp.Count - 1] + new TimeSpan(0, 0, 0, 0, 500);

                                        // The new points are kept on the data source under the
                                        // data name exactly as received, without time shift or
                                        // scaling.
                                        line.DataSource.Datas[dataName].RawData.AddRange(tuple.Item2.RawData);
                                        line.DataSource.Datas[dataName].TimeStamp.AddRange(tuple.Item2.TimeStamp);

                                        TimeSpan timeMove = line.DataSource.TimeMove;
                                        float factor = (float)line.Factor;
                                        float offset = (float)line.Offset;

                                        // The chart series is taken as DataSeries<DateTime,
                                        // float>. The branches below append the same points with
                                        // the source's TimeMove added to each time and each value
                                        // mapped to value * factor + offset. New lists are built
                                        // only for the parts that change.
                                        var dataseries = line.DataSeries as Abt.Controls.SciChart.Model.DataSeries.DataSeries<DateTime, float>;
                                        if (timeMove.Ticks != 0 && factor == 1 && offset == 0)
                                        {
                                            //只偏移，不变化
                                            List<DateTime> offsettedTimeStamp = new List<DateTime>();
                                            foreach (var timeStamp in tuple.Item2.TimeStamp)
                                            {
                                                offsettedTimeStamp.Add(timeStamp + timeMove);
                                            }
                                            dataseries.Append(offsettedTimeStamp, tuple.Item2.RawData);
                                        }
                                        else if (timeMove.Ticks == 0 && (factor != 1 || offset != 0))
                                        {
                                            //只变化不偏移
                                            List<float> newRawdata = new List<float>();
                                            foreach (var rawValue in tuple.Item2.RawData)
                                            {
                                                // For example, factor 2 and offset 1 turn a raw 3
                                                // into 7.
                                                newRawdata.Add(rawValue * factor + offset);
                                            }
                                            dataseries.Append(tuple.Item2.TimeStamp, newRawdata);
                                        }
                                        else if (timeMove.Ticks != 0 && (factor != 1 || offset != 0))
                                        {
                                            //变化又偏移
                                            List<DateTime> offsettedTimeStamp = new List<DateTime>();
                                            List<float> newRawdata = new List<float>();
                                            foreach (var timeStamp in tuple.Item2.TimeStamp)
                                            {
                                                offsettedTimeStamp.Add(timeStamp + timeMove);
                                            }
                                            foreach (var rawValue in tuple.Item2.RawData)
                                            {
                                                newRawdata.Add(rawValue * factor + offset);
                                            }
                                            dataseries.Append(offsettedTimeStamp, newRawdata);
                                        }
                                        else
                                        {
                                            // No shift, factor 1 and offset 0: the received lists
                                            // are appended as they are.
                                            dataseries.Append(tuple.Item2.TimeStamp, tuple.Item2.RawData);
                                        }

                                    }
                                }
                            }
                            // Raised only when some results came back; an empty pass changes
                            // nothing on the chart.
                            InvokePropertyChanged("RenderableSeries");
                        }
                    }), new object[] { data });
                    
                }
                catch (Exception exception)
                {
                    // An exception in a pass is logged, and the loop goes on to its next pass
                    // after the usual 100 ms wait.
                    CONTEXT.WriteLog(exception, "Charting绘图Task运行发生异常");
                }
            }
        }
    }
    #endregion
}
