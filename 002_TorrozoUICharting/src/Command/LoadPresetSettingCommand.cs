/*
 * Command that shows the preset dialog modally over the application's main window. It ignores its
 * parameter, and Execute returns only after the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torrozo.UI.Charting.View;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// Opens the preset dialog, which loads, saves and deletes series presets.
    /// </summary>
    public class LoadPresetSettingCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            LoadPresetDataDialog dialog = new LoadPresetDataDialog();
            // Making the main window the owner keeps the dialog in front of it.
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
        }

        #endregion
    }
}
