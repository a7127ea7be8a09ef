/*
 * Edits an ordered list of attributes and the levels of each attribute, keeping two list boxes in
 * step with an AttributeManager. lbAttributes shows the model row for row, and lbLevels shows the
 * levels of the one selected attribute, rebuilt by RefreshLevels. RefreshRank keeps the ranking
 * dropdown in step with the selection. Each structural change (add, paste, delete, move, ranking)
 * follows the same order. First a query message goes to the global event manager, which can veto
 * it with a reason. Then an action message is sent, and only after that are the list boxes updated
 * locally. Callers set the public properties and then call Initialize; two flags stop selection
 * handlers from reacting while code changes the lists itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Linq;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;

using LighthouseStudio.Core.Properties;
using BRASATEC.ZaldeVia.Components;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Controls
{
    /// <summary>
    /// Implements IQuickPrint through the QuickPrint method near the end; btQuickPrint_Click passes
    /// this control to PrintStudySettingsForm as the content source.
    /// </summary>
    public class Attributes : System.Windows.Forms.UserControl, IQuickPrint
    {
        #region Private Member Variables

        // Boolean flag indicating whether the dropdown to display the a priori
        // ranking of a group of attributes is updating its value through code
        // or via user input.
        private bool bRefreshingRank;
        /// <summary>
        /// Set while code moves or removes attribute rows. The selection changes made by
        /// SetSelected and NumberedRemoveItem then do not reach lbAttributes_SelectedIndexChanged,
        /// so the level pane and ranking are not rebuilt partway through a loop. The callers clear
        /// it again and refresh explicitly where needed.
        /// </summary>
        private bool bManualUpdate;

        /// <summary>
        /// Initialize stores both services and they are only passed on: to the conditional
        /// relationships and prohibitions dialogs and to the print settings form. They stay null
        /// until Initialize runs.
        /// </summary>
        private WPF.Core.IDialogService _dialogService;
        private ZalmeRex.Core.ILicenseManager _licenseManager;

        #endregion Private Member Variables

        #region Win Form Designer
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolTip tipMain;
        private System.Windows.Forms.Button btProhibitions;
        private System.Windows.Forms.Button btConditionalRels;
        private System.Windows.Forms.Button btQuickPrint;
        private System.Windows.Forms.ComboBox cbRanking;
        private System.Windows.Forms.Button btEditAtt;
        private System.Windows.Forms.Button btDelAtt;
        private System.Windows.Forms.Button btAddAtt;
        private System.Windows.Forms.Button btAttDown;
        private System.Windows.Forms.Button btAttUp;
        private System.Windows.Forms.Button btCutAtt;
        private System.Windows.Forms.Button btCopyAtt;
        private System.Windows.Forms.Button btPasteAtt;
        private System.Windows.Forms.GroupBox fraAttributes;
        private System.Windows.Forms.Button btLevelUp;
        private System.Windows.Forms.Button btLevelDown;
        private System.Windows.Forms.Button btEditLevel;
        private System.Windows.Forms.Button btDelLevel;
        private System.Windows.Forms.Button btAddLevel;
        private System.Windows.Forms.Button btCutLevel;
        private System.Windows.Forms.Button btCopyLevel;
        private System.Windows.Forms.Button btPasteLevel;
        private System.Windows.Forms.GroupBox fraLevels;
        private System.Windows.Forms.Label lblRanking;
        /// <summary>
        /// Multi-select list of attributes in which row i shows AttributeManager[i]. Every handler
        /// relies on this index match when it passes row numbers in event payloads or reads names
        /// back from the model.
        /// </summary>
        private CSSIListBox lbAttributes;
        /// <summary>
        /// Multi-select list of the levels of the single attribute selected in lbAttributes; row i
        /// is GetLevel(i) of that attribute. No SelectedIndexChanged handler is attached to it, so
        /// level moves need no suppression flag.
        /// </summary>
        private CSSIListBox lbLevels;
        #endregion Win Form Designer

        #region Public Member Variables

        /// <summary>
        /// Read only by Initialize, which uses it to show or hide the ranking label and dropdown.
        /// It must be set before Initialize is called; later changes have no effect on the
        /// controls.
        /// </summary>
        [Browsable(false)]
        public bool AllowLevelRanking
        {
            get;
            set;
        }

        /// <summary>
        /// Model behind both list boxes. Initialize and most handlers index into it without a null
        /// check, so it must be assigned before Initialize. The conditional relationships and
        /// prohibitions dialogs work on a Clone, and on OK only selected parts are copied back.
        /// </summary>
        [Browsable(true)]
        public AttributeManager AttributeManager
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies the help context ids for the attribute and level editor dialogs; it is
        /// dereferenced each time one of those dialogs opens.
        /// </summary>
        [Browsable(false)]
        public IAttributesUIUser AttributesUIUser
        {
            get;
            set;
        }

        /// <summary>
        /// When null, Initialize hides the Conditional Relationships button; otherwise it is handed
        /// to that dialog.
        /// </summary>
        [Browsable(false)]
        public ICondRelUIUser CondRelUIUser
        {
            get;
            set;
        }

        /// <summary>
        /// Passed unchanged to the prohibitions dialog as its UIUser.
        /// </summary>
        [Browsable(false)]
        public IProhibitionsUIUser ProhibitionsUIUser
        {
            get;
            set;
        }

        /// <summary>
        /// Sent as the first element of every query and action payload so that listeners know which
        /// exercise is being edited. It is also used to look up the exercise handed to the
        /// conditional relationships dialog.
        /// </summary>
        [Browsable(false)]
        public String ExerciseKey
        {
            get;
            set;
        }

        #endregion Public Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Attributes"/> class.
        /// </summary>
        public Attributes()
            : base()
        {
            // This call is required by the Win Form Designer.

            InitializeComponent();
        }

        #endregion Constructor

        #region Method Overrides

        #region Method Overrides

        /// <summary>
        /// Initializes the specified dialog service.
        /// </summary>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="licenseManager">The license manager.</param>
        public void Initialize(WPF.Core.IDialogService dialogService,
            ZalmeRex.Core.ILicenseManager licenseManager)
        {
            // Must run after the public properties are set, because it reads AllowLevelRanking,
            // AttributeManager and CondRelUIUser. It fills lbAttributes by appending rows and does
            // not clear rows that are already there.
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            bRefreshingRank = false;

            lblRanking.Visible = AllowLevelRanking;
            cbRanking.Visible = AllowLevelRanking;

            // Rows are added in model order, so row a shows AttributeManager[a], which is the
            // index match the other handlers depend on.
            for (int a = 0; a < AttributeManager.Count; a++)
            {
                lbAttributes.NumberedAddItem(
                    AttributeManager[a].FriendlyLabelOrDisplayTextIfNone);
            }


            // SetSelected also raises SelectedIndexChanged, which refreshes both panes. The
            // explicit calls below still matter for an empty model: no selection event fires then,
            // yet the level controls must be disabled and the ranking dropdown reset.
            if (lbAttributes.Items.Count > 0)
            {
                lbAttributes.SetSelected(0, true);
            }

            RefreshLevels();
            RefreshRank();

            // Conditional relationships can only be opened when a CondRelUIUser was supplied
            // before Initialize.
            btConditionalRels.Visible = CondRelUIUser != null;
        }

        #endregion Method Overrides

        /// <summary>
        /// Handles the DoubleClick event of the lbAttributes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lbAttributes_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts exactly like pressing Edit, including its messages for zero or
            // several selected attributes.
            btEditAtt_Click(sender, e);
        }

        /// <summary>
        /// Handles the KeyDown event of the lbAttributes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void lbAttributes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Each shortcut runs only while its button is enabled, so the keyboard follows the
            // same state as the buttons. Ctrl+X, Ctrl+C and Ctrl+V are checked in that order.
            // Delete is matched on the key code alone, so it works with or without modifiers.
            if (e.Control && e.KeyCode == System.Windows.Forms.Keys.X
                          && btCutAtt.Enabled)
            {
                btCutAtt_Click(this, EventArgs.Empty);
            }
            else if (e.Control && e.KeyCode == System.Windows.Forms.Keys.C
                          && btCopyAtt.Enabled)
            {
                btCopyAtt_Click(this, EventArgs.Empty);
            }
            else if (e.Control && e.KeyCode == System.Windows.Forms.Keys.V
                          && btPasteAtt.Enabled)
            {
                btPasteAtt_Click(this, EventArgs.Empty);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Delete
                          && btDelAtt.Enabled)
            {
                btDelAtt_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the Click event of the btAddAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btAddAtt_Click(object sender, EventArgs e)
        {
            // The new row goes just after the last entry of SelectedIndices, or at the end when
            // nothing is selected. Example: five rows with rows 1 and 3 selected give 3 + 1 = 4;
            // with no selection the result is 5.
            int iInsert = lbAttributes.Items.Count;

            if (lbAttributes.SelectedIndices.Count > 0)
            {
                iInsert = lbAttributes.SelectedIndices[lbAttributes.SelectedIndices.Count - 1] + 1;
            }

            // The empty attribute is created before the query, so the query and the later action
            // message carry the same object; the dialog fills it in between.
            AttributeBase idAttributeBase = new AttributeBase();

            string strError = string.Empty;
            bool bCancel = false;

            // The query runs before the editor opens, so a listener can refuse the add by setting
            // bCancel before the user types anything. A veto with an empty strError returns
            // silently, with no message box.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.ADD_ATTRIBUTES,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iInsert, new AttributeBase[] { idAttributeBase } });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "An attribute could not be added due to the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            // Cancelling the editor leaves the model and the list untouched, because the action
            // message is sent only on OK.
            using (dlgSimpleTextEditor dlgAttribute = new dlgSimpleTextEditor())
            {
                dlgAttribute.EditText = "";
                dlgAttribute.Label = "";
                dlgAttribute.Editing = false;
                dlgAttribute.ShowLabel = true;
                dlgAttribute.ItemName = "Attribute";
                dlgAttribute.HelpContextId = AttributesUIUser.HelpIdEditAttribute;
                dlgAttribute.ShowDialog();

                if (dlgAttribute.DialogResult == DialogResult.OK)
                {
                    idAttributeBase.FriendlyLabel = dlgAttribute.Label;
                    idAttributeBase.DisplayText = dlgAttribute.EditText;
                    // New attributes always start with no a priori ranking, whatever the ranking
                    // dropdown currently shows.
                    idAttributeBase.APrioriRanking = EAprioriRanking.Enum.NONE;

                    // The action message goes out first. Only then is the row inserted locally, at
                    // the same iInsert that was sent in the payload.
                    GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                        EEventMessage.Enum.ADD_ATTRIBUTES,
                        new object[] { this.ExerciseKey, iInsert, new AttributeBase[] { idAttributeBase } });

                    // Clearing the selection first drops any multi-selection, so after SetSelected
                    // only the new row is selected and the level pane shows that attribute.
                    lbAttributes.SelectedIndex = -1;
                    lbAttributes.NumberedInsertItem(iInsert,
                        idAttributeBase.FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(iInsert, true);
                    RefreshLevels();
                    RefreshRank();
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btDelAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btDelAtt_Click(object sender, EventArgs e)
        {
            // The removal, the veto check and the refresh all happen in DeleteSelectedAttributes;
            // this handler only checks for a selection and asks for confirmation. The wording
            // follows the count, e.g. three selected rows give "delete all 3 selected attributes".
            if (lbAttributes.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select one or more attributes to delete.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            string strPrompt = "Are you sure you want to delete the selected attribute and all of its levels?";

            if (lbAttributes.SelectedItems.Count > 1)
            {
                strPrompt = string.Format(
                    "Are you sure you want to delete all {0} selected"
                    + " attributes and all of their levels?",
                    lbAttributes.SelectedItems.Count);
            }

            DialogResult dlgResult = MessageBox.Show(strPrompt,
                                                     "Lighthouse Studio",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Question);

            if (dlgResult == DialogResult.Yes)
            {
                DeleteSelectedAttributes();
            }

        }

        /// <summary>
        /// Handles the Click event of the btEditAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btEditAtt_Click(object sender, EventArgs e)
        {
            // Edit needs exactly one selected row; zero and several selections each get their own
            // message.
            if (lbAttributes.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select an attribute to edit.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            if (lbAttributes.SelectedItems.Count > 1)
            {
                MessageBox.Show("Please select only one attribute to edit.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            // Edits change the AttributeBase in place. No query or action message is sent, and
            // only this row's text is rewritten. Cancelling the dialog leaves both the label and
            // the display text unchanged.
            AttributeBase idAttributeBase = AttributeManager[lbAttributes.SelectedIndex];

            using (dlgSimpleTextEditor dlgAttribute = new dlgSimpleTextEditor())
            {
                dlgAttribute.Label = idAttributeBase.FriendlyLabel;
                dlgAttribute.EditText = idAttributeBase.DisplayText;
                dlgAttribute.Editing = true;
                dlgAttribute.ShowLabel = true;
                dlgAttribute.ItemName = "Attribute";
                dlgAttribute.HelpContextId = AttributesUIUser.HelpIdEditAttribute;
                dlgAttribute.ShowDialog();

                if (dlgAttribute.DialogResult == DialogResult.OK)
                {
                    idAttributeBase.FriendlyLabel = dlgAttribute.Label;
                    idAttributeBase.DisplayText = dlgAttribute.EditText;

                    lbAttributes.NumberedSetItem(lbAttributes.SelectedIndex,
                        idAttributeBase.FriendlyLabelOrDisplayTextIfNone);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btCutAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btCutAtt_Click(object sender, EventArgs e)
        {
            // Cut is a copy followed by a delete, and it skips the confirmation prompt that the
            // Delete button shows.
            if (lbAttributes.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // The previous clipboard content is captured first. If DeleteSelectedAttributes is
            // vetoed, that content is put back, so a failed cut leaves the clipboard as it was. If
            // the copy itself fails, the handler beeps and nothing is deleted.
            IDataObject oData = Clipboard.GetDataObject();

            if (!CopySelectedAttributes())
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (!DeleteSelectedAttributes())
            {
                ClipboardHelpers.SetDataObject(oData);
            }
        }

        /// <summary>
        /// Handles the Click event of the btCopyAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btCopyAtt_Click(object sender, EventArgs e)
        {
            // Copy gives the same beep when nothing is selected and when writing to the clipboard
            // fails.
            if (lbAttributes.SelectedItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            if (!CopySelectedAttributes())
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }
        }

        /// <summary>
        /// Handles the Click event of the btPasteAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btPasteAtt_Click(object sender, EventArgs e)
        {
            // Get the clipboard data
            SawtoothClipboardData clipboardData = new SawtoothClipboardData();
            // Attributes are taken from the first source that yields any. That is attribute
            // elements in the clipboard XML, then a single predefined-list element, then plain
            // text.
            clipboardData.GetClipboardData();

            // Create list of attributes to be added.
            List<AttributeBase> listAttributes = new List<AttributeBase>();

            if (clipboardData.Xml != null)
            {
                // Descendants finds attribute elements at any depth and in document order. XML
                // written by CopySelectedAttributes, one element per selected row, is therefore
                // read back in the copied row order.
                foreach (XElement node in
                        clipboardData.Xml.Descendants("attribute"))
                {
                    AttributeBase idAttributeBase = new AttributeBase();

                    idAttributeBase.SetElement(node);
                    listAttributes.Add(idAttributeBase);
                }

                // The XML is read as a predefined-list manager only when it holds no attribute
                // elements. It must contain exactly one top-level element with that manager's
                // name; zero or several fall through to the text path. Each list of attribute type
                // becomes one attribute named after the list, with one level per list item
                // carrying its display text and friendly label. Lists of other types are skipped.
                if (listAttributes.Count == 0)
                {
                    ListManager lmPredefinedLists = new ListManager();
                    IEnumerable<XElement> xElement =
                        clipboardData.Xml.Elements(lmPredefinedLists.ElementName);

                    if (xElement.Count() == 1)
                    {
                        lmPredefinedLists.SetElement(xElement.First());

                        for (int i = 0; i < lmPredefinedLists.Count; i++)
                        {
                            if (lmPredefinedLists[i].ListType ==
                                EPredefinedList.Enum.APLIST_TYPE_ATTRIBUTE)
                            {
                                PredefinedList idList =
                                    lmPredefinedLists[i] as PredefinedList;

                                AttributeBase idAttributeBase = new AttributeBase();

                                idAttributeBase.DisplayText = idList.Name;

                                for (int m = 0; m < idList.Count; m++)
                                {
                                    Level idLevel = new Level();

                                    idLevel.DisplayText = idList[m].DisplayText;
                                    idLevel.FriendlyLabel = idList[m].FriendlyLabel;

                                    idAttributeBase.AddLevel(idLevel);
                                }

                                listAttributes.Add(idAttributeBase);
                            }
                        }
                    }
                }
            }

            // Text is the last resort. It is split on new lines and tabs, and the pieces are
            // turned into attributes by ConvertClipboardDataToFriendlyDisplayable.
            if (listAttributes.Count == 0 && clipboardData.Text != string.Empty)
            {
                IEnumerable<AttributeBase> atr =
                    (ListItemHelpers.ConvertClipboardDataToFriendlyDisplayable<AttributeBase>(
                        clipboardData.SplitTextByNewLinesAndTabs()));

                listAttributes.AddRange(atr);
            }

            // Confirm something to paste
            if (listAttributes.Count() < 1)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // Same insertion rule as Add: just after the last selected row, or at the end of the
            // list.
            int iInsert = lbAttributes.Items.Count;

            if (lbAttributes.SelectedIndices.Count > 0)
            {
                iInsert = lbAttributes.SelectedIndices[lbAttributes.SelectedIndices.Count - 1] + 1;
            }

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            // The whole batch is queried and added as one array, so a veto rejects all pasted
            // attributes together.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.ADD_ATTRIBUTES,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iInsert, listAttributes.ToArray() });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The attribute(s) on the clipboard could not be pasted due to the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.ADD_ATTRIBUTES,
                new object[] { this.ExerciseKey, iInsert, listAttributes.ToArray() });

            // Remove random selections
            lbAttributes.SelectedIndex = -1;

            // Rows are inserted at consecutive positions and each one is selected, so the pasted
            // block becomes the selection. Example: with row 2 selected, pasting three attributes
            // fills rows 3, 4 and 5, all selected. Each SetSelected raises SelectedIndexChanged,
            // so the level pane is disabled as soon as more than one row is selected.
            for (int i = 0; i < listAttributes.Count; i++)
            {
                lbAttributes.NumberedInsertItem(iInsert + i,
                    listAttributes[i].FriendlyLabelOrDisplayTextIfNone);
                lbAttributes.SetSelected(iInsert + i, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the btAttDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btAttDown_Click(object sender, EventArgs e)
        {
            // Nothing can move down when nothing is selected or when the last row is selected;
            // both cases just beep.
            if (lbAttributes.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            if (lbAttributes.GetSelected(lbAttributes.Items.Count - 1))
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // Get the currently selected items
            List<int> listIndices = new List<int>();

            // Selected indices are collected in ascending order and sent, together with
            // ExerciseKey, in both the query and the action payload.
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    listIndices.Add(i);
                }
            }

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            // A veto returns before anything changes. The list box is rewritten only after the
            // action message has been sent.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, listIndices });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The selected attribute(s) could not be moved for the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN,
                new object[] { this.ExerciseKey, listIndices });

            // This control refreshes the Levels display when an attribute is selected.
            // It needs to know that the selection switch is due to manual updating.
            bManualUpdate = true;

            // Move the Attributes and Labels Down.
            for (int a = lbAttributes.Items.Count - 1; a >= 0; a--)
            {
                // Rows are walked from the bottom, so a row selected in this pass (a + 1) has
                // already been visited and is not moved again. Both rows' texts are read back from
                // AttributeManager after the action message. Example: five rows with rows 1 and 3
                // selected end with rows 2 and 4 selected; adjacent rows 1 and 2 end as rows 2 and
                // 3.
                if (lbAttributes.GetSelected(a))
                {
                    lbAttributes.NumberedSetItem(a + 1, this.AttributeManager[a + 1].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(a + 1, true);

                    lbAttributes.NumberedSetItem(a, this.AttributeManager[a].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(a, false);
                }
            }

            // reset manual update flag to make level display reflect change in selection
            bManualUpdate = false;
        }

        /// <summary>
        /// Handles the Click event of the btAttUp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btAttUp_Click(object sender, EventArgs e)
        {
            // Mirror of moving down: nothing selected, or the first row selected, just beeps.
            if (lbAttributes.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            if (lbAttributes.GetSelected(0))
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // Get the currently selected items
            List<int> listIndices = new List<int>();

            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    listIndices.Add(i);
                }
            }

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.MOVE_ATTRIBUTES_UP,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, listIndices });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The selected attribute(s) could not be moved for the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.MOVE_ATTRIBUTES_UP,
                new object[] { this.ExerciseKey, listIndices });

            // This control refreshes the Levels display when an attribute is selected.
            // It needs to know that the selection switch is due to manual updating.
            bManualUpdate = true;

            // Move the Attributes and Labels Up.
            for (int a = 0; a < lbAttributes.Items.Count; a++)
            {
                // Rows are walked from the top, so the row selected at a - 1 has already been
                // visited and is not moved twice. Texts are read back from the model. Example:
                // rows 2 and 4 selected end as rows 1 and 3.
                if (lbAttributes.GetSelected(a))
                {
                    lbAttributes.NumberedSetItem(a - 1, this.AttributeManager[a - 1].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(a - 1, true);

                    lbAttributes.NumberedSetItem(a, this.AttributeManager[a].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(a, false);
                }
            }

            // reset manual update flag to make level display reflect change in selection
            bManualUpdate = false;
        }

        /// <summary>
        /// Handles the DoubleClick event of the lbLevels control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lbLevels_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts exactly like pressing the level Edit button.
            btEditLevel_Click(sender, e);
        }

        /// <summary>
        /// Handles the KeyDown event of the lbLevels control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void lbLevels_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Same shortcut rules as the attribute list. RefreshLevels disables the level buttons
            // unless exactly one attribute is selected, so these shortcuts do nothing in that
            // state.
            if (e.Control && e.KeyCode == System.Windows.Forms.Keys.X
                           && btCutLevel.Enabled)
            {
                btCutLevel_Click(this, EventArgs.Empty);
            }
            else if (e.Control && e.KeyCode == System.Windows.Forms.Keys.C
                          && btCopyLevel.Enabled)
            {
                btCopyLevel_Click(this, EventArgs.Empty);
            }
            else if (e.Control && e.KeyCode == System.Windows.Forms.Keys.V
                          && btPasteLevel.Enabled)
            {
                btPasteLevel_Click(this, EventArgs.Empty);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Delete
                          && btDelLevel.Enabled)
            {
                btDelLevel_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the Click event of the btAddLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btAddLevel_Click(object sender, EventArgs e)
        {
            // This is the one level handler that checks the attribute selection itself;
            // SelectedIndex is -1 when no attribute is selected.
            int iAttribute = lbAttributes.SelectedIndex;

            if (iAttribute < 0)
            {
                MessageBox.Show("Please select an attribute to add a new level to.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            // The new level goes just after the last selected level, or at the end of the list.
            // The payload carries the attribute index as well as this position.
            int iInsert = lbLevels.Items.Count;

            if (lbLevels.SelectedIndices.Count > 0)
            {
                iInsert = lbLevels.SelectedIndices[lbLevels.SelectedIndices.Count - 1] + 1;
            }

            Level idLevel = new Level();

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            // As with attributes, the query runs before the editor opens and the action message is
            // sent only on OK. Afterwards the new level is the only selected row; lbLevels has no
            // selection handler, so no refresh follows.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.ADD_LEVELS,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iAttribute, iInsert, new Level[] { idLevel } });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "A level could not be added due to the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            using (dlgSimpleTextEditor dlgLevel = new dlgSimpleTextEditor())
            {
                dlgLevel.Label = "";
                dlgLevel.EditText = "";
                dlgLevel.Editing = false;
                dlgLevel.ShowLabel = true;
                dlgLevel.ItemName = "Level";
                dlgLevel.HelpContextId = AttributesUIUser.HelpIdEditLevel;

                if (dlgLevel.ShowDialog() == DialogResult.OK)
                {
                    idLevel.FriendlyLabel = dlgLevel.Label;
                    idLevel.DisplayText = dlgLevel.EditText;

                    GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                        EEventMessage.Enum.ADD_LEVELS,
                        new object[] { this.ExerciseKey, iAttribute, iInsert, new Level[] { idLevel } });

                    lbLevels.SelectedIndex = -1;
                    lbLevels.NumberedInsertItem(iInsert,
                        idLevel.FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(iInsert, true);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btDelLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btDelLevel_Click(object sender, EventArgs e)
        {
            // The removal, the veto handling and the list update are in DeleteSelectedLevels; the
            // prompt wording follows the count of selected levels.
            if (lbLevels.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select one or more levels to delete.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            string strPrompt = "Are you sure you want to delete the selected level?";

            if (lbLevels.SelectedItems.Count > 1)
            {
                strPrompt = string.Format(
                            "Are you sure you want to delete all {0} selected levels?",
                            lbLevels.SelectedItems.Count);
            }

            DialogResult dlgResult = MessageBox.Show(strPrompt,
                                                     "Lighthouse Studio",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Question);

            if (dlgResult == DialogResult.Yes)
            {
                DeleteSelectedLevels();
            }
        }

        /// <summary>
        /// Handles the Click event of the btEditLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btEditLevel_Click(object sender, EventArgs e)
        {
            // Edit needs exactly one selected level.
            if (lbLevels.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a level to edit.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            if (lbLevels.SelectedItems.Count > 1)
            {
                MessageBox.Show("Please select only one level to edit.",
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            // iAttrib is the single selected attribute, because the level buttons are enabled only
            // in that state. The Level object is changed in place with no query or action message,
            // and then just that row is rewritten.
            int iAttrib = lbAttributes.SelectedIndex;
            int iLevel = lbLevels.SelectedIndex;
            Level idLevel = AttributeManager[iAttrib].GetLevel(iLevel);

            using (dlgSimpleTextEditor dlgLevel = new dlgSimpleTextEditor())
            {
                dlgLevel.Label = idLevel.FriendlyLabel;
                dlgLevel.EditText = idLevel.DisplayText;
                dlgLevel.Editing = true;
                dlgLevel.ShowLabel = true;
                dlgLevel.ItemName = "Level";
                dlgLevel.HelpContextId = AttributesUIUser.HelpIdEditLevel;

                if (dlgLevel.ShowDialog() == DialogResult.OK)
                {
                    idLevel.FriendlyLabel = dlgLevel.Label;
                    idLevel.DisplayText = dlgLevel.EditText;

                    lbLevels.NumberedSetItem(iLevel,
                        idLevel.FriendlyLabelOrDisplayTextIfNone);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btCutLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btCutLevel_Click(object sender, EventArgs e)
        {
            // Cutting levels works like cutting attributes: copy first, then delete without
            // confirmation. The earlier clipboard content is restored if the delete is vetoed.
            if (lbLevels.SelectedItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            IDataObject oData = Clipboard.GetDataObject();

            if (!CopySelectedLevels())
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (!DeleteSelectedLevels())
            {
                ClipboardHelpers.SetDataObject(oData);
            }
        }

        /// <summary>
        /// Handles the Click event of the btCopyLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btCopyLevel_Click(object sender, EventArgs e)
        {
            // Beeps both when nothing is selected and when writing to the clipboard fails.
            if (lbLevels.SelectedItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            if (!CopySelectedLevels())
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }
        }

        /// <summary>
        /// Handles the Click event of the btPasteLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btPasteLevel_Click(object sender, EventArgs e)
        {
            // Get the clipboard data
            SawtoothClipboardData clipboardData = new SawtoothClipboardData();
            // Levels are taken from level elements anywhere in the clipboard XML. Text, split on
            // new lines and tabs, is used only when there are none. Unlike attribute paste, no
            // predefined-list format is read here.
            clipboardData.GetClipboardData();

            // Create list of levels to be added
            List<Level> listLevels = new List<Level>();

            if (clipboardData.Xml != null)
            {
                foreach (XElement node in clipboardData.Xml.Descendants("level"))
                {
                    Level idLevel = new Level();

                    idLevel.SetElement(node);
                    listLevels.Add(idLevel);
                }
            }
            if (listLevels.Count == 0 && clipboardData.Text != string.Empty)
            {
                IEnumerable<Level> levelList =
                    (ListItemHelpers.ConvertClipboardDataToFriendlyDisplayable<Level>(
                        clipboardData.SplitTextByNewLinesAndTabs()));
                listLevels.AddRange(levelList);
            }

            // Confirm something to paste
            if (listLevels.Count() < 1)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // The paste goes to the single selected attribute; the paste button and Ctrl+V are
            // enabled only in that state.
            int iAttribute = lbAttributes.SelectedIndex;

            int iInsert = lbLevels.Items.Count;

            if (lbLevels.SelectedIndices.Count > 0)
            {
                iInsert = lbLevels.SelectedIndices[lbLevels.SelectedIndices.Count - 1] + 1;
            }

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            // One query and one action message cover the whole batch, so a veto rejects every
            // pasted level.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.ADD_LEVELS,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iAttribute, iInsert, listLevels.ToArray() });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The level(s) on the clipboard could not be pasted" +
                        " for the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.ADD_LEVELS,
                new object[] { this.ExerciseKey, iAttribute, iInsert, listLevels.ToArray() });

            // Remove random selections
            lbLevels.SelectedIndex = -1;

            // New rows are inserted at consecutive positions and each is selected. Example: four
            // levels with row 1 selected, pasting two levels fills rows 2 and 3 and pushes the old
            // rows 2 and 3 down to 4 and 5.
            for (int i = 0; i < listLevels.Count; i++)
            {
                lbLevels.NumberedInsertItem(iInsert + i,
                    listLevels[i].FriendlyLabelOrDisplayTextIfNone);
                lbLevels.SetSelected(iInsert + i, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the btLevelDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btLevelDown_Click(object sender, EventArgs e)
        {
            // Beeps when no level is selected or when the last level is selected, since nothing
            // can move down.
            if (lbLevels.SelectedItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (lbLevels.GetSelected(lbLevels.Items.Count - 1))
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // Get the currently selected items
            List<int> listIndices = new List<int>();

            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    listIndices.Add(i);
                }
            }

            int iAttribute = lbAttributes.SelectedIndex;

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            // The payload carries iAttribute between ExerciseKey and the ascending level indices,
            // so listeners know whose levels move.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.MOVE_LEVELS_DOWN,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iAttribute, listIndices });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The selected level(s) could not be moved down for the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.MOVE_LEVELS_DOWN,
                new object[] { this.ExerciseKey, iAttribute, listIndices });


            // Move the Levels Down.
            for (int a = lbLevels.Items.Count - 1; a >= 0; a--)
            {
                // Same bottom-up walk as moving attributes, with level texts read back from the
                // selected attribute after the action message. No suppression flag is needed
                // because lbLevels has no selection handler.
                if (lbLevels.GetSelected(a))
                {
                    lbLevels.NumberedSetItem(a + 1, this.AttributeManager[iAttribute].GetLevel(a + 1).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(a + 1, true);

                    lbLevels.NumberedSetItem(a, this.AttributeManager[iAttribute].GetLevel(a).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(a, false);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btLevelUp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btLevelUp_Click(object sender, EventArgs e)
        {
            // Beeps when no level is selected or when the first level is selected.
            if (lbLevels.SelectedItems.Count < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            if (lbLevels.GetSelected(0))
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            // Get the currently selected items
            List<int> listIndices = new List<int>();

            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    listIndices.Add(i);
                }
            }

            int iAttribute = lbAttributes.SelectedIndex;

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.MOVE_LEVELS_UP,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iAttribute, listIndices });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The selected level(s) could not be moved up for the following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.MOVE_LEVELS_UP,
                new object[] { this.ExerciseKey, iAttribute, listIndices });

            // Move the Levels Up.
            for (int a = 0; a < lbLevels.Items.Count; a++)
            {
                // Top-down walk, so the row just selected at a - 1 is not moved a second time.
                if (lbLevels.GetSelected(a))
                {
                    lbLevels.NumberedSetItem(a - 1, this.AttributeManager[iAttribute].GetLevel(a - 1).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(a - 1, true);

                    lbLevels.NumberedSetItem(a, this.AttributeManager[iAttribute].GetLevel(a).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(a, false);
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbRanking control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbRanking_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Set by RefreshRank while it writes SelectedIndex, so a value shown from the model is
            // not sent back as if the user had picked it.
            if (bRefreshingRank)
            {
                return;
            }

            // Localized array to store all selected indecies in order to change them 
            //at once.
            List<int> lstActiveAttribs = new List<int>();

            // Gather a list of all of the indecies that need changing.
            for (int i = 0; i < this.lbAttributes.Items.Count; ++i)
            {
                // The dropdown index is cast straight to the ranking enum, so the order of the
                // combo items must match the enum values. Only selected attributes whose ranking
                // differs are collected; if all of them already hold the chosen ranking, no
                // message is sent.
                if (this.lbAttributes.GetSelected(i)
                    && this.AttributeManager[i].APrioriRanking != (EAprioriRanking.Enum)this.cbRanking.SelectedIndex)
                {
                    lstActiveAttribs.Add(i);
                }
            }

            // If there was at least one attribute that needed changing...
            if (lstActiveAttribs.Count > 0)
            {
                // Call the Event manager to make sure all is well
                string strError = string.Empty;
                bool bCancel = false;

                GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                    EEventMessage.Enum.APRIORI_ATTRIBUTES,
                    ref bCancel,
                    ref strError,
                    new object[] { this.ExerciseKey, this.cbRanking.SelectedIndex, lstActiveAttribs });

                // On a veto, RefreshRank resets the dropdown from the model. No message box is
                // shown, even when strError is set.
                if (bCancel)
                {
                    this.RefreshRank();

                    return;
                }
                else
                {
                    // Once the list is finished, we loop through it and change every applicable 
                    // attribute to the new value.
                    foreach (int x in lstActiveAttribs)
                    {
                        // The ranking is written into the model here, before the action message
                        // goes out, so the action message is sent after the new values are already
                        // stored.
                        this.AttributeManager[x].APrioriRanking = (EAprioriRanking.Enum)this.cbRanking.SelectedIndex;
                    }

                    GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                        EEventMessage.Enum.APRIORI_ATTRIBUTES,
                        new object[] { this.ExerciseKey, this.cbRanking.SelectedIndex, lstActiveAttribs });
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btConditionalRels control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btConditionalRels_Click(object sender, System.EventArgs e)
        {
            // Both this editor and Prohibitions need at least two attributes, each with at least
            // two levels. The level check reports the first attribute that fails, numbered from
            // one: a = 2 is reported as "Attribute 3".
            if (AttributeManager.Count < 2)
            {
                MessageBox.Show("Conditional Relationships cannot be edited at this time.  " +
                    string.Format("The exercise needs a minimum of {0} attributes.",
                    2),
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            for (int a = 0; a < AttributeManager.Count; a++)
            {
                if (AttributeManager[a].LevelCount < 2)
                {
                    MessageBox.Show("Conditional Relationships cannot be edited "
                                  + "at this time.  "
                                  + string.Format(
                                    "Attributes need a minimum of {0} levels.  "
                                  + "Attribute {1} has too few levels.",
                                    2,
                                    a + 1),
                                    "Lighthouse Studio",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);

                    return;
                }
            }

            // The dialog works on a Clone, so cancelling discards its edits. The exercise is
            // looked up by ExerciseKey.
            using (ConditionalRelationships dlgCondRel =
                      new ConditionalRelationships(_dialogService, _licenseManager)
                      {
                          AttributeManager = AttributeManager.Clone(),
                          CondRelUIUser = CondRelUIUser,
                          Exercise =
                              GlobalVariablesSingleton.Study.CvaManager.ExerciseByKey(
                                  this.ExerciseKey)
                      })
            {
                if (dlgCondRel.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the CondRelManager is taken back from the clone; any other changes the
                    // dialog made to the cloned attributes are dropped.
                    this.AttributeManager.CondRelManager = dlgCondRel.AttributeManager.CondRelManager;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btProhibitions control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btProhibitions_Click(object sender, System.EventArgs e)
        {
            if (AttributeManager.Count < 2)
            {
                MessageBox.Show("Prohibitions cannot be edited at this time.  " +
                    string.Format(
                    "The exercise needs a minimum of {0} attributes.",
                    2),
                    "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }

            for (int a = 0; a < AttributeManager.Count; a++)
            {
                if (AttributeManager[a].LevelCount < 2)
                {
                    MessageBox.Show("Prohibitions cannot be edited at this time.  " +
                        string.Format(
                        "Attributes need a minimum of {0} levels.  " +
                        "Attribute {1} has too few levels.",
                        2,
                        a + 1),
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return;
                }
            }

            // The prohibitions dialog also edits a Clone, so cancelling discards its changes.
            using (dlgProhibitions dlgProhibitions = new dlgProhibitions(_dialogService, _licenseManager)
                                  {
                                      AttributeManager = AttributeManager.Clone(),
                                      UIUser = ProhibitionsUIUser
                                  })
            {
                if (dlgProhibitions.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK the ProhibitionManager is copied back, and then every attribute slot
                    // is replaced by index with the clone's object. Afterwards the model holds the
                    // clone's attribute objects, not the originals.
                    this.AttributeManager.ProhibitionManager = dlgProhibitions.AttributeManager.ProhibitionManager;

                    for (int i = 0; i < this.AttributeManager.Count; ++i)
                    {
                        this.AttributeManager[i] = dlgProhibitions.AttributeManager[i];
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btQuickPrint control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btQuickPrint_Click(object sender, EventArgs e)
        {
            // The form is created only to run QuickPrint with this control as the source and is
            // closed right afterwards.
            PrintStudySettingsForm oForm =
                new PrintStudySettingsForm(_dialogService, _licenseManager);

            oForm.QuickPrint("Attributes and Levels", GlobalVariablesSingleton.Study, this);
            oForm.Close();
        }

        /// <summary>
        /// Copies the selected attributes.
        /// </summary>
        /// <returns></returns>
        private bool CopySelectedAttributes()
        {
            // Set cursor as hourglass
            Cursor oCursor = Cursor.Current;
            // The wait cursor is shown while the clipboard data is built, and the previous cursor
            // is restored before returning.
            Cursor.Current = Cursors.WaitCursor;

            SawtoothClipboardData clipboardData = new SawtoothClipboardData(true);

            // Load up the Attribute tags for the Clipboard data object
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                // Each selected attribute adds its XML element, which btPasteAtt_Click reads back,
                // and its display text as plain text. Texts are joined by CRLF with none at the
                // end. Example: two selected attributes with display texts A and B give "A\r\nB".
                if (lbAttributes.GetSelected(i))
                {
                    clipboardData.Xml.Add(this.AttributeManager[i].GetElement());

                    if (clipboardData.Text != string.Empty)
                    {
                        clipboardData.Text += "\r\n";
                    }

                    clipboardData.Text += this.AttributeManager[i].DisplayText;
                }
            }

            // The result of writing the clipboard is returned; callers beep on false, and the cut
            // handler then skips the delete.
            bool bRetValue = clipboardData.SetClipboardData(null);

            // Go back to default cursor
            Cursor.Current = oCursor;

            return bRetValue;
        }

        /// <summary>
        /// Copies the selected levels.
        /// </summary>
        /// <returns></returns>
        private bool CopySelectedLevels()
        {
            // Set cursor as hourglass
            Cursor oCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Levels are read from the single selected attribute, the only state in which the
            // level buttons are enabled.
            int iAttrib = this.lbAttributes.SelectedIndex;

            SawtoothClipboardData clipboardData = new SawtoothClipboardData(true);

            // Load up the Level tags for the Clipboard data object
            for (int i = 0; i <= this.lbLevels.Items.Count - 1; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    // Same format as for attributes: one level element per selected row plus the
                    // display texts joined by CRLF, in row order.
                    clipboardData.Xml.Add(this.AttributeManager[iAttrib].GetLevel(i).GetElement());

                    if (clipboardData.Text != string.Empty)
                    {
                        clipboardData.Text += "\r\n";
                    }

                    clipboardData.Text += this.AttributeManager[iAttrib].GetLevel(i).DisplayText;
                }
            }

            bool bRetValue = clipboardData.SetClipboardData(null);

            // Go back to default cursor
            Cursor.Current = oCursor;

            return bRetValue;
        }

        /// <summary>
        /// Deletes the selected attributes.
        /// </summary>
        /// <returns></returns>
        private bool DeleteSelectedAttributes()
        {
            // Get the currently selected items
            List<int> listIndices = new List<int>();

            // Indices are collected in ascending order for the payload sent to listeners.
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    listIndices.Add(i);
                }
            }

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            // A veto makes the method return false. btCutAtt_Click then restores the clipboard,
            // and btDelAtt_Click does nothing further.
            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.DELETE_ATTRIBUTES,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, listIndices });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The selected attribute(s) could not be deleted for the" +
                        " following reason:" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return false;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.DELETE_ATTRIBUTES,
                new object[] { this.ExerciseKey, listIndices });

            // This control refreshes the Levels display when an attribute is selected.
            // It needs to know that the selection switch is due to manual updating.
            bManualUpdate = true;

            // Rows are removed from the bottom up so that the indices still to be checked keep
            // naming the same rows. Example: with rows 1 and 3 selected, row 3 goes first and then
            // row 1. Going top-down, removing row 1 would shift the old row 3 to 2.
            for (int i = lbAttributes.Items.Count - 1; i >= 0; i--)
            {
                if (lbAttributes.GetSelected(i))
                {
                    lbAttributes.NumberedRemoveItem(i);
                }
            }

            // reset manual update flag to make level display reflect change in selection
            bManualUpdate = false;

            // The flag suppressed selection events during removal, so the level pane and ranking
            // are rebuilt once here from whatever selection remains.
            RefreshLevels();
            RefreshRank();

            return true;
        }

        /// <summary>
        /// Deletes the selected levels.
        /// </summary>
        /// <returns></returns>
        private bool DeleteSelectedLevels()
        {
            // The single selected attribute; the level buttons that reach this method are enabled
            // only in that state.
            int iAttrib = lbAttributes.SelectedIndex;

            // Get the currently selected items
            List<int> listIndices = new List<int>();

            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    listIndices.Add(i);
                }
            }

            // Call the Event manager to make sure all is well
            string strError = string.Empty;
            bool bCancel = false;

            GlobalVariablesSingleton.EventManager.InitiateQueryMessage(
                EEventMessage.Enum.DELETE_LEVELS,
                ref bCancel,
                ref strError,
                new object[] { this.ExerciseKey, iAttrib, listIndices });

            if (bCancel)
            {
                if (!String.IsNullOrEmpty(strError))
                {
                    MessageBox.Show(
                        "The selected level(s) could not be deleted due to the" +
                        " following reason:\n\n" + strError,
                        "Lighthouse Studio",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }

                return false;
            }

            GlobalVariablesSingleton.EventManager.InitiateActionMessage(
                EEventMessage.Enum.DELETE_LEVELS,
                new object[] { this.ExerciseKey, iAttrib, listIndices });

            // Bottom-up removal for the same index reason as for attributes. No refresh follows,
            // because the attribute selection has not changed.
            for (int i = lbLevels.Items.Count - 1; i >= 0; i--)
            {
                if (lbLevels.GetSelected(i))
                {
                    lbLevels.NumberedRemoveItem(i);
                }
            }

            // Reached only when the delete was not vetoed, which tells the cut handler to keep the
            // new clipboard content.
            return true;
        }

        /// <summary>
        /// Refreshes the levels.
        /// </summary>
        private void RefreshLevels()
        {
            int iAttribute = 0;

            // The level pane is usable only when exactly one attribute is selected. With none or
            // several, the list is cleared and every level control is disabled, which keeps the
            // level handlers from running without a single target attribute.
            if (lbAttributes.SelectedItems.Count != 1)
            {
                iAttribute = -1;
                lbLevels.NumberedClear();

                lbLevels.Enabled = false;
                fraLevels.Enabled = false;
                btAddLevel.Enabled = false;
                btEditLevel.Enabled = false;
                btDelLevel.Enabled = false;
                btCutLevel.Enabled = false;
                btCopyLevel.Enabled = false;
                btPasteLevel.Enabled = false;
                btLevelUp.Enabled = false;
                btLevelDown.Enabled = false;
            }
            else
            {
                iAttribute = lbAttributes.SelectedIndex;

                lbLevels.Enabled = true;
                fraLevels.Enabled = true;
                btAddLevel.Enabled = true;
                btEditLevel.Enabled = true;
                btDelLevel.Enabled = true;
                btCutLevel.Enabled = true;
                btCopyLevel.Enabled = true;
                btPasteLevel.Enabled = true;
                btLevelUp.Enabled = true;
                btLevelDown.Enabled = true;
            }

            // The list is rebuilt from the model and the last level is selected. Example: four
            // levels leave row 3 selected; an attribute with no levels leaves the list empty with
            // nothing selected.
            if (iAttribute > -1)
            {
                if (lbLevels.Items.Count > 0)
                {
                    lbLevels.NumberedClear();
                }

                if (AttributeManager[iAttribute].LevelCount > 0)
                {
                    for (int i = 0; i < AttributeManager[iAttribute].LevelCount; i++)
                    {
                        lbLevels.NumberedAddItem(
                            AttributeManager[iAttribute].GetLevel(i).FriendlyLabelOrDisplayTextIfNone);
                    }

                    lbLevels.SetSelected(AttributeManager[iAttribute].LevelCount - 1, true);
                }
            }
        }

        /// <summary>
        /// Refreshes the rank.
        /// </summary>
        private void RefreshRank()
        {
            // The ranking controls are enabled whenever at least one attribute is selected.
            if (lbAttributes.SelectedItems.Count == 0)
            {
                lblRanking.Enabled = false;
                cbRanking.Enabled = false;
            }
            else
            {
                lblRanking.Enabled = true;
                cbRanking.Enabled = true;
            }

            // Combines the selected attributes' rankings. If all share one value, that value is
            // shown; if they differ, or nothing is selected, UNDEFINED is shown. The loop stops at
            // the first difference, so NONE and NONE give NONE, while NONE and any other value
            // give UNDEFINED.
            bool bFirstRank = false;
            EAprioriRanking.Enum aprioriRanking = EAprioriRanking.Enum.UNDEFINED;

            foreach (int i in lbAttributes.SelectedIndices)
            {
                if (!bFirstRank)
                {
                    aprioriRanking = AttributeManager[i].APrioriRanking;
                    bFirstRank = true;
                }
                else if (aprioriRanking != AttributeManager[i].APrioriRanking)
                {
                    aprioriRanking = EAprioriRanking.Enum.UNDEFINED;
                    break;
                }
            }

            // With bRefreshingRank set, cbRanking_SelectedIndexChanged returns at once, so showing
            // the model's value does not start a query and action. The enum value is used directly
            // as the combo index.
            bRefreshingRank = true;
            cbRanking.SelectedIndex = (int)aprioriRanking;
            bRefreshingRank = false;
        }

        #region Private Method Overrides

        /// <summary>
        /// Releases the unmanaged resources allocated for the
        /// <see cref="System.Windows.Forms.Form"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="Disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool Disposing)
        {
            // Designer components such as the tooltip are released only on explicit disposal; base
            // disposal runs in both cases.
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        #endregion Private Method Overrides

        #endregion Method Overrides


        /// <summary>
        /// Gets called when user requests for a quick print on attributes and levels screen.
        /// </summary>
        /// <param name="oFile">The o file.</param>
        /// <param name="dictSettings">The dictionary of settings.</param>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            // Writes two sections from AttributeManager: display texts first, then internal
            // labels. The labels key is in the caller's settings table only for the second call
            // and is removed afterwards. Hashtable.Add throws if the key is already present, so
            // callers must not pass it in.
            oFile.Header1("Attributes and Levels");

            oFile.Header2("Display Text");
            AttributeManager.PrintToFile(
                oFile,
                dictSettings,
                true);

            oFile.Header2("Internal Labels");
            dictSettings.Add(
               PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS,
               null);

            AttributeManager.PrintToFile(
                oFile,
                dictSettings,
                true);
            dictSettings.Remove(
               PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS);
        }

        #region Attributes UI Event Handlers

        /// <summary>
        /// Does nothing while bManualUpdate is set; otherwise any change to the attribute selection
        /// rebuilds the level pane and the ranking dropdown.
        /// </summary>
        private void lbAttributes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (bManualUpdate)
            {
                return;
            }

            RefreshLevels();
            RefreshRank();
        }

        #endregion Attributes UI Event Handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.tipMain = new System.Windows.Forms.ToolTip(this.components);

            this.btLevelDown = new System.Windows.Forms.Button();
            this.btLevelUp = new System.Windows.Forms.Button();
            this.btCutLevel = new System.Windows.Forms.Button();
            this.btPasteLevel = new System.Windows.Forms.Button();
            this.btCopyLevel = new System.Windows.Forms.Button();
            this.btAttDown = new System.Windows.Forms.Button();
            this.btQuickPrint = new System.Windows.Forms.Button();
            this.btAttUp = new System.Windows.Forms.Button();
            this.btPasteAtt = new System.Windows.Forms.Button();
            this.btCopyAtt = new System.Windows.Forms.Button();
            this.btCutAtt = new System.Windows.Forms.Button();
            this.btProhibitions = new System.Windows.Forms.Button();
            this.btConditionalRels = new System.Windows.Forms.Button();
            this.cbRanking = new System.Windows.Forms.ComboBox();
            this.fraAttributes = new System.Windows.Forms.GroupBox();
            this.lbAttributes = new global::BRASATEC.ZaldeVia.Components.CSSIListBox();
            this.btEditAtt = new System.Windows.Forms.Button();
            this.btDelAtt = new System.Windows.Forms.Button();
            this.btAddAtt = new System.Windows.Forms.Button();
            this.fraLevels = new System.Windows.Forms.GroupBox();
            this.lbLevels = new global::BRASATEC.ZaldeVia.Components.CSSIListBox();
            this.btEditLevel = new System.Windows.Forms.Button();
            this.btDelLevel = new System.Windows.Forms.Button();
            this.btAddLevel = new System.Windows.Forms.Button();
            this.lblRanking = new System.Windows.Forms.Label();
            this.fraAttributes.SuspendLayout();
            this.fraLevels.SuspendLayout();
            this.SuspendLayout();
            //
            // btLevelDown
            //
            this.btLevelDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btLevelDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.btLevelDown.Location = new System.Drawing.Point(328, 368);
            this.btLevelDown.Name = "btLevelDown";
            this.btLevelDown.Size = new System.Drawing.Size(33, 33);
            this.btLevelDown.TabIndex = 6;
            this.tipMain.SetToolTip(this.btLevelDown, "Move the selected level(s) down");
            this.btLevelDown.UseVisualStyleBackColor = true;
            this.btLevelDown.Click += new System.EventHandler(this.btLevelDown_Click);
            //
            // btLevelUp
            //
            this.btLevelUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btLevelUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.btLevelUp.Location = new System.Drawing.Point(328, 328);
            this.btLevelUp.Name = "btLevelUp";
            this.btLevelUp.Size = new System.Drawing.Size(33, 33);
            this.btLevelUp.TabIndex = 5;
            this.tipMain.SetToolTip(this.btLevelUp, "Move the selected level(s) up");
            this.btLevelUp.UseVisualStyleBackColor = true;
            this.btLevelUp.Click += new System.EventHandler(this.btLevelUp_Click);
            //
            // btCutLevel
            //
            this.btCutLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCutLevel.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.btCutLevel.Location = new System.Drawing.Point(328, 24);
            this.btCutLevel.Name = "btCutLevel";
            this.btCutLevel.Size = new System.Drawing.Size(33, 33);
            this.btCutLevel.TabIndex = 1;
            this.tipMain.SetToolTip(this.btCutLevel, "Cut the selected level(s)");
            this.btCutLevel.UseVisualStyleBackColor = true;
            this.btCutLevel.Click += new System.EventHandler(this.btCutLevel_Click);
            //
            // btPasteLevel
            //
            this.btPasteLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btPasteLevel.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.btPasteLevel.Location = new System.Drawing.Point(328, 104);
            this.btPasteLevel.Name = "btPasteLevel";
            this.btPasteLevel.Size = new System.Drawing.Size(33, 33);
            this.btPasteLevel.TabIndex = 3;
            this.tipMain.SetToolTip(this.btPasteLevel, "Paste level(s) from the clipboard");
            this.btPasteLevel.UseVisualStyleBackColor = true;
            this.btPasteLevel.Click += new System.EventHandler(this.btPasteLevel_Click);
            //
            // btCopyLevel
            //
            this.btCopyLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCopyLevel.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.btCopyLevel.Location = new System.Drawing.Point(328, 64);
            this.btCopyLevel.Name = "btCopyLevel";
            this.btCopyLevel.Size = new System.Drawing.Size(33, 33);
            this.btCopyLevel.TabIndex = 2;
            this.tipMain.SetToolTip(this.btCopyLevel, "Copy the selected level(s)");
            this.btCopyLevel.UseVisualStyleBackColor = true;
            this.btCopyLevel.Click += new System.EventHandler(this.btCopyLevel_Click);
            //
            // btAttDown
            //
            this.btAttDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAttDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.btAttDown.Location = new System.Drawing.Point(328, 368);
            this.btAttDown.Name = "btAttDown";
            this.btAttDown.Size = new System.Drawing.Size(33, 33);
            this.btAttDown.TabIndex = 6;
            this.tipMain.SetToolTip(this.btAttDown, "Move the selected attribute(s) down");
            this.btAttDown.UseVisualStyleBackColor = true;
            this.btAttDown.Click += new System.EventHandler(this.btAttDown_Click);
            //
            // btQuickPrint
            //
            this.btQuickPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
            this.btQuickPrint.Location = new System.Drawing.Point(716, 456);
            this.btQuickPrint.Name = "btQuickPrint";
            this.btQuickPrint.Size = new System.Drawing.Size(33, 33);
            this.btQuickPrint.TabIndex = 6;
            this.tipMain.SetToolTip(this.btQuickPrint, "Print Attributes and Levels to File");
            this.btQuickPrint.UseVisualStyleBackColor = true;
            this.btQuickPrint.Click += new System.EventHandler(this.btQuickPrint_Click);
            //
            // btAttUp
            //
            this.btAttUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAttUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.btAttUp.Location = new System.Drawing.Point(328, 328);
            this.btAttUp.Name = "btAttUp";
            this.btAttUp.Size = new System.Drawing.Size(33, 33);
            this.btAttUp.TabIndex = 5;
            this.tipMain.SetToolTip(this.btAttUp, "Move the selected attribute(s) up");
            this.btAttUp.UseVisualStyleBackColor = true;
            this.btAttUp.Click += new System.EventHandler(this.btAttUp_Click);
            //
            // btPasteAtt
            //
            this.btPasteAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btPasteAtt.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.btPasteAtt.Location = new System.Drawing.Point(328, 104);
            this.btPasteAtt.Name = "btPasteAtt";
            this.btPasteAtt.Size = new System.Drawing.Size(33, 33);
            this.btPasteAtt.TabIndex = 3;
            this.tipMain.SetToolTip(this.btPasteAtt, "Paste attribute(s) from the clipboard");
            this.btPasteAtt.UseVisualStyleBackColor = true;
            this.btPasteAtt.Click += new System.EventHandler(this.btPasteAtt_Click);
            //
            // btCopyAtt
            //
            this.btCopyAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCopyAtt.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.btCopyAtt.Location = new System.Drawing.Point(328, 64);
            this.btCopyAtt.Name = "btCopyAtt";
            this.btCopyAtt.Size = new System.Drawing.Size(33, 33);
            this.btCopyAtt.TabIndex = 2;
            this.tipMain.SetToolTip(this.btCopyAtt, "Copy the selected attribute(s)");
            this.btCopyAtt.UseVisualStyleBackColor = true;
            this.btCopyAtt.Click += new System.EventHandler(this.btCopyAtt_Click);
            //
            // btCutAtt
            //
            this.btCutAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCutAtt.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.btCutAtt.Location = new System.Drawing.Point(328, 24);
            this.btCutAtt.Name = "btCutAtt";
            this.btCutAtt.Size = new System.Drawing.Size(33, 33);
            this.btCutAtt.TabIndex = 1;
            this.tipMain.SetToolTip(this.btCutAtt, "Cut the selected attribute(s)");
            this.btCutAtt.UseVisualStyleBackColor = true;
            this.btCutAtt.Click += new System.EventHandler(this.btCutAtt_Click);
            //
            // btProhibitions
            //
            this.btProhibitions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btProhibitions.Location = new System.Drawing.Point(256, 462);
            this.btProhibitions.Name = "btProhibitions";
            this.btProhibitions.Size = new System.Drawing.Size(114, 25);
            this.btProhibitions.TabIndex = 2;
            this.btProhibitions.Text = "&Prohibitions...";
            this.btProhibitions.UseVisualStyleBackColor = true;
            this.btProhibitions.Click += new System.EventHandler(this.btProhibitions_Click);
            //
            // btConditionalRels
            //
            this.btConditionalRels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btConditionalRels.Location = new System.Drawing.Point(16, 462);
            this.btConditionalRels.Name = "btConditionalRels";
            this.btConditionalRels.Size = new System.Drawing.Size(234, 25);
            this.btConditionalRels.TabIndex = 1;
            this.btConditionalRels.Text = "&Conditional Relationships...";
            this.btConditionalRels.UseVisualStyleBackColor = true;
            this.btConditionalRels.Click += new System.EventHandler(this.btConditionalRels_Click);
            //
            // cbRanking
            //
            this.cbRanking.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbRanking.BackColor = System.Drawing.SystemColors.Window;
            this.cbRanking.Cursor = System.Windows.Forms.Cursors.Default;
            this.cbRanking.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRanking.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbRanking.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cbRanking.Items.AddRange(new object[] {
            "No a priori ranking",
            "Worst to best ranking",
            "Best to worst ranking"});
            this.cbRanking.Location = new System.Drawing.Point(528, 462);
            this.cbRanking.Name = "cbRanking";
            this.cbRanking.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbRanking.Size = new System.Drawing.Size(129, 21);
            this.cbRanking.TabIndex = 5;
            this.cbRanking.SelectedIndexChanged += new System.EventHandler(this.cbRanking_SelectedIndexChanged);
            //
            // fraAttributes
            //
            this.fraAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left))));
            this.fraAttributes.Controls.Add(this.lbAttributes);
            this.fraAttributes.Controls.Add(this.btEditAtt);
            this.fraAttributes.Controls.Add(this.btDelAtt);
            this.fraAttributes.Controls.Add(this.btAddAtt);
            this.fraAttributes.Controls.Add(this.btAttDown);
            this.fraAttributes.Controls.Add(this.btAttUp);
            this.fraAttributes.Controls.Add(this.btCutAtt);
            this.fraAttributes.Controls.Add(this.btCopyAtt);
            this.fraAttributes.Controls.Add(this.btPasteAtt);
            this.fraAttributes.Location = new System.Drawing.Point(0, 0);
            this.fraAttributes.Name = "fraAttributes";
            this.fraAttributes.Size = new System.Drawing.Size(373, 449);
            this.fraAttributes.TabIndex = 0;
            this.fraAttributes.TabStop = false;
            this.fraAttributes.Text = "Attributes";
            //
            // lbAttributes
            //
            this.lbAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAttributes.FormattingEnabled = true;
            this.lbAttributes.IntegralHeight = false;
            this.lbAttributes.Location = new System.Drawing.Point(16, 24);
            this.lbAttributes.Name = "lbAttributes";
            this.lbAttributes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbAttributes.Size = new System.Drawing.Size(306, 381);
            this.lbAttributes.TabIndex = 0;
            this.lbAttributes.SelectedIndexChanged += new System.EventHandler(this.lbAttributes_SelectedIndexChanged);
            this.lbAttributes.DoubleClick += new System.EventHandler(this.lbAttributes_DoubleClick);
            this.lbAttributes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbAttributes_KeyDown);
            //
            // btEditAtt
            //
            this.btEditAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btEditAtt.Location = new System.Drawing.Point(124, 412);
            this.btEditAtt.Name = "btEditAtt";
            this.btEditAtt.Size = new System.Drawing.Size(74, 25);
            this.btEditAtt.TabIndex = 8;
            this.btEditAtt.Text = "&Edit";
            this.btEditAtt.UseVisualStyleBackColor = true;
            this.btEditAtt.Click += new System.EventHandler(this.btEditAtt_Click);
            //
            // btDelAtt
            //
            this.btDelAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btDelAtt.Location = new System.Drawing.Point(208, 412);
            this.btDelAtt.Name = "btDelAtt";
            this.btDelAtt.Size = new System.Drawing.Size(74, 25);
            this.btDelAtt.TabIndex = 9;
            this.btDelAtt.Text = "De&lete";
            this.btDelAtt.UseVisualStyleBackColor = true;
            this.btDelAtt.Click += new System.EventHandler(this.btDelAtt_Click);
            //
            // btAddAtt
            //
            this.btAddAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAddAtt.Location = new System.Drawing.Point(40, 412);
            this.btAddAtt.Name = "btAddAtt";
            this.btAddAtt.Size = new System.Drawing.Size(74, 25);
            this.btAddAtt.TabIndex = 7;
            this.btAddAtt.Text = "&Add";
            this.btAddAtt.UseVisualStyleBackColor = true;
            this.btAddAtt.Click += new System.EventHandler(this.btAddAtt_Click);
            //
            // fraLevels
            //
            this.fraLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fraLevels.Controls.Add(this.lbLevels);
            this.fraLevels.Controls.Add(this.btLevelUp);
            this.fraLevels.Controls.Add(this.btLevelDown);
            this.fraLevels.Controls.Add(this.btEditLevel);
            this.fraLevels.Controls.Add(this.btDelLevel);
            this.fraLevels.Controls.Add(this.btAddLevel);
            this.fraLevels.Controls.Add(this.btCutLevel);
            this.fraLevels.Controls.Add(this.btCopyLevel);
            this.fraLevels.Controls.Add(this.btPasteLevel);
            this.fraLevels.Location = new System.Drawing.Point(388, 0);
            this.fraLevels.Name = "fraLevels";
            this.fraLevels.Size = new System.Drawing.Size(373, 449);
            this.fraLevels.TabIndex = 3;
            this.fraLevels.TabStop = false;
            this.fraLevels.Text = "Levels";
            //
            // lbLevels
            //
            this.lbLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbLevels.FormattingEnabled = true;
            this.lbLevels.IntegralHeight = false;
            this.lbLevels.Location = new System.Drawing.Point(16, 24);
            this.lbLevels.Name = "lbLevels";
            this.lbLevels.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbLevels.Size = new System.Drawing.Size(306, 381);
            this.lbLevels.TabIndex = 0;
            this.lbLevels.DoubleClick += new System.EventHandler(this.lbLevels_DoubleClick);
            this.lbLevels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbLevels_KeyDown);
            //
            // btEditLevel
            //
            this.btEditLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btEditLevel.Location = new System.Drawing.Point(132, 412);
            this.btEditLevel.Name = "btEditLevel";
            this.btEditLevel.Size = new System.Drawing.Size(74, 25);
            this.btEditLevel.TabIndex = 8;
            this.btEditLevel.Text = "Ed&it";
            this.btEditLevel.UseVisualStyleBackColor = true;
            this.btEditLevel.Click += new System.EventHandler(this.btEditLevel_Click);
            //
            // btDelLevel
            //
            this.btDelLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btDelLevel.Location = new System.Drawing.Point(216, 412);
            this.btDelLevel.Name = "btDelLevel";
            this.btDelLevel.Size = new System.Drawing.Size(74, 25);
            this.btDelLevel.TabIndex = 9;
            this.btDelLevel.Text = "Dele&te";
            this.btDelLevel.UseVisualStyleBackColor = true;
            this.btDelLevel.Click += new System.EventHandler(this.btDelLevel_Click);
            //
            // btAddLevel
            //
            this.btAddLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAddLevel.Location = new System.Drawing.Point(48, 412);
            this.btAddLevel.Name = "btAddLevel";
            this.btAddLevel.Size = new System.Drawing.Size(74, 25);
            this.btAddLevel.TabIndex = 7;
            this.btAddLevel.Text = "A&dd";
            this.btAddLevel.UseVisualStyleBackColor = true;
            this.btAddLevel.Click += new System.EventHandler(this.btAddLevel_Click);
            //
            // lblRanking
            //
            this.lblRanking.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRanking.BackColor = System.Drawing.SystemColors.Control;
            this.lblRanking.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRanking.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRanking.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRanking.Location = new System.Drawing.Point(440, 464);
            this.lblRanking.Name = "lblRanking";
            this.lblRanking.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRanking.Size = new System.Drawing.Size(81, 17);
            this.lblRanking.TabIndex = 4;
            this.lblRanking.Text = "Level Ranking";
            this.lblRanking.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //
            // Attributes
            //
            this.Controls.Add(this.btProhibitions);
            this.Controls.Add(this.btConditionalRels);
            this.Controls.Add(this.btQuickPrint);
            this.Controls.Add(this.cbRanking);
            this.Controls.Add(this.fraAttributes);
            this.Controls.Add(this.fraLevels);
            this.Controls.Add(this.lblRanking);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Attributes";
            this.Size = new System.Drawing.Size(787, 506);
            this.fraAttributes.ResumeLayout(false);
            this.fraLevels.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
