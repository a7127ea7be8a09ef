using System.Windows;
using System.Windows.Input;
using BRASATEC.LighthouseStudio.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    /// <summary>
    /// <see cref="System.Windows.Window"/> for Add Question to Library
    /// </summary>
    internal partial class AddToLibraryWindow : Window
    {
        public AddToLibraryWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by both text boxes; only Enter is handled, every other key passes through.
        /// </summary>
        private void TextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }

            // Assumes an AddToLibraryViewModel DataContext; another type throws.
            var viewModel = (AddToLibraryViewModel)this.DataContext;

            // This key press should not cause default button to fire.
            e.Handled = true;
            if (viewModel.CloseWindowSaveCommand.CanExecute(null))
            {
                // The window is passed as the parameter so the command can close it.
                viewModel.CloseWindowSaveCommand.Execute(this.MyAddToLibraryWindow);
            }
        }
    }
}
