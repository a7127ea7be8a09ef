/*
 * Lets the user edit the importance question text for each attribute of an ACA exercise and save
 * it back to the exercise. The constructor reads the attribute labels and the exercise's
 * importance dictionary, and Initialize builds one grid row per label from them. Each change to a
 * row's Question re-queries the Save command, whose CanSaveAndClose checks every row, writes row
 * messages and a page summary, and decides whether saving is allowed. Save rebuilds the dictionary
 * from the grid, stores it on the exercise and closes the dialog with a true result. Cancel closes
 * it with false and writes nothing back.
 */
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LighthouseStudio.Core.ViewModels.Aca
{
    /// <summary>
    /// Editor for the per-attribute importance question text, with one row per attribute label.
    /// </summary>
    public class AcaImportancesSpecifyQuestionsViewModel : BindableBase
    {
        #region Private Class Fields

        private ILighthouseProject _lighthouseProject;
        private AcaExercise _exercise;
        /// <summary>
        /// Read once in the constructor, so the number of grid rows stays fixed at the attribute
        /// count of that moment.
        /// </summary>
        private IList<string> _attributeLabels;
        /// <summary>
        /// Backing field for the page summary built by CanSaveAndClose; it is empty when no row has
        /// an error or warning.
        /// </summary>
        private string _validationMessage;
        #endregion Private Class Fields

        #region Initialization

        public AcaImportancesSpecifyQuestionsViewModel(ILighthouseProject lighthouseProject, AcaExercise exercise)
        {
            _lighthouseProject = lighthouseProject;
            _exercise = exercise;
            _attributeLabels = _exercise.AttManager.GetAttributeLabels();

            // Questions points at the exercise's own dictionary until SaveToSource replaces it
            // with a new one. Grid edits therefore do not reach the exercise before Save.
            Questions = _exercise.AttImportancesScript;

            HelpRequestedCommand = new DelegateCommand(HelpRequestedExecute);
            // ObservesProperty re-evaluates CanEditQuestion whenever SelectedQuestion changes, so
            // Edit is enabled only while a row is selected.
            EditQuestionCommand = new DelegateCommand(EditQuestionExecute, CanEditQuestion).ObservesProperty(() => SelectedQuestion);
            // Nothing is observed here; Row_PropertyChanged re-queries this command. Each query
            // runs CanSaveAndClose, which also rewrites the row messages and ValidationMessage.
            SaveAndCloseCommand = new DelegateCommand(SaveAndCloseExecute, CanSaveAndClose);
            CancelAndCloseCommand = new DelegateCommand(CancelAndCloseExecute);

            // Must run after Questions is assigned, because Initialize reads the existing entries
            // from it.
            Initialize();
        }

        private void Initialize()
        {
            QuestionGrid = new ObservableCollection<ImportanceQuestionGridRow>();
            // Rows use 1-based Index while the dictionary uses 0-based keys; attributes with no
            // entry start empty.
            for (int i = 0; i < _attributeLabels.Count; i++)
            {
                var question = string.Empty;
                if (Questions.ContainsKey(i))
                {
                    question = Questions[i];
                }

                var row = new ImportanceQuestionGridRow() { Index = i+1, AttributeName = _attributeLabels[i], Question = question };
                // Each row is subscribed here, so editing any row's Question triggers validation
                // of the whole grid.
                row.PropertyChanged += Row_PropertyChanged;
                QuestionGrid.Add(row);
            }

            RaisePropertyChanged(nameof(QuestionGrid));
        }
        #endregion Initialization

        #region Event Handlers
        /// <summary>
        /// Editing any row's question rechecks whether Save is enabled.
        /// </summary>
        public void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(ImportanceQuestionGridRow.Question))
            {
                SaveAndCloseCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion Event Handlers

        #region Public Methods

        /// <summary>
        /// Builds a new dictionary from the grid so keys match the current attributes, dropping
        /// entries beyond the attribute count.
        /// </summary>
        private void SaveToSource()
        {
            Questions = new AcaImportancesDictionary();
            foreach(var row in QuestionGrid)
            {
                // Row 1 is stored under key 0, which restores the 0-based keys that Initialize
                // read. Rows with empty text are stored too.
                Questions.Add(row.Index-1, row.Question);
            }

            // The exercise receives the new dictionary object; the old one is replaced rather than
            // changed.
            _exercise.AttImportancesScript = Questions;
        }
        #endregion

        #region Command methods

        public DelegateCommand HelpRequestedCommand { get; set; }

        private void HelpRequestedExecute()
        {
            HelpProvider.ShowHelpTopic("aca-customizing-importance-questions");
        }

        public DelegateCommand EditQuestionCommand { get; set; }

        private bool CanEditQuestion()
        {
            return SelectedQuestion != null;
        }

        private void EditQuestionExecute()
        {
            var selectedRow = SelectedQuestion;
            if(selectedRow != null)
            {
                // The editor opens with the row's current text and HTML highlighting. Its text is
                // taken back only when the dialog returns true.
                SyntaxEditorForm editQuestionForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = selectedRow.Question, Language = LanguageSyntaxSingletons.HtmlLanguage };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(editQuestionForm) == true)
                {
                    // Row Index is 1-based, so row 3 sits at grid position 2.
                    QuestionGrid[selectedRow.Index - 1].Question = editQuestionForm.EditText;
                }
            }
        }

        public DelegateCommand SaveAndCloseCommand { get; set; }

        /// <summary>
        /// Plain numbers are checked as values: more than 9 characters or not above zero is an
        /// error that blocks saving. Other text is checked as an expression, and problems there
        /// only warn.
        /// </summary>
        private bool CanSaveAndClose()
        {
            // Only numeric errors clear this flag. Expression warnings still leave Save enabled.
            bool allValid = true;

            int errorCount = 0;
            int warningCount = 0;
            foreach (var row in QuestionGrid)
            {
                // Each pass clears the row's previous message first, so a row that has become
                // valid no longer shows its old message.
                row.ErrorMessage = string.Empty;
                ErrorQueryResultList tempErrors = new ErrorQueryResultList();
                bool errorIsLong = false;
                bool errorIsSmall = false;

                // Number parsing uses the invariant culture, so "1.5" is read with a dot decimal
                // separator.
                if (!string.IsNullOrEmpty(row.Question) &&
                    row.Question.IsNumber(CultureInfo.InvariantCulture, false))
                {
                    // For example, "1234567890" has ten characters and fails this check, while "0"
                    // passes the length check but fails the greater-than-zero check below.
                    if (row.Question.Length > 9)
                    {
                        errorIsLong = true;
                        allValid = false;
                    }
                    // If parsing fails here even though IsNumber accepted the text, only the
                    // length rule applies to the row.
                    if (double.TryParse(row.Question, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value) == true
                        && value <= 0)
                    {
                        errorIsSmall = true;
                        allValid = false;
                    }
                    if (errorIsLong && errorIsSmall)
                    {
                        row.ErrorMessage = $"ERROR: The number value must be greater than zero, and must not be more than {9} characters long.";
                    }
                    else if (errorIsLong)
                    {
                        row.ErrorMessage = $"ERROR: The value cannot be more than {9} characters long.";
                    }
                    else if (errorIsSmall)
                    {
                        row.ErrorMessage += "ERROR: The number value must be greater than zero.";
                    }

                    // A row that breaks both numeric rules still counts as one error.
                    if (row.ErrorMessage.Length > 0)
                    {
                        errorCount++;
                    }
                }
                else if (!string.IsNullOrEmpty(row.Question))
                {
                    // Only the first reported issue is shown on the row, though all of them count
                    // as one warning.
                    tempErrors.AddRange(_lighthouseProject.VerifyNumericExpression(row.Question, $"Attribute {row.Index} - ", true));
                    // The prefix in each message names the attribute by its 1-based row Index, for
                    // example "Attribute 3 - ".
                    if (tempErrors.Any() == true)
                    {
                        row.ErrorMessage = "Warning: " + tempErrors[0].Message;
                        warningCount++;
                    }
                }
            }

            // Builds a summary such as "You have 2 errors and 1 warning on this page.  Errors must
            // be resolved before saving."
            if (errorCount > 0 || warningCount > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("You have");

                if (errorCount > 0)
                {
                    sb.Append($" {errorCount} error");
                    if (errorCount > 1)
                    {
                        sb.Append($"s");
                    }
                }
                if (errorCount > 0 && warningCount > 0)
                {
                    sb.Append($" and");
                }
                if (warningCount > 0)
                {
                    sb.Append($" {warningCount} warning");
                    if (warningCount > 1)
                    {
                        sb.Append($"s");
                    }
                }

                sb.Append($" on this page.");

                if (errorCount > 0)
                {
                    sb.Append($"  Errors must be resolved before saving.");
                }

                // Set on every pass, in either branch, so the summary always matches the latest
                // validation of the grid.
                ValidationMessage = sb.ToString();
            }
            else
            {
                ValidationMessage = string.Empty;
            }

            // False disables SaveAndCloseCommand. The row and page messages have already been
            // updated by this point.
            return allValid;
        }

        private void SaveAndCloseExecute()
        {
            // SaveToSource runs before the window closes, so the exercise already holds the grid
            // text when the caller sees a true result.
            SaveToSource();
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CancelAndCloseCommand { get; set; }

        private void CancelAndCloseExecute()
        {
            // Nothing is written back, so any edits made in the grid are discarded.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region Binding properties

        /// <summary>
        /// Keyed by 0-based attribute position, while grid rows use 1-based Index; Initialize and
        /// SaveToSource convert between the two.
        /// </summary>
        public AcaImportancesDictionary Questions { get; set; }

        public string ValidationMessage
        {
            get => _validationMessage;
            set => SetProperty(ref _validationMessage, value);
        }

        private ObservableCollection<ImportanceQuestionGridRow> _questionGrid;
        public ObservableCollection<ImportanceQuestionGridRow> QuestionGrid
        {
            get
            {
                return _questionGrid;
            }

            set
            {
                SetProperty(ref _questionGrid, value);
            }
        }

        private ImportanceQuestionGridRow _selectedQuestion;
        /// <summary>
        /// Bound to the grid selection; EditQuestionCommand observes it and edits the row it refers
        /// to.
        /// </summary>
        public ImportanceQuestionGridRow SelectedQuestion
        {
            get => _selectedQuestion;
            set => SetProperty(ref _selectedQuestion, value);
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Holds one attribute's question text, its 1-based position and the message that
        /// CanSaveAndClose last set for it. Only ErrorMessage, Question and UseRowErrorProvider
        /// raise change notifications.
        /// </summary>
        public class ImportanceQuestionGridRow : BindableBase
        {
            private string _errorMessage = string.Empty;

            public int Index { get; set; }
            public string AttributeName { get; set; }
            public string ErrorMessage
            {
                get => _errorMessage;
                set
                {
                    SetProperty(ref _errorMessage, value);
                }
            }

            private string _question;
            public string Question
            {
                get => _question;
                set
                {
                    SetProperty(ref _question, value);
                }
            }

            private bool _useRowErrorProvider;

            public bool UseRowErrorProvider
            {
                get => _useRowErrorProvider;
                set => SetProperty(ref _useRowErrorProvider, value);
            }
        }

        #endregion
    }
}
