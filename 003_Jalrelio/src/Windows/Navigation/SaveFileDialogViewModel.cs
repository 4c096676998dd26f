/*
 * Save-file picker options shown through SaveFileDialogView.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using Jalrelio.ComponentModel;

    [View(typeof(SaveFileDialogView))]
    public sealed class SaveFileDialogViewModel : FileDialogViewModel, ISaveFileDialogViewModel
    {
        /// <summary>
        /// Defaults: no prompt before creating a new file, but a prompt before overwriting an
        /// existing one.
        /// </summary>
        public SaveFileDialogViewModel()
            : base()
        {
            CreatePrompt = false;
            OverwritePrompt = true;
        }

        #region ISaveFileDialogViewModel Members

        public Boolean CreatePrompt { get; set; }

        public Boolean OverwritePrompt { get; set; }

        #endregion
    }
}
