/*
 * Lets the user either start a new predefined list or pick an existing list of the project, and
 * edit its members through an embedded PredefinedListControl. Initialize fills the list-name combo
 * box from the project's ListManager, picks or generates a list name and loads that list into the
 * child control. Other members depend on it running first, because they use the project it stores.
 * The radio-button and combo-box handlers offer to save dirty edits, raise QueryListChange so the
 * host can cancel, then switch the shown list and raise ListChanged. The _initializing flag is set
 * around programmatic UI changes so those handlers return early. Verify checks the name and
 * members, and Save writes the list into ListManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using Control = System.Windows.Forms.Control;
using GroupBox = System.Windows.Forms.GroupBox;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// QuestionListUserControl provides Question item list creation and editing (new and existing).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class QuestionListUserControl : UserControl
    {
        #region data members

        /// <summary>
        /// Project whose ListManager and NameManager are read and changed throughout; it stays null
        /// until Initialize runs, so the handlers and UpdateListGroupBoxUI need Initialize to have
        /// been called.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// True while the code itself changes radio buttons, combo selection or text; the three
        /// change handlers return at once while it is set, and SetExistingPredefinedList then
        /// raises no ListChanged. Most callers save and restore the prior value so an outer
        /// suppression stays in place.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Tracks which mode the handlers last switched to, apart from the radio buttons, so a
        /// CheckedChanged handler can tell whether it is leaving new or existing mode and offer to
        /// save the list being left.
        /// </summary>
        private bool _isNewListSelected;
        /// <summary>
        /// Optional; each use is null-checked. Its edit permission and list length are updated
        /// whenever the displayed list changes.
        /// </summary>
        private IPredefinedListCtrlExtender _predefinedListControlExtender;
        /// <summary>
        /// The list last selected: a PredefinedList for new or predefined selections, or a
        /// ConstructedList; the List property uses its ListType to decide what to return.
        /// </summary>
        private IQList _qList;
        private string _listSuffix;
        /// <summary>
        /// Names of predefined lists to show read only; null means none.
        /// </summary>
        private IEnumerable<string> _readOnlyLists;
        /// <summary>
        /// Passed to HelpProvider when help is requested; may be null.
        /// </summary>
        private string _helpTopicId;
        
        #endregion

        #region constructor

        public QuestionListUserControl()
        {
            InitializeComponent();
            // Sorted, so combo order can differ from ListManager order; selection is therefore
            // done by matching item text, not by index.
            _listNameImageComboBox.Sorted = true;
            // Supplies the images keyed "predefined" and "constructed" that
            // AddItemToExistingListCombo uses to mark each entry's type.
            _listNameImageComboBox.ImageList = _iconsImageList;

            // The 24-character limit matches the 24 used in GetNewListName, so a generated name
            // fits the box.
            _newListVariableNameTextBox.MaxLength = 24;

            _predefinedListControl.ListMembersGroupBoxText = "List Members";
        }

        #endregion

        #region public properties

        /// <summary>
        /// Write-only; the extender is kept here for mode switches as well as handed to the child
        /// control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPredefinedListCtrlExtender PredefinedListCtrlExtender
        {
            set
            {
                _predefinedListControlExtender = value;
                _predefinedListControl.PredefinedListCtrlExtender = value;
            }
        }

        /// <summary>
        /// Write-only pass-through; SetExistingPredefinedList replaces this header with "Parent
        /// List Members" when a constructed list is shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ListMembersGroupBoxText
        {
            set
            {
                _predefinedListControl.ListMembersGroupBoxText = value;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Initializes the user control. Should be called every time the user control is used for a new predefined list.
        /// </summary>
        /// <param name="lighthouseProject"></param>
        /// <param name="listLabel">Name of the list to select. If null or empty, a new list name is generated from the question label.</param>
        /// <param name="questionLabel">List name for identifying list and predefined list members.</param>
        /// <param name="listSuffix">The suffix string to use when adding new predefined lists. Example, Q1 -> Q1List.</param>
        /// <param name="readOnlyLists">Variable names for all the predefined lists to be selected read only mode</param>
        /// <param name="helpTopicId">ID of the help topic to be launched.</param>
        /// <param name="allowHtml">Whether HTML should be allowed in the list.</param>
        public void Initialize(ILighthouseProject lighthouseProject, string listLabel, string questionLabel, string listSuffix = "List", bool allowHtml = true, int maximumItems = int.MaxValue, string maximumItemsError = "", IEnumerable<string> readOnlyLists = null,
            string helpTopicId = null)
        {
            // Stored first because GetNewListName and the event handlers read it.
            _lighthouseProject = lighthouseProject;
            _listSuffix = listSuffix;

            // Must be set before GetNewListName below, which slices the question label.
            QuestionLabel = questionLabel;
            _predefinedListControl.Initialize(lighthouseProject, questionLabel, allowHtml, maximumItems, maximumItemsError);

            // Gives _qList and the child control a non-null list with its dirty flag cleared
            // before the real selection further down replaces it.
            PredefinedList initialList = new PredefinedList("") {Name = _newListVariableNameTextBox.Text};
            initialList.ResetIsDirty();
            _qList = initialList;
            _predefinedListControl.PredefinedList = (PredefinedList)_qList;

            _readOnlyLists = readOnlyLists;
            _helpTopicId = helpTopicId;

            if (!string.IsNullOrEmpty(listLabel))
            {
                ListLabel = listLabel;
            }
            else
            {
                // Generated name, e.g. question label "Q1" with suffix "List" gives "Q1List",
                // unless NameManager hands back a different unique name.
                ListLabel = GetNewListName();
            }

            // Handlers stay suppressed while the combo and radio buttons are filled and set; the
            // finally clears the flag even if a step throws.
            try
            {
                _initializing = true;

                //Fill radio button and combobox
                foreach (IQList list in _lighthouseProject.ListManager)
                {
                    // Each project list is added with an icon chosen by its type.
                    AddItemToExistingListCombo(list.Name, list.ListType);
                }

                //Select the list in the combobox either new or existing
                if (_lighthouseProject.ListManager.Any(x=>x.Name == ListLabel))
                {
                    _qList = _lighthouseProject.ListManager.First(x=>x.Name == ListLabel);

                    _isNewListSelected = false;
                    _existingListRadioButton.Checked = true;

                    // Matched by text because the sorted combo's positions do not follow
                    // ListManager.
                    foreach (object item in _listNameImageComboBox.Items)
                    {
                        if (item.ToString() == ListLabel)
                        {
                            _listNameImageComboBox.SelectedItem = item;
                            break;
                        }
                    }

                    // Loads the list into the child control; no ListChanged is raised because
                    // _initializing is true.
                    SetExistingPredefinedList(ListLabel);
                }
                else
                {
                    _isNewListSelected = true;
                    _newListRadioButton.Checked = true;

                    // The text box shows the name the new list will get on Save.
                    _newListVariableNameTextBox.Text = ListLabel;
                    SetupNewPredefinedList(ListLabel);
                }

                // Enables the name box, radio button and combo to match the chosen mode.
                UpdateListGroupBoxUI();
            }
            finally
            {
                _initializing = false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QuestionLabel
        {
            // Private getter, read by GetNewListName.
            private get
            {
                return _predefinedListControl.QuestionLabel;
            }
            set
            {
                _predefinedListControl.QuestionLabel = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowHtml
        {
            private get
            {
                return _predefinedListControl.AllowHtml;
            }
            set
            {
                _predefinedListControl.AllowHtml = value;
            }
        }

        /// <summary>
        /// Subscriptions are forwarded to the child control's event; this control never raises it
        /// itself.
        /// </summary>
        public event SelectedIndicesChangedHandler SelectedIndicesChanged
        {
            add
            {
                _predefinedListControl.SelectedIndicesChanged += value;
            }
            remove
            {
                _predefinedListControl.SelectedIndicesChanged -= value;
            }
        }

        public IEnumerable<int> SelectedListIndices
        {
            get
            {
                return _predefinedListControl.SelectedIndices;
            }
        }

        /// <summary>
        /// Raised before the shown list is switched; a handler sets Cancel to keep the current
        /// list.
        /// </summary>
        public event QueryListChangeHandler QueryListChange;

        /// <summary>
        /// NewListSize carries the member count of the list, or of the list
        /// GetParentListByNameOrDefault returns; 0 for a new list.
        /// </summary>
        public class QueryListChangeEventArgs : CancelEventArgs
        {
            public QueryListChangeEventArgs(QListType newListType = QListType.Predefined, int newListSize = 0)
            {
                NewListType = newListType;
                NewListSize = newListSize;
            }
            public QListType NewListType { get; }
            public int NewListSize { get; }
        }

        public delegate void QueryListChangeHandler(object sender, QueryListChangeEventArgs e);

        /// <summary>
        /// Raised after the shown list has changed, except while _initializing is set.
        /// </summary>
        public event ListChangedHandler ListChanged;

        public class ListChangedEventArgs : EventArgs
        {
            public ListChangedEventArgs(QListType newListType, int newListSize, string newListName)
            {
                NewListType = newListType;
                NewListSize = newListSize;
                NewListName = newListName;
            }
            public QListType NewListType { get; }
            public int NewListSize { get; }

            public string NewListName { get; }
        }

        public delegate void ListChangedHandler(object sender, ListChangedEventArgs e);

        /// <summary>
        /// Name of the selected list; set by Initialize, Save and the switch handlers, and used to
        /// put the combo back when a change is cancelled.
        /// </summary>
        public string ListLabel { get; private set; }

        /// <summary>
        /// A QList is what is returned when Save is called. This could be either a predefined or constructed list depending on user actions.
        /// </summary>
        public IQList List
        {
            get
            {
                // Only null before Initialize has run.
                if (_qList == null)
                {
                    return null;
                }

                // A predefined selection returns the child control's list, which carries the
                // user's member edits.
                return _qList.ListType == QListType.Constructed ? _qList : _predefinedListControl.PredefinedList; //If list type is constructed then return the cached _qList instance instead of the instance from the predefined list control
            }
        }

        public void RefreshList()
        {
            _predefinedListControl.RefreshList(false);
        }

        /// <summary>
        /// Validates everything in the question list control. If true, no issues were found.
        /// </summary>
        public bool Verify()
        {
            //Verify new list name doesn't already exist
            if (_newListRadioButton.Checked)
            {
                // The project is asked through ListCanAddEvent; on failure its message is shown
                // and focus returns to the name box. Existing mode skips this check.
                MessageEventResponse response = _lighthouseProject.BroadcastMessage(new ListCanAddEvent { ListName = _newListVariableNameTextBox.Text });

                if (!response.Success)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"The list name entered was not valid: {response.Message}",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    _newListVariableNameTextBox.Focus();
                    return false;
                }
            }

            // Member checks are delegated to the child control; on failure, circular references
            // are gathered and reported in one dialog.
            if (!_predefinedListControl.Verify())
            {
                //Check for circular references before proceeding to avoid server crashes.
                List<string> errors = _predefinedListControl.CollectCircularReferences();
                if (errors.Any())
                {
                    // Errors are joined on one line, each followed by two spaces, between a header
                    // and a closing instruction.
                    StringBuilder circularReferenceErrors = new StringBuilder();
                    circularReferenceErrors.Append("The following List Items contain logic that will crash the server if deployed:\n\n");
                    foreach (string error in errors)
                    {
                        circularReferenceErrors.Append($"{error}  ");
                    }

                    circularReferenceErrors.Append("\n\nPlease remove or change these List Items to no longer reference this list.");
                    LighthouseApplicationSingleton.Instance.DialogService.Present(circularReferenceErrors.ToString(),
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                }

                // Focus moves to the child control whether or not circular references were found.
                _predefinedListControl.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Save does not check the new name again; Verify does that.
        /// </summary>
        public void Save()
        {
            //QListManager property contains all constructed lists and predefined lists read from project. Change ListManager in case there is any change from UI.
            if (_newListRadioButton.Checked)
            {
                // New mode: the child's list takes the typed name, is added to ListManager and
                // announced with ListAddedEvent, then the control switches to existing mode on
                // that same list so a later Save updates rather than adds.
                ListLabel = _newListVariableNameTextBox.Text;
                PredefinedList predefinedList = _predefinedListControl.PredefinedList;

                predefinedList.Name = ListLabel;

                _lighthouseProject.ListManager.Add(predefinedList);

                _lighthouseProject.BroadcastMessage(new ListAddedEvent { ListName = ListLabel });

                // The prior flag is saved and restored so the radio, text and combo changes below
                // fire no handler prompts or QueryListChange, while any outer suppression is kept.
                bool currentInitializing = _initializing;
                _initializing = true;
                AddItemToExistingListCombo(predefinedList.Name, QListType.Predefined);
                // Runs with _initializing true, so no ListChanged is raised here.
                SetExistingPredefinedList(predefinedList.Name);
                _existingListRadioButton.Checked = true;
                _newListVariableNameTextBox.Text = string.Empty;

                foreach (object item in _listNameImageComboBox.Items)
                {
                    if (item.ToString() == ListLabel)
                    {
                        _listNameImageComboBox.SelectedItem = item;
                        break;
                    }
                }

                _initializing = currentInitializing;
            }
            else
            {
                // Existing mode: the combo text names the list; constructed lists are left
                // untouched, and a predefined list is written back only when dirty.
                ListLabel = _listNameImageComboBox.Text;

                var index = _lighthouseProject.ListManager.IndexOf(x => x.Name == ListLabel);
                if (_lighthouseProject.ListManager[index].ListType == QListType.Predefined)
                {
                    PredefinedList predefinedList = _predefinedListControl.PredefinedList;
                    if (predefinedList?.IsDirty == true)
                    {
                        // Replaces the ListManager entry with the child's instance, then clears
                        // its dirty flag so later switches do not prompt again.
                        _lighthouseProject.ListManager[index] = predefinedList;
                        predefinedList.ResetIsDirty();
                    }
                }
            }
            // E.g. after the first new list is saved, Existing List becomes enabled because
            // ListManager is no longer empty.
            UpdateListGroupBoxUI();
        }

        #endregion

        #region private methods

        private void QuestionListUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Handled is set so the help request is not passed on further.
            HelpProvider.ShowHelpTopic(_helpTopicId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Fires on both check and uncheck. Leaving existing mode offers to save a dirty existing
        /// list, then asks the host through QueryListChange; only a checked New List loads a fresh
        /// list.
        /// </summary>
        private void NewListRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (!_isNewListSelected)
            {
                PredefinedList predefinedList = _predefinedListControl.PredefinedList;
                if (predefinedList?.IsDirty == true)
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Do you want to save the changes made to the existing list '" + _listNameImageComboBox.Text + "'?",
                        "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
                    {
                        // Saves by replacing the ListManager entry whose name matches the edited
                        // list.
                        var index = _lighthouseProject.ListManager.IndexOf(x => x.Name == predefinedList.Name);
                        _lighthouseProject.ListManager[index] = predefinedList;
                        predefinedList.ResetIsDirty();
                    }
                }

                // Size 0 because a new list starts empty.
                QueryListChangeEventArgs eventArgs = new QueryListChangeEventArgs(QListType.Predefined,0);
                QueryListChange?.Invoke(this, eventArgs);

                if (eventArgs.Cancel)
                {
                    // Re-checking Existing List would fire both handlers again; the flag stops
                    // them, so mode and shown list stay as they were.
                    _initializing = true;
                    _existingListRadioButton.Checked = true;
                    _initializing = false;
                    return;
                }
            }

            if (_newListRadioButton.Checked)
            {
                // A fresh name and an empty list are generated each time new mode is entered, so
                // edits from an earlier new list are not carried over.
                string newListName = GetNewListName();
                _newListVariableNameTextBox.Text = newListName;
                SetupNewPredefinedList(newListName);

                // Raised directly here, since SetExistingPredefinedList is not used for new lists.
                ListChanged?.Invoke(this, new ListChangedEventArgs(QListType.Predefined, 0, newListName));

                _isNewListSelected = true;
            }

            UpdateListGroupBoxUI();
        }

        /// <summary>
        /// Mirror of the new-list handler: leaving new mode offers to store a dirty new list under
        /// a unique name, then asks the host, then loads the combo's list.
        /// </summary>
        private void ExistingListRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (_isNewListSelected)
            {
                PredefinedList predefinedList = _predefinedListControl.PredefinedList;
                if (predefinedList?.IsDirty == true)
                {
                    string newListName = _newListVariableNameTextBox.Text;
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "Do you want to save the changes made to the new list ('" + newListName + "')?",
                            "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
                    {
                        // AddUnique reports the name actually registered, which may differ from
                        // the typed one; if the typed name is refused, a second try is made with
                        // "NewList".
                        bool added = _lighthouseProject.NameManager.AddUnique(newListName, NameType.List, out string nameMessage, out string uniqueNewListName);
                        if (!added)
                        {
                            added = _lighthouseProject.NameManager.AddUnique("NewList", NameType.List, out nameMessage, out uniqueNewListName);
                        }

                        if (added)
                        {
                            predefinedList.Name = uniqueNewListName;

                            _lighthouseProject.ListManager.Add(predefinedList);

                            // Flag saved and restored so adding the combo entry does not trigger
                            // the selection handler.
                            bool currentInitializing = _initializing;
                            _initializing = true;
                            AddItemToExistingListCombo(predefinedList.Name, QListType.Predefined);
                            _initializing = currentInitializing;

                            // The user is told only when the registered name differs from the
                            // typed one.
                            if (newListName != uniqueNewListName)
                            {
                                LighthouseApplicationSingleton.Instance.DialogService.Present(
                                    $"The new list's name ('{newListName}') was not a valid list name. {nameMessage} " +
                                    $"It has been saved with the following name: {predefinedList.Name}",
                                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                            }
                        }
                        else
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present(
                                $"There was a problem with the new list name. {nameMessage} " +
                                $"The list will not be saved.",
                                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        }
                    }
                }

                // UpdateListGroupBoxUI keeps Existing List disabled while ListManager is empty, so
                // this branch normally has lists to query.
                if (_lighthouseProject.ListManager.Any())
                {
                    //Select the first list in the combobox or noted in the _listName field
                    if (string.IsNullOrEmpty(_listNameImageComboBox.Text))
                    {
                        // Empty combo text means nothing was selected yet, so the first
                        // ListManager entry is used.
                        _listNameImageComboBox.Text = _lighthouseProject.ListManager.FirstOrDefault().Name;
                    }

                    IQList list = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == _listNameImageComboBox.Text);

                    // Size sent to the host is the count of the list GetParentListByNameOrDefault
                    // returns, or 0 when it returns null.
                    predefinedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_listNameImageComboBox.Text);

                    QueryListChangeEventArgs eventArgs =
                        new QueryListChangeEventArgs(list.ListType,predefinedList?.Count ?? 0);
                    QueryListChange?.Invoke(this, eventArgs);
                    if (eventArgs.Cancel)
                    {
                        // On cancel New List is checked again with handlers suppressed, and the
                        // new list in the child control is left as it was.
                        bool currentInitializing = _initializing;
                        _initializing = true;
                        _newListRadioButton.Checked = true;
                        _initializing = currentInitializing;
                        return;
                    }
                }
            }

            // Reached after any save and query: loads the combo's list, clears the name box and
            // records existing mode.
            if (_existingListRadioButton.Checked)
            {
                ListLabel = _listNameImageComboBox.Text;
                SetExistingPredefinedList(_listNameImageComboBox.Text);
                _newListVariableNameTextBox.Text = string.Empty;
                _isNewListSelected = false;
            }

            UpdateListGroupBoxUI();
        }

        /// <summary>
        /// Same save, query and switch sequence as the radio handlers, for choosing a different
        /// existing list.
        /// </summary>
        private void ListNameImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            PredefinedList predefinedList = _predefinedListControl.PredefinedList;
            if (predefinedList?.IsDirty == true)
            {
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Do you want to save the changes made to the current list?",
                        "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
                {
                    // Looks up by the name of the list shown before the switch, not the newly
                    // chosen one.
                    var index = _lighthouseProject.ListManager.IndexOf(x => x.Name == predefinedList.Name);
                    _lighthouseProject.ListManager[index] = predefinedList;
                    predefinedList.ResetIsDirty();
                }
            }

            // Looked up by the newly chosen combo text.
            IQList list = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == _listNameImageComboBox.Text);

            predefinedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_listNameImageComboBox.Text);

            QueryListChangeEventArgs eventArgs =
                new QueryListChangeEventArgs(list.ListType, predefinedList?.Count ?? 0);
            QueryListChange?.Invoke(this, eventArgs);
            // If a listener cancels, ListLabel and the displayed list stay unchanged, and the combo
            // box is set back to that list with the handlers suppressed.
            if (eventArgs.Cancel)
            {
                bool currentInitializing = _initializing;
                _initializing = true;
                _listNameImageComboBox.Text = ListLabel;
                _initializing = currentInitializing;
                return;
            }

            // Accepted change: SetExistingPredefinedList raises ListChanged, since _initializing
            // is false here.
            ListLabel = _listNameImageComboBox.Text;
            SetExistingPredefinedList(_listNameImageComboBox.Text);
        }

        private string GetNewListName()
        {
            // Keeps the name within 24 characters: a 30-character label with suffix "List" uses
            // Math.Min(20, 30) = 20 characters plus "List" = 24; label "Q1" uses Math.Min(20, 2) =
            // 2 characters, giving "Q1List".
            string newListName = QuestionLabel.Substring(0, Math.Min(24 - _listSuffix.Length, QuestionLabel.Length)) + _listSuffix;
            // Only the unique name from TryGetUnique is used; its return value and message are
            // discarded.
            _lighthouseProject.NameManager.TryGetUnique(newListName, NameType.List, out _, out var uniqueNewListName);
            return uniqueNewListName;
        }

        private void AddItemToExistingListCombo(string listLabel, QListType qListType)
        {
            // Any type other than Predefined gets the "constructed" icon.
            _listNameImageComboBox.Add(listLabel, qListType == QListType.Predefined ? "predefined" : "constructed");
        }

        private void UpdateListGroupBoxUI()
        {
            _newListVariableNameTextBox.Enabled = _newListRadioButton.Checked;
            // Existing List and the combo are disabled while the project holds no lists.
            _existingListRadioButton.Enabled = _lighthouseProject.ListManager.Any();
            _listNameImageComboBox.Enabled = _lighthouseProject.ListManager.Any() && _existingListRadioButton.Checked;
        }

        /// <summary>
        /// Creates an empty editable list for new mode and resets the extender's length to 0.
        /// </summary>
        private void SetupNewPredefinedList(string label)
        {
            PredefinedList predefinedList = new PredefinedList(label);
            _qList = predefinedList;

            _predefinedListControl.IsReadOnly = false;
            _predefinedListControl.PredefinedList = predefinedList;

            if (_predefinedListControlExtender != null)
            {
                _predefinedListControlExtender.AllowItemTextEdit = true;
                _predefinedListControlExtender.UpdateListLength(0);
            }
        }

        /// <summary>
        /// Loads a named list into the child control. A predefined list is editable unless named in
        /// _readOnlyLists; a constructed list is shown read only with its parent's members, or none
        /// if no parent is found. Then the extender length is updated and ListChanged raised.
        /// </summary>
        private void SetExistingPredefinedList(string listName)
        {
            PredefinedList predefinedList;
            // The name must exist in ListManager, since First throws otherwise; callers pass names
            // from the combo or ListManager.
            IQList iList = _lighthouseProject.ListManager.First(x => x.Name == listName);
            if (iList.ListType == QListType.Predefined)
            {
                // If the list is a read-only predefined list, disable the tracker extension to disable entry field edit
                bool listIsReadOnly = _readOnlyLists?.Any(readOnlyList => readOnlyList == listName) == true;
                _predefinedListControl.IsReadOnly = listIsReadOnly;
                if (_predefinedListControlExtender != null)
                {
                    _predefinedListControlExtender.AllowItemTextEdit = !listIsReadOnly;
                }

                predefinedList = (PredefinedList)iList;
                _qList = predefinedList;
            }
            else // is constructed list
            {
                if (_predefinedListControlExtender != null)
                {
                    _predefinedListControlExtender.AllowItemTextEdit = false;
                }
                _predefinedListControl.IsReadOnly = true;
                // Header marks the shown members as belonging to the parent list.
                _predefinedListControl.ListMembersGroupBoxText = "Parent List Members";

                ConstructedList constructedList = (ConstructedList)iList;

                // IndexOf gives a negative result when no list bears the parent's name, as the
                // check below expects.
                var parentIndex = _lighthouseProject.ListManager.IndexOf(x => x.Name == constructedList.Parent);

                // Kept so the List property returns the constructed list rather than the parent
                // shown in the child control.
                _qList = constructedList;

                if (parentIndex >= 0) //If the parent list doesn't exist, then the constructed list has no parent
                {
                    // The parent entry is cast to PredefinedList, so a constructed list's parent
                    // is expected to be predefined.
                    predefinedList = (PredefinedList)_lighthouseProject.ListManager[parentIndex];
                }
                else
                {
                    predefinedList = null;
                }
            }

            // Reports the member count of the list shown, or 0 when no parent was found.
            _predefinedListControlExtender?.UpdateListLength(predefinedList?.Count ?? 0);
            _predefinedListControl.PredefinedList = predefinedList;

            // Suppressed during Initialize and Save, which set the flag around this call.
            if (!_initializing)
            {
                ListChanged?.Invoke(this, new ListChangedEventArgs(iList.ListType, predefinedList?.Count ?? 0, iList.Name));
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the tooltip and image list created in InitializeComponent.
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region component designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionListUserControl));
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._predefinedListControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.PredefinedListControl();
            this._listGroupBox = new System.Windows.Forms.GroupBox();
            this._listsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._newListRadioButton = new System.Windows.Forms.RadioButton();
            this._listNameImageComboBox = new BRASATEC.Desktop.WinForms.Core.ImageComboBox();
            this._newListVariableNameTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox();
            this._existingListRadioButton = new System.Windows.Forms.RadioButton();
            this._iconsImageList = new System.Windows.Forms.ImageList(this.components);
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._listGroupBox.SuspendLayout();
            this._listsTableLayoutPanel.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _predefinedListControl
            // 
            this._predefinedListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._predefinedListControl.Location = new System.Drawing.Point(3, 82);
            this._predefinedListControl.Name = "_predefinedListControl";
            this._predefinedListControl.Size = new System.Drawing.Size(594, 315);
            this._predefinedListControl.TabIndex = 1;
            // 
            // _listGroupBox
            // 
            this._listGroupBox.AutoSize = true;
            this._listGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._listGroupBox.Controls.Add(this._listsTableLayoutPanel);
            this._listGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listGroupBox.Location = new System.Drawing.Point(3, 3);
            this._listGroupBox.Name = "_listGroupBox";
            this._listGroupBox.Size = new System.Drawing.Size(594, 73);
            this._listGroupBox.TabIndex = 0;
            this._listGroupBox.TabStop = false;
            this._listGroupBox.Text = "List";
            // 
            // _listsTableLayoutPanel
            // 
            this._listsTableLayoutPanel.AutoSize = true;
            this._listsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._listsTableLayoutPanel.ColumnCount = 4;
            this._listsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this._listsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._listsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._listsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._listsTableLayoutPanel.Controls.Add(this._newListRadioButton, 1, 0);
            this._listsTableLayoutPanel.Controls.Add(this._listNameImageComboBox, 2, 1);
            this._listsTableLayoutPanel.Controls.Add(this._newListVariableNameTextBox, 2, 0);
            this._listsTableLayoutPanel.Controls.Add(this._existingListRadioButton, 1, 1);
            this._listsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listsTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this._listsTableLayoutPanel.Name = "_listsTableLayoutPanel";
            this._listsTableLayoutPanel.RowCount = 2;
            this._listsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._listsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._listsTableLayoutPanel.Size = new System.Drawing.Size(588, 54);
            this._listsTableLayoutPanel.TabIndex = 0;
            // 
            // _newListRadioButton
            // 
            this._newListRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._newListRadioButton.Location = new System.Drawing.Point(43, 3);
            this._newListRadioButton.Name = "_newListRadioButton";
            this._newListRadioButton.Size = new System.Drawing.Size(81, 21);
            this._newListRadioButton.TabIndex = 0;
            this._newListRadioButton.TabStop = true;
            this._newListRadioButton.Text = "New List";
            this._newListRadioButton.UseVisualStyleBackColor = true;
            this._newListRadioButton.CheckedChanged += new System.EventHandler(this.NewListRadioButton_CheckedChanged);
            // 
            // _listNameImageComboBox
            // 
            this._listNameImageComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listNameImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._listNameImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._listNameImageComboBox.FormattingEnabled = true;
            this._listNameImageComboBox.ImageList = null;
            this._listNameImageComboBox.Location = new System.Drawing.Point(130, 30);
            this._listNameImageComboBox.Name = "_listNameImageComboBox";
            this._listNameImageComboBox.Size = new System.Drawing.Size(177, 21);
            this._listNameImageComboBox.TabIndex = 3;
            this._listNameImageComboBox.SelectedIndexChanged += new System.EventHandler(this.ListNameImageComboBox_SelectedIndexChanged);
            // 
            // _newListVariableNameTextBox
            // 
            this._newListVariableNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._newListVariableNameTextBox.Location = new System.Drawing.Point(130, 3);
            this._newListVariableNameTextBox.MaximumSize = new System.Drawing.Size(5000, 20);
            this._newListVariableNameTextBox.MinimumSize = new System.Drawing.Size(20, 20);
            this._newListVariableNameTextBox.Name = "_newListVariableNameTextBox";
            this._newListVariableNameTextBox.SelectionLength = 0;
            this._newListVariableNameTextBox.SelectionStart = 0;
            this._newListVariableNameTextBox.Size = new System.Drawing.Size(177, 20);
            this._newListVariableNameTextBox.TabIndex = 1;
            // 
            // _existingListRadioButton
            // 
            this._existingListRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._existingListRadioButton.Location = new System.Drawing.Point(43, 30);
            this._existingListRadioButton.Name = "_existingListRadioButton";
            this._existingListRadioButton.Size = new System.Drawing.Size(81, 21);
            this._existingListRadioButton.TabIndex = 2;
            this._existingListRadioButton.TabStop = true;
            this._existingListRadioButton.Text = "Existing List";
            this._existingListRadioButton.UseVisualStyleBackColor = true;
            this._existingListRadioButton.CheckedChanged += new System.EventHandler(this.ExistingListRadioButton_CheckedChanged);
            // 
            // _iconsImageList
            // 
            this._iconsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_iconsImageList.ImageStream")));
            this._iconsImageList.TransparentColor = System.Drawing.Color.Silver;
            this._iconsImageList.Images.SetKeyName(0, "predefined");
            this._iconsImageList.Images.SetKeyName(1, "constructed");
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._predefinedListControl, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._listGroupBox, 0, 0);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(600, 400);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // QuestionListUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "QuestionListUserControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.QuestionListUserControl_HelpRequested);
            this._listGroupBox.ResumeLayout(false);
            this._listGroupBox.PerformLayout();
            this._listsTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private ToolTip _toolTip;
        /// <summary>
        /// Child control that holds and edits the member list; most public members of this control
        /// forward to it.
        /// </summary>
        private PredefinedListControl _predefinedListControl;
        private VariableNameTextBox _newListVariableNameTextBox;
        private RadioButton _newListRadioButton;
        private RadioButton _existingListRadioButton;
        private GroupBox _listGroupBox;
        private ImageList _iconsImageList;
        /// <summary>
        /// DropDownList-style combo listing the project's lists with type icons; its text drives
        /// existing-mode selection.
        /// </summary>
        private ImageComboBox _listNameImageComboBox;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _listsTableLayoutPanel;
    }
}
