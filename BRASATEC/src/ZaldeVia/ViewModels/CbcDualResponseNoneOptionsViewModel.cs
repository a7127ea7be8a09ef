/*
 * Backs a dialog for the dual-response None option: the None text, the would-buy and would-not-buy
 * labels, their shared formatting and an error string. Values are seeded from the original
 * settings and held in view-model state, and Save copies them into whichever settings object it is
 * given. Preview writes them into a clone and hands the clone to the callback. OK writes them into
 * the original, and Cancel hands the original back through the callback. OK and Cancel close the
 * Window passed as the command parameter.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Windows;
using static BRASATEC.Desktop.Application.Abstractions.UserInteractionPresentExtensions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class CbcDualResponseNoneOptionsViewModel : BindableBase
    {
        #region Variables

        /// <summary>
        /// Clone that Preview fills and passes to the callback, so previews do not write into the
        /// original.
        /// </summary>
        private readonly CbcNoneOptionSettings _clonedNoneOptionSettings;
        private readonly CbcNoneOptionSettings _originalNoneOptionSettings;
        private readonly IPreviewableForm _previewableForm;
        private readonly Action<CbcNoneOptionSettings> _saveDualResponseNoneOptionSettings;
        private FormattedText _wouldBuyNotBuyTextFormatting;
        private FormattedTextEditorViewModel _noneText;
        private string _wouldBuyText, _wouldNotBuyText, _errorString;

        #endregion

        #region Constructors

        /// <summary>
        /// The public constructor chains here so the four commands exist before any settings are
        /// loaded.
        /// </summary>
        private CbcDualResponseNoneOptionsViewModel()
        {
            WouldBuyNotBuyTextFormattingSettingsCommand = new DelegateCommand(WouldBuyNotBuyTextFormattingSettingsExecute);
            PreviewCommand = new DelegateCommand(PreviewExecute);
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOkExecute);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancelExecute);
        }

        public CbcDualResponseNoneOptionsViewModel(ILighthouseProject lighthouseProject,
                                                   CbcNoneOptionSettings noneOptionSettings,
                                                   IPreviewableForm previewableForm,
                                                   Action<CbcNoneOptionSettings> saveDualResponseNoneOptionSettings)
            : this()
        {
            _originalNoneOptionSettings = noneOptionSettings;
            _clonedNoneOptionSettings = noneOptionSettings.Clone();
            _previewableForm = previewableForm;
            _saveDualResponseNoneOptionSettings = saveDualResponseNoneOptionSettings;

            // The editor is seeded from the original settings' NoneOptDualText, and its callback
            // sets Text on that same original object, not on the clone.
            NoneText = new FormattedTextEditorViewModel(lighthouseProject, "None Option Text", noneOptionSettings.NoneOptDualText, _previewableForm,
                                                        noneText => { noneOptionSettings.NoneOptDualText.Text = noneText; },
                                                        language: LanguageSyntaxSingletons.HtmlLanguage);
            WouldBuyText = noneOptionSettings.NoneOptDualYesText;
            WouldNotBuyText = noneOptionSettings.NoneOptDualNoText;
            // Holds the original's formatting object until the style dialog returns a replacement.
            _wouldBuyNotBuyTextFormatting = noneOptionSettings.NoneOptDualYesNoFormat;
            ErrorString = noneOptionSettings.NoneOptDualErrorString;
        }

        #endregion

        #region Properties

        public FormattedTextEditorViewModel NoneText
        {
            get => _noneText;
            set => SetProperty(ref _noneText, value);
        }

        public string WouldBuyText
        {
            get => _wouldBuyText;
            set => SetProperty(ref _wouldBuyText, value);
        }

        public string WouldNotBuyText
        {
            get => _wouldNotBuyText;
            set => SetProperty(ref _wouldNotBuyText, value);
        }

        public DelegateCommand WouldBuyNotBuyTextFormattingSettingsCommand { get; }

        /// <summary>
        /// The style dialog edits a clone passed by ref, and the copy is kept only when the dialog
        /// returns true. A cancelled style dialog therefore leaves the current formatting object as
        /// it was.
        /// </summary>
        private void WouldBuyNotBuyTextFormattingSettingsExecute()
        {
            var tempFormat = _wouldBuyNotBuyTextFormatting.Clone();
            var result = LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref tempFormat);
            if (result)
            {
                _wouldBuyNotBuyTextFormatting = tempFormat;
            }
        }

        public string ErrorString
        {
            get => _errorString;
            set => SetProperty(ref _errorString, value);
        }

        public DelegateCommand PreviewCommand { get; }

        /// <summary>
        /// Preview depends only on the form's Verify; it has no checks of its own. The form is
        /// saved, the clone is filled and passed to the callback, and then the preview is shown.
        /// Exceptions are reported in an information dialog.
        /// </summary>
        private void PreviewExecute()
        {
            try
            {
                if (_previewableForm?.Verify() == true)
                {
                    _previewableForm.Save();
                    Save(_clonedNoneOptionSettings);
                    _saveDualResponseNoneOptionSettings?.Invoke(_clonedNoneOptionSettings);
                    _previewableForm.ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                        message: "The following preview error occurred:\n\n" + ex.Message,
                        title: "Lighthouse Studio",
                        option: Desktop.Application.Abstractions.UserInteractionOption.OK,
                        icon: Desktop.Application.Abstractions.UserInteractionIcon.Information,
                        parameter: null);
            }
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        /// <summary>
        /// Writes into the original without validation and without calling the callback. A null
        /// window still saves but closes nothing.
        /// </summary>
        private void CloseWindowOkExecute(Window window)
        {
            Save(_originalNoneOptionSettings);
            window?.Close();
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; set; }

        /// <summary>
        /// Re-applies the original settings through the callback, in place of any clone a preview
        /// pushed. The dialog's held values are dropped.
        /// </summary>
        private void CloseWindowCancelExecute(Window window)
        {
            _saveDualResponseNoneOptionSettings?.Invoke(_originalNoneOptionSettings);
            window?.Close();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies every held value into the target. The editor's FormattedText and the held
        /// formatting object are assigned as references, so the target shares them with this view
        /// model.
        /// </summary>
        private void Save(CbcNoneOptionSettings noneOptionSettingsToSave)
        {
            noneOptionSettingsToSave.NoneOptDualText = NoneText.FormattedText;
            noneOptionSettingsToSave.NoneOptDualYesText = WouldBuyText;
            noneOptionSettingsToSave.NoneOptDualNoText = WouldNotBuyText;
            noneOptionSettingsToSave.NoneOptDualYesNoFormat = _wouldBuyNotBuyTextFormatting;
            noneOptionSettingsToSave.NoneOptDualErrorString = ErrorString;
        }

        #endregion
    }
}
