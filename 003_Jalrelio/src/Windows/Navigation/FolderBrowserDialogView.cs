/*
 * Shows a Windows Forms folder browser configured from the view model. Each ShowDialog call builds
 * a fresh dialog from DataContext's description, root folder, selected path and new-folder
 * setting, then shows it. A finally block copies the selected path back and disposes the dialog.
 * DataContext must be set before either overload is called.
 */
namespace Jalrelio.Windows.Navigation
{
    using System.Windows.Forms;

    public sealed class FolderBrowserDialogView
        : CommonDialogView<FolderBrowserDialogViewModel>, IFolderBrowserDialogView<FolderBrowserDialogViewModel>
    {
        public override FolderBrowserDialogViewModel DataContext { get; set; }

        public FolderBrowserDialogView()
        {
        }

        public override DialogResult ShowDialog()
        {
            var dialog = BuildFolderBrowserDialog();

            try
            {
                return dialog.ShowDialog();
            }
            finally
            {
                // Runs even when the user cancels or showing throws, so SelectedPath is written
                // back in every case with whatever path the dialog reports.
                UpdateDataContext(dialog);
            }
        }


        protected override DialogResult ShowDialog(IWin32Window owner)
        {
            var dialog = BuildFolderBrowserDialog();

            try
            {
                return dialog.ShowDialog(owner);
            }
            finally
            {
                UpdateDataContext(dialog);
            }
        }

        private FolderBrowserDialog BuildFolderBrowserDialog()
        {
            // A new dialog per call means settings changed on DataContext between calls always
            // take effect.
            return new FolderBrowserDialog
                   {
                       Description = DataContext.Description,
                       RootFolder = DataContext.RootFolder,
                       SelectedPath = DataContext.SelectedPath,
                       ShowNewFolderButton = DataContext.ShowNewFolderButton
                   };
        }

        private void UpdateDataContext(FolderBrowserDialog folderBrowserDialog)
        {
            DataContext.SelectedPath = folderBrowserDialog.SelectedPath;
            // The dialog is disposed only after its path is read and must not be used afterwards.
            folderBrowserDialog.Dispose();
        }
    }
}
