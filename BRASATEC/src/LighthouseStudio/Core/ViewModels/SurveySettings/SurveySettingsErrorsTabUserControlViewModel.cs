/*
 * Edits the project's error messages. The constructor copies each ErrMsgManager entry into an
 * ErrorMessageViewModel list and selects the first one, and a single HTML editor shows the
 * selected message. When the selection moves, the editor's text is first written into the
 * previously selected row, then a new editor is built. Save flushes the current row the same way
 * and copies messages back to the project by id. The format command edits a clone of the shared
 * error format and replaces it in the project as soon as the dialog returns true.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
  public class SurveySettingsErrorsTabUserControlViewModel : BindableBase
  {
    /// <summary>
    /// One editable row. Id is the key Save uses to match the row back to its project entry.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorMessageViewModel : BindableBase
    {
      private string _message;

      public ErrorMessageViewModel(string id, string label, string message)
      {
        Id = id;
        Label = label;
        Message = message;
      }

      public string Id { get; }

      public string Label { get; }

      public string Message
      {
        get => _message;
        set => SetProperty(ref _message, value);
      }
    }

    private readonly ILighthouseProject _lighthouseProject;
    private FormattedTextEditorViewModel _errorMessageEditor;
    /// <summary>
    /// -1 means no selection. Starting there makes the constructor's assignment of 0 count as a
    /// change, so the editor gets built.
    /// </summary>
    private int _selectedErrorIndex = -1;

    private SurveySettingsErrorsTabUserControlViewModel()
    {
      ShowFormatSettingsCommand = new DelegateCommand(ShowFormatSettingsExecute);
    }

    public SurveySettingsErrorsTabUserControlViewModel(ILighthouseProject lighthouseProject)
      : this()
    {
      _lighthouseProject = lighthouseProject;

      ErrorMessages = new ObservableCollection<ErrorMessageViewModel>(lighthouseProject.FormatSettings.ErrMsgManager.Select(e => new ErrorMessageViewModel(e.Value.Id, e.Value.Label, e.Value.Message)));
      if (ErrorMessages.Count > 0)
      {
        SelectedErrorIndex = 0;
      }
    }

    public void Save()
    {
      // Writes the editor's text into the selected row, just as a selection change does, so the
      // last edit is not lost.
      if (ErrorMessageEditor != null && _selectedErrorIndex >= 0 && _selectedErrorIndex < ErrorMessages.Count)
      {
        ErrorMessages[_selectedErrorIndex].Message = ErrorMessageEditor.FormattedText.Text;
      }

      // Project entries whose id has no row keep their current message.
      var idMessageMap = ErrorMessages.ToDictionary(e => e.Id, e => e.Message);
      foreach (var errorMessage in _lighthouseProject.FormatSettings.ErrMsgManager.Values)
      {
        if (idMessageMap.TryGetValue(errorMessage.Id, out var newMessage))
        {
          errorMessage.Message = newMessage;
        }
      }
    }

    public ObservableCollection<ErrorMessageViewModel> ErrorMessages { get; }

    public int SelectedErrorIndex
    {
      get => _selectedErrorIndex;
      set
      {
        // The old index is captured before SetProperty overwrites the field, so that the previous
        // row can receive the editor's text.
        var oldIndex = _selectedErrorIndex;
        if (SetProperty(ref _selectedErrorIndex, value))
        {
          if (ErrorMessageEditor != null && oldIndex >= 0 && oldIndex < ErrorMessages.Count)
          {
            ErrorMessages[oldIndex].Message = ErrorMessageEditor.FormattedText.Text;
          }
          UpdateMessageEditor();
        }
      }
    }

    public FormattedTextEditorViewModel ErrorMessageEditor
    {
      get => _errorMessageEditor;
      set => SetProperty(ref _errorMessageEditor, value);
    }

    public DelegateCommand ShowFormatSettingsCommand { get; }

    private void ShowFormatSettingsExecute()
    {
      var formatClone = _lighthouseProject.FormatSettings.ErrMsgManager.Format.Clone();
      if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref formatClone, true))
      {
        _lighthouseProject.FormatSettings.ErrMsgManager.Format = formatClone;
      }
    }

    private void UpdateMessageEditor()
    {
      if (_selectedErrorIndex >= 0 && _selectedErrorIndex < ErrorMessages.Count)
      {
        // If building the editor throws, the editor is set to null. While it is null, selection
        // changes and Save skip writing text back.
        try
        {
          var message = ErrorMessages[_selectedErrorIndex].Message ?? string.Empty;
          ErrorMessageEditor = FormattedTextEditorViewModel.Create(_lighthouseProject, message, LanguageSyntaxSingletons.HtmlLanguage);
        }
        catch (System.Exception)
        {
          ErrorMessageEditor = null;
        }
      }
      else
      {
        ErrorMessageEditor = null;
      }
    }
  }
}
