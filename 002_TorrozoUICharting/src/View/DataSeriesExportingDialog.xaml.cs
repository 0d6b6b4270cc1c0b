/*
 * Exports one line series, looked up by its unique id, to a two-column comma-separated text file
 * on a background thread. The constructor resolves the series through the shared view model, shows
 * its id and its source's time range, and starts Task_Export. When the id is unknown, it only
 * shows a message and leaves _thread null. Task_Export fetches the series over its source's whole
 * range, writes a Time,name header and one time,value row per point, reports the result and closes
 * the window through its dispatcher. btnAbort_Click aborts the worker, and the abort handler
 * deletes a partly written file.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DataAnalysisControl.Core;
using System.Windows.Threading;
using DataAnalysisControl.Properties;
using Torrozo.UI.Charting.ViewModel;
using Torrozo.UI.Charting.Model;
using System.IO;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSeriesExportingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DataSeriesExportingDialog : Window
    {
        private CommonViewModel _viewModel;
        private string _uniqueDataId;
        private string _archieveFilePath;
        private Thread _thread;
        private MyLineSeries _line;

        public DataSeriesExportingDialog(String uniqueDataId, String fileName)
        {
            InitializeComponent();
            _uniqueDataId = uniqueDataId;
            _viewModel = CommonViewModel.Instance;

            _line = _viewModel.GetDataLineSeries(uniqueDataId);
            if (_line == null)
            {
                MessageBox.Show(String.Format(Resource.DataSeriesExportingDialog_DataSeriesExportingDialog_zero_not_exist, uniqueDataId));
            }
            else
            {
                this.txt_Info.Content = String.Format(Resource.DataSeriesExportingDialog_DataSeriesExportingDialog_exporting,
                    uniqueDataId, _line.DataSource.BeginTime.ToString("yyyy/MM/dd HH:mm:ss"), _line.DataSource.EndTime.ToString("yyyy/MM/dd HH:mm:ss"));
                // Progress stays at a fixed half; Task_Export does not update it.
                this.txt_Completed.Content = "50%";
                this.progressBar1.Value = 50;

                _archieveFilePath = fileName;

                //开启线程
                _thread = new Thread(Task_Export);
                _thread.Name = "数据集导出线程";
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
                IDataSource ds = _line.DataSource;
                DataItem ret;
                // The whole span from the source's BeginTime to its EndTime is fetched in one
                // call.
                bool res = ds.GetData(_line.SeriesName, ds.BeginTime, ds.EndTime, out ret);

                if (res == true)
                {
                    using (StreamWriter writer = new StreamWriter(_archieveFilePath))
                    {
                        writing = true;
                        writer.Write("Time");
                        writer.Write(",");
                        writer.WriteLine(ret.DataName);
                        // RawData's count drives the loop, so TimeStamp needs at least as many
                        // entries. With three points, the file holds the header line and three
                        // rows.
                        for (int i = 0; i < ret.RawData.Count; ++i)
                        {
                            writer.Write(ret.TimeStamp[i].ToString("yyyy/MM/dd HH:mm:ss"));
                            writer.Write(",");
                            writer.WriteLine(ret.RawData[i].ToString());
                        }
                    }
                    // Reset before the message box, so an abort while the box is open keeps the
                    // completed file.
                    writing = false;
                    MessageBox.Show(String.Format(Resource.DataSeriesExportingDialog_Task_Export_export_ok, _uniqueDataId, _archieveFilePath), "DataExport", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(String.Format(Resource.DataSeriesExportingDialog_Task_Export_export_failed, _uniqueDataId), "DataExport", MessageBoxButton.OK, MessageBoxImage.Error);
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
                CONTEXT.WriteLog(e, String.Format("导出数据{0}发生异常", _uniqueDataId));
                MessageBox.Show(String.Format(Resource.DataSeriesExportingDialog_Task_Export_export_error, e.Message), "DataExport", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Close is marshalled to the window's thread, since this code runs on the worker.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Close();
                }));
            }
        }

        private void btnAbort_Click(object sender, RoutedEventArgs e)
        {
            // _thread is null when the constructor found no series for the id.
            if (_thread != null)
                _thread.Abort();

            Close();
        }
    }
}
