/*
 * Empty view model; its ViewAttribute points NavigationManager at MessageBoxView.
 */
namespace Jalrelio.Windows.Navigation
{
    using Jalrelio.ComponentModel;

    [View(typeof(MessageBoxView))]
    public sealed class MessageBoxViewModel : ViewModelBase, IMessageBoxViewModel
    {
    }
}
