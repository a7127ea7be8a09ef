/*
 * Backs a dialog for the advanced layout settings of a CBC task template. The constructor clones
 * the template and seeds one bound view model per setting from the clone, so edits stay in the
 * dialog until a command writes them out. Preview validates, copies the entries into the clone
 * with InternalSave, hands the clone to SaveAdvancedFormattingSettings and shows the preview. Save
 * validates and copies the same entries into the original template. Cancel hands the original back
 * through the callback. SaveAdvancedFormattingSettings and PreviewableForm are assigned after
 * construction; while either is null, Preview shows nothing and Cancel skips the callback.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class AdvancedCbcFormattingOptionsViewModel : BindableBase
    {
        #region Variables

        /// <summary>
        /// Working copy that Preview fills and passes to the callback; the numeric, color and label
        /// editors are seeded from its values.
        /// </summary>
        private readonly CbcTaskTemplate _clonedTaskTemplate;
        /// <summary>
        /// The caller's template: Save writes into it, and Cancel passes it back through the
        /// callback without changing it.
        /// </summary>
        private readonly CbcTaskTemplate _originalTaskTemplate;

        private FormattedTextEditorViewModel _topCornerLabel;
        private FormattedTextEditorViewModel _bottomCornerLabel;
        private bool _isNotShelfFacingDisplay;

        #endregion

        #region Constructor

        /// <summary>
        /// Every setting is seeded from the clone, not the original. MaxConceptsPerRow allows 1 up
        /// to conceptsPerTask, plus one when the traditional None option is placed as the last
        /// concept. For example, conceptsPerTask 3 with the flag set gives a range of 1..4, and
        /// without the flag 1..3. Widths, borders and padding allow 0..99999, SpaceBetweenRows
        /// allows 1..99999 and SpaceBetweenConcepts allows 0..100.
        /// </summary>
        public AdvancedCbcFormattingOptionsViewModel(ILighthouseProject lighthouseProject, CbcTaskTemplate taskTemplate,
                                                     bool isNotShelfFacingDisplay, int conceptsPerTask,
                                                     bool isTraditionalNoneAndNoneLocationAsLastConcept)
        {
            _originalTaskTemplate = taskTemplate;
            _clonedTaskTemplate = taskTemplate.Clone();

            IsNotShelfFacingDisplay = isNotShelfFacingDisplay;
            DisplayConceptsOnMultipleRows = _clonedTaskTemplate.DisplayConceptsOnMultipleRows;
            MaxConceptsPerRow = new ValidatingNumericSettingViewModel<int>(minValue: 1,
                                    maxValue: conceptsPerTask +
                                              (isTraditionalNoneAndNoneLocationAsLastConcept ? 1 : 0))
            {
                Value = _clonedTaskTemplate.MaxConceptsPerRow
            };
            SpaceBetweenRows = new ValidatingNumericSettingViewModel<int>(minValue: 1, maxValue: 99999)
            {
                Value = _clonedTaskTemplate.SpaceBetweenRows
            };
            UseAlternatingBackgroundColors = _clonedTaskTemplate.UseAlternatingBackgroundColors;
            // The parse result is ignored, so whatever the out value holds after a failed parse
            // becomes the picker's Color.
            _clonedTaskTemplate.AlternatingColor1.TryHexToNullableColor(out var color1Value);
            AlternatingColor1 = new ColorPickerControlViewModel { Color = color1Value };
            _clonedTaskTemplate.AlternatingColor2.TryHexToNullableColor(out var color2Value);
            AlternatingColor2 = new ColorPickerControlViewModel { Color = color2Value };
            // The lambda reads the TopCornerLabel property when it is invoked rather than when it
            // is created, so it reaches the editor that this statement assigns.
            TopCornerLabel = new FormattedTextEditorViewModel(lighthouseProject, "Top Corner Label",
                                 _clonedTaskTemplate.TopCornerLabel, PreviewableForm,
                                 newValue => { TopCornerLabel.FormattedText.Text = newValue; },
                                 language: LanguageSyntaxSingletons.HtmlLanguage);
            BottomCornerLabel = new FormattedTextEditorViewModel(lighthouseProject, "Bottom Corner Label",
                                    _clonedTaskTemplate.BottomCornerLabel, PreviewableForm,
                                    newValue => { BottomCornerLabel.FormattedText.Text = newValue; },
                                    language: LanguageSyntaxSingletons.HtmlLanguage);
            QuestionWidth = new ValidatingNumericSettingViewModel<int>(minValue: 0, maxValue: 99999)
            {
                Value = _clonedTaskTemplate.QuestionWidth
            };
            TaskWidth = new ValidatingNumericSettingViewModel<int>(minValue: 0, maxValue: 99999)
            {
                Value = _clonedTaskTemplate.TaskWidth
            };
            SpaceBetweenConcepts = new ValidatingNumericSettingViewModel<int>(minValue: 0, maxValue: 100)
            {
                Value = _clonedTaskTemplate.SpaceBetweenConcepts
            };
            ConceptBorder = new ValidatingNumericSettingViewModel<int>(minValue: 0, maxValue: 99999)
            {
                Value = _clonedTaskTemplate.ConceptBorder
            };
            LevelBorder = new ValidatingNumericSettingViewModel<int>(minValue: 0, maxValue: 99999)
            {
                Value = _clonedTaskTemplate.LevelBorder
            };
            CellPadding = new ValidatingNumericSettingViewModel<int>(minValue: 0, maxValue: 99999)
            {
                Value = _clonedTaskTemplate.CellPadding
            };
            PreviewCommand = new DelegateCommand(Preview);
            CloseWindowSaveCommand = new DelegateCommand(Save);
            CloseWindowCancelCommand = new DelegateCommand(Cancel);
        }

        #endregion

        #region Properties

        public string HelpContextId => "cbc-format-settings";

        public bool IsNotShelfFacingDisplay
        {
            get => _isNotShelfFacingDisplay;
            set
            {
                _isNotShelfFacingDisplay = value;
                RaisePropertyChanged(nameof(IsNotShelfFacingDisplay));
            }
        }

        public bool IsShelfFacingDisplay => !IsNotShelfFacingDisplay;

        public bool DisplayConceptsOnMultipleRows { get; set; }

        public ValidatingNumericSettingViewModel<int> MaxConceptsPerRow { get; set; }

        public ValidatingNumericSettingViewModel<int> SpaceBetweenRows { get; set; }

        public bool UseAlternatingBackgroundColors { get; set; }

        public ColorPickerControlViewModel AlternatingColor1 { get; set; }

        public ColorPickerControlViewModel AlternatingColor2 { get; set; }

        public FormattedTextEditorViewModel TopCornerLabel
        {
            get => _topCornerLabel;
            set
            {
                _topCornerLabel = value;
                RaisePropertyChanged(nameof(TopCornerLabel));
            }
        }

        public FormattedTextEditorViewModel BottomCornerLabel
        {
            get => _bottomCornerLabel;
            set
            {
                _bottomCornerLabel = value;
                RaisePropertyChanged(nameof(BottomCornerLabel));
            }
        }

        public ValidatingNumericSettingViewModel<int> QuestionWidth { get; set; }

        public ValidatingNumericSettingViewModel<int> TaskWidth { get; set; }

        public ValidatingNumericSettingViewModel<int> SpaceBetweenConcepts { get; set; }

        public ValidatingNumericSettingViewModel<int> ConceptBorder { get; set; }

        public ValidatingNumericSettingViewModel<int> LevelBorder { get; set; }

        public ValidatingNumericSettingViewModel<int> CellPadding { get; set; }

        public DelegateCommand PreviewCommand { get; set; }

        public DelegateCommand CloseWindowSaveCommand { get; set; }

        public DelegateCommand CloseWindowCancelCommand { get; set; }

        /// <summary>
        /// Receives a template to apply: the filled clone on Preview and the original on Cancel.
        /// Save does not call it and writes into the original directly.
        /// </summary>
        public Action<CbcTaskTemplate> SaveAdvancedFormattingSettings { get; internal set; }

        /// <summary>
        /// Host form that is verified, saved and asked to show the preview. When it is null,
        /// Preview stops after its own validation.
        /// </summary>
        public IPreviewableForm PreviewableForm { get; internal set; }

        #endregion

        #region Methods

        /// <summary>
        /// Uses the strict Verify, so an empty numeric entry blocks a preview even though Save
        /// accepts it. The form's own Save runs before the clone is filled and pushed, and
        /// ShowPreview runs last. Any exception on this path is shown in an error dialog instead of
        /// leaving the command.
        /// </summary>
        private void Preview()
        {
            try
            {
                if (!Verify())
                {
                    return;
                }
                if (PreviewableForm?.Verify() == true)
                {
                    PreviewableForm.Save();
                    InternalSave(_clonedTaskTemplate);
                    SaveAdvancedFormattingSettings?.Invoke(_clonedTaskTemplate);
                    PreviewableForm.ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message: "The following preview error occurred:\n\n" + ex.Message,
                    title: "Lighthouse Studio",
                    option: UserInteractionOption.OK,
                    icon: UserInteractionIcon.Error,
                    parameter: null);
            }
        }

        /// <summary>
        /// Copies the dialog state into the given template as strings. Each numeric setting writes
        /// its ValidatedValue as text, or "" when that is null; for example, a MaxConceptsPerRow of
        /// 4 becomes "4". Colors are converted back to text with NullableColorToHex, and the label
        /// properties receive the editors' FormattedText objects.
        /// </summary>
        private void InternalSave(CbcTaskTemplate taskTemplateToSave)
        {
            taskTemplateToSave.DisplayConceptsOnMultipleRows = DisplayConceptsOnMultipleRows;
            taskTemplateToSave.MaxConceptsPerRow = MaxConceptsPerRow.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.SpaceBetweenRows = SpaceBetweenRows.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.UseAlternatingBackgroundColors = UseAlternatingBackgroundColors;
            taskTemplateToSave.AlternatingColor1 = AlternatingColor1.Color.NullableColorToHex(string.Empty);
            taskTemplateToSave.AlternatingColor2 = AlternatingColor2.Color.NullableColorToHex(string.Empty);
            taskTemplateToSave.TopCornerLabel = TopCornerLabel.FormattedText;
            taskTemplateToSave.BottomCornerLabel = BottomCornerLabel.FormattedText;
            taskTemplateToSave.QuestionWidth = QuestionWidth.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.TaskWidth = TaskWidth.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.SpaceBetweenConcepts = SpaceBetweenConcepts.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.ConceptBorder = ConceptBorder.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.LevelBorder = LevelBorder.ValidatedValue?.ToString() ?? "";
            taskTemplateToSave.CellPadding = CellPadding.ValidatedValue?.ToString() ?? "";
        }

        /// <summary>
        /// Gathers every invalid numeric setting into one message so the user sees all problems at
        /// once; returns false whenever any message was collected. With allowEmpty, an empty entry
        /// passes, since InternalSave writes it as "", the template's value for "not set".
        /// </summary>
        private bool Verify(bool allowEmpty = false)
        {
            // A setting is invalid when IsValid is false, except that with allowEmpty a blank or
            // whitespace-only Value is let through. For example, an empty QuestionWidth fails for
            // Preview but passes for Save.
            bool IsInvalid(ValidatingNumericSettingViewModel<int> setting) =>
                !setting.IsValid && !(allowEmpty && string.IsNullOrWhiteSpace(setting.Value));

            var sb = new StringBuilder();
            if (IsInvalid(MaxConceptsPerRow))
            {
                sb.Append("The value for Max Concepts Per Row cannot be saved:\n\n" + MaxConceptsPerRow.Error);
            }
            if (IsInvalid(SpaceBetweenRows))
            {
                // Puts a newline between one message and the next, so the first message has no
                // leading separator.
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Space Between Rows cannot be saved:\n\n" + SpaceBetweenRows.Error);
            }
            if (IsInvalid(QuestionWidth))
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Question Width cannot be saved:\n\n" + QuestionWidth.Error);
            }
            if (IsInvalid(TaskWidth))
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Task Width cannot be saved:\n\n" + TaskWidth.Error);
            }
            if (IsInvalid(SpaceBetweenConcepts))
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Space Between Concepts cannot be saved:\n\n" + SpaceBetweenConcepts.Error);
            }
            if (IsInvalid(ConceptBorder))
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Concept Border cannot be saved:\n\n" + ConceptBorder.Error);
            }
            if (IsInvalid(LevelBorder))
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Level Border cannot be saved:\n\n" + LevelBorder.Error);
            }
            if (IsInvalid(CellPadding))
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append("The value for Cell Padding cannot be saved:\n\n" + CellPadding.Error);
            }
            // Any collected text means at least one setting failed, and all failures are shown
            // together in one error dialog before returning false.
            if (sb.Length > 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService
                    .Present(sb.ToString(),
                        title: "Lighthouse Studio",
                        option: UserInteractionOption.OK,
                        icon: UserInteractionIcon.Error,
                        parameter: null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Save calls Verify first, so invalid entries block the close instead of being written
        /// through InternalSave; empty entries are saved as "".
        /// </summary>
        private void Save()
        {
            if (!Verify(allowEmpty: true))
            {
                return;
            }
            // Writes into the caller's original template rather than going through
            // SaveAdvancedFormattingSettings, then closes the dialog with a true result.
            InternalSave(_originalTaskTemplate);
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        /// <summary>
        /// Pushes the original template back through the callback, in place of any clone a preview
        /// applied, then closes with a false result. No dialog entries are written anywhere.
        /// </summary>
        private void Cancel()
        {
            SaveAdvancedFormattingSettings?.Invoke(_originalTaskTemplate);
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion
    }
}
