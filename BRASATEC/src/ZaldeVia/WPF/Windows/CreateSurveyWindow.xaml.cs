/*
 * Adds keyboard, focus and message behaviour to the study-creation window on top of its view
 * model. Return in the text box runs the view model's save command. Invalid input in the masked
 * name box shows an explanatory message, and each activation focuses the name and selects all of
 * it.
 */
using System.Windows;
using System.Windows.Input;
using BRASATEC.LighthouseStudio.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    /// <summary>
    /// Interaction logic for CreateSurveyWindow.xaml
    /// </summary>
    public partial class CreateSurveyWindow
    {
        public CreateSurveyWindow()
        {
            InitializeComponent();
        }

        private void TextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var viewModel = (CreateSurveyViewModel)this.DataContext;

                // This key press should not cause default button to fire.
                e.Handled = true;
                // CanExecute is asked with null, while Execute receives the window itself as its
                // parameter.
                if (viewModel.CloseWindowSaveCommand.CanExecute(null))
                {
                    viewModel.CloseWindowSaveCommand.Execute(this.MyCreateSurveyWindow);
                }
            }
        }

        private void XamMaskedInput_OnInvalidChar(object sender, Infragistics.Controls.Editors.InvalidCharEventArgs e)
        {
            const string allowOnly = "Only letters, numbers, and \"_\" are allowed.";
            const string noMore = "Study name cannot be longer than {0} characters.";

            string validMessage = allowOnly;
            // If sender is not a XamMaskedInput, ?. yields null, the comparison is false and the
            // allowed-characters message stays. Once the shown text has MaxStudyNameLength
            // characters or more, the length message is used instead.
            if ((sender as Infragistics.Controls.Editors.XamMaskedInput)?.DisplayText.Length >= global::BRASATEC.Desktop.Data.Lighthouse.Application.Core.ZaldeViaConstants.MaxStudyNameLength)
            {
                validMessage = string.Format(noMore, global::BRASATEC.Desktop.Data.Lighthouse.Application.Core.ZaldeViaConstants.MaxStudyNameLength);
            }

            StudyNameValidCharactersMessage.Text = validMessage;
            StudyNameValidCharactersMessage.Visibility = Visibility.Visible;
        }

        private void CreateSurveyWindow_Activated(object sender, System.EventArgs e)
        {
            // Runs on every activation, not only the first, so returning to the window selects the
            // whole name again and the next keystroke replaces it.
            this.StudyNameInputBox.Focus();
            this.StudyNameInputBox.SelectAll();
        }
    }
}
