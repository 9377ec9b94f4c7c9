using System;
using System.Windows.Input;
using ConsoleHoster.Common.Utilities;

namespace ConsoleHoster.Common.ViewModel
{
    /// <summary>
    /// Implements ICommand by delegating to caller-supplied delegates. A null predicate leaves the
    /// command always enabled. CanExecuteChanged is tied to CommandManager so WPF requeries
    /// enablement.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Shared instance whose action does nothing and which is always executable.
        /// </summary>
        public static RelayCommand EmptyCommand =
            new RelayCommand(p => { });

        private readonly Predicate<Object> canExecute;

        private readonly Action<Object> commandAction;

        public RelayCommand(Action<Object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<Object> argCommandAction, Predicate<Object> argCanExecute)
        {
            // Only the action is required; the predicate may be null.
            ValidationManager.RequireArgumentNotNull(argCommandAction, @"argCommandAction");

            commandAction = argCommandAction;
            canExecute = argCanExecute;
        }

        #region ICommand Members

        public bool CanExecute(Object argParameter)
        {
            return canExecute == null ? true : canExecute(argParameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Subscribers are handed to CommandManager.RequerySuggested instead of being stored
            // here.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(Object argParameter)
        {
            // Does not consult CanExecute itself; callers must check it first.
            commandAction(argParameter);
        }

        #endregion
    }
}
