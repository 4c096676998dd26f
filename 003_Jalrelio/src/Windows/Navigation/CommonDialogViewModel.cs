/*
 * Dialog view model base that takes messaging, message boxes and validation from ViewModelBase and
 * adds nothing else.
 */
namespace Jalrelio.Windows.Navigation
{
    using Jalrelio.ComponentModel;

    public abstract class CommonDialogViewModel
        : ViewModelBase, ICommonDialogViewModel
    {
        #region Constructors

        protected CommonDialogViewModel()
        {
        }
        #endregion
    }
}
