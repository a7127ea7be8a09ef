/*
 * Lets the user add, rename, delete, cut, copy, paste and print the lists of a project, and edit
 * one list at a time. The grid on the left holds a type icon and a name for each list, sorted by
 * name. The right panel shows the editor that matches the single selected list, or a placeholder
 * page otherwise. Initialize must hand over the project before Load fills the grid. Before the
 * selection moves, and before each action that changes the list set, the current list is checked
 * and its editor written back; flags let grid moves made by the code itself through unchecked.
 * Changes go straight into the project's objects, and Cancel does not undo those already saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using DataGridView = BRASATEC.Desktop.WinForms.Core.DataGridView;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using MultiPanel = BRASATEC.Desktop.WinForms.Core.MultiPanel;
using MultiPanelPage = BRASATEC.Desktop.WinForms.Core.MultiPanelPage;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[ExcludeFromCodeCoverage]
[SavesWindowStateInfo]
public class ListManagerForm : Form, IQuickPrint
{
    /// <summary>
    /// The project that every handler reads and changes through its list manager, name manager and
    /// message broadcasting. It is set once in Initialize.
    /// </summary>
    private ILighthouseProject _lighthouseProject;
    /// <summary>
    /// The topic shown on F1. UpdateListItemView sets it to match the page currently on screen.
    /// </summary>
    private string _helpContextId;
    /// <summary>
    /// True while UpdateUI or UpdateListOrder refills or sorts the grid, so the current-cell moves
    /// this causes pass CurrentCellChanging without validation or save.
    /// </summary>
    private bool _isLoadingDataGridView;
    /// <summary>
    /// Set by the delete button just before DeleteSelectedLists runs, so the cell changes raised
    /// while the selection is cleared and the rows are rebuilt skip validation.
    /// </summary>
    private bool _isDeletingList;
    /// <summary>
    /// Set when a cell change is cancelled because validation failed. The next CurrentCellChanging
    /// clears it and lets that one change through.
    /// </summary>
    private bool _isSettingFocusForError;
    /// <summary>
    /// The name of the list in the editor, as it is stored in the project. The rename handler uses
    /// it as the old name, both to compare with the text box and to find the list. It stays empty
    /// until a single row is selected.
    /// </summary>
    private string _hidListName = "";
    /// <summary>
    /// The grid row of the list in the editor. Rename errors are shown on this row. It is -1 until
    /// a single row is selected.
    /// </summary>
    private int _hidListsDataGridView_Index = -1;

    /// <summary>
    /// Passes the project to both editor controls before UpdateListItemView gives either of them a
    /// list to edit. The arguments after the project for the predefined control are passed exactly
    /// as written.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
        _constructedListControl.Initialize(_lighthouseProject);
        _predefinedListControl.Initialize(_lighthouseProject, String.Empty, true, Int32.MaxValue, string.Empty);
        // List names in the grid are capped at 24 characters.
        ListNameColumn.MaxInputLength = 24;
        // List building stays included in the language resources while the dialog is open. OK and
        // Cancel switch it off again.
        DynamicLanguageResources.IncludeListBuilding = true;
    }

    /// <summary>
    /// Builds the controls and wires their handlers. No project is attached yet, so nothing that
    /// reads the project may run until Initialize.
    /// </summary>
    public ListManagerForm()
    {
        InitializeComponent();
        // The header selection colour is set equal to its back colour, so headers never show as
        // highlighted.
        _listsDataGridView.ColumnHeadersDefaultCellStyle.SelectionBackColor = _listsDataGridView.ColumnHeadersDefaultCellStyle.BackColor;
    }

    /// <summary>
    /// Hands printing to the project's list manager, together with this dialog's project. The
    /// settings table is passed on by reference, as the routine requires.
    /// </summary>
    public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, Hashtable dictSettings)
    {
        var dictionary = new Dictionary<string, object>();
        // The print routine takes the project from this dictionary key.
        dictionary["ILighthouseProject"] = _lighthouseProject;
        _lighthouseProject.ListManager.PrintToFile(oFile, dictionary, true, ref dictSettings);
    }

    #region HelpContext

    private void ListManagerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        // The topic depends on the page last selected in UpdateListItemView, so F1 on a
        // constructed list opens a different topic than on a predefined list.
        HelpProvider.ShowHelpTopic(_helpContextId);
        // Marking the event handled stops the help request from going on to parent controls.
        hlpevent.Handled = true;
    }

    #endregion

    #region Events

    private void ListManagerForm_Load(object sender, EventArgs e)
    {
        Trace.WriteLine(MethodBase.GetCurrentMethod().Name);
        // The grid is filled on load rather than in Initialize, so Initialize must be called
        // before the form is shown.
        UpdateUI(populateLists: true);
        Trace.WriteLine("Selected rows: " + string.Join(",", _listsDataGridView.GetSelectedRowIndices()));
    }

    private void ListsDataGridView_KeyDown(object sender, KeyEventArgs e)
    {
        // The shortcuts run only while the matching toolbar action is enabled.
        if ((e.KeyCode == (Keys.X)) && e.Control)
        {
            if (_cutListButton.Enabled)
            {
                // The click handlers are called directly, so each keyboard shortcut takes the same
                // path as its button: validate, save, then act.
                CutListButton_Click(_cutListButton, new EventArgs());
            }
        }
        else if ((e.KeyCode == (Keys.C)) && e.Control)
        {
            if (_cutListButton.Enabled)
            {
                CopyListButton_Click(_cutListButton, new EventArgs());
            }
        }
        else if ((e.KeyCode == (Keys.V)) && e.Control)
        {
            if (_cutListButton.Enabled)
            {
                PasteListButton_Click(_pasteListButton, new EventArgs());
            }
        }
        else if (e.KeyCode == (Keys.Delete) && _deleteListButton.Enabled)
        {
            // Delete goes through the button handler, so the user is still asked to confirm.
            DeleteListButton_Click(_deleteListButton, new EventArgs());
        }
    }

    /// <summary>
    /// The grid raises this before the current cell moves. Cancelling the event keeps the current
    /// row, and that is how a constructed list that fails verification keeps the selection.
    /// </summary>
    private void ListsDataGridView_CurrentCellChanging(object sender, CancelEventArgs e)
    {
        Trace.WriteLine(string.Format("{0} ({1})", MethodBase.GetCurrentMethod().Name, _listsDataGridView.CurrentCellAddress));
        Trace.WriteLine("Selected rows: " + string.Join(",", _listsDataGridView.GetSelectedRowIndices()));
        // A guard flag is set when focus moves programmatically during a grid reload, during a
        // delete, or on the retry after a rejected move. In those cases the move is let through
        // without validating or saving, and the error flag is cleared so that only one follow-up
        // change is exempted.
        if (_isLoadingDataGridView || _isDeletingList || _isSettingFocusForError)
        {
            _isSettingFocusForError = false;
        }
        else if (ValidateCurrentSelection())
        {
            // The check passed, so the editor contents of the list being left are written back
            // before the editor switches to the new row.
            SaveCurrentSelection();
        }
        else
        {
            // Validation failed, so the selection stays on the current list and its editor keeps
            // focus. The flag lets the next change event through unchecked, so focus is not
            // trapped in a loop of cancelled changes.
            _isSettingFocusForError = true;
            e.Cancel = true;
        }
    }

    /// <summary>
    /// The editor switches only when exactly one row is selected. With several rows selected, the
    /// stored index, the stored name and the editor page stay as they were.
    /// </summary>
    private void ListsDataGridView_CurrentCellChanged(object sender, EventArgs e)
    {
        Trace.WriteLine(string.Format("{0} ({1})", MethodBase.GetCurrentMethod().Name, _listsDataGridView.CurrentCellAddress));
        Trace.WriteLine("Selected rows: " + string.Join(",", _listsDataGridView.GetSelectedRowIndices()));
        if (_listsDataGridView.SelectedRows.Count == 1)
        {
            var row = _listsDataGridView.SelectedRows[0];
            _hidListsDataGridView_Index = row.Index;
            // Column 1 holds the list name, and column 0 holds only the type icon.
            _hidListName = row.Cells[1].Value.ToString();
            // A one-element array is built from the row index. UpdateListItemView records the same
            // index and name again and opens the matching editor page.
            UpdateListItemView([row.Index]);
        }
    }

    /// <summary>
    /// Runs when either name box loses focus. It saves the editor, checks the new name by
    /// broadcast, renames the list, then carries the new name into constructed parents, the name
    /// registry, questions and exercises. Finally it rebuilds the grid.
    /// </summary>
    private void ListName_OnLoseFocus(object sender, EventArgs e)
    {
        // The save comes before the rename because the grid row and the project still carry the
        // old name here, and SaveCurrentSelection finds the list by that name.
        SaveCurrentSelection();
        // The sender is one of the two masked name boxes, since InitializeComponent attaches this
        // handler only to them.
        var listNameControl = (MaskedTextBox)sender;
        var newListName = listNameControl.Text;
        // The rename check is broadcast only when the text actually differs from the stored name.
        // An unchanged name skips it and goes straight on to the refresh steps below.
        if (newListName != _hidListName)
        {
            Trace.WriteLine(string.Format("{0} ({1})", MethodBase.GetCurrentMethod().Name, _listsDataGridView.CurrentCellAddress));
            Trace.WriteLine("Selected rows: " + string.Join(",", _listsDataGridView.GetSelectedRowIndices()));
            var response = _lighthouseProject.BroadcastMessage(new ListNameCanChangeEvent()
            {
                OldListName = _hidListName,
                NewListName = newListName,
            });
            // On rejection, the row shows the reason and the text box reverts to the old name.
            // Nothing in the project is changed.
            if (!response.Success)
            {
                // The error goes on the row recorded when the list was selected. It stays there
                // until a later rename that reaches the end of this method clears it.
                _listsDataGridView.Rows[_hidListsDataGridView_Index].ErrorText = "The list name '" + newListName + "' is not valid: " + response.Message;
                listNameControl.Text = _hidListName;
                return;
            }
        }

        // The lookup uses the old name, so it must run before the list is renamed. Otherwise the
        // index search throws because the name is no longer found.
        var listManagerIndex = ListManagerIndexByName(_hidListName);
        // The rename happens in place on the list object, so any editor that holds this object
        // sees the new name at once.
        _lighthouseProject.ListManager[listManagerIndex].Name = newListName;
        // Constructed lists refer to their parent by name. Their parent references are rewritten
        // here so they keep pointing at the renamed list.
        foreach (ConstructedList constructedList in _lighthouseProject.ListManager.Where(x => x.ListType == QListType.Constructed))
        {
            if (constructedList.Parent == _hidListName)
            {
                constructedList.Parent = newListName;
            }
        }
        // The old name is removed before the new one is added. Otherwise the registry still holds
        // the old entry while the new name goes in.
        _lighthouseProject.NameManager.Remove(_hidListName);
        // The old entry was removed just above, so this adds the new name to the registry. A
        // non-empty oldName is treated further down as a failed insert.
        _lighthouseProject.NameManager.TryAdd(newListName, Desktop.Data.Lighthouse.Project.Abstractions.NameType.List, out var oldName, true);

        // One event object is shared by every question and exercise that receives it below.
        var evt = new ListNameChangedEvent()
        {
            OldListName = _hidListName,
            NewListName = newListName,
        };
        // The dictionary starts with only the project. The exercise loop below adds the
        // "AcbcExercise" entry.
        var dictionary = new Dictionary<string, object>()
        {
            ["ILighthouseProject"] = _lighthouseProject
        };
        // Questions and exercises keep list names of their own. Each one is sent the rename so
        // that its references follow the change.
        foreach (var question in _lighthouseProject.QuestionManager)
        {
            // Questions get the dictionary without an "AcbcExercise" entry, because the loop that
            // adds it runs after this one.
            question.ProcessMessage(evt, dictionary);
        }

        foreach (var acbcExercise in _lighthouseProject.AcbcManager)
        {
            // Entries that are not AcbcExercise objects are skipped and do not receive the rename.
            if (acbcExercise is AcbcExercise exercise)
            {
                // Each exercise's attribute list manager reads its exercise from the shared
                // dictionary. The entry is replaced on every pass, so it always holds the exercise
                // being processed.
                dictionary["AcbcExercise"] = exercise;
                exercise.AttributeListManager.ProcessMessage(evt, dictionary);
            }
        }

        // By this point the list, the constructed parents and the registry already carry the new
        // name, and all the messages have been sent. An exception here leaves those changes in
        // place and skips the grid refresh below.
        if (!String.IsNullOrEmpty(oldName))
        {
            throw new ArgumentOutOfRangeException(String.Format("List name {0} failed on insert into Name Manager.  Error: {1}", newListName, oldName));
        }

        _listsDataGridView.Rows[_hidListsDataGridView_Index].ErrorText = String.Empty;
        // The cache is refreshed here, and also after add and delete, so it reflects the renamed
        // list.
        _lighthouseProject.CalvaVelManager.RefreshCache();
        // The grid is rebuilt and re-sorted, and the row with the new name is reselected.
        UpdateUI(populateLists: true, newListName: newListName);
    }

    /// <summary>
    /// Spaces are swallowed because list names may not contain them.
    /// </summary>
    private void ListName_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Space)
        {
            // Setting SuppressKeyPress as well stops the KeyPress event, so the space never
            // reaches the text.
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
    }

    private void AddPredefinedListButton_Click(object sender, EventArgs e)
    {
        // Add goes through AddList, which validates and saves the current list first.
        AddList(QListType.Predefined);
    }

    private void AddConstructedListButton_Click(object sender, EventArgs e)
    {
        // A constructed list needs a predefined parent. Adding one is refused while no predefined
        // list exists.
        if (!_lighthouseProject.ListManager.Any(x => x.ListType == QListType.Predefined))
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("A constructed list must be based on a predefined list. Please add a predefined list before adding a constructed list.",
                "Lighthouse Studio",
                UserInteractionOption.OK,
                UserInteractionIcon.None);
        }
        else
        {
            AddList(QListType.Constructed);
        }
    }

    private void DeleteListButton_Click(object sender, EventArgs e)
    {
        // The count only chooses between no selection, the single-list prompt and the multi-list
        // prompt.
        var rowsCount = _listsDataGridView.GetSelectedRowIndices().Count();
        if (rowsCount <= 0)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more lists to delete.",
                "Lighthouse Studio",
                UserInteractionOption.OK,
                UserInteractionIcon.None);
        }
        else
        {
            var message = "Are you sure you would like to delete the selected list?";
            // With three rows selected, for example, the prompt asks about "all 3 selected lists".
            if (rowsCount > 1)
            {
                message = String.Format("Are you sure you would like to delete all {0} selected lists?", rowsCount);
            }

            if (LighthouseApplicationSingleton.Instance.DialogService.Present(message,
                    "Lighthouse Studio",
                    UserInteractionOption.YesNo,
                    UserInteractionIcon.Question,
                    null) == UserInteractionResult.Yes)
            {
                // The flag makes the change events raised while the grid empties and refills skip
                // validation. DeleteSelectedLists clears it again on every path that does work.
                _isDeletingList = true;
                // The result is not used here. When the project refuses the delete,
                // DeleteSelectedLists shows the reason if the response asks for it.
                this.DeleteSelectedLists();
            }
        }
    }

    private void CutListButton_Click(object sender, EventArgs e)
    {
        // A failed check stops the cut before anything is saved or copied, and the editor keeps
        // the invalid list.
        if (!ValidateCurrentSelection())
            return;
        SaveCurrentSelection();
        // With no lists in the project there is nothing to copy, so the user hears a beep and
        // nothing else happens.
        if (_lighthouseProject.ListManager.Count > 0)
        {
            // The clipboard's current contents are kept so they can be put back if the delete is
            // refused. The cut then leaves the clipboard exactly as it was before.
            var dataObject = Clipboard.GetDataObject();
            // CopySelectedItems returns whether the clipboard was written. A failed write only
            // beeps, and no delete is tried.
            if (CopySelectedItems())
            {
                // A cut is a copy followed by a delete. If the delete is vetoed, the lists stay
                // where they are and the clipboard is restored.
                if (!DeleteSelectedLists())
                {
                    Clipboard.SetDataObject(dataObject);
                }
            }
            else
            {
                SystemSounds.Beep.Play();
            }
        }
        else
        {
            SystemSounds.Beep.Play();
        }
    }

    private void CopyListButton_Click(object sender, EventArgs e)
    {
        if (!ValidateCurrentSelection())
            return;
        SaveCurrentSelection();
        if (_lighthouseProject.ListManager.Count > 0)
        {
            // The copy result is not checked here, so a failed clipboard write gives no beep,
            // unlike the cut.
            CopySelectedItems();
        }
        else
        {
            SystemSounds.Beep.Play();
        }
    }

    private void PasteListButton_Click(object sender, EventArgs e)
    {
        if (!ValidateCurrentSelection())
            return;
        SaveCurrentSelection();
        // The clipboard is read without a project path. The copy side builds its data with the
        // project file path.
        var clipboard = new SawtoothClipboardData(null);
        clipboard.GetClipboardData();
        // A scratch manager holds the parsed lists. None of them enters the project until the
        // naming loop below.
        var List = new ListManager();
        if (clipboard.Xml != null)
        {
            // Pasted data is tried in order: a single "lists" XML block first, then conjoint
            // "attribute" elements turned into predefined lists, then plain text with one empty
            // list per name. A later source is used only when the earlier ones produced no lists.
            var elements = clipboard.Xml.Elements("lists");
            // Exactly one "lists" element is needed. None, or several, leaves the scratch manager
            // empty and moves on to reading attributes.
            if (elements.Count() == 1)
            {
                List.SetElement(elements.First());
            }

            if (List.Count == 0)
            {
                foreach (var xml in clipboard.Xml.Descendants("attribute"))
                {
                    var lhsConjointAttribute = new LhsConjointAttribute();
                    // Each attribute element is loaded into a conjoint attribute object, and only
                    // its display texts and friendly labels are used.
                    lhsConjointAttribute.SetElement(xml);
                    // An attribute becomes a predefined list. The list is named from the
                    // attribute's display text, and each level keeps its display text and friendly
                    // label.
                    var predefinedList = new PredefinedList(String.Empty)
                    {
                        Name = lhsConjointAttribute.DisplayText,
                    };
                    // For example, an attribute with three levels gives a predefined list with
                    // three items, in the same order.
                    for (var i = 0; i < lhsConjointAttribute.Count; i++)
                    {
                        var listItem = new ListItem()
                        {
                            DisplayText = lhsConjointAttribute[i].DisplayText
                        };
                        listItem.FriendlyLabel = lhsConjointAttribute[i].FriendlyLabel;
                        predefinedList.Add(listItem);
                    }

                    List.Add(predefinedList);
                }
            }
        }

        if (List.Count == 0 && !string.IsNullOrWhiteSpace(clipboard.Text))
        {
            // Each entry from the text gives an empty predefined list with that name. Names are
            // not checked until the naming loop below.
            foreach (var name in clipboard.TextAsList())
            {
                List.Add(new PredefinedList(name));
            }
        }

        // None of the three sources gave a list, so the paste ends with a beep and the grid is not
        // refreshed.
        if (List.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }

        for (var i = 0; i < List.Count; i++)
        {
            // Each pasted list is given a unique name, which may differ from the copied one. The
            // first failure stops the paste, but lists added before it remain in the project.
            if (_lighthouseProject.NameManager.AddUnique(List[i].Name, Desktop.Data.Lighthouse.Project.Abstractions.NameType.List, out var error, out var proposedName))
            {
                List[i].Name = proposedName;
                // Each list goes into the project only after its name has been reserved, so the
                // registry and the list manager stay matched.
                _lighthouseProject.ListManager.Add(List[i]);
            }
            else
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Pasting '" + List[i].Name + "' failed for the following reason:\n\n" + error, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.None);
                break;
            }
        }

        var newName = string.Empty;
        // The pasted list is reselected only when a single list was pasted. After a multi-list
        // paste, nothing is selected.
        if (List.Count == 1 && _lighthouseProject.ListManager.Any(x => x == List[0]))
        {
            newName = List[0].Name;
        }

        // The grid is rebuilt even after a partial paste, so lists added before a failure appear
        // in it.
        UpdateUI(populateLists: true, newListName: newName);
    }

    private void PrintListButton_Click(object sender, EventArgs e)
    {
        if (!ValidateCurrentSelection())
            return;
        SaveCurrentSelection();
        // This form is passed as the IQuickPrint target, and its QuickPrint method hands the work
        // to the list manager.
        _lighthouseProject.QuickPrint("Lists", this);
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        if (!ValidateCurrentSelection())
            return;
        SaveCurrentSelection();
        // The current list is validated and saved before closing. An invalid constructed list
        // keeps the dialog open.
        DynamicLanguageResources.IncludeListBuilding = false;
        // The OK button has no DialogResult of its own, so setting it here is what ends a dialog
        // shown with ShowDialog.
        this.DialogResult = DialogResult.OK;
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        // Cancel closes the dialog without saving the current editor, but still turns off list
        // building.
        DynamicLanguageResources.IncludeListBuilding = false;
        // Close is called even though the button already carries DialogResult.Cancel from the
        // designer.
        this.Close();
    }


    #endregion

    #region Methods

    private void AddList(QListType qListType)
    {
        if (!ValidateCurrentSelection())
            return;
        SaveCurrentSelection();

        // Any type other than Predefined gives a constructed list.
        IQList newList = (qListType) switch
        {
            QListType.Predefined => new PredefinedList(String.Empty),
            _ => new ConstructedList(String.Empty),
        };

        // The name is reserved in the name manager before the list is added to the list manager.
        // If the name cannot be reserved, nothing is added.
        if (!_lighthouseProject.NameManager.AddUnique("NewList", Desktop.Data.Lighthouse.Project.Abstractions.NameType.List, out var error, out var proposedName))
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("The add failed for the following reason: " + error, "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Information);
            return;
        }

        // The list takes whatever name AddUnique reserved, which is not always "NewList" itself.
        newList.Name = proposedName;
        // The list gets its name before it is added, so it never sits in the list manager under an
        // empty name.
        _lighthouseProject.ListManager.Add(newList);
        _lighthouseProject.CalvaVelManager.RefreshCache();
        // Passing the reserved name reselects the new row, so its editor opens straight away.
        UpdateUI(populateLists: true, newListName: proposedName);
    }

    private bool CopySelectedItems()
    {
        var cursor = Cursor.Current;
        // The wait cursor is shown while the list XML is built. The previous cursor is put back
        // after the clipboard write.
        Cursor.Current = Cursors.WaitCursor;

        // This clipboard object collects two forms of the data: XML that can be read back as
        // lists, and a plain text list of names.
        var clipboard = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
        // Only the root attributes of the full list XML are kept. Child elements are added just
        // for the selected lists, so the clipboard holds a "lists"-style block that paste can read
        // back.
        var element = _lighthouseProject.ListManager.GetElement();
        // A new element with the same name and root attributes as the full list XML, but with no
        // children yet.
        var outElement = new XElement(element.Name);
        outElement.Add(element.Attributes().ToArray());
        var selectedIndices = _listsDataGridView.GetSelectedRowIndices().ToArray();
        for (var i = 0; i < selectedIndices.Count(); i++)
        {
            // The text form lists one name per line, for example "ColorList\r\nSizeList". Paste
            // can then rebuild empty lists from plain text.
            if (clipboard.Text != "")
            {
                clipboard.Text += "\r\n";
            }
            // The list is found through the name shown in the grid, so rows map to lists by name
            // and not by position.
            var listName = ListNameFromGridIndex(selectedIndices[i]);
            var selectedList = ListFromListManagerByName(listName);
            outElement.Add(selectedList.GetElement());
            clipboard.Text += listName;
        }

        // One element is added after the loop. For example, two selected lists give one block with
        // two child elements.
        clipboard.Xml.Add(outElement);
        // The result is what the cut handler uses to decide whether to go on to the delete.
        var clipboardResult = clipboard.SetClipboardData(null);
        Cursor.Current = cursor;
        return clipboardResult;
    }

    private bool DeleteSelectedLists()
    {
        var selectedRows = this._listsDataGridView.GetSelectedRowIndices().ToArray();
        // Names are read from the grid before anything is removed. Grid row indices stop matching
        // once lists are deleted and the grid is rebuilt.
        var removedListNames = selectedRows?.Select(x => _listsDataGridView[1, x].Value.ToString()).ToList();
        removedListNames ??= [];
        if (removedListNames.Count == 0)
        {
            // No selection counts as success, so a cut with nothing selected never tries to
            // restore the clipboard.
            return true;
        }

        // Users of the lists may veto the delete. If any one refuses, none of the selected lists
        // is removed.
        var response = this._lighthouseProject.BroadcastMessage(new ListsCanDeleteEvent()
        {
            Items = removedListNames
        });
        if (!response.Success)
        {
            if (response.ReportError)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The selected lists could not be deleted for the following reason: " + response.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.None);
            }

            // The flag is cleared on refusal as well, so later cell changes are validated again.
            this._isDeletingList = false;
            return false;
        }

        // The selection is cleared before removal. Otherwise the grid would still point at rows
        // whose lists no longer exist.
        _listsDataGridView.ClearSelection();

        for (var i = 0; i < removedListNames.Count; i++)
        {
            // Every list with the matching name is removed, by predicate rather than by grid row,
            // because the names were read before any removal.
            _lighthouseProject.ListManager.Remove(x => x.Name == removedListNames[i]);
        }

        // The deletion is announced only after every selected list has been removed from the list
        // manager.
        _lighthouseProject.BroadcastMessage(new ListsDeletedEvent()
        {
            Items = removedListNames
        });
        // The cache is refreshed after the delete message has gone out, so it reflects the reduced
        // set of lists.
        _lighthouseProject.CalvaVelManager.RefreshCache();
        this._isDeletingList = false;
        // No name is passed, so the grid comes back with nothing selected and the editor shows the
        // placeholder page.
        UpdateUI(populateLists: true);
        return true;
    }

    private void UpdateListGridFromListManager(string newRowName)
    {
        // The grid is rebuilt in list manager order and re-sorted by name afterwards. Row indices
        // therefore match list manager indices only until the sort runs.
        _listsDataGridView.RowCount = _lighthouseProject.ListManager.Count;
        for (var i = 0; i < _lighthouseProject.ListManager.Count; i++)
        {
            // The "constructed" and "predefined" keys are the names given to the image list
            // entries in InitializeComponent.
            _listsDataGridView[0, i].Value = _iconsImageList.Images[_lighthouseProject.ListManager[i].ListType == QListType.Constructed ? "constructed" : "predefined"];
            _listsDataGridView[1, i].Value = _lighthouseProject.ListManager[i].Name;
        }

        _listsDataGridView.ClearSelection();
        // An empty name means nothing is reselected. A non-empty name must be present in the grid,
        // or the lookup throws.
        if (!String.IsNullOrEmpty(newRowName))
        {
            var rowIndex = GridIndexFromListName(newRowName);
            // GridIndexFromListName scans the names just written, so the row it finds is the one
            // filled in for that list.
            _listsDataGridView.Rows[rowIndex].Selected = true;
        }
    }

    private void UpdateListOrder()
    {
        // Sorting moves the current cell. The loading flag stops that move from running validation
        // and save.
        this._isLoadingDataGridView = true;
        // The sort uses column 1, the name column, in ascending order, which is the order users
        // see.
        _listsDataGridView.Sort(_listsDataGridView.Columns[1], ListSortDirection.Ascending);
        this._isLoadingDataGridView = false;
    }

    /// <summary>
    /// The single refresh path. It can rebuild and sort the grid, then updates the placeholder text
    /// and the editor page from whatever is selected afterwards.
    /// </summary>
    private void UpdateUI(bool populateLists = false, string newListName = "")
    {
        Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " (" + newListName + ")");
        // The flag holds for the whole rebuild, and the finally block always clears it, even when
        // a cancellation is swallowed.
        this._isLoadingDataGridView = true;
        try
        {
            _ = _listsDataGridView.GetSelectedRowIndices().ToArray();
            if (populateLists)
            {
                UpdateListGridFromListManager(newListName);
                UpdateListOrder();
            }
            // The indices are read after the sort, so they refer to rows in their new order.
            var selectedIndices = _listsDataGridView.GetSelectedRowIndices().ToArray();
            UpdateUiText();
            // The editor page follows the selection left by the rebuild. That is a single
            // reselected row, or the placeholder page when there is none or several.
            UpdateListItemView(selectedIndices);
        }
        catch (OperationCanceledException)
        {
        }
        catch (IgnoredException)
        {
        }
        finally
        {
            this._isLoadingDataGridView = false;
        }
    }

    /// <summary>
    /// Only a single selected constructed list is verified. Multiple selections, no selection and
    /// predefined lists always pass.
    /// </summary>
    private bool ValidateCurrentSelection()
    {
        var selectedIndices = _listsDataGridView.GetSelectedRowIndices().ToArray();
        if (selectedIndices.Length == 1)
        {
            var currentList = ListFromListManagerByName(ListNameFromGridIndex(selectedIndices[0]));
            Trace.WriteLine("Verifying list " + currentList.Name);
            if (currentList.ListType == QListType.Constructed)
            {
                // The constructed editor checks the list it currently holds, which
                // UpdateListItemView gave it when this row was selected.
                return _constructedListControl.Verify();
            }
        }

        return true;
    }

    /// <summary>
    /// Edits are written back only when exactly one list is selected. That list's type decides
    /// which editor control saves.
    /// </summary>
    private void SaveCurrentSelection()
    {
        var selectedIndices = _listsDataGridView.GetSelectedRowIndices().ToArray();
        if (selectedIndices.Length == 1)
        {
            // The name is read from column 1 of the selected row, the same column
            // ListNameFromGridIndex reads.
            var listName = _listsDataGridView[1, selectedIndices[0]].Value.ToString();

            var currentList = ListFromListManagerByName(listName);
            Trace.WriteLine("Saving list " + currentList.Name);
            if (currentList.ListType == QListType.Predefined)
            {
                // Each editor saves the list last given to it in UpdateListItemView. That is the
                // list named in this row whenever the selection went through that method.
                _predefinedListControl.Save();
            }
            else
            {
                _constructedListControl.Save();
            }
        }
    }

    private void UpdateUiText()
    {
        // The label sits on the placeholder page, so it is seen only when no single list is
        // selected.
        if (_lighthouseProject.ListManager.Count == 0)
        {
            _unselectedListMessageLabel.Text = "To add a list, press the 'Add' button in the lower left corner of this dialog.";
        }
        else
        {
            _unselectedListMessageLabel.Text = "To edit a list, select a single list on the left.";
        }
    }

    private void UpdateListItemView(int[] selectedRows)
    {
        // With no selection or several selected, the placeholder page is shown and the help topic
        // points to the general list page.
        if (selectedRows == null|| selectedRows.Count() != 1)
        {
            this._contentMultiPanel.SelectedPage = this._unselectedMultiPanelPage;
            this._helpContextId = "list-building";
        }
        else
        {
            // Single is safe here because the check above guarantees exactly one element.
            var index = selectedRows.Single();
            var listName = ListNameFromGridIndex(index);
            // These stored values record the list being edited. The rename handler compares
            // against them and looks the list up by them.
            this._hidListsDataGridView_Index = index;
            this._hidListName = listName;
            var selectedList = ListFromListManagerByName(listName);
            // A name with no matching list leaves the page and help topic unchanged, although the
            // stored name and index already point at this row.
            if (null != selectedList)
            {
                switch (selectedList.ListType)
                {
                    case QListType.Predefined:
                        this._contentMultiPanel.SelectedPage = this._predefinedListMultiPanelPage;
                        this._helpContextId = "add-predefined-lists";
                        this._predefinedListMaskedTextBox.Text = listName;
                        // The cast assumes that a list reporting ListType Predefined is a
                        // PredefinedList object. The constructed branch assumes the same for
                        // ConstructedList.
                        this._predefinedListControl.PredefinedList = (PredefinedList)selectedList;
                        break;
                    case QListType.Constructed:
                        this._contentMultiPanel.SelectedPage = this._constructedListMultiPanelPage;
                        this._helpContextId = "add-constructed-lists";
                        this._constructedListMaskedTextBox.Text = listName;
                        this._constructedListControl.ConstructedList = (ConstructedList)selectedList;
                        break;
                    default:
                        throw new NotImplementedException("No other list type exists.");
                }
            }
        }
    }

    private string ListNameFromGridIndex(int gridIndex)
    {
        // Column 1 is the name column. An index outside the grid's rows makes the grid indexer
        // throw.
        return this._listsDataGridView[1, gridIndex].Value.ToString();
    }

    /// <summary>
    /// Every row is scanned, so with duplicate names the last matching row wins. No match, or an
    /// empty name, throws.
    /// </summary>
    private int GridIndexFromListName(string listName)
    {
        var retVal = -1;
        if (!String.IsNullOrEmpty(listName))
        {
            for (var i = 0; i < this._listsDataGridView.Rows.Count; i++)
            {
                // String == is an ordinal, case-sensitive comparison, so "colors" does not match
                // "Colors".
                if (this._listsDataGridView[1, i].Value.ToString() == listName)
                {
                    retVal = i;
                }
            }
        }

        if (retVal == -1)
        {
            throw new ArgumentException(String.Format("List with name {0} not found.", listName), nameof(listName));
        }

        return retVal;
    }

    /// <summary>
    /// The result is null when no list has that name.
    /// </summary>
    private IQList? ListFromListManagerByName(string listName)
    {
        // The match is exact and case-sensitive, and the first list with the name is returned.
        return _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == listName);
    }

    /// <summary>
    /// The result is the first list with that name. No match throws.
    /// </summary>
    private int ListManagerIndexByName(string listName)
    {
        var retVal = -1;
        for (var i = 0; i < this._lighthouseProject.ListManager.Count; i++)
        {
            if (this._lighthouseProject.ListManager[i].Name == listName)
            {
                retVal = i;
                // The break keeps the first match, unlike GridIndexFromListName, which keeps the
                // last.
                break;
            }
        }

        if (retVal == -1)
        {
            throw new ArgumentOutOfRangeException(String.Format("List Name {0} not found.", listName));
        }

        return retVal;
    }

    #endregion

    #region Windows Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Only the tooltip and the image list are created with this container. The controls
            // are disposed through the form's control collection by base.Dispose.
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ListManagerForm));
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        _toolTip = new ToolTip(components);
        _pasteListButton = new Button();
        _printListButton = new Button();
        _deleteListButton = new Button();
        _copyListButton = new Button();
        _addConstructedListButton = new Button();
        _addPredefinedListButton = new Button();
        _cutListButton = new Button();
        _iconsImageList = new ImageList(components);
        _cancelButton = new Button();
        _okButton = new Button();
        _unselectedListMessageLabel = new Label();
        _tableLayoutPanel = new TableLayoutPanel();
        _splitContainer = new SplitContainer();
        _listGroupBox = new GroupBox();
        _listsTableLayoutPanel = new TableLayoutPanel();
        _listsDataGridView = new DataGridView();
        ImageColumn = new DataGridViewImageColumn();
        ListNameColumn = new DataGridViewVariableNameTextBoxColumn();
        _contentMultiPanel = new MultiPanel();
        _unselectedMultiPanelPage = new MultiPanelPage();
        _predefinedListMultiPanelPage = new MultiPanelPage();
        _predefinedListMaskedTextBox = new MaskedTextBox();
        _predefinedListNameLabel = new Label();
        _predefinedListControl = new Controls.PredefinedListControl();
        _constructedListMultiPanelPage = new MultiPanelPage();
        _constructedListNameLabel = new Label();
        _constructedListMaskedTextBox = new MaskedTextBox();
        _constructedListControl = new Controls.ConstructedListControl();
        dataGridViewVariableNameTextBoxColumn1 = new DataGridViewVariableNameTextBoxColumn();
        _constructedListTableLayoutPanel = new TableLayoutPanel();
        _predefinedListTableLayoutPanel = new TableLayoutPanel();
        _tableLayoutPanel.SuspendLayout();
        ((ISupportInitialize)_splitContainer).BeginInit();
        _splitContainer.Panel1.SuspendLayout();
        _splitContainer.Panel2.SuspendLayout();
        _splitContainer.SuspendLayout();
        _listGroupBox.SuspendLayout();
        _listsTableLayoutPanel.SuspendLayout();
        ((ISupportInitialize)_listsDataGridView).BeginInit();
        _contentMultiPanel.SuspendLayout();
        _unselectedMultiPanelPage.SuspendLayout();
        _predefinedListMultiPanelPage.SuspendLayout();
        _constructedListMultiPanelPage.SuspendLayout();
        _constructedListTableLayoutPanel.SuspendLayout();
        _predefinedListTableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _pasteListButton
        // 
        _pasteListButton.Image = ((Image)(resources.GetObject("_pasteListButton.Image")));
        _pasteListButton.Location = new Point(208, 81);
        _pasteListButton.Name = "_pasteListButton";
        _pasteListButton.Size = new Size(33, 33);
        _pasteListButton.TabIndex = 6;
        _toolTip.SetToolTip(_pasteListButton, "Paste");
        _pasteListButton.UseVisualStyleBackColor = true;
        _pasteListButton.Click += PasteListButton_Click;
        // 
        // _printListButton
        // 
        _printListButton.Image = ((Image)(resources.GetObject("_printListButton.Image")));
        _printListButton.Location = new Point(208, 120);
        _printListButton.Name = "_printListButton";
        _printListButton.Size = new Size(33, 33);
        _printListButton.TabIndex = 7;
        _toolTip.SetToolTip(_printListButton, "Print Lists to File");
        _printListButton.UseVisualStyleBackColor = true;
        _printListButton.Click += PrintListButton_Click;
        // 
        // _deleteListButton
        // 
        _deleteListButton.Dock = DockStyle.Fill;
        _deleteListButton.Location = new Point(3, 467);
        _deleteListButton.Name = "_deleteListButton";
        _deleteListButton.Size = new Size(199, 25);
        _deleteListButton.TabIndex = 3;
        _deleteListButton.Text = "&Delete";
        _toolTip.SetToolTip(_deleteListButton, "Delete the selected list(s)");
        _deleteListButton.UseVisualStyleBackColor = true;
        _deleteListButton.Click += DeleteListButton_Click;
        // 
        // _copyListButton
        // 
        _copyListButton.Image = ((Image)(resources.GetObject("_copyListButton.Image")));
        _copyListButton.Location = new Point(208, 42);
        _copyListButton.Name = "_copyListButton";
        _copyListButton.Size = new Size(33, 33);
        _copyListButton.TabIndex = 5;
        _toolTip.SetToolTip(_copyListButton, "Copy");
        _copyListButton.UseVisualStyleBackColor = true;
        _copyListButton.Click += CopyListButton_Click;
        // 
        // _addConstructedListButton
        // 
        _addConstructedListButton.Dock = DockStyle.Fill;
        _addConstructedListButton.Location = new Point(3, 436);
        _addConstructedListButton.Name = "_addConstructedListButton";
        _addConstructedListButton.Size = new Size(199, 25);
        _addConstructedListButton.TabIndex = 2;
        _addConstructedListButton.Text = "Add C&onstructed List";
        _toolTip.SetToolTip(_addConstructedListButton, "Add a new predefined or constructed list");
        _addConstructedListButton.UseVisualStyleBackColor = true;
        _addConstructedListButton.Click += AddConstructedListButton_Click;
        // 
        // _addPredefinedListButton
        // 
        _addPredefinedListButton.Dock = DockStyle.Fill;
        _addPredefinedListButton.Location = new Point(3, 405);
        _addPredefinedListButton.Name = "_addPredefinedListButton";
        _addPredefinedListButton.Size = new Size(199, 25);
        _addPredefinedListButton.TabIndex = 1;
        _addPredefinedListButton.Text = "Add &Predefined List";
        _toolTip.SetToolTip(_addPredefinedListButton, "Add a new predefined or constructed list");
        _addPredefinedListButton.UseVisualStyleBackColor = true;
        _addPredefinedListButton.Click += AddPredefinedListButton_Click;
        // 
        // _cutListButton
        // 
        _cutListButton.Image = ((Image)(resources.GetObject("_cutListButton.Image")));
        _cutListButton.Location = new Point(208, 3);
        _cutListButton.Name = "_cutListButton";
        _cutListButton.Size = new Size(33, 33);
        _cutListButton.TabIndex = 4;
        _toolTip.SetToolTip(_cutListButton, "Cut");
        _cutListButton.UseVisualStyleBackColor = true;
        _cutListButton.Click += CutListButton_Click;
        // 
        // _iconsImageList
        // 
        _iconsImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("_iconsImageList.ImageStream")));
        _iconsImageList.TransparentColor = Color.Silver;
        _iconsImageList.Images.SetKeyName(0, "predefined");
        _iconsImageList.Images.SetKeyName(1, "constructed");
        // 
        // _cancelButton
        // 
        _cancelButton.DialogResult = DialogResult.Cancel;
        _cancelButton.Location = new Point(683, 523);
        _cancelButton.Margin = new Padding(3, 3, 10, 3);
        _cancelButton.Name = "_cancelButton";
        _cancelButton.Size = new Size(81, 25);
        _cancelButton.TabIndex = 6;
        _cancelButton.Text = "&Cancel";
        _cancelButton.UseVisualStyleBackColor = true;
        _cancelButton.Click += CancelButton_Click;
        // 
        // _okButton
        // 
        _okButton.Location = new Point(596, 523);
        _okButton.Name = "_okButton";
        _okButton.Size = new Size(81, 25);
        _okButton.TabIndex = 5;
        _okButton.Text = "&OK";
        _okButton.UseVisualStyleBackColor = true;
        _okButton.Click += OkButton_Click;
        // 
        // _unselectedListMessageLabel
        // 
        _unselectedListMessageLabel.AutoSize = true;
        _unselectedListMessageLabel.Dock = DockStyle.Fill;
        _unselectedListMessageLabel.Location = new Point(0, 0);
        _unselectedListMessageLabel.Name = "_unselectedListMessageLabel";
        _unselectedListMessageLabel.Padding = new Padding(0, 10, 0, 0);
        _unselectedListMessageLabel.Size = new Size(186, 23);
        _unselectedListMessageLabel.TabIndex = 0;
        _unselectedListMessageLabel.Text = "No settings view is currently available.";
        // 
        // _tableLayoutPanel
        // 
        _tableLayoutPanel.BackColor = Color.Transparent;
        _tableLayoutPanel.ColumnCount = 3;
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _tableLayoutPanel.Controls.Add(_splitContainer, 0, 0);
        _tableLayoutPanel.Controls.Add(_cancelButton, 2, 1);
        _tableLayoutPanel.Controls.Add(_okButton, 1, 1);
        _tableLayoutPanel.Dock = DockStyle.Fill;
        _tableLayoutPanel.Location = new Point(5, 5);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.RowCount = 2;
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.Size = new Size(774, 551);
        _tableLayoutPanel.TabIndex = 7;
        // 
        // _splitContainer
        // 
        _tableLayoutPanel.SetColumnSpan(_splitContainer, 3);
        _splitContainer.Dock = DockStyle.Fill;
        _splitContainer.FixedPanel = FixedPanel.Panel1;
        _splitContainer.Location = new Point(3, 3);
        _splitContainer.Name = "_splitContainer";
        // 
        // _splitContainer.Panel1
        // 
        _splitContainer.Panel1.Controls.Add(_listGroupBox);
        _splitContainer.Panel1MinSize = 250;
        // 
        // _splitContainer.Panel2
        // 
        _splitContainer.Panel2.Controls.Add(_contentMultiPanel);
        _splitContainer.Panel2MinSize = 250;
        _splitContainer.Size = new Size(768, 514);
        _splitContainer.SplitterDistance = 250;
        _splitContainer.TabIndex = 8;
        // 
        // _listGroupBox
        // 
        _listGroupBox.Controls.Add(_listsTableLayoutPanel);
        _listGroupBox.Dock = DockStyle.Fill;
        _listGroupBox.Location = new Point(0, 0);
        _listGroupBox.Name = "_listGroupBox";
        _listGroupBox.Size = new Size(250, 514);
        _listGroupBox.TabIndex = 0;
        _listGroupBox.TabStop = false;
        _listGroupBox.Text = "Lists";
        // 
        // _listsTableLayoutPanel
        // 
        _listsTableLayoutPanel.ColumnCount = 2;
        _listsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _listsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _listsTableLayoutPanel.Controls.Add(_cutListButton, 1, 0);
        _listsTableLayoutPanel.Controls.Add(_addPredefinedListButton, 0, 5);
        _listsTableLayoutPanel.Controls.Add(_addConstructedListButton, 0, 6);
        _listsTableLayoutPanel.Controls.Add(_copyListButton, 1, 1);
        _listsTableLayoutPanel.Controls.Add(_deleteListButton, 0, 7);
        _listsTableLayoutPanel.Controls.Add(_printListButton, 1, 3);
        _listsTableLayoutPanel.Controls.Add(_pasteListButton, 1, 2);
        _listsTableLayoutPanel.Controls.Add(_listsDataGridView, 0, 0);
        _listsTableLayoutPanel.Dock = DockStyle.Fill;
        _listsTableLayoutPanel.Location = new Point(3, 16);
        _listsTableLayoutPanel.Name = "_listsTableLayoutPanel";
        _listsTableLayoutPanel.RowCount = 8;
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.RowStyles.Add(new RowStyle());
        _listsTableLayoutPanel.Size = new Size(244, 495);
        _listsTableLayoutPanel.TabIndex = 8;
        // 
        // _listsDataGridView
        // 
        _listsDataGridView.AllowSpacesToParseColumns = false;
        _listsDataGridView.AllowUserToAddRows = false;
        _listsDataGridView.AllowUserToDeleteRows = false;
        _listsDataGridView.AllowUserToResizeColumns = false;
        _listsDataGridView.AllowUserToResizeRows = false;
        _listsDataGridView.BackgroundColor = SystemColors.Window;
        _listsDataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
        _listsDataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
        _listsDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        _listsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        _listsDataGridView.Columns.AddRange(new DataGridViewColumn[] { ImageColumn, ListNameColumn });
        _listsDataGridView.Dock = DockStyle.Fill;
        _listsDataGridView.EnableHeadersVisualStyles = false;
        _listsDataGridView.GridColor = SystemColors.Control;
        _listsDataGridView.Location = new Point(3, 3);
        _listsDataGridView.Name = "_listsDataGridView";
        _listsDataGridView.RowHeadersVisible = false;
        _listsDataGridView.RowHeadersWidth = 51;
        _listsTableLayoutPanel.SetRowSpan(_listsDataGridView, 5);
        _listsDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _listsDataGridView.ShowCellToolTips = false;
        _listsDataGridView.ShowEditingIcon = false;
        _listsDataGridView.ShowRowNumbers = false;
        _listsDataGridView.Size = new Size(199, 396);
        _listsDataGridView.TabIndex = 8;
        _listsDataGridView.CurrentCellChanging += ListsDataGridView_CurrentCellChanging;
        _listsDataGridView.CurrentCellChanged += ListsDataGridView_CurrentCellChanged;
        _listsDataGridView.KeyDown += ListsDataGridView_KeyDown;
        // 
        // ImageColumn
        // 
        ImageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.NullValue = resources.GetObject("dataGridViewCellStyle1.NullValue");
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Window;
        ImageColumn.DefaultCellStyle = dataGridViewCellStyle1;
        ImageColumn.HeaderText = "";
        ImageColumn.MinimumWidth = 6;
        ImageColumn.Name = "ImageColumn";
        ImageColumn.ReadOnly = true;
        ImageColumn.Width = 6;
        // 
        // ListNameColumn
        // 
        ListNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        ListNameColumn.FillWeight = 1F;
        ListNameColumn.HeaderText = "Name";
        ListNameColumn.MinimumWidth = 6;
        ListNameColumn.Name = "ListNameColumn";
        // 
        // _contentMultiPanel
        // 
        _contentMultiPanel.Controls.Add(_unselectedMultiPanelPage);
        _contentMultiPanel.Controls.Add(_predefinedListMultiPanelPage);
        _contentMultiPanel.Controls.Add(_constructedListMultiPanelPage);
        _contentMultiPanel.Dock = DockStyle.Fill;
        _contentMultiPanel.Location = new Point(0, 0);
        _contentMultiPanel.Name = "_contentMultiPanel";
        _contentMultiPanel.SelectedPage = _predefinedListMultiPanelPage;
        _contentMultiPanel.Size = new Size(514, 514);
        _contentMultiPanel.TabIndex = 8;
        // 
        // _unselectedMultiPanelPage
        // 
        _unselectedMultiPanelPage.Controls.Add(_unselectedListMessageLabel);
        _unselectedMultiPanelPage.Dock = DockStyle.Fill;
        _unselectedMultiPanelPage.Location = new Point(0, 0);
        _unselectedMultiPanelPage.Name = "_unselectedMultiPanelPage";
        _unselectedMultiPanelPage.Size = new Size(514, 588);
        _unselectedMultiPanelPage.TabIndex = 2;
        _unselectedMultiPanelPage.Text = "_unselectedMultiPanelPage";
        // 
        // _predefinedListMultiPanelPage
        // 
        _predefinedListMultiPanelPage.Controls.Add(_predefinedListTableLayoutPanel);
        _predefinedListMultiPanelPage.Dock = DockStyle.Fill;
        _predefinedListMultiPanelPage.Location = new Point(0, 0);
        _predefinedListMultiPanelPage.Name = "_predefinedListMultiPanelPage";
        _predefinedListMultiPanelPage.Size = new Size(514, 514);
        _predefinedListMultiPanelPage.TabIndex = 0;
        _predefinedListMultiPanelPage.Text = "_predefinedMultiPanelPage";
        // 
        // _predefinedListMaskedTextBox
        // 
        _predefinedListMaskedTextBox.AsciiOnly = true;
        _predefinedListMaskedTextBox.Location = new Point(63, 3);
        _predefinedListMaskedTextBox.Name = "_predefinedListMaskedTextBox";
        _predefinedListMaskedTextBox.Size = new Size(187, 20);
        _predefinedListMaskedTextBox.TabIndex = 4;
        _predefinedListMaskedTextBox.Text = "List Name";
        _predefinedListMaskedTextBox.KeyDown += ListName_KeyDown;
        _predefinedListMaskedTextBox.LostFocus += ListName_OnLoseFocus;
        // 
        // _predefinedListNameLabel
        // 
        _predefinedListNameLabel.AutoSize = true;
        _predefinedListNameLabel.Dock = DockStyle.Fill;
        _predefinedListNameLabel.Location = new Point(3, 0);
        _predefinedListNameLabel.Name = "_predefinedListNameLabel";
        _predefinedListNameLabel.Size = new Size(54, 26);
        _predefinedListNameLabel.TabIndex = 5;
        _predefinedListNameLabel.Text = "List Name";
        _predefinedListNameLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _predefinedListControl
        // 
        _predefinedListControl.AutoSize = true;
        _predefinedListTableLayoutPanel.SetColumnSpan(_predefinedListControl, 3);
        _predefinedListControl.Dock = DockStyle.Fill;
        _predefinedListControl.Location = new Point(3, 31);
        _predefinedListControl.Margin = new Padding(3, 5, 3, 3);
        _predefinedListControl.Name = "_predefinedListControl";
        _predefinedListControl.Size = new Size(508, 480);
        _predefinedListControl.TabIndex = 4;
        // 
        // _constructedListMultiPanelPage
        // 
        _constructedListMultiPanelPage.Controls.Add(_constructedListTableLayoutPanel);
        _constructedListMultiPanelPage.Dock = DockStyle.Fill;
        _constructedListMultiPanelPage.Location = new Point(0, 0);
        _constructedListMultiPanelPage.Name = "_constructedListMultiPanelPage";
        _constructedListMultiPanelPage.Size = new Size(1361, 588);
        _constructedListMultiPanelPage.TabIndex = 1;
        _constructedListMultiPanelPage.Text = "_constructedMultiPanelPage";
        // 
        // _constructedListNameLabel
        // 
        _constructedListNameLabel.AutoSize = true;
        _constructedListNameLabel.Dock = DockStyle.Fill;
        _constructedListNameLabel.Location = new Point(3, 0);
        _constructedListNameLabel.Name = "_constructedListNameLabel";
        _constructedListNameLabel.Size = new Size(54, 26);
        _constructedListNameLabel.TabIndex = 4;
        _constructedListNameLabel.Text = "List Name";
        _constructedListNameLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // _constructedListMaskedTextBox
        // 
        _constructedListMaskedTextBox.AsciiOnly = true;
        _constructedListMaskedTextBox.Location = new Point(63, 3);
        _constructedListMaskedTextBox.Name = "_constructedListMaskedTextBox";
        _constructedListMaskedTextBox.Size = new Size(187, 20);
        _constructedListMaskedTextBox.TabIndex = 3;
        _constructedListMaskedTextBox.Text = "List Name";
        _constructedListMaskedTextBox.KeyDown += ListName_KeyDown;
        _constructedListMaskedTextBox.LostFocus += ListName_OnLoseFocus;
        // 
        // _constructedListControl
        // 
        _constructedListControl.AutoSize = true;
        _constructedListTableLayoutPanel.SetColumnSpan(_constructedListControl, 3);
        _constructedListControl.Dock = DockStyle.Fill;
        _constructedListControl.Location = new Point(3, 31);
        _constructedListControl.Margin = new Padding(3, 5, 3, 3);
        _constructedListControl.Name = "_constructedListControl";
        _constructedListControl.Size = new Size(1355, 554);
        _constructedListControl.TabIndex = 2;
        // 
        // dataGridViewVariableNameTextBoxColumn1
        // 
        dataGridViewVariableNameTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dataGridViewVariableNameTextBoxColumn1.FillWeight = 1F;
        dataGridViewVariableNameTextBoxColumn1.HeaderText = "Name";
        dataGridViewVariableNameTextBoxColumn1.MinimumWidth = 6;
        dataGridViewVariableNameTextBoxColumn1.Name = "dataGridViewVariableNameTextBoxColumn1";
        // 
        // _constructedListTableLayoutPanel
        // 
        _constructedListTableLayoutPanel.ColumnCount = 3;
        _constructedListTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _constructedListTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _constructedListTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _constructedListTableLayoutPanel.Controls.Add(_constructedListNameLabel, 0, 0);
        _constructedListTableLayoutPanel.Controls.Add(_constructedListControl, 0, 1);
        _constructedListTableLayoutPanel.Controls.Add(_constructedListMaskedTextBox, 1, 0);
        _constructedListTableLayoutPanel.Dock = DockStyle.Fill;
        _constructedListTableLayoutPanel.Location = new Point(0, 0);
        _constructedListTableLayoutPanel.Name = "_constructedListTableLayoutPanel";
        _constructedListTableLayoutPanel.RowCount = 2;
        _constructedListTableLayoutPanel.RowStyles.Add(new RowStyle());
        _constructedListTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _constructedListTableLayoutPanel.Size = new Size(1361, 588);
        _constructedListTableLayoutPanel.TabIndex = 5;
        // 
        // _predefinedListTableLayoutPanel
        // 
        _predefinedListTableLayoutPanel.ColumnCount = 3;
        _predefinedListTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _predefinedListTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _predefinedListTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _predefinedListTableLayoutPanel.Controls.Add(_predefinedListNameLabel, 0, 0);
        _predefinedListTableLayoutPanel.Controls.Add(_predefinedListControl, 0, 1);
        _predefinedListTableLayoutPanel.Controls.Add(_predefinedListMaskedTextBox, 1, 0);
        _predefinedListTableLayoutPanel.Dock = DockStyle.Fill;
        _predefinedListTableLayoutPanel.Location = new Point(0, 0);
        _predefinedListTableLayoutPanel.Name = "_predefinedListTableLayoutPanel";
        _predefinedListTableLayoutPanel.RowCount = 2;
        _predefinedListTableLayoutPanel.RowStyles.Add(new RowStyle());
        _predefinedListTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _predefinedListTableLayoutPanel.Size = new Size(514, 514);
        _predefinedListTableLayoutPanel.TabIndex = 6;
        // 
        // ListManagerForm
        // 
        AcceptButton = _okButton;
        AutoScaleMode = AutoScaleMode.Inherit;
        BackColor = SystemColors.Control;
        ClientSize = new Size(784, 561);
        ControlBox = false;
        Controls.Add(_tableLayoutPanel);
        Icon = ((Icon)(resources.GetObject("$this.Icon")));
        MinimumSize = new Size(800, 600);
        Name = "ListManagerForm";
        Padding = new Padding(5);
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Show;
        Text = "Lists";
        Load += ListManagerForm_Load;
        HelpRequested += ListManagerForm_HelpRequested;
        _tableLayoutPanel.ResumeLayout(false);
        _splitContainer.Panel1.ResumeLayout(false);
        _splitContainer.Panel2.ResumeLayout(false);
        ((ISupportInitialize)_splitContainer).EndInit();
        _splitContainer.ResumeLayout(false);
        _listGroupBox.ResumeLayout(false);
        _listsTableLayoutPanel.ResumeLayout(false);
        ((ISupportInitialize)_listsDataGridView).EndInit();
        _contentMultiPanel.ResumeLayout(false);
        _unselectedMultiPanelPage.ResumeLayout(false);
        _unselectedMultiPanelPage.PerformLayout();
        _predefinedListMultiPanelPage.ResumeLayout(false);
        _constructedListMultiPanelPage.ResumeLayout(false);
        _constructedListTableLayoutPanel.ResumeLayout(false);
        _constructedListTableLayoutPanel.PerformLayout();
        _predefinedListTableLayoutPanel.ResumeLayout(false);
        _predefinedListTableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// The container that owns the tooltip and the image list, and that Dispose releases.
    /// </summary>
    private IContainer components;
    private ToolTip _toolTip;
    /// <summary>
    /// The type icons, looked up by the keys "predefined" and "constructed" when the grid is
    /// filled.
    /// </summary>
    private ImageList _iconsImageList;
    private Button _cancelButton;
    private Button _okButton;
    private Label _unselectedListMessageLabel;
    private TableLayoutPanel _tableLayoutPanel;
    /// <summary>
    /// Holds three pages: placeholder, predefined editor and constructed editor. UpdateListItemView
    /// chooses which one is shown.
    /// </summary>
    private MultiPanel _contentMultiPanel;
    private MultiPanelPage _predefinedListMultiPanelPage;
    private MultiPanelPage _constructedListMultiPanelPage;
    private MultiPanelPage _unselectedMultiPanelPage;
    private GroupBox _listGroupBox;
    private TableLayoutPanel _listsTableLayoutPanel;
    private Button _cutListButton;
    private Button _addPredefinedListButton;
    private Button _addConstructedListButton;
    private Button _copyListButton;
    private Button _deleteListButton;
    private Button _printListButton;
    private Button _pasteListButton;
    /// <summary>
    /// Column 0 holds the type icon and column 1 the list name. Every name lookup in this form
    /// reads column 1.
    /// </summary>
    private DataGridView _listsDataGridView;
    /// <summary>
    /// The editor for predefined lists. It receives a list in UpdateListItemView and writes it back
    /// in SaveCurrentSelection.
    /// </summary>
    private Controls.PredefinedListControl _predefinedListControl;
    /// <summary>
    /// The editor for constructed lists. It also provides Verify, which decides whether the
    /// selection may leave a constructed list.
    /// </summary>
    private Controls.ConstructedListControl _constructedListControl;
    private DataGridViewImageColumn ImageColumn;
    /// <summary>
    /// The name column. Initialize limits its input to 24 characters.
    /// </summary>
    private DataGridViewVariableNameTextBoxColumn ListNameColumn;
    private SplitContainer _splitContainer;
    /// <summary>
    /// Both name boxes share the space-blocking KeyDown handler, and their LostFocus starts a
    /// rename.
    /// </summary>
    private MaskedTextBox _constructedListMaskedTextBox;
    private MaskedTextBox _predefinedListMaskedTextBox;
    private Label _predefinedListNameLabel;
    private Label _constructedListNameLabel;
    private DataGridViewVariableNameTextBoxColumn dataGridViewVariableNameTextBoxColumn1;
    private TableLayoutPanel _constructedListTableLayoutPanel;
    private TableLayoutPanel _predefinedListTableLayoutPanel;

    #endregion
}
