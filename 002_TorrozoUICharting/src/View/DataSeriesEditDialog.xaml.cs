/*
 * Lists the charted data series in a grid and acts on them from controls in each row. The view
 * model is created on Loaded. The handlers remove a series through CommonViewModel, export it to a
 * CSV file chosen in a save dialog, recolor its line with a color picked through the view model,
 * or show and hide it from a check box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torrozo.UI.Charting.ViewModel;

using Microsoft.Win32;
using System.Windows.Media.Animation;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

#pragma warning disable 1591

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// Interaction logic for DataSeriesEditDialog.xaml
    /// </summary>
    public partial class DataSeriesEdit : UserControl
    {
        /// <summary>
        /// Null until Loaded; the handlers expect the control to have loaded before any of them
        /// runs.
        /// </summary>
        DataSeriesEditViewModel _viewModel;

        public DataSeriesEdit()
        {
            InitializeComponent();
            dataGrid_DataList.CanUserAddRows = false;
            dataGrid_DataList.CanUserAddRows = false;
            Loaded += DataSeriesEdit_Loaded;
        }

        void DataSeriesEdit_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel = new DataSeriesEditViewModel();
            this.DataContext = _viewModel;
        }

        
        private void OnRemoveChartingItem(object sender, RoutedEventArgs e)
        {
            // Each button's Tag holds the series' UniqueId. The handlers cast it directly to string.
            string dsn = (string)((Button)sender).Tag;
            _viewModel.CommonViewModel.RemoveDataSeries(dsn);
        }

        private void OnExportingData2File(object sender, RoutedEventArgs e)
        {
            string dsn = (string)((Button)sender).Tag;

            SaveFileDialog saveFile = new SaveFileDialog();
            // Builds a default file name from the id: '/', ':' and spaces each become '_', so
            // "a/b: c" becomes "a_b__c".
            saveFile.FileName = dsn.Replace("/", "_").Replace(":", "_").Replace(" ", "_");
            saveFile.DefaultExt = ".csv";
            saveFile.Filter = "Excel (.csv)|*.csv";


            // Show save file dialog box
            bool? result = saveFile.ShowDialog();
            // Process save file dialog box results
            if (result.HasValue && result.Value)
            {
                DataSeriesExportingDialog dialog = new DataSeriesExportingDialog(dsn, saveFile.FileName);
                dialog.Owner = Application.Current.MainWindow;
                // Show returns at once instead of blocking like ShowDialog.
                dialog.Show();
            }
        }

        private void OnChangeLineColor(object sender, RoutedEventArgs e)
        {
            Button bt = (Button)sender;
            if (bt != null)
            {
                string dsn = (string)bt.Tag;
                // A null result leaves the color unchanged; a null line is skipped as well.
                var selectedColor = _viewModel.ChangeLineColorCommand();
                if (selectedColor != null)
                {
                    MyLineSeries line = CommonViewModel.Instance.GetDataLineSeries(dsn);
                    if (line != null)
                        line.SeriesColor = (Color)selectedColor;
                }
            }
        }

        private void OnChangeDrawingItemVisibility(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            if (cb != null)
            {
                // An indeterminate check box changes nothing; otherwise the series' visibility
                // follows the checked state.
                if (cb.IsChecked != null)
                {
                    string dsn = (string)cb.Tag;
                    MyLineSeries dataSeries = CommonViewModel.Instance.GetDataLineSeries(dsn);
                    if (dataSeries != null)
                        dataSeries.IsVisible = (bool)cb.IsChecked;
                }
            }
        }
    }
}
