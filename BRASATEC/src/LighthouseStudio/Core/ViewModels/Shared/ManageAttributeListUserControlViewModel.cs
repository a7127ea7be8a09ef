/*
 * Presents the conjoint attributes of one exercise as an editable list and backs its add, edit,
 * delete, cut, copy, paste and move commands. The list is always rebuilt from Exercise.AttManager
 * by PopulateList, and RefreshAttributes then recomputes the active attribute and re-evaluates
 * which commands are enabled. Each change is first offered to project subscribers as a "can" event
 * through LighthouseProject.BroadcastMessage. A failed response stops the action, showing its
 * message only when ReportError is set. Otherwise the matching "done" event is broadcast and the
 * list is rebuilt. Add, edit and move also publish AttributesChangedEvent on the EventAggregator.
 */
using Prism.Commands;
using Prism.Events;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;

namespace LighthouseStudio.Core.ViewModels.Shared
{
    /// <summary>
    /// Specialises the shared list-management base for the attribute list type, and passes the
    /// project, exercise and event aggregator that every command here relies on.
    /// </summary>
    public class ManageAttributeListUserControlViewModel : ManageListUserControlBase
    {
        private IList<object> _selectedVariables;
        /// <summary>
        /// Set false and then true around each rebuild, so a bound view sees a fresh true value.
        /// The explicit RaisePropertyChanged calls raise the notification even when SetProperty
        /// finds the value unchanged.
        /// </summary>
        private bool _isListFocused;
        /// <summary>
        /// Toggled the same way as the list focus flag, but around the add action, so the add
        /// button can take focus back after the editor closes.
        /// </summary>
        private bool _isAddButtonFocused;

