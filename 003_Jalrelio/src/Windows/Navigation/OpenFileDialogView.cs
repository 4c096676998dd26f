/*
 * Shows a Windows Forms open-file dialog configured from an OpenFileDialogViewModel and writes the
 * user's choices back to it. Each call builds a fresh dialog from the view model's current
 * options, shows it, then in a finally block copies the selected names and filter index back and
 * disposes the dialog. DataContext must be set before showing, as NavigationManager does.
 */
namespace Jalrelio.Windows.Navigation
{
    using System.Windows.Forms;
    using Jalrelio.Collections.Generic;

    public sealed class OpenFileDialogView : FileDialogView<OpenFileDialogViewModel>, IOpenFileDialogView<OpenFileDialogViewModel>
    {
        public override OpenFileDialogViewModel DataContext { get; set; }

        #region Methods

        public override DialogResult ShowDialog()
        {
            var openFileDialog = BuildOpenFileDialog();
            // The finally block runs on OK, Cancel or an exception, so the view model is updated
            // and the dialog disposed in every case.
            try
            {
                return openFileDialog.ShowDialog();
            }
            finally
            {
                UpdateDataContext(openFileDialog);
            }
        }

        protected override DialogResult ShowDialog(IWin32Window owner)
        {
            var openFileDialog = BuildOpenFileDialog();
            try
            {
                return openFileDialog.ShowDialog(owner);
            }
            finally
            {
                UpdateDataContext(openFileDialog);
            }
        }

        private OpenFileDialog BuildOpenFileDialog()
        {
            var openFileDialog = new OpenFileDialog()
            {
                CheckFileExists = DataContext.CheckFileExists,
                Multiselect = DataContext.Multiselect,
                ReadOnlyChecked = DataContext.ReadOnlyChecked,
                ShowReadOnly = DataContext.ShowReadOnly,
                AddExtension = DataContext.AddExtension,
                AutoUpgradeEnabled = DataContext.AutoUpgradeEnabled,
                CheckPathExists = DataContext.CheckPathExists,
                DefaultExt = DataContext.DefaultExt,
                DereferenceLinks = DataContext.DereferenceLinks,
                FileName = DataContext.FileName,
                Filter = DataContext.Filter,
                FilterIndex = DataContext.FilterIndex,
                InitialDirectory = DataContext.InitialDirectory,
                RestoreDirectory = DataContext.RestoreDirectory,
                SupportMultiDottedExtensions = DataContext.SupportMultiDottedExtensions,
                Title = DataContext.Title,
                ValidateNames = DataContext.ValidateNames
            };
            // Custom places are replaced only when the view model supplies a list; a null list
            // leaves the dialog's own entries.
            if (DataContext.CustomPlaces != null)
            {
                openFileDialog.CustomPlaces.Clear();
                openFileDialog.CustomPlaces.AddRange(DataContext.CustomPlaces);
            }
            return openFileDialog;
        }

        /// <summary>
        /// FileNames and SafeFileNames carry every selection when Multiselect is on, while FileName
        /// is the first of them; the values are read before Dispose.
        /// </summary>
        private void UpdateDataContext(OpenFileDialog openFileDialog)
        {
            DataContext.SafeFileName = openFileDialog.SafeFileName;
            DataContext.SafeFileNames = openFileDialog.SafeFileNames;
            DataContext.FileName = openFileDialog.FileName;
            DataContext.FileNames = openFileDialog.FileNames;
            DataContext.FilterIndex = openFileDialog.FilterIndex;
            openFileDialog.Dispose();
        }

        #endregion
    }
}
