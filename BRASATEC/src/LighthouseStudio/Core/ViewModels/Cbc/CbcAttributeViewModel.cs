/*
 * Holds the levels of one conjoint attribute as a list of level view models and offers commands to
 * add, edit, delete, cut, copy, paste and reorder them. Each change that goes through a "can"
 * event broadcasts it through the project first and stops if the response fails, showing its
 * message when ReportError is set. Only then does it broadcast the matching "done" event and
 * change the local Levels list. Selection is kept in each level's IsSelected, and each level's
 * Index is renumbered to its list position whenever the collection changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using IDataObject = System.Windows.IDataObject;
using Prism.Commands;
using Prism.Ioc;
using LighthouseStudio.Core.ViewModels.Shared;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
	public class CbcAttributeViewModel : DisplayAndFriendlyTextViewModelBase
	{
		/// <summary>
		/// Supplies the ExerciseId sent with every event and the AttManager that EditLevelExecute
		/// reads and changes directly.
		/// </summary>
		private readonly CbcExercise _exercise;
		/// <summary>
		/// Every can/done event is broadcast through the project, and its ProjectFilePath is put on
		/// copied clipboard data.
		/// </summary>
		private readonly ILighthouseProject _lighthouseProject;
		/// <summary>
		/// SetLevels clears and refills this same collection instead of replacing it, so the
		/// CollectionChanged handler attached in the constructor stays in place.
		/// </summary>
		private ObservableCollection<CbcLevelViewModel> _levels;

		/// <summary>
		/// The attributeIndex stored in Index becomes the AttributeIndex of every event this view
		/// model sends.
		/// </summary>
		public CbcAttributeViewModel(CbcExercise exercise, ILighthouseProject lighthouseProject, LhsConjointAttribute attribute, int attributeIndex, Action selectionChangedAction)
		{
			_exercise = exercise;
			_lighthouseProject = lighthouseProject;
			FriendlyLabel = attribute.FriendlyLabel;
			DisplayText = attribute.DisplayText;
			Index = attributeIndex;

			AddLevelCommand = new DelegateCommand(AddLevelExecute);
			EditLevelCommand = new DelegateCommand(EditLevelExecute, () => GetSelectedLevels().Count == 1);
			DeleteLevelCommand = new DelegateCommand(DeleteLevelExecute, () => GetSelectedLevels().Count > 0);
			CutLevelCommand = new DelegateCommand(CutLevelExecute, () => GetSelectedLevels().Count > 0);
			CopyLevelCommand = new DelegateCommand(CopyLevelExecute, () => GetSelectedLevels().Count > 0);
			PasteLevelCommand = new DelegateCommand(PasteLevelExecute);
			// GetSelectedLevels keeps list order, so element 0 is the topmost selected level; with
			// levels 0 and 2 selected, Move up is disabled because level 0 cannot rise.
			MoveLevelUpCommand = new DelegateCommand(MoveLevelUpExecute, () => GetSelectedLevels().Count > 0 && GetSelectedLevels()[0].Index != 0);
			// The last selected level is the lowest in the list; Move down is disabled when it
			// already sits at position Levels.Count - 1.
			MoveLevelDownCommand = new DelegateCommand(MoveLevelDownExecute, () => GetSelectedLevels().Count > 0 && !(GetSelectedLevels()[GetSelectedLevels().Count - 1].Index == Levels.Count - 1));

			Levels = new ObservableCollection<CbcLevelViewModel>(attribute.Select((level, levelIndex) =>
			{
				// RefreshLevels is handed to every level so a level can make the commands re-query
				// CanExecute.
				return new CbcLevelViewModel(level, levelIndex, false, RefreshLevels);
			}));

			// Any insert or remove renumbers Index to match list position, which the move and
			// delete logic rely on.
			Levels.CollectionChanged += (_, e) =>
			{
				RefreshIndexes();
				RaisePropertyChanged(nameof(Levels));
			};

			SelectionChangedAction = selectionChangedAction;
		}

		/// <summary>
		/// Copies only the label and text; the level list is rebuilt separately through SetLevels.
		/// </summary>
		internal void UpdateFromAttribute(LhsConjointAttribute att)
		{
			FriendlyLabel = att.FriendlyLabel;
			DisplayText = att.DisplayText;
		}

		/// <summary>
		/// Each Add raises CollectionChanged and renumbers, and all rebuilt levels start
		/// unselected.
		/// </summary>
		internal void SetLevels(LhsConjointAttribute att)
		{
			_levels.Clear();
			for (var levelIndex = 0; levelIndex < att.Count; levelIndex++)
			{
				var level = att[levelIndex];
				_levels.Add(new CbcLevelViewModel(level, levelIndex, false, RefreshLevels));
			}
		}

		/// <summary>
		/// Re-queries every command whose CanExecute depends on the selection; Add and Paste have
		/// no condition, so they are left out.
		/// </summary>
		internal void RefreshLevels()
		{
			RaisePropertyChanged(nameof(RefreshLevels));
			EditLevelCommand.RaiseCanExecuteChanged();
			DeleteLevelCommand.RaiseCanExecuteChanged();
			CutLevelCommand.RaiseCanExecuteChanged();
			CopyLevelCommand.RaiseCanExecuteChanged();
			MoveLevelUpCommand.RaiseCanExecuteChanged();
			MoveLevelDownCommand.RaiseCanExecuteChanged();
		}

		public ObservableCollection<CbcLevelViewModel> Levels
		{
			get => _levels;
			private set => SetProperty(ref _levels, value);
		}

		public DelegateCommand AddLevelCommand { get; }
		/// <summary>
		/// The insert position is fixed and the "can add" check runs with an empty level before the
		/// editor opens, so a refusal ends the command before the user types anything. Cancelling
		/// the dialog sends no added event.
		/// </summary>
		private void AddLevelExecute()
		{
			var insertIndex = GetNextLevelInsertIndex();
			var level = new LhsConjointLevel();

			var confirmEvent = new AttributeLevelsCanAddEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = Index,
				InsertIndex = insertIndex,
				Levels = new[] { level }
			};
			var confirmResponse = _lighthouseProject.BroadcastMessage(confirmEvent);
			if (!confirmResponse.Success)
			{
				if (confirmResponse.ReportError)
					LighthouseApplicationSingleton.Instance.DialogService.Present(confirmResponse.Message, "Lighthouse Studio");
				return;
			}

			var form = new DisplayTextEditorForm();
			form.Initialize(_lighthouseProject, true, true, "Level", "cbc-specify-level-text", "", "");
			if (LighthouseApplicationSingleton.Instance.DialogService.Show(form) == true)
			{
				level.FriendlyLabel = form.InternalLabel;
				level.DisplayText = form.DisplayText;

				var addedEvent = new AttributeLevelsAddedEvent
				{
					ExerciseId = _exercise.ExerciseId,
					AttributeIndex = Index,
					InsertIndex = insertIndex,
					Levels = new[] { level }
				};
				_lighthouseProject.BroadcastMessage(addedEvent);

				var newLevel = new CbcLevelViewModel(level, insertIndex, false, RefreshLevels);
				// After the insert, the new level becomes the only selected one, so a second Add
				// goes directly after it.
				Levels.Insert(insertIndex, newLevel);
				ClearSelectedLevels();
				newLevel.IsSelected = true;
			}
		}

		public DelegateCommand EditLevelCommand { get; }
		/// <summary>
		/// Changes the model level taken from AttManager in place and broadcasts no event, so the
		/// level's Index must match its position in the model.
		/// </summary>
		private void EditLevelExecute()
		{
			var levelViewModel = GetSelectedLevels().FirstOrDefault();
			if (levelViewModel != null)
			{
				var attributeIndex = Index;
				var levelIndex = levelViewModel.Index;
				var level = _exercise.AttManager[attributeIndex][levelIndex];
				var form = new DisplayTextEditorForm();
				form.Initialize(_lighthouseProject, true, false, "Level", "cbc-specify-level-text", level.FriendlyLabel, level.DisplayText);
				if (LighthouseApplicationSingleton.Instance.DialogService.Show(form) == true)
				{
					level.FriendlyLabel = form.InternalLabel;
					level.DisplayText = form.DisplayText;
					levelViewModel.UpdateFromLevel(level);
				}
			}
		}

		public DelegateCommand DeleteLevelCommand { get; }
		private void DeleteLevelExecute()
		{
			var title = GetSelectedLevels().Count == 1
				? "Are you sure you want to delete the selected level?"
				: $"Are you sure you want to delete all {GetSelectedLevels().Count} selected levels?";

			// Levels are deleted only on Yes; any other answer leaves everything unchanged.
			var result = LighthouseApplicationSingleton.Instance.DialogService.Present(title, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question);
			if (result == Desktop.Application.Abstractions.UserInteractionResult.Yes)
				DeleteSelectedLevels();
		}

		public DelegateCommand CutLevelCommand { get; }
		private void CutLevelExecute()
		{
			// The previous clipboard contents are kept so that, if the delete is refused, the cut
			// puts them back and leaves the clipboard as it was.
			var currentClipboard = Clipboard.GetDataObject();
			if (!CopySelectedLevels())
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			if (!DeleteSelectedLevels())
				Clipboard.SetDataObject(currentClipboard);
		}

		public DelegateCommand CopyLevelCommand { get; }
		private void CopyLevelExecute()
		{
			if (!CopySelectedLevels())
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}
		}

		public DelegateCommand PasteLevelCommand { get; }
		private void PasteLevelExecute()
		{
			var clipboard = new SawtoothClipboardData();
			clipboard.GetClipboardData();
			var levelsToPaste = new List<LhsConjointLevel>();
			// Structured "level" XML elements take priority, and plain text lines are used only
			// when the XML yields no levels and Text is not empty.
			if (clipboard.Xml != null)
			{
				foreach (var item in clipboard.Xml.Descendants("level"))
				{
					var level = new LhsConjointLevel();
					level.SetElement(item);
					levelsToPaste.Add(level);
				}
			}
			if (levelsToPaste.Count == 0 && clipboard.Text != "")
				levelsToPaste.AddRange(clipboard.TextAsIFriendlyDisplayables<LhsConjointLevel>());

			// Beeps and does nothing when neither form produced a level.
			if (levelsToPaste.Count < 1)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			var attributeIndex = Index;
			// Pasting goes after the last selected level, or at the end when nothing is selected.
			var insertIndex = GetNextLevelInsertIndex();

			var confirmEvent = new AttributeLevelsCanAddEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = Index,
				InsertIndex = insertIndex,
				Levels = levelsToPaste
			};
			var confirmResponse = _lighthouseProject.BroadcastMessage(confirmEvent);
			if (!confirmResponse.Success)
			{
				if (confirmResponse.ReportError)
					LighthouseApplicationSingleton.Instance.DialogService.Present(confirmResponse.Message, "Lighthouse Studio");
				return;
			}

			var addEvent = new AttributeLevelsAddedEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = Index,
				InsertIndex = insertIndex,
				Levels = levelsToPaste
			};
			_lighthouseProject.BroadcastMessage(addEvent);

			ClearSelectedLevels();
			// Pasted levels take consecutive positions and arrive selected; for example, with
			// insertIndex 2 and three levels, they land at 2, 3 and 4.
			for (var i = 0; i < levelsToPaste.Count; i++)
			{
				var index = insertIndex + i;
				var lvm = new CbcLevelViewModel(levelsToPaste[i], index, true, RefreshLevels);
				// When the position equals the current count, the level is appended.
				if (index == Levels.Count)
					Levels.Add(lvm);
				else
					Levels.Insert(index, lvm);
			}

			RefreshIndexes();
		}

		public DelegateCommand MoveLevelUpCommand { get; }
		/// <summary>
		/// The selected levels are walked top to bottom, and the selection is re-read after each
		/// swap. With A,B,C,D and B,C selected, B swaps with A to give B,A,C,D, then C swaps with A
		/// to give B,C,A,D.
		/// </summary>
		private void MoveLevelUpExecute()
		{
			var levelIndexes = GetSelectedLevelIndexes();
			var attributeIndex = Index;

			// Broadcast event to see if move is allowable
			var confirmEvent = new AttributeLevelsCanMoveEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = attributeIndex,
				Levels = levelIndexes,
				Direction = MoveDirection.Up
			};
			var confirmResponse = _lighthouseProject.BroadcastMessage(confirmEvent);

			if (!confirmResponse.Success)
			{
				if (confirmResponse.ReportError)
					LighthouseApplicationSingleton.Instance.DialogService.Present(confirmResponse.Message, "Lighthouse Studio");
				return;
			}

			_lighthouseProject.BroadcastMessage(new AttributeLevelsMovedEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = attributeIndex,
				Levels = levelIndexes,
				Direction = MoveDirection.Up
			});

			for (var i = 0; i < GetSelectedLevels().Count; i++)
			{
				var index = GetSelectedLevels()[i].Index;
				var secondindex = index - 1;
				// Both Index values are exchanged before the swap, so each level's Index matches
				// its new position.
				Levels[index].Index = secondindex;
				Levels[secondindex].Index = index;
				Levels.Swap(index, secondindex);
				Levels[secondindex].IsSelected = true;
			}
		}

		public DelegateCommand MoveLevelDownCommand { get; }
		private void MoveLevelDownExecute()
		{
			var levelIndexes = GetSelectedLevelIndexes();
			var attributeIndex = Index;


			var confirmEvent = new AttributeLevelsCanMoveEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = attributeIndex,
				Levels = levelIndexes,
				Direction = MoveDirection.Down
			};
			var confirmResponse = _lighthouseProject.BroadcastMessage(confirmEvent);

			if (!confirmResponse.Success)
			{
				if (confirmResponse.ReportError)
					LighthouseApplicationSingleton.Instance.DialogService.Present(confirmResponse.Message, "Lighthouse Studio");
				return;
			}

			_lighthouseProject.BroadcastMessage(new AttributeLevelsMovedEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = attributeIndex,
				Levels = levelIndexes,
				Direction = MoveDirection.Down
			});

			// The selection is walked bottom to top for the same reason as in Move up. With
			// A,B,C,D and B,C selected, C swaps with D to give A,B,D,C, then B swaps with D to
			// give A,D,B,C.
			for (var i = GetSelectedLevels().Count - 1; i >= 0; i--)
			{
				var index = GetSelectedLevels()[i].Index;
				var secondindex = index + 1;
				Levels[index].Index = secondindex;
				Levels[secondindex].Index = index;
				Levels.Swap(index, secondindex);
				Levels[secondindex].IsSelected = true;
			}
		}

		/// <summary>
		/// Sets each level's Index to its position, 0 to Count - 1.
		/// </summary>
		private void RefreshIndexes()
		{
			for (var i = 0; i < Levels.Count; i++)
				Levels[i].Index = i;
		}

		/// <summary>
		/// Returns a snapshot array in list order, so callers that change the list read it again
		/// rather than reuse an old one.
		/// </summary>
		private IList<CbcLevelViewModel> GetSelectedLevels()
		{
			return Levels
				.Where(v => v.IsSelected)
				.ToArray();
		}

		private IList<int> GetSelectedLevelIndexes()
		{
			return GetSelectedLevels()
				.Select(v => v.Index)
				.ToArray();
		}

		/// <summary>
		/// With levels 1 and 3 selected this returns 4, and with no selection it returns
		/// Levels.Count, which means append.
		/// </summary>
		private int GetNextLevelInsertIndex()
		{
			var selectedLevel = GetSelectedLevels().LastOrDefault();
			if (selectedLevel == null)
				return Levels.Count;
			return selectedLevel.Index + 1;
		}

		private void ClearSelectedLevels()
		{
			foreach (var level in Levels)
				level.IsSelected = false;
		}

		/// <summary>
		/// Returns false when the delete is refused, so Cut can restore the old clipboard.
		/// </summary>
		private bool DeleteSelectedLevels()
		{
			var attributeIndex = Index;
			// The indexes are captured before removal because the later selection step needs the
			// original positions.
			var levelIndexes = GetSelectedLevelIndexes();

			var confirmEvent = new AttributeLevelsCanDeleteEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = attributeIndex,
				Levels = levelIndexes
			};
			var confirmResponse = _lighthouseProject.BroadcastMessage(confirmEvent);
			if (!confirmResponse.Success)
			{
				if (confirmResponse.ReportError)
					LighthouseApplicationSingleton.Instance.DialogService.Present(confirmResponse.Message, "Lighthouse Studio");
				return false;
			}

			var deletedEvent = new AttributeLevelsDeletedEvent
			{
				ExerciseId = _exercise.ExerciseId,
				AttributeIndex = attributeIndex,
				Levels = levelIndexes
			};
			_lighthouseProject.BroadcastMessage(deletedEvent);

			// Removes from the bottom up, reading the selection again for each remove.
			for (var i = GetSelectedLevels().Count - 1; i >= 0; i--)
				Levels.Remove(GetSelectedLevels()[i]);

			// For contiguous indexes 2, 3 and 4 this gives 4 - 3 + 1 = 2, which selects the level
			// that moved into the first deleted slot. If that position is past the end, the last
			// remaining level is selected instead, and an empty list gets no selection.
			var newSelectedIndex = levelIndexes[levelIndexes.Count - 1] - levelIndexes.Count + 1;
			if (newSelectedIndex > -1 && newSelectedIndex < Levels.Count)
				Levels[newSelectedIndex].IsSelected = true;
			else if (Levels.Count > 0)
				Levels[Levels.Count - 1].IsSelected = true;

			RefreshIndexes();
			return true;
		}

		/// <summary>
		/// Builds a clipboard entry with one XML element per level plus newline-separated display
		/// text, so Paste can read either form. Only DisplayText, FriendlyLabel and NullLevel are
		/// copied, and the result of SetClipboardData is returned.
		/// </summary>
		private bool CopySelectedLevels()
		{
			var clipboard = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
			for (var i = 0; i < GetSelectedLevels().Count; i++)
			{
				var selectedLevel = GetSelectedLevels()[i];
				var level = new LhsConjointLevel
				{
					DisplayText = selectedLevel.DisplayText,
					FriendlyLabel = selectedLevel.FriendlyLabel,
					NullLevel = selectedLevel.NullLevel
				};
				clipboard.Xml.Add(level.GetElement());

				// A line break goes only between entries, so the text has no leading or trailing
				// newline.
				if (clipboard.Text != "")
					clipboard.Text += "\r\n";
				clipboard.Text += level.DisplayText;
			}

			return clipboard.SetClipboardData();
		}
	}
}
