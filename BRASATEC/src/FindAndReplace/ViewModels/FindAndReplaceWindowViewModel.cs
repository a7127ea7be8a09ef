/*
 * Backs the find-and-replace dialog. It loads saved search options and history from application
 * settings, then collects the project's text nodes on a background task and feeds them to a
 * FindAndReplaceEngine. Every command goes through PrepareSearch, which waits for that task before
 * searching, and PublishSearchResults copies the engine's first text and selection into the editor
 * properties. Edits in the editor flow back into that same text and mark the engine dirty. Save
 * writes dirty texts back into the project and persists the options and history; Cancel persists
 * only the options and history.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;
using IFindAndReplaceableText = BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions.IFindAndReplaceableText;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using Selection = BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions.Selection;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;
using System.Linq;
using System.Threading.Tasks;

namespace FindAndReplace.ViewModels
{
	internal class FindAndReplaceWindowViewModel : BindableBase
	{
		private const string FindTextSettingKey = "Find_And_Replace";
		/// <summary>
		/// Settings keys for the two history lists and the five search options; LoadSettings and
		/// SaveSettings read and write the same keys.
		/// </summary>
		private const string FindTextHistorySettingKey = "Find_And_Replace.Find";
		private const string ReplaceTextHistorySettingKey = "Find_And_Replace.Replace";
		private const string MatchCaseSettingKey = "Find_And_Replace.Match_Case";
		private const string MatchWholeWordSettingKey = "Find_And_Replace.Match_Whole_Word";
		private const string UseWildcardsSettingKey = "Find_And_Replace.Use_Wildcards";
		private const string UseRegularExpressionsSettingKey = "Find_And_Replace.Use_Regular_Expressions";
		private const string ReverseSearchSettingKey = "Find_And_Replace.Reverse_Search";
		/// <summary>
		/// Maximum length of each history list; AddToSearchCriteriaHistory drops entries beyond it,
		/// oldest first.
		/// </summary>
		private const int NumberOfSearchesSaved = 10;
		
		private readonly ILighthouseProject _lighthouseProject;
		private readonly FindAndReplaceEngine _engine;
		/// <summary>
		/// Started by the constructor to fill the engine with project texts; PrepareSearch blocks
		/// on it so a search doesn't run against a partly loaded set.
		/// </summary>
		private readonly Task _loadStudyTexts;


		/// <summary>
		/// Most recent first, capped at NumberOfSearchesSaved entries.
		/// </summary>
		private readonly List<string> _findTextHistory = new List<string>();
		private readonly List<string> _replaceTextHistory = new List<string>();

		/// <summary>
		/// Set while PublishSearchResults pushes engine state into the editor properties, so the
		/// EditorText and EditorSelection setters don't treat those assignments as user edits.
		/// </summary>
		private bool _isViewModelEvent;
		private bool _editorEnabled;
		private string _editorLabel;
		private SyntaxLanguage _editorLanguage;
		private string _editorText;
		private BRASATEC.Desktop.Wpf.Lighthouse.Core.ActiproSyntaxEditorWrapper.Selection _editorSelection;
		
		/// <summary>
		/// The public constructor chains here first, so the commands exist before settings load and
		/// the background task starts.
		/// </summary>
		private FindAndReplaceWindowViewModel()
		{
			FindCommand = new DelegateCommand(() => Find());
			FindNextCommand = new DelegateCommand(() => Find(false));
			FindPreviousCommand = new DelegateCommand(() => Find(true));
			ReplaceCommand = new DelegateCommand(ReplaceExecute);
			ReplaceAllCommand = new DelegateCommand(ReplaceAllExecute);
			ShowTextEditorCommand = new DelegateCommand(ShowTextEditorExecute);
			SaveCommand = new DelegateCommand(SaveExecute);
			CancelCommand = new DelegateCommand(CancelExecute);
		}

		public FindAndReplaceWindowViewModel(ILighthouseProject lighthouseProject) : this()
		{
			_lighthouseProject = lighthouseProject;
			_engine = new FindAndReplaceEngine();
			// Settings load synchronously before the task starts, so the option properties hold
			// stored values as soon as the window binds.
			LoadSettings();
			_loadStudyTexts = Task.Run(() =>
			{
				GetStudyTextVisitor visitor = new GetStudyTextVisitor();
				visitor.VisitNodesRecursively(_lighthouseProject);
				foreach (ProjectTextNode textNode in visitor.Texts)
				{
					// Carriage returns are removed from each node's value in place before it is
					// appended, so "a\r\nb" becomes "a\nb".
					textNode.Value = textNode.Value.Replace("\r", string.Empty);
					_engine.AppendText(textNode);
				}
			});
		}

		public string FindText
		{
			get => _engine.SearchSettings.FindText;
			set 
			{
				// Input is trimmed before it reaches the engine, so "  foo " searches for "foo".
				_engine.SearchSettings.FindText = value.Trim();
				RaisePropertyChanged(nameof(FindText));
			}
		}

		public IEnumerable<string> FindTextHistory => _findTextHistory;

		public DelegateCommand FindCommand { get; }
		public DelegateCommand FindNextCommand { get; }
		public DelegateCommand FindPreviousCommand { get; }

		/// <summary>
		/// Find passes null, Find Next passes false and Find Previous passes true; the same value
		/// goes to both PrepareSearch and FindNext.
		/// </summary>
		private void Find(bool? reverseSearch = null)
		{
			if (PrepareSearch(reverseSearch))
			{
				FindNext(reverseSearch);
			}
			
		}

		public string ReplaceText
		{
			get => _engine.SearchSettings.ReplaceText;
			set 
			{
				_engine.SearchSettings.ReplaceText = value.Trim();
				RaisePropertyChanged(nameof(ReplaceText));
			}
		}

		public IEnumerable<string> ReplaceTextHistory => _replaceTextHistory;

		public DelegateCommand ReplaceCommand { get; }

		/// <summary>
		/// Lets the engine replace the current match and refreshes the editor only when it reports
		/// a replacement, then moves to the next match either way.
		/// </summary>
		private void ReplaceExecute()
		{
			if (PrepareSearch())
			{
				if (_engine.Replace())
				{
					PublishSearchResults(); 
				}
				FindNext();
			}
		}

		public DelegateCommand ReplaceAllCommand { get; }

		private void ReplaceAllExecute()
		{
			if (PrepareSearch())
			{
				// The map is keyed by text Id and is handed to FinalizeReplaceAll only after the
				// user answers Yes.
				IDictionary<string, string> findAndReplaceableTextsToUpdate = _engine.InitializeReplaceAll();
				if (findAndReplaceableTextsToUpdate.Count == 0)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present("No matches found.", "Lighthouse Studio",
						UserInteractionOption.OK, UserInteractionIcon.Information);
					return;
				}

				// The count is the number of map entries: 1 gives "replace 1 result", 3 gives
				// "replace 3 results".
				string messageText = $"Are you sure you want to replace {findAndReplaceableTextsToUpdate.Count} result{(findAndReplaceableTextsToUpdate.Count == 1 ? "" : "s")}?";
				UserInteractionResult dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Present(messageText, "Lighthouse Studio", 
					UserInteractionOption.YesNo, UserInteractionIcon.Question);
				if (dialogResult == UserInteractionResult.Yes) 
				{ 
					_engine.FinalizeReplaceAll(findAndReplaceableTextsToUpdate);
					// If the text shown in the editor, the engine's first entry, was among those
					// replaced, the selection is reset to an empty one at offset 0 and the editor
					// is refreshed.
					if (findAndReplaceableTextsToUpdate.ContainsKey(_engine.FindAndReplaceableTexts[0].Id))
					{
						_engine.Selection = new Selection(0, 0, 0, false);
						PublishSearchResults();
					}
				}
			}
		}

		public bool ReverseSearch
		{
			get => _engine.SearchSettings.ReverseSearch;
			set
			{
				_engine.SearchSettings.ReverseSearch = value;
				RaisePropertyChanged(nameof(ReverseSearch));
			}
		}

		public bool MatchCase
		{
			get => _engine.SearchSettings.MatchCase;
			set 
			{
				_engine.SearchSettings.MatchCase = value;
				RaisePropertyChanged(nameof(MatchCase));
			}
		}

		public bool MatchWholeWord
		{
			get => _engine.SearchSettings.MatchWholeWord;
			set 
			{
				_engine.SearchSettings.MatchWholeWord = value;
				RaisePropertyChanged(nameof(MatchWholeWord));
			}
		}

		public bool UseWildcards
		{
			get => _engine.SearchSettings.UseWildcards;
			set 
			{
				_engine.SearchSettings.UseWildcards = value;
				RaisePropertyChanged(nameof(UseWildcards));
				// The paired option is announced as well, so the view re-reads both flags whenever
				// either one changes.
				RaisePropertyChanged(nameof(UseRegularExpressions));
			}
		}

		public bool UseRegularExpressions
		{
			get => _engine.SearchSettings.UseRegularExpressions;
			set 
			{
				_engine.SearchSettings.UseRegularExpressions = value;
				RaisePropertyChanged(nameof(UseRegularExpressions));
				RaisePropertyChanged(nameof(UseWildcards));
			}
		}

		public bool EditorEnabled
		{
			get => _editorEnabled;
			private set => SetProperty(ref _editorEnabled, value);
		}

		public string EditorLabel
		{
			get => _editorLabel;
			set => SetProperty(ref _editorLabel, value);
		}

		public SyntaxLanguage EditorLanguage
		{
			get => _editorLanguage;
			private set => SetProperty(ref _editorLanguage, value);
		}

		public string EditorText
		{
			get => _editorText;
			set
			{
				// Only a real change made outside PublishSearchResults is written into the
				// engine's first text. That change also sets IsDirty, which is what makes
				// SaveExecute write the texts back.
				if (SetProperty(ref _editorText, value) && !_isViewModelEvent)
				{
					_engine.FindAndReplaceableTexts[0].Value = _editorText;
					_engine.IsDirty = true;
				}
			}
		}

		public BRASATEC.Desktop.Wpf.Lighthouse.Core.ActiproSyntaxEditorWrapper.Selection EditorSelection
		{
			get => _editorSelection;
			set
			{
				// A user selection change while the engine is on the first searched node passes
				// the new caret to SetFirstSearchedCaret; selections set by PublishSearchResults
				// are ignored.
				if (SetProperty(ref _editorSelection, value) && !_isViewModelEvent && _engine.OnFirstSearchedNode)
				{
					_engine.SetFirstSearchedCaret(_editorSelection.Caret);
				}
			}
		}

		public DelegateCommand ShowTextEditorCommand { get; }

		private void ShowTextEditorExecute()
		{
			string editedText = this.EditorText;
			// The external editor works on a copy passed by ref. The HTML flag is true when the
			// current language is HtmlDynamicSyntaxLanguage, and only a true result is assigned
			// through EditorText, which updates the engine and the dirty flag.
			if (LighthouseApplicationSingleton.Instance.DialogService.ShowTextEditor(ref editedText, _editorLanguage, _editorLanguage is HtmlDynamicSyntaxLanguage, _lighthouseProject))
				this.EditorText = editedText;
		}

		public DelegateCommand SaveCommand { get; }

		private void SaveExecute()
		{
			SaveSettings();
			if (_engine.IsDirty)
			{
				// Every engine text is cast back to ProjectTextNode and written into the project
				// by the visitor. This happens only when IsDirty is set, for instance by an edit
				// through EditorText.
				new SetStudyTextVisitor(_engine.FindAndReplaceableTexts.Cast<ProjectTextNode>()).VisitNodesRecursively(_lighthouseProject);
			}
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}

		public DelegateCommand CancelCommand { get; }

		private void CancelExecute()
		{
			// Options and history are saved, but project texts are left untouched even when the
			// engine is dirty.
			SaveSettings();
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}

		private bool PrepareSearch(bool? reverseSearch = null)
		{
			(bool succeeded, string errorMessage) = _engine.PrepareSearch(reverseSearch);
			if (succeeded)
			{
				if (!_loadStudyTexts.IsCompleted)
				{
					UIServices.SetBusyState();
					_loadStudyTexts.Wait();
				}
			}
			else
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage, "Find and Replace", 
					UserInteractionOption.OK, UserInteractionIcon.Error);
			}
			
			// History is updated on success and failure alike, so a rejected pattern is still
			// remembered.
			AddToSearchCriteriaHistory(_findTextHistory, _engine.SearchSettings.FindText);
			AddToSearchCriteriaHistory(_replaceTextHistory, _engine.SearchSettings.ReplaceText);
			RaisePropertyChanged(nameof(FindTextHistory));
			RaisePropertyChanged(nameof(ReplaceTextHistory));

			return succeeded;
		}

		/// <summary>
		/// Blank or whitespace text is ignored. Otherwise the text moves to the front and any
		/// earlier copy is removed. With ten entries, a new "x" makes eleven and RemoveAt(10) drops
		/// the oldest; re-adding an existing entry only moves it to index 0.
		/// </summary>
		private void AddToSearchCriteriaHistory(IList<string> collection, string text)
		{
			if (!string.IsNullOrWhiteSpace(text))
			{
				collection.Remove(text);
				collection.Insert(0, text);
				while (collection.Count > NumberOfSearchesSaved)
				{
					collection.RemoveAt(NumberOfSearchesSaved);
				}
			}
		}

		private void FindNext(bool? reverseSearch = null)
		{
			// The engine gets a callback that sets the busy state. Success shows the match in the
			// editor, Looped and NoMatches show a message quoting FindText, and any other result
			// does nothing.
			FindResult result = _engine.FindNext(reverseSearch, () => UIServices.SetBusyState());
			switch (result)
			{
				case FindResult.Success:
					PublishSearchResults();
					break;
				case FindResult.Looped:
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						$"Cannot find any more instances of '{FindText}'.",
						"Find and Replace", 
						UserInteractionOption.OK, 
						UserInteractionIcon.Information);
					break;
				case FindResult.NoMatches:
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						$"Cannot find any instances of '{FindText}'.",
						"Find and Replace", 
						UserInteractionOption.OK, 
						UserInteractionIcon.Information);
					break;
			}
		}

		/// <summary>
		/// Pushes the engine's first text, its Id as the label, a language mapped from its
		/// Language, and the engine selection into the editor properties while _isViewModelEvent
		/// suppresses write-back. The finally block clears the flag even when an unmapped language
		/// throws NotImplementedException.
		/// </summary>
		private void PublishSearchResults()
		{
			try
			{
				_isViewModelEvent = true;
				var textNode = _engine.FindAndReplaceableTexts[0] as ProjectTextNode;
				EditorEnabled = true;
				EditorLabel = textNode!.Id;
				EditorLanguage = textNode.Language switch
				{
					BRASATEC.ZaldeVia.Classes.SyntaxLanguage.None => SyntaxLanguage.PlainText,
					BRASATEC.ZaldeVia.Classes.SyntaxLanguage.Html => LanguageSyntaxSingletons.HtmlLanguage,
					BRASATEC.ZaldeVia.Classes.SyntaxLanguage.JavaScript => LanguageSyntaxSingletons.JavaScriptLanguage,
					BRASATEC.ZaldeVia.Classes.SyntaxLanguage.CalvaVel => LanguageSyntaxSingletons.CalvaVelLanguage,
					BRASATEC.ZaldeVia.Classes.SyntaxLanguage.DataGenerator => LanguageSyntaxSingletons.DataGeneratorLanguage,
					_ => throw new NotImplementedException()
				};
				EditorText = textNode.Value;
				EditorSelection = new BRASATEC.Desktop.Wpf.Lighthouse.Core.ActiproSyntaxEditorWrapper.Selection(_engine.Selection.Offset, _engine.Selection.Length, _engine.Selection.Caret);
			}
			finally
			{
				_isViewModelEvent = false;
			}
		}

		/// <summary>
		/// Blank entries are filtered out of the stored histories, and each option defaults to
		/// false when no value is stored.
		/// </summary>
		private void LoadSettings()
		{
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
			_findTextHistory.AddRange(LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(FindTextHistorySettingKey, Array.Empty<string>()).Where(s => !string.IsNullOrWhiteSpace(s)));
			_replaceTextHistory.AddRange(LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(ReplaceTextHistorySettingKey, Array.Empty<string>()).Where(s => !string.IsNullOrWhiteSpace(s)));
			_engine.SearchSettings.MatchCase = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(MatchCaseSettingKey, false);
			_engine.SearchSettings.MatchWholeWord = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(MatchWholeWordSettingKey, false);
			_engine.SearchSettings.UseWildcards = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(UseWildcardsSettingKey, false);
			_engine.SearchSettings.UseRegularExpressions = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(UseRegularExpressionsSettingKey, false);
			_engine.SearchSettings.ReverseSearch = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(ReverseSearchSettingKey, false);
		}

		private void SaveSettings()
		{
			// The store is loaded before this window's keys are set and saved. Histories are
			// stored in their current most-recent-first order.
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(FindTextHistorySettingKey, FindTextHistory.ToArray());
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(ReplaceTextHistorySettingKey, ReplaceTextHistory.ToArray());
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(MatchCaseSettingKey, _engine.SearchSettings.MatchCase);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(MatchWholeWordSettingKey, _engine.SearchSettings.MatchWholeWord);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(UseWildcardsSettingKey, _engine.SearchSettings.UseWildcards);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(UseRegularExpressionsSettingKey, _engine.SearchSettings.UseRegularExpressions);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(ReverseSearchSettingKey, _engine.SearchSettings.ReverseSearch);

			LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
		}
	}
}
