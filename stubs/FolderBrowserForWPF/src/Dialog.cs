// Stand-in for FolderBrowserForWPF.Dialog: a WPF window, so a dialog service shows it like any
// other; once loaded it lets the user choose the folder in the WinForms folder dialog, starting at
// FileName, and closes with the choice.
using System.Windows;
using System.Windows.Forms;

namespace FolderBrowserForWPF
{
    public class Dialog : Window
    {
        public Dialog()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Opacity = 0;
            ShowInTaskbar = false;
            Width = 0;
            Height = 0;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The folder the browser starts at; after an accepted choice, the folder chosen.
        /// </summary>
        public string FileName { get; set; }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            using (var browser = new FolderBrowserDialog { Description = Title, SelectedPath = FileName ?? string.Empty })
            {
                var accepted = browser.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                if (accepted)
                {
                    FileName = browser.SelectedPath;
                }
                DialogResult = accepted;
            }
        }
    }
}
