/*
 * Base page for views whose DataContext is a NavigationViewModelBase, holding the extra data
 * passed with the navigation that created the page. Through IProvideCustomContentState it hands
 * that extra data to the WPF journal when navigating away, and the journal replays it on back or
 * forward so ExtraData is restored.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    public abstract class NavigationViewBase : Page, IProvideCustomContentState, INavigationView<NavigationViewModelBase>
    {
        private static readonly DependencyPropertyKey ExtraDataPropertyKey = DependencyProperty.RegisterReadOnly(
            "ExtraData", typeof(Object), typeof(NavigationViewBase), new PropertyMetadata());

        public static readonly DependencyProperty ExtraDataProperty = ExtraDataPropertyKey.DependencyProperty;

        /// <summary>
        /// Hides the inherited DataContext with a typed one; reading throws InvalidCastException if
        /// something other than a NavigationViewModelBase is stored.
        /// </summary>
        public new NavigationViewModelBase DataContext
        {
            get { return (NavigationViewModelBase)GetValue(FrameworkElement.DataContextProperty); }
            set { SetValue(FrameworkElement.DataContextProperty, value); }
        }

        public Object ExtraData
        {
            get { return GetValue(ExtraDataProperty); }
            // Written only by the navigation adapter on a new navigation and by the replayed
            // content state.
            internal set { SetValue(ExtraDataPropertyKey, value); }
        }

        #region IProvideCustomContentState Members

        CustomContentState IProvideCustomContentState.GetContentState()
        {
            return new NavigationPageContentState(this.ExtraData);
        }

        #endregion

        [Serializable]
        private sealed class NavigationPageContentState : CustomContentState
        {
            private readonly Object extraData;

            internal NavigationPageContentState(Object extraData)
                : base()
            {
                this.extraData = extraData;
            }

            public override void Replay(NavigationService navigationService, NavigationMode mode)
            {
                if (navigationService.Content is NavigationViewBase)
                    (navigationService.Content as NavigationViewBase).ExtraData = this.extraData;
            }
        }
    }
}
