/*
 * Runs a step-by-step spell check over a project's texts. A Hunspell checker is built from the
 * settings' dictionaries, with project names added as known words, and it keeps only the texts
 * that have issues. A per-text checker then offers that text's issues one at a time. Each user
 * action works on the current issue and then calls UpdateIssue, which moves to the next issue or
 * text and refreshes the title, commands and suggestions. Edits stay in the node list until OK
 * writes them to the project. A change of settings or dictionary rebuilds the checker and restarts
 * from the first text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.Core.Views;
using BRASATEC.Files.SpellChecker.DictionaryArchive;
using BRASATEC.Shared.SpellChecker.Abstractions;
using BRASATEC.Shared.SpellChecker.Hunspell;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    public class SpellCheckerWindowViewModel : BindableBase
    {
        private readonly ILighthouseApplicationSettings _applicationSettings;
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Replaced whenever the settings or the selected dictionary change; every filter, count
        /// and suggestion goes through it.
        /// </summary>
        private ISpellChecker _spellChecker;
        /// <summary>
        /// Project texts that had issues when the list was last built; the change commands edit
        /// them in place, and OK writes them back.
        /// </summary>
        private List<ProjectTextNode> _nodesWithIssues;
        /// <summary>
        /// Index into _nodesWithIssues of the text being checked; once the check is complete it is
        /// left on the last text.
        /// </summary>
        private int _projectTextNodeIndex;
        /// <summary>
        /// Checker over the current text only; it remembers what was ignored or changed there and
        /// holds the text as edited.
        /// </summary>
        private ISingleTextSpellChecker _singleTextSpellChecker;
        /// <summary>
        /// Issue shown to the user; null when none is left, which disables the issue commands.
        /// </summary>
        private SpellCheckIssue _currentSpellCheckIssue;
        /// <summary>
        /// Path of the custom word file, set by GetSpellChecker and appended to by AddWord.
        /// </summary>
        private string _customDictionaryFile;
        private ObservableCollection<string> _suggestions;
        private string _selectedSuggestion;
        private string _customSuggestion;
        /// <summary>
        /// Words accepted in every check; each new checker gets them as ignore-all words.
        /// </summary>
        private readonly string[] _defaultIgnoreAllWords = new[] { "ACA", "ACBC", "CAPI", "CBC", "CVA", "Importances", "jQuery", "MaxDiff", "MBC", "Quillmark" };
        private ObservableCollection<SpellCheckDictionaryInfoViewModel> _availableDictionaries;
        private SpellCheckDictionaryInfoViewModel _selectedDictionary;
        /// <summary>
        /// False while code, not the user, sets the list or the selection, so the
        /// SelectedDictionary setter shows no reset notice.
        /// </summary>
        private bool _isUserSelectingDictionary = true;

        /// <summary>
        /// Change and Change All also need a non-blank CustomSuggestion and are re-evaluated when
        /// it changes; UpdateIssue re-evaluates the rest.
        /// </summary>
        private SpellCheckerWindowViewModel()
        {
            IgnoreCommand = new DelegateCommand(IgnoreExecute, () => _currentSpellCheckIssue != null);
            IgnoreAllCommand = new DelegateCommand(IgnoreAllExecute, () => _currentSpellCheckIssue != null);
            AddWordCommand = new DelegateCommand(AddWordExecute, () => _currentSpellCheckIssue != null);
            ChangeCommand = new DelegateCommand(ChangeExecute, () => _currentSpellCheckIssue != null && !string.IsNullOrWhiteSpace(CustomSuggestion)).ObservesProperty(() => CustomSuggestion);
            ChangeAllCommand = new DelegateCommand(ChangeAllExecute, () => _currentSpellCheckIssue != null && !string.IsNullOrWhiteSpace(CustomSuggestion)).ObservesProperty(() => CustomSuggestion);
            SuggestionDoubleClickedCommand = new DelegateCommand(SuggestionDoubleClickedExecute);
            SpellCheckerSettingsCommand = new DelegateCommand(SpellCheckerSettingsExecute);
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        /// <summary>
        /// Order matters: the checker must exist before the texts are filtered, and the texts
        /// before suggestions are read. PopulateAvailableDictionaries runs last, and its first
        /// SelectedDictionary assignment finds no earlier selection, so it only stores the value.
        /// </summary>
        public SpellCheckerWindowViewModel(
            ILighthouseApplicationSettings applicationSettings,
            ILighthouseProject lighthouseProject) : this()
        {
            _applicationSettings = applicationSettings;
            _lighthouseProject = lighthouseProject;
            _spellChecker = GetSpellChecker();
            RefreshNodesWithIssues();
            UpdateSuggestions();
            PopulateAvailableDictionaries();
        }

        /// <summary>
        /// Counts what is left: the issues remaining in the current text's checker plus the full
        /// count of every later text. Example: 2 left here and later texts with 3 and 1 issues give
        /// "Spell Checker (6 issues remaining)". Texts before the index are not counted.
        /// </summary>
        public string Title
        {
            get
            {
                var count = _singleTextSpellChecker?.GetIssueCount() ?? 0;
                for (var i = _projectTextNodeIndex + 1; i < _nodesWithIssues.Count; i++)
                {
                    count += _spellChecker.GetSpellingIssuesCount(_nodesWithIssues[i].Value);
                }
                return count > 0
                    ? $"Spell Checker ({count} issues remaining)"
                    : "Spell Checker";
            }
        }

        /// <summary>
        /// True when at least one text had issues when the list was last built; false before the
        /// list exists.
        /// </summary>
        public bool HasAnySpellingIssues => _nodesWithIssues?.Any() ?? false;

        /// <summary>
        /// Built anew on each read from the current text's id, its text as edited so far and the
        /// current issue, which may be null after the last issue.
        /// </summary>
        public SpellCheckIssueViewModel CurrentIssue =>
            new SpellCheckIssueViewModel(_nodesWithIssues[_projectTextNodeIndex].Id, _singleTextSpellChecker.CurrentFullText, _currentSpellCheckIssue);

        public ObservableCollection<string> Suggestions
        {
            get => _suggestions;
            private set => SetProperty(ref _suggestions, value);
        }

        /// <summary>
        /// Picking a suggestion copies it into CustomSuggestion, which is what Change and Change
        /// All apply; clearing the selection leaves the custom text as it was.
        /// </summary>
        public string SelectedSuggestion
        {
            get => _selectedSuggestion;
            set
            {
                SetProperty(ref _selectedSuggestion, value);
                if (value != null)
                {
                    CustomSuggestion = value;
                }
            }
        }

        public string CustomSuggestion
        {
            get => _customSuggestion;
            set => SetProperty(ref _customSuggestion, value);
        }

        public DelegateCommand IgnoreCommand { get; }
        /// <summary>
        /// Skips this occurrence only; the word stays flagged later in this text, in other texts
        /// and in Title's count.
        /// </summary>
        private void IgnoreExecute()
        {
            _singleTextSpellChecker.Ignore(_currentSpellCheckIssue, false);
            UpdateIssue();
        }

        public DelegateCommand IgnoreAllCommand { get; }
        /// <summary>
        /// Tells both checkers. The per-text one skips the word's other occurrences here, and the
        /// main one stops flagging it in later texts and in counts until the checker is rebuilt.
        /// </summary>
        private void IgnoreAllExecute()
        {
            _singleTextSpellChecker.Ignore(_currentSpellCheckIssue, true);
            _spellChecker.AddToIgnoreAll(new[] { _currentSpellCheckIssue.Text });
            UpdateIssue();
        }

        public DelegateCommand AddWordCommand { get; }
        /// <summary>
        /// Same as Ignore All, and also appends the word to the custom dictionary file, so
        /// GetSpellChecker loads it as known from then on.
        /// </summary>
        private void AddWordExecute()
        {
            _singleTextSpellChecker.Ignore(_currentSpellCheckIssue, true);
            _spellChecker.AddToIgnoreAll(new[] { _currentSpellCheckIssue.Text });
            CustomDictionaryFile.AppendWord(_customDictionaryFile, _currentSpellCheckIssue.Text);
            UpdateIssue();
        }

        public DelegateCommand ChangeCommand { get; }
        /// <summary>
        /// Changes the word through the per-text checker, then copies its whole text back to the
        /// node so that Title, later checks and OK see the edit.
        /// </summary>
        private void ChangeExecute()
        {
            if (!string.IsNullOrWhiteSpace(CustomSuggestion))
            {
                _singleTextSpellChecker.Change(_currentSpellCheckIssue, CustomSuggestion);
                _nodesWithIssues[_projectTextNodeIndex].Value = _singleTextSpellChecker.CurrentFullText;
                UpdateIssue();
            }
        }

        public DelegateCommand ChangeAllCommand { get; }
        /// <summary>
        /// Does the single change first, so the loop below no longer finds the current word in this
        /// text as an issue, only its other occurrences.
        /// </summary>
        private void ChangeAllExecute()
        {
            if (!string.IsNullOrWhiteSpace(CustomSuggestion))
            {
                _singleTextSpellChecker.Change(_currentSpellCheckIssue, CustomSuggestion);
                _nodesWithIssues[_projectTextNodeIndex].Value = _singleTextSpellChecker.CurrentFullText;
                // Replaces the words flagged with the same text in every node, including ones
                // already passed and the current one again, last first so the offsets before stay
                // valid; a longer word that holds the misspelling is left as it is.
                var offset = _currentSpellCheckIssue.Offset;
                foreach (var projectTextNode in _nodesWithIssues)
                {
                    // The == comparison is ordinal and case-sensitive, so a form of the word with
                    // different capitals is not replaced.
                    foreach (var issue in _spellChecker.GetAllSpellingIssues(projectTextNode.Value).Where(x => x.Text == _currentSpellCheckIssue.Text).Reverse())
                    {
                        projectTextNode.Value = projectTextNode.Value.Remove(issue.Offset, issue.Length).Insert(issue.Offset, CustomSuggestion);
                        // Keeps the changed word's place in the current text as the words before it change.
                        if (projectTextNode == _nodesWithIssues[_projectTextNodeIndex] && issue.Offset < offset)
                        {
                            // Example: a 5-letter word changed to a 7-letter one ahead of the
                            // tracked word moves offset from 30 to 32.
                            offset += CustomSuggestion.Length - issue.Length;
                        }
                    }
                }
                // The current text has changed under its checker, so a new checker reads it, with
                // the issues before the changed word passed over as they were; later nodes are
                // checked again when they are reached.
                _singleTextSpellChecker = _spellChecker.GetSingleTextChecker(_nodesWithIssues[_projectTextNodeIndex].Value);
                // Example: if the changed word now sits at 40, issues at 5 and 12 are ignored, and
                // the first issue at 40 or later is offered next. A null next issue ends the loop,
                // because the lifted comparison is then false.
                while (_singleTextSpellChecker.GetNextIssue()?.Offset < offset)
                {
                    _singleTextSpellChecker.Ignore(_singleTextSpellChecker.GetNextIssue(), false);
                }
                UpdateIssue();
            }
        }

        public DelegateCommand SuggestionDoubleClickedCommand { get; }
        /// <summary>
        /// Applies the highlighted suggestion directly, not CustomSuggestion, then moves on as
        /// Change does.
        /// </summary>
        private void SuggestionDoubleClickedExecute()
        {
            if (!string.IsNullOrWhiteSpace(SelectedSuggestion))
            {
                _singleTextSpellChecker.Change(_currentSpellCheckIssue, SelectedSuggestion);
                _nodesWithIssues[_projectTextNodeIndex].Value = _singleTextSpellChecker.CurrentFullText;
                UpdateIssue();
            }
        }

        public DelegateCommand SpellCheckerSettingsCommand { get; }
        /// <summary>
        /// Opens the settings dialog modally, and only a true result resets. After the notice, the
        /// checker is rebuilt from the saved settings, the text list is rebuilt from the project,
        /// and the dictionary list is read again.
        /// </summary>
        public void SpellCheckerSettingsExecute()
        {
            var spellCheckerSettingsWindow = new SpellCheckerSettingsWindow();
            spellCheckerSettingsWindow.DataContext = new SpellCheckerSettingsWindowViewModel(_applicationSettings);

            var settingsChanged = LighthouseApplicationSingleton.Instance.DialogService.Show(spellCheckerSettingsWindow, true);
            // A null result counts as no change.
            if (settingsChanged != null && settingsChanged.GetValueOrDefault())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The Spell Checker settings have changed. The Spell Checker and identified issues will be reset.",
                    "Spell Checker",
                    Desktop.Application.Abstractions.UserInteractionOption.OK, 
                    Desktop.Application.Abstractions.UserInteractionIcon.None);

                _spellChecker = GetSpellChecker();
                RefreshNodesWithIssues();
                UpdateIssue();
                PopulateAvailableDictionaries();
            }
        }

        public ObservableCollection<SpellCheckDictionaryInfoViewModel> AvailableDictionaries
        {
            get => _availableDictionaries;
            // Marks the assignment as code-driven while it runs, so a SelectedDictionary change
            // raised from the new list shows no notice. The finally restores the flag even if a
            // handler throws.
            private set
            {
                try {
                    _isUserSelectingDictionary = false;
                    SetProperty(ref _availableDictionaries, value);
                } finally {
                    _isUserSelectingDictionary = true;
                }
            }
        }

        public SpellCheckDictionaryInfoViewModel SelectedDictionary
        {
            get => _selectedDictionary;
            // Any later change to a different value, from the user or from setup, saves it as the
            // main dictionary, rebuilds the checker and restarts the check. Only user changes show
            // the notice, and setting null stores it without a rebuild.
            set
            {
                if (_selectedDictionary == null) {
                    // happens only during setup, no need to react
                    SetProperty(ref _selectedDictionary, value);
                    return;     
                }

                if (value != _selectedDictionary) {

                    if (_isUserSelectingDictionary) {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "The Spell Checker settings have changed. The Spell Checker and identified issues will be reset.",
                            "Spell Checker",
                            Desktop.Application.Abstractions.UserInteractionOption.OK,
                            Desktop.Application.Abstractions.UserInteractionIcon.None);
                    }
                    
                    SetProperty(ref _selectedDictionary, value);
                    if (_selectedDictionary != null)
                    {
                        // Reloads the settings before changing them; GetSpellChecker then reads
                        // the new dictionary back from the settings.
                        _applicationSettings.Load();
                        _applicationSettings.SetSpellCheckerMainDictionary(_selectedDictionary.FilePath, _selectedDictionary.Locale);
                        _spellChecker = GetSpellChecker();
                        RefreshNodesWithIssues();
                        UpdateIssue();
                    }
                }
            }
        }

        public DelegateCommand CloseWindowOkCommand { get; }
        /// <summary>
        /// Writes the edited texts back into the project by visiting its nodes with the node list,
        /// then closes with a true result.
        /// </summary>
        private void CloseWindowOkExecute()
        {
            var studyTextVisitor = new SetStudyTextVisitor(this._nodesWithIssues);
            studyTextVisitor.VisitNodesRecursively(this._lighthouseProject);

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }
        /// <summary>
        /// Closes with a false result; the edits held in the node list are not written to the
        /// project.
        /// </summary>
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        private ISpellChecker GetSpellChecker()
        {
            _applicationSettings.Load();
            var (mainDictionaryFile, locale) = _applicationSettings.GetSpellCheckerMainDictionary();
            _customDictionaryFile = _applicationSettings.GetSpellCheckerCustomDictionary();

            var spellChecker = new Shared.SpellChecker.Hunspell.SpellChecker();
            spellChecker.InitializeDictionary(mainDictionaryFile, locale, CustomDictionaryFile.ReadWords(_customDictionaryFile));
            spellChecker.AddToIgnoreAll(_defaultIgnoreAllWords);
            spellChecker.AddToIgnoreAll(_lighthouseProject.GetAllExerciseNames(true));
            spellChecker.AddToIgnoreAll(_lighthouseProject.QuestionManager.Select(q => q.Name));
            spellChecker.AddToIgnoreAll(_lighthouseProject.CalvaVelManager.AuthoringSymbolTable.GetAllVariables().Select(x => x.Name));
            spellChecker.AddToIgnoreAll(_lighthouseProject.CalvaVelManager.AuthoringSymbolTable.FunctionSymbolTable.Keys);
            return spellChecker;
        }

        private void RefreshNodesWithIssues()
        {
            var studyTextVisitor = new SpellCheckerStudyTextVisitor();
            studyTextVisitor.VisitNodesRecursively(this._lighthouseProject);
            _nodesWithIssues = studyTextVisitor.Texts.Where(x => _spellChecker.HasAnySpellingIssues(x.Value)).ToList();
            _projectTextNodeIndex = 0;
            if (_nodesWithIssues.Any()) {
                _singleTextSpellChecker = _spellChecker.GetSingleTextChecker(_nodesWithIssues[_projectTextNodeIndex].Value);
                _currentSpellCheckIssue = _singleTextSpellChecker.GetNextIssue();
            } else {
                // With no text left to check, the checker of the previous text is replaced by an
                // empty one, so UpdateIssue reports the check complete instead of offering an issue
                // of a text that is no longer in the list.
                _singleTextSpellChecker = _spellChecker.GetSingleTextChecker(string.Empty);
            }
        }

        private void UpdateIssue()
        {
            _currentSpellCheckIssue = _singleTextSpellChecker.GetNextIssue();
            if (_currentSpellCheckIssue == null)
            {
                _projectTextNodeIndex++;
                while (_projectTextNodeIndex < _nodesWithIssues.Count && !_spellChecker.HasAnySpellingIssues(_nodesWithIssues[_projectTextNodeIndex].Value)) {
                    _projectTextNodeIndex++;
                }

                if (_projectTextNodeIndex < _nodesWithIssues.Count) {
                    _singleTextSpellChecker = _spellChecker.GetSingleTextChecker(_nodesWithIssues[_projectTextNodeIndex].Value);
                    _currentSpellCheckIssue = _singleTextSpellChecker.GetNextIssue();
                } else {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "The spell check is complete.",
                        "Spell Checker",
                        Desktop.Application.Abstractions.UserInteractionOption.OK,
                        Desktop.Application.Abstractions.UserInteractionIcon.None);

                    _projectTextNodeIndex--;
                }
            }

            // Refreshes everything bound to the issue, since any action can change the issue, the
            // text, the count and which commands are allowed.
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(CurrentIssue));
            IgnoreCommand.RaiseCanExecuteChanged();
            IgnoreAllCommand.RaiseCanExecuteChanged();
            AddWordCommand.RaiseCanExecuteChanged();
            ChangeCommand.RaiseCanExecuteChanged();
            ChangeAllCommand.RaiseCanExecuteChanged();
            UpdateSuggestions();
        }

        private void UpdateSuggestions()
        {
            if (_nodesWithIssues.Any())
            {
                Suggestions =
                    new ObservableCollection<string>(
                        _spellChecker.GetSuggestions(CurrentIssue.Issue?.Text ?? string.Empty));
                CustomSuggestion = Suggestions.FirstOrDefault() ?? string.Empty;
            }
        }

        private void PopulateAvailableDictionaries()
        {            
            _applicationSettings.Load();
            var options = new List<SpellCheckDictionaryInfoViewModel>();
            var dictionaryFolderDictionaries = OpenOfficeExtensionFile.GetDictionaryInfoFromFolder(_applicationSettings.GetSpellCheckerSystemDictionaryFolder());
            foreach (var dictionaryFile in dictionaryFolderDictionaries)
            {
                foreach (var DictionaryMetaData in dictionaryFile.Value)
                {
                    options.Add(new SpellCheckDictionaryInfoViewModel(dictionaryFile.Key, DictionaryMetaData, false));
                }
            }

            var importFolderDictionaries = OpenOfficeExtensionFile.GetDictionaryInfoFromFolder(_applicationSettings.GetSpellCheckerImportedDictionaryFolder());
            foreach (var dictionaryFile in importFolderDictionaries)
            {
                foreach (var DictionaryMetaData in dictionaryFile.Value)
                {
                    options.Add(new SpellCheckDictionaryInfoViewModel(dictionaryFile.Key, DictionaryMetaData, true));
                }
            }

            AvailableDictionaries = new ObservableCollection<SpellCheckDictionaryInfoViewModel>(options.OrderBy(x => x.FriendlyName));

            try {
                _isUserSelectingDictionary = false;     // don't want setter to think user is manually selecting a dictionary during setup

                var (mainDictionaryFile, locale) = _applicationSettings.GetSpellCheckerMainDictionary();
                var selectedDictionary = AvailableDictionaries.FirstOrDefault(x => string.Compare(x.FilePath, mainDictionaryFile, true) == 0 &&
                    string.Compare(x.Locale, locale, true) == 0);
                if (selectedDictionary == null)
                {
                    var (defaultMainDictionaryFile, defaultLocale) = _applicationSettings.GetSpellCheckerDefaultDictionary();
                    selectedDictionary = AvailableDictionaries.FirstOrDefault(x => string.Compare(x.FilePath, defaultMainDictionaryFile, true) == 0 &&
                        string.Compare(x.Locale, defaultLocale, true) == 0);
                }
                // With the flag false, the setter stores the value and, if it differs from the
                // earlier selection, rebuilds the checker without a notice.
                SelectedDictionary = selectedDictionary;
            } finally {
                _isUserSelectingDictionary = true;
            }
        }

    }
}
