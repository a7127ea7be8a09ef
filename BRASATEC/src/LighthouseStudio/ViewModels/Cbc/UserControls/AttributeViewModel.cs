/*
 * Keeps the ordered level list of one attribute in a CBC exercise and runs the commands that add,
 * edit, delete, cut, copy, paste and reorder those levels. Add, delete, paste and move first send
 * a query message through the event manager and stop with an error dialog if it cancels. Otherwise
 * they send the matching action message and only afterwards change Levels locally, while edit
 * writes straight into the exercise's level. Each level's Index mirrors its position and is
 * renumbered by the CollectionChanged handler that the constructor and SetLevels attach. The
 * inherited Index of this view model is the attribute's own position, used in every message, and
 * selection lives only in the levels' IsSelected flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Input;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.Collections;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using EEventMessage = BRASATEC.ZaldeVia.Modules.EEventMessage.Enum;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class AttributeViewModel : DisplayAndFriendlyTextViewModelBase
    {
        /// <summary>
        /// Attaches the renumbering handler to the initial empty collection. The can-execute checks
        /// of the commands read SelectedLevels afresh on each evaluation, so they follow the
        /// IsSelected flags rather than any stored selection.
        /// </summary>
        public AttributeViewModel(CbcExercise exercise, IEventManager eventManager, IDialogService dialogService)
        {
            _eventManager = eventManager;
            _dialogService = dialogService;

            Levels.CollectionChanged += Levels_CollectionChanged;

            // Level Commands
            AddLevelCommand = new BasicCommand(AddLevel);
            EditLevelCommand = new BasicCommand(EditLevel, o => SelectedLevels.Count == 1);
            DeleteLevelCommand = new BasicCommand(DeleteLevel, o => SelectedLevels.Count > 0);
            CutCommand = new BasicCommand(CutLevel, o => SelectedLevels.Count > 0);
            CopyCommand = new BasicCommand(CopyLevel, o => SelectedLevels.Count > 0);
            PasteCommand = new BasicCommand(PasteLevel);
            // SelectedLevels is in list order, so item 0 is the topmost selected level: with
            // selection {1, 2} moving up is allowed, with {0, 2} it is not. Moving down likewise
            // needs the bottom selected level to sit above the last position.
            MoveUpCommand = new BasicCommand(MoveUpLevel, o => SelectedLevels.Count > 0 && SelectedLevels[0].Index != 0);
            MoveDownCommand = new BasicCommand(MoveDownLevel, o => SelectedLevels.Count > 0 && SelectedLevels[SelectedLevels.Count - 1].Index != Levels.Count - 1);

            Exercise = exercise;
        }
    
        /// <summary>
        /// Choices a view can bind for the attribute's a priori ranking; SelectedLevelRanking
        /// starts as null and is not set from this list here.
        /// </summary>
        public IEnumerable<AprioriRankingViewModel> LevelRankingOptions { get; set; } = new[]
        {
            new AprioriRankingViewModel {Name = "No a priori ranking", RankingEnum = AttributeRankOrder.None},
            new AprioriRankingViewModel {Name = "Worst to best ranking", RankingEnum = AttributeRankOrder.Ascending},
            new AprioriRankingViewModel {Name = "Best to worst ranking", RankingEnum = AttributeRankOrder.Descending},
        };

        /// <summary>
        /// Help context passed to the level text editor in both AddLevel and EditLevel.
        /// </summary>
        public string HelpIdEditLevel => "HID_WEB_CBC_LEVEL_TEXT";
        private AprioriRankingViewModel _selectedLevelRanking;
        private readonly IEventManager _eventManager;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The setter only stores the choice and raises the notice; nothing in this class passes it
        /// on to the exercise.
        /// </summary>
        public AprioriRankingViewModel SelectedLevelRanking
        {
            get { return _selectedLevelRanking; }
            set
            {
                _selectedLevelRanking = value;
                RaisePropertyChanged("SelectedLevelRanking");
            }
        }

        private ObservableCollection<LevelViewModel> _levels = new ObservableCollection<LevelViewModel>();
        /// <summary>
        /// A collection assigned through this setter does not get Levels_CollectionChanged
        /// attached, so its items are not renumbered on change; SetLevels is the path that moves
        /// the handler.
        /// </summary>
        public ObservableCollection<LevelViewModel> Levels
        {
            get { return _levels; }
            set
            {
                _levels = value;
                RaisePropertyChanged("Levels");
            }
        }

        /// <summary>
        /// Runs on every insert, removal or move in the list. SelectedLevels is computed, so its
        /// notice is raised by hand, and RefreshIndexes makes each Index equal its position again.
        /// </summary>
        private void Levels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("Levels");
            RaisePropertyChanged("SelectedLevels");

            RefreshIndexes();
        }

        /// <summary>
        /// Each Index assignment also refreshes the numbered caption, so after removing position 1
        /// of [A, B, C] the captions read "1. A", "2. C".
        /// </summary>
        private void RefreshIndexes()
        {
            for (var i = 0; i < Levels.Count; i += 1)
            {
                Levels[i].Index = i;
            }
        }

        /// <summary>
        /// Built anew on each read, in list order, from the current IsSelected flags; loops that
        /// change the list or the selection read a different list on each pass.
        /// </summary>
        public List<LevelViewModel> SelectedLevels => Levels.Where(v => v.IsSelected).ToList();

        /// <summary>
        /// A snapshot: later changes to the levels do not alter the returned list.
        /// </summary>
        public List<int> SelectedLevelIndexes => SelectedLevels.Select(v => v.Index).ToList();

        private void ClearSelectedLevels()
        {
            foreach (var levelViewModel in Levels)
            {
                levelViewModel.IsSelected = false;
            }
        }

        /// <summary>
        /// Inserts go right after the last selected level in list order, else at the end: with 5
        /// levels and selection {1, 3} the result is 4, with no selection it is 5.
        /// </summary>
        public int NextLevelInsertIndex
        {
            get
            {
                var lastSelectedLevel = SelectedLevels.LastOrDefault();
                return lastSelectedLevel == null ? Levels.Count : lastSelectedLevel.Index + 1;
            }
        }

        public BasicCommand AddLevelCommand { get; set; }

        /// <summary>
        /// The command parameter must be the owning Window; any other object makes the cast throw.
        /// </summary>
        private async void AddLevel(object obj)
        {
            var w = (Window)obj;

            // The position is fixed before the query so that the query, the action and the local
            // insert all use the same index.
            var insertIndex = NextLevelInsertIndex;
            var newLevel = new Level();

            // The query carries a blank Level, since the user has not typed its text yet; a cancel
            // with an empty Error ends the command silently.
            var queryResult = await _eventManager.InitiateQueryMessageAsync(EEventMessage.ADD_LEVELS, Exercise.ExerciseKey, Index,
                insertIndex, new[] { newLevel }, w);
            if (queryResult.Cancel)
            {
                if (!String.IsNullOrEmpty(queryResult.Error))
                {
                    _dialogService.Present($"A level could not be added due to the following reason:\n\n{queryResult.Error}",
                        "Lighthouse Studio",
                        UserInteractionOption.Ok,
                        UserInteractionIcon.Error);
                }
                return;
            }

            // A fresh, empty editor in add mode, disposed when the block ends whether or not the
            // user confirms.
            using (var oSimpleEditorDlg = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.dlgSimpleTextEditor(_dialogService)
            {
                Label = "",
                EditText = "",
                Editing = false,
                ShowLabel = true,
                ItemName = "Level",
                HelpContextId = HelpIdEditLevel
            })
            {
                // Only an explicit true goes on; false or null from the dialog leaves both the
                // exercise and the list untouched, even though the query already passed.
                bool? result = _dialogService.Show(oSimpleEditorDlg, showInTaskbar: true);
                if (result == true)
                {
                    // User entered a label and text
                    newLevel.FriendlyLabel = oSimpleEditorDlg.Label;
                    newLevel.DisplayText = oSimpleEditorDlg.EditText;
                    // The action message reuses insertIndex from the query and carries the level
                    // now filled with the user's label and text.
                    await _eventManager.InitiateActionMessageAsync(EEventMessage.ADD_LEVELS, Exercise.ExerciseKey, Index, insertIndex,
                        new[] { newLevel });

                    var newLevelVm = ToLevelViewModel(newLevel, insertIndex);

                    // This insert already renumbers every level through the CollectionChanged
                    // handler, and the loop below sets each later level to its position again.
                    Levels.Insert(insertIndex, newLevelVm);

                    for (var i = insertIndex + 1; i < Levels.Count; i += 1)
                    {
                        Levels[i].Index = i;
                    }

                    // The new level ends as the only selection, so a further add lands right after
                    // it.
                    ClearSelectedLevels();
                    newLevelVm.IsSelected = true;
                }
            }
        }

        public BasicCommand EditLevelCommand { get; set; }

        private void EditLevel(object obj)
        {
            // Accepts either the Window itself or event-to-command arguments whose
            // CommandParameter is the Window.
            var w = obj as Window ?? (Window)((EventToCommandArgs)obj).CommandParameter;

            var iAttIdx = Index;
            // The can-execute check allows exactly one selected level, so the first one is the one
            // edited.
            var level = SelectedLevels.FirstOrDefault();
            if (level != null)
            {
                var iLevIdx = level.Index;
                // Reads the model level by attribute position and level position, so both Index
                // values must match the exercise's order.
                Level oLevel = Exercise.AttManager[iAttIdx].GetLevel(iLevIdx);

                using (var oSimpleEditorDlg = new Desktop.WinForms.Lighthouse.Core.Forms.dlgSimpleTextEditor(_dialogService)
                {
                    Label = oLevel.FriendlyLabel,
                    EditText = oLevel.DisplayText,
                    Editing = true,
                    ShowLabel = true,
                    ItemName = "Level",
                    HelpContextId = HelpIdEditLevel
                })
                {
                    var result = _dialogService.Show(oSimpleEditorDlg, true);
                    if (result == true)
                    {
                        // Changes go straight into the model Level, with no query or action
                        // message, and are then copied onto the same view model.
                        oLevel.FriendlyLabel = oSimpleEditorDlg.Label;
                        oLevel.DisplayText = oSimpleEditorDlg.EditText;

                        level = UpdateLevelViewModel(level, oLevel);
                    }
                }
            }
        }

        public BasicCommand DeleteLevelCommand { get; set; }

        private async void DeleteLevel(object obj)
        {
            var w = (Window)obj;

            // The count in the prompt comes from the selection when the command runs, e.g. "delete
            // all 3 selected levels".
            var confirmationMessage = SelectedLevels.Count == 1
                ? "Are you sure you want to delete the selected level?"
                : $"Are you sure you want to delete all {SelectedLevels.Count} selected levels?";

            var result = _dialogService.Present(confirmationMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);

            if (result != UserInteractionResult.Yes)
                return;

            // The prompt is the only difference from cut, which calls the same deletion without
            // asking.
            await DeleteSelectedLevelsAsync(w);
        }

        /// <summary>
        /// Returns true only when the query passes and the levels are removed; returns false when
        /// the query cancels, after showing any error.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> DeleteSelectedLevelsAsync(Window w)
        {
            var attIndex = Index;
            // Taken once, before any await, so the query and the action both describe the same
            // levels and the new selection below is computed from them.
            var levelIndexes = SelectedLevelIndexes;

            // The rest of this method resumes on the UI thread, since it changes Levels and
            // IsSelected.
            var queryResult =
                await _eventManager.InitiateQueryMessageAsync(EEventMessage.DELETE_LEVELS, Exercise.ExerciseKey, attIndex,
                    levelIndexes, w).ConfigureAwait(true);

            if (queryResult.Cancel)
            {
                if (!String.IsNullOrEmpty(queryResult.Error))
                {
                    _dialogService.Present($"The selected level(s) could not be deleted due to the following reason:\n\n{queryResult.Error}",
                        "Lighthouse Studio",
                        UserInteractionOption.Ok,
                        UserInteractionIcon.Error);
                }

                return false;
            }

            await _eventManager.InitiateActionMessageAsync(EEventMessage.DELETE_LEVELS, Exercise.ExerciseKey, attIndex,
                levelIndexes).ConfigureAwait(true);

            // Removing a selected level shrinks the recomputed SelectedLevels by one, so counting
            // down from its end keeps i in range. With three selected, i = 2, 1, 0 each removes
            // the current last one, and each removal renumbers through the handler.
            for (var i = SelectedLevels.Count - 1; i >= 0; i--)
            {
                Levels.Remove(SelectedLevels[i]);
            }

            // This is the position of the first level that followed the last deleted one: deleting
            // {1, 3, 4} of 6 gives 4 - 3 + 1 = 2, where old level 5 now sits. Deleting {3, 4} of 5
            // gives 3, which is out of range for the 3 that remain, so the last level is selected
            // instead; an empty list selects nothing.
            var newSelectedLevelIndex = levelIndexes[levelIndexes.Count - 1] - levelIndexes.Count + 1;
            if (newSelectedLevelIndex > -1 && newSelectedLevelIndex < Levels.Count)
            {
                Levels[newSelectedLevelIndex].IsSelected = true;
            }
            else if (Levels.Count > 0)
            {
                Levels[Levels.Count - 1].IsSelected = true;
            }

            RefreshIndexes();

            return true;
        }

        /// <summary>
        /// Puts the selected levels on the clipboard twice, as XML elements and as plain text with
        /// one display text per line. The wait cursor is cleared after SetClipboardData, whose
        /// result is returned.
        /// </summary>
        private bool CopySelectedLevels()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var data = new SawtoothClipboardData(true);

            for (var i = 0; i < SelectedLevels.Count; i++)
            {
                var levelViewModel = SelectedLevels[i];
                // Only the display text, friendly label and null flag reach the clipboard, through
                // a fresh Level.
                var level = ToCLevel(levelViewModel);

                data.Xml.Add(level.GetElement());
                // The separator goes before every line but the first: "A" then "B" gives "A\r\nB".
                if (data.Text != "")
                    data.Text += "\r\n";
                data.Text += level.DisplayText;
            }

            var result = data.SetClipboardData();
            Mouse.OverrideCursor = null;

            return result;
        }

        public BasicCommand CutCommand { get; set; }

        /// <summary>
        /// Saves the current clipboard first, then copies and deletes without a confirmation
        /// prompt.
        /// </summary>
        private async void CutLevel(object obj)
        {
            var w = (Window)obj;

            var oClipboardOrig = Clipboard.GetDataObject();

            // If copying fails, nothing is deleted and only a beep signals it.
            if (!CopySelectedLevels())
            {
                SystemSounds.Beep.Play();
                return;
            }

            // When the query cancels the deletion, the clipboard goes back to what it held before,
            // so a failed cut leaves no trace.
            if (!await DeleteSelectedLevelsAsync(w))
            {
                // Restore clipboard to its previous state.
                Clipboard.SetDataObject(oClipboardOrig);
            }
        }

        public BasicCommand CopyCommand { get; set; }

        private void CopyLevel(object obj)
        {
            if (!CopySelectedLevels())
            {
                SystemSounds.Beep.Play();
            }
        }

        public BasicCommand PasteCommand { get; set; }

        /// <summary>
        /// Parses the clipboard into Level objects and asks for and announces the add as AddLevel
        /// does. It then inserts them in order at the insert position and leaves only them
        /// selected.
        /// </summary>
        private async void PasteLevel(object obj)
        {
            var w = (Window)obj;

            var data = new SawtoothClipboardData();
            data.GetClipboardData();

            var lstPasteLevels = new List<Level>();

            // XML "level" elements at any depth take precedence; the plain text is used only when
            // the XML yields none.
            if (data.Xml != null)
            {
                foreach (var elem in data.Xml.Descendants("level"))
                {
                    var level = new Level();
                    level.SetElement(elem);
                    lstPasteLevels.Add(level);
                }
            }

            if (lstPasteLevels.Count == 0 && data.Text != "")
            {
                lstPasteLevels.AddRange(data.TextAsIFriendlyDisplayables<Level>());
            }

            // With nothing usable on the clipboard the command beeps and sends no messages.
            if (lstPasteLevels.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var iAttIdx = Index;
            // Computed from the selection before the await, so both messages use this position
            // even though the selection is cleared later.
            var iInsertIdx = NextLevelInsertIndex;

            var queryResult = 
                await _eventManager.InitiateQueryMessageAsync(EEventMessage.ADD_LEVELS, Exercise.ExerciseKey, iAttIdx, iInsertIdx, lstPasteLevels.ToArray(), w);

            if (queryResult.Cancel)
            {
                if (!String.IsNullOrEmpty(queryResult.Error))
                {
                    _dialogService.Present($"The level(s) on the clipboard could not be pasted for the following reason:\n\n{queryResult.Error}",
                        "Lighthouse Studio",
                        UserInteractionOption.Ok,
                        UserInteractionIcon.Error);
                }

                return;
            }

            await _eventManager.InitiateActionMessageAsync(EEventMessage.ADD_LEVELS, Exercise.ExerciseKey, iAttIdx, iInsertIdx, lstPasteLevels.ToArray());

            // Cleared before inserting so that only the pasted levels end up selected.
            ClearSelectedLevels();

            var iSelectedLevelIndex = -1;
            for (var i = 0; i < lstPasteLevels.Count; i++)
            {
                // Pasted level i goes to iInsertIdx + i, keeping clipboard order: pasting two
                // levels at position 2 into 4 levels puts them at 2 and 3 and pushes the old 2 and
                // 3 down to 4 and 5.
                iSelectedLevelIndex = iInsertIdx + i;
                var levelViewModel = ToLevelViewModel(lstPasteLevels[i], iSelectedLevelIndex);

                levelViewModel.IsSelected = true;

                if (iSelectedLevelIndex == Levels.Count)
                {
                    Levels.Add(levelViewModel);
                }
                else
                {
                    Levels.Insert(iSelectedLevelIndex, levelViewModel);
                }
            }

            // Each insert already renumbers through the handler; this last pass leaves every Index
            // equal to its position.
            RefreshIndexes();
        }

        public BasicCommand MoveUpCommand { get; set; }

        private async void MoveUpLevel(object obj)
        {
            var w = (Window)obj;

            // As with delete, the indexes are captured before the query so both messages carry the
            // same list.
            var levelIndexes = SelectedLevelIndexes;
            var iAttIdx = Index;

            var queryResult =
                await _eventManager.InitiateQueryMessageAsync(EEventMessage.MOVE_LEVELS_UP, Exercise.ExerciseKey, iAttIdx, levelIndexes, w);
            if (queryResult.Cancel)
            {
                if (!String.IsNullOrEmpty(queryResult.Error))
                {
                    _dialogService.Present($"The selected level(s) could not be moved up for the following reason:\n\n{queryResult.Error}",
                        "Lighthouse Studio",
                        UserInteractionOption.Ok,
                        UserInteractionIcon.Error);
                }
                return;
            }

            await _eventManager.InitiateActionMessageAsync(EEventMessage.MOVE_LEVELS_UP, Exercise.ExerciseKey, iAttIdx, levelIndexes);

            // Works top-down because the recomputed SelectedLevels keeps the same order after each
            // swap, so item i is the next to move. With selection {1, 2}, level 1 swaps with 0,
            // then level 2 swaps with the unselected level now at 1, giving [L1, L2, L0]. Going
            // bottom-up would instead swap the two selected levels with each other.
            for (var i = 0; i < SelectedLevels.Count; i++)
            {
                var iOriginalIndex = SelectedLevels[i].Index;
                var iDropIndex = iOriginalIndex - 1;
                // The two Index values are exchanged before the positions, so after Swap each
                // level's Index again matches where it sits.
                Levels[iOriginalIndex].Index = iDropIndex;
                Levels[iDropIndex].Index = iOriginalIndex;
                Levels.Swap(iOriginalIndex, iDropIndex);

                // The moved level keeps its selection; setting it again also fires its
                // SelectionChangedAction.
                Levels[iDropIndex].IsSelected = true;
            }
        }

        public BasicCommand MoveDownCommand { get; set; }

        public CbcExercise Exercise { get; }

        private async void MoveDownLevel(object obj)
        {
            var w = (Window)obj;

            var levelIndexes = SelectedLevelIndexes;
            var iAttIdx = Index;

            var queryResult =
                await _eventManager.InitiateQueryMessageAsync(EEventMessage.MOVE_LEVELS_DOWN, Exercise.ExerciseKey, iAttIdx, levelIndexes, w);
            if (queryResult.Cancel)
            {
                if (!String.IsNullOrEmpty(queryResult.Error))
                {
                    _dialogService.Present($"The selected level(s) could not be moved down for the following reason:\n\n{queryResult.Error}",
                        "Lighthouse Studio",
                        UserInteractionOption.Ok,
                        UserInteractionIcon.Error);
                }

                return;
            }

            await _eventManager.InitiateActionMessageAsync(EEventMessage.MOVE_LEVELS_DOWN, Exercise.ExerciseKey, iAttIdx, levelIndexes);

            // Works bottom-up for the same reason moving up works top-down: with selection {1, 2}
            // of 4, level 2 moves to 3 first, then level 1 moves into the freed position 2.
            for (var i = SelectedLevels.Count - 1; i >= 0; i--)
            {
                var iOriginalIndex = SelectedLevels[i].Index;
                var iDropIndex = iOriginalIndex + 1;
                Levels[iOriginalIndex].Index = iDropIndex;
                Levels[iDropIndex].Index = iOriginalIndex;
                Levels.Swap(iOriginalIndex, iDropIndex);

                Levels[iDropIndex].IsSelected = true;
            }
        }

        /// <summary>
        /// Builds a fresh Level from just the display text, friendly label and null flag of the
        /// view model.
        /// </summary>
        private Level ToCLevel(LevelViewModel levelViewModel)
        {
            return new Level
            {
                DisplayText = levelViewModel.DisplayText,
                FriendlyLabel = levelViewModel.FriendlyLabel,
                NullLevel = levelViewModel.NullLevel
            };
        }

        /// <summary>
        /// Index is taken from the argument, not from any list, and SelectionChangedAction is left
        /// unset.
        /// </summary>
        private LevelViewModel ToLevelViewModel(Level level, int index)
        {
            return new LevelViewModel
            {
                FriendlyLabel = level.FriendlyLabel,
                DisplayText = level.DisplayText,
                NullLevel = level.NullLevel,
                Index = index
            };
        }

        /// <summary>
        /// Copies the model's values onto the existing view model and returns that same instance.
        /// </summary>
        private LevelViewModel UpdateLevelViewModel(LevelViewModel levelViewModel, Level level)
        {
            levelViewModel.FriendlyLabel = level.FriendlyLabel;
            levelViewModel.DisplayText = level.DisplayText;
            levelViewModel.NullLevel = level.NullLevel;

            return levelViewModel;
        }

        /// <summary>
        /// Rebuilds the list from the attribute, moves the CollectionChanged handler onto the new
        /// collection and raises the property change.
        /// </summary>
        internal void SetLevels(AttributeBase att)
        {
            // The handler leaves the old collection so it can no longer renumber anything. It is
            // attached to the new one only after filling, so the adds trigger no per-item refresh,
            // and each Index comes from i directly.
            _levels.CollectionChanged -= Levels_CollectionChanged;
            _levels = new ObservableCollection<LevelViewModel>();
            for (var i = 0; i < att.LevelCount; i++)
            {
                var lev = att.GetLevel(i);
                _levels.Add(ToLevelViewModel(lev, i));
            }
            _levels.CollectionChanged += Levels_CollectionChanged;
            // Both notices are raised by hand because the assignment went to the field, not
            // through the Levels setter.
            RaisePropertyChanged("Levels");
            RaisePropertyChanged("SelectedLevels");
        }
    }
}
