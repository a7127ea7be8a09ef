/*
 * Edits the error messages and the shared text format held by the format settings' error message
 * manager. Create copies each message into an ErrorViewModel and selects index 0, which builds an
 * HTML editor on that message. Each change of SelectedErrorIndex first writes the editor text back
 * into the previously selected error. The static Save flushes the open editor, copies messages
 * back by Id and replaces the manager's format.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace StudySettings.ViewModels
{
    public class StudySettingsErrorsControlViewModel : BindableBase
    {
        // Inject project here to avoid being dependent on the singleton in event handler
        readonly ILighthouseProject _lighthouseProject;
        
        int _selectedErrorIndex;
        FormattedTextEditorViewModel _messageEditor;
        FormattedText _format;

        
        public StudySettingsErrorsControlViewModel(ILighthouseProject lighthouseProject, FormattedText format)
        {
            ShowFormatSettingsCommand = new DelegateCommand(ShowFormatSettingsExecute);
            
            _lighthouseProject = lighthouseProject;
            _format = format;
        }

        public static StudySettingsErrorsControlViewModel Create(ILighthouseProject lighthouseProject, FormatSettings formatSettings)
        {
            // Errors is assigned before SelectedErrorIndex in this initializer, so the setter can
            // read Errors[0]; an empty message list makes that indexer throw.
            var result = new StudySettingsErrorsControlViewModel(lighthouseProject, formatSettings.ErrMsgManager.Format)
            {
                Errors = formatSettings.ErrMsgManager.ErrorMessages
                    .Select(e => new ErrorViewModel { Id = e.Id, Name = e.Name, Message = e.Message })
                    .ToList(),
                SelectedErrorIndex = 0 // Initializes message editor
            };
            
            return result;
        }

        public IList<ErrorViewModel> Errors
        {
            get;
            set;
        }

        public int SelectedErrorIndex
        {
            get => _selectedErrorIndex;

            set
            {
                // Save runs only when the index really changes; on the first assignment from
                // Create both values are 0, which also keeps Save from reading the still-null
                // MessageEditor.
                if (_selectedErrorIndex != value)
                {
                    Save();
                }

                SetProperty(ref _selectedErrorIndex, value);

                // A new editor is built from the stored message on every assignment, so
                // reassigning the same index reloads the saved text.
                MessageEditor = FormattedTextEditorViewModel.Create(_lighthouseProject, Errors[value].Message, LanguageSyntaxSingletons.HtmlLanguage, null, false);
            }
        }

        public FormattedTextEditorViewModel MessageEditor
        {
            get => _messageEditor;

            set => SetProperty(ref _messageEditor, value);
        }

        public DelegateCommand ShowFormatSettingsCommand
        {
            get;
        }

        void ShowFormatSettingsExecute()
        {
            // The dialog edits a clone, so cancelling leaves _format as it was; the copy replaces
            // it only when the dialog returns true.
            var newFormat = _format.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref newFormat))
            {
                _format = newFormat;
            }
        }
        
        public void Save()
        {
            Errors[_selectedErrorIndex].Message = MessageEditor.FormattedText.Text;
        }

        public static void Save(StudySettingsErrorsControlViewModel vm, FormatSettings formatSettings)
        {
            vm.Save();

            // Create a dictionary mapping Id to error message
            var errorMessageMap = vm.Errors.ToDictionary(e => e.Id, e => e.Message);

            foreach (var existingError in formatSettings.ErrMsgManager.ErrorMessages)
            {
                // Manager entries whose Id is absent from the map keep their old text, and extra
                // view model entries are ignored.
                if (errorMessageMap.TryGetValue(existingError.Id, out var error))
                {
                    existingError.Message = error;
                }
            }

            formatSettings.ErrMsgManager.Format = vm._format;
        }
    }
}
