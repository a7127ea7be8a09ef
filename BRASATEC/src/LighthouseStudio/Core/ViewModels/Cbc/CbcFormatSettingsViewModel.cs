/*
 * Backs the format tab of a CBC exercise editor. The constructor copies exercise values into
 * bindable properties and private fields, and two event aggregator subscriptions keep concepts per
 * task and the none option current. Verify checks cross-field rules using this tab's own state and
 * throws CbcTabVerificationException tagged with TabIndex. Save writes that state back into
 * Exercise. Each command that opens an advanced dialog runs Verify, reports any failure in a
 * message box, then calls Save so the dialog starts from current values, and the dialog's results
 * reach Exercise through callbacks. Several setters have side effects: dependent property
 * notifications, warning dialogs, a published shelf-facing event, and in-place resizing of the
 * template's concept label list.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    /// <summary>
    /// Instances come only from the public constructor. It chains to the private one, so the option
    /// arrays and commands exist before exercise values are loaded and the current selections are
    /// looked up in those arrays.
    /// </summary>
    internal class CbcFormatSettingsViewModel : BindableBase, ICbcAuthoringTabViewModel
    {
        /// <summary>
        /// This text doubles as a marker. Each dialog-opening command compares a caught exception's
        /// message with it to decide whether to blame the Design tab, so Verify must throw exactly
        /// this string for the -1 case.
        /// </summary>
        private const string InvalidConceptsPerTaskMessage = "The value for Concepts per Task is not valid.";
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// True only while Verify runs inside ShelfFacingDisplaySettingsExecute. A finally block
        /// there resets it, so every other Verify call enforces the shelf sum.
        /// </summary>
        private bool _bypassShelfFacingCheck = false;

        /// <summary>
        /// Local copies of the none option and its location. The constructor seeds them from the
        /// exercise and CbcNoneOptionAndLocationEvent replaces them. Verify, UpdateConceptLabels,
        /// the dual-response check and the advanced formatting command read these copies rather
        /// than the exercise.
        /// </summary>
        private CbcNoneOptionLocation _noneLocation = default;
        /// <summary>
        /// Seeded from the exercise and replaced by each CbcConceptsPerTaskEvent. The value -1
        /// marks an invalid count: Verify rejects it and UpdateConceptLabels leaves the label list
        /// alone.
        /// </summary>
        private int _conceptsPerTask;
        private bool _showAttributeLabels;
        private bool _showConceptLabels;
        private bool _useShelfFacingDisplay;
        private CbcChoiceTaskNoneOption _noneOption = CbcChoiceTaskNoneOption.NotPresent;

        /// <summary>
        /// Builds the fixed option arrays and the commands without touching any exercise. Each
        /// response type entry is given its own advanced-options method, which becomes that entry's
        /// ShowAdvancedOptionsCommand.
        /// </summary>
        private CbcFormatSettingsViewModel()
        {
            ResponseTypes = new[]
            {
                new CbcResponseTypeViewModel(CbcChoiceTaskResponseType.PerTask, "Discrete Choice", (Action)ShowAdvancedDiscreteChoiceOptionsExecute),
                new CbcResponseTypeViewModel(CbcChoiceTaskResponseType.BestWorst, "Best-Worst Choice", ShowAdvancedBestWorstChoiceOptionsExecute),
                new CbcResponseTypeViewModel(CbcChoiceTaskResponseType.PerConcept, "Constant Sum/Chip Allocation", ShowAdvancedConstantSumOptionsExecute)
            };
            // The public constructor looks up the stored location in this array with Single, so
            // each location value an exercise can hold must appear here exactly once. The same
            // holds for the response type and display mode arrays.
            AttributeLabelLocations = new[]
            {
                new CbcAttributeLabelLocationViewModel(global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation.Left, "Left of concepts"),
                new CbcAttributeLabelLocationViewModel(global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation.Inside, "Inside concepts")
            };
            ResponsiveDisplayModes = new[]
            {
                new CbcResponsiveDisplayModeViewModel(global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode.Horizontal, "Swipe concepts horizontally"),
                new CbcResponsiveDisplayModeViewModel(global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode.Vertical, "Scroll concepts vertically"),
                new CbcResponsiveDisplayModeViewModel(global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode.None, "Maintain desktop layout")
            };

            // Has no CanExecute predicate, so it stays enabled whatever the response type is.
            ConstantSumTotalValueSettingsCommand = new DelegateCommand(ConstantSumTotalValueSettingsExecute);

            ShowAttributeTextFormattingCommand = new DelegateCommand(ShowAttributeTextFormattingExecute);
            ShowLevelTextFormattingCommand = new DelegateCommand(ShowLevelTextFormattingExecute);

            // The settings command is enabled only while concept labels are shown.
            // ObservesProperty re-evaluates it whenever the flag changes.
            ConceptLabelsSettingsCommand = new DelegateCommand(ConceptLabelsSettingsExecute,
                                                               () => ShowConceptLabels);
            ConceptLabelsSettingsCommand.ObservesProperty(() => ShowConceptLabels);

            // Enabled only while shelf-facing display is on. ObservesProperty re-queries
            // CanExecute each time the UseShelfFacingDisplay change notification is raised.
            ShelfFacingDisplaySettingsCommand = new DelegateCommand(ShelfFacingDisplaySettingsExecute,
                                                                    () => UseShelfFacingDisplay);
            ShelfFacingDisplaySettingsCommand.ObservesProperty(() => UseShelfFacingDisplay);

            ShowAdvancedFormattingCommand = new DelegateCommand(ShowAdvancedFormattingExecute);
        }

        /// <summary>
        /// Services and the exercise are stored first because the subscriptions, the lookups and
        /// the UseShelfFacingDisplay setter below all use them. The response type is assigned to
        /// its backing field rather than through the setter, so loading neither rewrites the
        /// dual-response none text nor shows the conflict warning.
        /// </summary>
        public CbcFormatSettingsViewModel(ZaldeVia.Classes.CbcExercise exercise,
                                          IPreviewableForm previewableForm,
                                          IEventAggregator eventAggregator,
                                          bool isAdm,
                                          ILighthouseProject lighthouseProject)
            : this()
        {
            _lighthouseProject = lighthouseProject;
            EventAggregator = eventAggregator;
            PreviewableForm = previewableForm;
            Exercise = exercise;
            IsAdm = isAdm;

            _noneOption = Exercise.NoneOptionSettings.NoneOption;
            _noneLocation = Exercise.NoneOptionSettings.NoneLocation;
            // The handler updates only the none fields and may warn. It does not call
            // UpdateConceptLabels, so a none-option change alone does not resize the label list
            // until concepts per task changes or the concept labels dialog opens.
            EventAggregator.GetEvent<CbcNoneOptionAndLocationEvent>().Subscribe(v =>
            {
                // Set before _noneOption is overwritten. It is true only when both the previous
                // and the new none option are something other than None, so the conflict warning
                // does not show on a switch from None.
                bool wasGood = _noneOption != CbcChoiceTaskNoneOption.NotPresent && v.NoneOption != CbcChoiceTaskNoneOption.NotPresent;
                _noneOption = v.NoneOption;
                _noneLocation = v.Location;
                if (wasGood)
                {
                    CheckDualResponseWithConstantSum();
                }
            });

            _conceptsPerTask = Exercise.ConceptsPerTask;
            // Every published value is stored, including -1. UpdateConceptLabels then resizes the
            // exercise's label list in place at once, so the exercise changes before any Save.
            EventAggregator.GetEvent<CbcConceptsPerTaskEvent>().Subscribe(v =>
            {
                _conceptsPerTask = v;
                UpdateConceptLabels();
            });
            // Single throws if the exercise holds a response type that has no entry in
            // ResponseTypes. The same applies to the label location and display mode lookups
            // below.
            _selectedResponseType = ResponseTypes.Single(v => v.ResponseType == Exercise.ResponseType);

            // Each button editor gets the template's current label object plus a callback that
            // writes edited text into the Text of whatever label the template holds at that
            // moment. Save later assigns the editor's FormattedText back to the template.
            DiscreteSelectButtonLabel = new FormattedTextEditorViewModel(
                lighthouseProject,
                "Button Text",
                Exercise.CBCTaskTemplate.DiscreteLabel,
                PreviewableForm,
                v => Exercise.CBCTaskTemplate.DiscreteLabel.Text = v,
                LanguageSyntaxSingletons.HtmlLanguage,
                true
            );

            BestButtonLabel = new FormattedTextEditorViewModel(
                lighthouseProject,
                "Best Button Text",
                Exercise.CBCTaskTemplate.BestLabel,
                PreviewableForm,
                v => Exercise.CBCTaskTemplate.BestLabel.Text = v,
                LanguageSyntaxSingletons.HtmlLanguage,
                true
            );
            WorstButtonLabel = new FormattedTextEditorViewModel(
                lighthouseProject,
                "Worst Button Text",
                Exercise.CBCTaskTemplate.WorstLabel,
                PreviewableForm,
                v => Exercise.CBCTaskTemplate.WorstLabel.Text = v,
                LanguageSyntaxSingletons.HtmlLanguage,
                true
            );

            // The total is kept on the exercise as a plain string, so it is wrapped in a new
            // FormattedText for the editor and only its Text is written back, both by the callback
            // and by Save. This editor passes false as its last argument where the three button
            // editors pass true.
            ConstantSumTotalValue = new FormattedTextEditorViewModel(
                lighthouseProject,
                "Total",
                new FormattedText("") { Text = Exercise.ConstantSumSettings.Total },
                PreviewableForm,
                v => Exercise.ConstantSumSettings.Total = v,
                LanguageSyntaxSingletons.HtmlLanguage,
                false
            );

            // These go through their setters, which raise IsAttributeLabelColumnWidthAvailable. No
            // binding is attached during construction, so that getter is not read before the
            // location is set.
            ShowAttributeLabels = Exercise.CBCTaskTemplate.IncludeAttLabels;
            SelectedAttributeLabelLocation = AttributeLabelLocations
                .Single(v => v.Location == Exercise.CBCTaskTemplate.AttributeLabelLocation);
            // The formatting objects are held by reference, not cloned. The formatting commands
            // replace these references only when their dialog returns true.
            AttributeLabelTextFormatting = Exercise.CBCTaskTemplate.AttLabels;
            AttributeLabelsColumnWidth = Exercise.CBCTaskTemplate.AttLabelWidth;

            LevelTextFormatting = Exercise.CBCTaskTemplate.LevelText;

            SelectedResponsiveDisplayMode = ResponsiveDisplayModes
                .Single(v => v.Mode == Exercise.CBCTaskTemplate.ResponsiveDisplayMode);

            // This sets the backing field directly so that loading a value of true does not show
            // the concept-label warning dialog.
            _showConceptLabels = Exercise.CBCTaskTemplate.ShowConceptLabelsChecked;
            // This goes through the setter, so a saved value of true with IsAdm false shows the
            // module notice and the property stays off.
            UseShelfFacingDisplay = Exercise.UseDifferentialShelfFacing;
        }

        public IEventAggregator EventAggregator { get; }
        public IPreviewableForm PreviewableForm { get; }
        public ZaldeVia.Classes.CbcExercise Exercise { get; }

        /// <summary>
        /// Passed into every CbcTabVerificationException that Verify throws.
        /// </summary>
        public int TabIndex => 3;

        /// <summary>
        /// Fixed at construction. The UseShelfFacingDisplay setter reads it to decide whether
        /// shelf-facing display may be switched on.
        /// </summary>
        public bool IsAdm { get; }

        /// <summary>
        /// Throws CbcTabVerificationException at the first rule that fails. Values are read from
        /// this tab's state and not from the exercise, because Save has not run yet.
        /// </summary>
        public void Verify()
        {
            // All inputs are copied into locals before any rule runs. Only the shelf sum, the
            // alternative-specific rules and the align flag are read from Exercise.
            CbcChoiceTaskNoneOption noneOption;
            CbcResponseTypeViewModel selectedResponseType;
            int conceptsPerTask;
            bool useShelfFacingDisplay;
            bool showAttributeLabels;
            global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation attributeLabelLocation;
            noneOption = _noneOption;
            selectedResponseType = _selectedResponseType;
            conceptsPerTask = _conceptsPerTask;
            useShelfFacingDisplay = _useShelfFacingDisplay;
            showAttributeLabels = _showAttributeLabels;
            attributeLabelLocation = _selectedAttributeLabelLocation.Location;
            // Always throws, so once it is called the later rules in Verify do not run. Because of
            // that order, an invalid concept count is reported ahead of every Format tab rule.
            void ThrowVerificationException(string errorMessage)
            {
                throw new CbcTabVerificationException(TabIndex, errorMessage);
            }

            // A value of -1 stands for concepts per task being invalid on the Design tab.
            // UpdateConceptLabels skips its work for the same value.
            if (conceptsPerTask == -1)
            {
                ThrowVerificationException(InvalidConceptsPerTaskMessage);
            }

            // Example: with 6 concepts per task and shelves set to 3 and 2, the sum is 5, so this
            // throws. The sum is only compared while shelf-facing display is on and no bypass is
            // active.
            if (!_bypassShelfFacingCheck &&
                useShelfFacingDisplay &&
                (conceptsPerTask != Exercise.ShelfFacingDisplaySettings.NumberOfConceptsPerRow.Sum()))
            {
                ThrowVerificationException($"In the Shelf-Facing Display settings " +
                                           $"the sum of the \"Number of Concepts per Shelf\" for each Shelf " +
                                           $"must be equal to {conceptsPerTask}, " +
                                           $"which is the number of \"Concepts per Task\" (excluding the none option) specified on the Design tab.");
            }

            // The same pair that CheckDualResponseWithConstantSum warns about while editing. Here
            // it blocks, so a dialog cannot open and the tab fails verification while both are
            // selected.
            if (noneOption == CbcChoiceTaskNoneOption.DualResponse &&
                selectedResponseType.ResponseType == CbcChoiceTaskResponseType.PerConcept)
            {
                ThrowVerificationException("The \"Dual-Response None Option\" is not compatible with the \"Constant Sum / Allocation\" response type.");
            }


            // Left-placed attribute labels need aligned rows once alternative-specific rules
            // exist. Shelf-facing display skips this check.
            if (!useShelfFacingDisplay &&
                showAttributeLabels &&
                (attributeLabelLocation == global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation.Left) &&
                (Exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0) &&
                (!Exercise.AlternativeSpecificAlign))
            {
                ThrowVerificationException(@"The current CBC Design includes Alternative-Specific rules.  You cannot check the ""Show Attribute Labels"" checkbox and select ""Left of concepts"" as your Attribute Label Location unless you check the Alternative-Specific setting on the Attributes Tab to align common attributes on the same row.");
            }
        }

        /// <summary>
        /// Writes this tab's state into Exercise. It does not write the none option, concepts per
        /// task or the concept label list. This view model only mirrors the first two and edits the
        /// list in place elsewhere.
        /// </summary>
        public void Save()
        {
            Exercise.ResponseType = _selectedResponseType.ResponseType;
            // These assign the editors' FormattedText objects to the template, replacing whatever
            // label objects it held before.
            Exercise.CBCTaskTemplate.DiscreteLabel = DiscreteSelectButtonLabel.FormattedText;
            Exercise.CBCTaskTemplate.BestLabel = BestButtonLabel.FormattedText;
            Exercise.CBCTaskTemplate.WorstLabel = WorstButtonLabel.FormattedText;
            Exercise.ConstantSumSettings.Total = ConstantSumTotalValue.FormattedText.Text;
            if (!UseShelfFacingDisplay)
            {
                Exercise.CBCTaskTemplate.IncludeAttLabels = ShowAttributeLabels;
                Exercise.CBCTaskTemplate.AttributeLabelLocation = SelectedAttributeLabelLocation.Location;
                Exercise.CBCTaskTemplate.AttLabelWidth = AttributeLabelsColumnWidth;
                Exercise.CBCTaskTemplate.AttLabels = AttributeLabelTextFormatting;
            }
            Exercise.CBCTaskTemplate.LevelText = LevelTextFormatting;
            Exercise.CBCTaskTemplate.ResponsiveDisplayMode = SelectedResponsiveDisplayMode.Mode;
            // The concept-label flag is saved, but the labels themselves are written only by
            // UpdateConceptLabels and the concept labels dialog.
            Exercise.CBCTaskTemplate.ShowConceptLabelsChecked = ShowConceptLabels;
            Exercise.UseDifferentialShelfFacing = UseShelfFacingDisplay;
            // Runs after the shelf-facing guarded block, so the attribute-label flag and location
            // are written back every time. The guard only keeps the column width and the label
            // formatting from being overwritten while shelf-facing display is on.
            Exercise.CBCTaskTemplate.IncludeAttLabels = ShowAttributeLabels;
            Exercise.CBCTaskTemplate.AttributeLabelLocation = SelectedAttributeLabelLocation.Location;
        }

        #region Response Type
        /// <summary>
        /// Pairs a response type with its display name. Its command opens that type's advanced
        /// dialog no matter which entry is currently selected.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public class CbcResponseTypeViewModel : BindableBase
        {
            public CbcResponseTypeViewModel(CbcChoiceTaskResponseType responseType,
                                            string name,
                                            Action showAdvancedOptionsAction)
            {
                ResponseType = responseType;
                Name = name;
                ShowAdvancedOptionsCommand = new DelegateCommand(showAdvancedOptionsAction);
            }

            public CbcChoiceTaskResponseType ResponseType { get; }
            public string Name { get; }
            public DelegateCommand ShowAdvancedOptionsCommand { get; }
        }

        /// <summary>
        /// A fixed array of three entries. SelectedResponseType always holds one of these same
        /// instances because the constructor finds it with Single.
        /// </summary>
        public IEnumerable<CbcResponseTypeViewModel> ResponseTypes { get; }

        private CbcResponseTypeViewModel _selectedResponseType;
        /// <summary>
        /// The three Is* notifications, the none-text swap and the conflict check all run on every
        /// set, including when SetProperty finds the value unchanged.
        /// </summary>
        public CbcResponseTypeViewModel SelectedResponseType
        {
            get => _selectedResponseType;
            set
            {
                SetProperty(ref _selectedResponseType, value);
                RaisePropertyChanged(nameof(IsDiscrete));
                RaisePropertyChanged(nameof(IsBestWorst));
                RaisePropertyChanged(nameof(IsConstantSum));
                // Setting the response type also re-checks the dual-response none conflict, so the
                // warning can appear straight after a change to constant sum.
                UpdateDefaultNoneTextIfStillDefault();
                CheckDualResponseWithConstantSum();
            }
        }
        /// <summary>
        /// The constructor always loads a non-null selection through Single, so these getters can
        /// dereference SelectedResponseType without a check.
        /// </summary>
        public bool IsDiscrete => SelectedResponseType.ResponseType == CbcChoiceTaskResponseType.PerTask;
        public bool IsBestWorst => SelectedResponseType.ResponseType == CbcChoiceTaskResponseType.BestWorst;
        public bool IsConstantSum => SelectedResponseType.ResponseType == CbcChoiceTaskResponseType.PerConcept;
        #endregion

        #region Discrete Select
        public FormattedTextEditorViewModel DiscreteSelectButtonLabel { get; }

        /// <summary>
        /// Follows the same steps as the other dialog commands: run Verify, show any error with a
        /// tab name and stop, otherwise call Save and open the dialog. The catch takes any
        /// exception type, and every message other than the concepts-per-task one is reported
        /// against the Format tab.
        /// </summary>
        private void ShowAdvancedDiscreteChoiceOptionsExecute()
        {
            try
            {
                Verify();
            }
            catch (Exception ex)
            {
                string errorMessage = "Unable to open Discrete Choice Additional Settings due to errors on the ";
                // The tab name is picked by comparing the message text with the constant. If the
                // concepts-per-task message is reworded anywhere except in
                // InvalidConceptsPerTaskMessage, this error gets reported against the Format tab.
                string tabName = ex.Message == InvalidConceptsPerTaskMessage ? "Design tab" : "Format tab";
                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                return;
            }
            // Save runs before the dialog opens so that the dialog starts from the current tab
            // values and not from stale exercise values.
            Save();

            // The dialog is built from the template as it stands after Save. Its callback replaces
            // Exercise.CBCTaskTemplate with the object it hands back, and the label editors'
            // callbacks then write into that new template because they read it at call time.
            var viewModel = new AdvancedCbcDiscreteChoiceOptionsViewModel(Exercise.CBCTaskTemplate, _lighthouseProject)
            {
                PreviewableForm = PreviewableForm,
                SaveDiscreteChoiceSettings = v => Exercise.CBCTaskTemplate = v
            };

            var view = new AdvancedCbcDiscreteChoiceOptionsWindow
            {
                DataContext = viewModel
            };
            // The return value of Show is ignored. Any changes reach the exercise only through the
            // callback set above.
            LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
        }
        #endregion

        #region Best-Worst Choice
        public FormattedTextEditorViewModel BestButtonLabel { get; }
        public FormattedTextEditorViewModel WorstButtonLabel { get; }

        /// <summary>
        /// Uses the same verify, report, save and open steps as the discrete-choice command, with
        /// its own message prefix and dialog.
        /// </summary>
        private void ShowAdvancedBestWorstChoiceOptionsExecute()
        {
            try
            {
                Verify();
            }
            catch (Exception ex)
            {
                string errorMessage = "Unable to open Best-Worst Additional Settings due to errors on the ";
                string tabName = ex.Message == InvalidConceptsPerTaskMessage ? "Design tab" : "Format tab";

                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                return;
            }
            Save();

            // The callback replaces the whole template, just as the discrete-choice dialog does.
            var viewModel = new AdvancedCbcBestWorstOptionsViewModel(Exercise.CBCTaskTemplate, _lighthouseProject)
            {
                PreviewableForm = PreviewableForm,
                SaveBestWorstSettings = v => Exercise.CBCTaskTemplate = v
            };

            var view = new AdvancedCbcBestWorstOptionsWindow
            {
                DataContext = viewModel
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
        }
        #endregion

        #region Constant Sum
        public FormattedTextEditorViewModel ConstantSumTotalValue { get; }

        public DelegateCommand ConstantSumTotalValueSettingsCommand { get; }
        /// <summary>
        /// Unlike the other dialog commands, this one skips Verify and Save and edits the
        /// exercise's error limits directly. They are copied from the form only on a true result.
        /// </summary>
        private void ConstantSumTotalValueSettingsExecute()
        {
            // The form is seeded with the current limits and disposed when the using block ends,
            // after its values have been read.
            using (var form = new CbcConstantSumAdvancedSettingsForm(_lighthouseProject)
            {
                ErrorOver = Exercise.ConstantSumSettings.ErrorOver,
                ErrorUnder = Exercise.ConstantSumSettings.ErrorUnder
            })
            {
                // A null result from Show counts as cancel, so the error limits stay as they were.
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) ?? false)
                {
                    Exercise.ConstantSumSettings.ErrorOver = form.ErrorOver;
                    Exercise.ConstantSumSettings.ErrorUnder = form.ErrorUnder;
                }
            }
        }

        /// <summary>
        /// Verifies and saves first, like the other dialog commands, so the Total typed on this tab
        /// is already in ConstantSumSettings when the dialog reads it.
        /// </summary>
        private void ShowAdvancedConstantSumOptionsExecute()
        {
            try
            {
                Verify();
            }
            catch (Exception ex)
            {
                string errorMessage = "Unable to open Constant Sum Additional Settings due to errors on the ";
                string tabName = ex.Message == InvalidConceptsPerTaskMessage ? "Design tab" : "Format tab";

                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                return;
            }

            Save();

            // The callback replaces Exercise.ConstantSumSettings as a whole.
            // ConstantSumTotalValue's editor callback writes into whatever settings object the
            // exercise holds when it runs.
            var viewModel = new AdvancedCbcConstantSumOptionsViewModel(_lighthouseProject,
                                                                       Exercise.ConstantSumSettings)
            {
                PreviewableForm = PreviewableForm,
                SaveConstantSumSettings = v => Exercise.ConstantSumSettings = v
            };

            var view = new AdvancedCbcConstantSumOptionsWindow
            {
                DataContext = viewModel
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
        }
        #endregion

        #region Display of Attributes
        /// <summary>
        /// Unlike ShowConceptLabels, this setter shows no dialog. The column-width flag is raised
        /// because it depends on this value.
        /// </summary>
        public bool ShowAttributeLabels
        {
            get => _showAttributeLabels;
            set
            {
                SetProperty(ref _showAttributeLabels, value);
                RaisePropertyChanged(nameof(IsAttributeLabelColumnWidthAvailable));
            }
        }

        /// <summary>
        /// Pairs a label location with its display text for the location selector.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public class CbcAttributeLabelLocationViewModel
        {
            public CbcAttributeLabelLocationViewModel(global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation location,
                                                      string name)
            {
                Location = location;
                Name = name;
            }

            public global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation Location { get; }
            public string Name { get; }
        }

        /// <summary>
        /// Holds two entries, Left and Inside. The stored location is matched against them with
        /// Single.
        /// </summary>
        public IEnumerable<CbcAttributeLabelLocationViewModel> AttributeLabelLocations { get; }

        private CbcAttributeLabelLocationViewModel _selectedAttributeLabelLocation;
        public CbcAttributeLabelLocationViewModel SelectedAttributeLabelLocation
        {
            get => _selectedAttributeLabelLocation;
            set
            {
                // The column width only applies to labels placed left of the concepts, so a
                // location change refreshes that flag.
                SetProperty(ref _selectedAttributeLabelLocation, value);
                RaisePropertyChanged(nameof(IsAttributeLabelColumnWidthAvailable));
            }
        }

        /// <summary>
        /// An auto property, so replacing it raises no change notification. Save copies the
        /// reference to the template only while shelf-facing display is off.
        /// </summary>
        public FormattedText AttributeLabelTextFormatting { get; set; }

        public DelegateCommand ShowAttributeTextFormattingCommand { get; }

        private void ShowAttributeTextFormattingExecute()
        {
            var form = new FormattedTextStyleSettingsForm();
            // A clone is passed so that cancelling the form leaves the current formatting
            // untouched.
            form.Initialize(AttributeLabelTextFormatting.Clone(), null, true);
            // Only a true result replaces the formatting. False or null discards the edited clone.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) ?? false)
            {
                AttributeLabelTextFormatting = form.FormattedText;
            }
        }

        /// <summary>
        /// Example: with labels shown and location Left the result is true. With location Inside,
        /// or with labels hidden, it is false.
        /// </summary>
        public bool IsAttributeLabelColumnWidthAvailable => ShowAttributeLabels && (SelectedAttributeLabelLocation.Location != global::LighthouseStudio.Core.Abstractions.CbcAttributeLabelLocation.Inside);

        /// <summary>
        /// Kept as the string loaded from the template. Neither this setter nor Verify checks it as
        /// a number.
        /// </summary>
        private string _attributeLabelsColumnWidth;
        public string AttributeLabelsColumnWidth
        {
            get => _attributeLabelsColumnWidth;
            set => SetProperty(ref _attributeLabelsColumnWidth, value);
        }
        #endregion

        /// <summary>
        /// Loaded from and saved to the template unconditionally, regardless of shelf-facing
        /// display.
        /// </summary>
        public FormattedText LevelTextFormatting { get; set; }

        public DelegateCommand ShowLevelTextFormattingCommand { get; }

        private void ShowLevelTextFormattingExecute()
        {
            var form = new FormattedTextStyleSettingsForm();
            // Same clone-then-replace pattern as the attribute formatting, so a cancelled form
            // leaves LevelTextFormatting as it was.
            form.Initialize(LevelTextFormatting.Clone(), null, true);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) ?? false)
            {
                LevelTextFormatting = form.FormattedText;
            }
        }

        /// <summary>
        /// Pairs a responsive display mode with its display text.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public class CbcResponsiveDisplayModeViewModel
        {
            public CbcResponsiveDisplayModeViewModel(global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode mode,
                                                     string name)
            {
                Mode = mode;
                Name = name;
            }

            public global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode Mode { get; }
            public string Name { get; }
        }

        /// <summary>
        /// Holds three entries. The stored mode is matched against them with Single, so any other
        /// mode value throws in the constructor.
        /// </summary>
        public IEnumerable<CbcResponsiveDisplayModeViewModel> ResponsiveDisplayModes { get; }

        private CbcResponsiveDisplayModeViewModel _selectedResponsiveDisplayMode;
        public CbcResponsiveDisplayModeViewModel SelectedResponsiveDisplayMode
        {
            get => _selectedResponsiveDisplayMode;
            set
            {
                // Raises no dependent notifications. Save copies the selected Mode into the
                // template.
                SetProperty(ref _selectedResponsiveDisplayMode, value);
            }
        }

        public bool ShowConceptLabels
        {
            get => _showConceptLabels;
            set
            {
                // The flag is stored before the warning appears, so the dialog is only a notice
                // and cannot undo the change. ConceptLabelsSettingsCommand re-queries CanExecute
                // through ObservesProperty.
                SetProperty(ref _showConceptLabels, value);

                // The warning shows every time the property is set to true, including repeated
                // sets.
                if (_showConceptLabels)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Warning: Concept labels must be generic labels for concepts (such as \"Option 1\" \"Alternative B\", etc.) that would NOT convey specific meaning that could impact preferences for concepts.  No utility is estimated for concept labels (no Alternative Specific Constants), so it would be a big mistake to put brand names or other labels here that convey preference meaning to respondents.  The concept labels are only for helping the respondent navigate the choice tasks.", "Lighthouse Studio",
                                                     UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                }
            }
        }

        public DelegateCommand ConceptLabelsSettingsCommand { get; }
        /// <summary>
        /// Reachable only while ShowConceptLabels is true, because of the command's CanExecute.
        /// </summary>
        private void ConceptLabelsSettingsExecute()
        {
            try
            {
                Verify();
            }
            catch (Exception ex)
            {
                string errorMessage = "Unable to open Concept Labels Settings due to errors on the ";
                string tabName = ex.Message == InvalidConceptsPerTaskMessage ? "Design tab" : "Format tab";

                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                return;
            }
            // Save runs first, and then UpdateConceptLabels matches the exercise's stored label
            // list to the current concept count before that list is shown.
            Save();
            UpdateConceptLabels();

            // A traditional none option counts as an extra concept unless it sits outside the
            // concepts. For example, 4 concepts plus a none option inside them gives 5 labels.
            int conceptCount = _conceptsPerTask + (_noneOption == CbcChoiceTaskNoneOption.Present && Exercise.NoneOptionSettings.NoneLocation != CbcNoneOptionLocation.OutsideConcept ? 1 : 0);

            // Default labels are generated only when the list is empty. An existing list is left
            // as it is, apart from the resizing that UpdateConceptLabels already did above.
            if (!Exercise.CBCTaskTemplate.ConceptLabels.Any())
            {
                for (int i = 0; i < conceptCount; i++)
                {
                    Exercise.CBCTaskTemplate.ConceptLabels.Add($"Option {i + 1}");
                }
            }

            // The form receives the live list, the count and a callback that writes the repeat
            // flag, labels and formatting into the template. On a true result the form's final
            // values are written again. On cancel, anything the callback already wrote is not
            // undone here.
            using (var form = new CbcConceptLabelsForm())
            {
                form.Initialize(_lighthouseProject,
                                Exercise.CBCTaskTemplate.RepeatConceptLabels,
                                Exercise.CBCTaskTemplate.ConceptLabelsFormatting,
                                Exercise.CBCTaskTemplate.ConceptLabels,
                                conceptCount,
                                PreviewableForm,
                                (repeatLabels, labels, formatting) =>
                                {
                                    Exercise.CBCTaskTemplate.RepeatConceptLabels = repeatLabels;
                                    // ToList builds a new list, so the template does not keep a
                                    // reference to the form's own sequence.
                                    Exercise.CBCTaskTemplate.ConceptLabels = labels.ToList();
                                    Exercise.CBCTaskTemplate.ConceptLabelsFormatting = formatting;
                                });

                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) ?? false)
                {
                    Exercise.CBCTaskTemplate.RepeatConceptLabels = form.RepeatConceptLabels;
                    Exercise.CBCTaskTemplate.ConceptLabelsFormatting = form.ConceptLabelsFormatting;
                    // Also copied with ToList, so later in-place resizing by UpdateConceptLabels
                    // does not touch the form's collection.
                    Exercise.CBCTaskTemplate.ConceptLabels = form.ConceptLabels.ToList();
                }
            }
        }

        public bool UseShelfFacingDisplay
        {
            get => _useShelfFacingDisplay;
            set
            {
                // Turning the setting on without the advanced module shows a notice and leaves the
                // value unchanged. Turning it off is always allowed.
                if (!IsAdm && value == true)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("'Shelf-Facing Display' is included as part of the CBC Advanced Design Module. Contact Northwind Software to purchase the module.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                    return;
                }

                SetProperty(ref _useShelfFacingDisplay, value);
                // The event is published even when SetProperty found no change.
                EventAggregator.GetEvent<CbcShelfFacingChangedEvent>().Publish(_useShelfFacingDisplay);
            }
        }

        public DelegateCommand ShelfFacingDisplaySettingsCommand { get; }
        /// <summary>
        /// Reachable only while UseShelfFacingDisplay is true, through the command's CanExecute.
        /// </summary>
        private void ShelfFacingDisplaySettingsExecute()
        {
            try
            {
                // The shelf sum check is switched off for this dialog, because the dialog is where
                // the per-shelf concept counts get edited. The finally block clears the flag on
                // every path, so the next Verify checks the sum again.
                _bypassShelfFacingCheck = true;
                Verify();
            }
            catch (Exception ex)
            {
                string errorMessage = "Unable to open Shelf-Facing Display Settings due to errors on the ";
                string tabName = ex.Message == InvalidConceptsPerTaskMessage ? "Design tab" : "Format tab";

                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                return;
            }
            finally
            {
                _bypassShelfFacingCheck = false;
            }
            // Save runs only after a successful Verify. The finally block has already cleared the
            // bypass by this point.
            Save();

            // Gets the concept count without the none option, which matches the total that the
            // shelf sum check compares against.
            var viewModel = new ShelfFacingDisplayOptionsViewModel(Exercise.ShelfFacingDisplaySettings, _conceptsPerTask)
            {
                PreviewableForm = PreviewableForm,
                SaveShelfFacingDisplaySettings = v => Exercise.ShelfFacingDisplaySettings = v
            };

            var view = new ShelfFacingDisplayOptionsWindow
            {
                DataContext = viewModel
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
        }

        public DelegateCommand ShowAdvancedFormattingCommand { get; }
        /// <summary>
        /// Follows the same verify, report, save and open steps as the other advanced dialogs.
        /// </summary>
        private void ShowAdvancedFormattingExecute()
        {
            try
            {
                Verify();
            }
            catch (Exception ex)
            {
                string errorMessage = "Unable to open Additional Formatting due to errors on the ";
                string tabName = ex.Message == InvalidConceptsPerTaskMessage ? "Design tab" : "Format tab";

                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage + tabName + ":\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
                return;
            }
            Save();

            // The constructor receives whether shelf-facing display is off, the concept count
            // without any none option, and whether a traditional none option sits in the
            // last-concept position. All three come from this view model's fields.
            var viewModel = new AdvancedCbcFormattingOptionsViewModel(_lighthouseProject,
                                                                      Exercise.CBCTaskTemplate,
                                                                      !UseShelfFacingDisplay,
                                                                      _conceptsPerTask,
                                                                      _noneOption == CbcChoiceTaskNoneOption.Present && _noneLocation == CbcNoneOptionLocation.LastConcept)
            {
                PreviewableForm = PreviewableForm,
                SaveAdvancedFormattingSettings = v => Exercise.CBCTaskTemplate = v
            };

            var view = new AdvancedCbcFormattingOptionsWindow
            {
                DataContext = viewModel
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
        }


        /// <summary>
        /// Only warns and changes neither setting. It is called from the response type setter and
        /// from the none-option subscription, and Verify enforces the same pair as an error.
        /// </summary>
        private void CheckDualResponseWithConstantSum()
        {
            if (_noneOption == CbcChoiceTaskNoneOption.DualResponse &&
                    SelectedResponseType.ResponseType == CbcChoiceTaskResponseType.PerConcept)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The \"Dual-Response None Option\" is not compatible with the \"Constant Sum / Allocation\" response type.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information_Circle_16);
            }
        }

        /// <summary>
        /// Edits Exercise.CBCTaskTemplate.ConceptLabels in place rather than replacing the list.
        /// Example of the add branch: with 4 concepts, no none option and 2 labels, diff is 2, so
        /// "Option 3" and "Option 4" are appended.
        /// </summary>
        private void UpdateConceptLabels()
        {
            // A count of -1 leaves the list untouched. A later valid count resizes it.
            if (_conceptsPerTask != -1)
            {
                List<string> labels;
                int conceptCountAdjustment;
                labels = Exercise.CBCTaskTemplate.ConceptLabels;
                // A traditional none option adds one label unless it sits outside the concepts. A
                // dual-response or absent none option adds nothing.
                conceptCountAdjustment = _noneOption == CbcChoiceTaskNoneOption.Present && _noneLocation != CbcNoneOptionLocation.OutsideConcept ? 1 : 0;
                // Positive means labels are missing and defaults numbered from the current count
                // are added. Negative means labels are removed from the end. Example: with 3
                // concepts, a traditional inside none option and 6 labels, diff is -2, so the last
                // two labels are removed.
                int diff = _conceptsPerTask + conceptCountAdjustment - labels.Count;
                if (diff > 0)
                {
                    while (diff-- > 0)
                    {
                        // Numbering continues from the current count, so existing labels, custom
                        // or default, keep their positions and text.
                        labels.Add($"Option {labels.Count + 1}");
                    }
                    // Nothing is left to trim once labels have been added, so the method returns
                    // early.
                    return;
                }
                if (diff < 0)
                {
                    while (diff++ < 0)
                    {
                        // Removal is always from the end, so the labels that remain keep their
                        // order.
                        labels.RemoveAt(labels.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Called from the SelectedResponseType setter. Discrete choice and constant sum share one
        /// default dual-response text and best-worst uses the other; the text is changed only while
        /// it still equals the default for the other group.
        /// </summary>
        private void UpdateDefaultNoneTextIfStillDefault()
        {
            // Any response type without a case here leaves the text unchanged.
            switch (SelectedResponseType.ResponseType)
            {
                case CbcChoiceTaskResponseType.PerTask:
                case CbcChoiceTaskResponseType.PerConcept:
                    // Swaps the dual-response none text only when it still matches the default
                    // text for the other response type. Text the author has customised is left
                    // alone.
                    if (Exercise.NoneOptionSettings.NoneOptDualText.Text
                        == @"Given what you know about the XXXXXXXXX above, would you really choose the item you marked as best?")
                    {
                        Exercise.NoneOptionSettings.NoneOptDualText.Text = @"Given what you know about the market, would you really buy the XXXXXXXXX you chose above?";
                    }
                    break;
                // Mirrors the case above, but in the opposite direction: it swaps in the
                // best-worst default only when the text still equals the default used by the other
                // two types.
                case CbcChoiceTaskResponseType.BestWorst:
                    if (Exercise.NoneOptionSettings.NoneOptDualText.Text
                        == @"Given what you know about the market, would you really buy the XXXXXXXXX you chose above?")
                    {
                        Exercise.NoneOptionSettings.NoneOptDualText.Text = @"Given what you know about the XXXXXXXXX above, would you really choose the item you marked as best?";
                    }
                    break;
            }
        }
    }
}
