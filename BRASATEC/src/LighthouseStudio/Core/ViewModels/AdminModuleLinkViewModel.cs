/*
 * Dialog view model that edits an Admin Module URL and refuses OK until the text is a non-blank
 * http or https address. Validation runs as the OK command's can-execute check, which is
 * re-evaluated on every change to AdminModuleLink and reports its reason through ErrorText. The
 * window to close arrives as the command parameter.
 */
using System;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    public class AdminModuleLinkViewModel : BindableBase
    {
        private string _adminModuleLink;
        private string _errorText;

        public AdminModuleLinkViewModel(string adminModuleLink, string windowCaption = null)
        {
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk);
            CloseWindowOkCommand.ObservesProperty(() => AdminModuleLink);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);

            AdminModuleLink = adminModuleLink;
            // A null caption falls back to the default text.
            WindowCaption = windowCaption ?? "Admin Module";
        }

        public string AdminModuleLink
        {
            get => _adminModuleLink;
            set => SetProperty(ref _adminModuleLink, value);
        }

        public string WindowCaption { get; }

        public string ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        bool CanCloseWindowOk(Window _)
        {
            if (string.IsNullOrWhiteSpace(AdminModuleLink))
            {
                ErrorText = "The Admin Module URL cannot be blank.";
                return false;
            }

            if (!AdminModuleLink.StartsWith("http://") && !AdminModuleLink.StartsWith("https://"))
            {
                ErrorText = "The Admin Module URL must start with 'http://' or 'https://'.";
                return false;
            }

            ErrorText = string.Empty;
            return true;
        }

        void CloseWindowOk(Window window)
        {
            // A null parameter does nothing, so the dialog stays open.
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
