/*
 * Shows a Windows Forms save-file dialog built from a SaveFileDialogViewModel and copies the
 * chosen file name and filter index back. Each show builds a new dialog from the current options,
 * runs it, then in a finally block updates the view model and disposes the dialog. DataContext
 * must be assigned first.
 */
namespace Jalrelio.Windows.Navigation
{
    using System.Windows.Forms;
    using Jalrelio.Collections.Generic;

    public sealed class SaveFileDialogView : FileDialogView<SaveFileDialogViewModel>, ISaveFileDialogView<SaveFileDialogViewModel>
    {
        public override SaveFileDialogViewModel DataContext { get; set; }

        #region Methods

        public override DialogResult ShowDialog()
        {
            var openFileDialog = BuildOpenFileDialog();
            // The finally block makes the write-back and disposal happen whether the dialog
            // returns OK, Cancel or throws.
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

        private SaveFileDialog BuildOpenFileDialog()
        {
            // CreatePrompt and OverwritePrompt are the save-specific options; the rest match the
            // open-file dialog's settings.
            var openFileDialog = new SaveFileDialog()
            {
                CheckFileExists = DataContext.CheckFileExists,
                CreatePrompt = DataContext.CreatePrompt,
                OverwritePrompt = DataContext.OverwritePrompt,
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
            // A null CustomPlaces keeps the dialog's defaults; otherwise the list replaces them.
            if (DataContext.CustomPlaces != null)
            {
                openFileDialog.CustomPlaces.Clear();
                openFileDialog.CustomPlaces.AddRange(DataContext.CustomPlaces);
            }
            return openFileDialog;
        }

        /// <summary>
        /// Only FileName and FilterIndex are read back, then the dialog is disposed; FilterIndex
        /// keeps the user's last filter choice for the next show.
        /// </summary>
        private void UpdateDataContext(SaveFileDialog openFileDialog)
        {
            DataContext.FileName = openFileDialog.FileName;
            DataContext.FilterIndex = openFileDialog.FilterIndex;
            openFileDialog.Dispose();
        }

        #endregion
    }
}
