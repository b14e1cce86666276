using System.Collections.Generic;
using Avalonia.Controls;

namespace Briretec.Mos.Administrator.Mvvm.OpenSaveDialog
{
    /// <summary>
    /// Describes one open, save or select-folder dialog; the handler fills FileNames when the
    /// user confirms.
    /// </summary>
    public class MonOpenSaveDialogViewModel
    {
        /// <summary>
        /// The kind of dialog to show.
        /// </summary>
        public enum MonOpenSaveDialogMode
        {
            OpenFile,
            SaveFile,
            SelectDirectory
        }

        public MonOpenSaveDialogMode Mode { get; set; }

        public List<FileDialogFilter> Filters { get; set; }

        public bool AllowMultiple { get; set; }

        public string InitialFileName { get; set; }

        /// <summary>
        /// The chosen paths; one entry for the save and folder dialogs.
        /// </summary>
        public string[] FileNames { get; set; }
    }
}
