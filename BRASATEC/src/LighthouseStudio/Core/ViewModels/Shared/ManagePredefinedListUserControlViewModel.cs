/*
 * Keeps a selectable list of rows for one of three kinds of content and runs add, edit, copy,
 * paste, delete and move commands against it. The kinds are the attributes of an exercise, the
 * levels of the active attribute, or the members of a predefined list. Rows are ManageListListItem
 * wrappers whose Index field holds the item's position in the underlying model, and the commands
 * read their selection through GetSelectedListItems and GetSelectedListItemIndexes. Changes to
 * attributes and levels go through the project in two steps: a "Can..." message event must come
 * back successful, and then the matching "...ed" event is broadcast. Clipboard work goes through
 * SawtoothClipboardData, which carries XML elements plus a CRLF-joined text form that paste falls
 * back to. For predefined-list members the PredefinedList property, and optionally the extender,
 * must be set before those commands run, because they read _predefinedList directly.
 */
using Prism.Commands;
using Prism.Events;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Media;
using System.Xml.Linq;

namespace LighthouseStudio.Core.ViewModels.Shared
{
    [ExcludeFromCodeCoverage]
    public partial class ManagePredefinedListUserControlViewModel : ManageListUserControlBase
    {
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Filled with an "as" cast, so it is null when the exercise passed in is not a
        /// CbcExercise, and every attribute or level path that reads AttManager would then throw.
        /// </summary>
        private readonly CbcExercise _exercise;

        /// <summary>
        /// Chooses which attribute of AttManager supplies the rows in Level mode and which
        /// attribute the level events target.
        /// </summary>
        private int _activeAttributeIndex;
        private ValidManageListTypes _listType;
        /// <summary>
        /// Rows in collection order; a row's Index is its position in the model and can differ from
        /// its position here after an add.
        /// </summary>
        private ObservableCollection<ManageListListItem> _listItems = new ObservableCollection<ManageListListItem>();
        /// <summary>
        /// Source of the list name sent with list-item events and of the members that are copied
        /// and deleted in ListItem mode.
        /// </summary>
        private PredefinedList _predefinedList;
        /// <summary>
        /// Optional companion that tracks per-member data beside the predefined list; every use is
        /// null-conditional or guarded, so list operations still run without it.
        /// </summary>
        private IPredefinedListCtrlExtender _predefinedListCtrlExtender;

