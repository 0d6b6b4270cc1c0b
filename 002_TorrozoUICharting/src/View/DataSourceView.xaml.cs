/*
 * Lists the data sources in a grid backed by its own DataSourceViewModel and forwards user actions
 * on them to CommonViewModel. Selecting a row makes it the current data source. Each row's export
 * and remove buttons carry the source name in their Tag. Export uses that name both as a file-name
 * suggestion and as the key that DataSourceExportingDialog looks up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torrozo.UI.Charting.ViewModel;
using Torrozo.UI.Charting.Model;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSourceView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSourceView : UserControl
    {
        DataSourceViewModel _viewModel;

        public DataSourceView()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(DataSourceView_Loaded);

            _viewModel = new DataSourceViewModel();
            this.DataContext = _viewModel;
        }
        
        void DataSourceView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void DataSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection keeps the previous current source rather than setting it to
            // null.
            if (dataGrid_DataSources.SelectedItem != null)
            {
                CommonViewModel.Instance.CurrentSelectedDataSource = dataGrid_DataSources.SelectedItem as IDataSource;
            }
        }

        private void DataSource_Export(object sender, RoutedEventArgs e)
        {
            string target = (string)((Button)sender).Tag;

            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            // Slashes, colons and spaces become underscores, so a name like Ch1 10:00/A is offered
            // as Ch1_10_00_A.
            dialog.FileName = target.Replace("/", "_").Replace(":", "_").Replace(" ", "_");
            dialog.DefaultExt = ".arch"; // Default file extension
            dialog.Filter = "Archive File (.arch)|*.arch"; // Filter files by extension

            // Show save file dialog box
            Nullable<bool> result = dialog.ShowDialog();

            // Process save file dialog box results
            if (result.HasValue && result.Value)
            {
                // Only a confirmed dialog starts the export. The exporting window is modeless and
                // owned by the main window, so the main window stays usable while the export runs.
                DataSourceExportingDialog exportDialog = new DataSourceExportingDialog(target, dialog.FileName);
                exportDialog.Owner = Application.Current.MainWindow;
                exportDialog.Show();
            }
        }

        private void DataSource_Remove(object sender, RoutedEventArgs e)
        {
            string target = (string)((Button)sender).Tag;

            CommonViewModel.Instance.RemoveDataSource(target);
        }
    }
}
