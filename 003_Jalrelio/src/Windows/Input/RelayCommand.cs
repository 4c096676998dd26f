/*
 * Adapts a delegate pair to ICommand with a typed parameter. Execute casts the command parameter
 * to T and calls the action. CanExecute calls the predicate, or returns true when none was given.
 * Change notification is tied to CommandManager.RequerySuggested, so bound controls re-query on
 * WPF's own schedule.
 */
namespace Jalrelio.Windows.Input
{
    using System;
    using System.Windows.Input;

    using Jalrelio.Diagnostics.Contracts;

    using Contract = Jalrelio.Diagnostics.Contracts.Contract;

    public class RelayCommand<T> : ICommand
    {
        #region Fields

        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        #endregion

        #region Events

        public event EventHandler CanExecuteChanged
        {
            // Without a predicate the answer never changes, so handlers are not subscribed at all.
            add
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        #endregion
        #region Constructors

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            Contract.Requires(() => execute).NotNull();

            this.execute = execute;
            this.canExecute = canExecute;
        }

        #endregion
        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A null parameter reaches the predicate as default(T), for example 0 when T is int.
            return canExecute == null || canExecute(parameter != null ? (T)parameter : default(T));
        }

        [System.Diagnostics.DebuggerStepThrough]
        public void Execute(object parameter)
        {
            execute(parameter != null ? (T)parameter : default(T));
        }

        #endregion
    }
}
