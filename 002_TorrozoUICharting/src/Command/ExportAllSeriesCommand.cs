/*
 * Asks the user for a .csv path. Once it is confirmed, opens a DataSeriesExportingAll window for
 * that path, owned by the main window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Torrozo.UI.Charting.View;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// Asks for a .csv file and exports every plotted series into it.
    /// </summary>
    public class ExportAllSeriesCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            // This only fills in the suggested file name; the user can change it.
            saveFile.FileName = "数据导出";
            saveFile.DefaultExt = ".csv";
            saveFile.Filter = "Excel (.csv)|*.csv";

            bool? result = saveFile.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true, meaning the user
            // confirmed, goes on. Cancel or a closed dialog does nothing.
            if (result.HasValue && result.Value)
            {
                DataSeriesExportingAll dialog = new DataSeriesExportingAll(saveFile.FileName);
                dialog.Owner = Application.Current.MainWindow;
                // Show is not modal, so Execute returns while the export window stays open.
                dialog.Show();
            }
        }

        #endregion
    }
}
