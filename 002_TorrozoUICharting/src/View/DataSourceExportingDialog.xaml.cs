/*
 * Exports one data source, looked up by name in the shared view model, to a binary archive file on
 * a background thread. For a PostgreSQL source, Task_Export builds an ArchivedFile from the
 * source's metadata and recipe steps. It then pulls the data from the database in ten-minute
 * slices through GetDbData, appending each slice and advancing the progress display through the
 * dispatcher, and finally serializes the archive. A source loaded from an archive file has its
 * ArchivedFile serialized directly, and a source of any other type writes nothing and shows no
 * message. Every path ends with the window closed through its dispatcher, and btnAbort_Click
 * aborts the worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DataAnalysisControl.Core;
using System.Windows.Threading;
using DataAnalysisControl.Properties;
using Torrozo.UI.Charting.ViewModel;
using Torrozo.UI.Charting.Model;
using Torrozo.DataAnalysis.Core;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSourceExportingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DataSourceExportingDialog : Window
    {
        private CommonViewModel _viewModel;
        private string _sourceName;
        /// <summary>
        /// Set only when the name is found; Task_Export reads it on the worker thread.
        /// </summary>
        private IDataSource _source;
        private string _archieveFilePath;
        private Thread _thread;

        public DataSourceExportingDialog(String sourceName, String fileName)
        {
            InitializeComponent();
            _sourceName = sourceName;
            _viewModel = CommonViewModel.Instance;

            if (!_viewModel.DataSources.ContainsKey(_sourceName))
            {
                MessageBox.Show(String.Format(Resource.DataSourceExportingDialog_DataSourceExportingDialog_data_source_not_exist, _sourceName));
            }
            else
            {
                _source = _viewModel.DataSources[_sourceName];

                this.txt_Info.Content = String.Format(Resource.DataSeriesExportingDialog_DataSeriesExportingDialog_exporting,
                    _source.ChamberName, _source.BeginTime.ToString("yyyy/MM/dd HH:mm:ss"), _source.EndTime.ToString("yyyy/MM/dd HH:mm:ss"));
                // Starts at 1% because Task_Export advances the display by one step per ten-minute
                // slice.
                this.txt_Completed.Content = "1%";
                this.progressBar1.Value = 1f;

                _archieveFilePath = fileName;

                //开启线程
                _thread = new Thread(Task_Export);
                _thread.Name = "数据源导出线程";
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        void Task_Export()
        {
            try
            {
                if (_source is PostgreSqlDataSource)
                {
                    ArchivedFile archive = new ArchivedFile();
                    archive.AliasList = new Dictionary<string, List<string>>();

                    archive.BeginTime = _source.BeginTime;
                    archive.ChamId = _source.ChamberName;
                    archive.WaferDisplayIndex = _source.WaferDisplayIndex;
                    // The archive gets DataItems of its own, so the plotted source keeps its data,
                    // and none for the virtual devices, whose names GetDbData leaves out.
                    archive.Datas = _source.Datas.Where(d => !d.Key.Contains("PM.VirtualDevice")).ToDictionary(d => d.Key, d => new DataItem { DataName = d.Value.DataName, TimeStamp = new List<DateTime>(), RawData = new List<float>() });
                    archive.Description = _source.Description;
                    archive.EndTime = _source.EndTime;

                    List<KeyValuePair<DateTime, string>> steps = new List<KeyValuePair<DateTime, string>>();
                    foreach (RecipeSyncPoint step in _source.RecipeSteps)
                        steps.Add(new KeyValuePair<DateTime, string>(step.StepTime, step.StepName));
                    archive.RecipeSteps = steps;
                    //写数据的时候清空数据，加速数据写入过程
                    foreach (var data in archive.Datas)
                    {
                        data.Value.RawData.Clear();
                        data.Value.TimeStamp.Clear();
                    }

                    List<DateTime> timestamps = new List<DateTime>();

                    // The names requested from the database are the archive's keys, so the virtual
                    // devices are never queried.
                    List<string> dataNames = archive.Datas.Keys.ToList();

                    DateTime beginTime = archive.BeginTime;
                    // Number of ten-minute slices, rounded to the nearest whole number. A
                    // 25-minute source gives (int)(0.4167*6+0.5) = 3, matching the slices
                    // 08:00–08:10, 08:10–08:20 and 08:20–08:25. A zero-length source gives 0, and
                    // the progress lambdas then cap the resulting infinite ratio at 1.0.
                    float total = (int)((archive.EndTime - archive.BeginTime).TotalHours * 6 + 0.5f);
                    float counter = 0;
                    do
                    {
                        //提取数据
                        DateTime endTime = beginTime + new TimeSpan(0, 10, 0);
                        if (endTime > archive.EndTime)
                            endTime = archive.EndTime;

                        //如果在10分钟间隔，开始时间比结束时间要大，说明已经提取到头了
                        if(endTime >= beginTime)
                        { 
                            Dictionary<string, DataItem> doSource;
                            bool dores = _viewModel.GetDbData(archive.ChamId, beginTime, endTime, dataNames, out doSource);
                            if (!dores)
                            {
                                MessageBox.Show(String.Format(Resource.DataSourceExportingDialog_Task_Export_get_data_error,
                                    beginTime.ToString("yyyy/MM/dd HH:mm:ss"), endTime.ToString("yyyy/MM/dd HH:mm:ss"), archive.ChamId), "Export", MessageBoxButton.OK, MessageBoxImage.Error);
                                // Returning leaves the archive unwritten; the finally block still
                                // closes the window.
                                return;
                            }

                            // Only the first series returned in a slice contributes timestamps, so
                            // all series in one slice are taken to share them. A returned name
                            // that is not among the archive's keys makes the indexer throw, which
                            // ends in the general handler.
                            bool isTimeStampWriten = false;
                            foreach (string dataName in doSource.Keys)
                            {
                                archive.Datas[dataName].RawData.AddRange(doSource[dataName].RawData);
                                if (!isTimeStampWriten)
                                {
                                    isTimeStampWriten = true;
                                    timestamps.AddRange(doSource[dataName].TimeStamp);
                                }
                            }
                            doSource.Clear();
                        }

                        beginTime += new TimeSpan(0, 10, 0);

                        counter++;
                        // Progress is posted to the controls' dispatcher because this loop runs on
                        // the worker. The ratio is passed as an argument, so each post carries the
                        // value of its own pass.
                        this.txt_Completed.Dispatcher.BeginInvoke(new Action<double>((o) =>
                        {
                            if (o > 1.0)
                                o = 1.0;
                            this.txt_Completed.Content = String.Format("{0}%", (o * 100.0).ToString("F1"));
                        }), new object[]{ counter / total });

                        this.progressBar1.Dispatcher.BeginInvoke(new Action<double>((o) =>
                        {
                            if (o > 1.0)
                                o = 1.0;
                            this.progressBar1.Value = o * 100.0;
                        }), new object[] { counter / total });
                    } while (beginTime < archive.EndTime);

                    //最后再把所有的数据项的TimeStamp都指向同一个列表
                    if (archive.Datas.Count > 0)
                    {
                        foreach (var pair in archive.Datas)
                        {
                            // Every item gets the same timestamp list, which lines up with the
                            // RawData that each slice appended in the same order.
                            pair.Value.TimeStamp = timestamps;
                        }
                    }

                    //归档
                    ObjectSerializer.SerializeObjectToBinaryFile(_archieveFilePath, archive);
                    //主动释放
                    if (archive.Datas != null)
                        archive.Datas.Clear();
                    GC.Collect();

                    MessageBox.Show(Resource.DataSourceExportingDialog_Task_Export_succeed + _archieveFilePath, "Export", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (_source is ArchievedFileDataSource)
                {
                    // The source's existing ArchivedFile is serialized directly, with no database
                    // reads.
                    ArchievedFileDataSource source = _source as ArchievedFileDataSource;

                    ObjectSerializer.SerializeObjectToBinaryFile(_archieveFilePath, source.ArchivedFile);

                    MessageBox.Show(Resource.DataSourceExportingDialog_Task_Export_succeed + _archieveFilePath, "Export", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception e)
            {
                CONTEXT.WriteLog(e, String.Format("导出数据源{0}发生异常", _sourceName));
                MessageBox.Show(String.Format(Resource.DataSeriesExportingDialog_Task_Export_export_error, e.Message), "Export", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Close();
                }));
            }
        }

        private void btnAbort_Click(object sender, RoutedEventArgs e)
        {
            // _thread is null when the constructor did not find the source name.
            if(_thread != null)
                _thread.Abort();
            
            Close();
        }
    }
}
