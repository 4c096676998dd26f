/*
 * Adapts a parameterless action and an optional Func<bool> to ICommand; the command parameter is
 * ignored in both calls. CanExecute returns true when no predicate exists. CanExecuteChanged
 * passes subscriptions on to CommandManager.RequerySuggested only when a predicate exists. The
 * command's state is therefore read again whenever WPF suggests a requery, not when the calling
 * code raises anything.
 */
namespace Jalrelio.Windows.Input
{
    using System;
    using System.Windows.Input;

    using Jalrelio.Diagnostics.Contracts;

    using Contract = Jalrelio.Diagnostics.Contracts.Contract;

    /// <summary>
    /// An <see cref="ICommand"/> whose delegates do not take any parameters.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// Required action, run on every Execute.
        /// </summary>
        private readonly Action execute;
        /// <summary>
        /// Optional predicate; null means the command can always run.
        /// </summary>
        private readonly Func<bool> canExecute;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // CommandManager keeps RequerySuggested handlers weakly, so a subscriber must hold
                // its own reference to the delegate for it to stay attached.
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
        /// <summary>
        /// Constructs a new instance of <see cref="RelayCommand"/>. 
        /// </summary>
        /// <param name="execute">The method to be executed by the command.</param>
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }


        /// <summary>
        /// Constructs a new instance of <see cref="RelayCommand"/>.
        /// </summary>
        /// <param name="execute">The method to be executed by the command.</param>
        /// <param name="canExecute">A function specifying whether the command can be executed.</param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // Only the action is checked; a null canExecute is allowed and means always
            // executable.
            Contract.Requires(() => execute).NotNull();

            this.execute = execute;
            this.canExecute = canExecute;
        }
        #endregion

        #region ICommand Members

        /// <summary>
        /// Determines whether this <see cref="RelayCommand"/> can execute in its current state.
        /// </summary>
        /// <param name="parameter">
        /// This parameter will always be ignored.
        /// </param>
        /// <returns>
        /// true if this command can be executed; otherwise, false.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // WPF calls this on every suggested requery, so the predicate runs often and should be
            // cheap.
            return (canExecute == null) || canExecute();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">
        /// This parameter will always be ignored.
        /// </param>
        [System.Diagnostics.DebuggerStepThrough]
        public void Execute(object parameter)
        {
            // Exceptions from the action propagate to whoever invoked the command.
            execute();
        }
        #endregion
    }
}
