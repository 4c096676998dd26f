/*
 * Attached properties that let a Frame or NavigationWindow be driven by view models. Enabling
 * hooks the navigator's NavigationService events and registers it for NavigationMessage.
 * Navigating lets the current view model cancel and records the mode; Navigated passes the service
 * and extra data to new content and rebinds NavigationDataContext, whose change calls
 * OnNavigatedTo. A second binding follows that view model's NavigationMetadata, so assigning it
 * starts the next navigation.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Navigation;
    using Jalrelio.Diagnostics;
    using Jalrelio.Messaging.Messaging;
    using Jalrelio.ServiceLocation;
    using Jalrelio.Windows.Messaging;

    public static class NavigationAdapter
    {
        private const String EM_PropertyNotSupported = "NavigationAdapter 的所有附加的属性均只能应用到从“Frame”或“NavigationWindow”派生的类型。";
        public static readonly DependencyProperty IsEnabledProperty;
        /// <summary>
        /// Resolved once from the default service locator when the class is first used; every
        /// navigator registers with this one instance.
        /// </summary>
        public static readonly IMessenger messenger;
        private static readonly PropertyPath PP_NavigationMetadata;
        /// <summary>
        /// Read-only outside the class: only SetNavigationMode, called from the Navigating handler,
        /// writes it; it defaults to New.
        /// </summary>
        private static readonly DependencyPropertyKey NavigationModePropertyKey;
        public static readonly DependencyProperty NavigationModeProperty;
        internal static readonly DependencyProperty NavigationDataContextProperty;
        private static readonly DependencyProperty NavigationMetadataProperty;

        static NavigationAdapter()
        {
            NavigationAdapter.IsEnabledProperty = DependencyProperty.RegisterAttached(
                "IsEnabled", typeof(Boolean), typeof(NavigationAdapter), new PropertyMetadata(false, OnIsEnabledChanged));
            NavigationModePropertyKey = DependencyProperty.RegisterAttachedReadOnly("NavigationMode",
                typeof(NavigationMode), typeof(NavigationAdapter), new PropertyMetadata(NavigationMode.New));
            NavigationAdapter.NavigationModeProperty = NavigationModePropertyKey.DependencyProperty;
            NavigationAdapter.NavigationDataContextProperty = DependencyProperty.RegisterAttached(
                "NavigationDataContext", typeof(NavigationViewModelBase), typeof(NavigationAdapter), new PropertyMetadata(null, OnNavigationDataContextChanged));
            NavigationAdapter.NavigationMetadataProperty = DependencyProperty.RegisterAttached(
                "NavigationMetadata", typeof(NavigationMetadata), typeof(NavigationAdapter), new PropertyMetadata(null, OnNavigationMetadataChanged));
            // Path (0).(1) reads the navigator's NavigationDataContext, then that view model's
            // NavigationMetadata property; NonPublic is needed because that property is internal.
            PP_NavigationMetadata = new PropertyPath("(0).(1)", NavigationAdapter.NavigationDataContextProperty, typeof(NavigationViewModelBase).GetProperty("NavigationMetadata", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static));
            messenger = ServiceLocator.Default.GetService<IMessenger>();
        }

        public static Boolean GetIsEnabled(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(NavigationAdapter.IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, Boolean value)
        {
            obj.SetValue(NavigationAdapter.IsEnabledProperty, value);
        }

        public static NavigationMode GetNavigationMode(DependencyObject obj)
        {
            return (NavigationMode)obj.GetValue(NavigationAdapter.NavigationModeProperty);
        }

        private static void SetNavigationMode(DependencyObject obj, NavigationMode value)
        {
            obj.SetValue(NavigationAdapter.NavigationModePropertyKey, value);
        }

        private static NavigationViewModelBase GetNavigationDataContext(DependencyObject obj)
        {
            return (NavigationViewModelBase)obj.GetValue(NavigationAdapter.NavigationDataContextProperty);
        }

        /// <summary>
        /// Only a Frame or NavigationWindow is accepted: GetNavigationService throws
        /// NotSupportedException for anything else, even when the value is set to false.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var navigator = d as FrameworkElement;
            var navigationService = GetNavigationService(d);
            if ((Boolean)e.NewValue)
            {
                // Registered with the navigator as recipient; OnNavigation resolves the navigation
                // service from the message's own Target.
                messenger.Register<NavigationMessage>(d, OnNavigation);
                navigationService.Navigating += NavigationService_Navigating;
                navigationService.Navigated += NavigationService_Navigated;
                navigator.Unloaded += Navigator_Unloaded;
                navigator.Loaded += Navigator_Loaded;
            }
            else
            {
                navigator.Loaded -= Navigator_Loaded;
                messenger.Unregister<NavigationMessage>(d, OnNavigation);
                // Dropping the metadata binding stops the current view model from navigating this
                // navigator; the NavigationDataContext binding is left in place.
                BindingOperations.ClearBinding(d, NavigationAdapter.NavigationMetadataProperty);
                RemoveEventHandler(navigator, navigationService);
            }
        }

        /// <summary>
        /// Runs when the content view model changes: the outgoing one has its metadata cleared and
        /// the incoming one gets OnNavigatedTo, after the OnNavigatingFrom and OnNavigatedFrom
        /// calls already made in Navigating.
        /// </summary>
        private static void OnNavigationDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is NavigationViewModelBase)
                (e.OldValue as NavigationViewModelBase).InvalidateNavigationMetadata();
            if (e.NewValue is NavigationViewModelBase)
                (e.NewValue as NavigationViewModelBase).OnNavigatedTo();
        }

        private static void OnNavigationMetadataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value is ignored; any other value navigates immediately, and Execute stores
            // the outcome in its Result.
            if (e.NewValue is NavigationMetadata)
            {
                var metadata = (NavigationMetadata)e.NewValue;
                metadata.Execute(GetNavigationService(d));
            }
        }

        /// <summary>
        /// Navigation requested by message rather than by binding; throws if Target is not a Frame
        /// or NavigationWindow.
        /// </summary>
        private static void OnNavigation(NavigationMessage m)
        {
            m.Metadata.Execute(GetNavigationService(m.Target));
        }

        /// <summary>
        /// OnNavigatingFrom may set Cancel, which cancels the WPF navigation; otherwise
        /// OnNavigatedFrom runs and the mode is stored for the Navigated handler. When no view
        /// model is bound, the mode is stored directly.
        /// </summary>
        private static void NavigationService_Navigating(Object sender, NavigatingCancelEventArgs e)
        {
            var navigator = sender as DependencyObject;
            var navigationMode = e.NavigationMode;
            var navigationDataContext = GetNavigationDataContext(navigator);
            if (navigationDataContext != null)
            {
                var navigatingEventArgs = new NavigatingEventArgs(navigationMode);
                navigationDataContext.OnNavigatingFrom(navigatingEventArgs);
                if (!navigatingEventArgs.Cancel)
                {
                    navigationDataContext.OnNavigatedFrom();
                    SetNavigationMode(navigator, navigationMode);
                }
                else
                    e.Cancel = true;
            }
            else
                SetNavigationMode(navigator, navigationMode);
        }

        private static void NavigationService_Navigated(Object sender, NavigationEventArgs e)
        {
            var content = e.Content;
            var navigator = sender as DependencyObject;
            var navigationMode = GetNavigationMode(navigator);
            // Content is either a view model navigated to directly, or a NavigationViewBase page
            // whose DataContext carries the view model.
            if (content is NavigationViewModelBase)
            {
                // Only a new navigation hands over the navigation service and extra data; back and
                // forward keep what the view model already holds.
                if (navigationMode == NavigationMode.New)
                {
                    var viewModel = content as NavigationViewModelBase;
                    viewModel.navigationService = GetNavigationService(sender);
                    viewModel.ExtraData = e.ExtraData;
                }
                // A refresh keeps the existing binding, so OnNavigatedTo is not called again for
                // the same content.
                if (navigationMode != NavigationMode.Refresh)
                    SetBinding(navigator, content);
            }
            else if (content is NavigationViewBase)
            {
                // On back or forward, a page's ExtraData is restored by its custom content state
                // instead.
                if (navigationMode == NavigationMode.New)
                    (content as NavigationViewBase).ExtraData = e.ExtraData;
                if (navigationMode != NavigationMode.Refresh)
                    SetBinding(navigator, content, new PropertyPath(FrameworkElement.DataContextProperty));
            }
        }

        private static void Navigator_Unloaded(Object sender, RoutedEventArgs e)
        {
            RemoveEventHandler(sender as FrameworkElement, GetNavigationService(sender));
        }

        private static void Navigator_Loaded(Object sender, RoutedEventArgs e)
        {
            var navigator = sender as FrameworkElement;
            var navigationService = GetNavigationService(sender);
            RemoveEventHandler(navigator, navigationService);
            navigationService.Navigating += NavigationService_Navigating;
            navigationService.Navigated += NavigationService_Navigated;
            navigator.Unloaded += Navigator_Unloaded;
        }

        [DebuggerStepThrough]
        private static NavigationService GetNavigationService(Object obj)
        {
            if (obj is Frame)
                return (obj as Frame).NavigationService;
            else if (obj is NavigationWindow)
                return (obj as NavigationWindow).NavigationService;
            else
                throw new NotSupportedException(EM_PropertyNotSupported);
        }

        /// <summary>
        /// Points NavigationDataContext at the new content, a null path meaning the source object
        /// itself, and adds the metadata binding only once, since its relative path follows
        /// whatever NavigationDataContext becomes.
        /// </summary>
        [DebuggerStepThrough]
        private static void SetBinding(DependencyObject navigator, Object source, PropertyPath path = null)
        {
            BindingOperations.SetBinding(navigator, NavigationDataContextProperty,
                new Binding() { Path = path, Source = source });
            if (!BindingOperations.IsDataBound(navigator, NavigationMetadataProperty))
            {
                BindingOperations.SetBinding(navigator, NavigationMetadataProperty,
                    new Binding() { Path = PP_NavigationMetadata, RelativeSource = RelativeSource.Self });
            }
        }

        [DebuggerStepThrough]
        private static void RemoveEventHandler(FrameworkElement navigator, NavigationService navigationService)
        {
            navigator.Unloaded -= Navigator_Unloaded;
            navigationService.Navigating -= NavigationService_Navigating;
            navigationService.Navigated -= NavigationService_Navigated;
        }
    }
}
