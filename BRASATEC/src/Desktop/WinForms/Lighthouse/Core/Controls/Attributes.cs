/*
 * A WinForms user control for editing an ordered list of attributes and, for the one selected
 * attribute, its ordered list of levels. It offers add, edit, delete, cut, copy, paste and move
 * commands, a ranking combo box, and entry points to the prohibitions and conditional-relationship
 * dialogs. Each structural change goes to the event manager first as a query message that
 * listeners may veto. If no listener vetoes it, the change is announced as an action message, and
 * only then are the list boxes updated. Code that runs after an action message reads
 * AttributeManager at the new indices, so it relies on listeners having applied the change to the
 * model. Initialize must run after the public properties are set, and two flags mute the selection
 * handlers while the code rewrites selections itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes;
using LighthouseStudio.Core.Properties;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class Attributes : UserControl, IQuickPrint
    {
        /// <summary>
        /// True only while RefreshRank assigns cbRanking.SelectedIndex.
        /// cbRanking_SelectedIndexChanged then returns at once, so a programmatic refresh is not
        /// taken as a user choice and never sends an APRIORI_ATTRIBUTES query.
        /// </summary>
        private bool _refreshingRank;
        /// <summary>
        /// Set while the move and delete code rewrites or removes rows of lbAttributes. Each
        /// SelectedIndexChanged raised inside those loops then skips RefreshLevels and RefreshRank,
        /// which would otherwise run against a half-updated list.
        /// </summary>
        private bool _manualUpdate;
        /// <summary>
        /// The service fields below are stored by Initialize and stay null until it runs. Every
        /// handler that queries, presents dialogs or opens sub-dialogs dereferences them.
        /// </summary>
        private IPreviewManager _previewManager;
        private IDialogService _dialogService;
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        private DynamicLanguageResources _languageResources;
        private IEventManager _eventManager;

        /// <summary>
        /// Owns the tooltip created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ToolTip tipMain;
        private Button btProhibitions;
        private Button btConditionalRels;
        private Button btQuickPrint;
        private ComboBox cbRanking;
        private Button btEditAtt;
        private Button btDelAtt;
        private Button btAddAtt;
        private Button btAttDown;
        private Button btAttUp;
        private Button btCutAtt;
        private Button btCopyAtt;
        private Button btPasteAtt;
        private GroupBox fraAttributes;
        private Button btLevelUp;
        private Button btLevelDown;
        private Button btEditLevel;
        private Button btDelLevel;
        private Button btAddLevel;
        private Button btCutLevel;
        private Button btCopyLevel;
        private Button btPasteLevel;
        private GroupBox fraLevels;
        private Label lblRanking;
        /// <summary>
        /// Row i shows AttributeManager[i], numbered by the CSSIListBox helpers. Every handler uses
        /// row indices directly as model indices, so the two must stay in the same order.
        /// </summary>
        private CSSIListBox lbAttributes;
        /// <summary>
        /// Shows the levels of the single selected attribute, with row i matching GetLevel(i). It
        /// is cleared and disabled whenever zero or several attributes are selected.
        /// </summary>
        private CSSIListBox lbLevels;

        /// <summary>
        /// Read only inside Initialize to show or hide the ranking label and combo box, so setting
        /// it later has no visible effect until Initialize runs again.
        /// </summary>
        [Browsable(false)]
        public bool AllowLevelRanking { get; set; }

        /// <summary>
        /// The model behind both lists. Initialize reads its count and labels, so it must be
        /// assigned before Initialize is called.
        /// </summary>
        [Browsable(true)]
        public AttributeManager AttributeManager { get; set; }

        /// <summary>
        /// Supplies the help context ids for the attribute and level editor dialogs. It is
        /// dereferenced on every add and edit, so it must be set before those buttons are used.
        /// </summary>
        [Browsable(false)]
        public IAttributesUIUser AttributesUIUser { get; set; }

        /// <summary>
        /// Passed to the conditional relationships dialog. When it is null, Initialize hides the
        /// button that opens that dialog.
        /// </summary>
        [Browsable(false)]
        public ICondRelUIUser CondRelUIUser { get; set; }

        /// <summary>
        /// Passed unchanged to ProhibitionsForm.Initialize when the prohibitions dialog is opened.
        /// </summary>
        [Browsable(false)]
        public IProhibitionsUIConfiguration ProhibitionsUIUser { get; set; }

        /// <summary>
        /// Sent with every query and action message so listeners can tell which exercise the change
        /// belongs to. It is also used to look up the exercise handed to the conditional
        /// relationships dialog.
        /// </summary>
        [Browsable(false)]
        public string ExerciseKey { get; set; }

        /// <summary>
        /// Builds only the child controls. The lists stay empty and the services null until
        /// Initialize is called.
        /// </summary>
        public Attributes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the services, then fills the attribute list from AttributeManager and selects the
        /// first row. It then syncs the level pane, the ranking combo box and the visibility of the
        /// conditional relationships button.
        /// </summary>
        public void Initialize(IPreviewManager previewManager, IDialogService dialogService, WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration, IEventManager eventManager, DynamicLanguageResources languageResources)
        {
            _previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _eventManager = eventManager;
            _languageResources = languageResources;

            // Cleared here so the first RefreshRank below can raise the combo box event without it
            // being suppressed by a stale value.
            _refreshingRank = false;

            lblRanking.Visible = AllowLevelRanking;
            cbRanking.Visible = AllowLevelRanking;

            // Rows are added in model order, so row index i equals attribute index i from the
            // start.
            for (int i = 0; i < AttributeManager.Count; i++)
                lbAttributes.NumberedAddItem(AttributeManager[i].FriendlyLabelOrDisplayTextIfNone);

            // SetSelected already raises SelectedIndexChanged, which refreshes the levels and
            // ranking. The explicit calls below still matter when the list is empty, because they
            // disable the level pane and ranking controls.
            if (lbAttributes.Items.Count > 0)
                lbAttributes.SetSelected(0, true);

            RefreshLevels();
            RefreshRank();

            // The button is shown only when a conditional-relationship user has been supplied.
            btConditionalRels.Visible = CondRelUIUser != null;
        }

        /// <summary>
        /// Double-clicking reuses the Edit button handler, including its check that exactly one
        /// attribute is selected.
        /// </summary>
        private void lbAttributes_DoubleClick(object sender, EventArgs e)
        {
            btEditAtt_Click(sender, e);
        }

        /// <summary>
        /// Maps Ctrl+X, Ctrl+C, Ctrl+V and Delete onto the attribute buttons. Each shortcut runs
        /// only while its button is enabled, so keyboard and mouse follow the same rules. Only the
        /// first matching branch fires.
        /// </summary>
        private void lbAttributes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X && btCutAtt.Enabled)
                btCutAtt_Click(this, EventArgs.Empty);
            else if (e.Control && e.KeyCode == Keys.C && btCopyAtt.Enabled)
                btCopyAtt_Click(this, EventArgs.Empty);
            else if (e.Control && e.KeyCode == Keys.V && btPasteAtt.Enabled)
                btPasteAtt_Click(this, EventArgs.Empty);
            else if (e.KeyCode == Keys.Delete && btDelAtt.Enabled)
                btDelAtt_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Selection changes rebuild the level list and the ranking state, unless a loop in this
        /// control is rewriting the selection and has set _manualUpdate.
        /// </summary>
        private void lbAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_manualUpdate)
            {
                RefreshLevels();
                RefreshRank();
            }
        }

        /// <summary>
        /// The new attribute goes right after the last selected row, or at the end if nothing is
        /// selected. For example, with rows 1 and 3 selected in a list of 5, iInsertIdx is 4; with
        /// no selection it is 5.
        /// </summary>
        private async void btAddAtt_Click(object sender, EventArgs e)
        {
            int iInsertIdx = lbAttributes.Items.Count;
            if (lbAttributes.SelectedIndices.Count > 0) iInsertIdx = lbAttributes.SelectedIndices[lbAttributes.SelectedIndices.Count - 1] + 1;

            // The attribute object is created before the query so listeners can inspect the very
            // instance that may be added. The action message later carries the same instance.
            AttributeBase oAtt = new AttributeBase(_eventManager);

            // issue event to attempt to add attributes, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.ADD_ATTRIBUTES, ExerciseKey, iInsertIdx, new AttributeBase[] { oAtt });
            // A veto with an empty Error string cancels silently. Otherwise the listener's reason
            // is shown, and in both cases nothing is added.
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("An attribute could not be added due to the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // The editor opens only after the query passes. If the user cancels the dialog, no
            // action message is sent, so listeners never add the attribute.
            dlgSimpleTextEditor oSimpleEditorDlg = new dlgSimpleTextEditor(_dialogService)
            {
                EditText = "",
                Label = "",
                Editing = false,
                ShowLabel = true,
                ItemName = "Attribute",
                HelpContextId = AttributesUIUser.HelpIdEditAttribute
            };

            try
            {
                if (_dialogService.Show(oSimpleEditorDlg) == true)
                {
                    oAtt.FriendlyLabel = oSimpleEditorDlg.Label;
                    oAtt.DisplayText = oSimpleEditorDlg.EditText;
                    // A newly added attribute always starts with no a priori ranking, whatever the
                    // current selection shows in the combo box.
                    oAtt.APrioriRanking = AttributeRankOrder.None;

                    // announce to any listening parties that the 
                    // attribute has in fact been added
                    await _eventManager.InitiateActionMessageAsync(
                        EEventMessage.Enum.ADD_ATTRIBUTES, ExerciseKey, iInsertIdx, new AttributeBase[] { oAtt });

                    // Clearing the selection first matters because the list is in MultiExtended
                    // mode, where SetSelected adds to the selection. This leaves only the new row
                    // selected.
                    lbAttributes.SelectedIndex = -1;
                    lbAttributes.NumberedInsertItem(iInsertIdx, oAtt.FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(iInsertIdx, true);

                    // The new row is now the sole selection, so the level pane and ranking combo
                    // box are rebuilt for the new attribute.
                    RefreshLevels();
                    RefreshRank();
                }
            }
            finally
            {
                // The dialog is disposed in finally so it is released even if the action message
                // or list update throws.
                oSimpleEditorDlg.Dispose();
                oSimpleEditorDlg = null;
            }
        }

        /// <summary>
        /// Asks for confirmation before deleting. The wording depends on the count, so three
        /// selected rows produce "all 3 selected attributes". Only a Yes answer goes on to the
        /// query and delete.
        /// </summary>
        private async void btDelAtt_Click(object sender, EventArgs e)
        {
            if (lbAttributes.SelectedItems.Count == 0)
            {
                _dialogService.Present("Please select one or more attributes to delete.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            string strMsg = "Are you sure you want to delete the selected attribute and all of its levels?";
            if (lbAttributes.SelectedItems.Count > 1)
                strMsg = string.Format("Are you sure you want to delete all {0} selected attributes and all of their levels?", lbAttributes.SelectedItems.Count);

            UserInteractionResult result = _dialogService.Present(strMsg,
                                                                  "Lighthouse Studio",
                                                                  UserInteractionOption.YesNo, UserInteractionIcon.Question, null);

            // The true or false result is ignored here; a veto has already been reported to the
            // user inside DeleteSelectedAttributesAsync.
            if (result == UserInteractionResult.Yes)
                await this.DeleteSelectedAttributesAsync();
        }

        /// <summary>
        /// Editing needs exactly one selected row. That makes lbAttributes.SelectedIndex the row
        /// being edited and also the model index.
        /// </summary>
        private void btEditAtt_Click(object sender, EventArgs e)
        {
            if (lbAttributes.SelectedItems.Count == 0)
            {
                _dialogService.Present("Please select an attribute to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }
            if (lbAttributes.SelectedItems.Count > 1)
            {
                _dialogService.Present("Please select only one attribute to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            // Text edits change the attribute object in place and send no query or action message,
            // unlike add, delete, move and paste.
            var oAtt = AttributeManager[lbAttributes.SelectedIndex];
            dlgSimpleTextEditor oSimpleEditorDlg = new dlgSimpleTextEditor(_dialogService)
            {           
             
                Label = oAtt.FriendlyLabel,
                EditText = oAtt.DisplayText,
                Editing = true,
                ShowLabel = true,
                ItemName = "Attribute",
                HelpContextId = AttributesUIUser.HelpIdEditAttribute
            };

            try
            {
                if (_dialogService.Show(oSimpleEditorDlg) == true)
                {
                    oAtt.FriendlyLabel = oSimpleEditorDlg.Label;
                    oAtt.DisplayText = oSimpleEditorDlg.EditText;

                    // Only the text of the existing row is replaced, so numbering and selection
                    // stay as they were.
                    lbAttributes.NumberedSetItem(lbAttributes.SelectedIndex, oAtt.FriendlyLabelOrDisplayTextIfNone);
                }
            }
            finally
            {
                oSimpleEditorDlg.Dispose();
                oSimpleEditorDlg = null;
            }
        }

        /// <summary>
        /// A cut is a copy followed by a delete. The previous clipboard contents are captured
        /// first, so if listeners veto the delete the clipboard is put back and a failed cut leaves
        /// it unchanged.
        /// </summary>
        private async void btCutAtt_Click(object sender, EventArgs e)
        {
            if (lbAttributes.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            IDataObject oClipboardOrig = Clipboard.GetDataObject();
            // If placing data on the clipboard fails, nothing is deleted and the user only hears a
            // beep.
            if (CopySelectedAttributes() == false)
            {
                SystemSounds.Beep.Play();
                return;
            }

            bool deleted = await DeleteSelectedAttributesAsync();
            // A successful delete keeps the newly copied data on the clipboard.
            if (!deleted) ClipboardHelpers.SetDataObject(oClipboardOrig);
        }

        /// <summary>
        /// Beeps when nothing is selected or when the clipboard write fails; success gives no
        /// feedback.
        /// </summary>
        private void btCopyAtt_Click(object sender, EventArgs e)
        {
            if (lbAttributes.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (CopySelectedAttributes() == false)
            {
                SystemSounds.Beep.Play();
                return;
            }
        }

        /// <summary>
        /// Builds the attributes to paste from up to three sources, tried in order: attribute XML
        /// elements, a single list element read through ListManager, and plain text. A later source
        /// is used only when the earlier ones produced nothing.
        /// </summary>
        private async void btPasteAtt_Click(object sender, EventArgs e)
        {
            SawtoothClipboardData oData = new SawtoothClipboardData();
            oData.GetClipboardData();		// Could be XML or Text
            List<AttributeBase> oPasteAtts = new List<AttributeBase>();

            if (oData.Xml != null)
            {			// Look for an XML representation
                // Descendants finds attribute elements at any depth, so one clipboard XML document
                // can hold several attributes. Each is rebuilt through SetElement.
                foreach (XElement element in oData.Xml.Descendants("attribute"))
                {
                    AttributeBase oTempAtt = new AttributeBase(_eventManager);
                    oTempAtt.SetElement(element);
                    oPasteAtts.Add(oTempAtt);
                }

                // Maybe this is from an older version...
                if (oPasteAtts.Count == 0)
                {
                    // This path is used only when no attribute elements were found. Each
                    // predefined list becomes one attribute, with the list's Name as display text
                    // and each list item as a level keeping its display text and label. Lists of
                    // other types are skipped.
                    ListManager oList = new ListManager();
                    IEnumerable<XElement> xe = oData.Xml.Elements(oList.ElementName);
                    // Exactly one top-level list element is required. Zero or several such
                    // elements give nothing from this path.
                    if (xe.Count() == 1)
                    {
                        oList.SetElement(xe.First());

                        for (int i = 0; i < oList.Count; i++)
                        {
                            if (oList[i].ListType == QListType.Predefined)
                            {
                                PredefinedList oPredefined = oList[i] as PredefinedList;
                                AttributeBase oNewAtt = new AttributeBase(_eventManager);
                                oNewAtt.DisplayText = oPredefined.Name;
                                for (int k = 0; k < oPredefined.Count; k++)
                                {
                                    Level oLevel = new Level();
                                    oLevel.DisplayText = oPredefined[k].DisplayText;
                                    oLevel.FriendlyLabel = oPredefined[k].FriendlyLabel;
                                    oNewAtt.AddLevel(oLevel);
                                }
                                oPasteAtts.Add(oNewAtt);
                            }
                        }
                    }
                }
            }

            // if we didn't get a valid attribute from XML, try to get text and convert text to attribute
            if (oPasteAtts.Count == 0 && oData.Text != "")
                oPasteAtts.AddRange(oData.TextAsIFriendlyDisplayables<AttributeBase>());

            // Nothing usable on the clipboard ends the paste with a beep, before any query is
            // sent.
            if (oPasteAtts.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Uses the same insertion rule as Add: right after the last selected row, otherwise at
            // the end.
            int iInsertIdx = lbAttributes.Items.Count;
            if (lbAttributes.SelectedIndices.Count > 0) iInsertIdx = lbAttributes.SelectedIndices[lbAttributes.SelectedIndices.Count - 1] + 1;

            // did we get an attribute via XML? if so, attempt to add it
            // issue event to attempt to add attributes, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.ADD_ATTRIBUTES, ExerciseKey, iInsertIdx, oPasteAtts.ToArray());
            // A veto cancels the whole batch; no subset of the clipboard attributes is ever
            // pasted.
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The attribute(s) on the clipboard could not be pasted due to the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // announce to any listening parties that the 
            // attribute has in fact been added
            await _eventManager.InitiateActionMessageAsync(
                EEventMessage.Enum.ADD_ATTRIBUTES, ExerciseKey, iInsertIdx, oPasteAtts.ToArray());

            // refresh what is seen by the user
            lbAttributes.SelectedIndex = -1;
            // The pasted rows are inserted one after another from iInsertIdx and each is selected,
            // so the whole pasted block ends up selected. For example, pasting 2 attributes at
            // index 4 fills rows 4 and 5.
            for (int i = 0; i < oPasteAtts.Count; i++)
            {
                lbAttributes.NumberedInsertItem(iInsertIdx + i, oPasteAtts[i].FriendlyLabelOrDisplayTextIfNone);
                lbAttributes.SetSelected(iInsertIdx + i, true);
            }
        }

        /// <summary>
        /// Moves every selected attribute one row down. It beeps and does nothing when nothing is
        /// selected or the last row is selected, because that row has nowhere to go.
        /// </summary>
        private async void btAttDown_Click(object sender, EventArgs e)
        {
            //look through selected items and verify none are the last one in the list
            if (lbAttributes.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbAttributes.GetSelected(lbAttributes.Items.Count - 1))
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The indices are collected in ascending order and sent to listeners, who perform the
            // move in the model.
            List<int> oAtts = new List<int>();
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    oAtts.Add(i);
                }
            }

            // issue event to attempt to move attributes, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN, ExerciseKey, oAtts);
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The selected attribute(s) could not be moved for the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // announce to any listening parties that the 
            // attributes have in fact been moved
            await _eventManager.InitiateActionMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN, ExerciseKey, oAtts);

            // Rows are rewritten from the bottom up. For each selected row i, row i+1 takes the
            // moved attribute and becomes selected, and row i takes whatever now sits there and is
            // deselected. Going downward means a row selected at i+1 is never visited again. For
            // example, with rows 1 and 2 selected, the loop handles i=2 and then i=1, leaving rows
            // 2 and 3 selected.
            _manualUpdate = true;
            for (int i = lbAttributes.Items.Count - 1; i >= 0; i--)
            {
                if (lbAttributes.GetSelected(i))
                {
                    lbAttributes.NumberedSetItem(i + 1, AttributeManager[i + 1].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(i + 1, true);
                    lbAttributes.NumberedSetItem(i, AttributeManager[i].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(i, false);
                }
            }
            _manualUpdate = false;
        }

        /// <summary>
        /// Moves every selected attribute one row up. It beeps and does nothing when nothing is
        /// selected or the first row is selected, because row 0 cannot move higher.
        /// </summary>
        private async void btAttUp_Click(object sender, EventArgs e)
        {
            //look through selected items and verify none are the first one in the list
            if (lbAttributes.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbAttributes.GetSelected(0))
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The ascending index list is what listeners receive to reorder the model.
            List<int> oAtts = new List<int>();
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    oAtts.Add(i);
                }
            }

            // issue event to attempt to move attributes, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_UP, ExerciseKey, oAtts);
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The selected attribute(s) could not be moved for the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // announce to any listening parties that the 
            // attributes have in fact been moved
            await _eventManager.InitiateActionMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_UP, ExerciseKey, oAtts);

            // Rows are rewritten from the top down, the mirror of the move-down loop. A row
            // selected at i-1 lies behind the loop and is never processed twice. For example, with
            // rows 2 and 3 selected, the loop handles i=2 and then i=3, leaving rows 1 and 2
            // selected.
            _manualUpdate = true;
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    lbAttributes.NumberedSetItem(i - 1, AttributeManager[i - 1].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(i - 1, true);
                    lbAttributes.NumberedSetItem(i, AttributeManager[i].FriendlyLabelOrDisplayTextIfNone);
                    lbAttributes.SetSelected(i, false);
                }
            }
            _manualUpdate = false;
        }

        /// <summary>
        /// Double-clicking a level reuses the level Edit handler and its single-selection check.
        /// </summary>
        private void lbLevels_DoubleClick(object sender, EventArgs e)
        {
            btEditLevel_Click(sender, e);
        }

        /// <summary>
        /// Keyboard shortcuts for the level list, each honoured only while its button is enabled.
        /// RefreshLevels disables all of those buttons unless exactly one attribute is selected.
        /// </summary>
        private void lbLevels_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X && btCutLevel.Enabled)
                btCutLevel_Click(this, EventArgs.Empty);
            else if (e.Control && e.KeyCode == Keys.C && btCopyLevel.Enabled)
                btCopyLevel_Click(this, EventArgs.Empty);
            else if (e.Control && e.KeyCode == Keys.V && btPasteLevel.Enabled)
                btPasteLevel_Click(this, EventArgs.Empty);
            else if (e.KeyCode == Keys.Delete && btDelLevel.Enabled)
                btDelLevel_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds one level to the selected attribute. The new level goes after the last selected
        /// level, or at the end of the list if no level is selected.
        /// </summary>
        private async void btAddLevel_Click(object sender, EventArgs e)
        {
            // find the attribute to add the level to
            int iAttIdx = lbAttributes.SelectedIndex;

            //if attribute no selections...place error message
            if (iAttIdx < 0)
            {
                _dialogService.Present("Please select an attribute to add a new level to.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            int iInsertIdx = lbLevels.Items.Count;
            if (lbLevels.SelectedIndices.Count > 0) iInsertIdx = lbLevels.SelectedIndices[lbLevels.SelectedIndices.Count - 1] + 1;

            // The level instance is created before the query so listeners veto or accept this
            // exact object. The action message later carries the same object.
            Level oLevel = new Level();

            // issue event to attempt to add levels, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.ADD_LEVELS, ExerciseKey, iAttIdx, iInsertIdx, new Level[] { oLevel });
            // An empty Error string means a silent veto; otherwise the reason is shown and nothing
            // is added.
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("A level could not be added due to the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // The dialog opens only after the query passes. Cancelling it sends no action message,
            // so the level is never added.
            dlgSimpleTextEditor oSimpleEditorDlg = new dlgSimpleTextEditor(_dialogService)
            {
                Label = "",
                EditText = "",
                Editing = false,
                ShowLabel = true,
                ItemName = "Level",
                HelpContextId = AttributesUIUser.HelpIdEditLevel
            };

            try
            {
                if (_dialogService.Show(oSimpleEditorDlg) == true)
                {
                    oLevel.FriendlyLabel = oSimpleEditorDlg.Label;
                    oLevel.DisplayText = oSimpleEditorDlg.EditText;

                    // announce to any listening parties that the 
                    // level has in fact been added
                    await _eventManager.InitiateActionMessageAsync(
                        EEventMessage.Enum.ADD_LEVELS, ExerciseKey, iAttIdx, iInsertIdx, new Level[] { oLevel });

                    // Clear the selection first so that only the new row stays selected in
                    // MultiExtended mode. The level list has no selection handler, so no flag is
                    // needed here.
                    lbLevels.SelectedIndex = -1;
                    lbLevels.NumberedInsertItem(iInsertIdx, oLevel.FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(iInsertIdx, true);
                }
            }
            finally
            {
                oSimpleEditorDlg.Dispose();
                oSimpleEditorDlg = null;
            }
        }

        /// <summary>
        /// Asks for confirmation, with the wording depending on the count. Only Yes proceeds to
        /// DeleteSelectedLevelsAsync, whose veto handling reports any error.
        /// </summary>
        private async void btDelLevel_Click(object sender, EventArgs e)
        {
            if (lbLevels.SelectedItems.Count == 0)
            {
                _dialogService.Present("Please select one or more levels to delete.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            string strMsg = "Are you sure you want to delete the selected level?";
            if (lbLevels.SelectedItems.Count > 1)
                strMsg = string.Format("Are you sure you want to delete all {0} selected levels?", lbLevels.SelectedItems.Count);

            UserInteractionResult result = _dialogService.Present(strMsg,
                                                                  "Lighthouse Studio",
                                                                  UserInteractionOption.YesNo, UserInteractionIcon.Question, null);

            if (result == UserInteractionResult.Yes)
                await DeleteSelectedLevelsAsync();
        }

        /// <summary>
        /// Requires exactly one selected level. The attribute index comes from lbAttributes, which
        /// is the single selected attribute whenever the level pane is enabled.
        /// </summary>
        private void btEditLevel_Click(object sender, EventArgs e)
        {
            if (lbLevels.SelectedItems.Count == 0)
            {
                _dialogService.Present("Please select a level to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }
            if (lbLevels.SelectedItems.Count > 1)
            {
                _dialogService.Present("Please select only one level to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            int iAtt = lbAttributes.SelectedIndex;
            int iLevel = lbLevels.SelectedIndex;

            // The level object is edited in place. No query or action message is sent for text
            // changes.
            var oLevel = AttributeManager[iAtt].GetLevel(iLevel);
            dlgSimpleTextEditor oSimpleEditorDlg = new dlgSimpleTextEditor(_dialogService)
            {           
             
                Label = oLevel.FriendlyLabel,
                EditText = oLevel.DisplayText,
                Editing = true,
                ShowLabel = true,
                 ItemName = "Level",
                HelpContextId = AttributesUIUser.HelpIdEditLevel
            };

            try
            {
                if (_dialogService.Show(oSimpleEditorDlg) == true)
                {
                    oLevel.FriendlyLabel = oSimpleEditorDlg.Label;
                    oLevel.DisplayText = oSimpleEditorDlg.EditText;

                    // Only the row text changes, so numbering and selection are kept.
                    lbLevels.NumberedSetItem(iLevel, oLevel.FriendlyLabelOrDisplayTextIfNone);
                }
            }
            finally
            {
                oSimpleEditorDlg.Dispose();
                oSimpleEditorDlg = null;
            }
        }

        /// <summary>
        /// Same pattern as cutting attributes: the earlier clipboard contents are restored if
        /// listeners veto the delete.
        /// </summary>
        private async void btCutLevel_Click(object sender, EventArgs e)
        {
            if (lbLevels.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            IDataObject oClipboardOrig = Clipboard.GetDataObject();
            if (CopySelectedLevels() == false)
            {
                SystemSounds.Beep.Play();
                return;
            }

            bool deleted = await DeleteSelectedLevelsAsync();
            if (!deleted) ClipboardHelpers.SetDataObject(oClipboardOrig);
        }

        /// <summary>
        /// Beeps when no level is selected or when writing to the clipboard fails.
        /// </summary>
        private void btCopyLevel_Click(object sender, EventArgs e)
        {
            if (lbLevels.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (CopySelectedLevels() == false)
            {
                SystemSounds.Beep.Play();
                return;
            }
        }

        /// <summary>
        /// Level paste tries level XML elements at any depth first, then plain text. There is no
        /// older list format fallback here, unlike attribute paste.
        /// </summary>
        private async void btPasteLevel_Click(object sender, EventArgs e)
        {
            SawtoothClipboardData oData = new SawtoothClipboardData();
            oData.GetClipboardData();		// Could be XML or Text

            List<Level> oPasteLevels = new List<Level>();
            if (oData.Xml != null)
            {			// Look for an XML representation
                foreach (XElement element in oData.Xml.Descendants("level"))
                {
                    Level oTempLevel = new Level();
                    oTempLevel.SetElement(element);
                    oPasteLevels.Add(oTempLevel);
                }
            }

            // attempt to get text and convert text to level
            if (oPasteLevels.Count == 0 && oData.Text != "")
                oPasteLevels.AddRange(oData.TextAsIFriendlyDisplayables<Level>());

            // Nothing usable on the clipboard means a beep and no query.
            if (oPasteLevels.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Levels are pasted into the currently selected attribute, right after the last
            // selected level or at the end of its list.
            int iAttIdx = lbAttributes.SelectedIndex;
            int iInsertIdx = lbLevels.Items.Count;
            if (lbLevels.SelectedIndices.Count > 0) iInsertIdx = lbLevels.SelectedIndices[lbLevels.SelectedIndices.Count - 1] + 1;

            // issue event to attempt to add levels, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.ADD_LEVELS, ExerciseKey, iAttIdx, iInsertIdx, oPasteLevels.ToArray());
            // A veto rejects the whole batch of levels.
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The level(s) on the clipboard could not be pasted for the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // announce to any listening parties that the 
            // level has in fact been added
            await _eventManager.InitiateActionMessageAsync(
                EEventMessage.Enum.ADD_LEVELS, ExerciseKey, iAttIdx, iInsertIdx, oPasteLevels.ToArray());

            // refresh what is seen by the user
            lbLevels.SelectedIndex = -1;
            // Pasted levels fill consecutive rows from iInsertIdx and all become selected. For
            // example, 3 levels pasted at index 2 land in rows 2, 3 and 4.
            for (int i = 0; i < oPasteLevels.Count; i++)
            {
                lbLevels.NumberedInsertItem(iInsertIdx + i, oPasteLevels[i].FriendlyLabelOrDisplayTextIfNone);
                lbLevels.SetSelected(iInsertIdx + i, true);
            }
        }

        /// <summary>
        /// Moves the selected levels of the selected attribute one row down. It beeps when nothing
        /// is selected or when the last level is selected.
        /// </summary>
        private async void btLevelDown_Click(object sender, EventArgs e)
        {
            //look through selected items and verify none are the last one in the list
            if (lbLevels.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbLevels.GetSelected(lbLevels.Items.Count - 1))
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The ascending list of selected level indices, together with the attribute index,
            // tells listeners which levels to move.
            List<int> oLevels = new List<int>();
            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    oLevels.Add(i);
                }
            }

            int iAttIdx = lbAttributes.SelectedIndex;

            // issue event to attempt to move levels, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.MOVE_LEVELS_DOWN, ExerciseKey, iAttIdx, oLevels);
            // A veto leaves both model and list unchanged; an error text is shown only when the
            // listener supplied one.
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The selected level(s) could not be moved down for the following reason:" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // announce to any listening parties that the 
            // levels have in fact been moved
            await _eventManager.InitiateActionMessageAsync(
                EEventMessage.Enum.MOVE_LEVELS_DOWN, ExerciseKey, iAttIdx, oLevels);

            // Bottom-up rewrite, for the same reason as the attribute move-down: each newly
            // selected row i+1 lies behind the loop. No _manualUpdate guard is needed because
            // lbLevels has no SelectedIndexChanged handler in this control.
            for (int i = lbLevels.Items.Count - 1; i >= 0; i--)
            {
                if (lbLevels.GetSelected(i))
                {
                    lbLevels.NumberedSetItem(i + 1, AttributeManager[iAttIdx].GetLevel(i + 1).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(i + 1, true);
                    lbLevels.NumberedSetItem(i, AttributeManager[iAttIdx].GetLevel(i).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Moves the selected levels one row up. It beeps when nothing is selected or when level 0
        /// is selected.
        /// </summary>
        private async void btLevelUp_Click(object sender, EventArgs e)
        {
            //look through selected items and verify none are the first one in the list
            if (lbLevels.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbLevels.GetSelected(0))
            {
                SystemSounds.Beep.Play();
                return;
            }

            List<int> oLevels = new List<int>();
            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    oLevels.Add(i);
                }
            }

            // All level moves act on the single attribute selected in lbAttributes.
            int iAttIdx = lbAttributes.SelectedIndex;

            // issue event to attempt to move levels, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.MOVE_LEVELS_UP, ExerciseKey, iAttIdx, oLevels);
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The selected level(s) could not be moved up for the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return;
            }

            // announce to any listening parties that the 
            // levels have in fact been moved
            await _eventManager.InitiateActionMessageAsync(
                EEventMessage.Enum.MOVE_LEVELS_UP, ExerciseKey, iAttIdx, oLevels);

            // Top-down rewrite, mirroring the move-down loop, so no moved row is handled twice.
            // For example, with levels 1 and 3 selected, the loop leaves levels 0 and 2 selected.
            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    lbLevels.NumberedSetItem(i - 1, AttributeManager[iAttIdx].GetLevel(i - 1).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(i - 1, true);
                    lbLevels.NumberedSetItem(i, AttributeManager[iAttIdx].GetLevel(i).FriendlyLabelOrDisplayTextIfNone);
                    lbLevels.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Applies the chosen ranking to the selected attributes, but only to those whose ranking
        /// differs. If every selected attribute already has that ranking, no message is sent.
        /// </summary>
        private async void cbRanking_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_refreshingRank) return;

            // The combo box position is turned into a rank order by
            // LegacyIndexToAttributeRankOrder, so the position of each item in cbRanking matters.
            AttributeRankOrder rankOrder = cbRanking.SelectedIndex.LegacyIndexToAttributeRankOrder();
            List<int> selectedAttributes = new List<int>();

            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i) && AttributeManager[i].APrioriRanking != rankOrder)
                {
                    selectedAttributes.Add(i);
                }
            }

            if (selectedAttributes.Any())
            {
                // issue event to attempt to rank attributes, being vetoed if this is not the correct time to do so
                QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                    EEventMessage.Enum.APRIORI_ATTRIBUTES, ExerciseKey, rankOrder, selectedAttributes);

                // A veto shows no error. RefreshRank resets the combo box to the selection's
                // current shared ranking, and it raises no new query because it sets
                // _refreshingRank.
                if (result.Cancel)
                {
                    // cancel the operation, reverting back to original rank
                    RefreshRank();
                    return;
                }

                // change the rank
                foreach (int id in selectedAttributes) AttributeManager[id].APrioriRanking = rankOrder;

                // announce to any listening parties that the 
                // ranking has in fact been changed
                await _eventManager.InitiateActionMessageAsync(
                    EEventMessage.Enum.APRIORI_ATTRIBUTES, ExerciseKey, rankOrder, selectedAttributes);
            }
        }

        /// <summary>
        /// Opens the conditional relationships dialog only when there are at least 2 attributes and
        /// every attribute has at least 2 levels. The first attribute that fails is reported by its
        /// 1-based number, so index 2 appears as "Attribute 3".
        /// </summary>
        private void btConditionalRels_Click(object sender, EventArgs e)
        {
            if (AttributeManager.Count < 2)
            {
                _dialogService.Present("Conditional Relationships cannot be edited at this time.  " +
                    string.Format("The exercise needs a minimum of {0} attributes.", 2), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            for (int i = 0; i < AttributeManager.Count; i++)
            {
                if (AttributeManager[i].LevelCount < 2)
                {
                    _dialogService.Present("Conditional Relationships cannot be edited at this time.  " +
                        string.Format("Attributes need a minimum of {0} levels.  " + "Attribute {1} has too few levels.", 2, i + 1),
                        "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.None);

                    return;
                }
            }

            // The dialog works on a clone of AttributeManager, so cancelling discards every change
            // it made.
            ConditionalRelationships oDlg = new ConditionalRelationships(_previewManager, _dialogService, _symbolTable, _configuration, _eventManager)
            {
                AttributeManager = AttributeManager.Clone(),
                CondRelUIUser = CondRelUIUser,
                Exercise = GlobalVariablesSingleton.Study.CvaManager.ExerciseById(ExerciseKey)
            };

            try
            {
                if (_dialogService.Show(oDlg) == true)
                {
                    // On OK, only the conditional-relationship manager is copied back from the
                    // clone; other edits made to the clone are not applied.
                    AttributeManager.CondRelManager = oDlg.AttributeManager.CondRelManager;
                }
            }
            finally
            {
                oDlg.Dispose();
                oDlg = null;
            }
        }

        /// <summary>
        /// Applies the same checks as conditional relationships: at least 2 attributes, each with
        /// at least 2 levels, with the first failing attribute reported by its 1-based number.
        /// </summary>
        private void btProhibitions_Click(object sender, EventArgs e)
        {
            if (AttributeManager.Count < 2)
            {
                _dialogService.Present("Prohibitions cannot be edited at this time.  " +
                    string.Format("The exercise needs a minimum of {0} attributes.", 2),
                    "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.None);

                return;
            }

            for (int i = 0; i < AttributeManager.Count; i++)
            {
                if (AttributeManager[i].LevelCount < 2)
                {
                    _dialogService.Present("Prohibitions cannot be edited at this time.  " +
                        string.Format("Attributes need a minimum of {0} levels.  " + "Attribute {1} has too few levels.", 2, i + 1),
                        "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.None);

                    return;
                }
            }

            // The form edits a clone of AttributeManager, so cancelling leaves the model
            // untouched.
            ProhibitionsForm oDlg = new ProhibitionsForm();
            oDlg.Initialize(GlobalVariablesSingleton.Study, AttributeManager.Clone(), ProhibitionsUIUser);

            try
            {
                if (_dialogService.Show(oDlg) == true)
                {
                    // On OK, the prohibition manager and every attribute from the clone replace
                    // the originals. The loop walks this manager's count, so the clone is expected
                    // to hold the same number of attributes.
                    AttributeManager.ProhibitionManager = oDlg.AttributeManager.ProhibitionManager;

                    // ensure that all of the attributes are in sync as far as prohibitions are concerned
                    for (int i = 0; i < AttributeManager.Count; i++)
                        AttributeManager[i] = oDlg.AttributeManager[i];
                }
            }
            finally
            {
                oDlg.Dispose();
                oDlg = null;
            }
        }

        /// <summary>
        /// Hands the study, a title and this control, as its IQuickPrint implementation, to the
        /// project print helper.
        /// </summary>
        private void btQuickPrint_Click(object sender, EventArgs e)
        {
            BRASATEC.ZaldeVia.Extensions.ProjectPrintExtensions.QuickPrint(GlobalVariablesSingleton.Study, "Attributes and Levels", this);
        }

        /// <summary>
        /// Writes each selected attribute to the clipboard twice: as an XML element and as a line
        /// of display text. For example, attributes "Color" and "Size" give the text
        /// "Color\r\nSize". Both paste handlers prefer the XML form and fall back to the text.
        /// Returns whether the clipboard write succeeded.
        /// </summary>
        private bool CopySelectedAttributes()
        {
            // A wait cursor is shown while the data is built and written, and the previous cursor
            // is restored afterwards.
            Cursor oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SawtoothClipboardData oData = new SawtoothClipboardData(true);
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    oData.Xml.Add(AttributeManager[i].GetElement());
                    if (oData.Text != "") oData.Text += "\r\n";

                    oData.Text += AttributeManager[i].DisplayText;
                }
            }

            // Actually put the info on the Clipboard
            bool bRet = oData.SetClipboardData();

            Cursor.Current = oOldCursor;
            return bRet;
        }

        /// <summary>
        /// Does the same for the selected levels of the single selected attribute: one XML element
        /// per level plus the display texts joined by CRLF. Returns the result of the clipboard
        /// write.
        /// </summary>
        private bool CopySelectedLevels()
        {
            Cursor oOldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            int iAttIdx = lbAttributes.SelectedIndex;
            SawtoothClipboardData oData = new SawtoothClipboardData(true);
            for (int i = 0; i <= lbLevels.Items.Count - 1; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    oData.Xml.Add(AttributeManager[iAttIdx].GetLevel(i).GetElement());
                    if (oData.Text != "") oData.Text += "\r\n";

                    oData.Text += AttributeManager[iAttIdx].GetLevel(i).DisplayText;
                }
            }

            // Actually put the info on the Clipboard
            bool bRet = oData.SetClipboardData();

            Cursor.Current = oOldCursor;
            return bRet;
        }

        /// <summary>
        /// Sends the ascending indices of the selected attributes as a delete query. If no listener
        /// vetoes, it announces the delete and removes the matching rows. Returns false only on a
        /// veto, which the cut handlers use to restore the clipboard.
        /// </summary>
        private async Task<bool> DeleteSelectedAttributesAsync()
        {
            //delete individual attributes and their internal levels
            List<int> oAtts = new List<int>();
            for (int i = 0; i < lbAttributes.Items.Count; i++)
            {
                if (lbAttributes.GetSelected(i))
                {
                    oAtts.Add(i);
                }
            }

            // issue event to attempt to delete attributes, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.DELETE_ATTRIBUTES, ExerciseKey, oAtts);
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The selected attribute(s) could not be deleted for the following reason:" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return false;
            }

            // announce to any listening parties that the 
            // attribute(s) have in fact been deleted
            await _eventManager.InitiateActionMessageAsync(
                EEventMessage.Enum.DELETE_ATTRIBUTES, ExerciseKey, oAtts);

            // Rows are removed from the highest index down, so each removal leaves the indices of
            // the remaining selected rows unchanged. _manualUpdate stops each removal from
            // triggering a refresh; a single refresh follows the loop.
            _manualUpdate = true;
            for (int i = lbAttributes.Items.Count - 1; i >= 0; i--)
            {
                if (lbAttributes.GetSelected(i))
                {
                    lbAttributes.NumberedRemoveItem(i);
                }
            }
            _manualUpdate = false;

            // Usually nothing is selected after the delete, so this disables the level pane and
            // ranking controls.
            RefreshLevels();
            RefreshRank();

            return true;
        }

        /// <summary>
        /// Sends the selected level indices and the selected attribute's index as a delete query.
        /// If there is no veto, it announces the delete and removes the rows from the bottom up.
        /// Returns false only when the delete was vetoed.
        /// </summary>
        private async Task<bool> DeleteSelectedLevelsAsync()
        {
            int iAttIdx = lbAttributes.SelectedIndex;

            //delete the selected levels
            List<int> oLevels = new List<int>();
            for (int i = 0; i < lbLevels.Items.Count; i++)
            {
                if (lbLevels.GetSelected(i))
                {
                    oLevels.Add(i);
                }
            }

            // issue event to attempt to delete levels, being vetoed if this is not the correct time to do so
            QueryMessageResult result = await _eventManager.InitiateQueryMessageAsync(
                EEventMessage.Enum.DELETE_LEVELS, ExerciseKey, iAttIdx, oLevels);
            if (result.Cancel)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    _dialogService.Present("The selected level(s) could not be deleted due to the following reason:\n\n" + result.Error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return false;
            }

            // announce to any listening parties that the 
            // level(s) have in fact been deleted
            await _eventManager.InitiateActionMessageAsync(
                EEventMessage.Enum.DELETE_LEVELS, ExerciseKey, iAttIdx, oLevels);

            // Removing from the highest index down keeps the remaining selected indices valid
            // while the loop runs.
            for (int i = lbLevels.Items.Count - 1; i >= 0; i--)
            {
                if (lbLevels.GetSelected(i))
                {
                    lbLevels.NumberedRemoveItem(i);
                }
            }

            return true;
        }

        /// <summary>
        /// The level pane works only when exactly one attribute is selected. Zero or several
        /// selected attributes clear the level list and disable every level control, so no level
        /// command can target an unclear attribute.
        /// </summary>
        private void RefreshLevels()
        {
            int iAtt = 0;
            if (lbAttributes.SelectedItems.Count != 1)
            {
                iAtt = -1;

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
                iAtt = lbAttributes.SelectedIndex;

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

            // Refills the list from the model and selects the last level. For example, an
            // attribute with 3 levels shows rows 0 to 2 with row 2 selected, so a following Add or
            // Paste inserts at index 3, the end.
            if (iAtt > -1)
            {
                if (lbLevels.Items.Count > 0)
                    lbLevels.NumberedClear();

                if (AttributeManager[iAtt].LevelCount > 0)
                {
                    for (int i = 0; i < AttributeManager[iAtt].LevelCount; i++)
                        lbLevels.NumberedAddItem(AttributeManager[iAtt].GetLevel(i).FriendlyLabelOrDisplayTextIfNone);

                    lbLevels.SetSelected(AttributeManager[iAtt].LevelCount - 1, true);
                }
            }
        }

        /// <summary>
        /// Enables the ranking controls when at least one attribute is selected. The combo box
        /// shows the shared ranking of all selected attributes, or None when they differ or nothing
        /// is selected.
        /// </summary>
        private void RefreshRank()
        {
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

            bool bFirst = true;
            AttributeRankOrder iRank = AttributeRankOrder.None;
            // The loop stops at the first attribute whose ranking differs from the first one,
            // because one mismatch is enough to fall back to None.
            foreach (int i in lbAttributes.SelectedIndices)
            {
                if (bFirst)
                {
                    iRank = AttributeManager[i].APrioriRanking;
                    bFirst = false;
                }
                else
                {
                    if (iRank != AttributeManager[i].APrioriRanking)
                    {
                        iRank = AttributeRankOrder.None;
                        break;
                    }
                }
            }

            // The flag stops this assignment from being handled as a user choice in
            // cbRanking_SelectedIndexChanged.
            _refreshingRank = true;
            cbRanking.SelectedIndex = iRank.AttributeRankOrderToLegacyIndex();
            _refreshingRank = false;
        }

        /// <summary>
        /// Prints the attribute list twice: first under "Display Text", then under "Internal
        /// Labels" with a labels key briefly added to the settings. The key is removed afterwards,
        /// so the caller's table ends as it began. The table must not already hold that key,
        /// because Hashtable.Add throws on a duplicate.
        /// </summary>
        public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, Hashtable dictSettings)
        {
            oFile.Header1("Attributes and Levels");
            oFile.Header2("Display Text");
            AttributeManager.PrintToFile(oFile, dictSettings);

            oFile.Header2("Internal Labels");
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS, null);
            AttributeManager.PrintToFile(oFile, dictSettings);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS);
        }

        /// <summary>
        /// Disposes the designer container, and with it the tooltip, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
                components.Dispose();

            base.Dispose(Disposing);
        }

        /// <summary>
        /// Builds and wires the layout. The attribute and level buttons share coordinates because
        /// each set sits in its own group box. Only lbAttributes gets a SelectedIndexChanged
        /// handler. The order of the three cbRanking items is the index that the legacy rank
        /// conversion helpers translate, so reordering them changes which ranking gets stored.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tipMain = new ToolTip(components);
            btLevelDown = new Button();
            btLevelUp = new Button();
            btCutLevel = new Button();
            btPasteLevel = new Button();
            btCopyLevel = new Button();
            btAttDown = new Button();
            btQuickPrint = new Button();
            btAttUp = new Button();
            btPasteAtt = new Button();
            btCopyAtt = new Button();
            btCutAtt = new Button();
            btProhibitions = new Button();
            btConditionalRels = new Button();
            cbRanking = new ComboBox();
            fraAttributes = new GroupBox();
            lbAttributes = new CSSIListBox();
            btEditAtt = new Button();
            btDelAtt = new Button();
            btAddAtt = new Button();
            fraLevels = new GroupBox();
            lbLevels = new CSSIListBox();
            btEditLevel = new Button();
            btDelLevel = new Button();
            btAddLevel = new Button();
            lblRanking = new Label();
            fraAttributes.SuspendLayout();
            fraLevels.SuspendLayout();
            SuspendLayout();

            // btLevelDown
            btLevelDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btLevelDown.Image = Resources.symbol_arrow_down_24;
            btLevelDown.Location = new Point(328, 368);
            btLevelDown.Name = "btLevelDown";
            btLevelDown.Size = new Size(33, 33);
            btLevelDown.TabIndex = 6;
            tipMain.SetToolTip(btLevelDown, "Move the selected level(s) down");
            btLevelDown.UseVisualStyleBackColor = true;
            btLevelDown.Click += new EventHandler(btLevelDown_Click);

            // btLevelUp
            btLevelUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btLevelUp.Image = Resources.symbol_arrow_up_24;
            btLevelUp.Location = new Point(328, 328);
            btLevelUp.Name = "btLevelUp";
            btLevelUp.Size = new Size(33, 33);
            btLevelUp.TabIndex = 5;
            tipMain.SetToolTip(btLevelUp, "Move the selected level(s) up");
            btLevelUp.UseVisualStyleBackColor = true;
            btLevelUp.Click += new EventHandler(btLevelUp_Click);

            // btCutLevel
            btCutLevel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btCutLevel.Image = Resources.clipboard_cut_24;
            btCutLevel.Location = new Point(328, 24);
            btCutLevel.Name = "btCutLevel";
            btCutLevel.Size = new Size(33, 33);
            btCutLevel.TabIndex = 1;
            tipMain.SetToolTip(btCutLevel, "Cut the selected level(s)");
            btCutLevel.UseVisualStyleBackColor = true;
            btCutLevel.Click += new EventHandler(btCutLevel_Click);

            // btPasteLevel
            btPasteLevel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btPasteLevel.Image = Resources.clipboard_paste_24;
            btPasteLevel.Location = new Point(328, 104);
            btPasteLevel.Name = "btPasteLevel";
            btPasteLevel.Size = new Size(33, 33);
            btPasteLevel.TabIndex = 3;
            tipMain.SetToolTip(btPasteLevel, "Paste level(s) from the clipboard");
            btPasteLevel.UseVisualStyleBackColor = true;
            btPasteLevel.Click += new EventHandler(btPasteLevel_Click);

            // btCopyLevel
            btCopyLevel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btCopyLevel.Image = Resources.clipboard_copy_24;
            btCopyLevel.Location = new Point(328, 64);
            btCopyLevel.Name = "btCopyLevel";
            btCopyLevel.Size = new Size(33, 33);
            btCopyLevel.TabIndex = 2;
            tipMain.SetToolTip(btCopyLevel, "Copy the selected level(s)");
            btCopyLevel.UseVisualStyleBackColor = true;
            btCopyLevel.Click += new EventHandler(btCopyLevel_Click);

            // btAttDown
            btAttDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btAttDown.Image = Resources.symbol_arrow_down_24;
            btAttDown.Location = new Point(328, 368);
            btAttDown.Name = "btAttDown";
            btAttDown.Size = new Size(33, 33);
            btAttDown.TabIndex = 6;
            tipMain.SetToolTip(btAttDown, "Move the selected attribute(s) down");
            btAttDown.UseVisualStyleBackColor = true;
            btAttDown.Click += new EventHandler(btAttDown_Click);

            // btQuickPrint
            btQuickPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btQuickPrint.Image = Resources.printer_24;
            btQuickPrint.Location = new Point(716, 456);
            btQuickPrint.Name = "btQuickPrint";
            btQuickPrint.Size = new Size(33, 33);
            btQuickPrint.TabIndex = 6;
            tipMain.SetToolTip(btQuickPrint, "Print Attributes and Levels to File");
            btQuickPrint.UseVisualStyleBackColor = true;
            btQuickPrint.Click += new EventHandler(btQuickPrint_Click);

            // btAttUp
            btAttUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btAttUp.Image = Resources.symbol_arrow_up_24;
            btAttUp.Location = new Point(328, 328);
            btAttUp.Name = "btAttUp";
            btAttUp.Size = new Size(33, 33);
            btAttUp.TabIndex = 5;
            tipMain.SetToolTip(btAttUp, "Move the selected attribute(s) up");
            btAttUp.UseVisualStyleBackColor = true;
            btAttUp.Click += new EventHandler(btAttUp_Click);

            // btPasteAtt
            btPasteAtt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btPasteAtt.Image = Resources.clipboard_paste_24;
            btPasteAtt.Location = new Point(328, 104);
            btPasteAtt.Name = "btPasteAtt";
            btPasteAtt.Size = new Size(33, 33);
            btPasteAtt.TabIndex = 3;
            tipMain.SetToolTip(btPasteAtt, "Paste attribute(s) from the clipboard");
            btPasteAtt.UseVisualStyleBackColor = true;
            btPasteAtt.Click += new EventHandler(btPasteAtt_Click);

            // btCopyAtt
            btCopyAtt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btCopyAtt.Image = Resources.clipboard_copy_24;
            btCopyAtt.Location = new Point(328, 64);
            btCopyAtt.Name = "btCopyAtt";
            btCopyAtt.Size = new Size(33, 33);
            btCopyAtt.TabIndex = 2;
            tipMain.SetToolTip(btCopyAtt, "Copy the selected attribute(s)");
            btCopyAtt.UseVisualStyleBackColor = true;
            btCopyAtt.Click += new EventHandler(btCopyAtt_Click);

            // btCutAtt
            btCutAtt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btCutAtt.Image = Resources.clipboard_cut_24;
            btCutAtt.Location = new Point(328, 24);
            btCutAtt.Name = "btCutAtt";
            btCutAtt.Size = new Size(33, 33);
            btCutAtt.TabIndex = 1;
            tipMain.SetToolTip(btCutAtt, "Cut the selected attribute(s)");
            btCutAtt.UseVisualStyleBackColor = true;
            btCutAtt.Click += new EventHandler(btCutAtt_Click);

            // btProhibitions
            btProhibitions.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btProhibitions.Location = new Point(256, 462);
            btProhibitions.Name = "btProhibitions";
            btProhibitions.Size = new Size(114, 25);
            btProhibitions.TabIndex = 2;
            btProhibitions.Text = "&Prohibitions...";
            btProhibitions.UseVisualStyleBackColor = true;
            btProhibitions.Click += new EventHandler(btProhibitions_Click);

            // btConditionalRels
            btConditionalRels.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btConditionalRels.Location = new Point(16, 462);
            btConditionalRels.Name = "btConditionalRels";
            btConditionalRels.Size = new Size(234, 25);
            btConditionalRels.TabIndex = 1;
            btConditionalRels.Text = "&Conditional Relationships...";
            btConditionalRels.UseVisualStyleBackColor = true;
            btConditionalRels.Click += new EventHandler(btConditionalRels_Click);

            // cbRanking
            cbRanking.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cbRanking.BackColor = SystemColors.Window;
            cbRanking.Cursor = Cursors.Default;
            cbRanking.DropDownStyle = ComboBoxStyle.DropDownList;
            cbRanking.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            cbRanking.ForeColor = SystemColors.WindowText;
            cbRanking.Items.AddRange(new object[] { "No a priori ranking", "Worst to best ranking", "Best to worst ranking" });
            cbRanking.Location = new Point(528, 462);
            cbRanking.Name = "cbRanking";
            cbRanking.RightToLeft = RightToLeft.No;
            cbRanking.Size = new Size(129, 21);
            cbRanking.TabIndex = 5;
            cbRanking.SelectedIndexChanged += new EventHandler(cbRanking_SelectedIndexChanged);

            // fraAttributes
            fraAttributes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            fraAttributes.Controls.Add(lbAttributes);
            fraAttributes.Controls.Add(btEditAtt);
            fraAttributes.Controls.Add(btDelAtt);
            fraAttributes.Controls.Add(btAddAtt);
            fraAttributes.Controls.Add(btAttDown);
            fraAttributes.Controls.Add(btAttUp);
            fraAttributes.Controls.Add(btCutAtt);
            fraAttributes.Controls.Add(btCopyAtt);
            fraAttributes.Controls.Add(btPasteAtt);
            fraAttributes.Location = new Point(0, 0);
            fraAttributes.Name = "fraAttributes";
            fraAttributes.Size = new Size(373, 449);
            fraAttributes.TabIndex = 0;
            fraAttributes.TabStop = false;
            fraAttributes.Text = "Attributes";

            // lbAttributes
            lbAttributes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbAttributes.FormattingEnabled = true;
            lbAttributes.IntegralHeight = false;
            lbAttributes.Location = new Point(16, 24);
            lbAttributes.Name = "lbAttributes";
            lbAttributes.SelectionMode = SelectionMode.MultiExtended;
            lbAttributes.Size = new Size(306, 381);
            lbAttributes.TabIndex = 0;
            lbAttributes.SelectedIndexChanged += new EventHandler(lbAttributes_SelectedIndexChanged);
            lbAttributes.DoubleClick += new EventHandler(lbAttributes_DoubleClick);
            lbAttributes.KeyDown += new KeyEventHandler(lbAttributes_KeyDown);

            // btEditAtt
            btEditAtt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btEditAtt.Location = new Point(124, 412);
            btEditAtt.Name = "btEditAtt";
            btEditAtt.Size = new Size(74, 25);
            btEditAtt.TabIndex = 8;
            btEditAtt.Text = "&Edit";
            btEditAtt.UseVisualStyleBackColor = true;
            btEditAtt.Click += new EventHandler(btEditAtt_Click);

            // btDelAtt
            btDelAtt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btDelAtt.Location = new Point(208, 412);
            btDelAtt.Name = "btDelAtt";
            btDelAtt.Size = new Size(74, 25);
            btDelAtt.TabIndex = 9;
            btDelAtt.Text = "De&lete";
            btDelAtt.UseVisualStyleBackColor = true;
            btDelAtt.Click += new EventHandler(btDelAtt_Click);

            // btAddAtt
            btAddAtt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btAddAtt.Location = new Point(40, 412);
            btAddAtt.Name = "btAddAtt";
            btAddAtt.Size = new Size(74, 25);
            btAddAtt.TabIndex = 7;
            btAddAtt.Text = "&Add";
            btAddAtt.UseVisualStyleBackColor = true;
            btAddAtt.Click += new EventHandler(btAddAtt_Click);

            // fraLevels
            fraLevels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fraLevels.Controls.Add(lbLevels);
            fraLevels.Controls.Add(btLevelUp);
            fraLevels.Controls.Add(btLevelDown);
            fraLevels.Controls.Add(btEditLevel);
            fraLevels.Controls.Add(btDelLevel);
            fraLevels.Controls.Add(btAddLevel);
            fraLevels.Controls.Add(btCutLevel);
            fraLevels.Controls.Add(btCopyLevel);
            fraLevels.Controls.Add(btPasteLevel);
            fraLevels.Location = new Point(388, 0);
            fraLevels.Name = "fraLevels";
            fraLevels.Size = new Size(373, 449);
            fraLevels.TabIndex = 3;
            fraLevels.TabStop = false;
            fraLevels.Text = "Levels";

            // lbLevels
            lbLevels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbLevels.FormattingEnabled = true;
            lbLevels.IntegralHeight = false;
            lbLevels.Location = new Point(16, 24);
            lbLevels.Name = "lbLevels";
            lbLevels.SelectionMode = SelectionMode.MultiExtended;
            lbLevels.Size = new Size(306, 381);
            lbLevels.TabIndex = 0;
            lbLevels.DoubleClick += new EventHandler(lbLevels_DoubleClick);
            lbLevels.KeyDown += new KeyEventHandler(lbLevels_KeyDown);

            // btEditLevel
            btEditLevel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btEditLevel.Location = new Point(132, 412);
            btEditLevel.Name = "btEditLevel";
            btEditLevel.Size = new Size(74, 25);
            btEditLevel.TabIndex = 8;
            btEditLevel.Text = "Ed&it";
            btEditLevel.UseVisualStyleBackColor = true;
            btEditLevel.Click += new EventHandler(btEditLevel_Click);

            // btDelLevel
            btDelLevel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btDelLevel.Location = new Point(216, 412);
            btDelLevel.Name = "btDelLevel";
            btDelLevel.Size = new Size(74, 25);
            btDelLevel.TabIndex = 9;
            btDelLevel.Text = "Dele&te";
            btDelLevel.UseVisualStyleBackColor = true;
            btDelLevel.Click += new EventHandler(btDelLevel_Click);

            // btAddLevel
            btAddLevel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btAddLevel.Location = new Point(48, 412);
            btAddLevel.Name = "btAddLevel";
            btAddLevel.Size = new Size(74, 25);
            btAddLevel.TabIndex = 7;
            btAddLevel.Text = "A&dd";
            btAddLevel.UseVisualStyleBackColor = true;
            btAddLevel.Click += new EventHandler(btAddLevel_Click);

            // lblRanking
            lblRanking.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRanking.BackColor = SystemColors.Control;
            lblRanking.Cursor = Cursors.Default;
            lblRanking.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblRanking.ForeColor = SystemColors.ControlText;
            lblRanking.Location = new Point(440, 464);
            lblRanking.Name = "lblRanking";
            lblRanking.RightToLeft = RightToLeft.No;
            lblRanking.Size = new Size(81, 17);
            lblRanking.TabIndex = 4;
            lblRanking.Text = "Level Ranking";
            lblRanking.TextAlign = ContentAlignment.TopRight;

            // Attributes
            Controls.Add(btProhibitions);
            Controls.Add(btConditionalRels);
            Controls.Add(btQuickPrint);
            Controls.Add(cbRanking);
            Controls.Add(fraAttributes);
            Controls.Add(fraLevels);
            Controls.Add(lblRanking);
            Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "Attributes";
            Size = new Size(787, 506);
            fraAttributes.ResumeLayout(false);
            fraLevels.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
