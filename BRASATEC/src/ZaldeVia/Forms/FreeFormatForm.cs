/*
 * Edits one free-format question, held in m_oFreeFormQuest, across three tabs: header and footer
 * text, a list of variables with the question's own HTML, and skip logic. The list box lbVariables
 * mirrors the question's variables by position. Each variable handler changes the question through
 * index-based calls, then RefreshVarList rebuilds the list and the handler reselects the affected
 * rows. FreeFormQuest, QuestionNames and QuestionTypes must be set before the form loads, because
 * the Load handler reads them. OK, Preview and the skip editor's QueryVerify all run Verify and
 * then Save, which copies the editors' text back into the question.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Xml.Linq;
using LighthouseStudio.Core.Properties;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Windows.Application;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using WPF.Core;

#endregion

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class FreeFormatForm :
        Form,
        IJintControlProviderForm,
        IPreviewableForm
    {
        /// <summary>
        /// Positions of the three tab pages in the order the designer adds them to tabSettings.
        /// Both tabSettings_SelectedIndexChanged and GetControls switch on these, so they must
        /// change if the tabs are reordered.
        /// </summary>
        const int m_lQuestionTextTab = 0;
        const int m_lVariablesTab = 1;
        const int m_lSkipLogicTab = 2;
        /// <summary>
        /// Help topic ids chosen per tab; the question text and variables tabs share the same id.
        /// </summary>
        const string m_strQuestionTextTabHelpId = "HID_WEB_FREEFORM";
        const string m_strVariablesTabHelpId = "HID_WEB_FREEFORM";
        const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";
        /// <summary>
        /// Supplied by the caller through write-only setters and handed to the skip editor at load;
        /// nothing else in this form reads them.
        /// </summary>
        List<string> m_colQuestionNames;
        List<EQuestionType.Enum> m_colQuestionTypes;
        /// <summary>
        /// The question being edited. Variable edits go straight into this object, and Cancel only
        /// sets DialogResult, so those edits are not undone by cancelling.
        /// </summary>
        FreeFormatQuestion m_oFreeFormQuest;

        public FreeFormatQuestion FreeFormQuest
        {
            get => m_oFreeFormQuest;
            set => m_oFreeFormQuest = value;
        }
        public List<string> QuestionNames { set => m_colQuestionNames = value; }
        public List<EQuestionType.Enum> QuestionTypes { set => m_colQuestionTypes = value; }
        /// <summary>
        /// Read by the help button and the F1 handler; set at load and changed on every tab switch.
        /// </summary>
        public string HelpContextId { get; set; }

        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        /// <summary>
        /// Type and bare name of the last variable added, so the next Add starts from them; the
        /// first Add offers a RADIO variable based on "NewVar".
        /// </summary>
        private EFreeFormatVariableType.Enum m_enumLastAddedVariableType = EFreeFormatVariableType.Enum.RADIO;
        private string m_strLastAddedVariableName = "NewVar";

        /// <summary>
        /// Root element name for clipboard XML. Paste only acts on clipboard data holding exactly
        /// one element with this name.
        /// </summary>
        const string ClipboardXmlElementName = "freeformatvariables";

        /// <summary>
        /// The two services are kept for the skip editor's Initialize call and for the preview
        /// manager; InitializeComponent then builds the designer controls.
        /// </summary>
        public FreeFormatForm(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;

            InitializeComponent();
        }

        #region Click Events


        /// <summary>
        /// Adds one variable through the add dialog and inserts it after the selection.
        /// </summary>
        private void cmdAddVariable_Click(object sender, EventArgs e)
        {
            // Variable cap of 850, also checked by paste and duplicate, so the question never
            // grows past it through this form.
            if (m_oFreeFormQuest.VariableCount >= 850)
            {
                MessageBox.Show("A maximum of " + 850 + " Free Format Variables are allowed.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Get the insert point.
            int index = -1;
            // The insert point is one past the last selected row. For example, with rows {1,3}
            // selected, index becomes 4.
            if (lbVariables.SelectedIndices.Count > 0)
            {
                index = lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1] + 1;
            }

            // With nothing selected the index is Math.Max(Count - 1, 0). For example, with 3
            // variables and no selection, 2 is passed to AddVariable; an empty list gives 0.
            if (index == -1)
            {
                index = Math.Max(lbVariables.Items.Count - 1, 0);
            }

            // The dialog works on an array even for one variable. Its name is a mangled form of
            // the last-used name, so it does not clash with an existing name.
            var arrVariables = new IFreeFormatVariable[1];
            arrVariables[0] = FreeFormatVariableFactory.EnumToVariable(m_enumLastAddedVariableType);
            arrVariables[0].Name = MangleName(m_strLastAddedVariableName);

            // NameManager holds the bare names of all current variables, so the dialog can refuse
            // a duplicate. The prefix shown is the question name plus an underscore.
            using (var frmAddNewVariable = new AddFreeFormatVariableForm
            {
                QuestionNamePrefix = m_oFreeFormQuest.Name + "_",
                NameManager = GetNames(),
                Variables = arrVariables
            })
            {
                if (JintMethods.ShowDialog(frmAddNewVariable, null) == DialogResult.OK)
                {
                    // Read back the array, because the dialog may hand back a different variable
                    // object than the one it was given.
                    arrVariables = frmAddNewVariable.Variables;

                    m_oFreeFormQuest.AddVariable(arrVariables[0], index);
                    RefreshVarList();
                    // RefreshVarList clears the selection, so the new row is reselected, and
                    // lstVariables_Click then refreshes the type label and buttons.
                    lbVariables.SetSelected(index, true);
                    // Only the part after the prefix is kept. The next Add then mangles it again
                    // into a fresh, unused name.
                    m_strLastAddedVariableName = VariableName(arrVariables[0].Name);
                    m_enumLastAddedVariableType = arrVariables[0].VariableType;
                    lstVariables_Click(lbVariables, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Copies four advanced settings into the dialog and writes them back to the question only
        /// when it returns OK.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            using (var dlg = new AdvancedCiWSettingsForm
            {
                ErrorMsgSettingsTabVisible = false,
                HtmlHead = m_oFreeFormQuest.HtmlHead,
                CallJavaScript = m_oFreeFormQuest.CallJavaScript,
                JavaScriptCallOrder = m_oFreeFormQuest.JavaScriptCallOrder,
                JavaScript = m_oFreeFormQuest.JavaScript
            })
            {
                if (JintMethods.ShowDialog(dlg, null) == DialogResult.OK)
                {
                    m_oFreeFormQuest.HtmlHead = dlg.HtmlHead;
                    m_oFreeFormQuest.CallJavaScript = dlg.CallJavaScript;
                    m_oFreeFormQuest.JavaScriptCallOrder = dlg.JavaScriptCallOrder;
                    m_oFreeFormQuest.JavaScript = dlg.JavaScript;
                }                
            }            
        }

        /// <summary>
        /// Closes the modal dialog with Cancel without calling Save. Header, footer and HTML edits
        /// in the editors are dropped, but variable changes already made to the question remain.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Deletes without a prompt, and only after the copy succeeds, so a failed clipboard write
        /// never loses the selected variables.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (AddVariablesToClipboard())
            {
                DeleteVariables(false);
            }
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            AddVariablesToClipboard();
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            AddVariablesFromClipboard();
        }

        /// <summary>
        /// Serialises every selected variable's element under one root element and puts it on the
        /// clipboard. Returns false with a beep when nothing is selected, or when the clipboard
        /// write fails.
        /// </summary>
        private bool AddVariablesToClipboard()
        {
            if (lbVariables.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return false;
            }

            // The current clipboard contents are captured first, so they can be put back if the
            // write fails.
            var clipboardObject = Clipboard.GetDataObject();
            var clipboardData = new ValletecClipboardData(true);
            var mainNode = new XElement(ClipboardXmlElementName);

            // SelectedIndices are in list order, so the XML keeps the variables in their displayed
            // order.
            foreach (int index in lbVariables.SelectedIndices)
            {
                var v = m_oFreeFormQuest.GetVariable(index);
                mainNode.Add(v.GetElement());
            }
            clipboardData.Xml.Add(mainNode);
            bool success = clipboardData.SetClipboardData(null); // can handle null editor window here since we aren't attempting to show an error message.

            if (!success)
            {
                // Restores whatever was on the clipboard before the failed write.
                Modules.ClipboardHelpers.SetDataObject(clipboardObject);
            }

            return success;
        }

        /// <summary>
        /// Pastes variables from the clipboard after the selection. For example, rows {1,3}
        /// selected give an insert point of 4; with no selection, the variables are appended at the
        /// end.
        /// </summary>
        private void AddVariablesFromClipboard()
        {
            try
            {
                int index = lbVariables.SelectedIndices.Count > 0 ? lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1] + 1 : lbVariables.Items.Count;
                int firstInsert = index;
                var clipboardData = new ValletecClipboardData();
                clipboardData.GetClipboardData();

                // Null Xml means no usable clipboard data was found, so the paste stops with a
                // beep.
                if (clipboardData.Xml == null)
                {
                    SystemSounds.Beep.Play();
                    return;
                }

                var results = clipboardData.Xml.Elements(ClipboardXmlElementName);

                // If there is no root element, or more than one, the paste does nothing, with no
                // message.
                if (results.Count() == 1)
                {
                    // Each child element's local name tells the factory which variable type to
                    // create. SetElement then loads that variable's state from the element.
                    foreach (XElement ele in results.First().Nodes())
                    {
                        // Checked per variable, so variables pasted before the cap is reached stay
                        // in the question.
                        if (m_oFreeFormQuest.VariableCount >= 850)
                        {
                            MessageBox.Show(string.Format("Reached maximum of {0} free format variables allowed.", 850), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }

                        var v = FreeFormatVariableFactory.ClipboardXmlNameToVariable(ele.Name.LocalName);
                        v.SetElement(ele);

                        // The pasted prefix is replaced by this question's name, and the bare part
                        // is mangled to avoid clashes. SplitName keeps only the second underscore
                        // segment, so "Q5_first_name" yields the bare name "first".
                        string strpre = string.Empty;
                        string strname = string.Empty;
                        SplitName(v.Name, ref strpre, ref strname);
                        v.Name = m_oFreeFormQuest.Name + "_" + MangleName(strname);
                        m_oFreeFormQuest.AddVariable(v, index);
                        index++;
                    }

                    RefreshVarList();
                    // Selects exactly the pasted rows, from firstInsert to index - 1.
                    for (int i = firstInsert; i < index; i++)
                    {
                        lbVariables.SetSelected(i, true);
                    }
                }
            }
            catch (Exception ex_paste)
            {
                MessageBox.Show("The following error occurred while pasting variables:\n\n" + ex_paste.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdDeleteVariable_Click(object sender, EventArgs e)
        {
            DeleteVariables(true);
        }

        /// <summary>
        /// Cut passes false to skip the confirmation; the Delete button and the Delete key pass
        /// true.
        /// </summary>
        private void DeleteVariables(bool prompt = true)
        {
            if (lbVariables.SelectedItems.Count > 0)
            {
                if (prompt)
                {
                    string strMsg;
                    int l_i = lbVariables.SelectedItems.Count;

                    // The confirmation wording depends on the count: one selection names the
                    // variable, two say "BOTH", and more give the number.
                    switch (l_i)
                    {
                        case 1:
                            int delIndex = lbVariables.SelectedIndex;
                            string variableName = m_oFreeFormQuest.GetVariable(delIndex).Name;
                            strMsg = $"Are you sure you want to delete '{variableName}'?";
                            break;
                        case 2:
                            strMsg = "Are you sure you want to delete BOTH of the selected free format variables?";
                            break;
                        default:
                            strMsg = $"Are you sure you want to delete ALL {l_i} of the selected free format variables?";
                            break;
                    }

                    if (MessageBox.Show(strMsg, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Deletes from the highest selected index down, so removing one variable never
                // shifts a position still waiting to be deleted. For example, {1,3} deletes 3 and
                // then 1. The list box is not rebuilt until after the loop, so SelectedIndices
                // stays unchanged throughout.
                for (int i = lbVariables.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    m_oFreeFormQuest.DeleteVariable(lbVariables.SelectedIndices[i]);
                }

                // The rebuild clears the selection, so the type label and buttons are reset to
                // match an empty selection.
                RefreshVarList();
                UpdateVariableInfo();
                UpdateVariableButtons();
            }
            else
            {
                MessageBox.Show("Please select one or more free format variables to delete.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Copies every selected variable and places the copies after the last selected row.
        /// </summary>
        private void cmdDuplicateVariable_Click(object sender, EventArgs e)
        {
            if (lbVariables.SelectedItems.Count <= 0)
            {
                MessageBox.Show("Please select one or more Free Format Variables to copy.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The cap is checked for all copies before any are made. For example, 848 variables
            // with 3 selected gives 851, so the request is refused outright.
            if (m_oFreeFormQuest.VariableCount + lbVariables.SelectedItems.Count > 850)
            {
                MessageBox.Show("Maximum of " + 850 + " Free Format Variables allowed.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Get the last variable to start inserting the copied variables.
            int index = -1;
            // The selection was checked as non-empty above, so index is always set here; the
            // increment makes it one past the last selected row.
            if (lbVariables.SelectedIndices.Count > 0)
            {
                index = lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1];
            }
            index++;

            int firstCopyIndex = index;
            // With {0,2} selected, the copies are inserted at 3 and 4. Their sources lie before
            // the insert point, so the sources keep their indices as the loop runs.
            for (int i = 0; i < lbVariables.SelectedIndices.Count; ++i)
            {
                DuplicateVariable(lbVariables.SelectedIndices[i], index);
                index++;
            }
            RefreshVarList();
            // Selects only the new copies.
            for (int i = firstCopyIndex; i <= index - 1; ++i)
            {
                lbVariables.SetSelected(i, true);
            }
        }

        /// <summary>
        /// Header and footer text are saved into the question first, so the question given to the
        /// HTML editor holds the current text while the editor is open.
        /// </summary>
        private void cmdEditText_Click(object sender, EventArgs e)
        {
            m_oFreeFormQuest.Header1Text = ctrlHeader1.FormattedText;
            m_oFreeFormQuest.Header2Text = ctrlHeader2.FormattedText;
            m_oFreeFormQuest.FooterText = ctrlFooter.FormattedText;

            // SaveValFunc lets the editor push text into both UserHTML and txtTitle before it
            // closes; on OK, the final text is written to both again.
            using (var dialog = new SyntaxEditorForm
            {
                EditText = txtTitle.Text,
                QuestionBeingEdited = m_oFreeFormQuest,
                Language = GlobalVariablesSingleton.HtmlLanguage,
                PreviewableForm = this,
                SaveValFunc = v => { m_oFreeFormQuest.UserHTML = txtTitle.Text = v; }
            })
            {
                if (JintMethods.ShowDialog(dialog, this) == DialogResult.OK)
                {
                    m_oFreeFormQuest.UserHTML = txtTitle.Text = dialog.EditText;
                }
            }
        }

        /// <summary>
        /// Edits one or more selected variables in one dialog, then writes the results back at
        /// their original positions.
        /// </summary>
        private void cmdEditVariable_Click(object sender, EventArgs e)
        {
            if (lbVariables.SelectedItems.Count <= 0)
            {
                MessageBox.Show("Please select one or more variables to edit.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The selected variables' own names are removed from the name manager, so the dialog
            // does not reject a variable for keeping its current name.
            NameManager nameManager = GetNames();

            var varOriginal =
                new IFreeFormatVariable[lbVariables.SelectedItems.Count];
            int index = 0;
            for (int varVariableCount = 0; varVariableCount < lbVariables.SelectedIndices.Count; ++varVariableCount)
            {
                // Clones are edited, so cancelling the dialog leaves the question's variables
                // untouched.
                varOriginal[index] = m_oFreeFormQuest.GetVariable(lbVariables.SelectedIndices[varVariableCount]).Clone();
                nameManager.RemoveName(VariableName(varOriginal[index].Name));
                index++;
            }

            using (var editForm = new AddFreeFormatVariableForm
            {
                QuestionNamePrefix = m_oFreeFormQuest.Name + "_",
                NameManager = nameManager,
                Variables = varOriginal
            })
            {
                if (JintMethods.ShowDialog(editForm, null) == DialogResult.OK)
                {
                    bool blnShowWarnings = true;
                    index = 0;
                    // A fixed snapshot of the indices is taken, because the loop reassigns list
                    // items while it runs.
                    int[] selectedIndices = new int[lbVariables.SelectedIndices.Count];
                    lbVariables.SelectedIndices.CopyTo(selectedIndices, 0);


                    for (int i = 0; i < selectedIndices.Length; ++i)
                    {
                        // The dialog's array is in the same order as the originals, so element
                        // index pairs with selectedIndices[i].
                        varOriginal = editForm.Variables;
                        m_oFreeFormQuest.SetVariable(varOriginal[index], selectedIndices[i]);
                        // VerifyVar may correct values and ask a Yes/No question. The shared flag
                        // means that answering No silences the warnings for the rest of this loop.
                        VerifyVar(varOriginal[index], ref blnShowWarnings);

                        // We are trying to force a refresh of the listview one element at a time.
                        // However, if nothing actually changes when setting elements to the list view
                        // the inner mechanisms that respond to changes in elements will never notice 
                        // that we're trying to force the update and will discard the request.
                        // This solves it by changing and then quickly reversing a small change in
                        // one of the variables in question.
                        if (string.Equals(lbVariables.Items[selectedIndices[i]].ToString(), selectedIndices[i] + 1 + "." + varOriginal[index].Name, StringComparison.OrdinalIgnoreCase))
                        {
                            lbVariables.Items[selectedIndices[i]] = selectedIndices[i] + 1 + "." + varOriginal[index].Name + "_temp";
                        }

                        // Uses the same "position.name" display text as RefreshVarList, for
                        // example "3.age" for the third row.
                        lbVariables.Items[selectedIndices[i]] = selectedIndices[i] + 1 + "." + varOriginal[index].Name;
                        index++;
                    }

                    // Updates the type label and buttons; the handler ignores its arguments, so
                    // passing nulls is fine.
                    lstVariables_Click(null, null);
                }
            }
        }
        private void cmdHelp_Click(object sender, EventArgs e)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
        }

        /// <summary>
        /// If Verify fails, the dialog stays open on the tab Verify switched to; otherwise the
        /// editors' text is saved into the question before closing with OK.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }
            Save();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Uses the same verify-then-save order as OK before previewing. Exceptions from these
        /// steps are shown in a message instead of propagating.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Verify())
                {
                    return;
                }
                Save();
                ShowPreview();
            }
            catch (Exception
                   exPreview)
            {
                MessageBox.Show("The following preview error occurred:\n\n" + exPreview.Message,
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// After the rename, the title, the skip editor's question name and the variable list are
        /// all refreshed from the question.
        /// </summary>
        private void cmdRename_Click(object sender, EventArgs e)
        {
            StudyHelpers.RenameQuestion(this, m_oFreeFormQuest);
            Text = "Free Format Question - " + m_oFreeFormQuest.Name;
            ctrlSkipLogic.RenameQuestion(m_oFreeFormQuest.Name);
            RefreshVarList();
        }

        /// <summary>
        /// Beeps and does nothing when the list is empty, nothing is selected, or the last row is
        /// among the selection.
        /// </summary>
        private void cmdVarDown_Click(object sender, EventArgs e)
        {
            if (lbVariables.Items.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbVariables.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1] == lbVariables.Items.Count - 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            int[] selectedIndices = new int[lbVariables.SelectedIndices.Count];
            lbVariables.SelectedIndices.CopyTo(selectedIndices, 0);

            // Works from the bottom up, so adjacent selected rows move as a block. For example,
            // {1,2} in four rows moves row 2 to 3 first and then row 1 to 2, giving {2,3}.
            for (int i = lbVariables.SelectedIndices.Count - 1; i >= 0; --i)
            {
                m_oFreeFormQuest.MoveDownVariable(lbVariables.SelectedIndices[i]);
                // Records each row's new position for reselection after the rebuild.
                selectedIndices[i]++;
            }

            RefreshVarList();
            foreach (int index in selectedIndices)
            {
                lbVariables.SetSelected(index, true);
            }
        }

        /// <summary>
        /// Beeps and does nothing when the list is empty, nothing is selected, or row 0 is among
        /// the selection.
        /// </summary>
        private void cmdVarUp_Click(object sender, EventArgs e)
        {
            if (lbVariables.Items.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbVariables.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (lbVariables.GetSelected(0))
            {
                SystemSounds.Beep.Play();
                return;
            }

            int[] selectedIndices = new int[lbVariables.SelectedIndices.Count];
            lbVariables.SelectedIndices.CopyTo(selectedIndices, 0);

            // Works from the top down, the mirror of move-down. For example, {2,3} moves row 2 to
            // 1 first and then row 3 to 2, giving {1,2}.
            for (int i = 0; i < lbVariables.SelectedIndices.Count; ++i)
            {
                m_oFreeFormQuest.MoveUpVariable(lbVariables.SelectedIndices[i]);
                selectedIndices[i]--;
            }

            RefreshVarList();
            foreach (int index in selectedIndices)
            {
                lbVariables.SetSelected(index, true);
            }
        }

        /// <summary>
        /// Raised by the skip editor. A failed Verify sets bCancel to stop the editor's action;
        /// otherwise the editors' text is saved into the question first.
        /// </summary>
        private void ctrlSkipLogic_QueryVerify(object Sender, SkipEditor.QueryVerifyEventArgs e)
        {
            bool bCancel = e.bCancel;

            if (!Verify())
            {
                e.bCancel = true;
                return;
            }

            Save();
        }

        /// <summary>
        /// Fills every tab from FreeFormQuest, so the question must be set before the form is
        /// shown.
        /// </summary>
        private void frmFREEFORMForm_Load(object sender, EventArgs e)
        {
            Text = "Free Format Question - " + m_oFreeFormQuest.Name;
            HelpContextId = m_strQuestionTextTabHelpId;

            txtTitle.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            // Each text editor gets its current text, this form for previews, and a callback that
            // writes edited text straight into the question's matching text object.
            ctrlHeader1.Initialize(m_oFreeFormQuest.Header1Text, this, 
                v => m_oFreeFormQuest.Header1Text.Text = v);
            ctrlHeader2.Initialize(m_oFreeFormQuest.Header2Text, this,
                v => m_oFreeFormQuest.Header2Text.Text = v);
            ctrlFooter.Initialize(
                m_oFreeFormQuest.FooterText, this,
                v => m_oFreeFormQuest.FooterText.Text = v);
            txtTitle.Text = m_oFreeFormQuest.UserHTML;

            // Runs before the list is filled, so the type label starts empty and the
            // selection-dependent buttons start disabled.
            lstVariables_Click(lbVariables, new EventArgs());
            RefreshVarList();

            ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
            // The skip editor receives question names, types, the skips and this question's name
            // before Initialize is called with the stored services.
            ctrlSkipLogic.QuestionNames = m_colQuestionNames;
            ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
            ctrlSkipLogic.Skips = m_oFreeFormQuest.Skips;
            ctrlSkipLogic.QuestionView = m_oFreeFormQuest.Name;
            ctrlSkipLogic.Initialize(_dialogService,_licenseManager);
        }
        private void lstVariables_Click(object Sender, EventArgs e)
        {
            UpdateVariableInfo();
            UpdateVariableButtons();
        }
        private void lstVariables_DblClick(object Sender, EventArgs e)
        {
            cmdEditVariable_Click(cmdEditVariable, new EventArgs());
        }

        /// <summary>
        /// Ctrl+C, Ctrl+X and Ctrl+V route to copy, cut and paste. Delete is matched on KeyData, so
        /// it fires only when no modifier key is held.
        /// </summary>
        private void lstVariables_KeyDown(object eventSender, KeyEventArgs eventArgs)
        {
            if (eventArgs.Control && eventArgs.KeyCode == Keys.C)
            {
                cmdCopy_Click(lbVariables, EventArgs.Empty);
            }
            else if (eventArgs.Control && eventArgs.KeyCode == Keys.X)
            {
                cmdCut_Click(lbVariables, EventArgs.Empty);
            }
            else if (eventArgs.Control && eventArgs.KeyCode == Keys.V)
            {
                cmdPaste_Click(lbVariables, EventArgs.Empty);
            }
            else if (eventArgs.KeyData == Keys.Delete)
            {
                cmdDeleteVariable_Click(cmdDeleteVariable, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Keeps HelpContextId in step with the visible tab; any other index leaves it unchanged.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lVariablesTab:
                    HelpContextId = m_strVariablesTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    HelpContextId = m_strSkipLogicTabHelpId;
                    break;
            }
        }

        /// <summary>
        /// Marking the event handled stops further processing of the F1 request.
        /// </summary>
        private void frmFREEFORMForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        #endregion

        /// <summary>
        /// The clone keeps the original's prefix, and its bare name is mangled against current
        /// names. For example, "Q1_age" becomes "Q1_" plus a free variant of "age"; a name with no
        /// underscore gets an empty prefix, leaving a leading "_".
        /// </summary>
        private void DuplicateVariable(int lIndex, int lInsertIndex)
        {
            string strpre = "";
            string strname = "";

            //Make a copy of the current variable
            IFreeFormatVariable v = m_oFreeFormQuest.GetVariable(lIndex).Clone();

            //Mangle it's name
            SplitName(v.Name, ref strpre, ref strname);
            v.Name = strpre + "_" + MangleName(strname);

            //Add it to the free format question.
            m_oFreeFormQuest.AddVariable(v, lInsertIndex);
        }
        /// <summary>
        /// Builds a fresh name manager holding the bare names of every current variable. The output
        /// string from AddNameIfVerified is not used.
        /// </summary>
        private NameManager GetNames()
        {
            string strName = "";

            var name_mgr = new NameManager();
            for (int i = 0; i < m_oFreeFormQuest.VariableCount; i++)
            {
                name_mgr.AddNameIfVerified(VariableName(m_oFreeFormQuest.GetVariable(i).Name), ENameType.Enum.QUESTION, ref strName);
            }
            return name_mgr;
        }
        /// <summary>
        /// Maps a variable type to the text shown in the "Variable Type" box; any type not listed,
        /// such as UNDEFINED, yields an empty string.
        /// </summary>
        private string GetVarTypeName(EFreeFormatVariableType.Enum enumVarType)
        {
            string strType = "";
            switch (enumVarType)
            {
                case EFreeFormatVariableType.Enum.COMBO:
                     
                    {
                        strType = "select (Dropdown)";
                        break;
                    }
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                     
                    {
                        strType = "textarea";
                        break;
                    }
                case EFreeFormatVariableType.Enum.TEXT:
                     
                    {
                        strType = "text (Text Box)";
                        break;
                    }
                case EFreeFormatVariableType.Enum.NUMERIC:
                     
                    {
                        strType = "text (Numeric)";
                        break;
                    }
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                     
                    {
                        strType = "checkbox";
                        break;
                    }
                case EFreeFormatVariableType.Enum.RADIO:
                     
                    {
                        strType = "radio";
                        break;
                    }
                case EFreeFormatVariableType.Enum.HIDDEN:
                     
                    {
                        strType = "hidden";
                        break;
                    }
            }
            return strType;
        }
        /// <summary>
        /// Asks a name manager built from the current variables for a unique variant of the name.
        /// If that name is rejected, it mangles "NewVar" instead, so the result never clashes with
        /// a current variable name.
        /// </summary>
        private string MangleName(string strVarName)
        {
            string strMangledName = "";
            string strRejectedName = "";
            NameManager name_mgr = GetNames();

            if (!name_mgr.MangleIfVerified(strVarName, ENameType.Enum.QUESTION, ref strRejectedName,
                                           ref strMangledName))
            {
                name_mgr.MangleIfVerified("NewVar", ENameType.Enum.QUESTION, ref strRejectedName, ref strMangledName);
            }

            return strMangledName;
        }
        /// <summary>
        /// Rebuilds the list as "1.name", "2.name" and so on, clearing any selection; callers
        /// reselect rows afterwards.
        /// </summary>
        private void RefreshVarList()
        {
            lbVariables.Items.Clear();
            for (int i = 0; i < m_oFreeFormQuest.VariableCount; i++)
            {
                lbVariables.Items.Add(i + 1 + "." + m_oFreeFormQuest.GetVariable(i).Name);
            }
        }

        /// <summary>
        /// Only the three text editors and the HTML box are copied back, because variable and skip
        /// edits are applied to the question as they happen.
        /// </summary>
        public void Save()
        {
            m_oFreeFormQuest.Header1Text = ctrlHeader1.FormattedText;
            m_oFreeFormQuest.Header2Text = ctrlHeader2.FormattedText;
            m_oFreeFormQuest.FooterText = ctrlFooter.FormattedText;
            m_oFreeFormQuest.UserHTML = txtTitle.Text;
        }

        /// <summary>
        /// The preview runs on a clone of the study that has only this question's clone added, so
        /// the preview cannot change the real study or question.
        /// </summary>
        public void ShowPreview()
        {
            //* Create a 1-question clone so the user can preview this question (and only it).
            var clonedStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
            clonedStudy.QuestionManager.Add(m_oFreeFormQuest.Clone());
            var previewManager = new PreviewManager(_licenseManager);
            previewManager.PreviewStudy(clonedStudy, EPreviewType.Enum.QUESTION, 0);
        }
        /// <summary>
        /// Splits on underscores and keeps only the first two segments. For example, "Q1_age" gives
        /// "Q1" and "age", "Q1_first_name" gives "Q1" and "first", and "age" gives "" and "age".
        /// </summary>
        private void SplitName(string strName, ref string strFreeFormNamePrefix, ref string strVarName)
        {
            string[] generic_names = strName.Split(new char[] { '_' });
            if (generic_names.Length > 1)
            {
                strFreeFormNamePrefix = generic_names[0];
                strVarName = generic_names[1];
            }
            else
            {
                strFreeFormNamePrefix = "";
                strVarName = strName;
            }
        }
        /// <summary>
        /// Add is always left enabled; the other variable buttons need at least one selected row.
        /// </summary>
        private void UpdateVariableButtons()
        {
            var nothingSelected = lbVariables.SelectedItems.Count == 0;
            cmdDuplicateVariable.Enabled = !nothingSelected;
            cmdDeleteVariable.Enabled = !nothingSelected;
            cmdEditVariable.Enabled = !nothingSelected;
            cmdVarUp.Enabled = !nothingSelected;
            cmdVarDown.Enabled = !nothingSelected;
        }
        /// <summary>
        /// Shows the single selection's type, the shared type when every selected variable matches,
        /// or a mixed-types note.
        /// </summary>
        private void UpdateVariableInfo()
        {
            bool blnSameType = false;
            EFreeFormatVariableType.Enum varType = EFreeFormatVariableType.Enum.UNDEFINED;
            int i;

            if (lbVariables.SelectedItems.Count == 0)
            {
                lblType.Text = "";
            }
            else if (lbVariables.SelectedItems.Count == 1)
            {
                lblType.Text = GetVarTypeName(m_oFreeFormQuest.GetVariable(lbVariables.SelectedIndex).VariableType);
            }
            else
            {
                //Multiple Variables are selected. check to see if they are the same type.
                blnSameType = true;
                varType = m_oFreeFormQuest.GetVariable(lbVariables.SelectedIndices[0]).VariableType;
                // Compares every selected variable with the first one; any mismatch marks the
                // selection as mixed.
                for (i = 1; i < lbVariables.SelectedItems.Count; i++)
                {
                    if (varType != m_oFreeFormQuest.GetVariable(lbVariables.SelectedIndices[i]).VariableType)
                    {
                        blnSameType = false;
                    }
                }

                if (blnSameType)
                {
                    lblType.Text = GetVarTypeName(varType);
                }
                else
                {
                    lblType.Text = "<Multiple types are selected>";
                }
            }
        }
        /// <summary>
        /// Returns the part of a full variable name after the question prefix, as split by
        /// SplitName.
        /// </summary>
        private string VariableName(string strName)
        {
            string strPrefix = "";
            string strVarName = "";
            SplitName(strName, ref strPrefix, ref strVarName);
            return strVarName;
        }
        /// <summary>
        /// Checks the HTML for bad tags first and then the skip logic. A failure switches to the
        /// tab holding the offending editor, which is 1 for the HTML and 2 for the skips, and
        /// returns false.
        /// </summary>
        public bool Verify()
        {

            bool bResult;
            // Wait cursor while the checks run.
            Cursor = Cursors.WaitCursor;

            // See if there are any bad HTML tags.
            if (!ParseHTML.CheckForBadTag(txtTitle))
            {
                tabSettings.SelectedIndex = 1;
                Cursor = Cursors.Default;
                bResult = false;
            }
            else
            {
                if (!ctrlSkipLogic.Verify())
                {
                    tabSettings.SelectedIndex = 2;
                    bResult = false;
                }
                else
                {
                    Cursor = Cursors.Default;
                    bResult = true;
                }
            }
            return bResult;
        }
        /// <summary>
        /// Repairs inconsistent limits on an edited variable in place, so that a maximum below its
        /// minimum is raised to the minimum. For numeric variables, an N/A value inside the valid
        /// range is cleared. Each repair may show a warning whose No answer turns off later
        /// warnings through the ref flag.
        /// </summary>
        private void VerifyVar(IFreeFormatVariable oVariable, ref bool blnShowWarnings)
        {
            FreeFormatVariableCheckBox oFFVarCheckBox = null;
            FreeFormatVariableNumeric oFFVarNumeric = null;
            FreeFormatVariableText oFFVarText = null;
            FreeFormatVariableTextArea oFFVarTextArea = null;
            double dblMin = 0;
            double dblMax = 0;
            EFreeFormatVariableType.Enum enumVariableType = oVariable.VariableType;

            switch (enumVariableType)
            {
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    // Make sure the check box verification parameters are OK.
                    oFFVarCheckBox = (FreeFormatVariableCheckBox)oVariable;

                    if (oFFVarCheckBox.ForceChecks == true)
                    {
                        int lMin, lMax;
                        // Acts only when both check counts parse as integers. For example, Min "3"
                        // with Max "1" sets Max to "3".
                        if (int.TryParse(oFFVarCheckBox.MaxChecks, out lMax) && int.TryParse(oFFVarCheckBox.MinChecks, out lMin))
                        {
                            if (lMax < lMin)
                            {
                                oFFVarCheckBox.MaxChecks = oFFVarCheckBox.MinChecks;
                                if (blnShowWarnings)
                                {
                                    if (MessageBox.Show("Variable \"" + oFFVarCheckBox.Name + "\" had an error with" +
                                                        " its number of checks parameters.  Its minimum number of" +
                                                        " checks was greater than its maximum number of checks." +
                                                        "  The minimum and maximum values have both been set to "
                                                        + oFFVarCheckBox.MinChecks + ".\n\nWould you like to see" +
                                                        " similar warnings for other changes made during" +
                                                        " this edit session?", "Lighthouse Studio",
                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                        DialogResult.No)
                                    {
                                        blnShowWarnings = false;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case EFreeFormatVariableType.Enum.NUMERIC:
                    var oFFVarNumericSettings = (FreeFormatVariableNumeric)oVariable;

                    // Convert the numeric limits to double.
                    double lMin2 = 0;
                    double lMax2 = 0;

                    // Both limits must parse as numbers, or nothing is checked, including the N/A
                    // value.
                    if (!NumericHelpers.IsDouble(oFFVarNumericSettings.MaxValue, out lMax2, false))
                    {
                        // do nothing
                    }
                    else
                    {
                        if (!NumericHelpers.IsDouble(oFFVarNumericSettings.MinValue, out lMin2, false))
                        {
                            // do nothing
                        }
                        else
                        {
                            // The two are valid numerics.
                            if (lMax2 < lMin2)
                            {
                                oFFVarNumericSettings.MaxValue = oFFVarNumericSettings.MinValue;
                                if (blnShowWarnings)
                                {
                                    if (MessageBox.Show("Variable \"" + oFFVarNumericSettings.Name + "\" had an" +
                                                        " error with its minimum and maximum verification values." +
                                                        "  The minimum value must be less than or equal to the" +
                                                        " maximum value.  Both values have been set to " +
                                                        oFFVarNumericSettings.MinValue +
                                                        ".\n\nWould you like to see similar warnings for other" +
                                                        " changes made during this Edit Session?",
                                                "Lighthouse Studio", MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        blnShowWarnings = false;
                                    }
                                }
                            }

                            // Check the N/A value against the min/max and if N/A is between
                            // min/max, null it out.
                            double lNAVal;
                            // The range is inclusive. For example, with a minimum of 0 and a
                            // maximum of 10, an N/A of 5 or 10 is cleared, while 99 is kept.
                            if (NumericHelpers.IsDouble(oFFVarNumericSettings.NAValue, out lNAVal, false) &&
                                lNAVal <= lMax2 &&
                                lNAVal >= lMin2)
                            {
                                oFFVarNumericSettings.NAValue = "";
                                if (blnShowWarnings)
                                {
                                    if (MessageBox.Show(
                                        "Variable \"" + oFFVarNumericSettings.Name + "\" had an error with its" +
                                        " N/A value.  The N/A value cannot be between the minimum value and the" +
                                        " maximum value.  The N/A value has been removed.\n\nWould you like to" +
                                        " see similar warnings for other changes made during this Edit Session?",
                                        "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                        DialogResult.No)
                                    {
                                        blnShowWarnings = false;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    oFFVarTextArea = (FreeFormatVariableTextArea)oVariable;
                    // Character limits are checked only for required text areas, and only when
                    // both limits parse. For example, Min "20" with Max "5" sets Max to "20".
                    if (oFFVarTextArea.Required)
                    {
                        // Convert the characters limits to double.

                        if (NumericHelpers.IsDouble(oFFVarTextArea.MinChars, out dblMin, false) &&
                            NumericHelpers.IsDouble(oFFVarTextArea.MaxChars, out dblMax, false))
                        {
                            if (dblMax < dblMin)
                            {
                                oFFVarTextArea.MaxChars = oFFVarTextArea.MinChars;
                                if (blnShowWarnings)
                                {
                                    if (MessageBox.Show("Variable \"" + oFFVarTextArea.Name + "\" had an error" +
                                                        " with its minimum and maximum character limitations." +
                                                        " The minimum character limit must be less than or equal" +
                                                        " to the maximum character limit.  Both have been set" +
                                                        " to " + oFFVarTextArea.MinChars +
                                                        ".\n\nWould you like to see similar warnings for other" +
                                                        " changes made during this Edit Session?",
                                                "Lighthouse Studio", MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        blnShowWarnings = false;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case EFreeFormatVariableType.Enum.TEXT:
                    oFFVarText = (FreeFormatVariableText)oVariable;
                    // Same rule as the text area: only when required and both limits parse, with
                    // the maximum raised to the minimum.
                    if (oFFVarText.Required)
                    {
                        // Convert the characters limits to double.
                        if (NumericHelpers.IsDouble(oFFVarText.MinChars, out dblMin, false) &&
                            NumericHelpers.IsDouble(oFFVarText.MaxChars, out dblMax, false))
                        {
                            if (dblMax < dblMin)
                            {
                                oFFVarText.MaxChars = oFFVarText.MinChars;
                                if (blnShowWarnings)
                                {
                                    if (MessageBox.Show("Variable \"" + oFFVarText.Name + "\" had an error with" +
                                                        " its minimum and maximum character limitations.  The" +
                                                        " minimum character limit must be less than or equal" +
                                                        " to the maximum character limit.  Both have been" +
                                                        " set to " + oFFVarText.MinChars + ".\n\nWould you" +
                                                        " like to see similar warnings for other changes made" +
                                                        " during this Edit Session?",
                                                        "Lighthouse Studio", MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Question) == DialogResult.No)
                                    {
                                        blnShowWarnings = false;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        #region IJintControlProviderForm

        /// <summary>
        /// The explicit interface members forward to the form's own ShowDialog overloads.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog() => ShowDialog();
        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent) => ShowDialog(parent);

        /// <summary>
        /// Always yields the form, the tab control and the five bottom buttons, then yields the
        /// controls of the selected tab. As an iterator, it reads the selected tab only when
        /// enumeration reaches the switch.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormFreeFormatQuestionSettings");
            yield return new JintWinFormsTabControl(tabSettings, "TabsFreeFormatQuestionSettings");
            yield return new JintWinFormsButton(cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
            yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");

            switch (tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    //Question text tab selected
                    yield return new JintWinFormsButton(ctrlHeader1.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(ctrlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new JintWinFormsButton(ctrlHeader2.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(ctrlHeader2.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new JintWinFormsButton(ctrlFooter.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(ctrlFooter.ctlFormat.btFormat, "ButtonFormatHeader1");
                    break;

                case m_lVariablesTab:
                    // Variables tab selected
                    yield return new JintWinFormsListBox<JintWinFormsListView>(lbVariables, "ListBoxVariables");
                    yield return new JintWinFormsButton(cmdAddVariable, "ButtonAdd");
                    yield return new JintWinFormsButton(cmdDuplicateVariable, "ButtonDuplicate");
                    yield return new JintWinFormsButton(cmdEditVariable, "ButtonEdit");
                    yield return new JintWinFormsButton(cmdDeleteVariable, "ButtonDelete");
                    yield return new JintWinFormsButton(cmdVarUp, "ButtonMoveUp");
                    yield return new JintWinFormsButton(cmdVarDown, "ButtonMoveDown");
                    yield return new JintWinFormsButton(cmdEditText, "ButtonEditHtml");
                    break;

                case m_lSkipLogicTab:
                    // Skip logic tab is selected.
                    yield return new JintWinFormsListView(ctrlSkipLogic.lvSkips, "ListViewSkips");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdCut, "ButtonCut");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdCopy, "ButtonCopy");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdPaste, "ButtonPaste");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdAdd, "ButtonAdd");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdDelete, "ButtonDelete");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdImport, "ButtonImport");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdExport, "ButtonExport");
                    yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
                    yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
                    yield return new JintWinFormsRadioButton(ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
                    yield return new JintWinFormsRadioButton(ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdVerify, "ButtonVerify");
                    yield return new JintWinFormsButton(ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
                    yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
                    yield return new JintWinFormsTextBox(ctrlSkipLogic.txtComment, "TextboxComment");
                    break;
            }
        }

        /// <summary>
        /// Returns the control name set in the designer, "FreeFormatForm".
        /// </summary>
        string IJintControlProvider.Name => Name;

        #endregion
    }
}
