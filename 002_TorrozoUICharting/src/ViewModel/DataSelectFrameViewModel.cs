/*
 * Backs the data source selector. Choosing a title in the list looks up the matching source in the
 * shared CommonViewModel and makes it the current selection.
 */
using System.Windows.Input;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.Model;
using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.ViewModel
{
    /// <summary>
    /// DataSelect界面的VM
    /// </summary>
    public class DataSelectFrameViewModel : ChartingBaseViewModel
    {
        #region constructor

        public DataSelectFrameViewModel()
        {
            CommonViewModel = Torrozo.UI.Charting.ViewModel.CommonViewModel.Instance;
            DataSourceComboxItemSelectChangeCommand = new ChartingCommand(o => true, o =>
            {
                // The command parameter must be the selected title as a string. Every source with
                // that Title is assigned in turn, so with duplicate titles the last one in
                // dictionary order stays selected. With no match, nothing changes.
                string currentDataSourceName = (string)o;
                foreach (var dataSource in CommonViewModel.DataSources)
                {
                    if (dataSource.Value.Title == currentDataSourceName)
                    {
                        CommonViewModel.CurrentSelectedDataSource = dataSource.Value;
                    }
                }
             });
        }

        #endregion

        #region public properties

        /// <summary>
        /// 数据的主ViewModel
        /// </summary>
        public CommonViewModel CommonViewModel { get; private set; }

        /// <summary>
        /// 在DataSource列表中选择不同项
        /// </summary>
        public ICommand DataSourceComboxItemSelectChangeCommand { get; private set; }

        #endregion
    }

}
