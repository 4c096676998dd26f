/*
 * Plain settable options for a folder picker shown through FolderBrowserDialogView, which the
 * ViewAttribute names as its view.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using Jalrelio.ComponentModel;

    [View(typeof(FolderBrowserDialogView))]
    public sealed class FolderBrowserDialogViewModel : CommonDialogViewModel, IFolderBrowserDialogViewModel
    {
        /// <summary>
        /// Defaults: no description and no preselected path, browsing rooted at the desktop, and
        /// the new-folder button shown.
        /// </summary>
        public FolderBrowserDialogViewModel()
            : base()
        {
            Description = String.Empty;
            RootFolder = Environment.SpecialFolder.Desktop;
            SelectedPath = String.Empty;
            ShowNewFolderButton = true;
        }

        #region IFolderBrowserDialogViewModel Members

        public String Description { get; set; }

        public Environment.SpecialFolder RootFolder { get; set; }

        public String SelectedPath { get; set; }

        public Boolean ShowNewFolderButton { get; set; }

        #endregion
    }
}
