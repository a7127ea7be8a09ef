/*
 * Backs a dialog for editing how the traditional none option is shown: its HTML-formatted text,
 * where it appears relative to the concepts, and its vertical alignment. The constructor keeps two
 * clones of the incoming settings: a working copy that SaveSettings fills from the bound
 * selections, and an untouched original. Preview pushes the working copy into the exercise through
 * the supplied callback, saves and previews the form, and then always pushes the original back. OK
 * writes the working copy and closes with a true result, while Cancel pushes the original and
 * closes with false. Preview and OK are both enabled only while the text is not blank.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Mvvm;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.LighthouseStudio.Models;

namespace BRASATEC.ZaldeVia.ViewModels
{
    internal class CbcTraditionalNoneOptionsViewModel : BindableBase
    {
        #region Ctor

        private readonly IPreviewableForm _previewableForm;
        /// <summary>
        /// A separate clone, so later edits to the working copy or to the caller's object leave it
        /// unchanged; Preview and Cancel hand it back to the exercise to undo previewed changes.
        /// </summary>
        private readonly CbcNoneOptionSettings _originalNoneOptionSettings;
        private Action<CbcNoneOptionSettings> _saveToExerciseAction;

        /// <summary>
        /// Sets up the commands and the fixed choice lists. It is private and only reached through
        /// the public constructor's this() call, which needs both lists to exist before it picks
        /// the selected entries.
        /// </summary>
        private CbcTraditionalNoneOptionsViewModel()
        {
            // Preview shares OK's can-execute check, and both are re-queried whenever
            // NoneText.FormattedText reports a change, so they disable as soon as the text becomes
            // blank.
            PreviewCommand = new DelegateCommand<Window>(Preview, CanCloseWindowOk);
            PreviewCommand.ObservesProperty(() => NoneText.FormattedText);

            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk);
            CloseWindowOkCommand.ObservesProperty(() => NoneText.FormattedText);

            CloseWindowCancelCommand = new DelegateCommand<Window>(Cancel);

            NonePositionOptions = new[]
            {
                new NoneOptionPosition(CbcNoneOptionLocation.BelowTask, "As Concept Below Task"),
                new NoneOptionPosition(CbcNoneOptionLocation.LastConcept, "Last Concept in Task"),
                new NoneOptionPosition(CbcNoneOptionLocation.OutsideConcept, "As Non-Concept in Header/Footer")
            };

            VerticalAlignmentOptions = new[]
            {
                new VerticalAlignmentOption(ElementAlignment.TOP, "Top"),
                new VerticalAlignmentOption(ElementAlignment.MIDDLE, "Middle"),
                new VerticalAlignmentOption(ElementAlignment.BOTTOM, "Bottom")
            };
        }



        public CbcTraditionalNoneOptionsViewModel(ILighthouseProject lighthouseProject, CbcNoneOptionSettings noneOptionSettings, IPreviewableForm previewableForm, Action<CbcNoneOptionSettings> saveToExerciseAction) : this()
        {

            #region Load up options
            // NoneOptionSettings is overwritten by SaveSettings on each Preview and OK, while the
            // second clone stays as it was passed in.
            NoneOptionSettings = noneOptionSettings.Clone();
            _originalNoneOptionSettings = noneOptionSettings.Clone();
            _previewableForm = previewableForm;
            _saveToExerciseAction = saveToExerciseAction;

            NoneText = new FormattedTextEditorViewModel(
                lighthouseProject: lighthouseProject, 
                label: null, 
                text: new FormattedText("") { Text = noneOptionSettings.NoneOptTradText },
                previewableForm: _previewableForm,
                saveValueAction: newValue =>
                {
                    var formattedText = new FormattedText("") { Text = noneOptionSettings.NoneOptTradText };
                    formattedText.Text = newValue;
                },
                language: LanguageSyntaxSingletons.HtmlLanguage);
            // Single requires exactly one option matching the stored location or alignment, so a
            // value outside the three listed entries throws InvalidOperationException here.
            SelectedNonePosition = NonePositionOptions.Single(v => v.Position == noneOptionSettings.NoneLocation);
            SelectedVerticalAlignment = VerticalAlignmentOptions.Single(v => v.Align == noneOptionSettings.NoneOptTradAlign);
            #endregion
        }


        #endregion

        #region Properties
        public CbcNoneOptionSettings NoneOptionSettings { get; private set; }

        private FormattedTextEditorViewModel _noneText;
        public FormattedTextEditorViewModel NoneText
        {
            get
            {
                return _noneText;
            }
            set
            {
                SetProperty(ref _noneText, value);
            }
        }

        public NoneOptionPosition[] NonePositionOptions { get; private set; }

        private NoneOptionPosition _selectedNonePosition;
        public NoneOptionPosition SelectedNonePosition
        {
            get
            {
                return _selectedNonePosition;
            }
            set
            {
                SetProperty(ref _selectedNonePosition, value);

                // Both dependent properties are derived from the position, so the view must be
                // told to re-read them on every change, including the initial assignment in the
                // constructor.
                RaisePropertyChanged(nameof(SelectedNonePositionHelperTextVisibility));
                RaisePropertyChanged(nameof(VerticalAlignmentEnabled));
            }
        }

        public Visibility SelectedNonePositionHelperTextVisibility
        {
            get
            {
                //if the none option is shown outside the concepts (header/footer), then show the help text
                if (SelectedNonePosition?.Position == CbcNoneOptionLocation.OutsideConcept)
                    return Visibility.Visible;


                return Visibility.Collapsed;
            }
        }

        public VerticalAlignmentOption[] VerticalAlignmentOptions { get; private set; }

        private VerticalAlignmentOption _selectedVerticalAlignment;
        public VerticalAlignmentOption SelectedVerticalAlignment
        {
            get
            {
                return _selectedVerticalAlignment;
            }
            set
            {
                SetProperty(ref _selectedVerticalAlignment, value);
            }
        }
        /// <summary>
        /// Alignment is editable only while the none option sits among the concepts; choosing the
        /// header/footer placement disables it, the same case in which the helper text is shown.
        /// </summary>
        public bool VerticalAlignmentEnabled
        {
            get
            {
                return SelectedNonePosition.Position != CbcNoneOptionLocation.OutsideConcept;
            }
        }

        private string _errorText;
        public string ErrorText
        {
            get
            {
                return _errorText;
            }
            set
            {
                SetProperty(ref _errorText, value);
            }
        }
        #endregion

        #region Command handlers
        #region Preview

        public DelegateCommand<Window> PreviewCommand { get; }

        /// <summary>
        /// The form's Verify must return true before anything is written, and a null form skips the
        /// preview entirely. The finally block pushes the original settings back even after a
        /// failed verify or an exception, so previewed choices reach the exercise only for the
        /// duration of Save and ShowPreview, while the working copy keeps them for a later OK.
        /// </summary>
        private void Preview(Window window)
        {
            try
            {
                if (_previewableForm?.Verify() == true)
                {
                    SaveSettings();
                    _saveToExerciseAction?.Invoke(NoneOptionSettings);

                    _previewableForm.Save(); 
                    _previewableForm.ShowPreview();
                }
            }
            catch (Exception ex)
            {
                // Any exception from saving or previewing is shown to the user rather than
                // propagated; the restore in finally still runs afterwards.
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", UserInteractionOption.OK);
            }
            finally
            {
                //always save back the original
                _saveToExerciseAction?.Invoke(_originalNoneOptionSettings);           
            }
        }
        #endregion
        #region Ok / Cancel / Close

        public DelegateCommand<Window> CloseWindowOkCommand { get; }
        /// <summary>
        /// Serves as the can-execute check for both Preview and OK and sets ErrorText as a side
        /// effect, so the bound error message updates each time the commands are re-queried;
        /// whitespace-only text counts as empty.
        /// </summary>
        private bool CanCloseWindowOk(Window arg)
        {
            if (String.IsNullOrWhiteSpace(NoneText.FormattedText.Text))
            {
                ErrorText = "The none option text cannot be empty.";
                return false;
            }
            else
            {
                ErrorText = String.Empty;
                return true;
            }
        }

        /// <summary>
        /// Only copies the selections into NoneOptionSettings and does not call the exercise
        /// callback. The window is closed with a true result only when one is passed.
        /// </summary>
        private void CloseWindowOk(Window window)
        {
            SaveSettings();

            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; set; }
        /// <summary>
        /// Restores the exercise from the original clone before closing, which undoes anything a
        /// preview pushed.
        /// </summary>
        private void Cancel(Window window)
        {
            _saveToExerciseAction?.Invoke(_originalNoneOptionSettings);

            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
        #endregion

        #region Save .. etc
        /// <summary>
        /// Reads both selections, so they must be non-null by the time Preview or OK runs.
        /// </summary>
        private void SaveSettings()
        {
            NoneOptionSettings.NoneOptTradText = NoneText.FormattedText.Text;
            NoneOptionSettings.NoneOptTradAlign = SelectedVerticalAlignment.Align;
            NoneOptionSettings.NoneLocation = SelectedNonePosition.Position;

        }

        #endregion
        #endregion

        #region UI models
        /// <summary>
        /// Pairs a location value with the label shown in the position list; the constructor
        /// matches the stored setting back to an entry through Position.
        /// </summary>
        public class NoneOptionPosition
        {
            public CbcNoneOptionLocation Position { get; }
            public string Label { get; }

            public NoneOptionPosition(CbcNoneOptionLocation position, string label)
            {
                Label = label;
                Position = position;
            }
        }

        public class VerticalAlignmentOption
        {
            public ElementAlignment Align { get; }
            public string Label { get; }

            public VerticalAlignmentOption(ElementAlignment align, string label)
            {
                Align = align;
                Label = label;
            }

        }

        #endregion
    }
}
