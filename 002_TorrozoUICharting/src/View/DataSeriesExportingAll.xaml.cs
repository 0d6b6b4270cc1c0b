/*
 * Exports every plotted line series to one comma-separated text file on a background thread. The
 * constructor takes a snapshot of the series from the shared view model and starts Task_Export
 * when there is at least one; otherwise it only shows a message and leaves _thread null.
 * Task_Export reads all series in one call from the first series' data source and writes a Time
 * column followed by one column per series. It then reports the outcome and closes the window
 * through its dispatcher. btnAbort_Click aborts the worker, and the worker's abort handler removes
 * a half-written file.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DataAnalysisControl.Core;
using System.Windows.Threading;
using DataAnalysisControl.Properties;
using Torrozo.UI.Charting.ViewModel;
using Torrozo.UI.Charting.Model;
using System.IO;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSeriesExportingAll.xaml 的交互逻辑
    /// </summary>
    public partial class DataSeriesExportingAll : Window
    {
        private CommonViewModel _viewModel;
        private string _archieveFilePath;
        private Thread _thread;
        /// <summary>
        /// Snapshot taken in the constructor and read by Task_Export on the worker thread.
        /// </summary>
        private List<MyLineSeries> _lines;

        public DataSeriesExportingAll(String fileName)
        {
            InitializeComponent();

            _viewModel = CommonViewModel.Instance;

            _lines = _viewModel.GetAllDataLineSeries();
            if (_lines == null || _lines.Count == 0)
            {
                MessageBox.Show(String.Format(Resource.DataSeriesExportingAll_DataSeriesExportingAll_No_data));
            }
            else
            {
                this.txt_Info.Content = String.Format(Resource.DataSeriesExportingAll_DataSeriesExportingAll_exporting);
                // The progress shown is fixed at half, since the export reports no progress while
                // it runs.
                this.txt_Completed.Content = "50%";
                this.progressBar1.Value = 50;

                _archieveFilePath = fileName;

                //开启线程
                _thread = new Thread(Task_Export);
                _thread.Name = "data analysis export all thread";
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        void Task_Export()
        {
            // Set while the file is being written, so an abort then removes the partial file.
            bool writing = false;
            try
            {
                List<DataItem> source = null;
                List<string> dataNameList = new List<string>();
                foreach (MyLineSeries line in _lines)
                {
                    dataNameList.Add(line.SeriesName);
                }
                // Every name is requested from the first series' source over that source's full
                // time range, so all series are read as if they share one source.
                IDataSource ds = _lines[0].DataSource;
                bool res = ds.GetData(dataNameList, ds.BeginTime, ds.EndTime, out source);

                if (res == true)
                {
                    using (StreamWriter writer = new StreamWriter(_archieveFilePath))
                    {
                        writing = true;
                        writer.Write("Time");
                        foreach (DataItem item in source)
                        {
                            writer.Write(",");
                            writer.Write(item.DataName);
                        }
                        writer.WriteLine("");
                        // Rows follow the first item's point count and timestamps, and every other
                        // item is indexed with the same i, so each item needs at least that many
                        // points. For items A and B the file starts with the line Time,A,B, and
                        // each row holds one formatted time followed by A's and B's values. An
                        // empty result list fails at source[0] and ends in the general handler.
                        for (int i = 0; i < source[0].RawData.Count; ++i)
                        {
                            writer.Write(source[0].TimeStamp[i].ToString("yyyy/MM/dd HH:mm:ss"));
                            foreach (DataItem item in source)
                            {
                                writer.Write(",");
                                writer.Write(item.RawData[i].ToString());
                            }
                            writer.WriteLine("");
                        }
                    }
                    // Cleared before the message box, so an abort while the box is open leaves the
                    // finished file in place.
                    writing = false;
                    MessageBox.Show(String.Format(Resource.DataSeriesExportingAll_Task_Export_exportto, _archieveFilePath), Resource.DataSeriesExportingAll_Task_Export_data_export, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(String.Format(Resource.DataSeriesExportingAll_Task_Export_export_error), Resource.DataSeriesExportingAll_Task_Export_data_export, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (ThreadAbortException)
            {
                // An abort is no failure: nothing is reported, and a partly written file goes.
                if (writing)
                    File.Delete(_archieveFilePath);
            }
            catch (Exception e)
            {
                CONTEXT.WriteLog(e, String.Format("导出数据发生异常"));
                MessageBox.Show(String.Format(Resource.DataSeriesExportingDialog_Task_Export_export_error, e.Message), Resource.DataSeriesExportingAll_Task_Export_data_export, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Close is posted to the window's own thread because this code runs on the worker.
                // It is posted whatever the outcome, including an abort.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Close();
                }));
            }
        }

        private void btnAbort_Click(object sender, RoutedEventArgs e)
        {
            // _thread is null when the constructor found no series to export.
            if (_thread != null)
                _thread.Abort();

            Close();
        }
    }
}