        private ManagePredefinedListUserControlViewModel(ILighthouseProject lighthouseProject, IExercise exercise, EventAggregator eventAggregator)
            : base(lighthouseProject, exercise, eventAggregator, ValidManageListTypes.Attribute)
        {
            // initialize commands
            AddListItemCommand = new DelegateCommand(AddListItemExecute);
            EditListItemCommand = new DelegateCommand(EditListItemExecute, () => GetSelectedListItems().Count == 1);
            DeleteListItemCommand = new DelegateCommand(DeleteListItemExecute, () => GetSelectedListItems().Count > 0);
            CutListItemCommand = new DelegateCommand(CutListItemExecute, () => GetSelectedListItems().Count > 0);
            CopyListItemCommand = new DelegateCommand(CopyListItemExecute, () => GetSelectedListItems().Count > 0);
            PasteListItemCommand = new DelegateCommand(PasteListItemExecute);
            MoveListItemUpCommand = new DelegateCommand(MoveListItemUpExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Up));
            MoveListItemDownCommand = new DelegateCommand(MoveListItemDownExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Down));
        }



        public ManagePredefinedListUserControlViewModel(ILighthouseProject lighthouseProject, IExercise exercise, EventAggregator eventAggregator, ValidManageListTypes listType)
            :base(lighthouseProject,exercise,eventAggregator,listType)
        {
            EventAggregator = eventAggregator;
            AddListItemCommand = new DelegateCommand(AddListItemExecute);
            // Edit needs exactly one selected row because EditListItemExecute reads only element
            // [0]; the other commands need at least one, and move enablement is delegated to
            // CanMove with the selected Index values.
            EditListItemCommand = new DelegateCommand(EditListItemExecute, () => GetSelectedListItems().Count == 1);
            DeleteListItemCommand = new DelegateCommand(DeleteListItemExecute, () => GetSelectedListItems().Count > 0);
            CutListItemCommand = new DelegateCommand(CutListItemExecute, () => GetSelectedListItems().Count > 0);
            CopyListItemCommand = new DelegateCommand(CopyListItemExecute, () => GetSelectedListItems().Count > 0);
            PasteListItemCommand = new DelegateCommand(PasteListItemExecute);
            MoveListItemUpCommand = new DelegateCommand(MoveListItemUpExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Up));
            MoveListItemDownCommand = new DelegateCommand(MoveListItemDownExecute, () => CanMove(GetSelectedListItemIndexes(), MoveDirection.Down));
            // The fields are assigned before PopulateList runs, since it reads ListType (backed by
            // _listType) and _exercise.
            _lighthouseProject = lighthouseProject;
            _exercise = exercise as CbcExercise;
            _listType = listType;
            PopulateList();
        }

        private void PopulateList()
        {
            ListItems.Clear();

            if (ListType == ValidManageListTypes.Attribute)
            {
                for (int i = 0; i < _exercise.AttManager.Count; i++)
                {
                    var attribute = _exercise.AttManager[i];
                    // Each row's Index is set to i, so at load time Index and collection position
                    // match.
                    ListItems.Add(new ManageListListItem(attribute.DisplayText, attribute.FriendlyLabel, ValidManageListTypes.Attribute, attribute, false, i, RefreshListItems));
                }
            }
            else if (ListType == ValidManageListTypes.Level)
            {
                // ActiveAttributeIndex must be a valid AttManager index here; at construction it
                // is still 0, so the first attribute's levels are shown.
                LhsConjointAttribute attribute = _exercise.AttManager[ActiveAttributeIndex];
                for (int i = 0; i < attribute.Count; i++)
                {
                    ListItems.Add(new ManageListListItem(attribute[i].DisplayText, attribute[i].FriendlyLabel, ValidManageListTypes.Level, attribute[i], false, i, RefreshListItems));
                }
            }
            else if (ListType == ValidManageListTypes.ListItem)
            {
                throw new NotImplementedException("Populate ListItem not implemented yet, Robin.");
            }
            else
            {
                throw new NotImplementedException("ListType not implemented.");
            }
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPredefinedListCtrlExtender PredefinedListCtrlExtender { set { _predefinedListCtrlExtender = value; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PredefinedList PredefinedList
        {
            get { return _predefinedList; }
            set { _predefinedList = value; }
        }

        #endregion

        #region Commands

        #region AddListItem

        public DelegateCommand AddListItemCommand { get; }

        private void AddListItemExecute()
        {
            void AddNewListItem(ManageListListItem newItem)
            {
                ClearSelectedListItems();
                ListItems.Add(newItem);

                //increment indices of other items
                foreach (var listItem in ListItems)
                {
                    // Makes room at the new item's position: with rows indexed 0, 1 and 2 and row
                    // 1 selected, the new item takes Index 1, the old 1 becomes 2 and the old 2
                    // becomes 3. The new row itself is appended at the end of the collection.
                    if (listItem != newItem && listItem.Index >= newItem.Index) { listItem.Index++; }
                }
            }

            // With nothing selected the new item is placed at position 0; otherwise it takes the
            // first selected row's Index, so it goes before that row.
            int selectedIndex = 0;

            if (GetSelectedListItems().Count > 0)
            {
                selectedIndex = GetSelectedListItems()[0].Index;
            }

            //Create a new list item of the correct type
            ManageListListItem listItem = new ManageListListItem() { Index = selectedIndex };

            bool accept = false;

            // Only the ListItem kind creates an item, and only when the text editor is accepted;
            // for any other kind accept stays false and the command leaves the list unchanged.
            if (ListType == ValidManageListTypes.ListItem)
            { 
              
                if (CallDisplayTextEditor(listItem))  
                { 
                    ListItem item = new ListItem() { DisplayText = listItem.DisplayText, FriendlyLabel = listItem.FriendlyLabel };

                    listItem.ItemType = ValidManageListTypes.ListItem;
                    listItem.Item = item;
                    accept = true;
                }
            }
           
            if (accept)
            {
                listItem.ItemType = ListType;
                // The new row becomes the only selected row, because AddNewListItem clears the
                // other selections before adding it.
                listItem.IsSelected = true;
                AddNewListItem(listItem);                
            }
        }

        #endregion

        #region Edit

        public DelegateCommand EditListItemCommand { get; }

        private void EditListItemExecute()
        {
            // Safe to index [0] only because the command's can-execute predicate demands exactly
            // one selection.
            ManageListListItem listItem = GetSelectedListItems()[0];
            if (CallDisplayTextEditor(listItem))
            {
                // Runs only after the dialog was accepted, so a cancelled edit leaves the wrapped
                // object untouched.
                listItem.UpdateBaseObjectNameAndLabel();
            }
        }

        #endregion

        #region Cut

        public DelegateCommand CutListItemCommand { get; }

        private void CutListItemExecute()
        {
            IList<int> selectedIndexes = GetSelectedListItemIndexes();
        }


        #endregion

        #region Copy

        public DelegateCommand CopyListItemCommand { get; }

        private void CopyListItemExecute()
        {
            IList<int> selectedIndexes = GetSelectedListItemIndexes();
          
            // Copy acts only on predefined-list members; in Attribute or Level mode the command
            // does nothing.
            if (ListType == ValidManageListTypes.ListItem)
            {
                // With no selection the user hears a system beep instead of getting an empty
                // clipboard payload.
                if (selectedIndexes.Count() < 1) { SystemSounds.Beep.Play(); return; }
                CopySelectedItems(selectedIndexes);
            }
        }


        #endregion

        #region Paste

        public DelegateCommand PasteListItemCommand { get; }

        private void PasteListItemExecute()
        {
            SawtoothClipboardData clipboardData = new SawtoothClipboardData();
            clipboardData.GetClipboardData();

            
            // Paste likewise acts only in ListItem mode.
            if (ListType == ValidManageListTypes.ListItem)
            {
                PasteSelectedListItems(clipboardData);
            }
        }


        #endregion

        #region Delete

        public DelegateCommand DeleteListItemCommand { get; }

        private void DeleteListItemExecute()
        {
            // These are the rows' Index values, that is model positions, not positions in
            // ListItems.
            IList<int> indexes = GetSelectedListItemIndexes();
            DeleteSelectedListItems(indexes);
        }

        #endregion

        #region MoveUp

        public DelegateCommand MoveListItemUpCommand { get; }

        private void MoveListItemUpExecute()
        {
            IList<int> selectedIndices = GetSelectedListItemIndexes();
            AllowListItemMoveExecute(selectedIndices, MoveDirection.Up);
        }

        #endregion

        #region MoveDown

        public DelegateCommand MoveListItemDownCommand { get; }

        private void MoveListItemDownExecute()
        {
            IList<int> selectedIndices = GetSelectedListItemIndexes();
            if (selectedIndices == null) { return; }

            AllowListItemMoveExecute(selectedIndices, MoveDirection.Down);
       }

       #endregion 
        #endregion

        #region Utility Methods

        private bool AllowAttributeMoveExecuteAndNotify(IList<int> selectedListItemIndices, MoveDirection moveDirection)
        {
            // First asks listeners whether the selected attributes may move; listeners may veto
            // with a message.
            MessageEventResponse moveResponse = _lighthouseProject.BroadcastMessage(new AttributesCanMoveEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selectedListItemIndices,
                Direction = moveDirection
            });
            if (!moveResponse.Success)
            {
                // A veto is shown to the user only when the response asks for it; otherwise the
                // move is dropped silently.
                if (moveResponse.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(moveResponse.Message, "Lighthouse Studio");
                }
                
                return false;
            }

            // Runs only after approval, so listeners see a Moved event only for a move they
            // allowed.
            _lighthouseProject.BroadcastMessage(new AttributesMovedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selectedListItemIndices,
                Direction = moveDirection
            });

            // update the UI
            EventAggregator.GetEvent<AttributesChangedEvent>().Publish();

            return true;
        }

        private bool AllowLevelMoveExecuteAndNotify(IList<int> selectedListItemIndices, MoveDirection moveDirection)
        {
            // Unlike the attribute path, this checks CanMove itself before asking listeners.
            if (!CanMove(selectedListItemIndices, moveDirection)) { return false; }

            // The active attribute is read once so that the query and the Moved event name the
            // same attribute even if the property changes in between.
            int attributeIndex = ActiveAttributeIndex;

            MessageEventResponse moveResponse = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanMoveEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selectedListItemIndices,
                Direction = moveDirection
            });
            if (!moveResponse.Success)
            {
                if (moveResponse.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(moveResponse.Message, "Lighthouse Studio");
                }

                return false;
            }
            // No AttributesChangedEvent is published here, unlike in the attribute move.
            _lighthouseProject.BroadcastMessage(new AttributeLevelsMovedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selectedListItemIndices,
                Direction = moveDirection
            });

            return true;
        }      

        private bool AllowListItemMoveExecute(IList<int> selectedListItemIndices,MoveDirection moveDirection)
        {
            void MoveListItem(MoveDirection d)
            {
            }

            // Attributes and levels are handed off to their own two-step handlers; only
            // predefined-list members continue below.
            if (ListType == ValidManageListTypes.Attribute) { return AllowAttributeMoveExecuteAndNotify(selectedListItemIndices, moveDirection); }
            if (ListType == ValidManageListTypes.Level) { return AllowLevelMoveExecuteAndNotify(selectedListItemIndices, moveDirection); }

            if (!CanMove(selectedListItemIndices, moveDirection)) { return false; }

            // The question name is sent as the literal string shown.
            string questionName = "TempQuestionLabel";
            // The list name comes from _predefinedList, so the PredefinedList property must be set
            // before a member move.
            MessageEventResponse response = _lighthouseProject.BroadcastMessage(
                new ListItemsCanMoveEvent
                {
                    QuestionName = questionName,
                    ListName = _predefinedList.Name,
                    Items = selectedListItemIndices,
                    Direction = moveDirection
                });

            if (!response.Success)
            {
                // A veto with an empty message shows no dialog even when ReportError is set.
                if (response.ReportError && !string.IsNullOrEmpty(response.Message))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"The list member(s) could not be moved up for the following reason: {response.Message}", "Lighthouse Studio");
                }
                return false;
            }

            // The move goes ahead only when the first selected row wraps a list item; a row of any
            // other type throws.
            if (ListItems[selectedListItemIndices[0]].ItemType == ValidManageListTypes.ListItem) { MoveListItem(moveDirection); }

            else { throw new NotImplementedException($"{ListItems[selectedListItemIndices[0]].ItemType.ToString()} is not a Valid type."); } 


            // Listeners are told the same indexes and direction that they approved in the query
            // above.
            _lighthouseProject.BroadcastMessage(new ListItemsMovedEvent
            {
                QuestionName = questionName,
                ListName = _predefinedList.Name,
                Items = selectedListItemIndices,
                Direction = moveDirection
            });

            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Setting this does not rebuild the rows; Level mode shows the attribute that was active
        /// at the last PopulateList call.
        /// </summary>
        public int ActiveAttributeIndex
        {
            get { return _activeAttributeIndex; }
            set { _activeAttributeIndex = value; }
        }

        /// <summary>
        /// Changing this likewise does not rebuild ListItems; it only switches which branch later
        /// commands and PopulateList take.
        /// </summary>
        public ValidManageListTypes ListType
        {
            get { return _listType; }
            set { _listType = value; }
        }

        /// <summary>
        /// Get-only, so only a constructor can assign it; the move and delete handlers publish UI
        /// refresh events through it.
        /// </summary>
        public IEventAggregator EventAggregator { get; }

        public ObservableCollection<ManageListListItem> ListItems
        {
            get { return _listItems; }
            // SetProperty from the base class stores the value and raises the change notification
            // for bindings.
            private set { SetProperty(ref _listItems, value); }
        }        
        
        private bool CallDisplayTextEditor(ManageListListItem listItem)
        {
            // show the DisplayTextEditorForm
            DisplayTextEditorForm displayTextEditorForm = new DisplayTextEditorForm();
            // The dialog is prefilled with the row's current label and display text, and the list
            // type name is passed as text.
            displayTextEditorForm.Initialize(_lighthouseProject, true, false, ListType.ToString(), "cbc-specify-attribute-text", listItem.FriendlyLabel, listItem.DisplayText);
            // Show returns a nullable bool; GetValueOrDefault treats null like a cancel, so only
            // an explicit true counts as accepted.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(displayTextEditorForm, true).GetValueOrDefault())
            {
                // The form's InternalLabel becomes the row's FriendlyLabel; both fields change
                // only on acceptance.
                listItem.FriendlyLabel = displayTextEditorForm.InternalLabel;
                listItem.DisplayText = displayTextEditorForm.DisplayText;
                return true;
            }
            return false;
        }        

        private void RefreshListItems()
        {
        }

        private IList<ManageListListItem> GetSelectedListItems()
        {
            // ToArray takes a snapshot, so callers can change the collection or selection while
            // holding the result; rows come in collection order.
            return ListItems.Where(v => v.IsSelected).ToArray();
        }

        private IList<int> GetSelectedListItemIndexes()
        {
            // Returns Index values in collection order, which is not necessarily ascending after
            // an add has appended a row with a smaller Index.
            return ListItems.Where(v => v.IsSelected).Select(v => v.Index).ToArray();
        }

        /// <summary>
        /// Paste inserts after the last selected row in collection order, or at the end when
        /// nothing is selected: with rows indexed 0 to 4, selecting Index 2 gives 3 and selecting
        /// nothing gives 5.
        /// </summary>
        private int GetNextInsertIndex()
        {
            ManageListListItem lastSelectedLlItem = GetSelectedListItems().LastOrDefault();
            if (lastSelectedLlItem == null)
            {
                return ListItems.Count;
            }
            else
            {
                return lastSelectedLlItem.Index + 1;
            }
        }
        
	    private void ClearSelectedListItems()
        {
            foreach (ManageListListItem item in ListItems)
            {
                item.IsSelected = false;
            }
        }

        private bool CopySelectedAttributes(IList<int> attIndexes)
        {            
            // The payload carries the project file path along with the data.
            SawtoothClipboardData sawtoothClipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);            

            for (int i = 0; i < attIndexes.Count; ++i)
            {
                // Each attribute goes on the clipboard twice, as its XML element for a full paste
                // and as its display text for a text paste.
                sawtoothClipboardData.Xml.Add(_exercise.AttManager[attIndexes[i]].GetElement());
                // A separator is added only once Text holds something, so three attributes give
                // three lines joined by CRLF.
                if (sawtoothClipboardData.Text != "") {  sawtoothClipboardData.Text += "\r\n";  }
                sawtoothClipboardData.Text += _exercise.AttManager[attIndexes[i]].DisplayText;
            }

            // The result tells the caller whether the clipboard was written.
            return sawtoothClipboardData.SetClipboardData();
        }

        private void PasteSelectedAttributes(SawtoothClipboardData clipboardMngListListItems)
        {                      
            // Paste tries three formats in turn and stops at the first one that yields anything:
            // attribute XML, a list manager, and plain text.
            List<LhsConjointAttribute> attributes = new List<LhsConjointAttribute>();

            
            // first, try to paste as attributes and levels
            if (clipboardMngListListItems.Xml != null)
            {
                // Descendants finds attribute elements at any depth, so both a bare attribute and
                // one nested in a larger element are picked up.
                foreach (var attributeElement in clipboardMngListListItems.Xml.Descendants("attribute"))
                {
                    LhsConjointAttribute attribute = new LhsConjointAttribute();                    
                    attribute.SetElement(attributeElement);
                    attributes.Add(attribute);
                }

                // next, try to paste as lists
                if (attributes.Count == 0)
                {
                    ListManager listManager = new ListManager();
                    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> listManagerElements = clipboardMngListListItems.Xml.Elements(listManager.ElementName);
                    // Exactly one list-manager element is required; zero or several skip straight
                    // to the text fallback.
                    if (listManagerElements.Count() == 1)
                    {
                        listManager.SetElement(listManagerElements.First());
                        for (int i = 0; i < listManager.Count; ++i)
                        {
                            if (listManager[i].ListType == QListType.Predefined)
                            {
                                PredefinedList predefinedList = listManager[i] as PredefinedList;
                                // Each predefined list becomes one attribute named after the list,
                                // and each list member becomes a level carrying that member's text
                                // and label, so a list of three members turns into one attribute
                                // with three levels.
                                LhsConjointAttribute attribute = new LhsConjointAttribute() { DisplayText = predefinedList.Name };   

                                for (int j = 0; j < predefinedList.Count; ++j)
                                {
                                    LhsConjointLevel attributeLevel = new LhsConjointLevel() { DisplayText = predefinedList[j].DisplayText, FriendlyLabel = predefinedList[j].FriendlyLabel };
                                    attribute.Add(attributeLevel);
                                }
                                attributes.Add(attribute);
                                   
                            }
                        }
                    }
                }
            }

            // finally, paste as strings
            if (attributes.Count == 0 && clipboardMngListListItems.Text != "")
            {             
                // In the last resort each text line becomes an attribute, built through
                // TextAsIFriendlyDisplayables.
                attributes.AddRange(clipboardMngListListItems.TextAsIFriendlyDisplayables<LhsConjointAttribute>());
            }
                       
            // nothing to paste?!?
            if (attributes.Count < 1) { SystemSounds.Beep.Play(); return; }
  
            // call message event
            int insertIndex = GetNextInsertIndex();
            // The insert position is fixed before the query, and the same value goes into the
            // Added event, so listeners add exactly where they approved.
            MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributesCanAddEvent
            {
                ExerciseId = _exercise.ExerciseId,
                InsertIndex = insertIndex,
                Attributes = attributes
            });
            if (!response.Success)
            {
                if (response.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio");
                }
                // A rejected paste leaves the selection as it was.
                return;
            }

            // insert into AttManager            
            _lighthouseProject.BroadcastMessage(new AttributesAddedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                InsertIndex = insertIndex,
                Attributes = attributes
            });

            // clear selected items in UI            
            ClearSelectedListItems();
        }

        private bool DeleteSelectedAttributes(IList<int> attIndexes)
        {
            // check that we can delete the selected attributes
            MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributesCanDeleteEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = attIndexes
            });
            if (!response.Success)
            {
                if (response.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio");
                }
                return false;
            }

            // broadcast delete event
            _lighthouseProject.BroadcastMessage(new AttributesDeletedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = attIndexes
            });

            // update the UI
            int nextSelectedIndex = (attIndexes[attIndexes.Count - 1] - attIndexes.Count + 1);
            // Picks the row that slides into the gap: deleting the contiguous rows 2, 3 and 4
            // (count 3, last 4) gives 4 - 3 + 1 = 2. When the result is out of range the last row
            // is chosen, and with no rows nothing is selected. An empty index list would fail at
            // the indexer above.
            if (nextSelectedIndex > -1 && nextSelectedIndex < ListItems.Count)
            {
                ListItems[nextSelectedIndex].IsSelected = true;
            }
            else if (ListItems.Count > 0)
            {
                ListItems[ListItems.Count - 1].IsSelected = true;
            }

            // update the UI
            EventAggregator.GetEvent<AttributesChangedEvent>().Publish();

            return true;
        }

        private bool CopySelectedLevels(IList<int> levelIndexes)
        {            
            SawtoothClipboardData clipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);

            for (int i = 0; i < levelIndexes.Count; ++i)
            {
                // Levels are always read from the attribute at ActiveAttributeIndex, which must
                // match the attribute whose levels are shown.
                LhsConjointLevel level = _exercise.AttManager[ActiveAttributeIndex][levelIndexes[i]];
                // Same dual payload as for attributes: a level XML element per entry plus
                // CRLF-joined display text.
                clipboardData.Xml.Add(level.GetElement());
                if (clipboardData.Text != "") { clipboardData.Text += "\r\n"; }
                clipboardData.Text += level.DisplayText;
            }            

            return clipboardData.SetClipboardData();
        }

        private void PasteSelectedLevels(SawtoothClipboardData clipboardMngListListItems)
        {          
            List<LhsConjointLevel> levels = new List<LhsConjointLevel>();

            // try to paste as levels
            if (clipboardMngListListItems.Xml != null)
            {
                // Only level elements are read from XML; a clipboard holding attributes yields the
                // levels nested inside them, because Descendants searches at every depth.
                var levelElements = clipboardMngListListItems.Xml.Descendants("level");
                foreach (var levelElement in levelElements)
                {
                    LhsConjointLevel level = new LhsConjointLevel();                    
                    level.SetElement(levelElement);
                    levels.Add(level);
                }
            }

            // try to paste as strings
            if (levels.Count == 0 && clipboardMngListListItems.Text != "")
            {              
                // Without XML levels, each text line becomes a new level.
                levels.AddRange(clipboardMngListListItems.TextAsIFriendlyDisplayables<LhsConjointLevel>());
            }
                      
            // nothing to paste?!?
            if (levels.Count < 1) { SystemSounds.Beep.Play(); return; }

            // call message event
            int attributeIndex = ActiveAttributeIndex;
            // Both values are captured before the query so the approval and the Added event agree
            // on the attribute and the position.
            int insertIndex = GetNextInsertIndex();
            MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanAddEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                InsertIndex = insertIndex,
                Levels = levels
            });
            if (!response.Success)
            {
                if (response.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio");
                }
                return;
            }

            // insert into current attribute
            _lighthouseProject.BroadcastMessage(new AttributeLevelsAddedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                InsertIndex = insertIndex,
                Levels = levels
            });

            // clear selected items in UI
            ClearSelectedListItems();

            // refresh UI
            RefreshListItems();
        }

        private bool DeleteSelectedLevels(IList<int> levelIndexes)
        {
            // check that we can delete the selected levels
            int attributeIndex = ActiveAttributeIndex;
            MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanDeleteEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = levelIndexes
            });
            if (!response.Success)
            {
                if (response.ReportError)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio");
                }
                return false;
            }

            // broadcast delete event
            _lighthouseProject.BroadcastMessage(new AttributeLevelsDeletedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = levelIndexes
            });

            // Read before PopulateList, because the rebuild below replaces every row; levelIndexes
            // must hold at least one entry.
            int minIndex = ListItems[levelIndexes[0]].Index;
            
            // refresh list items (we've removed references to level objects)
            PopulateList();

            // update the UI
            int nextSelectedIndex = Math.Min(minIndex, ListItems.Count - 1);
            if (nextSelectedIndex >= 0)
            {
                ListItems[nextSelectedIndex].IsSelected = true;
            }


            return true;
        }

        private bool CopySelectedItems(IList<int> selectedIndices) 
        {
            SawtoothClipboardData clipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);

            for (int i = 0; i < selectedIndices.Count(); ++i)
            {
                int selectedIndex = selectedIndices[i];

                // Selected indexes are used directly as positions in _predefinedList, so the rows'
                // Index values must match the list.
                XElement listItemElement = _predefinedList[selectedIndex].GetElement();
                clipboardData.Xml.Add(listItemElement);

                // get extender
                _predefinedListCtrlExtender?.AddExtenderItem(_predefinedListCtrlExtender.GetListItemExtender(selectedIndex, true));

                // IsNullOrEmpty lets the first line go in without a separator whether Text starts
                // as null or empty.
                if (!string.IsNullOrEmpty(clipboardData.Text)) { clipboardData.Text += "\r\n"; }
                clipboardData.Text += _predefinedList[selectedIndex].DisplayText;
            }

            // The extender's own clipboard element is added once, after all members, and only when
            // the extender says it supports the clipboard.
            if (_predefinedListCtrlExtender?.SupportsClipboard ?? false)
            {
                clipboardData.Xml.Add(_predefinedListCtrlExtender.GetClipboardElement());
            }

            return clipboardData.SetClipboardData();
        }

        private void PasteSelectedListItems(SawtoothClipboardData clipboardData)
        {
            // create a clip board manager list for pasting data
            SawtoothClipboardData clipboardMngListListItems = new SawtoothClipboardData();
            clipboardMngListListItems.GetClipboardData();

            // extract as list items
            List<ListItem> listItems = new List<ListItem>();
            if (clipboardMngListListItems.Xml != null)
            {
                // Each listItem element found at any depth becomes a new ListItem filled through
                // SetElement.
                foreach (var listItemElement in clipboardMngListListItems.Xml.Descendants("listItem"))
                {
                    ListItem listItem = new ListItem();
                    listItem.SetElement(listItemElement);
                    listItems.Add(listItem);
                }

                // paste the xml property that was cut from the list item
                if (_predefinedListCtrlExtender?.SupportsClipboard ?? false)
                {
                    // The extender's element is located by the name the extender reports; it is
                    // restored only when that element is present.
                    System.Xml.Linq.XElement clipboardElement = clipboardMngListListItems.Xml.Element(_predefinedListCtrlExtender.ClipboardElementName);
                    if (clipboardElement != null)
                    {
                        _predefinedListCtrlExtender.SetClipboardElement(clipboardElement);
                    }

                    // get rid of extenders (only in case list item count has changed)
                    if ((listItems.Count != _predefinedListCtrlExtender.ListItemCount) && (listItems.Count != 0))
                    {
                        _predefinedListCtrlExtender.ClearItems();
                    }
                }
            }

            // extract as text
            if (listItems.Count == 0 && !string.IsNullOrEmpty(clipboardMngListListItems.Text))
            {
                // With no XML members found, each text line becomes a ListItem.
                listItems.AddRange(clipboardMngListListItems.TextAsIFriendlyDisplayables<ListItem>());
            }

            // An empty result from every format ends with a beep.
            if (listItems.Count < 1) { SystemSounds.Beep.Play(); return; }
        }

        /// <summary>
        /// Listeners must approve the delete first. Items go from the highest index down, so the
        /// list, its extender and the UI rows stay aligned at each removal.
        /// </summary>
        private bool DeleteSelectedListItems(IList<int> selectedIndices)
        {
            // An empty selection beeps and reports failure before any listener is asked.
            if (selectedIndices.Count < 1) { SystemSounds.Beep.Play(); return false; }

            MessageEventResponse response = _lighthouseProject.BroadcastMessage(new ListItemsCanDeleteEvent
            {
                ListName = _predefinedList.Name,
                Items = selectedIndices
            });
            if (!response.Success)
            {
                // As with moves, a veto shows a dialog only when it is reportable and carries a
                // message.
                if (response.ReportError && !string.IsNullOrEmpty(response.Message))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"The list member(s) could not be deleted for the following reason: {response.Message}", "Lighthouse Studio");
                }
                return false;
            }

            // Example: deleting 1 and 3 from rows 0 to 4 removes 3 first (row 4 becomes 3), then
            // removes 1 (rows 2 and 3 become 1 and 2), which leaves contiguous Index values 0, 1
            // and 2.
            foreach (int index in selectedIndices.OrderByDescending(i => i))
            {
                _predefinedList.RemoveAt(index);
                _predefinedListCtrlExtender?.DeleteItem(index);
                // First throws if no row carries this Index, so row Index values must cover every
                // selected index.
                ListItems.Remove(ListItems.First(item => item.Index == index));
                // Shifting each later row down by one keeps Index equal to the model position for
                // the next, smaller index.
                foreach (var listItem in ListItems)
                {
                    if (listItem.Index > index) { listItem.Index--; }
                }
            }

            // Listeners receive the indexes as they were before removal, the same ones they
            // approved.
            _lighthouseProject.BroadcastMessage(new ListItemsDeletedEvent
            {
                ListName = _predefinedList.Name,
                Items = selectedIndices
            });

            return true;
        }
        #endregion
    }
}
