using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.ViewModels.Shared
{
	/// <summary>
	/// Shared base for the attribute and level list view models. It holds the items, selection
	/// helpers, the move checks with their tooltips, and the text editor call.
	/// </summary>
	public class ManageListUserControlBase : BindableBase
	{
		//
		// Summary:
		//   Valid list types
		public enum ValidManageListTypes
		{
			//
			// Summary:
			//   Nothing
			None,
			//
			// Summary:
			//   Attribute
			Attribute,
			//
			// Summary:
			//   Level
			Level,
			//
			// Summary:
			//   List item
			ListItem
		}

		//
		// Summary:
		//   List Item for the Attribute and Level manage list user controls.
		public class ManageListListItem : DisplayAndFriendlyTextViewModelBase, INotifyPropertyChanged
		{
			//
			// Summary:
			//   Creates a new instance of the ManageListListItem class.
			public ManageListListItem()
			{
				base.DisplayText = string.Empty;
				base.FriendlyLabel = string.Empty;
				ItemType = ValidManageListTypes.None;
				Item = null;
				base.IsSelected = false;
				base.Index = 0;
				SelectionChangedAction = null;
			}

			//
			// Summary:
			//   Creates a new instance of the ManageListListItem class.
			//
			// Parameters:
			//   displayText:
			//     The display text.
			//
			//   friendlyLabel:
			//     The friendly label.
			//
			//   itemType:
			//     The item type.
			//
			//   item:
			//     The base item this list item represents.
			//
			//   isSelected:
			//     The selected state of the list item.
			//
			//   index:
			//     The list index.
			//
			//   selectionChangedAction:
			//     The selection changed action for the parent user control.
			public ManageListListItem(string displayText, string friendlyLabel, ValidManageListTypes itemType, object item, bool isSelected, int index, Action selectionChangedAction)
			{
				base.DisplayText = displayText;
				base.FriendlyLabel = friendlyLabel;
				ItemType = itemType;
				Item = item;
				base.IsSelected = isSelected;
				base.Index = index;
				SelectionChangedAction = selectionChangedAction;
			}

			//
			// Summary:
			//   Updates the base object for the list item, attribute or level, with the given name
			//   and label. This has to be done manually when the base objects are being changed.
			public void UpdateBaseObjectNameAndLabel()
			{
				UpdateBaseObjectNameAndLabel(base.DisplayText, base.FriendlyLabel);
			}

			//
			// Summary:
			//   Updates the base object for the list item, attribute or level, with the given name
			//   and label. This has to be done manually when the base objects are being changed.
			//
			// Parameters:
			//   displayText:
			//     The display text.
			//
			//   friendlyLabel:
			//     The friendly label.
			//
			// Exceptions:
			//   T:System.NotImplementedException:
			//     Thrown when the list item type is None.
			public void UpdateBaseObjectNameAndLabel(string displayText, string friendlyLabel)
			{
				// Item must really be of the type named by ItemType. A mismatched cast gives null
				// and the assignment below throws NullReferenceException.
				if (ItemType == ValidManageListTypes.Attribute)
				{
					LhsConjointAttribute lhsConjointAttribute = Item as LhsConjointAttribute;
					lhsConjointAttribute.DisplayText = displayText;
					lhsConjointAttribute.FriendlyLabel = friendlyLabel;
					Item = lhsConjointAttribute;
				}
				else if (ItemType == ValidManageListTypes.Level)
				{
					LhsConjointLevel lhsConjointLevel = Item as LhsConjointLevel;
					lhsConjointLevel.DisplayText = displayText;
					lhsConjointLevel.FriendlyLabel = friendlyLabel;
					Item = lhsConjointLevel;
				}
				else
				{
					// None throws. Attribute and Level are handled above, and any other value
					// throws here too.
					if (ItemType != ValidManageListTypes.ListItem)
					{
						throw new NotImplementedException("ItemType not implemented in UpdateBaseObject.");
					}
					ListItem listItem = Item as ListItem;
					listItem.DisplayText = displayText;
					listItem.FriendlyLabel = friendlyLabel;
					Item = listItem;
				}
			}

			//
			// Summary:
			//   The type of item this list item represents.
			public ValidManageListTypes ItemType { get; set; }

			//
			// Summary:
			//   The base item this list item represents.
			public object Item { get; set; }
		}

		private int? _activeAttributeIndex;

		private ValidManageListTypes _listType;

		private ObservableCollection<ManageListListItem> _listItems;

		private bool _needNewListValidation;

		private string _moveUpButtonToolTip;

		private string _moveDownButtonToolTip;

		//
		// Summary:
		//   The list items.
		public ObservableCollection<ManageListListItem> ListItems
		{
			get
			{
				return _listItems;
			}
			private set
			{
				SetProperty(ref _listItems, value, "ListItems");
			}
		}

		//
		// Summary:
		//   The Lighthouse project object.
		public ILighthouseProject LighthouseProject { get; private set; }

		//
		// Summary:
		//   The exercise object.
		public IExercise Exercise { get; private set; }

		//
		// Summary:
		//   The index of the active attribute, null if there isn't one.
		public int? ActiveAttributeIndex
		{
			get
			{
				return _activeAttributeIndex;
			}
			set
			{
				_activeAttributeIndex = value;
			}
		}

		//
		// Summary:
		//   The type of valid list items in the list.
		public ValidManageListTypes ListType
		{
			get
			{
				return _listType;
			}
			set
			{
				_listType = value;
			}
		}

		//
		// Summary:
		//   The event aggregator object.
		public IEventAggregator EventAggregator { get; }

		//
		// Summary:
		//   Whether the list needs to be validated with a new list.
		public bool NeedNewListValidation
		{
			get
			{
				return _needNewListValidation;
			}
			set
			{
				SetProperty(ref _needNewListValidation, value, "NeedNewListValidation");
			}
		}

		//
		// Summary:
		//   The tool tip for the Move Up button.
		public string MoveUpButtonToolTip
		{
			get
			{
				return _moveUpButtonToolTip;
			}
			set
			{
				_moveUpButtonToolTip = value;
				RaisePropertyChanged("MoveUpButtonToolTip");
			}
		}

		//
		// Summary:
		//   The tool tip for the Move Down button.
		public string MoveDownButtonToolTip
		{
			get
			{
				return _moveDownButtonToolTip;
			}
			set
			{
				_moveDownButtonToolTip = value;
				RaisePropertyChanged("MoveDownButtonToolTip");
			}
		}

		public ManageListUserControlBase(ILighthouseProject lighthouseProject, IExercise exercise, EventAggregator eventAggregator, ValidManageListTypes listType)
		{
			// Any change to ListItems, including Clear and each Add during a rebuild, raises list
			// notifications and sets NeedNewListValidation.
			LighthouseProject = lighthouseProject;
			Exercise = exercise;
			EventAggregator = eventAggregator;
			_listType = listType;
			ListItems = new ObservableCollection<ManageListListItem>();
			ListItems.CollectionChanged += delegate
			{
				RefreshList();
				NeedNewListValidation = true;
				RaisePropertyChanged("NeedNewListValidation");
			};
		}

		//
		// Summary:
		//   Call the display text editor dialog to create or edit the active list item.
		//
		// Parameters:
		//   listItem:
		//     The List Item object.
		//
		// Returns:
		//   True if the dialog result was OK, false otherwise.
		public bool CallDisplayTextEditor(ManageListListItem listItem)
		{
			DisplayTextEditorForm displayTextEditorForm = new DisplayTextEditorForm();
			// The editor is shown modally. Only an OK result copies the edited label and text back
			// into listItem.
			displayTextEditorForm.Initialize(LighthouseProject, true, showEnterTwiceHint: false, ListType.ToString(), "cbc-specify-attribute-text", listItem.FriendlyLabel, listItem.DisplayText);
			if (LighthouseApplicationSingleton.Instance.DialogService.Show(displayTextEditorForm, true).GetValueOrDefault())
			{
				listItem.FriendlyLabel = displayTextEditorForm.InternalLabel;
				listItem.DisplayText = displayTextEditorForm.DisplayText;
				return true;
			}
			return false;
		}

		//
		// Summary:
		//   Will this item be allowed to move in the given direction?
		//
		// Parameters:
		//   selectedListItemIndices:
		//     The selected List Items indices.
		//
		//   moveDirection:
		//     The direction to try and move.
		//
		// Returns:
		//   Can the item move in the given direction?
		public bool CanMove(IList<int> selectedListItemIndices, MoveDirection moveDirection)
		{
			// Builds the default tooltip from the direction name, for example "... List Items Up".
			// The early returns below replace it with the reason the move is refused.
			string toolTipText = "Click here to move a List Item or group of List Items " + moveDirection;
			if (selectedListItemIndices.Count() < 1)
			{
				toolTipText = "Please select one or more list members to move.";
				MoveUpButtonToolTip = toolTipText;
				MoveDownButtonToolTip = toolTipText;
				return false;
			}
			switch (moveDirection)
			{
				case MoveDirection.Up:
					// Only the first and last selected indexes are checked. This assumes the
					// indexes are ascending, as GetSelectedListItemIndexes returns them in list
					// order.
					if (selectedListItemIndices[0] == 0)
					{
						toolTipText = "The selected List Item is at the top of the list, and cannot be moved up any further.";
						MoveUpButtonToolTip = toolTipText;
						return false;
					}
					MoveUpButtonToolTip = toolTipText;
					break;
				case MoveDirection.Down:
					// A move down is refused when the last selected item is at index
					// ListItems.Count - 1. For example, in a list of 4 items, a selection ending
					// at index 3 cannot move down.
					if (selectedListItemIndices[selectedListItemIndices.Count - 1] == ListItems.Count - 1)
					{
						toolTipText = ((selectedListItemIndices.Count != 1) ? "One of the selected List Items is at the bottom of the list, and cannot be moved any further down." : "The selected List Item is at the bottom of the list, and cannot be moved any further down.");
						MoveDownButtonToolTip = toolTipText;
						return false;
					}
					MoveDownButtonToolTip = toolTipText;
					break;
				default:
					toolTipText = "You can't move a ListItem " + moveDirection;
					// An unknown direction disables both buttons and sets the same tooltip on
					// each.
					MoveUpButtonToolTip = toolTipText;
					MoveDownButtonToolTip = toolTipText;
					return false;
			}
			return true;
		}

		private void RefreshList()
		{
			RaisePropertyChanged("ListItems");
			// Also raised here because OnlyOneAttributeSelected is computed from the selection and
			// has no backing field.
			RaisePropertyChanged("OnlyOneAttributeSelected");
		}

		//
		// Summary:
		//   Updates list UI to have the previously selected list items still selected.
		//
		// Parameters:
		//   selectedListItems:
		//     The List Items that were selected before the list was repopulated.
		public void UpdateSelectedListItems(IList<ManageListListItem> selectedListItems)
		{
			// An empty selection on a non-empty list selects the first item, so after a rebuild
			// something is always selected when items exist.
			if (selectedListItems.Count() == 0 && ListItems.Count() > 0)
			{
				ListItems[0].IsSelected = true;
				return;
			}
			if (selectedListItems.Count() > 0)
			{
				foreach (ManageListListItem listItem in ListItems)
				{
					foreach (ManageListListItem selectedListItem in selectedListItems)
					{
						if (selectedListItem.DisplayText == listItem.DisplayText && selectedListItem.FriendlyLabel == listItem.FriendlyLabel)
						{
							listItem.IsSelected = true;
						}
					}
				}
			}
		}

		//
		// Summary:
		//   Will a single attribute be selected based on the currently selected list items.
		public bool OnlyOneAttributeSelected => GetSelectedListItems().Count() == 1;

		//
		// Summary:
		//   Gets the currently selected list items as a list.
		//
		// Returns:
		//   List of selected list items.
		public IList<ManageListListItem> GetSelectedListItems()
		{
			return (from v in ListItems
				where v.IsSelected
				select v).ToList();
		}

		//
		// Summary:
		//   Gets the currently selected list item indexes as a list.
		//
		// Returns:
		//   List of selected list items indexes.
		public IList<int> GetSelectedListItemIndexes()
		{
			// Returns the stored Index of each selected item, not its position in the collection,
			// in list order.
			return (from v in ListItems
				where v.IsSelected
				select v into v
				select v.Index).ToList();
		}

		//
		// Summary:
		//   Gets the insert index as if the insert was done while the - button is active.
		//
		// Returns:
		//   Insert index.
		public int GetNextInsertIndex()
		{
			// Uses the last selected item in list order, so the insert goes after the lowest of a
			// multi-selection.
			ManageListListItem manageListListItem = GetSelectedListItems().LastOrDefault();
			if (manageListListItem == null)
			{
				return ListItems.Count;
			}
			return manageListListItem.Index + 1;
		}

		//
		// Summary:
		//   Clears selected attributes.
		public void ClearSelectedListItems()
		{
			foreach (ManageListListItem listItem in ListItems)
			{
				listItem.IsSelected = false;
			}
		}

		//
		// Summary:
		//   Sets the next list item as selected.
		//
		// Parameters:
		//   indexList:
		//     The selected list item indices.
		public void SetNextSelected(IList<int> indexList)
		{
			// Null or empty input, or an empty list, leaves the selection unchanged.
			if (indexList != null && indexList.Count != 0 && ListItems.Count != 0)
			{
				// Selects the item at the first deleted position, which after a delete is the item
				// that followed it. For example, deleting indexes 3 and 4 from 5 items leaves 3,
				// and since 3 is past the end, index 2 is selected.
				int index = Math.Min((ListItems.Count <= indexList[0]) ? (ListItems.Count - 1) : ListItems[indexList[0]].Index, ListItems.Count - 1);
				ListItems[index].IsSelected = true;
			}
		}
	}
}
