/*
 * Backs the Format tab of a CBC exercise editor: it copies the exercise's response type, button
 * labels, attribute and level label formatting, concept labels, responsive mode and shelf-facing
 * choice into bindable properties, and writes them back in Save. The none option, none location
 * and concepts per task come from the exercise at construction and are then kept current by
 * event-aggregator subscriptions. Verify checks cross-tab rules and throws on the first failure.
 * Each command that opens a sub-dialog first runs Verify, then Save, so the dialog sees the
 * current edits. The dialog's callback then replaces the matching part of the exercise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.LighthouseStudio.Core;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    /// <summary>
    /// Tab view model whose fields mirror the shared exercise until Save commits them; the dialog
    /// openers also call Save themselves before showing a dialog.
    /// </summary>
    public class CbcFormatSettingsViewModel : Interfaces.CbcTabInterface.CbcAuthoringTabBase
    {
        #region Constants

        /// <summary>
        /// Verify throws with this exact text, and the dialog openers compare exception messages
        /// against it to name the Design tab rather than the Format tab, so both uses must keep the
        /// same constant.
        /// </summary>
        private const string InvalidConceptsPerTaskMessage = "The value for Concepts per Task is not valid.";

        #endregion Constants

        #region Member Instance Variables

        /// <summary>
        /// True only while the constructor runs, so the ShowConceptLabels setter can skip its
        /// warning when the saved value is loaded; it is readonly because only the constructor
        /// assigns it.
        /// </summary>
        private readonly bool _manualSet;

        #endregion Member Instance Variables

        #region Initialization

        public CbcFormatSettingsViewModel(CbcExercise exercise, IPreviewableForm previewableForm, IEventAggregator ea,
        bool isAdm, ILicenseManager licenseManager, IEventManager eventManager, IDialogService dialogService)
            : base(exercise, previewableForm, ea, isAdm, licenseManager, eventManager, dialogService)
        {
            // Local copies are needed because the subscription below compares the previous none
            // option with the incoming one before overwriting it.
            _noneOption = Exercise.NoneOptionSettings.NoneOption;
            _noneLocation = Exercise.NoneOptionSettings.NoneLocation;

            EventAgg.GetEvent<CbcNoneOptionAndLocationEvent>().Subscribe(
                v =>
                    {
                        // The check runs only when both the old and the new none option are
                        // non-traditional. For example, a change from one non-traditional option
                        // to DUAL_RESPONSE while Constant Sum is selected shows the
                        // incompatibility message; a change from TRADITIONAL to DUAL_RESPONSE does
                        // not.
                        bool wasDualResponse = _noneOption != ENoneAlternative.Enum.TRADITIONAL && v.NoneOption != ENoneAlternative.Enum.TRADITIONAL;
                        _noneOption = v.NoneOption;
                        _noneLocation = v.Location;
                        if (wasDualResponse)
                        {
                            CheckDualResponseWithConstantSum();
                        }
                    });

            _conceptsPerTask = Exercise.ConceptsPerTask;

            // A change of concepts per task on another tab resizes the concept label list at once,
            // so the label count keeps matching the task layout.
            EventAgg.GetEvent<CbcConceptsPerTaskEvent>().Subscribe(v =>
                {
                    _conceptsPerTask = v;
                    UpdateConceptLabels();
                });

            // Raised before the properties below are set so that loading a saved "show concept
            // labels" value does not pop up the warning dialog.
            _manualSet = true;

            ResponseTypes = new List<ResponseTypeViewModel>
            {
                new ResponseTypeViewModel
                {
                     ResponseTypeEnum = CbcResponseType.DISCRETE_CHOICE,
                     Name = "Discrete Choice",
                     ShowAdvancedOptionsCommand = new BasicCommand(ShowAdvancedDiscreteChoiceOptions)
                },
                new ResponseTypeViewModel
                {
                    ResponseTypeEnum = CbcResponseType.BEST_WORST,
                    Name = "Best-Worst Choice",
                    ShowAdvancedOptionsCommand = new BasicCommand(ShowAdvancedBestWorstChoiceOptions),
                },
                new ResponseTypeViewModel
                {
                    ResponseTypeEnum = CbcResponseType.CONSTANT_SUM,
                    Name = "Constant Sum/Chip Allocation",
                    ShowAdvancedOptionsCommand = new BasicCommand(ShowAdvancedConstantSumOptions),
                },
            };

            // The two response-type enums are distinct types, so they are compared as integers;
            // Single throws if the stored type matches none or several of the three entries.
            SelectedResponseType = ResponseTypes.Single(v => (int)v.ResponseTypeEnum == (int)Exercise.ResponseType);
            // Each label editor writes every edit straight into the exercise template through its
            // callback; Save copies the editor's FormattedText back again as well.
            DiscreteSelectButtonLabel = new LargeSyntaxEditorControlViewModel(DialogService, Exercise.CBCTaskTemplate.DiscreteLabel, "Button Text", newValue =>
                {
                    Exercise.CBCTaskTemplate.DiscreteLabel.Text = newValue;
                }, LanguageSyntaxSingletons.HtmlLanguage);

            BestButtonLabel = new LargeSyntaxEditorControlViewModel(DialogService, Exercise.CBCTaskTemplate.BestLabel, "Best Button Text", newValue =>
                {
                    Exercise.CBCTaskTemplate.BestLabel.Text = newValue;
                }, LanguageSyntaxSingletons.HtmlLanguage);

            WorstButtonLabel = new LargeSyntaxEditorControlViewModel(DialogService, Exercise.CBCTaskTemplate.WorstLabel, "Worst Button Text", newValue =>
                {
                    Exercise.CBCTaskTemplate.WorstLabel.Text = newValue;
                }, LanguageSyntaxSingletons.HtmlLanguage);

            // The Total is stored as a plain string, so it is wrapped in a new FormattedText for
            // the editor, and Save reads only its Text back.
            ConstantSumTotalValue = new LargeSyntaxEditorControlViewModel(
                DialogService,
                new FormattedText { Text = Exercise.ConstantSumSettings.Total },
                "Total",
                newValue =>
                {
                    Exercise.ConstantSumSettings.Total = newValue;
                }, LanguageSyntaxSingletons.HtmlLanguage);
            ConstantSumTotalValueSettingsCommand = new BasicCommand(ConstantSumTotalValueSettings);

            ShowAttributeLabels = Exercise.CBCTaskTemplate.IncludeAttLabels;
            // Single throws if the stored location is not one of the two listed options; the same
            // applies to the responsive mode lookup below.
            SelectedAttributeLabelLocation = AttributeLabelLocations.Single(v => v.Location == Exercise.CBCTaskTemplate.AttributeLabelLocation);

            AttributeLabelTextFormatting = Exercise.CBCTaskTemplate.AttLabels;
            ShowAttributeTextFormattingCommand = new BRASATEC.Desktop.Wpf.Application.BasicCommand(ShowAttributeTextFormatting);

            AttributeLabelsColumnWidth = Exercise.CBCTaskTemplate.AttLabelWidth;

            LevelTextFormatting = Exercise.CBCTaskTemplate.LevelText;
            ShowLevelTextFormattingCommand = new BRASATEC.Desktop.Wpf.Application.BasicCommand(ShowLevelTextFormatting);

            SelectedResponsiveDisplayMode = ResponsiveDisplayModes.Single(v => v.Mode == Exercise.CBCTaskTemplate.ResponsiveDisplayMode);

            ShowConceptLabels = Exercise.CBCTaskTemplate.ShowConceptLabelsChecked;
            // The second argument is the can-execute test, so the settings button is enabled only
            // while concept labels are shown; the shelf-facing command below follows the same
            // pattern.
            ConceptLabelsSettingsCommand = new BRASATEC.Desktop.Wpf.Application.BasicCommand(ShowConceptLabelsSettings, p => ShowConceptLabels);

            UseShelfFacingDisplay = Exercise.UseDifferentialShelfFacing;
            ShelfFacingDisplaySettingsCommand = new BRASATEC.Desktop.Wpf.Application.BasicCommand(ShowShelfFacingDisplaySettings, p => UseShelfFacingDisplay);

            ShowAdvancedFormattingCommand = new BRASATEC.Desktop.Wpf.Application.BasicCommand(ShowAdvancedFormatting);

            // From here on, turning ShowConceptLabels on shows the warning dialog.
            _manualSet = false;
        }

        #endregion Initialization

        #region Properties

        /// <summary>
        /// The Location values here must cover every value the exercise can hold, because the
        /// constructor selects one with Single.
        /// </summary>
        public IEnumerable<AttributeLabelLocationViewModel> AttributeLabelLocations { get; set; } =
         new List<AttributeLabelLocationViewModel>
         {
                new AttributeLabelLocationViewModel {Location = AttributeLabelLocation.Left, Name = "Left of concepts"},
                new AttributeLabelLocationViewModel {Location = AttributeLabelLocation.Inside, Name = "Inside concepts"},
         };

        public override string HeaderLabel
        {
            get { return "Format"; }
        }

        public override string HelpContextId
        {
            get { return "HID_WEB_CBC_FORMAT"; }
        }

        public override int TabIndex
        {
            get { return 3; }
        }

        #endregion Properties

        #region Methods

        #region IStudioExerciseSettingsTab Members

        /// <summary>
        /// Checks run in order and stop at the first failure, so the user sees only one message.
        /// The dialog openers catch the exception and show its text instead of letting it
        /// propagate.
        /// </summary>
        public override void Verify(System.Windows.Window w)
        {
            // -1 is the marker for an invalid concepts-per-task value, which this code reports as
            // a Design tab error.
            if (_conceptsPerTask == -1)
            {
                ThrowVerificationException(InvalidConceptsPerTaskMessage);
            }
            // The shelf-facing sum rule is skipped while the shelf-facing dialog is being opened,
            // so that dialog can be reached to correct the per-shelf counts. Example: 4 concepts
            // per task with shelves of 2 and 2 passes; shelves of 3 and 2 sum to 5 and fail.
            if (!_bypassShelfFacingCheck && UseShelfFacingDisplay &&
                _conceptsPerTask != Exercise.ShelfFacingDisplaySettings.NumberOfConceptsPerRow.Sum())
            {
                ThrowVerificationException(
                    string.Format(
                        "In the Shelf-Facing Display settings the sum of the \"Number of Concepts per Shelf\" for each Shelf must be equal to {0}, which is the number of \"Concepts per Task\" (excluding the none option) specified on the Design tab.",
                        _conceptsPerTask));
            }
            if (_noneOption == ENoneAlternative.Enum.DUAL_RESPONSE && SelectedResponseType.ResponseTypeEnum == CbcResponseType.CONSTANT_SUM)
            {
                ThrowVerificationException("The \"Dual-Response None Option\" is not compatible with the \"Constant Sum / Allocation\" response type.");
            }

            // Attribute labels on the left are rejected when alternative-specific rules exist but
            // common attributes are not aligned; this check is not made when shelf-facing display
            // is on.
            if (!_useShelfFacingDisplay &&
                ShowAttributeLabels &&
                SelectedAttributeLabelLocation.Location == AttributeLabelLocation.Left &&
                Exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0 &&
                !Exercise.AlternativeSpecificAlign)
            {
                ThrowVerificationException("The current CBC Design includes Alternative-Specific rules.  You cannot check the \"Show Attribute Labels\" checkbox and select \"Left of concepts\" as your Attribute Label Location unless you check the Alternative-Specific setting on the Attributes Tab to align common attributes on the same row.");
            }
        }

        /// <summary>
        /// Commits the tab's values into the exercise. The dialog openers call it before showing a
        /// sub-dialog, so the exercise reflects unsaved edits on this tab.
        /// </summary>
        public override void Save()
        {
            // The selected response type is cast back to the exercise's enum type, the reverse of
            // the integer comparison in the constructor.
            Exercise.ResponseType = (ECbcResponseType.Enum) selectedResponseType.ResponseTypeEnum;
            Exercise.CBCTaskTemplate.DiscreteLabel = DiscreteSelectButtonLabel.FormattedText;
            Exercise.CBCTaskTemplate.BestLabel = BestButtonLabel.FormattedText;
            Exercise.CBCTaskTemplate.WorstLabel = WorstButtonLabel.FormattedText;
            Exercise.ConstantSumSettings.Total = ConstantSumTotalValue.FormattedText.Text;

            // Attribute label settings are copied only when shelf-facing display is off; the two
            // assignments at the end of this method set the label flag and location in either
            // case.
            if (!UseShelfFacingDisplay)
            {
                Exercise.CBCTaskTemplate.IncludeAttLabels = ShowAttributeLabels;
                Exercise.CBCTaskTemplate.AttributeLabelLocation = SelectedAttributeLabelLocation.Location;
                Exercise.CBCTaskTemplate.AttLabelWidth = AttributeLabelsColumnWidth;
                Exercise.CBCTaskTemplate.AttLabels = AttributeLabelTextFormatting;
            }

            Exercise.CBCTaskTemplate.LevelText = LevelTextFormatting;
            Exercise.CBCTaskTemplate.ResponsiveDisplayMode = SelectedResponsiveDisplayMode.Mode;
            Exercise.CBCTaskTemplate.ShowConceptLabelsChecked = ShowConceptLabels;
            Exercise.UseDifferentialShelfFacing = UseShelfFacingDisplay;

            Exercise.CBCTaskTemplate.IncludeAttLabels = showAttributeLabels;
            Exercise.CBCTaskTemplate.AttributeLabelLocation = SelectedAttributeLabelLocation.Location;
        }

        #endregion

        #region Attribute Labels

        private void ShowLevelTextFormatting(object obj)
        {
            // The form edits a clone, so cancelling leaves LevelTextFormatting unchanged; on OK
            // the form's result replaces it, and it reaches the exercise only at the next Save.
            using (FormatEditorForm form = new FormatEditorForm())
            {
                form.Initialize(DialogService, LevelTextFormatting.Clone());

                bool? result = DialogService.Show(form);

                if (result == true)
                {
                    LevelTextFormatting = form.FormattedText;
                }
            }
        }

        private void ShowAttributeTextFormatting(object obj)
        {
            // Same clone-then-replace pattern as the level text editor, applied to the attribute
            // label formatting.
            using (FormatEditorForm form = new FormatEditorForm())
            {
                form.Initialize(DialogService, AttributeLabelTextFormatting.Clone());

                bool? result = DialogService.Show(form);

                if (result == true)
                {
                    AttributeLabelTextFormatting = form.FormattedText;
                }
            }
        }

        #endregion Attribute Labels

        #region Shelf-Facing Displays

        /// <summary>
        /// Set only for the duration of the Verify call in ShowShelfFacingDisplaySettings, so
        /// Verify skips the shelf sum check that this dialog is meant to fix.
        /// </summary>
        private bool _bypassShelfFacingCheck = false;

        private void ShowShelfFacingDisplaySettings(object obj)
        {
            // The command parameter is expected to be the owning window; it becomes the dialog's
            // owner.
            Window owner = (Window)obj;
            try
            {
                _bypassShelfFacingCheck = true;
                Verify(owner);
            }
            catch (Exception ex)
            {
                string tabName;
                if (ex.Message == InvalidConceptsPerTaskMessage)
                {
                    tabName = "Design tab";
                }
                else
                {
                    tabName = "Format tab";
                }
                DialogService.Present(
                "Unable to open Shelf-Facing Display Settings due to errors on the " + tabName + ":\n\n" + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok);

                return;
            }
            finally
            {
                // Reset in finally so that every later Verify, including a failed one, enforces
                // the shelf sum rule again.
                _bypassShelfFacingCheck = false;
            }

            var window = new ShelfFacingDisplayOptionsWindow { Owner = owner };

            // Runs after verification succeeds, so the dialog starts from the exercise with this
            // tab's current values.
            Save();

            // The dialog receives the current concepts per task so it can check its per-shelf
            // counts against it, and it writes new settings back through the callback.
            var viewModel = new ShelfFacingDisplayOptionsViewModel(
                Exercise.ShelfFacingDisplaySettings,
                _conceptsPerTask, DialogService)
            {
                PreviewableForm = PreviewableForm,
                SaveShelfFacingDisplaySettings =
                    newSettings => { Exercise.ShelfFacingDisplaySettings = newSettings; }
            };

            window.DataContext = viewModel;

            DialogService.Show(window);
        }

        #endregion Shelf-Facing Display

        /// <summary>
        /// As with the label locations, the constructor picks the stored mode from this list with
        /// Single, so every stored mode needs an entry.
        /// </summary>
        public IEnumerable<ResponsiveDisplayModeViewModel> ResponsiveDisplayModes { get; set; } =
         new List<ResponsiveDisplayModeViewModel>
         {
                new ResponsiveDisplayModeViewModel {Mode = ResponsiveDisplayMode.Horizontal, Name = "Swipe concepts horizontally"},
                new ResponsiveDisplayModeViewModel {Mode = ResponsiveDisplayMode.Vertical, Name = "Scroll concepts vertically"},
                new ResponsiveDisplayModeViewModel {Mode = ResponsiveDisplayMode.None, Name = "Maintain desktop layout"},
         };

        #region ConceptLabels

        private void ShowConceptLabelsSettings(object obj)
        {
            var owner = (Window)obj;

            try
            {
                Verify(owner);
            }
            catch (Exception ex)
            {
                string tabName;
                if (ex.Message == InvalidConceptsPerTaskMessage)
                {
                    tabName = "Design tab";
                }
                else
                {
                    tabName = "Format tab";
                }
                DialogService.Present("Unable to open Concept Labels Settings due to errors on the " + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.Ok);

                return;
            }

            // Save and UpdateConceptLabels come before the count is read, so the labels already
            // match the current concepts per task.
            Save();
            UpdateConceptLabels();
            // One extra label is needed when a traditional none option is shown inside the
            // concepts. Example: 3 concepts plus an inside traditional none gives 4; with the none
            // option outside the concepts it stays 3.
            int desiredLabelCount = (_conceptsPerTask + ((_noneOption == ENoneAlternative.Enum.TRADITIONAL && Exercise.NoneOptionSettings.NoneLocation != CbcNoneOptionLocation.OutsideConcept) ? 1 : 0));
            // An empty list is seeded with numbered defaults, for example "Option 1" to "Option 4"
            // for a count of 4.
            if (!Exercise.CBCTaskTemplate.ConceptLabels.Any())
            {
                for (int pos = 0; pos < desiredLabelCount; pos++)
                {
                    Exercise.CBCTaskTemplate.ConceptLabels.Add(string.Format("Option {0}", pos + 1));
                }
            }
            using (CbcConceptLabelsForm form = new CbcConceptLabelsForm())
            {
                // The callback lets the form write labels, repeat flag and formatting into the
                // template while it is open. On OK the form's final values are copied again below.
                form.Initialize(DialogService, Exercise.CBCTaskTemplate.RepeatConceptLabels, Exercise.CBCTaskTemplate.ConceptLabelsFormatting, Exercise.CBCTaskTemplate.ConceptLabels, desiredLabelCount, PreviewableForm, (repeatLabels, labels, formatting) =>
                {
                    Exercise.CBCTaskTemplate.RepeatConceptLabels = repeatLabels;
                    Exercise.CBCTaskTemplate.ConceptLabels = labels.ToList();
                    Exercise.CBCTaskTemplate.ConceptLabelsFormatting = formatting;
                });

                bool? result = DialogService.Show(form);
                if (result == true)
                {
                    Exercise.CBCTaskTemplate.RepeatConceptLabels = form.RepeatConceptLabels;
                    Exercise.CBCTaskTemplate.ConceptLabelsFormatting = form.ConceptLabelsFormatting;
                    Exercise.CBCTaskTemplate.ConceptLabels = form.ConceptLabels.ToList();
                }
            }
        }

        /// <summary>
        /// Resizes the exercise's concept label list in place to the required count. It adds
        /// numbered defaults at the end or removes entries from the end, and leaves existing labels
        /// untouched.
        /// </summary>
        private void UpdateConceptLabels()
        {
            // Nothing is resized while concepts per task is the invalid marker -1.
            if (_conceptsPerTask != -1)
            {
                var data = Exercise.CBCTaskTemplate.ConceptLabels;
                // Required count minus current count. Example: 3 concepts with an inside
                // traditional none needs 4; with 2 labels diff is 2, so "Option 3" and "Option 4"
                // are added; with 6 labels diff is -2, so the last two are removed.
                int diff = _conceptsPerTask + ((_noneOption == ENoneAlternative.Enum.TRADITIONAL && _noneLocation != CbcNoneOptionLocation.OutsideConcept) ? 1 : 0) - data.Count;
                if (diff > 0)
                {
                    while (diff-- > 0)
                    {
                        data.Add(string.Format("Option {0}", data.Count + 1));
                    }
                }
                else if (diff < 0)
                {
                    while (diff++ < 0)
                    {
                        data.RemoveAt(data.Count - 1);
                    }
                }
            }
        }

        #endregion

        #region Advanced Formatting

        private void ShowAdvancedFormatting(object obj)
        {
            Window owner = (Window)obj;
            try
            {
                Verify(owner);
            }
            catch (Exception ex)
            {
                string tabName;
                if (ex.Message == InvalidConceptsPerTaskMessage)
                {
                    tabName = "Design tab";
                }
                else
                {
                    tabName = "Format tab";
                }
                DialogService.Present(
                "Unable to open Additional Formatting due to errors on the " + tabName + ":\n\n" + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok);

                return;
            }

            Save();

            // The boolean argument is true only when a traditional none option is placed as the
            // last concept.
            var viewModel = new AdvancedCbcFormattingOptionsViewModel(
                Exercise.CBCTaskTemplate,
                IsNotShelfFacingDisplay,
                _conceptsPerTask, (_noneOption == ENoneAlternative.Enum.TRADITIONAL && _noneLocation == CbcNoneOptionLocation.LastConcept), DialogService)
            {
                PreviewableForm = PreviewableForm,
                SaveAdvancedFormattingSettings = newTaskTemplate =>
                {
                    // The dialog replaces the whole task template object rather than editing
                    // fields of the current one.
                    Exercise.CBCTaskTemplate = newTaskTemplate;
                }
            };

            var window = new AdvancedCbcFormattingOptionsWindow
            {
                Owner = owner,
                DataContext = viewModel
            };

            DialogService.Show(window);
        }

        #endregion

        #region ResponseType

        private ResponseTypeViewModel selectedResponseType;
        public ResponseTypeViewModel SelectedResponseType
        {
            get
            {
                return selectedResponseType;
            }
            set
            {
                // True only when the field goes from null to a value, which happens on the first
                // assignment in the constructor. The dual-response check is skipped then, so
                // opening the tab does not show the message.
                bool wasNull = selectedResponseType == null && value != null;
                selectedResponseType = value;
                RaisePropertyChanged("SelectedResponseType");
                RaisePropertyChanged("IsDiscrete");
                RaisePropertyChanged("IsBestWorst");
                RaisePropertyChanged("IsConstantSum");
                // Must follow the field assignment, because it reads SelectedResponseType to pick
                // the text.
                UpdateDefaultNoneTextIfStillDefault();
                if (!wasNull)
                {
                    CheckDualResponseWithConstantSum();
                }
            }
        }

        /// <summary>
        /// Shared by Verify's rule and the warning shown when the response type or none option
        /// changes; requires SelectedResponseType to be set.
        /// </summary>
        public bool IsConstantSumWithDualResponse { get { return _noneOption == ENoneAlternative.Enum.DUAL_RESPONSE && SelectedResponseType.ResponseTypeEnum == CbcResponseType.CONSTANT_SUM; } }
        private void CheckDualResponseWithConstantSum()
        {
            if (IsConstantSumWithDualResponse)
            {
                DialogService.Present(
                "The \"Dual-Response None Option\" is not compatible with the \"Constant Sum / Allocation\" response type.",
                    "Lighthouse Studio", UserInteractionOption.Ok);
            }
        }

        /// <summary>
        /// Swaps between the two built-in dual-response question texts only when the current text
        /// exactly equals the other built-in one, so text the user has edited is never replaced.
        /// </summary>
        private void UpdateDefaultNoneTextIfStillDefault()
        {
            // Block for modifying the default None text when user changes Response Type (and default None text has not been adjusted by user)
            switch (SelectedResponseType.ResponseTypeEnum)
            {
                case CbcResponseType.DISCRETE_CHOICE:
                case CbcResponseType.CONSTANT_SUM:
                    if (Exercise.NoneOptionSettings.NoneOptDualText.Text == "Given what you know about the XXXXXXXXX above, would you really choose the item you marked as best?")
                    {
                        Exercise.NoneOptionSettings.NoneOptDualText.Text = "Given what you know about the market, would you really buy the XXXXXXXXX you chose above?";
                    }
                    break;
                case CbcResponseType.BEST_WORST:
                    if (Exercise.NoneOptionSettings.NoneOptDualText.Text == "Given what you know about the market, would you really buy the XXXXXXXXX you chose above?")
                    {
                        Exercise.NoneOptionSettings.NoneOptDualText.Text = "Given what you know about the XXXXXXXXX above, would you really choose the item you marked as best?";
                    }
                    break;
            }

        }

        #endregion ResponseType

        public IEnumerable<ResponseTypeViewModel> ResponseTypes { get; set; }

        public LargeSyntaxEditorControlViewModel DiscreteSelectButtonLabel { get; set; }

        private void ShowAdvancedDiscreteChoiceOptions(object obj)
        {
            Window owner = (Window)obj;
            try
            {
                Verify(owner);
            }
            catch (Exception ex)
            {
                string tabName;
                if (ex.Message == InvalidConceptsPerTaskMessage)
                {
                    tabName = "Design tab";
                }
                else
                {
                    tabName = "Format tab";
                }
                DialogService.Present(
                "Unable to open Discrete Choice Additional Settings due to errors on the " + tabName + ":\n\n" + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok);

                return;
            }

            Save();

            // Same flow as the other advanced dialogs: verify, save, then let the dialog replace
            // the task template through its callback.
            var viewModel = new AdvancedCbcDiscreteChoiceOptionsViewModel(Exercise.CBCTaskTemplate, DialogService)
            {
                PreviewableForm = PreviewableForm,
                SaveDiscreteChoiceSettings = newTaskTemplate =>
                {
                    Exercise.CBCTaskTemplate = newTaskTemplate;
                }
            };

            var window = new AdvancedCbcDiscreteChoiceOptionsWindow
            {
                Owner = owner,
                DataContext = viewModel
            };

            DialogService.Show(window);
        }

        #region Best and Worst

        public LargeSyntaxEditorControlViewModel BestButtonLabel { get; set; }

        public LargeSyntaxEditorControlViewModel WorstButtonLabel { get; set; }

        private void ShowAdvancedBestWorstChoiceOptions(object obj)
        {
            Window owner = (Window)obj;
            try
            {
                Verify(owner);
            }
            catch (Exception ex)
            {
                string tabName;
                if (ex.Message == InvalidConceptsPerTaskMessage)
                {
                    tabName = "Design tab";
                }
                else
                {
                    tabName = "Format tab";
                }
                DialogService.Present(
                "Unable to open Best-Worst Additional Settings due to errors on the " + tabName + ":\n\n" + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok);

                return;
            }

            Save();

            // The best-worst dialog edits the task template and hands back a replacement through
            // its callback.
            var viewModel = new AdvancedCbcBestWorstOptionsViewModel(Exercise.CBCTaskTemplate, DialogService)
            {
                PreviewableForm = PreviewableForm,
                SaveBestWorstSettings = newTaskTemplate =>
                {
                    Exercise.CBCTaskTemplate = newTaskTemplate;
                }
            };

            var window = new AdvancedCbcBestWorstOptionsWindow
            {
                Owner = owner,
                DataContext = viewModel
            };

            DialogService.Show(window);
        }

        #endregion Best and Worst

        #region Constant Sum

        public LargeSyntaxEditorControlViewModel ConstantSumTotalValue { get; set; }

        public BasicCommand ConstantSumTotalValueSettingsCommand { get; set; }

        /// <summary>
        /// Edits only the over and under error values of the constant sum settings. They are
        /// written back on OK, and nothing changes on cancel.
        /// </summary>
        private void ConstantSumTotalValueSettings(object obj)
        {
            _ = (Window)obj;
            using (dlgCbcConstantSumAdvancedSettings form = new dlgCbcConstantSumAdvancedSettings(DialogService))
            {
                form.ErrorOver = Exercise.ConstantSumSettings.ErrorOver;
                form.ErrorUnder = Exercise.ConstantSumSettings.ErrorUnder;

                bool? result = DialogService.Show(form);
                if (result == true)
                {
                    Exercise.ConstantSumSettings.ErrorOver = form.ErrorOver;
                    Exercise.ConstantSumSettings.ErrorUnder = form.ErrorUnder;
                }
            }
        }

        private void ShowAdvancedConstantSumOptions(object obj)
        {
            Window owner = (Window)obj;
            try
            {
                Verify(owner);
            }
            catch (Exception ex)
            {
                string tabName;
                if (ex.Message == InvalidConceptsPerTaskMessage)
                {
                    tabName = "Design tab";
                }
                else
                {
                    tabName = "Format tab";
                }
                DialogService.Present(
                "Unable to open Constant Sum Additional Settings due to errors on the " + tabName + ":\n\n" + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.Ok);

                return;
            }

            Save();

            var window = new AdvancedCbcConstantSumOptionsWindow { Owner = owner };

            // Unlike the other advanced dialogs, this one replaces the constant sum settings
            // rather than the task template.
            var viewModel = new AdvancedCbcConstantSumOptionsViewModel(Exercise.ConstantSumSettings, DialogService)
            {
                PreviewableForm = PreviewableForm,
                SaveConstantSumSettings = newSettings =>
                {
                    Exercise.ConstantSumSettings = newSettings;
                }
            };

            window.DataContext = viewModel;

            DialogService.Show(window);
        }

        #endregion Constant Sum

        /// <summary>
        /// These three flags read SelectedResponseType directly, so they require it to be non-null;
        /// the response type setter raises change notifications for all three.
        /// </summary>
        public bool IsDiscrete
        {
            get { return SelectedResponseType.ResponseTypeEnum == CbcResponseType.DISCRETE_CHOICE; }
        }
        public bool IsBestWorst
        {
            get { return SelectedResponseType.ResponseTypeEnum == CbcResponseType.BEST_WORST; }
        }
        public bool IsConstantSum
        {
            get { return SelectedResponseType.ResponseTypeEnum == CbcResponseType.CONSTANT_SUM; }
        }

        /// <summary>
        /// The column width applies only to labels shown to the left of concepts, so it is
        /// available only when labels are shown and the location is not Inside.
        /// </summary>
        public bool IsAttributeLabelColumnWidthAvailable
        {
            get
            {
                return ShowAttributeLabels && SelectedAttributeLabelLocation.Location != AttributeLabelLocation.Inside;
            }
        }

        public BasicCommand ShowAdvancedOptionsCommand { get; set; }

        #region Attribute Labels

        private bool showAttributeLabels;
        public bool ShowAttributeLabels
        {
            get
            {
                return showAttributeLabels;
            }
            set
            {
                // No change notification is raised for ShowAttributeLabels itself, only for the
                // derived availability flag.
                showAttributeLabels = value;
                RaisePropertyChanged("IsAttributeLabelColumnWidthAvailable");
            }
        }


        private AttributeLabelLocationViewModel selectedAttributeLabelLocation;
        public AttributeLabelLocationViewModel SelectedAttributeLabelLocation
        {
            get
            {
                return selectedAttributeLabelLocation;
            }
            set
            {
                selectedAttributeLabelLocation = value;
                RaisePropertyChanged("SelectedAttributeLabelLocation");
                RaisePropertyChanged("IsAttributeLabelColumnWidthAvailable");
            }
        }

        public FormattedText AttributeLabelTextFormatting { get; set; }

        public BasicCommand ShowAttributeTextFormattingCommand { get; set; }

        public string AttributeLabelsColumnWidth { get; set; }

        public FormattedText LevelTextFormatting { get; set; }

        public BasicCommand ShowLevelTextFormattingCommand { get; set; }

        #endregion Atribute Labels

        private ResponsiveDisplayModeViewModel _selectedResponsiveDisplayMode;

        public ResponsiveDisplayModeViewModel SelectedResponsiveDisplayMode
        {
            get { return _selectedResponsiveDisplayMode; }
            set { _selectedResponsiveDisplayMode = value; RaisePropertyChanged("SelectedResponsiveDisplayMode"); }
        }

        private bool _showConceptLabels;
        public bool ShowConceptLabels
        {
            get { return _showConceptLabels; }
            set
            {
                _showConceptLabels = value;

                // The warning appears only when the user turns labels on after construction;
                // turning them off, or loading a saved true value, shows nothing.
                if (!_manualSet && _showConceptLabels)
                {
                    DialogService.Present("Warning: Concept labels must be generic labels for concepts (such as \"Option 1\" \"Alternative B\", etc.) that would NOT convey specific meaning that could impact preferences for concepts.  No utility is estimated for concept labels (no Alternative Specific Constants), so it would be a big mistake to put brand names or other labels here that convey preference meaning to respondents.  The concept labels are only for helping the respondent navigate the choice tasks.",
                        "Lighthouse Studio", UserInteractionOption.Ok);
                }
            }
        }

        public BasicCommand ConceptLabelsSettingsCommand { get; set; }

        /// <summary>
        /// Mirrors of the exercise's none option, none location and concepts per task, refreshed by
        /// the event subscriptions set up in the constructor and read by Verify and the label-count
        /// code.
        /// </summary>
        private BRASATEC.ZaldeVia.Modules.ENoneAlternative.Enum _noneOption;
        private CbcNoneOptionLocation _noneLocation;
        private int _conceptsPerTask;

        #region ShelfFacingDisplay

        private bool _useShelfFacingDisplay;
        public bool UseShelfFacingDisplay
        {
            get { return _useShelfFacingDisplay; }
            set
            {
                // Without the advanced design module flag, turning the display on shows a
                // licensing message and returns. The field keeps its old value and no change event
                // is raised or published.
                if (!IsAdm && value == true)
                {
                    DialogService.Present(
                        @"'Shelf-Facing Display' is included as part of the CBC Advanced Design Module. Contact Northwind Analytics to purchase the module.",
                        "Lighthouse Studio", UserInteractionOption.Ok);

                    return;
                }

                _useShelfFacingDisplay = value;
                RaisePropertyChanged("UseShelfFacingDisplay");
                RaisePropertyChanged("IsNotShelfFacingDisplay");
                // Published after the field changes so other tabs can react to the shelf-facing
                // mode.
                EventAgg.GetEvent<CbcShelfFacingChangedEvent>().Publish(_useShelfFacingDisplay);
            }
        }

        public bool IsNotShelfFacingDisplay { get { return !UseShelfFacingDisplay; } }

        public BasicCommand ShelfFacingDisplaySettingsCommand { get; set; }

        #endregion ShelfFacingDisplay

        public BasicCommand ShowAdvancedFormattingCommand { get; set; }

        #endregion Methods
    }
}
