/*
 * Backs the data source panel with five commands that can always execute. Two open modal dialogs
 * owned by the main window (database connection settings and data source selection), one loads an
 * .arch archive, one shifts a source's time, and one clears every source after confirmation. Each
 * change goes through the shared CommonViewModel.Instance.
 */
using System;
using System.Windows.Input;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.Model;
using Microsoft.Win32;
using System.Windows;
using Torrozo.UI.Charting.View;
namespace Torrozo.UI.Charting.ViewModel
{
    public class DataSourceViewModel : ChartingBaseViewModel
    {
        public DataSourceViewModel()
        {
            CommonViewModel = CommonViewModel.Instance;
            ConfigDbConnectionCommand = new ChartingCommand((o) => { return true; },
                (o) =>
                {
                    DbConnConfig win = new DbConnConfig();
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                });
            SelectDataSourceCommand = new ChartingCommand((o) => { return true; },
               (o) =>
               {
                   DataSourceSelection win = new DataSourceSelection();
                   win.Owner = Application.Current.MainWindow;
                   win.ShowDialog();
               });
            // Only a confirmed file dialog adds a source; an exception thrown while opening the
            // archive is shown as a warning with the file name instead of propagating.
            SelectFileSourceCommand = new ChartingCommand((o) => true,
               (o) =>
               {
                   OpenFileDialog dialog = new OpenFileDialog();
                   dialog.DefaultExt = ".arch";
                   dialog.Filter = "Archive File (.arch)|*.arch";
                   var result = dialog.ShowDialog();
                   if (result.HasValue && result.Value)
                   {
                       string filename = dialog.FileName;
                       try
                       {
                           CommonViewModel.AddDataSource(new ArchievedFileDataSource(filename));
                       }
                       catch (Exception ex)
                       {
                           MessageBox.Show(string.Format("添加数据源{0}出错\n\n{1}", filename, ex.Message), "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                       }
                   }
               });

            // The parameter must be a Tuple<string, DateTime, string>: any other object makes the
            // cast throw, and null fails on Item1. Its three items are passed on in order.
            SyncSourceTimeCommand = new ChartingCommand((o) => { return true; },
               (o) =>
               {
                   var param = (Tuple<string, DateTime, string>)o;
                   CommonViewModel.SyncSourceTime(param.Item1, param.Item2, param.Item3);
               });

            // Nothing is removed unless the user answers Yes; the empty string goes to
            // RemoveDataSource as the name.
            RemoveAllDataSourceCommand = new ChartingCommand((o) => { return true; },
               (o) =>
               {
                   if (MessageBox.Show("确认删除所有的数据源？", "数据操作", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                   {
                       this.CommonViewModel.RemoveDataSource(string.Empty);
                   }
               });
        }

        public ICommand ConfigDbConnectionCommand { get; private set; }
        public ICommand SelectDataSourceCommand { get; private set; }
        public ICommand SelectFileSourceCommand { get; private set; }
        public ICommand SyncSourceTimeCommand { get; private set; }
        public ICommand RemoveAllDataSourceCommand { get; private set; }
        public CommonViewModel CommonViewModel { get; private set; }
    }

}
