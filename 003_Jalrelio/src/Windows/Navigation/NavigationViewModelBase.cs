/*
 * Base for view models that take part in frame navigation. The navigation adapter fills in the
 * navigation service and extra data on a new navigation and calls the OnNavigatingFrom,
 * OnNavigatedFrom and OnNavigatedTo hooks. Navigate does not call the service directly: it assigns
 * NavigationMetadata, which the adapter's binding picks up and executes, then returns that
 * metadata's Result.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows.Navigation;
    using Jalrelio.ComponentModel;

    public abstract class NavigationViewModelBase : ViewModelBase, INavigationViewModel
    {
        #region Implementation

        /// <summary>
        /// Set by the adapter only when this view model is itself the navigated content; members
        /// that call VerifyAccess throw InvalidOperationException while it is null.
        /// </summary>
        internal NavigationService navigationService;

        #endregion

        #region Data

        private Object m_extraData;
        private NavigationMetadata m_navigationMetadata;

        #endregion

        #region Properties

        public Object ExtraData
        {
            get { return m_extraData; }
            internal set { Set(ref m_extraData, value, "ExtraData"); }
        }

        internal NavigationMetadata NavigationMetadata
        {
            get { return m_navigationMetadata; }
            private set { Set(ref m_navigationMetadata, value, "NavigationMetadata"); }
        }

        #endregion

        #region Methods

        public Boolean CanGoBack
        {
            get
            {
                VerifyAccess();
                return navigationService.CanGoBack;
            }
        }

        public Boolean CanGoForward
        {
            get
            {
                VerifyAccess();
                return navigationService.CanGoForward;
            }
        }

        public void GoBack()
        {
            VerifyAccess();
            if (navigationService.CanGoBack)
                navigationService.GoBack();
        }

        public void GoForward()
        {
            VerifyAccess();
            if (navigationService.CanGoForward)
                navigationService.GoForward();
        }

        public Boolean Navigate(Uri source, Object extraData = null)
        {
            // Result is read right after the assignment, so it is true only if the bound navigator
            // executed the metadata by then; with no navigator bound it stays false.
            return (NavigationMetadata = new NavigationMetadata(source, extraData)).Result;
        }

        public Boolean Navigate<TViewModel>(Object extraData)
            where TViewModel : INavigationViewModel
        {
            return (NavigationMetadata = new NavigationMetadata((Object)ActivatorExtended.CreateInstance<TViewModel>(), extraData)).Result;
        }

        public Boolean Navigate<TViewModel>(TViewModel viewModel = default(TViewModel), Object extraData = null)
            where TViewModel : INavigationViewModel
        {
            // A null viewModel is replaced by a new TViewModel from ActivatorExtended.
            return (NavigationMetadata = new NavigationMetadata((Object)viewModel ?? ActivatorExtended.CreateInstance<TViewModel>(), extraData)).Result;
        }

        public void Refresh()
        {
            VerifyAccess();
            navigationService.Refresh();
        }

        #endregion

        #region WVVM

        protected internal virtual void OnNavigatedTo()
        { }

        /// <summary>
        /// Set e.Cancel to keep the current page; OnNavigatedFrom then does not run.
        /// </summary>
        protected internal virtual void OnNavigatingFrom(NavigatingEventArgs e)
        { }

        protected internal virtual void OnNavigatedFrom()
        { }

        protected void CleanupNavigationStack()
        {
            // RemoveBackEntry returns null once the back stack is empty, ending the loop; the
            // forward stack is untouched.
            if (navigationService.CanGoBack)
                while (navigationService.RemoveBackEntry() != null) ;
        }

        #endregion

        #region misc

        /// <summary>
        /// Bypasses Set, clearing the field without going through the property.
        /// </summary>
        internal void InvalidateNavigationMetadata()
        {
            m_navigationMetadata = null;
        }

        private void VerifyAccess()
        {
            if (navigationService == null)
                throw new InvalidOperationException();
        }

        #endregion
    }
}
