/*
 * Backs the buttons of the series view. Each command forwards to the shared CommonViewModel, which
 * only queues the work for its timer, so a click takes effect on a later tick.
 */
using System.Windows;
using System.Windows.Input;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.Model;
using DataAnalysisControl.Core;
using DataAnalysisControl.Properties;

namespace Torrozo.UI.Charting.ViewModel
{
    /// <summary>
    /// 展示制图结果的界面的Datacon的VM
    /// </summary>
    public class DataSeriesViewModel : ChartingBaseViewModel
    {
        #region 属性

        public ICommand ShowAllSeriesCommand { get; set; }
        public ICommand HidAllSeriesCommand { get; set; }
        public ICommand DeleteAllSeriesCommand { get; set; }
        public ICommand LoadPresetSettingCommand { get; set; }
        public ICommand ExportAllSeriesCommand { get; set; }

        public CommonViewModel CommonViewModel { get; set; }

        #endregion

        #region 构造函数

        public DataSeriesViewModel()
        {

            CommonViewModel = Torrozo.UI.Charting.ViewModel.CommonViewModel.Instance;
            // Every command here can always execute. None checks whether any series or data source
            // exists before queuing.
            ShowAllSeriesCommand = new ChartingCommand(o => true, (o) =>
            {
                CommonViewModel.ShowAllSeries();
            });
            HidAllSeriesCommand = new ChartingCommand(o => true, (o) =>
            {
                CommonViewModel.HidAllSeries();
            });

            DeleteAllSeriesCommand = new ChartingCommand(o => true, (o) =>
            {
                // Deletion asks first. Only a Yes in the message box queues RemoveDataSeries with
                // string.Empty as the id; any other answer leaves the series untouched.
                if (MessageBox.Show(Resource.DataSeriesViewModel_DataSeriesViewModel_deleteAllSeries, Resource.DataSeriesViewModel_DataSeriesViewModel_DeleteDta, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    CommonViewModel.RemoveDataSeries(string.Empty);
                }
            });

            LoadPresetSettingCommand = new ChartingCommand(o => true, (o) =>
            {
                CommonViewModel.LoadPresetSetting();
            });

            ExportAllSeriesCommand = new ChartingCommand(o => true, (o) =>
            {
                // Export is queued like the other commands. The output is produced only when
                // ExportAllSeriesCommand runs on the timer.
                CommonViewModel.ExportAllSeries();
            });
        }

        #endregion
    }
}
