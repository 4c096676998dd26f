/*
 * Options specific to the open-file picker; SafeFileName and SafeFileNames are set internally from
 * the dialog's result by OpenFileDialogView, the view its ViewAttribute names.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using Jalrelio.ComponentModel;

    [View(typeof(OpenFileDialogView))]
    public sealed class OpenFileDialogViewModel : FileDialogViewModel, IOpenFileDialogViewModel
    {
        #region IOpenFileDialogViewModel Members

        public Boolean Multiselect { get; set; }

        public Boolean ReadOnlyChecked { get; set; }

        public String SafeFileName { get; internal set; }

        public String[] SafeFileNames { get; internal set; }

        public Boolean ShowReadOnly { get; set; }

        #endregion
    }
}
