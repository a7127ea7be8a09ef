using WinFormsFolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace BRASATEC.Desktop.Wpf.Core
{
    /// <summary>
    /// Lets the user pick a folder. The dialog service shows it like a common dialog; on OK the chosen
    /// folder is in <see cref="SelectedFolder"/>.
    /// </summary>
    public class FolderBrowserDialog
    {
        public string Title { get; set; }

        /// <summary>
        /// The folder the dialog starts in, and after OK the folder the user chose.
        /// </summary>
        public string SelectedFolder { get; set; }

        /// <summary>
        /// True when the user chose a folder, false when the dialog was cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            using (var dialog = new WinFormsFolderBrowserDialog())
            {
                dialog.Description = Title;
                dialog.ShowNewFolderButton = true;
                dialog.SelectedPath = SelectedFolder ?? string.Empty;

                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                SelectedFolder = dialog.SelectedPath;
                return true;
            }
        }
    }
}
