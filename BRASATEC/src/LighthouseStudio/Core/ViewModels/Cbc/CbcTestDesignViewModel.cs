/*
 * Backs a test-design settings dialog. Its properties read and write the exercise's
 * TestDesignSettings directly, so edits take effect at once. The run command is enabled through
 * Verify, which checks the respondent count and, when there is a none option, the percent none
 * against inclusive limits, but only while advanced testing is on. Verify also builds a tooltip
 * naming each range that is broken. Running closes the dialog service's current window with
 * DialogResult true. The effects dialog writes edited attribute effects back only when it returns
 * true.
 */
using System.Collections.Generic;
using System.Windows;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Views;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcTestDesignViewModel : BindableBase
    {
        internal const string TestDesignButtonTooltipDefaultText = "Click here to Test your Design.";
        /// <summary>
        /// Both limits are inclusive: 1 and 100000 pass, 0 and 100001 fail.
        /// </summary>
        internal const int NumberOfRespondents_MAX = 100000;
        internal const int NumberOfRespondents_MIN = 1;
        internal const int PercentNone_MAX = 99;
        internal const int PercentNone_MIN = 1;
        private IList<string> _attributeLabels;
        private bool _noneOption;
        /// <summary>
        /// The range messages are built from the constants, so changing a limit also updates its
        /// text.
        /// </summary>
        private string _respondentsRange = $"Number of Respondents must be between {NumberOfRespondents_MIN} and {NumberOfRespondents_MAX}.";
        private string _percentNoneRange = $"Percent None must be between {PercentNone_MIN} and {PercentNone_MAX}.";
        private CbcExercise _exercise;
        private string _testDesignButtonTooltipText;

        public CbcTestDesignViewModel(IList<string> attributeLabels, bool noneOption, CbcExercise exercise)
        {
            _attributeLabels = attributeLabels;
            _noneOption = noneOption;
            _exercise = exercise;
            ShowSpecifyEffectsDialogCommand = new DelegateCommand(ShowSpecifyEffectsDialog);
            RunTestDesignCommand = new DelegateCommand<Window>(RunTestDesignExecute, CanRunTestDesign);
            _testDesignButtonTooltipText = TestDesignButtonTooltipDefaultText;
        }

        public int NumResps
        {
            get => _exercise.TestDesignSettings.NumResps;
            set { 
                _exercise.TestDesignSettings.NumResps = value;
                // No PropertyChanged is raised here. The setter only makes the run command
                // re-check its availability through Verify.
                RunTestDesignCommand.RaiseCanExecuteChanged();
            }
        }

        public int PercentNone
        {
            get => _exercise.TestDesignSettings.PercentNone;
            set {
                _exercise.TestDesignSettings.PercentNone = value; 
                RunTestDesignCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AdvancedTest
        {
            get => _exercise.TestDesignSettings.AdvancedTest;
            // AdvancedTest decides whether Verify checks anything at all, so its availability is
            // re-queried when it changes.
            set { _exercise.TestDesignSettings.AdvancedTest = value; RaisePropertyChanged(nameof(AdvancedTest)); RunTestDesignCommand.RaiseCanExecuteChanged();
            }
        }

        public bool ShowLegacyReport
        {
            get => _exercise.TestDesignSettings.ShowLegacyReport; set { _exercise.TestDesignSettings.ShowLegacyReport = value; RaisePropertyChanged(nameof(ShowLegacyReport)); }
        }

        public string RespondentsRange => _respondentsRange;

        public string PercentNoneRange => _percentNoneRange;

        public bool NoneOption
        {
            get { return _noneOption; }
            set { _noneOption = value; }
        }

        public DelegateCommand ShowSpecifyEffectsDialogCommand { get; set; }

        public DelegateCommand<Window> RunTestDesignCommand { get; set; }

        private void ShowSpecifyEffectsDialog()
        {
            EffectsViewModel viewModel = new EffectsViewModel("effects-form", _attributeLabels, _exercise.TestDesignSettings.AttributeEffects);

            // create the window
            EffectsWindow effectsWindow = new EffectsWindow() { DataContext = viewModel };
            // GetValueOrDefault treats a null dialog result as false, so the effects are kept
            // unchanged.
            if (LighthouseApplicationSingleton.Instance.DialogService!.Show(effectsWindow).GetValueOrDefault())
            {
                _exercise.TestDesignSettings.AttributeEffects = viewModel.Effects;
            }
        }

        private void RunTestDesignExecute(Window obj)
        {
            // DialogResult is set before Close so the closed dialog reports that it was accepted.
            LighthouseApplicationSingleton.Instance.DialogService!.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        private bool CanRunTestDesign(Window arg)
        {
            // Each availability query runs Verify, which also rewrites the tooltip and raises its
            // change notification.
            return Verify();
        }
        public bool NumberOfRespondentsValid()
        {
            if (_exercise.TestDesignSettings.NumResps >= NumberOfRespondents_MIN && _exercise.TestDesignSettings.NumResps <= NumberOfRespondents_MAX)
            {
                return true;
            }

            return false;
        }

        public bool PercentNoneValid()
        {
            if (_exercise.TestDesignSettings.PercentNone >= PercentNone_MIN && _exercise.TestDesignSettings.PercentNone <= PercentNone_MAX)
            {
                return true;
            }
            
            return false;
        }

        public string TestDesignButtonTooltipText
        {
            get => _testDesignButtonTooltipText;
            set => _testDesignButtonTooltipText = value;

        }

        /// <summary>
        /// Example: with advanced test on, NumResps 0, a none option and PercentNone 100, the
        /// tooltip becomes both messages separated by a newline and the result is false. With
        /// advanced test off, nothing is checked and the default tooltip is restored.
        /// </summary>
        public bool Verify()
        {
            _testDesignButtonTooltipText = string.Empty;
            if (_exercise.TestDesignSettings.AdvancedTest)
            {
                if (!NumberOfRespondentsValid())
                {
                    _testDesignButtonTooltipText += RespondentsRange;
                }
                // Percent none is checked only when the exercise has a none option.
                if (_noneOption && !PercentNoneValid())
                {
                    if (_testDesignButtonTooltipText.Length > 0)
                    {
                        _testDesignButtonTooltipText += "\n";
                    }
                    _testDesignButtonTooltipText += PercentNoneRange;
                }

                if (_testDesignButtonTooltipText.Length > 0)
                {
                    RaisePropertyChanged(nameof(TestDesignButtonTooltipText));
                    return false;
                }
            }
            // Reached when every check passed or none was needed, so the default text replaces any
            // earlier error text.
            _testDesignButtonTooltipText = TestDesignButtonTooltipDefaultText;
            RaisePropertyChanged(nameof(TestDesignButtonTooltipText));
            return true;
        }
    }
}
