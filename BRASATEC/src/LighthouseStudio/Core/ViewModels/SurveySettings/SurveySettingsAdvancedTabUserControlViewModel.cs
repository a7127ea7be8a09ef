/*
 * View model for the advanced survey settings tab. The constructor copies values out of the
 * project's FormatSettings and ServerSettings into bindable properties, the view edits them, and
 * Save writes every one back. The constructor only reads from the project, and Save is the step
 * that writes to it. The four text formats are held in fields, and the Show…Format commands
 * replace them with edited clones only when the style dialog returns true. Justification and
 * decimal-character choices are kept as combo-box indexes and converted to and from enum and
 * boolean project values. Changing the doc type, meta tags or decimal character publishes a
 * preview refresh event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
  internal class SurveySettingsAdvancedTabUserControlViewModel : BindableBase
  {
    /// <summary>
    /// Indexes of the decimal-character choice. Save stores true for AllowCommaAsDecimal exactly
    /// when index 1 is selected, so any other index, including -1, is saved as a period.
    /// </summary>
    private const int PeriodDecimalCharacterIndex = 0;
    private const int CommaDecimalCharacterIndex = 1;

    /// <summary>
    /// Indexes into Justifications, so their order must match that array. Index 0 is the empty
    /// entry, which stands for ElementAlignment.DEFAULT in both conversion functions.
    /// </summary>
    private const int DefaultJustificationIndex = 0;
    private const int LeftJustificationIndex = 1;
    private const int CenterJustificationIndex = 2;
    private const int RightJustificationIndex = 3;

    /// <summary>
    /// Display strings for both justification combo boxes, in the same order as the index constants
    /// above. The first entry is empty to show default alignment.
    /// </summary>
    public string[] Justifications { get; } = new string[] { string.Empty, "Left", "Center", "Right" };

    private readonly ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Working references to the four text formats. The constructor takes the project's own
    /// objects, the format commands may swap in accepted clones, and Save assigns back whatever
    /// these hold at that time.
    /// </summary>
    private FormattedText _header1Format;
    private FormattedText _header2Format;
    private FormattedText _questionFormat;
    private FormattedText _footerFormat;

    private bool _saveRespondentIpAddress;
    private bool _saveRespondentBrowserOperatingSystem;
    private bool _saveRespondentTimePerPage;
    private bool _disableBrowserBack;
    private bool _requireModernBrowsers;
    private bool _useCustomDocType;
    private string _customDocType;
    private bool _removeMetaTags;
    private int _selectedDecimalPointCharacter;
    private TimeZoneInfo _selectedTimeZone;
    private string _pageWidth;
    private string _pageBorder;
    private int _selectedPageJustificationIndex;
    private string _spaceBetweenQuestions;
    private string _questionWidth;
    private string _questionIndent;
    private int _selectedQuestionJustificationIndex;

    /// <summary>
    /// Builds the commands, the respondent-number validator and the time-zone list before the
    /// public constructor runs. TimeZones must be filled first because the public constructor
    /// searches it for the saved zone id.
    /// </summary>
    private SurveySettingsAdvancedTabUserControlViewModel()
    {
      ShowHeader1FormatSettingsCommand = new DelegateCommand(ShowHeader1FormatSettingsExecute);
      ShowHeader2FormatSettingsCommand = new DelegateCommand(ShowHeader2FormatSettingsExecute);
      ShowQuestionFormatSettingsCommand = new DelegateCommand(ShowQuestionFormatSettingsExecute);
      ShowFooterFormatSettingsCommand = new DelegateCommand(ShowFooterFormatSettingsExecute);
      // The respondent start number must be between 1 and 99999999. With emptyIsNoValue an empty
      // entry has no value, which Save writes as an empty string.
      RespondentNumberStart = new ValidatingNumericSettingViewModel<int>(minimum: 1, maximum: 99999999, emptyIsNoValue: true);
      TimeZones = TimeZoneInfo.GetSystemTimeZones();
    }

    public SurveySettingsAdvancedTabUserControlViewModel(ILighthouseProject lighthouseProject)
      : this()
    {
      _lighthouseProject = lighthouseProject;

      SaveRespondentIpAddress = _lighthouseProject.FormatSettings.SaveIpAddress;
      SaveRespondentBrowserOperatingSystem = _lighthouseProject.FormatSettings.SaveUserAgent;
      SaveRespondentTimePerPage = _lighthouseProject.FormatSettings.SaveTimePerPage;

      RespondentNumberStart.Value = _lighthouseProject.ServerSettings.RespNumStart;
      DisableBrowserBack = _lighthouseProject.FormatSettings.DisableBrowserBackButton;
      RequireModernBrowsers = _lighthouseProject.FormatSettings.RequireModernBrowsers;
      UseCustomDocType = _lighthouseProject.FormatSettings.UseCustomHtmlDocType;
      CustomDocType = _lighthouseProject.FormatSettings.CustomDocType;
      RemoveMetaTags = _lighthouseProject.FormatSettings.RemoveMetaTags;
      // Anything other than false selects the comma index, so the period is shown only for an
      // explicit false.
      SelectedDecimalPointCharacter = _lighthouseProject.FormatSettings.AllowCommaAsDecimal != false ? CommaDecimalCharacterIndex : PeriodDecimalCharacterIndex;
      // Looks up the stored zone id among the system zones and falls back to the local zone when
      // it is missing or unknown. This keeps SelectedTimeZone non-null, and Save depends on that
      // when it reads Id.
      SelectedTimeZone = TimeZones.SingleOrDefault(tz => tz.Id == _lighthouseProject.FormatSettings.TimeZoneId) ?? TimeZoneInfo.Local;

      // Maps a stored alignment to a combo index. LEFT, CENTER and RIGHT get their own index, and
      // every other value, such as DEFAULT, becomes index 0 (the empty entry).
      int AlignmentToIndex(ElementAlignment alignment)
      {
        switch (alignment)
        {
          case ElementAlignment.LEFT:
            return LeftJustificationIndex;
          case ElementAlignment.CENTER:
            return CenterJustificationIndex;
          case ElementAlignment.RIGHT:
            return RightJustificationIndex;
          default:
            return DefaultJustificationIndex;
        }
      }

      PageWidth = _lighthouseProject.FormatSettings.PageWidth;
      PageBorder = _lighthouseProject.FormatSettings.PageBorder;
      SelectedPageJustificationIndex = AlignmentToIndex(_lighthouseProject.FormatSettings.PageAlign);
      SpaceBetweenQuestions = _lighthouseProject.FormatSettings.SpaceBetweenQuestions;
      // Each color picker is seeded with the stored color, and Save reads its Color back. No copy
      // of the color is kept here.
      PageBackgroundColorViewModel = new ColorPickerControlViewModel(_lighthouseProject.FormatSettings.PageBackgroundColor);
      ScreenBackgroundColorViewModel = new ColorPickerControlViewModel(_lighthouseProject.FormatSettings.ScreenBackgroundColor);

      QuestionWidth = _lighthouseProject.FormatSettings.QuestWidth;
      QuestionIndent = _lighthouseProject.FormatSettings.QuestIndentWidth;
      SelectedQuestionJustificationIndex = AlignmentToIndex(_lighthouseProject.FormatSettings.QuestAlign);
      QuestionBackgroundColorViewModel = new ColorPickerControlViewModel(_lighthouseProject.FormatSettings.QuestBackgroundColor);
      AlternatingColor1ViewModel = new ColorPickerControlViewModel(_lighthouseProject.FormatSettings.AltColor1);
      AlternatingColor2ViewModel = new ColorPickerControlViewModel(_lighthouseProject.FormatSettings.AltColor2);

      // These are the project's format objects themselves, not copies. The commands below clone
      // before editing, so a cancelled dialog leaves these objects unchanged.
      _header1Format = _lighthouseProject.FormatSettings.QuestHeader1;
      _header2Format = _lighthouseProject.FormatSettings.QuestHeader2;
      _questionFormat = _lighthouseProject.FormatSettings.QuestQuestion;
      _footerFormat = _lighthouseProject.FormatSettings.QuestFooter;
    }

    /// <summary>
    /// Writes every bound value back into the project's FormatSettings and ServerSettings in one
    /// pass. Until this runs, edits exist only in this view model and its child view models.
    /// </summary>
    public void Save()
    {
      // Inverse of AlignmentToIndex. Any index outside 1–3, for example -1 from a cleared combo
      // box, is saved as DEFAULT.
      ElementAlignment IndexToAlignment(int index)
      {
        switch (index)
        {
          case LeftJustificationIndex:
            return ElementAlignment.LEFT;
          case CenterJustificationIndex:
            return ElementAlignment.CENTER;
          case RightJustificationIndex:
            return ElementAlignment.RIGHT;
          default:
            return ElementAlignment.DEFAULT;
        }
      }

      _lighthouseProject.FormatSettings.SaveIpAddress = SaveRespondentIpAddress;
      _lighthouseProject.FormatSettings.SaveUserAgent = SaveRespondentBrowserOperatingSystem;
      _lighthouseProject.FormatSettings.SaveTimePerPage = SaveRespondentTimePerPage;
      // Stores the validated number as text, for example 1000 becomes "1000". When ValidatedValue
      // has no value, it stores an empty string.
      _lighthouseProject.ServerSettings.RespNumStart = RespondentNumberStart.ValidatedValue.HasValue ? RespondentNumberStart.ValidatedValue.Value.ToString() : string.Empty;
      _lighthouseProject.FormatSettings.DisableBrowserBackButton = DisableBrowserBack;
      _lighthouseProject.FormatSettings.RequireModernBrowsers = RequireModernBrowsers;
      _lighthouseProject.FormatSettings.UseCustomHtmlDocType = UseCustomDocType;
      _lighthouseProject.FormatSettings.CustomDocType = CustomDocType;
      _lighthouseProject.FormatSettings.RemoveMetaTags = RemoveMetaTags;
      // Only index 1 stores true.
      _lighthouseProject.FormatSettings.AllowCommaAsDecimal = SelectedDecimalPointCharacter == CommaDecimalCharacterIndex;
      // Needs a non-null SelectedTimeZone. The constructor's fallback to the local zone provides
      // one at the start.
      _lighthouseProject.FormatSettings.TimeZoneId = SelectedTimeZone.Id;
      _lighthouseProject.FormatSettings.PageWidth = PageWidth;
      _lighthouseProject.FormatSettings.PageBorder = PageBorder;
      _lighthouseProject.FormatSettings.PageAlign = IndexToAlignment(SelectedPageJustificationIndex);
      _lighthouseProject.FormatSettings.SpaceBetweenQuestions = SpaceBetweenQuestions;
      _lighthouseProject.FormatSettings.PageBackgroundColor = PageBackgroundColorViewModel.Color;
      _lighthouseProject.FormatSettings.ScreenBackgroundColor = ScreenBackgroundColorViewModel.Color;

      _lighthouseProject.FormatSettings.QuestWidth = QuestionWidth;
      _lighthouseProject.FormatSettings.QuestIndentWidth = QuestionIndent;
      _lighthouseProject.FormatSettings.QuestAlign = IndexToAlignment(SelectedQuestionJustificationIndex);
      _lighthouseProject.FormatSettings.QuestBackgroundColor = QuestionBackgroundColorViewModel.Color;
      _lighthouseProject.FormatSettings.AltColor1 = AlternatingColor1ViewModel.Color;
      _lighthouseProject.FormatSettings.AltColor2 = AlternatingColor2ViewModel.Color;

      // Each format is either the original object read in the constructor or a clone accepted
      // through the style dialog.
      _lighthouseProject.FormatSettings.QuestHeader1 = _header1Format;
      _lighthouseProject.FormatSettings.QuestHeader2 = _header2Format;
      _lighthouseProject.FormatSettings.QuestQuestion = _questionFormat;
      _lighthouseProject.FormatSettings.QuestFooter = _footerFormat;
    }

    public bool SaveRespondentIpAddress
    {
      get => _saveRespondentIpAddress;
      set => SetProperty(ref _saveRespondentIpAddress, value);
    }

    public bool SaveRespondentBrowserOperatingSystem
    {
      get => _saveRespondentBrowserOperatingSystem;
      set => SetProperty(ref _saveRespondentBrowserOperatingSystem, value);
    }

    public bool SaveRespondentTimePerPage
    {
      get => _saveRespondentTimePerPage;
      set => SetProperty(ref _saveRespondentTimePerPage, value);
    }

    public ValidatingNumericSettingViewModel<int> RespondentNumberStart { get; }

    public bool DisableBrowserBack
    {
      get => _disableBrowserBack;
      set => SetProperty(ref _disableBrowserBack, value);
    }

    public bool RequireModernBrowsers
    {
      get => _requireModernBrowsers;
      set => SetProperty(ref _requireModernBrowsers, value);
    }

    /// <summary>
    /// SetProperty returns true only when the value really changes, so the preview refresh is
    /// published only for real edits. CustomDocType, RemoveMetaTags and
    /// SelectedDecimalPointCharacter follow the same pattern, while the other settings do not
    /// refresh the preview.
    /// </summary>
    public bool UseCustomDocType
    {
      get => _useCustomDocType;
      set
      {
        if (SetProperty(ref _useCustomDocType, value))
        {
          RefreshPreview();
        }
      }

    }

    public string CustomDocType
    {
      get => _customDocType;
      set
      {
        if (SetProperty(ref _customDocType, value))
        {
          RefreshPreview();
        }
      }
    }

    public bool RemoveMetaTags
    {
      get => _removeMetaTags;
      set
      {
        if (SetProperty(ref _removeMetaTags, value))
        {
          RefreshPreview();
        }
      }
    }

    public int SelectedDecimalPointCharacter
    {
      get => _selectedDecimalPointCharacter;
      set
      {
        if (SetProperty(ref _selectedDecimalPointCharacter, value))
        {
          RefreshPreview();
        }
      }
    }

    /// <summary>
    /// Filled once in the private constructor with the system time zones, and used as the source
    /// for SelectedTimeZone.
    /// </summary>
    public IList<TimeZoneInfo> TimeZones { get; }

    public TimeZoneInfo SelectedTimeZone
    {
      get => _selectedTimeZone;
      set => SetProperty(ref _selectedTimeZone, value);
    }

    public string PageWidth
    {
      get => _pageWidth;
      set => SetProperty(ref _pageWidth, value);
    }

    public string PageBorder
    {
      get => _pageBorder;
      set => SetProperty(ref _pageBorder, value);
    }

    public int SelectedPageJustificationIndex
    {
      get => _selectedPageJustificationIndex;
      set => SetProperty(ref _selectedPageJustificationIndex, value);
    }

    public string SpaceBetweenQuestions
    {
      get => _spaceBetweenQuestions;
      set => SetProperty(ref _spaceBetweenQuestions, value);
    }

    public string QuestionWidth
    {
      get => _questionWidth;
      set => SetProperty(ref _questionWidth, value);
    }

    public string QuestionIndent
    {
      get => _questionIndent;
      set => SetProperty(ref _questionIndent, value);
    }

    public int SelectedQuestionJustificationIndex
    {
      get => _selectedQuestionJustificationIndex;
      set => SetProperty(ref _selectedQuestionJustificationIndex, value);
    }

    public DelegateCommand ShowHeader1FormatSettingsCommand { get; }

    /// <summary>
    /// Edits a clone so that cancelling the dialog discards the changes. The dialog returns the
    /// edited object through the ref argument, and the field is replaced only when the dialog
    /// returns true.
    /// </summary>
    private void ShowHeader1FormatSettingsExecute()
    {
      var formatClone = _header1Format.Clone();
      if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref formatClone, true))
      {
        _header1Format = formatClone;
      }
    }

    public DelegateCommand ShowHeader2FormatSettingsCommand { get; }

    private void ShowHeader2FormatSettingsExecute()
    {
      // Same clone-and-replace pattern as header 1, applied to the second header format.
      var formatClone = _header2Format.Clone();
      if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref formatClone, true))
      {
        _header2Format = formatClone;
      }
    }

    public DelegateCommand ShowQuestionFormatSettingsCommand { get; }

    private void ShowQuestionFormatSettingsExecute()
    {
      // Same clone-and-replace pattern, applied to the question text format.
      var formatClone = _questionFormat.Clone();
      if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref formatClone, true))
      {
        _questionFormat = formatClone;
      }
    }

    public DelegateCommand ShowFooterFormatSettingsCommand { get; }

    private void ShowFooterFormatSettingsExecute()
    {
      // Same clone-and-replace pattern, applied to the footer format.
      var formatClone = _footerFormat.Clone();
      if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref formatClone, true))
      {
        _footerFormat = formatClone;
      }
    }

    public ColorPickerControlViewModel PageBackgroundColorViewModel { get; }

    public ColorPickerControlViewModel ScreenBackgroundColorViewModel { get; }

    public ColorPickerControlViewModel QuestionBackgroundColorViewModel { get; }

    public ColorPickerControlViewModel AlternatingColor1ViewModel { get; }

    public ColorPickerControlViewModel AlternatingColor2ViewModel { get; }
    
    /// <summary>
    /// Publishes RefreshSurveySettingsPreviewEvent with the Normal delay through the shared event
    /// aggregator. This view model holds no reference to whoever listens.
    /// </summary>
    private void RefreshPreview()
    {
      LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.Normal);
    }
  }
}
