/*
 * Holds an editable copy of page and question layout settings for a modal formatting window: sizes
 * as strings, justification as indexes into Justifications, five colors through picker view
 * models, and four text formats. The public constructor reads a FormatSettings, and Save writes
 * every value back, converting indexes to alignments. Clone creates new color pickers and clones
 * the formats, so edits to the copy leave the original's colors and formats unchanged. SaveCommand
 * sets DialogResult to true before closing; CloseCommand only closes. The caller can use that
 * result to decide whether to call Save.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Windows;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.ViewModels;
using LighthouseStudio.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace StudySettings.ViewModels
{
    public class StudySettingsPageFormattingWindowViewModel : BindableBase
    {
        /// <summary>
        /// Items for both justification pickers; positions match the index constants below, and the
        /// empty entry at 0 stands for default alignment.
        /// </summary>
        public string[] Justifications { get; } = { string.Empty, "Left", "Center", "Right" };

        /// <summary>
        /// These four constants must stay in step with Justifications, since both AlignmentToIndex
        /// and IndexToAlignment rely on them.
        /// </summary>
        const int DefaultJustificationIndex = 0;

        const int LeftJustificationIndex = 1;

        const int CenterJustificationIndex = 2;

        const int RightJustificationIndex = 3;

        /// <summary>
        /// Replaced only through the Show...FormatSettings commands and written to the settings as
        /// they stand by Save.
        /// </summary>
        FormattedText _header1Format;

        FormattedText _header2Format;

        FormattedText _questionFormat;

        FormattedText _footerFormat;

        /// <summary>
        /// Sizes stay strings from load to Save; nothing here parses or validates them.
        /// </summary>
        string _pageWidth;

        string _pageBorder;

        /// <summary>
        /// Expected range is 0 to 3; other values are not rejected and save as DEFAULT.
        /// </summary>
        int _selectedPageJustificationIndex;

        string _spaceBetweenQuestions;

        string _questionWidth;

        string _questionIndent;

        int _selectedQuestionJustificationIndex;

        /// <summary>
        /// Only wires the commands; Clone uses it to fill every value itself, and the public
        /// constructor chains to it first.
        /// </summary>
        StudySettingsPageFormattingWindowViewModel()
        {
            ShowHeader1FormatSettingsCommand = new DelegateCommand(ShowHeader1FormatSettingsExecute);

            ShowHeader2FormatSettingsCommand = new DelegateCommand(ShowHeader2FormatSettingsExecute);

            ShowQuestionFormatSettingsCommand = new DelegateCommand(ShowQuestionFormatSettingsExecute);

            ShowFooterFormatSettingsCommand = new DelegateCommand(ShowFooterFormatSettingsExecute);

            SaveCommand = new DelegateCommand(SaveExecute);

            CloseCommand = new DelegateCommand(CloseExecute);
        }
        
        public StudySettingsPageFormattingWindowViewModel(FormatSettings formatSettings)
            : this()
        {
            // LEFT, CENTER and RIGHT map to 1, 2 and 3; any other value, DEFAULT included, maps to
            // the blank entry at 0.
            int AlignmentToIndex(EAlign.Enum alignment)
            {
                switch (alignment)
                {
                    case EAlign.Enum.LEFT:
                        return LeftJustificationIndex;
                    case EAlign.Enum.CENTER:
                        return CenterJustificationIndex;
                    case EAlign.Enum.RIGHT:
                        return RightJustificationIndex;
                    default:
                        return DefaultJustificationIndex;
                }
            }

            PageWidth = formatSettings.PageWidth;
            PageBorder = formatSettings.PageBorder;
            SelectedPageJustificationIndex = AlignmentToIndex(formatSettings.PageAlign);

            SpaceBetweenQuestions = formatSettings.SpaceBetweenQuestions;
            // Each color gets its own picker seeded from the stored value; Save reads Color back
            // from these pickers.
            PageBackgroundColorViewModel = new ColorPickerControlViewModel(formatSettings.PageBackgroundColor);
            ScreenBackgroundColorViewModel = new ColorPickerControlViewModel(formatSettings.ScreenBackgroundColor);

            QuestionWidth = formatSettings.QuestWidth;
            QuestionIndent = formatSettings.QuestIndentWidth;
            SelectedQuestionJustificationIndex = AlignmentToIndex(formatSettings.QuestAlign);
            QuestionBackgroundColorViewModel = new ColorPickerControlViewModel(formatSettings.QuestBackgroundColor);
            AlternatingColor1ViewModel = new ColorPickerControlViewModel(formatSettings.AltColor1);
            AlternatingColor2ViewModel = new ColorPickerControlViewModel(formatSettings.AltColor2);

            // Unlike Clone, the constructor assigns the settings' format values without calling
            // Clone on them.
            _header1Format = formatSettings.QuestHeader1;

            _header2Format = formatSettings.QuestHeader2;

            _questionFormat = formatSettings.QuestQuestion;

            _footerFormat = formatSettings.QuestFooter;
        }

        /// <summary>
        /// Built through the private constructor so the copy gets its own commands; the initializer
        /// can set the private format fields because it runs inside this class.
        /// </summary>
        public StudySettingsPageFormattingWindowViewModel Clone()
        {
            var result = new StudySettingsPageFormattingWindowViewModel()
            {
                PageWidth = PageWidth,
                PageBorder = PageBorder,
                SelectedPageJustificationIndex = SelectedPageJustificationIndex,
                SpaceBetweenQuestions = SpaceBetweenQuestions,
                PageBackgroundColorViewModel = new ColorPickerControlViewModel(PageBackgroundColorViewModel.Color),
                ScreenBackgroundColorViewModel = new ColorPickerControlViewModel(ScreenBackgroundColorViewModel.Color),
                QuestionWidth = QuestionWidth,
                QuestionIndent = QuestionIndent,
                SelectedQuestionJustificationIndex = SelectedQuestionJustificationIndex,
                QuestionBackgroundColorViewModel = new ColorPickerControlViewModel(QuestionBackgroundColorViewModel.Color),
                AlternatingColor1ViewModel = new ColorPickerControlViewModel(AlternatingColor1ViewModel.Color),
                AlternatingColor2ViewModel = new ColorPickerControlViewModel(AlternatingColor2ViewModel.Color),
                _header1Format = _header1Format.Clone(),
                _header2Format = _header2Format.Clone(),
                _questionFormat = _questionFormat.Clone(),
                _footerFormat = _footerFormat.Clone()
            };

            return result;
        }

        public void Save(FormatSettings formatSettings)
        {
            // Inverse of AlignmentToIndex: 1, 2 and 3 give LEFT, CENTER and RIGHT, and 0 or any
            // other index gives DEFAULT. For example, a stored CENTER loads as index 2 and saves
            // as CENTER, while an alignment outside those three comes back as DEFAULT.
            EAlign.Enum IndexToAlignment(int index)
            {
                switch (index)
                {
                    case LeftJustificationIndex:
                        return EAlign.Enum.LEFT;
                    case CenterJustificationIndex:
                        return EAlign.Enum.CENTER;
                    case RightJustificationIndex:
                        return EAlign.Enum.RIGHT;
                    default:
                        return EAlign.Enum.DEFAULT;
                }
            }

            // Every setting is overwritten, including ones the user never touched, so this view
            // model's state replaces the stored values wholesale.
            formatSettings.PageWidth = PageWidth;
            formatSettings.PageBorder = PageBorder;
            formatSettings.PageAlign = IndexToAlignment(SelectedPageJustificationIndex);
            formatSettings.SpaceBetweenQuestions = SpaceBetweenQuestions;
            formatSettings.PageBackgroundColor = PageBackgroundColorViewModel.Color;
            formatSettings.ScreenBackgroundColor = ScreenBackgroundColorViewModel.Color;
            formatSettings.QuestWidth = QuestionWidth;
            formatSettings.QuestIndentWidth = QuestionIndent;
            formatSettings.QuestAlign = IndexToAlignment(SelectedQuestionJustificationIndex);
            formatSettings.QuestBackgroundColor = QuestionBackgroundColorViewModel.Color;
            formatSettings.AltColor1 = AlternatingColor1ViewModel.Color;
            formatSettings.AltColor2 = AlternatingColor2ViewModel.Color;
            formatSettings.QuestHeader1 = _header1Format;
            formatSettings.QuestHeader2 = _header2Format;
            formatSettings.QuestQuestion = _questionFormat;
            formatSettings.QuestFooter = _footerFormat;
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

        /// <summary>
        /// Opens the style dialog for the first question header format.
        /// </summary>
        public DelegateCommand ShowHeader1FormatSettingsCommand { get; }

        void ShowHeader1FormatSettingsExecute()
        {
            // The dialog edits a clone; _header1Format changes only when it returns true, so
            // cancelling keeps the previous format. The three methods below follow the same
            // pattern for their own fields.
            var newFormat = _header1Format.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref newFormat))
            {
                _header1Format = newFormat;
            }
        }

        public DelegateCommand ShowHeader2FormatSettingsCommand { get; }

        void ShowHeader2FormatSettingsExecute()
        {
            var newFormat = _header2Format.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref newFormat))
            {
                _header2Format = newFormat;
            }
        }

        public DelegateCommand ShowQuestionFormatSettingsCommand { get; }

        void ShowQuestionFormatSettingsExecute()
        {
            var newFormat = _questionFormat.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref newFormat))
            {
                _questionFormat = newFormat;
            }
        }

        public DelegateCommand ShowFooterFormatSettingsCommand { get; }

        void ShowFooterFormatSettingsExecute()
        {
            var newFormat = _footerFormat.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(ref newFormat))
            {
                _footerFormat = newFormat;
            }
        }

        /// <summary>
        /// Public setters let Clone's initializer supply fresh pickers.
        /// </summary>
        public ColorPickerControlViewModel PageBackgroundColorViewModel { get; set; }

        public ColorPickerControlViewModel ScreenBackgroundColorViewModel { get; set; }

        public ColorPickerControlViewModel QuestionBackgroundColorViewModel { get; set; }

        public ColorPickerControlViewModel AlternatingColor1ViewModel { get; set; }

        public ColorPickerControlViewModel AlternatingColor2ViewModel { get; set; }

        public DelegateCommand SaveCommand { get; private set; }

        void SaveExecute()
        {
            // DialogResult true marks the window as accepted for its opener; CloseExecute leaves
            // it unset.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseCommand { get; set; }

        void CloseExecute()
        {
            // Closes without setting DialogResult, so the opener does not see an accepted result.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
