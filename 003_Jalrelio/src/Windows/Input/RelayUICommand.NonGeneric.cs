/*
 * Adds a caption to the parameterless relay command, so a button can bind its label and its action
 * to one object. Setting Text raises PropertyChanged only when the new string differs, compared by
 * value.
 */
namespace Jalrelio.Windows.Input
{
    using System;
    using System.ComponentModel;

    public sealed class RelayUICommand : RelayCommand, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Fields

        private string _text;
        #endregion

        #region Constructors

        public RelayUICommand(string text, Action execute)
            : base(execute, null)
        {
            // The setter raises the event here, but no handler can be attached yet.
            Text = text;
        }

        public RelayUICommand(string text, Action execute, Func<bool> canExecute)
            : base(execute, canExecute)
        {
            Text = text;
        }
        #endregion

        #region Methods
        #region Private Methods

        private void OnPropertyChanged()
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave it null.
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
