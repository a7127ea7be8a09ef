/*
 * Shows and edits the levels of one attribute in an exercise, as a selectable list bound to
 * commands. Each change (add, paste, delete, move) first broadcasts a matching "Can..." event to
 * the project. A failed response ends the change, showing its message only when ReportError is
 * set. A successful one is followed by the completed event, and then PopulateList rebuilds the
 * items from the attribute. Command availability depends on the current selection and active
 * attribute, so RefreshLevels re-queries every command after each rebuild and whenever an item's
 * selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows;
using System.Xml.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.ViewModels.Shared
{
	public class ManageLevelListUserControlViewModel : ManageListUserControlBase
	{
		private bool _isListFocused;

		private bool _isAddButtonFocused;

		public ManageLevelListUserControlViewModel(ILighthouseProject lighthouseProject, IExercise exercise, EventAggregator eventAggregator, int? activeAttributeIndex)
			: base(lighthouseProject, exercise, eventAggregator, ValidManageListTypes.Level)
		{
			// All commands must exist before SetActiveAttribute runs below, because PopulateList
			// ends in RefreshLevels, which calls RaiseCanExecuteChanged on each of them.
			AddListItemCommand = new DelegateCommand(AddListItemExecute, () => ActiveAttributeIndex.HasValue);
			EditListItemCommand = new DelegateCommand(EditListItemExecute, () => GetSelectedListItems().Count == 1);
			DeleteListItemCommand = new DelegateCommand(DeleteListItemExecute, () => GetSelectedListItems().Count > 0);
			CutListItemCommand = new DelegateCommand(CutListItemExecute, () => GetSelectedListItems().Count > 0);
			CopyListItemCommand = new DelegateCommand(CopyListItemExecute, () => GetSelectedListItems().Count > 0);
			PasteListItemCommand = new DelegateCommand(PasteListItemExecute, () => ActiveAttributeIndex.HasValue);
			// CanMove also sets the move-button tool tips as a side effect, so each can-execute
			// query refreshes the tool tip text.
			MoveListItemUpCommand = new DelegateCommand(MoveListItemUpExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Up));
			MoveListItemDownCommand = new DelegateCommand(MoveListItemDownExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Down));
			UpdateToolTips();
			SetActiveAttribute(activeAttributeIndex);
		}

		public void SetActiveAttribute(int? activeAttributeIndex)
		{
			ActiveAttributeIndex = activeAttributeIndex;
			PopulateList();
		}

		private void UpdateToolTips()
		{
			RaisePropertyChanged("MoveUpButtonToolTip");
			RaisePropertyChanged("MoveDownButtonToolTip");
		}

		/// <summary>
		/// Captures the selection, rebuilds one item per level of the active attribute with Index
		/// 0..n-1, then re-selects by matching DisplayText and FriendlyLabel. With no active
		/// attribute or an out-of-range index, the list stays empty. When newItem is given, only
		/// that item is carried over, so a freshly added level becomes the sole selection.
		/// </summary>
		private void PopulateList(ManageListListItem newItem = null)
		{
			// Focus is turned off before the rebuild and on after it, so a binding that reacts to
			// changes sees a change on every rebuild.
			IsListFocused = false;
			RaisePropertyChanged("IsListFocused");
			IList<ManageListListItem> list = new List<ManageListListItem>();
			if (newItem != null)
			{
				list.Add(newItem);
			}
			else
			{
				// Taken before Clear, since clearing discards the items and their IsSelected
				// state.
				list.AddRange(GetSelectedListItems());
			}
			base.ListItems.Clear();
			if (ActiveAttributeIndex.HasValue && Exercise.AttManager.Any())
			{
				if (Exercise.AttManager.Count > ActiveAttributeIndex.Value)
				{
					LhsConjointAttribute lhsConjointAttribute = Exercise.AttManager[ActiveAttributeIndex.Value];
					for (int i = 0; i < lhsConjointAttribute.Count; i++)
					{
						base.ListItems.Add(new ManageListListItem(lhsConjointAttribute[i].DisplayText, lhsConjointAttribute[i].FriendlyLabel, ValidManageListTypes.Level, lhsConjointAttribute[i], isSelected: false, i, RefreshLevels));
					}
				}
			}
			// If nothing was captured, the first level is selected; two levels with identical text
			// and label are both selected.
			UpdateSelectedListItems(list);
			RefreshLevels();
			IsListFocused = true;
			RaisePropertyChanged("IsListFocused");
		}

		//
		// Summary:
		//   Will this Level list currently be focused.
		public bool IsListFocused
		{
			get
			{
				return _isListFocused;
			}
			set
			{
				SetProperty(ref _isListFocused, value, "IsListFocused");
			}
		}

		//
		// Summary:
		//   Will the Add button currently be focused.
		public bool IsAddButtonFocused
		{
			get
			{
				return _isAddButtonFocused;
			}
			set
			{
				SetProperty(ref _isAddButtonFocused, value, "IsAddButtonFocused");
			}
		}

		//
		// Summary:
		//   The Add Level command delegate.
		public DelegateCommand AddListItemCommand { get; }

		/// <summary>
		/// The insert position is just after the last selected item, or the end of the list when
		/// none is selected. For example, with Index 1 and 3 selected it inserts at 4; with five
		/// levels and no selection, at 5. The can-add check runs with a blank level before the
		/// editor opens, so a refused add never shows the dialog.
		/// </summary>
		private void AddListItemExecute()
		{
			IsAddButtonFocused = false;
			RaisePropertyChanged("IsAddButtonFocused");
			int nextInsertIndex = GetNextInsertIndex();
			ManageListListItem manageListListItem = new ManageListListItem
			{
				Index = nextInsertIndex
			};
			LhsConjointLevel lhsConjointLevel = new LhsConjointLevel();
			MessageEventResponse messageEventResponse = LighthouseProject.BroadcastMessage(new AttributeLevelsCanAddEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = ActiveAttributeIndex.Value,
				InsertIndex = nextInsertIndex,
				Levels = new LhsConjointLevel[1] { lhsConjointLevel }
			});
			if (!messageEventResponse.Success)
			{
				if (messageEventResponse.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(messageEventResponse.Message, "Lighthouse Studio", UserInteractionOption.OK);
				}
				return;
			}
			// The parameterless list item starts with empty texts, so the editor opens blank; on
			// Cancel nothing is added.
			if (CallDisplayTextEditor(manageListListItem))
			{
				lhsConjointLevel.FriendlyLabel = manageListListItem.FriendlyLabel;
				lhsConjointLevel.DisplayText = manageListListItem.DisplayText;
				LighthouseProject.BroadcastMessage(new AttributeLevelsAddedEvent
				{
					ExerciseId = Exercise.ExerciseId,
					AttributeIndex = ActiveAttributeIndex.Value,
					InsertIndex = nextInsertIndex,
					Levels = new LhsConjointLevel[1] { lhsConjointLevel }
				});
				manageListListItem.ItemType = ValidManageListTypes.Level;
				manageListListItem.Item = lhsConjointLevel;
				manageListListItem.IsSelected = true;
				EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
				PopulateList(manageListListItem);
			}
			IsAddButtonFocused = true;
			RaisePropertyChanged("IsAddButtonFocused");
		}

		//
		// Summary:
		//   The Edit Level command delegate.
		public DelegateCommand EditListItemCommand { get; }

		/// <summary>
		/// The editor writes into the list item, UpdateBaseObjectNameAndLabel copies the text into
		/// the underlying level, and the level is stored back at its position. The list is rebuilt
		/// even on Cancel.
		/// </summary>
		private void EditListItemExecute()
		{
			ManageListListItem manageListListItem = GetSelectedListItems()[0];
			if (CallDisplayTextEditor(manageListListItem))
			{
				manageListListItem.UpdateBaseObjectNameAndLabel();
				EventAggregator.GetEvent<AttributeLevelLabelChangedEvent>().Publish();
				Exercise.AttManager[ActiveAttributeIndex.Value][manageListListItem.Index] = (LhsConjointLevel)manageListListItem.Item;
			}
			PopulateList();
		}

		//
		// Summary:
		//   The Cut Level command delegate.
		public DelegateCommand CutListItemCommand { get; }

		/// <summary>
		/// Saves the current clipboard contents first. If the copy fails, the method beeps and
		/// deletes nothing. If the delete is refused, the saved contents are put back, so a refused
		/// cut leaves the clipboard as it was.
		/// </summary>
		private void CutListItemExecute()
		{
			IList<int> selectedListItemIndexes = GetSelectedListItemIndexes();
			IDataObject dataObject = Clipboard.GetDataObject();
			if (!CopySelectedLevels(selectedListItemIndexes))
			{
				SystemSounds.Beep.Play();
			}
			else if (!DeleteSelectedLevels(selectedListItemIndexes))
			{
				Clipboard.SetDataObject(dataObject);
			}
		}

		//
		// Summary:
		//   The Copy Level command delegate.
		public DelegateCommand CopyListItemCommand { get; }

		private void CopyListItemExecute()
		{
			IList<int> selectedListItemIndexes = GetSelectedListItemIndexes();
			if (!CopySelectedLevels(selectedListItemIndexes))
			{
				SystemSounds.Beep.Play();
			}
		}

		//
		// Summary:
		//   The Paste Level command delegate.
		public DelegateCommand PasteListItemCommand { get; }

		private void PasteListItemExecute()
		{
			// Built with a null project path because it is only used to read from the clipboard.
			SawtoothClipboardData clipboardMngListListItems = new SawtoothClipboardData(null);
			clipboardMngListListItems.GetClipboardData();
			PasteSelectedLevels(clipboardMngListListItems);
		}

		//
		// Summary:
		//   The Delete Level command delegate.
		public DelegateCommand DeleteListItemCommand { get; }

		private void DeleteListItemExecute()
		{
			IList<int> selectedListItemIndexes = GetSelectedListItemIndexes();
			string miscPlural = string.Empty;
			// One level reads "1 Level", three read "3 Levels".
			if (selectedListItemIndexes.Count > 1)
			{
				miscPlural = "s";
			}
			UserInteractionResult userInteractionResult = LighthouseApplicationSingleton.Instance.DialogService.Present($"You are about to delete {selectedListItemIndexes.Count} Level{miscPlural}.  Proceed?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
			if (userInteractionResult == UserInteractionResult.Yes)
			{
				DeleteSelectedLevels(selectedListItemIndexes);
			}
		}

		//
		// Summary:
		//   The Move Level Up command delegate.
		public DelegateCommand MoveListItemUpCommand { get; }

		private void MoveListItemUpExecute()
		{
			IList<int> selectedListItemIndices = GetSelectedListItemIndexes();
			if (AllowLevelMoveExecuteAndNotify(selectedListItemIndices, MoveDirection.Up))
			{
				PopulateList();
			}
		}

		//
		// Summary:
		//   The Move Level Down command delegate.
		public DelegateCommand MoveListItemDownCommand { get; }

		private void MoveListItemDownExecute()
		{
			IList<int> selectedListItemIndices = GetSelectedListItemIndexes();
			if (AllowLevelMoveExecuteAndNotify(selectedListItemIndices, MoveDirection.Down))
			{
				PopulateList();
			}
		}

		/// <summary>
		/// Sends the selected indexes unchanged with the direction. CanMove only checks the first
		/// and last of them; they are ascending because PopulateList numbers items in list order.
		/// For example, with four levels and 1 and 3 selected, Down is refused because 3 equals 4 -
		/// 1. Returns true only when both broadcasts were made.
		/// </summary>
		private bool AllowLevelMoveExecuteAndNotify(IList<int> selectedListItemIndices, MoveDirection moveDirection)
		{
			if (!CanMove(selectedListItemIndices, moveDirection))
			{
				return false;
			}
			int value = ActiveAttributeIndex.Value;
			MessageEventResponse messageEventResponse = LighthouseProject.BroadcastMessage(new AttributeLevelsCanMoveEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = value,
				Levels = selectedListItemIndices,
				Direction = moveDirection
			});
			if (!messageEventResponse.Success)
			{
				if (messageEventResponse.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(messageEventResponse.Message, "Lighthouse Studio", UserInteractionOption.OK);
				}
				return false;
			}
			LighthouseProject.BroadcastMessage(new AttributeLevelsMovedEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = value,
				Levels = selectedListItemIndices,
				Direction = moveDirection
			});
			return true;
		}

		/// <summary>
		/// Also passed to every list item as its selection-changed action, so command states follow
		/// each click.
		/// </summary>
		private void RefreshLevels()
		{
			RaisePropertyChanged("ListItems");
			AddListItemCommand.RaiseCanExecuteChanged();
			EditListItemCommand.RaiseCanExecuteChanged();
			DeleteListItemCommand.RaiseCanExecuteChanged();
			CutListItemCommand.RaiseCanExecuteChanged();
			CopyListItemCommand.RaiseCanExecuteChanged();
			PasteListItemCommand.RaiseCanExecuteChanged();
			MoveListItemUpCommand.RaiseCanExecuteChanged();
			MoveListItemDownCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Puts each level on the clipboard both as an XML element and as text. Display texts are
		/// joined with CRLF, so "Red" and "Blue" become "Red\r\nBlue". Returns the result of
		/// SetClipboardData; callers beep on false.
		/// </summary>
		private bool CopySelectedLevels(IList<int> levelIndexes)
		{
			SawtoothClipboardData sawtoothClipboardData = new SawtoothClipboardData(LighthouseProject.ProjectFilePath);
			for (int i = 0; i < levelIndexes.Count; i++)
			{
				LhsConjointLevel lhsConjointLevel = Exercise.AttManager[ActiveAttributeIndex.Value][levelIndexes[i]];
				sawtoothClipboardData.Xml.Add(lhsConjointLevel.GetElement());
				if (sawtoothClipboardData.Text != "")
				{
					SawtoothClipboardData sawtoothClipboardData2 = sawtoothClipboardData;
					sawtoothClipboardData2.Text += "\r\n";
				}
				SawtoothClipboardData sawtoothClipboardData3 = sawtoothClipboardData;
				sawtoothClipboardData3.Text += lhsConjointLevel.DisplayText;
			}
			return sawtoothClipboardData.SetClipboardData(null);
		}

		/// <summary>
		/// XML "level" elements are preferred; the plain text is parsed only when no XML level was
		/// found. An empty result beeps and changes nothing. The insert position follows the same
		/// rule as Add, and the prior selection is restored by PopulateList rather than selecting
		/// the pasted levels.
		/// </summary>
		private void PasteSelectedLevels(SawtoothClipboardData clipboardMngListListItems)
		{
			List<LhsConjointLevel> list = new List<LhsConjointLevel>();
			if (clipboardMngListListItems.Xml != null)
			{
				foreach (XElement item in clipboardMngListListItems.Xml.Descendants("level"))
				{
					LhsConjointLevel lhsConjointLevel = new LhsConjointLevel();
					lhsConjointLevel.SetElement(item);
					list.Add(lhsConjointLevel);
				}
			}
			if (list.Count == 0 && clipboardMngListListItems.Text != "")
			{
				list.AddRange(clipboardMngListListItems.TextAsIFriendlyDisplayables<LhsConjointLevel>());
			}
			if (list.Count < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}
			int value = ActiveAttributeIndex.Value;
			int nextInsertIndex = GetNextInsertIndex();
			MessageEventResponse messageEventResponse = LighthouseProject.BroadcastMessage(new AttributeLevelsCanAddEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = value,
				InsertIndex = nextInsertIndex,
				Levels = list
			});
			if (!messageEventResponse.Success)
			{
				if (messageEventResponse.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(messageEventResponse.Message, "Lighthouse Studio", UserInteractionOption.OK);
				}
				return;
			}
			LighthouseProject.BroadcastMessage(new AttributeLevelsAddedEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = value,
				InsertIndex = nextInsertIndex,
				Levels = list
			});
			PopulateList();
		}

		/// <summary>
		/// Returns false when the project refuses, so Cut can restore the clipboard.
		/// SetNextSelected runs against the items as they stood before the delete, and PopulateList
		/// then restores whatever selection it finds by text-and-label match.
		/// </summary>
		private bool DeleteSelectedLevels(IList<int> levelIndexes)
		{
			int value = ActiveAttributeIndex.Value;
			MessageEventResponse messageEventResponse = LighthouseProject.BroadcastMessage(new AttributeLevelsCanDeleteEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = value,
				Levels = levelIndexes
			});
			if (!messageEventResponse.Success)
			{
				if (messageEventResponse.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(messageEventResponse.Message, "Lighthouse Studio", UserInteractionOption.OK);
				}
				return false;
			}
			LighthouseProject.BroadcastMessage(new AttributeLevelsDeletedEvent
			{
				ExerciseId = Exercise.ExerciseId,
				AttributeIndex = value,
				Levels = levelIndexes
			});
			SetNextSelected(levelIndexes);
			PopulateList();
			return true;
		}
	}
}
