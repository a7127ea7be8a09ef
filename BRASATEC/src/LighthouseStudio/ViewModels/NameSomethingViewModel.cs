using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System;
using System.Linq.Expressions;
using System.Windows;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    /// <summary>
    /// A helper class to ask the user to name something.  Doesn't perform any save actions.
    /// </summary>
    public class NameSomethingViewModel : BindableBase
    {
        private readonly Func<string, string> _canSaveFunc;
        private string _name;
        private string _errorText;

        // avoids instantiation by other initializers.
        private NameSomethingViewModel()
        {
            // The save command's CanExecute runs the validation, and observing Name re-evaluates
            // it on every edit, which also refreshes ErrorText as the user types.
            CloseWindowSaveCommand = new DelegateCommand<Window>(CloseWindowSave, CanCloseWindowSave);
            CloseWindowSaveCommand.ObservesProperty(() => Name);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        /// <summary>
        /// Creates a new NameSomethingViewModel view with the specified title and labels.
        /// </summary>
        /// <param name="canSaveFunc">A function that is fired when the users wants to save.  It needs to return an empty string if the are allowed to save, or an error message if the save fails.</param>
        /// <param name="windowTitle">The window title.</param>
        /// <param name="helpContextId">The window help context.</param>
        /// <param name="headerText">The top description text for the screen.</param>
        /// <param name="nameLabel">The label that describes what the name is for</param>
        /// <param name="mask">Provide a QEL mask to provide input filtering.</param>
        /// <param name="name">The optional name to default to.</param>
        /// <returns>A new view model.</returns>
        public NameSomethingViewModel(Func<string, string> canSaveFunc, string windowTitle = "Lighthouse Studio", string helpContextId = null, string headerText = null,
            string nameLabel = null, string mask = null, string name = null) : this()
        {
            WindowTitle = windowTitle;
            HeaderText = headerText;
            _canSaveFunc = canSaveFunc;
            NameLabel = nameLabel;
            Mask = mask;
            // Only overwrite Name when a default is given, so a null argument leaves the field
            // untouched rather than raising a change.
            if (name != null) Name = name;
            HelpContextId = helpContextId;
        }

        /// <summary>
        /// The title to apply to the window
        /// </summary>
        public string WindowTitle { get; private set; }

        /// <summary>
        /// The main help context to launch
        /// </summary>
        public string HelpContextId { get; private set; }

        /// <summary>
        /// The description text at the top of the dialog window.
        /// </summary>
        public string HeaderText { get; private set; }

        /// <summary>
        /// The label that describes the setting
        /// </summary>
        public string NameLabel { get; private set; }

        /// <summary>
        /// The QEL mask.
        /// </summary>
        public string Mask { get; private set; }

        /// <summary>
        /// The name entered in the text box
        /// </summary>
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// The text to display for an error instead of the normal help text.
        /// </summary>
        public string ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }

        /// <summary>
        /// Closes the specified window, saving first
        /// </summary>
        public DelegateCommand<Window> CloseWindowSaveCommand { get; set; }

        // Determines whether the name is valid.  Can also set the default error text.
        private bool CanCloseWindowSave(Window a)
        {
            // The window argument is ignored; validity depends only on Name.
            ErrorText = _canSaveFunc(Name);
            return string.IsNullOrEmpty(ErrorText);
        }

        private void CloseWindowSave(Window window)
        {
            // Setting DialogResult before closing is what lets the caller of ShowDialog see true;
            // the view model itself never saves anything.
            window.DialogResult = true;
            window.Close();
        }

        /// <summary>
        /// Closes the specified window, not saving
        /// </summary>
        public DelegateCommand<Window> CloseWindowCancelCommand { get; set; }

        private void CloseWindowCancel(Window window)
        {
            window.DialogResult = false;
            window.Close();
        }
    }
}
