/*
 * Base for screen logic. The constructor gets a messenger and a message box service from the
 * default service locator and builds a property validator over this instance. IDataErrorInfo
 * passes whole-object and per-property error queries to that validator. Dispose unregisters the
 * instance from the messenger.
 */
namespace Jalrelio.ComponentModel
{
    using System;
    using System.ComponentModel;

    using Jalrelio.Data.ValidationRules;
    using Jalrelio.ServiceModel;
    using Jalrelio.ServiceLocation;
    using Jalrelio.Windows.Messaging;

    public abstract class ViewModelBase : ObservableObject, IViewModel, IDataErrorInfo, IDisposable
    {
        #region Constructors
        protected ViewModelBase()
        {
            Messenger = ServiceLocator.Default.GetService<IMessenger>();
            MessageBoxService = ServiceLocator.Default.GetService<IMessageBoxService>();
            PropertyValidator = new PropertyValidator<IViewModel>((IViewModel)this);
        }
        #endregion

        #region Properties

        public IMessenger Messenger { get; private set; }

        public IMessageBoxService MessageBoxService { get; private set; }

        public PropertyValidator<IViewModel> PropertyValidator { get; private set; }
        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            // Derived overrides should call this base, or the messenger keeps the registration.
            Messenger.Unregister(this);
        }
        #endregion

        #region IDataErrorInfo Members

        string IDataErrorInfo.Error
        {
            get { return PropertyValidator.Validate(); }
        }

        string IDataErrorInfo.this[string columnName]
        {
            // WPF asks this per bound property when ValidatesOnDataErrors is set, and a non-empty
            // result marks that binding invalid.
            get { return PropertyValidator.Validate(columnName); }
        }
        #endregion
    }
}
