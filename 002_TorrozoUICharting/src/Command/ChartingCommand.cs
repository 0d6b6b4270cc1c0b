/*
 * Wraps a check delegate and an action delegate as a WPF command. Both receive the command
 * parameter unchanged.
 */
using System;
using System.Windows.Input;

namespace Torrozo.UI.Charting.Command
{
    /// <summary>
    /// A command that runs the given action; the check decides whether it can run.
    /// </summary>
    public class ChartingCommand : ICommand
    {
        private Func<object, bool> _canExecute;
        private Action<object> _execute;

        public ChartingCommand(Func<object, bool> canExecute, Action<object> execute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // Neither delegate is checked for null; a null check or action throws when WPF queries
            // or runs the command.
            return _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers subscribe to CommandManager.RequerySuggested, so WPF re-runs the check when
            // it suggests a requery, for example after input or focus changes.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