        public ManageAttributeListUserControlViewModel(ILighthouseProject lighthouseProject, IExercise exercise, EventAggregator eventAggregator)
            : base(lighthouseProject, exercise, eventAggregator, ValidManageListTypes.Attribute)
        {
            // Each predicate below reads the current selection. They are re-evaluated only when
            // RefreshAttributes calls RaiseCanExecuteChanged.
            AddListItemCommand = new DelegateCommand(AddListItemExecute);
            // Editing needs exactly one selected item, because EditListItemExecute reads item 0
            // and writes back through ActiveAttributeIndex.
            EditListItemCommand = new DelegateCommand(EditListItemExecute, () => GetSelectedListItems().Count == 1);
            DeleteListItemCommand = new DelegateCommand(DeleteListItemExecute, () => GetSelectedListItems().Count > 0);
            CutListItemCommand = new DelegateCommand(CutListItemExecute, () => GetSelectedListItems().Count > 0);
            CopyListItemCommand = new DelegateCommand(CopyListItemExecute, () => GetSelectedListItems().Count > 0);
            PasteListItemCommand = new DelegateCommand(PasteListItemExecute);
            MoveListItemUpCommand = new DelegateCommand(MoveListItemUpExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Up));
            MoveListItemDownCommand = new DelegateCommand(MoveListItemDownExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Down));
            // Must run after all commands exist, because PopulateList ends in RefreshAttributes,
            // which calls RaiseCanExecuteChanged on them.
            PopulateList();
        }

        /// <summary>
        /// When selectedItem is given, it alone is carried into the rebuilt list as the selection.
        /// With no argument, whatever is currently selected is kept instead.
        /// </summary>
        private void PopulateList(ManageListListItem selectedItem = null)
        {
            IsListFocused = false;
            RaisePropertyChanged(nameof(IsListFocused));

            IList<ManageListListItem> selectedItems = new List<ManageListListItem>();

            if (selectedItem != null)
            {
                selectedItems.Add(selectedItem);
            }
            else
            {
                // Captured before ListItems.Clear below, since clearing the items loses the
                // current selection.
                selectedItems.AddRange(GetSelectedListItems());
            }

            ListItems.Clear();

            // Each item's Index is its position in AttManager, so three attributes give items
            // indexed 0, 1 and 2. Every item receives RefreshAttributes as its callback.
            for (int indexUI = 0; indexUI < Exercise.AttManager.Count; indexUI++)
            {
                LhsConjointAttribute element = Exercise.AttManager[indexUI];

                ListItems.Add(new ManageListListItem (
                    element.DisplayText,
                    element.FriendlyLabel,
                    ValidManageListTypes.Attribute,
                    element,
                    false,
                    indexUI,
                    RefreshAttributes
                ));
            }

            UpdateSelectedListItems (selectedItems);
            RefreshAttributes();

            IsListFocused = true;
            RaisePropertyChanged(nameof(IsListFocused));
        }

        #region Properties

        public IList<object> SelectedVariables
        {
            get => _selectedVariables;
            set => SetProperty(ref _selectedVariables, value);
        }

        public bool IsListFocused
        {
            get => _isListFocused;
            set => SetProperty(ref _isListFocused, value);
        }

        public bool IsAddButtonFocused
        {
            get => _isAddButtonFocused;
            set => SetProperty(ref _isAddButtonFocused, value);
        }

        #endregion

        #region Commands


            #region AddListItemCommand

            public DelegateCommand AddListItemCommand { get; }
            /// <summary>
            /// Asks subscribers whether a blank attribute may be inserted at the next insert index.
            /// It then opens the text editor and, on confirmation, broadcasts the added attribute
            /// and rebuilds the list with the new item selected.
            /// </summary>
            private void AddListItemExecute()
        {
            IsAddButtonFocused = false;
            RaisePropertyChanged(nameof(IsAddButtonFocused));

            int insertIndex = GetNextInsertIndex();

            ManageListListItem newListItem = new ManageListListItem
            {
                Index = insertIndex,
            };

            // Created before the permission check, so subscribers judge the very object that will
            // later be added.
            LhsConjointAttribute attribute = new LhsConjointAttribute();

            MessageEventResponse canAddResponse = LighthouseProject.BroadcastMessage(new AttributesCanAddEvent
            {
                ExerciseId = Exercise.ExerciseId,
                InsertIndex = insertIndex,
                Attributes = new[] { attribute },
            });

            // A refusal ends the action before the editor opens. A dialog appears only when the
            // response asks for the error to be reported.
            if (!canAddResponse.Success)
            {
                if (canAddResponse.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        canAddResponse.Message,
                        "Lighthouse Studio",
                        UserInteractionOption.OK);
                }

                return;
            }

            // Only a true result from the editor fills and adds the attribute; any other result
            // leaves the exercise unchanged.
            if (CallDisplayTextEditor(newListItem) == true)
            {
                attribute.FriendlyLabel = newListItem.FriendlyLabel;
                attribute.DisplayText = newListItem.DisplayText;
                attribute.APrioriRanking = AttributeRankOrder.None;

                // The response of the added event is not examined; the earlier "can add" check is
                // the only gate.
                LighthouseProject.BroadcastMessage(new AttributesAddedEvent
                {
                    ExerciseId = Exercise.ExerciseId,
                    InsertIndex = insertIndex,
                    Attributes = new[] { attribute },
                });

                // These fields make the temporary item stand for the new attribute, so
                // PopulateList(newListItem) selects it in the rebuilt list.
                newListItem.ItemType = ValidManageListTypes.Attribute;
                newListItem.Item = attribute;
                newListItem.IsSelected = true;
                
                EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
                PopulateList(newListItem);    
            }

            IsAddButtonFocused = true;
            RaisePropertyChanged(nameof(IsAddButtonFocused));
        }
        #endregion

        #region EditListItemCommand
        public DelegateCommand EditListItemCommand { get; }
        /// <summary>
        /// Opens the editor on the single selected item. When confirmed, it pushes the edited name
        /// and label into the underlying object and stores that object back at the active attribute
        /// index.
        /// </summary>
        private void EditListItemExecute()
        {
            ManageListListItem selectedItem = GetSelectedListItems()[0];
            if (CallDisplayTextEditor(selectedItem) == true)
            {
                selectedItem.UpdateBaseObjectNameAndLabel();

                if (selectedItem.ItemType == ValidManageListTypes.Attribute)
                {
                    EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
                    // ActiveAttributeIndex holds a value here because SetActiveAttribute sets it
                    // whenever exactly one item is selected, which this command requires.
                    Exercise.AttManager[ActiveAttributeIndex.Value] = (LhsConjointAttribute)selectedItem.Item;
                }
            }

            // Runs even when the editor was cancelled, so the list is rebuilt either way.
            PopulateList();
        }
        #endregion

        #region CutListItemCommand

        public DelegateCommand CutListItemCommand { get; }

        /// <summary>
        /// Copies the selection to the clipboard and then deletes it, while keeping the previous
        /// clipboard contents in hand.
        /// </summary>
        private void CutListItemExecute()
        {
            IList<int> selectedListItemIndices = GetSelectedListItemIndexes();
            System.Windows.IDataObject oldClipboardContents = System.Windows.Clipboard.GetDataObject();
            bool successfullyCopied = CopySelectedAttributes(selectedListItemIndices);
            // A failed copy beeps and deletes nothing.
            if (!successfullyCopied)
            {
                SystemSounds.Beep.Play();
                return;
            }

            bool successfullDelete = DeleteSelectedAttributes(selectedListItemIndices);
            // When subscribers refuse the delete, the old clipboard contents are restored. A cut
            // that removes nothing therefore leaves the clipboard as it was.
            if (!successfullDelete)
            {
                System.Windows.Clipboard.SetDataObject(oldClipboardContents);
            }
        }
        #endregion

        #region CopyListItemCommand
        public DelegateCommand CopyListItemCommand { get; }
        /// <summary>
        /// Copies the selected attributes to the clipboard without changing the exercise, and beeps
        /// if the clipboard could not be written.
        /// </summary>
        private void CopyListItemExecute()
        {
            IList<int> selectedListItemIndices = GetSelectedListItemIndexes();
            bool successfulCopy = CopySelectedAttributes(selectedListItemIndices);
            if (!successfulCopy)
            {
                SystemSounds.Beep.Play();
                return;
            }

        }
        #endregion
        #region PasteListItemCommand
        public DelegateCommand PasteListItemCommand { get; }
        /// <summary>
        /// Reads whatever is currently on the clipboard into a clipboard-data object created with
        /// no project path. PasteSelectedAttributes then decides how to turn it into attributes.
        /// </summary>
        private void PasteListItemExecute()
        {
            SawtoothClipboardData clipboardMngListListItems = new SawtoothClipboardData(null);
            clipboardMngListListItems.GetClipboardData();
            PasteSelectedAttributes (clipboardMngListListItems);
        }
        #endregion
        #region DeleteCommand

        public DelegateCommand DeleteListItemCommand { get; }

        /// <summary>
        /// Deletes the selected attributes only after the user answers Yes to a warning dialog.
        /// </summary>
        private void DeleteListItemExecute()
        {
            IList<int> selectedListItemIndices = GetSelectedListItemIndexes();

            string singularOrPlural = string.Empty;
            // Pluralises the prompt: one selection reads "1 Attribute", three read "3 Attributes".
            if (selectedListItemIndices.Count > 1)
            {
                singularOrPlural = "s";
            }

            UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                $"You are about to delete {selectedListItemIndices.Count} Attribute{singularOrPlural} and all associated Levels.  Proceed?",
                        "Lighthouse Studio",
                        UserInteractionOption.YesNo, UserInteractionIcon.Warning);

            if (result == UserInteractionResult.Yes)
            {
                DeleteSelectedAttributes (selectedListItemIndices);
            }
        }
        #endregion

        #region Move up/down commands
        public DelegateCommand MoveListItemUpCommand { get; }
        public DelegateCommand MoveListItemDownCommand { get; }
        /// <summary>
        /// Rebuilds the list only when the move was allowed, so a refused move leaves the list and
        /// selection untouched.
        /// </summary>
        private void MoveListItemUpExecute()
        {
            IList<int> selectedListItemIndices = GetSelectedListItemIndexes();
            bool allowMove = AllowAttributeMoveExecuteAndNotify(selectedListItemIndices, MoveDirection.Up);
            if (allowMove)
            {
                PopulateList();
            }
        }

        private void MoveListItemDownExecute()
        {
            IList<int> selectedListItemIndices = GetSelectedListItemIndexes();
            bool allowMove = false;
            // Defaults to no move, so the list is not rebuilt when no indexes are returned.
            if (selectedListItemIndices != null)
            {
                allowMove = AllowAttributeMoveExecuteAndNotify(selectedListItemIndices, MoveDirection.Down);
            }

            if (allowMove)
            {
                PopulateList();
            }
        }

        /// <summary>
        /// Returns true only after subscribers have allowed the move and the moved event and
        /// AttributesChangedEvent have both been sent. No reordering happens in this method; the
        /// callers rebuild the list from AttManager afterwards.
        /// </summary>
        private bool AllowAttributeMoveExecuteAndNotify(IList<int> selectedListItemIndices, MoveDirection moveDirection)
        {
            // Ask subscribers if this move is OK.

            MessageEventResponse canMoveMessageEventResponse = LighthouseProject.BroadcastMessage(new AttributesCanMoveEvent
            {
                ExerciseId = Exercise.ExerciseId,
                Attributes = selectedListItemIndices,
                Direction = moveDirection
            });

            // If move is not allowed, inform the user.

            if (canMoveMessageEventResponse.Success == false)
            {
                // A refusal shows a dialog only when the response asks for it, and returns false
                // either way.
                if (canMoveMessageEventResponse.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        canMoveMessageEventResponse.Message,
                        "Lighthouse Studio",
                        UserInteractionOption.OK);
                }

                return false;
            }

            LighthouseProject.BroadcastMessage(new AttributesMovedEvent()
            {
                ExerciseId = Exercise.ExerciseId,
                Attributes = selectedListItemIndices,
                Direction = moveDirection
            });

            EventAggregator.GetEvent<AttributesChangedEvent>().Publish();

            return true;
        }
        #endregion
        #region Private functions
        /// <summary>
        /// Called at the end of each PopulateList and passed as the callback of every list item.
        /// The active attribute is set before the notifications, so bound views and command
        /// predicates read the updated selection state.
        /// </summary>
        private void RefreshAttributes()
        {
            IsListFocused = false;
            RaisePropertyChanged(nameof(IsListFocused));

            // Publishes ActiveAttributeChangedEvent on every refresh, even when the active index
            // is unchanged.
            SetActiveAttribute();

            RaisePropertyChanged(nameof(ListItems));
            RaisePropertyChanged(nameof(ActiveAttributeIndex));

            EditListItemCommand.RaiseCanExecuteChanged();
            DeleteListItemCommand.RaiseCanExecuteChanged();
            CutListItemCommand.RaiseCanExecuteChanged();
            CopyListItemCommand.RaiseCanExecuteChanged();

            MoveListItemUpCommand.RaiseCanExecuteChanged();
            MoveListItemDownCommand.RaiseCanExecuteChanged();

            IsListFocused = true;
            RaisePropertyChanged(nameof(IsListFocused));
        }

        /// <summary>
        /// Used by SetActiveAttribute to decide whether an active attribute exists.
        /// </summary>
        public bool ExactlyOneAttributeSelected()
        {
            IEnumerable<ManageListListItem> selectedListItems = GetSelectedListItems();
            return selectedListItems.Count() == 1;
        }

        public bool MoreThanZeroAttributesSelected()
        {
            IEnumerable<ManageListListItem> selectedListItems = GetSelectedListItems();
            return selectedListItems.Any();
        }

        /// <summary>
        /// Selecting only the item at index 2 makes ActiveAttributeIndex 2. Selecting none, or two
        /// or more, sets it to null.
        /// </summary>
        public void SetActiveAttribute()
        {
            bool exactlyOneAttributeSelected = ExactlyOneAttributeSelected();
            if (exactlyOneAttributeSelected == true)
            {
                ActiveAttributeIndex = GetSelectedListItems()[0].Index;
            }
            else
            {
                ActiveAttributeIndex = null;
            }

            RaisePropertyChanged(nameof(ActiveAttributeIndex));

            EventAggregator.GetEvent<ActiveAttributeChangedEvent>().Publish();
        }
        #endregion
        #region Cut/Copy/Paste/Delete element(s)
        /// <summary>
        /// Builds one clipboard payload holding each selected attribute's XML element plus a text
        /// form of the display texts. It returns whether writing to the clipboard succeeded.
        /// </summary>
        private bool CopySelectedAttributes(IList<int> attIndexes)
        {
            SawtoothClipboardData clipboardMngListListItems = new SawtoothClipboardData(LighthouseProject.ProjectFilePath);
            for (int index = 0; index < attIndexes.Count; index++)
            {
                clipboardMngListListItems.Xml.Add(Exercise.AttManager[attIndexes[index]].GetElement());

                // Separators go between entries only, so display texts "A" and "C" become
                // "A\r\nC", with no trailing line break.
                if (clipboardMngListListItems.Text != "")
                {
                    clipboardMngListListItems.Text += ("\r\n");
                }

                clipboardMngListListItems.Text += Exercise.AttManager[attIndexes[index]].DisplayText;
            }

            bool successfulCopy = clipboardMngListListItems.SetClipboardData(null);
            return successfulCopy;
        }

        /// <summary>
        /// Converts clipboard contents into attributes and inserts them at the next insert index.
        /// It tries three sources in order, moving to the next only when the previous one produced
        /// nothing: attribute elements, then a single list container of predefined lists, then
        /// plain text.
        /// </summary>
        private void PasteSelectedAttributes(SawtoothClipboardData clipboardMngListListItems)
        {
            List<LhsConjointAttribute> Atts = new List<LhsConjointAttribute>();
            if (clipboardMngListListItems.Xml != null)
            {
                // Descendants also finds attribute elements nested below the top level of the
                // clipboard XML.
                foreach (var element in clipboardMngListListItems.Xml.Descendants("attribute"))
                {
                    LhsConjointAttribute outAtt = new LhsConjointAttribute();
                    outAtt.SetElement(element);
                    Atts.Add(outAtt);
                }

                if (Atts.Count == 0)
                {
                    ListManager mngPreExistingList = new ListManager();
                    IEnumerable<System.Xml.Linq.XElement> preExistedLists = clipboardMngListListItems.Xml.Elements(mngPreExistingList.ElementName);
                    // Only a single list container is converted; zero or several are ignored, and
                    // the text fallback is tried instead.
                    if (preExistedLists.Count() == 1)
                    {
                        mngPreExistingList.SetElement(preExistedLists.First());
                        for (int index = 0; index < mngPreExistingList.Count; index++)
                        {
                            // if a "regular" list is copied, we can convert to an attribute with level/name
                            if (mngPreExistingList[index].ListType == QListType.Predefined)
                            {
                                PredefinedList preDefinedList = mngPreExistingList[index] as PredefinedList;
                                LhsConjointAttribute attribute = new LhsConjointAttribute()
                                {
                                    DisplayText = preDefinedList.Name,
                                };

                                // Each entry of the predefined list becomes one level. A list with
                                // four entries therefore yields an attribute with four levels,
                                // named after the list.
                                for (int levelIndex = 0; levelIndex < preDefinedList.Count; levelIndex++)
                                {
                                    LhsConjointLevel att = new LhsConjointLevel()
                                    {
                                        DisplayText = preDefinedList[levelIndex].DisplayText,
                                        FriendlyLabel = preDefinedList[levelIndex].FriendlyLabel,
                                    };

                                    attribute.Add(att);
                                }
                                Atts.Add(attribute);
                            }
                        }
                    }
                }
            }

            if (Atts.Count == 0)
            {
                if (clipboardMngListListItems.Text != "")
                {
                    // Each text entry becomes one attribute, for example one per line of text
                    // copied from another program.
                    Atts.AddRange(clipboardMngListListItems.TextAsIFriendlyDisplayables<LhsConjointAttribute>());
                }
            }

            // Nothing usable on the clipboard ends the paste with a beep and no events.
            if (Atts.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            int insertIndex = GetNextInsertIndex();
            MessageEventResponse canAddResponse = LighthouseProject.BroadcastMessage(new AttributesCanAddEvent
            {
                ExerciseId = Exercise.ExerciseId,
                InsertIndex = insertIndex,
                Attributes = Atts,
            });


            // A refusal adds nothing, and a dialog appears only when the response asks for one.
            if (!canAddResponse.Success)
            {
                if (canAddResponse.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        canAddResponse.Message,
                        "Lighthouse Studio",
                        UserInteractionOption.OK);
                }

                return;
            }

            LighthouseProject.BroadcastMessage(new AttributesAddedEvent
            {
                ExerciseId = Exercise.ExerciseId,
                InsertIndex = insertIndex,
                Attributes = Atts,
            });

            PopulateList();
        }

        /// <summary>
        /// Returns false when subscribers refuse, which lets CutListItemExecute restore the
        /// previous clipboard. On success it rebuilds the list and hands the old indexes to
        /// SetNextSelected to choose the new selection.
        /// </summary>
        private bool DeleteSelectedAttributes(IList<int> attIndexes)
        {

            MessageEventResponse canDelMessageEventResponse = LighthouseProject.BroadcastMessage(new AttributesCanDeleteEvent
            {
                ExerciseId = Exercise.ExerciseId,
                Attributes = attIndexes
            });

            if (!canDelMessageEventResponse.Success)
            {
                if (canDelMessageEventResponse.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        canDelMessageEventResponse.Message,
                        "Lighthouse Studio",
                        UserInteractionOption.OK);
                }

                return false;
            }

            LighthouseProject.BroadcastMessage(new AttributesDeletedEvent()
            {
                ExerciseId = Exercise.ExerciseId,
                Attributes = attIndexes
            });

            PopulateList();
            // Called after PopulateList, so the new selection applies to the rebuilt items.
            SetNextSelected (attIndexes);
            return true;
        }

        #endregion
    }
        
        #endregion
    }
