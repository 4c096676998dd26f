/*
 * Holds file dialog settings and results as plain properties for a file dialog view to copy to and
 * from a Windows Forms file dialog. None of them raises change notification. Filter and FileNames
 * start as null, and the other text settings start as empty strings.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 文件对话框ViewModel的基类.
    /// </summary>
    public abstract class FileDialogViewModel
        : CommonDialogViewModel, IFileDialogViewModel
    {
        #region Properties

        public bool CheckFileExists { get; set; }

        public bool AddExtension { get; set; }

        public bool AutoUpgradeEnabled { get; set; }

        public bool CheckPathExists { get; set; }

        /// <summary>
        /// The internal setter lets only this assembly replace the collection; other callers add
        /// places to the instance created in the constructor.
        /// </summary>
        public FileDialogCustomPlacesCollection CustomPlaces { get; internal set; }

        public string DefaultExt { get; set; }

        public bool DereferenceLinks { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Result array; only this assembly can set it, and it stays null until something does.
        /// </summary>
        public string[] FileNames { get; internal set; }

        public string Filter { get; set; }

        public Int32 FilterIndex { get; set; }

        public String InitialDirectory { get; set; }

        public Boolean RestoreDirectory { get; set; }

        public Boolean SupportMultiDottedExtensions { get; set; }

        public String Title { get; set; }

        public Boolean ValidateNames { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Defaults: extensions are added, paths must exist but files need not, links are
        /// dereferenced, names are validated, and the directory is not restored.
        /// </summary>
        public FileDialogViewModel()
        {
            AddExtension = true;
            AutoUpgradeEnabled = true;
            CheckFileExists = false;
            CheckPathExists = true;
            CustomPlaces = new FileDialogCustomPlacesCollection();
            DefaultExt = string.Empty;
            DereferenceLinks = true;
            FileName = string.Empty;
            // FilterIndex is one-based, as in Windows Forms, so 1 selects the first filter entry.
            FilterIndex = 1;
            InitialDirectory = string.Empty;
            RestoreDirectory = false;
            SupportMultiDottedExtensions = false;
            Title = string.Empty;
            ValidateNames = true;
        }
        #endregion
    }
}
