using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using System;
using BRASATEC.Desktop.Application.Abstractions;
using ActiproSoftware.SyntaxEditor;
using Microsoft.Win32;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.LighthouseStudio.Interfaces;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Dialog state for point-allocation settings. It uses the same clone/original split as the
    /// best/worst dialog: Preview writes the clone, Save writes the original, and Cancel re-sends
    /// the original.
    /// </summary>
    public class AdvancedCbcConstantSumOptionsViewModel : BindableBase
    {
        #region Public Properties

        public string HelpContextId { get { return "cbc-format-settings"; } }

        /// <summary>
        /// Gets or sets the alignment options.
        /// </summary>
        /// <value>The alignment options.</value>
        public IEnumerable<HorizontalAlignmentViewModel> AlignmentOptions { get; set; } = new[]
        {
            new HorizontalAlignmentViewModel {AlignmentEnum = ElementAlignment.LEFT, Name = "Left"},
            new HorizontalAlignmentViewModel {AlignmentEnum = ElementAlignment.CENTER, Name = "Center"},
            new HorizontalAlignmentViewModel {AlignmentEnum = ElementAlignment.RIGHT, Name = "Right"},
        };

        /// <summary>
        /// Gets or sets the preview command.
        /// </summary>
        /// <value>The preview command.</value>
        public DelegateCommand PreviewCommand { get; set; }

        /// <summary>
        /// Gets or sets the previewable form.
        /// </summary>
        /// <value>The previewable form.</value>
        public IPreviewableForm PreviewableForm { get; set; }

        /// <summary>
        /// Gets or sets the save function.
        /// </summary>
        /// <value>The save function.</value>
        public Action<CbcConstantSumSettings> SaveConstantSumSettings { get; set; }

        /// <summary>
        /// Gets or sets the closing window save command.
        /// </summary>
        /// <value>The closing window save command.</value>
        public DelegateCommand CloseWindowSaveCommand { get; set; }

        /// <summary>
        /// Gets or sets the closing window cancel command.
        /// </summary>
        /// <value>The closing window cancel command.</value>
        public DelegateCommand CloseWindowCancelCommand { get; set; }
        
        FormattedTextEditorViewModel _leftInputLabel;

        /// <summary>
        /// Gets or sets the left input label.
        /// </summary>
        /// <value>The left input label.</value>
        public FormattedTextEditorViewModel LeftInputLabel
        {
            get { return _leftInputLabel; }
            set
            {
                _leftInputLabel = value;
                RaisePropertyChanged(nameof(LeftInputLabel));
            }
        }
        
        FormattedTextEditorViewModel _rightInputLabel;
        
        /// <summary>
        /// Gets or sets the right input label.
        /// </summary>
        /// <value>The right input label.</value>
        public FormattedTextEditorViewModel RightInputLabel
        {
            get { return _rightInputLabel; }
            set
            {
                _rightInputLabel = value;
                RaisePropertyChanged(nameof(RightInputLabel));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether require response to each concept.
        /// </summary>
        /// <value><c>true</c> if require response to each concept; otherwise, <c>false</c>.</value>
        public bool RequireResponseToEachConcept { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether allow decimals.
        /// </summary>
        /// <value><c>true</c> if allow decimals; otherwise, <c>false</c>.</value>
        public bool AllowDecimals { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether include total at bottom of task.
        /// </summary>
        /// <value><c>true</c> if include total at bottom of task; otherwise, <c>false</c>.</value>
        public bool IncludeTotalAtBottomOfTask { get; set; }

        HorizontalAlignmentViewModel _selectedAlignmentOption;

        /// <summary>
        /// Gets or sets the selected alignment option.
        /// </summary>
        /// <value>The selected alignment option.</value>
        public HorizontalAlignmentViewModel SelectedAlignmentOption
        {
            get { return _selectedAlignmentOption; }
            set
            {
                _selectedAlignmentOption = value;
                RaisePropertyChanged(nameof(SelectedAlignmentOption));
            }
        }
        
        FormattedTextEditorViewModel _leftTotalLabel;

        /// <summary>
        /// Gets or sets the left total label.
        /// </summary>
        /// <value>The left total label.</value>
        public FormattedTextEditorViewModel LeftTotalLabel
        {
            get { return _leftTotalLabel; }
            set
            {
                _leftTotalLabel = value;
                RaisePropertyChanged(nameof(LeftTotalLabel));
            }
        }
        
        FormattedTextEditorViewModel _rightTotalLabel;

        /// <summary>
        /// Gets or sets the right total label.
        /// </summary>
        /// <value>The right total label.</value>
        public FormattedTextEditorViewModel RightTotalLabel
        {
            get { return _rightTotalLabel; }
            set
            {
                _rightTotalLabel = value;
                RaisePropertyChanged(nameof(RightTotalLabel));
            }
        }

        #endregion

        readonly CbcConstantSumSettings _clonedSettings;
        readonly CbcConstantSumSettings _originalSettings;

        public AdvancedCbcConstantSumOptionsViewModel(ILighthouseProject lighthouseProject, CbcConstantSumSettings settings)
        {
            _originalSettings = settings;

            // Cloned before the alignment default below is applied, so the clone keeps DEFAULT
            // while the original is changed.
            _clonedSettings = settings.Clone();

            // PreviewableForm is still null at this point, because it can only be set after
            // construction. The editor therefore receives null, not any form assigned later.
            LeftInputLabel = new FormattedTextEditorViewModel(lighthouseProject, "Left Label", 
                new FormattedText("")
                {
                    Text = settings.LeftInputLabel.MultiToSingleLine()
                },
                PreviewableForm,
                newValue => { LeftInputLabel.FormattedText.Text = newValue; },
                LanguageSyntaxSingletons.HtmlLanguage,
                true);

            RightInputLabel = new FormattedTextEditorViewModel(lighthouseProject, "Right Label", 
                new FormattedText("")
                {
                    Text = settings.RightInputLabel.MultiToSingleLine()
                },
                PreviewableForm,
                newValue => { RightInputLabel.FormattedText.Text = newValue; },
                LanguageSyntaxSingletons.HtmlLanguage,
                true);

            RequireResponseToEachConcept = settings.RequireSubResponse;
            AllowDecimals = settings.AllowDecimals;
            IncludeTotalAtBottomOfTask = settings.IncludeTotal;
            
            // DEFAULT has no entry in AlignmentOptions, so it is mapped to CENTER first. Note that
            // this writes into the original settings object even if the dialog is cancelled.
            if (settings.TotalAlignment == ElementAlignment.DEFAULT)
            {
                settings.TotalAlignment = ElementAlignment.CENTER;
            }
            
            // Single throws if the alignment is neither LEFT, CENTER nor RIGHT, or if two options
            // share a value.
            SelectedAlignmentOption = AlignmentOptions.Single(v => v.AlignmentEnum == settings.TotalAlignment);

            LeftTotalLabel = new FormattedTextEditorViewModel(lighthouseProject, "Left Total Label", 
                new FormattedText("")
                {
                    Text = settings.LeftTotalLabel.MultiToSingleLine()
                },
                PreviewableForm,
                newValue => { LeftTotalLabel.FormattedText.Text = newValue; },
                LanguageSyntaxSingletons.HtmlLanguage,
                true);

            RightTotalLabel = new FormattedTextEditorViewModel(lighthouseProject, "Right Total Label", 
                new FormattedText("")
                {
                    Text = settings.RightTotalLabel.MultiToSingleLine()
                },
                PreviewableForm,
                newValue => { RightTotalLabel.FormattedText.Text = newValue; },
                LanguageSyntaxSingletons.HtmlLanguage,
                true);

            PreviewCommand = new DelegateCommand(Preview);
            CloseWindowSaveCommand = new DelegateCommand(Save);
            CloseWindowCancelCommand = new DelegateCommand(Cancel);
        }
        
        /// <summary>
        /// The host form is verified and saved before this dialog's values go into the clone and
        /// the callback, and only then is the preview shown. Nothing happens when no
        /// PreviewableForm is set.
        /// </summary>
        private void Preview()
        {
            try
            {
                if (!Verify()) return;

                if (PreviewableForm != null)
                {
                    if (PreviewableForm.Verify())
                    {
                        PreviewableForm.Save();

                        Save(_clonedSettings);
                        SaveConstantSumSettings?.Invoke(_clonedSettings);

                        PreviewableForm.ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported in a message box rather than thrown, so the dialog remains
                // usable.
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
            }
        }

        /// <summary>
        /// Labels are edited as single lines and converted back to multi-line form here. This
        /// mirrors the MultiToSingleLine calls in the constructor.
        /// </summary>
        private void Save(CbcConstantSumSettings settingsToSave)
        {
            settingsToSave.LeftInputLabel = LeftInputLabel.FormattedText.Text.SingleToMultiLine();
            settingsToSave.RightInputLabel = RightInputLabel.FormattedText.Text.SingleToMultiLine();
            settingsToSave.RequireSubResponse = RequireResponseToEachConcept;
            settingsToSave.AllowDecimals = AllowDecimals;
            settingsToSave.IncludeTotal = IncludeTotalAtBottomOfTask;
            // SelectedAlignmentOption must be non-null here. It is set in the constructor, but a
            // binding that sets it to null would make this line throw.
            settingsToSave.TotalAlignment = SelectedAlignmentOption.AlignmentEnum;
            settingsToSave.LeftTotalLabel = LeftTotalLabel.FormattedText.Text.SingleToMultiLine();
            settingsToSave.RightTotalLabel = RightTotalLabel.FormattedText.Text.SingleToMultiLine();
        }

        private bool Verify()
        {
            return true;
        }

        /// <summary>
        /// Writes the edits into the original and closes with a true result, without invoking the
        /// callback.
        /// </summary>
        private void Save()
        {
            Save(_originalSettings);

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        /// <summary>
        /// Re-sends the original settings through the callback to undo any preview that pushed the
        /// clone, then closes with a false result.
        /// </summary>
        private void Cancel()
        {
            SaveConstantSumSettings?.Invoke(_originalSettings);

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        [ExcludeFromCodeCoverage]
        public class HorizontalAlignmentViewModel
        {
            public string Name { get; set; }
            public ElementAlignment AlignmentEnum { get; set; }
        }
    }
}
