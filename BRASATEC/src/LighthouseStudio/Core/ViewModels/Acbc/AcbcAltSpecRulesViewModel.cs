/*
 * Wraps a shared alternative-specific rules view model for the ACBC dialog. It adds a command that
 * runs a caller-supplied missing-level-text action and an OK command that closes the given window
 * with a true dialog result.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;

namespace LighthouseStudio.Core.ViewModels.Acbc
{
    internal class AcbcAltSpecRulesViewModel : BindableBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Creates the commands; the public constructor chains here first and then stores the rules
        /// view model and the action.
        /// </summary>
        private AcbcAltSpecRulesViewModel()
        {
            MissingLevelTextCommand = new DelegateCommand(MissingLevelTextExecute);
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk);
        }

        public AcbcAltSpecRulesViewModel(BRASATEC.Desktop.Wpf.AltSpecRules.AltSpecRulesViewModel rulesVM, Action missingLevelTextAction)
            : this()
        {
            AltSpecRulesVM = rulesVM;
            _missingLevelTextAction = missingLevelTextAction;
        }

        #endregion

        #region Public Properties

        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            private set { SetProperty(ref _errorText, value); }
        }

        #endregion Public Properties

        #region BRASATEC.Desktop.Wpf.AltSpecWizard.AltSpecRulesVM

        public BRASATEC.Desktop.Wpf.AltSpecRules.AltSpecRulesViewModel AltSpecRulesVM
        { get; private set; }

        #endregion

        #region MissingLevelTextCommand

        public DelegateCommand MissingLevelTextCommand { get; }

        private readonly Action _missingLevelTextAction;

        /// <summary>
        /// Does nothing when no action was supplied.
        /// </summary>
        private void MissingLevelTextExecute()
        {
            _missingLevelTextAction?.Invoke();
        }

        #endregion

        #region CloseWindowOKCommand
        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        /// <summary>
        /// Clears ErrorText on each query and always allows OK.
        /// </summary>
        private bool CanCloseWindowOk(Window a)
        {
            ErrorText = string.Empty;
            return true;
        }

        /// <summary>
        /// A null window is ignored; otherwise DialogResult is set to true before the window is
        /// closed.
        /// </summary>
        private void CloseWindowOk(Window window)
        {
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        #endregion
    }
}
