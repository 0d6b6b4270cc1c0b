/*
 * Puts a data source into a chart view model's DataSources under its Title and tells the view that
 * both source lists changed. Any failure is written to the log and shown as a warning box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torrozo.UI.Charting.Model;
using Torrozo.UI.Charting.ViewModel;

using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// Adds a data source under its title; a title already in use is refused with a warning.
    /// </summary>
    public class AddDataSourceCommand : ICommand
    {
        public AddDataSourceCommand(IDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        private void AsyncShowWarningMessageBox(string message, string title)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning)));
        }

        public void Execute(object parameter)
        {
            string hint = string.Empty;
            try
            {
                // The parameter must be a CommonViewModel. If the cast or the Add throws, the two
                // notifications below are skipped and the lists are not refreshed.
                var viewModel = (CommonViewModel)parameter;
                viewModel.DataSources.Add(_dataSource.Title, _dataSource);
                viewModel.InvokePropertyChanged("DataSourceList");
                viewModel.InvokePropertyChanged("DataSourceNameList");
            }
            catch (Exception ex)
            {
                // The message names the source by its title.
                hint = string.Format("添加数据源{0}出错", _dataSource.Title);
                CONTEXT.WriteLog(ex, hint);

                // BeginInvoke queues the box on the UI dispatcher, so Execute returns without
                // waiting for the user to close it.
                AsyncShowWarningMessageBox(hint, "警告");
            }
        }

        /// <summary>
        /// Set once in the constructor, so each data source to add needs a new command instance.
        /// </summary>
        private IDataSource _dataSource;
    }
}
