/*
 * Loads the project's current RunSurveyOptions into bindable properties, lets the dialog edit
 * them, and builds a fresh RunSurveyOptions from them through GetSurveyOptions. Every property
 * raises change notification through SetProperty. The OK command watches the two respondent-ID
 * properties, so whether OK is enabled, and the ErrorText shown, are re-evaluated as those values
 * change. Both commands take the dialog window as their parameter, set its DialogResult and close
 * it. The project itself is never written here; the caller reads GetSurveyOptions after the dialog
 * closes.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels {
    using Prism.Commands;
    using Prism.Mvvm;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Interfaces;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// View model for the test-run options dialog; it loads from and produces RunSurveyOptions.
    /// </summary>
    internal class TestSurveySettingsViewModel : BindableBase {
        private bool _showQuestionNames;
        private bool _showVariableNames;

        private bool _useSkipToQuestion;

        private string _skipToQuestion;

        private bool _removeSkipLogic;
        private bool _removeRandomization;
        private bool _disableTerminate;

        private bool _useCustomRespondentId;

        private string _customRespondentId;

        private string _errorText;

        /// <summary>
        /// Only wires the commands; the public constructor chains here so both commands exist
        /// before any property is loaded.
        /// </summary>
        private TestSurveySettingsViewModel() {
            // ObservesProperty raises CanExecuteChanged whenever either property changes, which
            // makes the view call CanCloseWindowOk again. Any new property that OK validation
            // depends on must be observed here as well.
            this.CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk)
                .ObservesProperty(() => this.UseCustomRespondentId)
                .ObservesProperty(() => this.CustomRespondentId);
            this.CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
        }

        public TestSurveySettingsViewModel(
            ILighthouseProject lighthouseProject
        ) : this() {
            this.ShowQuestionNames = lighthouseProject.RunSurveyOptions.ShowQuestionName;
            this.ShowVariableNames = lighthouseProject.RunSurveyOptions.ShowVariableName;
            this.UseSkipToQuestion = lighthouseProject.RunSurveyOptions.UseSkipToQuestion;
            // Must be assigned before SkipToQuestion, because the default below reads it.
            this.QuestionNames =
                lighthouseProject.QuestionManager.GetQuestionNamesWithLoopSuffixes(lighthouseProject);
            // Defaults to the first question name. Enumerable.First throws if the project has no
            // questions.
            this.SkipToQuestion =
                string.IsNullOrEmpty(lighthouseProject.RunSurveyOptions.SkipToQuestion)
                    ? Enumerable.First(this.QuestionNames)
                    : lighthouseProject.RunSurveyOptions.SkipToQuestion;
            this.RemoveSkipLogic = lighthouseProject.RunSurveyOptions.RemoveSkipLogic;
            this.RemoveRandomization = lighthouseProject.RunSurveyOptions.RemoveRandomization;
            this.DisableTerminate = lighthouseProject.RunSurveyOptions.RemoveTerminate;
            this.UseCustomRespondentId = lighthouseProject.RunSurveyOptions.UseInternalRespondent;
            this.CustomRespondentId = lighthouseProject.RunSurveyOptions.InternalRespondentNumber;
        }

        public RunSurveyOptions GetSurveyOptions() {
            // When skipping is off, SkipToQuestion is written as empty even if a question is
            // selected; when it is on, a null selection also becomes empty. Example:
            // UseSkipToQuestion false with "Q5" selected yields "". InternalRespondentNumber is
            // copied as is, whether or not a custom ID is used.
            return new RunSurveyOptions() {
                ShowQuestionName = this.ShowQuestionNames,
                ShowVariableName = this.ShowVariableNames,
                UseSkipToQuestion = this.UseSkipToQuestion,
                SkipToQuestion = this.UseSkipToQuestion ? this.SkipToQuestion ?? string.Empty : string.Empty,
                RemoveSkipLogic = this.RemoveSkipLogic,
                RemoveRandomization = this.RemoveRandomization,
                RemoveTerminate = this.DisableTerminate,
                UseInternalRespondent = this.UseCustomRespondentId,
                InternalRespondentNumber = this.CustomRespondentId
            };
        }

        public bool ShowQuestionNames {
            get => this._showQuestionNames;
            set => this.SetProperty(ref this._showQuestionNames, value);
        }

        public bool ShowVariableNames {
            get => this._showVariableNames;
            set => this.SetProperty(ref this._showVariableNames, value);
        }

        public bool UseSkipToQuestion {
            get => this._useSkipToQuestion;
            set => this.SetProperty(ref this._useSkipToQuestion, value);
        }

        /// <summary>
        /// Set only in the constructor and raises no change notification, so assigning it later
        /// would not refresh the view.
        /// </summary>
        public IEnumerable<string> QuestionNames { get; private set; }

        public string SkipToQuestion {
            get => this._skipToQuestion;
            set => this.SetProperty(ref this._skipToQuestion, value);
        }

        public bool RemoveSkipLogic {
            get => this._removeSkipLogic;
            set => this.SetProperty(ref this._removeSkipLogic, value);
        }

        public bool RemoveRandomization {
            get => this._removeRandomization;
            set => this.SetProperty(ref this._removeRandomization, value);
        }

        public bool DisableTerminate {
            get => this._disableTerminate;
            set => this.SetProperty(ref this._disableTerminate, value);
        }

        public bool UseCustomRespondentId {
            get => this._useCustomRespondentId;
            set => this.SetProperty(ref this._useCustomRespondentId, value);
        }

        public string CustomRespondentId {
            get => this._customRespondentId;
            set => this.SetProperty(ref this._customRespondentId, value);
        }

        public string ErrorText {
            get => this._errorText;
            // The private setter means only CanCloseWindowOk writes this value.
            private set => this.SetProperty(ref this._errorText, value);
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        /// <summary>
        /// Besides answering whether OK can run, this sets ErrorText as a side effect. The
        /// respondent number is only checked when a custom ID is in use and must parse as an int
        /// from 1 to 999999999.
        /// </summary>
        private bool CanCloseWindowOk(Window window) {
            // Examples: "abc" fails to parse and "0" parses but is out of range, so both disable
            // OK. With UseCustomRespondentId off, any text, including empty, passes.
            if (
                this.UseCustomRespondentId 
                && !(
                    int.TryParse(this.CustomRespondentId, out var customRespondentId)
                    && BRASATEC.Extensions.Core.NumberExtensions.IsBetween(
                        customRespondentId,
                        1,
                        999999999
                    )
                )
            ) {
                // The interpolated bounds are written as literals; keep them the same as the
                // IsBetween arguments above.
                this.ErrorText =
                    $"The internal respondent number must be between {1} and {999999999}.";
                return false;
            }

            // Clearing the text here removes an earlier error message once the input becomes valid
            // or the custom ID is turned off.
            this.ErrorText = string.Empty;
            return true;
        }

        private void CloseWindowOk(Window window) {
            // With no window passed as the command parameter, the command does nothing and the
            // dialog stays open.
            if (window != null) {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        /// <summary>
        /// This command has no CanExecute check, so Cancel is always enabled and runs no
        /// validation.
        /// </summary>
        private void CloseWindowCancel(Window window) {
            if (window != null) {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
