/*
 * Cancellable event data for OnNavigatingFrom; setting Cancel stops the pending WPF navigation,
 * and NavigationMode reports its kind.
 */
namespace Jalrelio.Windows.Navigation
{
    using System.ComponentModel;
    using System.Windows.Navigation;

    public sealed class NavigatingEventArgs : CancelEventArgs
    {
        internal NavigatingEventArgs(NavigationMode navigationMode)
            : base()
        {
            NavigationMode = navigationMode;
        }

        public NavigationMode NavigationMode { get; private set; }
    }
}
