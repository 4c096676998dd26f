/*
 * Adds a caption to the typed relay command, so a button can bind both its label and its action to
 * one object. Setting Text raises PropertyChanged only when the new string differs from the
 * current one.
 */
namespace Jalrelio.Windows.Input
{
    using System;
    using System.ComponentModel;

    public sealed class RelayUICommand<T> : RelayCommand<T>, INotifyPropertyChanged
    {
        #region Properties

        public string Text
        {
            get
            {
                return m_text;
            }

            set
            {
                if (m_text != value)
                {
                    m_text = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Fields

        private string m_text;

        #endregion

        #region Constructors

        public RelayUICommand(string text, Action<T> execute)
            : base(execute, null)
        {
            // The setter raises the event here too, but no handler can be attached during
            // construction.
            Text = text;
        }

        public RelayUICommand(string text, Action<T> execute, Predicate<T> canExecute)
            : base(execute, canExecute)
        {
            Text = text;
        }

        #endregion
        #region Methods
        #region Private Methods

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null.
        /// </summary>
        private void OnPropertyChanged()
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                // Always names Text, the only property this class reports.
                handler(this, new PropertyChangedEventArgs("Text"));
            }
        }
        #endregion
        #endregion
    }
}
