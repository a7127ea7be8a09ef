/*
 * Edits the collection of named lists held in ListManager: it adds predefined and constructed
 * lists, renames them, deletes them, cuts, copies and pastes them through the clipboard, and
 * prints them. The list view lvLists mirrors ListManager, and its items are matched to lists only
 * by display text equal to the list name. m_oSelectedListManager holds the lists that the
 * right-hand panel reflects. Nearly every action first runs ValidateCurrentSelection and then
 * SaveCurrentSelection, so that pending name and settings edits are checked and written back, and
 * it ends with UpdateSettingsView. Renames and deletes are offered to listeners of the global
 * event manager as query messages before they happen and announced as action messages afterwards.
 */
using System;
using BRASATEC.ZaldeVia.Classes;
using System.Windows.Forms;
using System.Collections;
using System.Media;
using Xml = System.Xml.Linq;
using System.Linq;
using BRASATEC.Windows.Application;
using BRASATEC.Windows.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Interfaces.Controls;
using WPF.Core;
using ZalmeRex.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class ListManagerForm : Form, IQuickPrint, IJintControlProviderForm
    {
        /// <summary>
        /// The two services are stored only so they can be handed to the print settings form that
        /// quick print creates.
        /// </summary>
        public ListManagerForm(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
        }


        /// <summary>
        /// Prints the whole ListManager, not just the selected lists; the settings table is passed
        /// through unchanged.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            ListManager.PrintToFile(oFile, dictSettings, true);
        }
        /// <summary>
        /// Load dereferences this property to fill the list view, so it needs a value before the
        /// form is shown; every add, paste, delete and name lookup acts on it directly.
        /// </summary>
        public ListManager ListManager { get; set; }
        
        
		/// <summary>
		/// Holds the lists currently bound to the editing panel; it is created in Load and rebuilt
		/// from the list view's selected items in lvLists_Click. Editing is only possible when it
		/// holds exactly one list.
		/// </summary>
		private ListManager m_oSelectedListManager;
		/// <summary>
		/// True while UpdateSettingsView writes a name into the text box, so the resulting Change
		/// event is not treated as a user rename and saved back.
		/// </summary>
		private bool m_bChangingListName;
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        //********************************************************************
        //  Private Methods
        //********************************************************************
        private void cmdAddPredefined_Click(System.Object sender, System.EventArgs e)
        {
            AddList(EListType.Enum.PREDEFINED);
        }

        private void cmdAddConstructed_Click(System.Object sender, System.EventArgs e)
        {
            AddList(EListType.Enum.CONSTRUCTED);
        }

        private void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            // Edits already written into ListManager by earlier saves stay in place; Cancel only
            // clears the flag that Load set and closes the form.
            GlobalVariablesSingleton.BRASATECScriptLanguage.IncludeListBuilding = false;
            Close();
        }

        private void cmdCopy_Click(System.Object sender, System.EventArgs e)
        {
            // Pending edits are validated and saved first, so the copied XML carries the name
            // currently typed in the text box; an invalid name aborts the copy.
            if (!ValidateCurrentSelection())
                return;
            SaveCurrentSelection();

            if (m_oSelectedListManager.Count <= 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            CopySelectedItems();
        }

        private void cmdCut_Click(System.Object sender, System.EventArgs e)
        {
            IDataObject dataOriginal;

            if (!ValidateCurrentSelection())
                return;
            SaveCurrentSelection();

            if (m_oSelectedListManager.Count <= 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            // The previous clipboard content is kept so that it can be put back if the delete step
            // is refused, leaving the clipboard as it was before the cut.
            dataOriginal = Clipboard.GetDataObject();
            if (!CopySelectedItems())
            {
                SystemSounds.Beep.Play();
                return;
            }
            // DeleteSelectedLists returns false when a listener cancels the DELETE_LISTS query; in
            // that case the lists stay and the copied data is replaced by the saved clipboard
            // content.
            if (!DeleteSelectedLists())
                BRASATEC.ZaldeVia.Modules.ClipboardHelpers.SetDataObject(dataOriginal);
        }

        private void cmdDelete_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult iReturn = 0;

            // An empty selection gives a message here, whereas copy and cut only beep.
            if (m_oSelectedListManager.Count <= 0)
            {
                MessageBox.Show("Please select one or more lists to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (m_oSelectedListManager.Count == 1)
            {
                iReturn = MessageBox.Show("Are you sure you would like to delete the selected list?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                // With several lists selected, the prompt includes the count, e.g. "all 3 selected
                // lists".
                iReturn = MessageBox.Show("Are you sure you would like to delete all " + m_oSelectedListManager.Count + " selected lists?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            if (iReturn == DialogResult.Yes)
            {
                DeleteSelectedLists();
            }
        }

        private void cmdOK_Click(System.Object sender, System.EventArgs e)
        {
            if (!ValidateCurrentSelection())
                return;
            SaveCurrentSelection();
            ViewUnselectAll();
            // The selection is emptied after the final save so that no list is still bound to the
            // panel when the dialog returns OK.
            m_oSelectedListManager.RemoveAll();
            GlobalVariablesSingleton.BRASATECScriptLanguage.IncludeListBuilding = false;
            DialogResult = DialogResult.OK;
        }
        private void cmdPaste_Click(System.Object sender, System.EventArgs e)
        {
            // The original cursor is restored on each exit path once the wait cursor has been set.
            var originalCursor = this.Cursor;
            ValletecClipboardData myClipboardData = new ValletecClipboardData();
            ListManager pastedLists = new ListManager();
            NameManager oNameManager;

            if (!ValidateCurrentSelection())
                return;
            SaveCurrentSelection();

            this.Cursor = Cursors.WaitCursor;

            myClipboardData.GetClipboardData();

            if (myClipboardData.Xml != null)
            {
                //If we have serialized list manager XML, use it, otherwise try to use
                //just the list objects.
                var listsXml = myClipboardData.Xml.Elements("lists");
                // Only a single "lists" element is used; if there are none or several, the code
                // falls through to the attribute scan.
                if (listsXml.Count() == 1)
                {
                    pastedLists.SetElement(listsXml.First());
                }

                //If no lists, try to find any list objects, the only objects in the fragment!
                if (pastedLists.Count == 0)
                {
                    foreach (var item in myClipboardData.Xml.Descendants("attribute"))
                    {
                        // Each attribute becomes a predefined list named after its display text,
                        // with one list item per level that copies that level's display text and
                        // friendly label.
                        AttributeBase myObject = new AttributeBase();
                        myObject.SetElement(item);
                        PredefinedList ppl = new PredefinedList();
                        ppl.Name = myObject.DisplayText;
                        for (int i = 0; i < myObject.LevelCount; i++)
                        {
                            ListItem li = new ListItem();
                            li.DisplayText = myObject.GetLevel(i).DisplayText;
                            li.FriendlyLabel = myObject.GetLevel(i).FriendlyLabel;
                            ppl.Add(li);
                        }
                        pastedLists.Add(ppl);
                    }
                }
            }

            // The text fallback runs only when the XML produced no lists. Each entry from
            // TextAsList becomes an empty predefined list with that name.
            if (pastedLists.Count == 0 && myClipboardData.Text != "")
            {
                var textAsList = myClipboardData.TextAsList(true);
                foreach (string strListName in textAsList)
                {
                    pastedLists.Add(new PredefinedList(strListName));
                }
            }

            //If we don't have any lists, exit
            if (pastedLists.Count == 0)
            {
                SystemSounds.Beep.Play();
                this.Cursor = originalCursor;
                return;
            }

            // Add the lists
            ViewUnselectAll();
            m_oSelectedListManager.RemoveAll();
            // The name manager is fetched from the event manager's listeners by key and cast, so a
            // listener registered under that key must be a NameManager.
            oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            for (int i = 0; i <= pastedLists.Count - 1; i++)
            {
                var strReason = "";
                var strMangledName = "";
                // Each pasted name goes through the name manager, and the returned strMangledName,
                // not the pasted name, is what gets stored and shown. On the first refusal the
                // loop stops: lists pasted before it stay added and selected, and later ones are
                // skipped.
                if (!oNameManager.AddMangleIfVerified(pastedLists[i].Name, ENameType.Enum.LIST, ref strReason, ref strMangledName))
                {
                    // The normal cursor is shown while the message box is open, and the wait
                    // cursor comes back afterwards until the final restore.
                    this.Cursor = originalCursor;
                    MessageBox.Show("Pasting '" + pastedLists[i].Name + "' failed for the following reason:\n\n" + strReason, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.Cursor = Cursors.WaitCursor;
                    break;
                }
                pastedLists[i].Name = strMangledName;
                // Each list is added in the same order as in AddList: to ListManager, then to the
                // view (where ViewAdd selects it), then to the selection, so the view and
                // m_oSelectedListManager stay in agreement.
                ListManager.Add(pastedLists[i]);
                ViewAdd(pastedLists[i].Name, pastedLists[i].ListType);
                m_oSelectedListManager.Add(pastedLists[i]);
            }
            
            // If one list was pasted, its editor is shown; if several were pasted, the panel shows
            // the default hint text.
            UpdateSettingsView();
            GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
            this.Cursor = originalCursor;
        }

        private void cmdQuickPrint_Click(System.Object sender, System.EventArgs e)
        {
            if (!ValidateCurrentSelection())
                return;
            SaveCurrentSelection();

            // The print form is created only to run QuickPrint with this form as the source, which
            // calls back into QuickPrint above; the print form is closed straight afterwards.
            PrintStudySettingsForm dlgForm = new PrintStudySettingsForm(_dialogService, _licenseManager);
            dlgForm.QuickPrint("Lists", GlobalVariablesSingleton.Study, this);
            dlgForm.Close();
        }

        private void ctrlNameMaskEdit_Change(object Sender, System.EventArgs e)
        {
            // User edits of the name are checked silently, without a message box, and saved only
            // if the RENAME_LIST query accepts them, so the list view and the listeners see the
            // rename while typing continues.
            if (!m_bChangingListName)
            {
                if (!ValidateListName(false))
                    return;
                SaveCurrentSelection();
            }
        }

        private void lvLists_KeyDown(System.Object eventSender, KeyEventArgs e)
        {
            int iFirst = 0;

            // handle cut, copy, paste, and delete via the keyboard
            if ((e.KeyCode == (Keys.X)) && (e.Control == true)) 
            {
                if (cmdCut.Enabled)
                    cmdCut_Click(cmdCut, new System.EventArgs());
            }
            else if ((e.KeyCode == (Keys.C)) && (e.Control == true)) 
            {
                if (cmdCut.Enabled)
                    cmdCopy_Click(cmdCut, new System.EventArgs());
            }
            else if ((e.KeyCode == (Keys.V)) && (e.Control == true)) 
            {
                if (cmdCut.Enabled)
                    cmdPaste_Click(cmdPaste, new System.EventArgs());
            }
            else if ((e.KeyCode == (Keys.Delete))) 
            {
                if (cmdDelete.Enabled)
                    cmdDelete_Click(cmdDelete, new System.EventArgs());
            }
            // handle up and down arrow keys
            else if ((e.KeyCode == (Keys.Down))) 
            {
                // Down moves from the last selected index, so with items 2 and 4 selected, item 5
                // becomes selected. Without Shift the others are cleared first; with Shift the
                // selection grows. The click handler then syncs the selection and the panel.
                if (lvLists.SelectedIndices.Count > 0)
                {
                    iFirst = lvLists.SelectedIndices[lvLists.SelectedIndices.Count - 1];
                    if (iFirst < (lvLists.Items.Count - 1))
                    {
                        if (!e.Shift)
                            ViewUnselectAll();
                        ListViewItem item = lvLists.Items[iFirst + 1];
                        item.Selected = true;
                        item.Focused = true;
                        lvLists.EnsureVisible(item.Index);
                        lvLists_Click(lvLists, new System.EventArgs());
                    }
                }
                // The key is marked handled even at the bottom of the list, so the ListView's own
                // arrow handling never moves the selection a second time.
                e.Handled = true;
            }
            else if ((e.KeyCode == (Keys.Up))) 
            {
                if (lvLists.SelectedIndices.Count > 0)
                {
                    // Up moves from the first selected index, so with items 2 and 4 selected, item
                    // 1 becomes selected.
                    iFirst = lvLists.SelectedIndices[0];
                    if (iFirst > 0)
                    {
                        if (!e.Shift)
                            ViewUnselectAll();
                        ListViewItem item = lvLists.Items[iFirst - 1];
                        item.Selected = true;
                        item.Focused = true;
                        lvLists.EnsureVisible(item.Index);
                        lvLists_Click(lvLists, new System.EventArgs());
                    }
                }
                e.Handled = true;
            }
        }

        private void dlgListManager_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The topic comes from HelpContextId, which UpdateSettingsView switches according to
            // which editor is showing.
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        private void dlgListManager_Load(System.Object sender, System.EventArgs e)
        {
            IList myList = null;

            //Save the selected list manager
            m_oSelectedListManager = new ListManager();

            //Initialize the control properties
            ctrlNameMaskEdit.MaxLength = 24;
                
            // Fills the view in ListManager order. ViewAdd leaves every added item selected, which
            // is why the selection is cleared right after the loop.
            for (int i = 0; i <= ListManager.Count - 1; i++)
            {
                myList = ListManager[i];
                ViewAdd(myList.Name, myList.ListType);
            }

            //Unselect all list views and show the selected object
            ViewUnselectAll();
            m_oSelectedListManager.RemoveAll();
            // With nothing selected, this shows the hint text rather than an editor.
            UpdateSettingsView();

            // The flag stays set while the dialog is open and is cleared by both OK and Cancel.
            GlobalVariablesSingleton.BRASATECScriptLanguage.IncludeListBuilding = true;
        }

        //********************************************************************
        //  Private Class Methods
        //********************************************************************
        private void AddList(BRASATEC.ZaldeVia.Modules.EListType.Enum enumListType)
        {
            var strReason = "";
            string strMangledName = "";
            NameManager oNameManager;

            if (!ValidateCurrentSelection())
                return;
            SaveCurrentSelection();

            // A constructed list can only be added once ListManager holds at least one predefined
            // list.
            if (enumListType == BRASATEC.ZaldeVia.Modules.EListType.Enum.CONSTRUCTED && !PredefinedListExists())
            {
                MessageBox.Show("Please add a predefined list before adding a constructed list.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            IList newList;

            if (enumListType == EListType.Enum.PREDEFINED)
                newList = new PredefinedList();
            else
                newList = new ConstructedList();
            
            oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            // "NewList" is passed through the name manager, and the mangled name it returns
            // becomes the new list's actual name; if it refuses, nothing is added.
            if (!oNameManager.AddMangleIfVerified("NewList", ENameType.Enum.LIST, ref strReason, ref strMangledName))
            {
                MessageBox.Show("The add failed for the following reason:\n\n" + strReason, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            newList.Name = strMangledName;

            // Add the selection
            ViewUnselectAll();
            m_oSelectedListManager.RemoveAll();
            // The new list becomes the only selected list, so UpdateSettingsView opens its editor
            // straight away.
            ListManager.Add(newList);
            ViewAdd(newList.Name, enumListType);
            m_oSelectedListManager.Add(newList);

            UpdateSettingsView();

            //Hilite the name
            ctrlNameMaskEdit.Focus();
            // Selecting the whole name means the user's first keystrokes replace it.
            ctrlNameMaskEdit.SelStart = 0;
            ctrlNameMaskEdit.SelLength = ctrlNameMaskEdit.Text.Length;
        }

        private bool CopySelectedItems()
        {
            var originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // The clipboard gets two formats at once: the selected lists' serialized XML, and
            // their names as plain text joined by CRLF, e.g. "Colors\r\nSizes".
            ValletecClipboardData myClipboardData = new ValletecClipboardData(true);
            myClipboardData.Xml.Add(m_oSelectedListManager.GetElement());
            for (int i = 0; i < m_oSelectedListManager.Count; i++)
            {
                // A separator is added only between names, never before the first or after the
                // last.
                if (myClipboardData.Text != "")
                    myClipboardData.Text += "\r\n";
                myClipboardData.Text += m_oSelectedListManager[i].Name;
            }
            // The result is returned so that cut can abort before deleting when the clipboard
            // could not be written.
            var result = myClipboardData.SetClipboardData();

            Cursor.Current = originalCursor;

            return result;
        }

        private void ClearListName()
        {
            // The check makes repeated calls do nothing once the name box is already cleared and
            // disabled.
            if (ctrlNameMaskEdit.Enabled)
            {
                ctrlNameMaskEdit.Text = "";
                lblName.Enabled = false;
                ctrlNameMaskEdit.Enabled = false;
            }
        }

        /// <summary>
        /// Deletion has two phases: a DELETE_LISTS query that any listener can veto with a reason,
        /// and then the removal followed by a DELETE_LISTS action message. The names are copied
        /// first because the selection is emptied before the action message is sent. Returns false
        /// when vetoed.
        /// </summary>
        private bool DeleteSelectedLists()
        {
            bool bCancel = false;
            var strReason = "";
            System.Collections.Generic.List<string> myNames = new System.Collections.Generic.List<string>();

            //Create a string array for the event handler
            for (int i = 0; i < m_oSelectedListManager.Count; i++)
            {
                myNames.Add(m_oSelectedListManager[i].Name);
            }

            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(BRASATEC.ZaldeVia.Modules.EEventMessage.Enum.DELETE_LISTS,
                    ref bCancel, ref strReason, new object[] { myNames });


            if (bCancel)
            {
                // A veto with an empty reason fails silently, with no message.
                if (strReason.Length > 0)
                    MessageBox.Show("The selected lists could not be deleted for the following reason:\n\n" + strReason, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            for (int i = 0; i < myNames.Count; i++)
            {
                // Lists are removed by name both from ListManager and from the view; ViewRemove
                // drops only the first view item whose text matches.
                ListManager.RemoveByName(myNames[i]);
                ViewRemove(myNames[i]);
            }

            m_oSelectedListManager.RemoveAll();

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(BRASATEC.ZaldeVia.Modules.EEventMessage.Enum.DELETE_LISTS,
                new object[] { myNames });

            //Update the setting view
            UpdateSettingsView();

            GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();

            return true;
        }

        private string GetListName()
        {
            // Because of the trim, added leading or trailing spaces do not count as a rename.
            return ctrlNameMaskEdit.Text.Trim();
        }

        private bool PredefinedListExists()
        {
            bool bExists = false;

            for (int i = 0; i <= ListManager.Count - 1; i++)
            {
                if (ListManager[i].ListType == BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED)
                {
                    bExists = true;
                    break;
                }
            }

            return bExists;
        }

        /// <summary>
        /// Runs only with exactly one list selected. It does no validation itself, so callers run
        /// ValidateCurrentSelection or ValidateListName first. The typed name is written to the
        /// view item and the list, and then the visible editor saves its settings into the list.
        /// </summary>
        private void SaveCurrentSelection()
        {
            IList myList = null;
            string strOldName = "";
            string strNewName = "";

            //Don't save if we have more than one list selected
            if (m_oSelectedListManager.Count != 1)
                return;

            //Update the list name
            myList = m_oSelectedListManager[0];
            strOldName = myList.Name;
            strNewName = GetListName();
            // The view item is looked up by the old name, so this has to happen before the list is
            // renamed. ViewItemByName returns null when no item matches.
            ViewItemByName(strOldName).Text = strNewName;
            myList.Name = strNewName;

            //Update all lists and variables
            if (strOldName != strNewName)
            {
                // Listeners are told about the rename only when the name actually changed.
                GlobalVariablesSingleton.EventManager.InitiateActionMessage(BRASATEC.ZaldeVia.Modules.EEventMessage.Enum.RENAME_LIST,
                    new object[] { strOldName, strNewName });
            }

            //Update the settings view
            if (myList.ListType == BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED)
            {
                ctrlPredefinedList.Save();
            }
            else
            {
                ctrlConstructedList.Save();
            }

            // Variables are refreshed after every save, whether or not the name changed.
            GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
        }

        private void SetListName(string strName)
        {

            //Show the name textbox
            lblName.Enabled = true;
            // The label and text box are enabled and the form repainted before the new text is
            // set.
            ctrlNameMaskEdit.Enabled = true;
            this.Refresh();

            //Set the textbox values
            ctrlNameMaskEdit.Text = strName;

        }
        
        /// <summary>
        /// There are three display states: one selected list shows its matching editor bound to it;
        /// no selection or several selected lists hide both editors, clear the name box and show
        /// hint text. The hint depends on whether the view has any items.
        /// </summary>
        private void UpdateSettingsView()
        {
            IList myList = null;

            //Display the selected property tab
            if (m_oSelectedListManager.Count == 1)
            {
                myList = m_oSelectedListManager[0];

                //Display the list name
                m_bChangingListName = true;
                SetListName(myList.Name);
                m_bChangingListName = false;

                //Display the control
                if (myList.ListType == BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED)
                {
                    ctrlPredefinedList.Visible = true;
                    ctrlConstructedList.Visible = false;
                    HelpContextId = "HID_WEB_ADD_PREDEFINED_LIST";
                    ctrlPredefinedList.HelpContextId = "HID_WEB_ADD_PREDEFINED_LIST";
                    ctrlPredefinedList.PredefinedList = (PredefinedList)myList;
                }
                else
                {
                    ctrlPredefinedList.Visible = false;
                    ctrlConstructedList.Visible = true;
                    HelpContextId = "HID_WEB_ADD_CONSTRUCTED_LIST";
                    ctrlConstructedList.HelpContextId = "ListFunctions";
                    // The constructed list editor is given the whole ListManager as well as the
                    // list it edits.
                    ctrlConstructedList.ListManager = ListManager;
                    ctrlConstructedList.ConstructedList = (ConstructedList)myList;
                }
            }
            else
            {
                ClearListName();
                ctrlPredefinedList.Visible = false;
                ctrlConstructedList.Visible = false;
                HelpContextId = "HID_WEB_LISTBUILDING";
                if (lvLists.Items.Count == 0)
                    lblDefault.Text = "To add a list, press the 'Add' button in the lower left corner of this dialog.";
                else
                    lblDefault.Text = "To edit a list, select a single list on the left.";
            }
        }

        /// <summary>
        /// Returns true when zero or several lists are selected, so a multi-selection never blocks
        /// an action. For a single list, the name is checked with a message first, and the editor's
        /// Verify runs only if the name passes.
        /// </summary>
        private bool ValidateCurrentSelection()
        {
            bool bValid = true;
            IList myList = null;

            //Don't save if we have more than one property selected
            if (m_oSelectedListManager.Count != 1)
                return true;

            //Validate the property
            myList = m_oSelectedListManager[0];
            if (bValid)
                bValid = ValidateListName(true);
            if (bValid)
            {
                if (myList.ListType == EListType.Enum.PREDEFINED)
                {
                    if (!ctrlPredefinedList.Verify())
                        bValid = false;
                }
                else
                {
                    if (!ctrlConstructedList.Verify())
                        bValid = false;
                }
            }
            return bValid;
        }
        
        /// <summary>
        /// Returns true when the trimmed text equals the current name. Otherwise a RENAME_LIST
        /// query is sent and any listener's veto makes the name invalid. bShowMsg is false while
        /// typing, and true from ValidateCurrentSelection, where a failure also moves focus back to
        /// the name box.
        /// </summary>
        private bool ValidateListName(bool bShowMsg)
        {
            bool bCancel = false;
            string strOldName = "";
            var strReason = "";
            string strNewName = "";
            bool bValid = true;



            //Don't save if we have more than one list selected
            if (m_oSelectedListManager.Count != 1)
                return true;

            //Don't save if there has been no change
            strOldName = m_oSelectedListManager[0].Name;
            strNewName = GetListName();
            // The typed text is trimmed before comparing, so "Colors " counts as unchanged for a
            // list named "Colors".
            if (strOldName == strNewName)
                return true;

            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(BRASATEC.ZaldeVia.Modules.EEventMessage.Enum.RENAME_LIST,
                ref bCancel, ref strReason, new object[] { strOldName, strNewName });

            //If the event was cancelled, return the focus to the name
            if (bCancel)
            {
                bValid = false;
                if (bShowMsg)
                {
                    MessageBox.Show("The list name '" + strNewName + "' is not valid.  " + strReason + "\n\n" +
                        "Please rename the list and try again.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ctrlNameMaskEdit.Focus();
                }
            }

            return bValid;
        }

        private void ViewAdd(string strName, BRASATEC.ZaldeVia.Modules.EListType.Enum enumListType)
        {
            // Every list type other than CONSTRUCTED gets the "predefined" image.
            string strImageKey = "";

            if (enumListType == BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED)
            {
                strImageKey = "predefined";
            }
            else if (enumListType == BRASATEC.ZaldeVia.Modules.EListType.Enum.CONSTRUCTED)
            {
                strImageKey = "constructed";
            }
            else
            {
                strImageKey = "predefined";
            }

            // The new item is left selected and focused, so callers clear or rebuild the selection
            // themselves.
            ListViewItem oItem = lvLists.Items.Add(strName, strImageKey);
            oItem.Selected = true;
            oItem.Focused = true;
        }

        /// <summary>
        /// Returns the first item whose text matches exactly, with case counting; returns null when
        /// none matches.
        /// </summary>
        private ListViewItem ViewItemByName(string strName)
        {
            for (int i = 0; i < lvLists.Items.Count; i++)
            {
                if (lvLists.Items[i].Text == strName)
                {
                    return lvLists.Items[i];
                }
            }
            return null;
        }

        private void ViewRemove(string strName)
        {
            for (int i = 0; i < lvLists.Items.Count; i++)
            {
                if (lvLists.Items[i].Text == strName)
                {
                    lvLists.Items.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Selects the first matching item without clearing other selections; callers unselect all
        /// first.
        /// </summary>
        private void ViewSelect(string strName)
        {
            for (int i = 0; i < lvLists.Items.Count; i++)
            {
                if (lvLists.Items[i].Text == strName)
                {
                    lvLists.Items[i].Selected = true;
                    lvLists.Items[i].Focused = true;
                    break;
                }
            }
        }

        private void ViewUnselectAll()
        {
            for (int i = 0; i < lvLists.Items.Count; i++)
            {
                lvLists.Items[i].Selected = false;
                lvLists.Items[i].Focused = false;
            }
        }

		/// <summary>
		/// Holds the help topic that the help handler shows; UpdateSettingsView sets it.
		/// </summary>
		public string HelpContextId {
			get;
			set;
		}

		/// <summary>
		/// If the current single selection fails validation, the view's selection is put back to
		/// the lists in m_oSelectedListManager, so the user cannot move away from an invalid list.
		/// Otherwise the list is saved, the selection is rebuilt from the view's selected items by
		/// name, and the panel is refreshed. Keyboard and mouse-move paths also call this.
		/// </summary>
		private void lvLists_Click(System.Object sender, System.EventArgs e)
        {
            //Check for a valid selection
            if (!ValidateCurrentSelection())
            {
                ViewUnselectAll();
                for (int i = 0; i < m_oSelectedListManager.Count; i++)
                    ViewSelect(m_oSelectedListManager[i].Name);
                return;
            }

            //Save the current selection
            SaveCurrentSelection();

            //Get the selected lists
            m_oSelectedListManager.RemoveAll();
            for (int i = 0; i < lvLists.Items.Count; i++)
            {
                if (lvLists.Items[i].Selected)
                    m_oSelectedListManager.Add(ListManager.GetListByName(lvLists.Items[i].Text));
            }

            //Update the settings view
            UpdateSettingsView();
        }
			
        private void lvLists_MouseMove(object sender, MouseEventArgs e)
        {
            // Each mouse move over the view checks whether the selection has drifted from
            // m_oSelectedListManager.
            CheckUpdateSelectedLists();
        }

		/// <summary>
		/// The MouseMove event occurs even when a control is diabled.
		/// Visual Basic does not check for this, but we want to verify that the proper lists are
		/// displayed in the settings panel.
		/// </summary>
		/// <remarks></remarks>
		private void CheckUpdateSelectedLists()
        {
            // The view's selected names are compared with m_oSelectedListManager without regard to
            // order, and any difference triggers lvLists_Click to resync. For example, A and B
            // selected in the view while the selection holds A and C: the counts match, but B is
            // not found, so a resync runs.
            bool bFound = false;
            System.Collections.Generic.List<string> myNames = new System.Collections.Generic.List<string>();

            //Build a local string array
            for (int i = 0; i < lvLists.Items.Count; i++)
            {
                if (lvLists.Items[i].Selected)
                    myNames.Add(lvLists.Items[i].Text);
            }

            //If we do not have the same number of tables, update the display
            if (myNames.Count != m_oSelectedListManager.Count)
            {
                lvLists_Click(lvLists, new System.EventArgs());
                return;
            }

            //Check to see if the item exists
            for (int i = 0; i < myNames.Count; i++)
            {
                bFound = false;
                for (int j = 0; j < m_oSelectedListManager.Count; j++)
                {
                    if (myNames[i] == m_oSelectedListManager[j].Name)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    lvLists_Click(lvLists, new System.EventArgs());
                    return;
                }
            }
        }
        
        /// <summary>
        /// Yields the form and chosen controls lazily, each wrapped with a fixed string key,
        /// including controls nested inside the name box and the constructed list editor; none from
        /// the predefined list editor are included.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IJintControl> GetControls()
		{
			yield return new JintWinFormsForm(this, "FormLists");
			yield return new JintWinFormsListView(lvLists, "ListViewLists");
			yield return new JintWinFormsButton(cmdAddPredefined, "ButtonAddPredefined");
			yield return new JintWinFormsButton(cmdAddConstructed, "ButtonAddConstructed");
			yield return new JintWinFormsButton(cmdDelete, "ButtonDelete");
			yield return new JintWinFormsButton(cmdCut, "ButtonCut");
			yield return new JintWinFormsButton(cmdCopy, "ButtonCopy");
			yield return new JintWinFormsButton(cmdPaste, "ButtonPaste");
			yield return new JintWinFormsButton(cmdQuickPrint, "ButtonPrint");
			yield return new JintWinFormsTextBox(ctrlNameMaskEdit.txtText, "TextboxName");
			yield return new JintWinFormsButton(ctrlConstructedList.cmdHelp, "ButtonHelp");
			yield return new JintWinFormsButton(ctrlConstructedList.cmdVerify, "ButtonVerify");
			yield return new JintWinFormsButton(ctrlConstructedList.cmdEditText, "ButtonEdit");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
		}
	}
}
