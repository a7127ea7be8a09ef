/*
 * Edits the skip list of a study: a list view of skips sits above a settings panel, and that panel
 * edits the one selected skip. The host first sets QuestionNames, QuestionTypes and Skips, and
 * QuestionView too when one question is edited. It then calls Initialize, which builds the valid
 * source and target name lists and fills the list view. A selection change runs
 * RefreshSkipSettings, which loads the selected skip into the settings controls while the
 * m_bRefreshing guard is set. Each control change runs SaveSkipSettings, which writes the controls
 * back into that Skip and redraws its row. Add, delete, move, cut, paste and import change
 * m_oSkips and lvSkips at the same index, so row i always shows skip i.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using BRASATEC.LighthouseStudio.Classes.JintClasses;
using BRASATEC.LighthouseStudio.Modules;
using LumenWorks.Framework.IO.Csv;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Wpf.Application;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using WPF.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Controls
{
    /// <summary>
    /// Editor panel for one study's skip list. The list view rows and m_oSkips are kept
    /// index-aligned: every insert, remove and move is applied to both at the same position.
    /// </summary>
    public class SkipEditor : UserControl, IQuickPrint, IJintControlProvider
    {
        private IDialogService _dialogService;

        private ILicenseManager _licenseManager;
		#region - Private Members -

        // Settings section name
        private const string m_strSection = "Skip_Editor";

        // Settings key names
        private const string m_strFromQuestWidthKey = "FromQuestionColumnWidth";
        /// <summary>
        /// Each key is joined to m_strSection with a dot, for example
        /// "Skip_Editor.SkipTypeColumnWidth". LoadControlProperties and SaveControlProperties both
        /// build keys this way, so renaming a key or the section makes the stored width fall back
        /// to its default.
        /// </summary>
        private const string m_strSkipTypeWidthKey = "SkipTypeColumnWidth";
        private const string m_strSkipLogicWidthKey = "SkipLogicColumnWidth";
        private const string m_strSkipToWidthKey = "SkipToColumnWidth";
        private const string m_strCommentWidthKey = "Comment";
        /// <summary>
        /// ExportSkips writes this header, and ImportSkips splits it on commas to get the expected
        /// column count (six) and the expected names. Changing this text therefore changes both the
        /// files produced and the files accepted.
        /// </summary>
        private const string m_strCsvHeader = "Skip From, Skip Type, Always Skip, Logic, Skip To, Comment";

        // Class members
        private bool m_bQuestionView = false;       // True if control is being used in a question view
        /// <summary>
        /// Set while RefreshSkipSettings fills the settings controls. Their change events would
        /// otherwise call SaveSkipSettings and write half-loaded values back into the selected
        /// skip.
        /// </summary>
        private bool m_bRefreshing = false;         // Stops recursive calls to refresh form

        /// <summary>
        /// The four special "Skip To" entries are bracketed so they cannot be mistaken for a
        /// question name in the combo box.
        /// </summary>
        private readonly string m_strNextQuestion = "<" + ESkipToType.EnumToString(ESkipToType.Enum.NEXT_QUESTION) + ">";
        private readonly string m_strEndOfBlock = "<" + ESkipToType.EnumToString(ESkipToType.Enum.END_OF_BLOCK) + ">";
        private readonly string m_strNextLoopIteration = "<" + ESkipToType.EnumToString(ESkipToType.Enum.NEXT_LOOP_ITERATION) + ">";
        private readonly string m_strEndOfLoop = "<" + ESkipToType.EnumToString(ESkipToType.Enum.END_OF_LOOP) + ">";
        /// <summary>
        /// Read only when m_bQuestionView is true. It is the forced "Skip From" for new, pasted,
        /// imported and refreshed skips, and RenameQuestion replaces it.
        /// </summary>
        private string m_strQuestionViewName = "";

        // Arrays
        private SkipArray m_oSkips;                                   // Active skips
        /// <summary>
        /// Same order and length as m_oQuestionTypes. cboSkipFrom indices and cboSkipTo indices
        /// minus 4 are used directly as indices into both lists.
        /// </summary>
        private List<string> m_oQuestionNames;                                       // Active study question names
        /// <summary>
        /// Entry i is the type of question i in m_oQuestionNames. Initialize uses it to build the
        /// two valid-name lists, and the selection handlers use it to name the type in their
        /// rejection messages.
        /// </summary>
        private List<EQuestionType.Enum> m_oQuestionTypes;                           // Active study question types
        /// <summary>
        /// Built once by Initialize from SkipHelpers.IsValidSkipFromQuestionType. It is used to
        /// reject combo picks, to blank the source of pasted skips and to refuse imported rows.
        /// </summary>
        private List<string> m_oValidSkipFromQuestionNames;                          // Question names settable in "Skip From"
        /// <summary>
        /// Built once by Initialize from SkipHelpers.IsValidSkipToQuestionType. It is checked on
        /// combo picks, on pasted skips, whose target is moved to PreviousSkipTo when not listed,
        /// and on imported named targets.
        /// </summary>
        private List<string> m_oValidSkipToQuestionNames;                            // Question names settable in "Skip To"
		#endregion

		#region - Controls -

        /// <summary>
        /// Row i shows skip i of m_oSkips. The item text is the source, and subitems 1 to 4 hold
        /// the type, the logic or "Always skip", the target and the comment.
        /// </summary>
        internal System.Windows.Forms.ListView lvSkips;
        internal System.Windows.Forms.Button cmdQuickPrint;
        internal System.Windows.Forms.Button cmdAdd;
        internal System.Windows.Forms.Button cmdDelete;
        internal System.Windows.Forms.Button cmdMoveSkipUp;
        internal System.Windows.Forms.Button cmdMoveSkipDown;
        internal System.Windows.Forms.Button cmdPaste;
        internal System.Windows.Forms.Button cmdCopy;
        internal System.Windows.Forms.Button cmdCut;
        internal System.Windows.Forms.GroupBox fraQuestionSkips;
        internal System.Windows.Forms.Button cmdEditText;
        internal System.Windows.Forms.Button cmdVerify;
        /// <summary>
        /// Holds every question name in m_oQuestionNames order, added by Initialize. Its
        /// DropDownList style means Text is empty when nothing is selected.
        /// </summary>
        internal System.Windows.Forms.ComboBox cboSkipFrom;
        /// <summary>
        /// Has exactly two fixed items: index 0 is pre-skip and index 1 is post-skip.
        /// SaveSkipSettings and RefreshSkipSettings both depend on that order.
        /// </summary>
        internal System.Windows.Forms.ComboBox cboSkipType;
        /// <summary>
        /// Holds the four bracketed special targets at indices 0 to 3, then every question name,
        /// all added by the QuestionNames setter.
        /// </summary>
        internal System.Windows.Forms.ComboBox cboSkipTo;
        internal System.Windows.Forms.RadioButton optSkipIfTrue;
        internal System.Windows.Forms.RadioButton optAlwaysSkip;
        internal System.Windows.Forms.Label lblSkipType;
        internal System.Windows.Forms.Label lblSkipFrom;
        internal System.Windows.Forms.Label lblSkipTo;
        internal System.Windows.Forms.Label lblComment;
        internal System.Windows.Forms.GroupBox fraSkipSettings;
        internal System.Windows.Forms.TextBox txtComment;
        internal System.Windows.Forms.Button cmdImport;
        internal System.Windows.Forms.Button cmdExport;
        /// <summary>
        /// A single-line script editor. Skips store their logic in multi-line form, and the
        /// StringHelpers conversions run on every load into this editor and every save from it.
        /// </summary>
        internal ActiproSoftware.SyntaxEditor.SyntaxEditor txtLogic;
		#endregion

        /// <summary>
        /// Creates the controls only. The list view gets its columns later, in SkipEditor_Load, and
        /// gets its rows when Initialize runs.
        /// </summary>
        public SkipEditor()
        {
            InitializeComponent();

            // The script language is assigned only at runtime, so the designer can load the
            // control without the global language object.
            if (System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Runtime && !DesignMode)
                txtLogic.Document.Language = (ActiproSoftware.SyntaxEditor.SyntaxLanguage)GlobalVariablesSingleton.BRASATECScriptLanguage;
        }

        /// <summary>
        /// Carries a flag that a QueryVerify handler can set to true to stop cmdVerify_Click before
        /// the logic is checked. cmdVerify_Click creates it with the flag false, so the check runs
        /// unless some handler sets it.
        /// </summary>
        public sealed class QueryVerifyEventArgs : EventArgs
        {
            public bool bCancel;
            public QueryVerifyEventArgs(bool bCancel)
            {
                this.bCancel = bCancel;
            }
        }

        /// <summary>
        /// Handler signature for QueryVerify. Sender is this editor, and every handler receives the
        /// same args object, so the flag set by one handler is seen by the ones after it.
        /// </summary>
        public delegate void QueryVerifyHandler(object Sender, QueryVerifyEventArgs e);

        /// <summary>
        /// The attribute targets the event's backing delegate field, so serialization of this
        /// control leaves out its subscribers. Only cmdVerify_Click raises the event.
        /// </summary>
        [field: NonSerialized()]
        public event QueryVerifyHandler QueryVerify;

        /// <summary>
        /// Prints skips in list order and writes a blank line whenever "Skip From" changes. Because
        /// the list is kept in script execution order, skips from the same question usually print
        /// as one group.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            string skipFrom;

            // Starting from an empty string means the first skip with a non-empty source gets a
            // blank line before it. Skips with an empty source at the top of the list print with
            // no separator.
            skipFrom = string.Empty;
            oFile.Header1("Skip Section");
            // Example: the sources Q1, Q1, Q2 print as the header, a blank line, Q1, Q1, a blank
            // line, then Q2.
            for (int index = 0; index < m_oSkips.Count; index++)
            {
                if (skipFrom != m_oSkips[index].SkipFrom)
                {
                    oFile.WriteLine(string.Empty);
                    skipFrom = m_oSkips[index].SkipFrom;
                }
                m_oSkips[index].PrintToFile(oFile, dictSettings, true);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string QuestionView
        {
            // Must be set before Initialize, so that Initialize can preselect this question and
            // new, pasted and imported skips take it as their "Skip From". "Skip From" cannot be
            // edited in this mode.
            set
            {
                // Nothing in this class sets the flag back to false, so once a question view is
                // given the editor keeps that mode.
                m_bQuestionView = true;
                m_strQuestionViewName = value;

                // EnableSkipSettings leaves cboSkipFrom alone in question view, so the combo set
                // here stays disabled through every refresh.
                lblSkipFrom.Enabled = false;
                cboSkipFrom.Enabled = false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<string> QuestionNames
        {
            // Must be assigned only once. Each assignment appends to cboSkipTo again, which would
            // shift the index mapping used in cboSkipTo_SelectedIndexChanged and SaveSkipSettings.
            set
            {
                // The list is stored as given. RenameQuestion later replaces it with a new list
                // instead of editing this one.
                m_oQuestionNames = value;

                // Append the 4 special target skip tags
                cboSkipTo.Items.Add(m_strNextQuestion);
                cboSkipTo.Items.Add(m_strEndOfBlock);
                cboSkipTo.Items.Add(m_strNextLoopIteration);
                cboSkipTo.Items.Add(m_strEndOfLoop);
                // Question i lands at combo index i + 4, and cboSkipTo_SelectedIndexChanged
                // subtracts that same offset. With names A, B, C, the combo index of C is 6.
                for (int index = 0; index < m_oQuestionNames.Count; index++)
                {
                    cboSkipTo.Items.Add(m_oQuestionNames[index]);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<EQuestionType.Enum> QuestionTypes
        {
            // Must match QuestionNames in length and order, because Initialize and both selection
            // handlers read the two lists with the same index.
            set { m_oQuestionTypes = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SkipArray Skips
        {
            // Returns the same array this editor inserts into, removes from and reorders, so after
            // editing it holds the current list in the current order.
            get { return m_oSkips; }
            set
            {
                m_oSkips = value;
                m_oSkips.Order();    // Make sure they are sorted to be in script execution order
            }
        }

        /// <summary>
        /// Preconditions: QuestionNames, QuestionTypes and Skips are already set, and the names and
        /// types lists have equal length. A question can be valid as a source, as a target, both or
        /// neither depending on its type.
        /// </summary>
        public void Initialize(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;

            // The valid lists are rebuilt here, but cboSkipFrom is only appended to below, so
            // Initialize is meant to run once per editor.
            m_oValidSkipFromQuestionNames = new List<string>();
            m_oValidSkipToQuestionNames = new List<string>();
            for (int lIndex = 0; lIndex < m_oQuestionTypes.Count; lIndex++)
            {
                EQuestionType.Enum lQuestionType = m_oQuestionTypes[lIndex];
                // The two checks are independent, so a question can go into both lists or into
                // neither. Each list keeps the study's question order.
                if (SkipHelpers.IsValidSkipFromQuestionType(lQuestionType)) m_oValidSkipFromQuestionNames.Add(m_oQuestionNames[lIndex]);
                if (SkipHelpers.IsValidSkipToQuestionType(lQuestionType)) m_oValidSkipToQuestionNames.Add(m_oQuestionNames[lIndex]);
            }

            // cboSkipFrom lists every question, not only the valid ones, so its index equals the
            // index into m_oQuestionNames and m_oQuestionTypes. Invalid picks are rejected in the
            // selection handler.
            for (int lIndex = 0; lIndex < m_oQuestionNames.Count; lIndex++)
            {
                cboSkipFrom.Items.Add(m_oQuestionNames[lIndex]);
            }

            // This runs outside the refresh guard, so cboSkipFrom_SelectedIndexChanged checks the
            // name. If the question's type is not a valid source, the user sees the message and
            // the combo is cleared. SaveSkipSettings then does nothing because the list view has
            // no rows yet. When the study has no skips, this preselection is what stays shown.
            if (m_bQuestionView) SelectSkipFrom(m_strQuestionViewName);

            // Runs after both combos are filled, so RefreshSkipSettings can select the first
            // skip's source and target by name.
            RefreshSkips();
        }

        /// <summary>
        /// Uses the current m_strQuestionViewName as the old name, so this applies to question-view
        /// mode. The stored name is switched last because the loops above still search by the old
        /// name.
        /// </summary>
        public void RenameQuestion(string strName)
        {
            List<string> oList;

            // Rename the question in internal data structures
            oList = m_oQuestionNames;
            m_oQuestionNames = new List<string>();
            // A new list is built rather than edited in place, so any other holder of the list
            // given to QuestionNames still sees the old name.
            for (int lJ = 0; lJ < oList.Count; lJ++)
            {
                if (m_strQuestionViewName == oList[lJ]) m_oQuestionNames.Add(strName);
                else m_oQuestionNames.Add(oList[lJ]);
            }

            // Rename the question in the "Skip From" list
            for (int lIndex = 0; lIndex < cboSkipFrom.Items.Count; lIndex++)
            {
                // Replacing an entry in Items keeps its position, so the index mappings from both
                // combos into m_oQuestionNames stay valid after the rename.
                if (m_strQuestionViewName.Equals(cboSkipFrom.Items[lIndex].ToString()))
                {
                    cboSkipFrom.Items[lIndex] = strName;
                    break;
                }
            }

            // Rename the question in the "Skip To" list
            for (int lIndex = 0; lIndex < cboSkipTo.Items.Count; lIndex++)
            {
                if (m_strQuestionViewName.Equals(cboSkipTo.Items[lIndex].ToString()))
                {
                    cboSkipTo.Items[lIndex] = strName;
                    break;
                }
            }

            // Rename the question in the "Skip From" column
            for (int lIndex = 0; lIndex < m_oSkips.Count; lIndex++)
            {
                // Every row is redrawn, not only the renamed ones. Each row is rebuilt from its
                // skip, so rows with unchanged skips show the same text.
                if (m_strQuestionViewName == m_oSkips[lIndex].SkipFrom) m_oSkips[lIndex].SkipFrom = strName;
                UpdateSkipInList(lIndex, m_oSkips[lIndex]);
            }

            // Rename the question in the form
            m_strQuestionViewName = strName;
        }

        public void Save()
        {
            // Writes the settings controls into the selected skip. It does nothing while the
            // refresh guard is set or when the selection is not exactly one row.
            SaveSkipSettings();
        }

        /// <summary>
        /// Returns false only when some skip lacks "Skip From" and the user chooses to go back. The
        /// user is asked at most once, however many such skips exist.
        /// </summary>
        public bool Verify()
        {
            bool bRet = true;

            for (int lIndex = 0; lIndex < m_oSkips.Count; lIndex++)
            {
                // Only an empty string counts as missing. A source that names no current question
                // is not caught here.
                if (m_oSkips[lIndex].SkipFrom == "")
                {
                    // Let the user go back and fix skips without a "Skip From" question
                    if (MessageBox.Show("One or more skips do not have a 'Skip From' question specified.  These skips will not be saved.\n\nDo you want to go back and edit the skips?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) bRet = false;
                    break;
                }
            }
            // Answering No leaves bRet true, so the caller goes on. The skips are not changed here
            // either way.
            return bRet;
        }

        /// <summary>
        /// ShowHelpTopic receives this value in SkipEditor_HelpRequested when help is requested on
        /// the control.
        /// </summary>
        [Browsable(false)]
        public string HelpContextId { get; set; }

        /// <summary>
        /// Clears an invalid source selection under the refresh guard so the reset does not
        /// re-enter this handler. SaveSkipSettings still runs afterwards, so the selected skip is
        /// saved with an empty "Skip From".
        /// </summary>
        private void cboSkipFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool bRefreshing = false;
            int lSelection;

            // The guard makes this return while RefreshSkipSettings sets the combo, so loading a
            // skip never writes it straight back.
            if (m_bRefreshing) return;

            lSelection = cboSkipFrom.SelectedIndex;
            // The index is -1 when the combo has been cleared, for example by EnableSkipSettings.
            // Nothing is checked or saved then.
            if (lSelection < 0) return;

            // Example: with names A, B, C and B not valid as a source, picking index 1 shows the
            // message and clears the combo. The save below then stores B's skip with an empty
            // source, which Verify later reports.
            if (!m_oValidSkipFromQuestionNames.Contains(m_oQuestionNames[lSelection]))
            {
                MessageBox.Show(EQuestionType.EnumToString(m_oQuestionTypes[lSelection]) + " questions cannot be skipped from.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Saves and restores the flag instead of clearing it, so a reset made during an
                // outer refresh leaves that refresh's guard in place.
                bRefreshing = m_bRefreshing;
                m_bRefreshing = true;
                cboSkipFrom.SelectedIndex = -1;
                m_bRefreshing = bRefreshing;
            }

            SaveSkipSettings();

        }

        private void cboSkipType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the type makes SaveSkipSettings rewrite every field of the selected skip
            // from the controls, not only its type.
            SaveSkipSettings();
        }

        private void cboSkipTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool bRefreshing = false;
            int lSelection;
            int lQuestionIndex;

            if (m_bRefreshing) return;

            // Individual question skips are option index >= 4
            if (cboSkipTo.SelectedIndex >= 4)
            {
                // Offset option index by 4 to the index of the question in the list
                lQuestionIndex = cboSkipTo.SelectedIndex - 4;
                // Example: with names A, B, C, combo index 6 maps to question 2, C. Indices 0 to 3
                // are the special targets and are never rejected.
                if (!m_oValidSkipToQuestionNames.Contains(m_oQuestionNames[lQuestionIndex]))
                {
                    MessageBox.Show(EQuestionType.EnumToString(m_oQuestionTypes[lQuestionIndex]) + " questions cannot be skipped to directly.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    bRefreshing = m_bRefreshing;
                    m_bRefreshing = true;
                    // Once cleared, the index is -1, so SaveSkipSettings takes its default branch.
                    // The skip becomes a named-question skip whose SkipTo is the empty combo text.
                    cboSkipTo.SelectedIndex = -1;
                    m_bRefreshing = bRefreshing;
                }
            }

            SaveSkipSettings();

        }

        /// <summary>
        /// Inserts the new skip right after the last selected row, or at the end when nothing is
        /// selected. Other rows are deselected first so that RefreshSkipSettings sees exactly one
        /// selection and loads the new skip.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            int lIndex = 0;
            List<int> oSelIndices;
            Skip oSkip;

            oSelIndices = GetSkipSelIndices();
            // Example: with rows 1 and 3 selected, the new skip goes in at index 4. With nothing
            // selected among five skips, it goes at index 5, the end.
            if (oSelIndices.Count > 0) lIndex = oSelIndices[oSelIndices.Count - 1] + 1;
            else lIndex = m_oSkips.Count;

            if (oSelIndices.Count > 0)
            {
                for (int lI = 0; lI < oSelIndices.Count; lI++)
                {
                    lvSkips.Items[oSelIndices[lI]].Selected = false;
                }

            }

            oSkip = new Skip();
            if (m_bQuestionView) oSkip.SkipFrom = m_strQuestionViewName;
            // The array insert and the row insert use the same index, which keeps row i showing
            // skip i.
            m_oSkips.Insert(oSkip, lIndex);
            // Passing true selects, focuses and scrolls to the new row, so it is the single
            // selection that RefreshSkipSettings loads next.
            InsertSkipInListView(lIndex, oSkip, true);
            RefreshSkipSettings();

        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            // A beep is the only feedback, both for an empty selection and for a failed clipboard
            // write.
            if (GetSkipSelCount() < 1) { SystemSounds.Beep.Play(); return; }
            if (!CopySelectedSkips()) SystemSounds.Beep.Play();

        }

        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (GetSkipSelCount() < 1) { SystemSounds.Beep.Play(); return; }

            // Deletes only when the clipboard copy succeeded, so a failed cut never loses skips.
            if (CopySelectedSkips())
                // Delete the selected skips
                DeleteSelectedSkips();
            else
                SystemSounds.Beep.Play();

        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            // Starts as Cancel, and only an explicit No aborts the delete.
            var bRet = DialogResult.Cancel;
            var oSelIndices = GetSkipSelIndices();

            // GetSkipSelCount and oSelIndices both read the same selection, so past this check
            // exactly one of the two prompt branches below runs.
            if (GetSkipSelCount() < 1)
            {
                MessageBox.Show("Please select one or more skips to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (oSelIndices.Count == 1)
            {
                // A non-empty comment is quoted in the prompt so the user can tell which skip is
                // about to go.
                if (m_oSkips[oSelIndices[0]].Comment != "") bRet = MessageBox.Show("Delete the selected skip \"" + m_oSkips[oSelIndices[0]].Comment + "\"?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                else bRet = MessageBox.Show("Delete the selected skip?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else if (oSelIndices.Count > 1) bRet = MessageBox.Show("Delete all " + oSelIndices.Count + " selected skips?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (bRet == DialogResult.No) return;

            // Delete the selected skips
            DeleteSelectedSkips();
        }

        private void cmdEditText_Click(object sender, EventArgs e)
        {
            // The inline editor is single-line. The text is expanded to multi-line for the dialog
            // and collapsed again on OK.
            using (var oNotepadForm = new SyntaxEditorForm { HtmlToolBar = false, EditText = StringHelpers.SingleToMultiLine(txtLogic.Text), Language = GlobalVariablesSingleton.BRASATECScriptLanguage })
            {
                // Only OK copies the text back. Setting txtLogic.Text raises txtLogic_TextChanged,
                // which saves the new logic into the selected skip.
                if (JintMethods.ShowDialog((IJintControlProviderForm)oNotepadForm, null) == DialogResult.OK) txtLogic.Text = StringHelpers.MultiToSingleLine(oNotepadForm.EditText);
            }
        }

        /// <summary>
        /// Saves pending edits first so the file includes the changes made to the selected skip.
        /// </summary>
        private void cmdExport_Click(object sender, EventArgs e)
        {
            SaveSkipSettings();

            ExportSkips();
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            // Saves the selected skip's pending edits before InsertSkips changes the selection to
            // the imported rows.
            SaveSkipSettings();

            ImportSkips();
        }

        private void cmdMoveSkipDown_Click(object sender, EventArgs e)
        {
            int lFirstSelected = 0;
            List<int> oSelIndices;

            if (GetSkipSelCount() == 0) { SystemSounds.Beep.Play(); return; }
            // If the last row is selected, the selected block cannot move down, so the whole move
            // is refused rather than moving part of the selection.
            if (lvSkips.Items[lvSkips.Items.Count - 1].Selected) { SystemSounds.Beep.Play(); return; }

            // We need to move down in reverse order
            oSelIndices = GetSkipSelIndices();
            // Example: with rows 2 and 3 selected out of five, row 3 moves to 4 first, then row 2
            // moves to 3. The selection ends on rows 3 and 4. Going top first would move row 2
            // into row 3 before row 3 had left.
            for (int lIndex = oSelIndices.Count - 1; lIndex >= 0; lIndex--)
            {
                lFirstSelected = oSelIndices[lIndex];
                m_oSkips.MoveDown(lFirstSelected);
                // After the move, only rows i and i + 1 are redrawn from the array, since those
                // are the two positions whose skips changed.
                UpdateSkipInList(lFirstSelected, m_oSkips[lFirstSelected]);
                UpdateSkipInList(lFirstSelected + 1, m_oSkips[lFirstSelected + 1]);
                // The selection is moved row by row so the moved skips stay selected for a further
                // click.
                lvSkips.Items[lFirstSelected + 1].Selected = true;
                lvSkips.Items[lFirstSelected + 1].Focused = true;
                lvSkips.Items[lFirstSelected].Selected = false;
            }
        }

        private void cmdMoveSkipUp_Click(object sender, EventArgs e)
        {
            int lFirstSelected = 0;
            List<int> oSelIndices;

            if (GetSkipSelCount() == 0) { SystemSounds.Beep.Play(); return; }
            // Mirror of move down: refused when the first row is selected. Rows are processed top
            // first, so each one lands in a row that has already moved.
            if (lvSkips.Items[0].Selected) { SystemSounds.Beep.Play(); return; }

            oSelIndices = GetSkipSelIndices();
            // Example: with rows 2 and 3 selected, row 2 moves to 1 and then row 3 moves to 2. The
            // selection ends on rows 1 and 2.
            for (int lIndex = 0; lIndex < oSelIndices.Count; lIndex++)
            {
                lFirstSelected = oSelIndices[lIndex];
                // After the move, only rows i - 1 and i are redrawn from the array.
                m_oSkips.MoveUp(lFirstSelected);
                UpdateSkipInList(lFirstSelected - 1, m_oSkips[lFirstSelected - 1]);
                UpdateSkipInList(lFirstSelected, m_oSkips[lFirstSelected]);
                lvSkips.Items[lFirstSelected - 1].Selected = true;
                lvSkips.Items[lFirstSelected - 1].Focused = true;
                lvSkips.Items[lFirstSelected].Selected = false;
            }
        }

        /// <summary>
        /// Pasted skips go after the selection. In question view their source is forced to this
        /// question; otherwise an invalid source is cleared to empty.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            IEnumerable<System.Xml.Linq.XElement> oSkipElements;
            SawtoothClipboardData oClipboard;
            SkipArray oSkips;

            oClipboard = new SawtoothClipboardData();
            oClipboard.GetClipboardData();
            if (oClipboard.Xml == null) { SystemSounds.Beep.Play(); return; }

            // Descendants searches at any depth below the clipboard root, so the skip elements
            // need not be direct children.
            oSkipElements = oClipboard.Xml.Descendants("skip");
            if (oSkipElements.Count() < 1) { SystemSounds.Beep.Play(); return; }

            oSkips = new SkipArray();
            foreach (var oSkipElement in oSkipElements)
            {
                var oSkip = new Skip();
                // SetElement fills the new Skip from the element that CopySelectedSkips produced
                // with GetElement, so copy and paste use the same format.
                oSkip.SetElement(oSkipElement);
                if (m_bQuestionView) oSkip.SkipFrom = m_strQuestionViewName;
                else if (!m_oValidSkipFromQuestionNames.Contains(oSkip.SkipFrom)) oSkip.SkipFrom = "";
                // An unusable target is blanked, and the original name is kept in PreviousSkipTo
                // rather than discarded.
                if (!m_oValidSkipToQuestionNames.Contains(oSkip.SkipTo))
                {
                    oSkip.PreviousSkipTo = oSkip.SkipTo;
                    oSkip.SkipTo = "";
                }
                oSkips.Add(oSkip);
            }
            // false inserts after the last selected row rather than at the end, and the pasted
            // rows end up selected.
            InsertSkips(oSkips, false);
            RefreshSkipSettings();

        }

        private void cmdQuickPrint_Click(object sender, EventArgs e)
        {
            // The study's QuickPrint receives this control as its IQuickPrint source, which
            // provides the QuickPrint method above.
            GlobalVariablesSingleton.Study.QuickPrint("Skip Logic", this);
        }

        /// <summary>
        /// The QueryVerify handler may set bCancel to stop the check before any parsing.
        /// </summary>
        private void cmdVerify_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            int lIndex = 0;
            int lLength = 0;
            // bCancel starts false, so the check runs when no handler is attached or no handler
            // sets it.
            QueryVerifyEventArgs oQueryVerifyEventArgs = new QueryVerifyEventArgs(false);

            // Give the client code an opportunity to cancel
            if (null != QueryVerify)
            {
                QueryVerify(this, oQueryVerifyEventArgs);
            }
            if (oQueryVerifyEventArgs.bCancel) return;

            // The logic is checked in its multi-line form, which is the form SaveSkipSettings
            // stores, rather than as the single-line editor text.
            string strLogic = StringHelpers.SingleToMultiLine(txtLogic.Text);
            // The logic is checked against the study's authoring symbol table and configuration,
            // and only the first result returned is read.
            var verifyResult = ScriptMethods.VerifyBooleanLogic(strLogic, GlobalVariablesSingleton.Study.CalvaVelManager.AuthoringSymbolTable, GlobalVariablesSingleton.Study.CalvaVelManager.AuthoringConfiguration)[0];
            // Any status other than Success is reported through the message below. A result
            // without a region still shows the message but selects nothing.
            if (verifyResult.Severity != BRASATEC.Shared.CalvaVel.Abstractions.CalvaVelResultStatus.Success)
            {
                strMessage = verifyResult.Message;
                lIndex = -1;
                if (verifyResult.Region != null)
                {
                    // The error region refers to the multi-line form of the logic; its stop is
                    // inclusive.
                    var errRange = verifyResult.Region.ConvertToRange(strLogic, Environment.NewLine);
                    lIndex = errRange.Start;
                    // Example: Start 4 and an inclusive Stop 9 give lLength 6. The selection below
                    // then runs from offset 4 to 10, which covers characters 4 to 9.
                    lLength = errRange.Stop + 1 - errRange.Start;
                }
            }
            if (strMessage != "")
            {
                MessageBox.Show(strMessage, "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // A negative index means the error has no position, so nothing is highlighted.
                // Otherwise the highlighted range is lIndex to lIndex + lLength.
                if (lIndex >= 0)
                {
                    // Highlight the error
                    txtLogic.SelectedView.Selection.StartOffset = lIndex;
                    txtLogic.SelectedView.Selection.EndOffset = lIndex + lLength;
                }
                // Focus goes back to the editor, so the highlighted range is visible and the user
                // can type the correction.
                txtLogic.Focus();
            }
            else MessageBox.Show("Success!", "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        private void lvSkips_KeyDown(object sender, KeyEventArgs e)
        {
            // Control shortcuts are handled first, so Ctrl+Delete matches no case and does
            // nothing.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    // All three shortcuts follow cmdCut's enabled state, not that of their own
                    // button.
                    case Keys.C:
                        if (cmdCut.Enabled) cmdCopy_Click(cmdCut, EventArgs.Empty);
                        break;
                    case Keys.V:
                        if (cmdCut.Enabled) cmdPaste_Click(cmdPaste, EventArgs.Empty);
                        break;
                    case Keys.X:
                        if (cmdCut.Enabled) cmdCut_Click(cmdCut, EventArgs.Empty);
                        break;
                }
            }
            else if (e.KeyCode == Keys.Delete && cmdDelete.Enabled) cmdDelete_Click(cmdDelete, new EventArgs());

        }

        private void lvSkips_MouseUp(object sender, MouseEventArgs e)
        {
            // Whenever we click on the form where there is not a row,
            // or when the mouse goes up outside the listview and without a previously selected item,
            // we want to blank out the skip settings because nothing is selected
            if (lvSkips.SelectedIndices.Count == 0)
                RefreshSkipSettings();
        }

        /// <summary>
        /// The empty-selection case is left to lvSkips_MouseUp and to the callers that delete or
        /// insert rows, which refresh the panel themselves.
        /// </summary>
        private void lvSkips_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Whenever a row is selected, always refresh skip settings
            if (lvSkips.SelectedIndices.Count != 0)
                RefreshSkipSettings();
        }

        private void optAlwaysSkip_CheckedChanged(object sender, EventArgs e)
        {
            // Only the option becoming checked acts. The matching uncheck of the other option is
            // ignored, so each switch saves once.
            if (optAlwaysSkip.Checked)
            {
                txtLogic.Enabled = false;
                cmdVerify.Enabled = false;
                cmdEditText.Enabled = false;
                SaveSkipSettings();
            }
        }

        private void optSkipIfTrue_CheckedChanged(object sender, EventArgs e)
        {
            if (optSkipIfTrue.Checked)
            {
                txtLogic.Enabled = true;
                cmdVerify.Enabled = true;
                cmdEditText.Enabled = true;
                SaveSkipSettings();
            }
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke writes the comment into the selected skip and redraws its row.
            SaveSkipSettings();
        }

        private void txtLogic_TextChanged(object sender, EventArgs e)
        {
            // Each edit is converted back to multi-line form by SaveSkipSettings and then shown
            // again in the row's logic column.
            SaveSkipSettings();
        }

        /// <summary>
        /// The columns are created here rather than in InitializeComponent, so
        /// LoadControlProperties must run after them; it indexes columns 0 to 4.
        /// </summary>
        private void SkipEditor_Load(object sender, EventArgs e)
        {
            // In the designer, no columns are added and no stored widths are read or subscribed
            // for saving.
            if (DesignMode) return;

            // Details view with full-row selection lets a skip be picked by clicking any column,
            // and MultiSelect is what the cut, copy, delete and move buttons work on.
            lvSkips.View = View.Details;
            lvSkips.MultiSelect = true;
            lvSkips.FullRowSelect = true;
            lvSkips.Columns.Add("From Question");
            lvSkips.Columns.Add("Skip Type");
            lvSkips.Columns.Add("Skip Logic");
            lvSkips.Columns.Add("Skip To");
            // The constant "Comment" serves both as the column caption and as its width-setting
            // key.
            lvSkips.Columns.Add(m_strCommentWidthKey);

            LoadControlProperties();

            // Close notification from the form
            Form parent = FindForm();
            // Column widths are saved when the host form closes, not when this control is
            // disposed.
            if (null != parent) parent.FormClosing += Parent_FormClosing;
        }

        private void SkipEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled is critical so that the form doesn't get the event and present the old unmapped help topic
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Copies the selected skips as XML elements in selection order. Returns the clipboard
        /// write result so callers can beep on failure.
        /// </summary>
        private bool CopySelectedSkips()
        {
            var oSkip = default(Skip);
            List<int> oSelIndices = null;
            SawtoothClipboardData oClipboard;

            // The previous cursor is saved and restored rather than set to Default, so a wait
            // cursor set by an outer caller stays in place.
            var oCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            oClipboard = new SawtoothClipboardData(true);
            oSelIndices = GetSkipSelIndices();
            for (int lIndex = 0; lIndex < oSelIndices.Count; lIndex++)
            {
                oSkip = m_oSkips[oSelIndices[lIndex]];
                // Each selected skip is added as the element from Skip.GetElement, the same form
                // cmdPaste_Click reads back with SetElement.
                oClipboard.Xml.Add(oSkip.GetElement());
            }

            var bRet = oClipboard.SetClipboardData(null);

            Cursor.Current = oCursor;
            return bRet;
        }

        private void DeleteSelectedSkips()
        {
            List<int> oSelIndices;

            if (GetSkipSelCount() < 1) return;

            var oCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // We need to delete skips by highest index first so that the indices of the skips remaining will be correct
            oSelIndices = GetSkipSelIndices();
            for (int lIndex = oSelIndices.Count - 1; lIndex >= 0; lIndex--)
            {
                // Example: with rows 1 and 3 selected, row 3 goes first, so index 1 still names
                // the same skip. Deleting row 1 first would shift the second skip down to index 2.
                m_oSkips.Remove(oSelIndices[lIndex]);
                lvSkips.Items.RemoveAt(oSelIndices[lIndex]);
            }

            // The selected rows are gone, so nothing is selected now, and this clears and disables
            // the settings panel.
            RefreshSkipSettings();

            Cursor.Current = oCursor;
        }

        /// <summary>
        /// Clears all settings values as well as enabling or disabling the controls. In question
        /// view the "Skip From" combo keeps its selection and stays disabled.
        /// </summary>
        private void EnableSkipSettings(bool bEnable)
        {
            // Called only from RefreshSkipSettings, whose guard flag keeps the resets below from
            // reaching SaveSkipSettings. Disabling the frame also disables every control inside
            // it.
            fraSkipSettings.Enabled = bEnable;

            lblSkipFrom.Enabled = bEnable;
            if (!m_bQuestionView)
            {
                cboSkipFrom.SelectedIndex = -1;
                cboSkipFrom.Enabled = bEnable;
            }

            lblSkipType.Enabled = bEnable;
            cboSkipType.SelectedIndex = -1;
            cboSkipType.Enabled = bEnable;

            optAlwaysSkip.Enabled = bEnable;
            optSkipIfTrue.Enabled = bEnable;
            // Both options are unchecked only on disable, so an empty selection shows neither
            // mode.
            if (!bEnable)
            {
                optAlwaysSkip.Checked = false;
                optSkipIfTrue.Checked = false;
            }

            // The logic and comment are cleared even when enabling, because RefreshSkipSettings
            // fills them again right after.
            txtLogic.Text = "";
            txtLogic.Enabled = bEnable;

            cmdVerify.Enabled = bEnable;
            cmdEditText.Enabled = bEnable;

            lblSkipTo.Enabled = bEnable;
            cboSkipTo.SelectedIndex = -1;
            cboSkipTo.Enabled = bEnable;

            lblComment.Enabled = bEnable;
            txtComment.Text = "";
            txtComment.Enabled = bEnable;
        }

        /// <summary>
        /// Writes the header and then one row per skip, in list order, in the six-column layout
        /// that ImportSkips accepts.
        /// </summary>
        private void ExportSkips()
        {
            try
            {
                Skip oSkip;
                using (var oSaveFileDialog = new SaveFileDialog())
                {
                    // Example: in question view for Q5, the suggested file name is Q5_Skips.csv.
                    // Otherwise it is Skips.csv.
                    var strFileName = "Skips";
                    if (m_bQuestionView) strFileName = m_strQuestionViewName + "_" + strFileName;
                    oSaveFileDialog.FileName = strFileName + ".csv";
                    oSaveFileDialog.InitialDirectory = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR, false, "", "", "") + @"\";
                    oSaveFileDialog.Title = "Export Skips";
                    oSaveFileDialog.Filter = "CSV (Comma Delimited) (*.csv)|*.csv";
                    oSaveFileDialog.OverwritePrompt = true;

                    if (oSaveFileDialog.ShowDialog(this) == DialogResult.Cancel) return;

                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(oSaveFileDialog.FileName));

                    Cursor = Cursors.WaitCursor;
                    // StreamWriter with only a path creates the file or replaces it, and the
                    // dialog has already asked before overwriting.
                    using (var oTextWriter = new System.IO.StreamWriter(oSaveFileDialog.FileName))
                    {
                        oTextWriter.WriteLine(m_strCsvHeader);
                        for (int lIndex = 0; lIndex < m_oSkips.Count; lIndex++)
                        {
                            oSkip = m_oSkips[lIndex];
                            // The source and the target are written as they are, while Logic and
                            // Comment pass through FormatCsvString.
                            oTextWriter.Write(oSkip.SkipFrom);
                            oTextWriter.Write(",");
                            oTextWriter.Write(oSkip.SkipType.ToDescription());
                            oTextWriter.Write(",");
                            // AlwaysSkip becomes "1" or "0", which are the only two values
                            // ImportSkips accepts in that column.
                            oTextWriter.Write(oSkip.AlwaysSkip ? "1" : "0");
                            oTextWriter.Write(",");
                            // Logic is written only for conditional skips. The field stays empty
                            // for always-skip rows, which ImportSkips requires.
                            if (!oSkip.AlwaysSkip) oTextWriter.Write(FormatCsvValueHelpers.FormatCsvString(oSkip.Logic));
                            oTextWriter.Write(",");
                            // Special targets are written as their enum text, which ImportSkips
                            // matches ignoring case.
                            if (oSkip.SkipToType == SkipToType.NAMED_QUESTION) oTextWriter.Write(oSkip.SkipTo);
                            else oTextWriter.Write(oSkip.SkipToType.ToDescription());
                            oTextWriter.Write(",");
                            oTextWriter.WriteLine(FormatCsvValueHelpers.FormatCsvString(oSkip.Comment));
                        }
                    }
                    // The cursor is reset before the prompt. The catch block resets it as well
                    // when a failure happens before this point.
                    Cursor = Cursors.Default;

                    if (MessageBox.Show("The skips were exported successfully in the following location:\n\n" + oSaveFileDialog.FileName + "\n\nWould you like to open the file now?", System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // An empty string means the file was opened. Any other text is shown to
                        // the user as the reason it could not be opened.
                        var strErrMessage = SystemHelpers.ShellExecute("Open", oSaveFileDialog.FileName, System.Diagnostics.ProcessWindowStyle.Normal, "", "");
                        if (strErrMessage.Length > 0) MessageBox.Show(string.Format(GlobalStrings.STR_SHELL_EXEC_FAILED, oSaveFileDialog.FileName, strErrMessage), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception oException)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("The following error occurred while exporting the skips: \n\n" + oException.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Validates every row before touching the list. Any failure throws, is reported in the
        /// catch block and leaves the existing skips unchanged. Valid rows are appended at the end.
        /// </summary>
        private void ImportSkips()
        {
            try
            {
                SkipArray oSkipArray;
                using (var oOpenFileDialog = new OpenFileDialog())
                {
                    oOpenFileDialog.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
                    oOpenFileDialog.Title = "Import Skips";
                    oOpenFileDialog.Filter = FileFilters.BuildFilter("CSV (Comma Delimited) (*.csv)|*.csv", "All Files (*.*)|*.*");

                    if (oOpenFileDialog.ShowDialog(this) == DialogResult.Cancel) return;

                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(oOpenFileDialog.FileName));

                    Cursor = Cursors.WaitCursor;

                    oSkipArray = new SkipArray();
                    // FileShare.ReadWrite lets the file be read while another process still has it
                    // open for writing.
                    using (var oCsvReader = new CsvReader(new System.IO.StreamReader(File.Open(oOpenFileDialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)), true, ','))
                    {
                        // Splitting the header constant leaves leading spaces on the names, for
                        // example " Skip Type", so the comparison below trims both sides and
                        // ignores case.
                        var strExpectedHeaders = m_strCsvHeader.Split(',');
                        // The reader was built with hasHeaders true, so the first line comes back
                        // here as the header and is not enumerated as a data row.
                        var strActualHeaders = oCsvReader.GetFieldHeaders();
                        // The column count is checked before the names, so a five-column file
                        // reports the count rather than a mislabeled column.
                        if (strExpectedHeaders.Length != strActualHeaders.Length)
                        {
                            throw new Exception(string.Format("The header row in the import file must have {0} columns.", strExpectedHeaders.Length));
                        }
                        for (int i = 0; i < strExpectedHeaders.Length; i++)
                        {
                            // Example: "skip from" in column 1 matches "Skip From", and " LOGIC "
                            // in column 4 matches the split name " Logic".
                            if (strActualHeaders[i].Trim().ToUpper() != strExpectedHeaders[i].Trim().ToUpper())
                            {
                                throw new Exception(string.Format("Column {0} of the header row in the import file must be labeled \"{1}\".", i + 1, strExpectedHeaders[i]));
                            }
                        }

                        // Each record comes back as a string array of its fields, and each array
                        // is checked against the header's six columns.
                        foreach (string[] strRow in oCsvReader)
                        {
                            // CurrentRecordIndex is zero-based and excludes the header line, so
                            // the first data record is reported as row 2, the line number a user
                            // sees in the file.
                            long lRowNumber = oCsvReader.CurrentRecordIndex + 2;
                            if (strRow.Length != strExpectedHeaders.Length)
                            {
                                throw new Exception(string.Format("Row {0} in the import file must have {1} columns.", lRowNumber, strExpectedHeaders.Length));
                            }

                            var oSkip = new Skip();

                            // Example: in question view for Q5, a row whose first field is Q6
                            // stops the whole import with the message below.
                            oSkip.SkipFrom = strRow[0];
                            if (m_bQuestionView)
                            {
                                if (oSkip.SkipFrom != m_strQuestionViewName)
                                {
                                    throw new Exception(string.Format("The \"Skip From\" value on row {0} in the import file is not valid.  It must be '{1}'.  To import skips for multiple questions, press the \"Skip Logic\" button dialog on the Write Questionnaire dialog.",
                                        lRowNumber, m_strQuestionViewName));
                                }
                            }
                            else if (!m_oValidSkipFromQuestionNames.Contains(oSkip.SkipFrom))
                            {
                                throw new Exception(string.Format("The \"Skip From\" value on row {0} in the import file is not valid.", lRowNumber));
                            }

                            ESkipType.Enum lSkipType;
                            // Export writes SkipType.ToDescription, so importing an exported file
                            // needs StringToEnum to accept that same text.
                            if (!ESkipType.StringToEnum(strRow[1], out lSkipType))
                            {
                                throw new Exception(string.Format("The \"Skip Type\" value on row {0} in the import file is not valid.", lRowNumber, strExpectedHeaders.Length));
                            }
                            // The cast between the two enum types goes by numeric value, so
                            // ESkipType.Enum and SkipType must keep matching values.
                            oSkip.SkipType = (SkipType)lSkipType;

                            // Only the exact strings "0" and "1" are accepted; "true" or " 1" is
                            // rejected.
                            if (strRow[2] == "0") oSkip.AlwaysSkip = false;
                            else if (strRow[2] == "1") oSkip.AlwaysSkip = true;
                            else
                            {
                                throw new Exception(string.Format("The \"Always Skip\" value on row {0} in the import file is not valid.  It must be 0 or 1.",
                                        lRowNumber));
                            }

                            // An always-skip row leaves Logic at the value a new Skip starts with.
                            // A non-empty logic field on such a row stops the import.
                            if (oSkip.AlwaysSkip)
                            {
                                if (strRow[3] != "")
                                {
                                    throw new Exception(string.Format("The \"Logic\" value on row {0} in the import file is not valid.  It must be empty if the \"Always Skip\" value is 1.",
                                        lRowNumber));
                                }
                            }
                            else oSkip.Logic = strRow[3];

                            // Special targets are matched case-insensitively against their enum
                            // text. Any other value is treated as a question name and must be a
                            // valid "Skip To" question.
                            if (strRow[4].ToUpper() == ESkipToType.EnumToString( ESkipToType.Enum.NEXT_QUESTION).ToUpper())
                                oSkip.SkipToType = SkipToType.NEXT_QUESTION;
                            else if (strRow[4].ToUpper() == ESkipToType.EnumToString( ESkipToType.Enum.END_OF_BLOCK).ToUpper())
                                oSkip.SkipToType = SkipToType.END_OF_BLOCK;
                            else if (strRow[4].ToUpper() == ESkipToType.EnumToString( ESkipToType.Enum.NEXT_LOOP_ITERATION).ToUpper())
                                oSkip.SkipToType = SkipToType.NEXT_LOOP_ITERATION;
                            else if (strRow[4].ToUpper() == ESkipToType.EnumToString( ESkipToType.Enum.END_OF_LOOP).ToUpper())
                                oSkip.SkipToType = SkipToType.END_OF_LOOP;
                            else
                            {
                                // Any other text, including an empty field, is taken as a question
                                // name and must be in the valid target list.
                                oSkip.SkipToType = SkipToType.NAMED_QUESTION;
                                oSkip.SkipTo = strRow[4];
                                if (!m_oValidSkipToQuestionNames.Contains(oSkip.SkipTo))
                                {
                                    throw new Exception(string.Format("The \"Skip To\" value on row {0} in the import file is not valid.", lRowNumber));
                                }
                            }

                            oSkip.Comment = strRow[5];
                            // The list view and the single-line comment box cannot show line
                            // breaks, so multi-line comments are rejected.
                            if (oSkip.Comment.IndexOfAny(new[] { '\r', '\n' }) >= 0)
                            {
                                throw new Exception(string.Format("The \"Comment\" value on row {0} in the import file must be on one line.", lRowNumber));
                            }

                            oSkipArray.Add(oSkip);
                        }
                    }
                }

                // Imported skips always go at the end, whatever is selected.
                InsertSkips(oSkipArray, true);
                RefreshSkipSettings();
                Cursor = Cursors.Default;

                // The count is the number of data rows read, and all of them are now in the list,
                // since any invalid row would have stopped the import before insertion.
                MessageBox.Show(string.Format("The skips were imported successfully.  {0} skips were imported.", oSkipArray.Count),
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception oException)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("The following error occurred while importing the skips:\n\n" + oException.Message,
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private int GetSkipSelCount()
        {
            return lvSkips.SelectedItems.Count;
        }

        /// <summary>
        /// Copies the selected indices in the order the collection gives them, ascending by index,
        /// which the move, delete and insert code relies on. The copy lets callers change the
        /// selection while walking the indices.
        /// </summary>
        private List<int> GetSkipSelIndices()
        {
            var oSourceIndices = new List<int>();

            for (int lIndex = 0; lIndex < lvSkips.SelectedIndices.Count; lIndex++)
            {
                oSourceIndices.Add(lvSkips.SelectedIndices[lIndex]);
            }
            return oSourceIndices;
        }

        private void LoadControlProperties()
        {
            // Get the stored settings
            int lFromQuestWidth = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strFromQuestWidthKey, 96);
            int lSkipTypeWidth = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strSkipTypeWidthKey, 96);
            int lSkipLogicWidth = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strSkipLogicWidthKey, 226);
            int lSkipToWidth = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strSkipToWidthKey, 96);
            int lCommentWidth = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strCommentWidthKey, 186);

            // Apply the settings
            lvSkips.Columns[0].Width = lFromQuestWidth;
            lvSkips.Columns[1].Width = lSkipTypeWidth;
            lvSkips.Columns[2].Width = lSkipLogicWidth;
            lvSkips.Columns[3].Width = lSkipToWidth;
            lvSkips.Columns[4].Width = lCommentWidth;
        }

        private void Parent_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveControlProperties();
        }

        /// <summary>
        /// Subitem order must match the columns created in SkipEditor_Load, because
        /// UpdateSkipInList rewrites SubItems 1 to 4 by position.
        /// </summary>
        private void InsertSkipInListView(int lIndex, Skip oSkip, bool bSelect)
        {
            // Items.Insert returns the new item, whose text fills the source column. The four
            // subitems below follow the column order.
            var oItem = lvSkips.Items.Insert(lIndex, oSkip.SkipFrom);
            oItem.SubItems.Add(oSkip.SkipType.ToDescription());
            // Always-skip rows show the fixed text "Always skip" in the logic column rather than
            // any stored logic.
            if (oSkip.AlwaysSkip) oItem.SubItems.Add("Always skip");
            else oItem.SubItems.Add(oSkip.Logic);
            if (oSkip.SkipToType == SkipToType.NAMED_QUESTION) oItem.SubItems.Add(oSkip.SkipTo);
            else oItem.SubItems.Add(oSkip.SkipToType.ToDescription());
            oItem.SubItems.Add(oSkip.Comment);
            if (bSelect)
            {
                oItem.Selected = true;
                oItem.Focused = true;
                oItem.EnsureVisible();
            }
        }

        /// <summary>
        /// Paste inserts after the last selected row, and import (bAtEndOfList) appends.
        /// Incrementing lIndex keeps the inserted skips in their source order, and each inserted
        /// row is left selected.
        /// </summary>
        private void InsertSkips(SkipArray oSkipArray, bool bAtEndOfList)
        {
            List<int> oSelIndices;
            int lIndex;

            // Example: with five skips and row 1 selected, pasting two skips puts them at 2 and 3.
            // Importing two puts them at 5 and 6.
            lIndex = m_oSkips.Count;
            oSelIndices = GetSkipSelIndices();
            if (!bAtEndOfList && oSelIndices.Count > 0)
            {
                lIndex = oSelIndices[oSelIndices.Count - 1] + 1;
            }

            // Existing rows are deselected even for an import, so afterwards only the inserted
            // rows are selected.
            if (oSelIndices.Count > 0)
            {
                for (int lI = 0; lI < oSelIndices.Count; lI++)
                {
                    lvSkips.Items[oSelIndices[lI]].Selected = false;
                }
            }

            for (int lI = 0; lI < oSkipArray.Count; lI++)
            {
                Skip oSkip = oSkipArray[lI];
                // After more than one insert, RefreshSkipSettings sees several selected rows and
                // disables the panel. A single inserted skip is loaded for editing.
                m_oSkips.Insert(oSkip, lIndex);
                InsertSkipInListView(lIndex, oSkip, true);
                lIndex++;
            }
        }

        /// <summary>
        /// Rebuilds the list view from m_oSkips. In question view every skip's source is
        /// overwritten with this question's name. Only the first row is selected.
        /// </summary>
        private void RefreshSkips()
        {
            var oCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            lvSkips.Items.Clear();

            for (int lIndex = 0; lIndex < m_oSkips.Count; lIndex++)
            {
                // This assignment changes the Skip objects held in m_oSkips, not only the rows
                // shown.
                if (m_bQuestionView) m_oSkips[lIndex].SkipFrom = m_strQuestionViewName;
                // Only the first row is selected. With at least one skip, its settings are loaded,
                // and with none the panel is disabled.
                InsertSkipInListView(lIndex, m_oSkips[lIndex], lIndex == 0);
            }

            RefreshSkipSettings();

            Cursor.Current = oCursor;

        }

        /// <summary>
        /// Loads the single selected skip into the settings controls, or clears and disables them
        /// when zero or several rows are selected. The guard flag blocks the change events from
        /// saving while controls are set.
        /// </summary>
        private void RefreshSkipSettings()
        {
            Skip oSkip;
            List<int> oSelIndices;

            m_bRefreshing = true;

            oSelIndices = GetSkipSelIndices();
            if (oSelIndices.Count == 1)
            {
                EnableSkipSettings(true);

                oSkip = m_oSkips[oSelIndices[0]];
                // SelectSkipFrom gets -1 for a name not in the list, which leaves the combo empty.
                if (cboSkipFrom.Items.Count > 0)
                {
                    SelectSkipFrom(oSkip.SkipFrom);
                }
                // The combos are empty until QuestionNames and Initialize have filled them, so
                // selection is skipped until then.
                if (cboSkipTo.Items.Count > 0)
                {
                    // Each special SkipToType maps to one bracketed entry. A named target missing
                    // from the combo leaves it empty.
                    if (oSkip.SkipToType == SkipToType.NAMED_QUESTION)
                    {
                        SelectSkipTo(oSkip.SkipTo);
                    }
                    else if (oSkip.SkipToType == SkipToType.NEXT_QUESTION)
                    {
                        SelectSkipTo(m_strNextQuestion);
                    }
                    else if (oSkip.SkipToType == SkipToType.END_OF_BLOCK)
                    {
                        SelectSkipTo(m_strEndOfBlock);
                    }
                    else if (oSkip.SkipToType == SkipToType.NEXT_LOOP_ITERATION)
                    {
                        SelectSkipTo(m_strNextLoopIteration);
                    }
                    else if (oSkip.SkipToType == SkipToType.END_OF_LOOP)
                    {
                        SelectSkipTo(m_strEndOfLoop);
                    }
                }
                // Combo order is fixed in InitializeComponent: index 0 is pre-skip and index 1 is
                // post-skip.
                if (oSkip.SkipType == SkipType.POST_SKIP) cboSkipType.SelectedIndex = 1;
                else cboSkipType.SelectedIndex = 0;

                txtComment.Text = oSkip.Comment;
                // Logic is stored in multi-line form and shown on one line here. SaveSkipSettings
                // converts it back with SingleToMultiLine.
                txtLogic.Text = StringHelpers.MultiToSingleLine(oSkip.Logic);
                if (oSkip.AlwaysSkip)
                {
                    // The handler is called directly because setting Checked to a value it already
                    // has raises no event, and EnableSkipSettings may have enabled the logic
                    // controls. Its SaveSkipSettings call does nothing while the guard flag is
                    // set.
                    optAlwaysSkip_CheckedChanged(optAlwaysSkip, new EventArgs());
                    optAlwaysSkip.Checked = true;
                    optSkipIfTrue.Checked = false;
                }
                else
                {
                    optAlwaysSkip.Checked = false;
                    optSkipIfTrue_CheckedChanged(optSkipIfTrue, new EventArgs());
                    optSkipIfTrue.Checked = true;
                }
            }
            else EnableSkipSettings(false);

            m_bRefreshing = false;
        }

        /// <summary>
        /// Reloads the stored settings first, so saving writes these five widths on top of the
        /// current file contents.
        /// </summary>
        private void SaveControlProperties()
        {
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strFromQuestWidthKey, lvSkips.Columns[0].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strSkipTypeWidthKey, lvSkips.Columns[1].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strSkipLogicWidthKey, lvSkips.Columns[2].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strSkipToWidthKey, lvSkips.Columns[3].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strCommentWidthKey, lvSkips.Columns[4].Width);
            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Writes the settings controls back into the skip and its list row. This happens only for
        /// a single selection and only outside a refresh.
        /// </summary>
        private void SaveSkipSettings()
        {
            Skip oSkip;
            List<int> oSelIndices;

            if (m_bRefreshing) return;

            oSelIndices = GetSkipSelIndices();
            if (oSelIndices.Count == 1)
            {
                // Every field is written from the controls each time, so a change in any one
                // control rewrites the whole skip.
                oSkip = m_oSkips[oSelIndices[0]];

                // An empty combo text is stored as an empty source; Verify later warns about such
                // skips.
                oSkip.SkipFrom = cboSkipFrom.Text;
                // An index of -1, as left by EnableSkipSettings, falls through to post-skip.
                oSkip.SkipType = (cboSkipType.SelectedIndex == 0) ? SkipType.PRE_SKIP : SkipType.POST_SKIP;
                oSkip.AlwaysSkip = optAlwaysSkip.Checked;
                oSkip.Logic = StringHelpers.SingleToMultiLine(txtLogic.Text);

                // Indices 0 to 3 are the bracketed entries the QuestionNames setter adds first.
                // Index 4 and above, and -1, become a named question.
                switch (cboSkipTo.SelectedIndex)
                {
                    case 0:
                        oSkip.SkipToType = SkipToType.NEXT_QUESTION;
                        break;
                    case 1:
                        oSkip.SkipToType = SkipToType.END_OF_BLOCK;
                        break;
                    case 2:
                        oSkip.SkipToType = SkipToType.NEXT_LOOP_ITERATION;
                        break;
                    case 3:
                        oSkip.SkipToType = SkipToType.END_OF_LOOP;
                        break;
                    default:
                        oSkip.SkipToType = SkipToType.NAMED_QUESTION;
                        // SkipTo is updated only for named targets. For special targets the
                        // previous name stays in the skip but is not displayed.
                        oSkip.SkipTo = cboSkipTo.Text;
                        break;
                }

                oSkip.Comment = txtComment.Text;

                // The row is redrawn from the skip, so the list view shows exactly what was saved.
                UpdateSkipInList(oSelIndices[0], oSkip);
            }

        }

        /// <summary>
        /// Setting SelectedIndex raises cboSkipFrom_SelectedIndexChanged. Under the refresh guard
        /// it returns at once, and otherwise it validates the name and saves.
        /// </summary>
        private void SelectSkipFrom(string strSkipFrom)
        {
            // Select the proper entry in the list
            cboSkipFrom.SelectedIndex = cboSkipFrom.Items.IndexOf(strSkipFrom);
        }

        /// <summary>
        /// The match is an exact string match, so special targets must be passed in their bracketed
        /// form.
        /// </summary>
        private void SelectSkipTo(string strSkipTo)
        {
            // Select the proper entry in the list
            cboSkipTo.SelectedIndex = cboSkipTo.Items.IndexOf(strSkipTo);
        }

        /// <summary>
        /// Expects the row to exist with the four subitems that InsertSkipInListView creates. It
        /// changes only text, so the selection and focus are kept.
        /// </summary>
        private void UpdateSkipInList(int lIndex, Skip oSkip)
        {
            var oItem = lvSkips.Items[lIndex];
            oItem.Text = oSkip.SkipFrom;
            oItem.SubItems[1].Text = oSkip.SkipType.ToDescription();
            if (oSkip.AlwaysSkip) oItem.SubItems[2].Text = "Always skip";
            else oItem.SubItems[2].Text = oSkip.Logic;
            if (oSkip.SkipToType == SkipToType.NAMED_QUESTION) oItem.SubItems[3].Text = oSkip.SkipTo;
            else oItem.SubItems[3].Text = oSkip.SkipToType.ToDescription();
            oItem.SubItems[4].Text = oSkip.Comment;
        }

        private static bool VerifySkipSettings()
        {
            return true;
        }

        /// <summary>
        /// The names given here are the identifiers scripts use to reach these controls, so
        /// renaming one changes the script-facing name.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsListView(lvSkips, "ListViewSkips");
            yield return new JintWinFormsButton(cmdCut, "ButtonCutSkip");
            yield return new JintWinFormsButton(cmdCopy, "ButtonCopySkip");
            yield return new JintWinFormsButton(cmdPaste, "ButtonPasteSkip");
            yield return new JintWinFormsButton(cmdQuickPrint, "ButtonQuickPrintSkips");
            yield return new JintWinFormsButton(cmdMoveSkipUp, "ButtonMoveSkipUp");
            yield return new JintWinFormsButton(cmdMoveSkipDown, "ButtonMoveSkipDown");
            yield return new JintWinFormsButton(cmdAdd, "ButtonAddSkip");
            yield return new JintWinFormsButton(cmdDelete, "ButtonDeleteSkip");
            yield return new JintWinFormsButton(cmdImport, "ButtonImportSkips");
            yield return new JintWinFormsButton(cmdExport, "ButtonExportSkips");
            yield return new JintWinFormsComboBox(cboSkipFrom, "ComboBoxSkipFrom");
            yield return new JintWinFormsComboBox(cboSkipType, "ComboBoxSkipType");
            // The two option buttons are exposed as one radio group, and each also keeps its own
            // name inside it.
            yield return new JintRadioGroup("RadioGroupSkipMethod",
                new JintWinFormsRadioButton(optAlwaysSkip, "RadioAlwaysSkip"),
                new JintWinFormsRadioButton(optSkipIfTrue, "RadioSkipIfTrue"));
            yield return new JintWinFormsButton(cmdVerify, "ButtonVerifySkipLogic");
            yield return new JintWinFormsButton(cmdEditText, "ButtonEditSkipLogic");
            yield return new JintWinFormsSyntaxEditor(txtLogic, "TextBoxSkipLogic");
            yield return new JintWinFormsComboBox(cboSkipTo, "ComboBoxSkipTo");
            yield return new JintWinFormsTextBox(txtComment, "TextBoxSkipComment");
        }

        /// <summary>
        /// Implements the interface's Name with the control's own Name.
        /// </summary>
        string IJintControlProvider.Name => Name;

        /// <summary>
        /// Builds the two group boxes, the list view, buttons, combos, options and the single-line
        /// logic editor, and wires every event handler used above. DebuggerStepThrough makes the
        /// debugger step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.fraQuestionSkips = new System.Windows.Forms.GroupBox();
            this.cmdImport = new System.Windows.Forms.Button();
            this.cmdExport = new System.Windows.Forms.Button();
            this.lvSkips = new System.Windows.Forms.ListView();
            this.cmdQuickPrint = new System.Windows.Forms.Button();
            this.cmdMoveSkipUp = new System.Windows.Forms.Button();
            this.cmdMoveSkipDown = new System.Windows.Forms.Button();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdCut = new System.Windows.Forms.Button();
            this.fraSkipSettings = new System.Windows.Forms.GroupBox();
            this.txtLogic = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.cmdEditText = new System.Windows.Forms.Button();
            this.cmdVerify = new System.Windows.Forms.Button();
            this.cboSkipFrom = new System.Windows.Forms.ComboBox();
            this.cboSkipType = new System.Windows.Forms.ComboBox();
            this.cboSkipTo = new System.Windows.Forms.ComboBox();
            this.optSkipIfTrue = new System.Windows.Forms.RadioButton();
            this.optAlwaysSkip = new System.Windows.Forms.RadioButton();
            this.lblSkipType = new System.Windows.Forms.Label();
            this.lblSkipFrom = new System.Windows.Forms.Label();
            this.lblSkipTo = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.fraQuestionSkips.SuspendLayout();
            this.fraSkipSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdAdd
            // 
            this.cmdAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdd.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdd.Location = new System.Drawing.Point(8, 256);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdd.Size = new System.Drawing.Size(81, 25);
            this.cmdAdd.TabIndex = 1;
            this.cmdAdd.Text = "Add";
            this.cmdAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDelete.Location = new System.Drawing.Point(104, 256);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDelete.Size = new System.Drawing.Size(81, 25);
            this.cmdDelete.TabIndex = 2;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // fraQuestionSkips
            // 
            this.fraQuestionSkips.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fraQuestionSkips.Controls.Add(this.cmdImport);
            this.fraQuestionSkips.Controls.Add(this.cmdExport);
            this.fraQuestionSkips.Controls.Add(this.lvSkips);
            this.fraQuestionSkips.Controls.Add(this.cmdQuickPrint);
            this.fraQuestionSkips.Controls.Add(this.cmdAdd);
            this.fraQuestionSkips.Controls.Add(this.cmdDelete);
            this.fraQuestionSkips.Controls.Add(this.cmdMoveSkipUp);
            this.fraQuestionSkips.Controls.Add(this.cmdMoveSkipDown);
            this.fraQuestionSkips.Controls.Add(this.cmdPaste);
            this.fraQuestionSkips.Controls.Add(this.cmdCopy);
            this.fraQuestionSkips.Controls.Add(this.cmdCut);
            this.fraQuestionSkips.Location = new System.Drawing.Point(1, 0);
            this.fraQuestionSkips.Name = "fraQuestionSkips";
            this.fraQuestionSkips.Size = new System.Drawing.Size(767, 289);
            this.fraQuestionSkips.TabIndex = 0;
            this.fraQuestionSkips.TabStop = false;
            this.fraQuestionSkips.Text = "Question Skips";
            // 
            // cmdImport
            // 
            this.cmdImport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdImport.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImport.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImport.Location = new System.Drawing.Point(542, 256);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImport.Size = new System.Drawing.Size(81, 25);
            this.cmdImport.TabIndex = 9;
            this.cmdImport.Text = "Import...";
            this.cmdImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImport.UseVisualStyleBackColor = true;
            this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
            // 
            // cmdExport
            // 
            this.cmdExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdExport.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExport.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdExport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdExport.Location = new System.Drawing.Point(638, 256);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdExport.Size = new System.Drawing.Size(81, 25);
            this.cmdExport.TabIndex = 10;
            this.cmdExport.Text = "Export...";
            this.cmdExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdExport.UseVisualStyleBackColor = true;
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // lvSkips
            // 
            this.lvSkips.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvSkips.HideSelection = false;
            this.lvSkips.Location = new System.Drawing.Point(8, 16);
            this.lvSkips.Name = "lvSkips";
            this.lvSkips.Size = new System.Drawing.Size(711, 233);
            this.lvSkips.TabIndex = 0;
            this.lvSkips.UseCompatibleStateImageBehavior = false;
            this.lvSkips.SelectedIndexChanged += new System.EventHandler(this.lvSkips_SelectedIndexChanged);
            this.lvSkips.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvSkips_KeyDown);
            this.lvSkips.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvSkips_MouseUp);
            // 
            // cmdQuickPrint
            // 
            this.cmdQuickPrint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdQuickPrint.BackColor = System.Drawing.SystemColors.Control;
            this.cmdQuickPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdQuickPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdQuickPrint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
            this.cmdQuickPrint.Location = new System.Drawing.Point(726, 136);
            this.cmdQuickPrint.Name = "cmdQuickPrint";
            this.cmdQuickPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdQuickPrint.Size = new System.Drawing.Size(33, 33);
            this.cmdQuickPrint.TabIndex = 6;
            this.cmdQuickPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdQuickPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdQuickPrint.UseVisualStyleBackColor = true;
            this.cmdQuickPrint.Click += new System.EventHandler(this.cmdQuickPrint_Click);
            // 
            // cmdMoveSkipUp
            // 
            this.cmdMoveSkipUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdMoveSkipUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveSkipUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveSkipUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveSkipUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveSkipUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.cmdMoveSkipUp.Location = new System.Drawing.Point(726, 176);
            this.cmdMoveSkipUp.Name = "cmdMoveSkipUp";
            this.cmdMoveSkipUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveSkipUp.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveSkipUp.TabIndex = 7;
            this.cmdMoveSkipUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdMoveSkipUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdMoveSkipUp.UseVisualStyleBackColor = true;
            this.cmdMoveSkipUp.Click += new System.EventHandler(this.cmdMoveSkipUp_Click);
            // 
            // cmdMoveSkipDown
            // 
            this.cmdMoveSkipDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdMoveSkipDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveSkipDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveSkipDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveSkipDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveSkipDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.cmdMoveSkipDown.Location = new System.Drawing.Point(726, 216);
            this.cmdMoveSkipDown.Name = "cmdMoveSkipDown";
            this.cmdMoveSkipDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveSkipDown.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveSkipDown.TabIndex = 8;
            this.cmdMoveSkipDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdMoveSkipDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdMoveSkipDown.UseVisualStyleBackColor = true;
            this.cmdMoveSkipDown.Click += new System.EventHandler(this.cmdMoveSkipDown_Click);
            // 
            // cmdPaste
            // 
            this.cmdPaste.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(726, 96);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 5;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdPaste.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(726, 56);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 4;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdCut
            // 
            this.cmdCut.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(726, 16);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 3;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCut.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // fraSkipSettings
            // 
            this.fraSkipSettings.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fraSkipSettings.Controls.Add(this.txtLogic);
            this.fraSkipSettings.Controls.Add(this.txtComment);
            this.fraSkipSettings.Controls.Add(this.cmdEditText);
            this.fraSkipSettings.Controls.Add(this.cmdVerify);
            this.fraSkipSettings.Controls.Add(this.cboSkipFrom);
            this.fraSkipSettings.Controls.Add(this.cboSkipType);
            this.fraSkipSettings.Controls.Add(this.cboSkipTo);
            this.fraSkipSettings.Controls.Add(this.optSkipIfTrue);
            this.fraSkipSettings.Controls.Add(this.optAlwaysSkip);
            this.fraSkipSettings.Controls.Add(this.lblSkipType);
            this.fraSkipSettings.Controls.Add(this.lblSkipFrom);
            this.fraSkipSettings.Controls.Add(this.lblSkipTo);
            this.fraSkipSettings.Controls.Add(this.lblComment);
            this.fraSkipSettings.Location = new System.Drawing.Point(1, 295);
            this.fraSkipSettings.Name = "fraSkipSettings";
            this.fraSkipSettings.Size = new System.Drawing.Size(767, 201);
            this.fraSkipSettings.TabIndex = 1;
            this.fraSkipSettings.TabStop = false;
            this.fraSkipSettings.Text = "Skip Settings";
            // 
            // txtLogic
            // 
            this.txtLogic.AcceptsTab = false;
            this.txtLogic.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtLogic.BracketHighlightingInclusive = true;
            this.txtLogic.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtLogic.Document = document1;
            this.txtLogic.HideSelection = true;
            this.txtLogic.IndentationGuidesVisible = false;
            this.txtLogic.IndicatorMarginVisible = false;
            this.txtLogic.Location = new System.Drawing.Point(74, 104);
            this.txtLogic.Name = "txtLogic";
            this.txtLogic.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType)6;
            this.txtLogic.SelectionMarginWidth = 5;
            this.txtLogic.Size = new System.Drawing.Size(685, 22);
            this.txtLogic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtLogic.TabIndex = 6;
            this.txtLogic.WhitespaceLineEndsVisible = true;
            this.txtLogic.TextChanged += new System.EventHandler(this.txtLogic_TextChanged);
            // 
            // txtComment
            // 
            this.txtComment.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtComment.Location = new System.Drawing.Point(74, 167);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(684, 20);
            this.txtComment.TabIndex = 12;
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
            // 
            // cmdEditText
            // 
            this.cmdEditText.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdEditText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditText.Location = new System.Drawing.Point(726, 64);
            this.cmdEditText.Name = "cmdEditText";
            this.cmdEditText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditText.Size = new System.Drawing.Size(33, 33);
            this.cmdEditText.TabIndex = 8;
            this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdEditText.UseVisualStyleBackColor = true;
            this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
            // 
            // cmdVerify
            // 
            this.cmdVerify.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdVerify.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            this.cmdVerify.Location = new System.Drawing.Point(686, 64);
            this.cmdVerify.Name = "cmdVerify";
            this.cmdVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVerify.Size = new System.Drawing.Size(33, 33);
            this.cmdVerify.TabIndex = 7;
            this.cmdVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdVerify.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdVerify.UseVisualStyleBackColor = true;
            this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
            // 
            // cboSkipFrom
            // 
            this.cboSkipFrom.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cboSkipFrom.BackColor = System.Drawing.SystemColors.Window;
            this.cboSkipFrom.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSkipFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSkipFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSkipFrom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSkipFrom.Location = new System.Drawing.Point(74, 24);
            this.cboSkipFrom.Name = "cboSkipFrom";
            this.cboSkipFrom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSkipFrom.Size = new System.Drawing.Size(177, 21);
            this.cboSkipFrom.TabIndex = 1;
            this.cboSkipFrom.SelectedIndexChanged += new System.EventHandler(this.cboSkipFrom_SelectedIndexChanged);
            // 
            // cboSkipType
            // 
            this.cboSkipType.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cboSkipType.BackColor = System.Drawing.SystemColors.Window;
            this.cboSkipType.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSkipType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSkipType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSkipType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSkipType.Items.AddRange(new object[] {
            "Pre-Skip (executed before the question is shown)",
            "Post-Skip (executed after the question is answered)"});
            this.cboSkipType.Location = new System.Drawing.Point(376, 24);
            this.cboSkipType.Name = "cboSkipType";
            this.cboSkipType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSkipType.Size = new System.Drawing.Size(273, 21);
            this.cboSkipType.TabIndex = 3;
            this.cboSkipType.SelectedIndexChanged += new System.EventHandler(this.cboSkipType_SelectedIndexChanged);
            // 
            // cboSkipTo
            // 
            this.cboSkipTo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cboSkipTo.BackColor = System.Drawing.SystemColors.Window;
            this.cboSkipTo.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSkipTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSkipTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSkipTo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSkipTo.Location = new System.Drawing.Point(74, 136);
            this.cboSkipTo.Name = "cboSkipTo";
            this.cboSkipTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSkipTo.Size = new System.Drawing.Size(177, 21);
            this.cboSkipTo.TabIndex = 10;
            this.cboSkipTo.SelectedIndexChanged += new System.EventHandler(this.cboSkipTo_SelectedIndexChanged);
            // 
            // optSkipIfTrue
            // 
            this.optSkipIfTrue.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.optSkipIfTrue.AutoSize = true;
            this.optSkipIfTrue.BackColor = System.Drawing.SystemColors.Control;
            this.optSkipIfTrue.Cursor = System.Windows.Forms.Cursors.Default;
            this.optSkipIfTrue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSkipIfTrue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optSkipIfTrue.Location = new System.Drawing.Point(55, 80);
            this.optSkipIfTrue.Name = "optSkipIfTrue";
            this.optSkipIfTrue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optSkipIfTrue.Size = new System.Drawing.Size(226, 17);
            this.optSkipIfTrue.TabIndex = 5;
            this.optSkipIfTrue.TabStop = true;
            this.optSkipIfTrue.Text = "Skip if the following logic evaluates to true:";
            this.optSkipIfTrue.UseVisualStyleBackColor = true;
            this.optSkipIfTrue.CheckedChanged += new System.EventHandler(this.optSkipIfTrue_CheckedChanged);
            // 
            // optAlwaysSkip
            // 
            this.optAlwaysSkip.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.optAlwaysSkip.AutoSize = true;
            this.optAlwaysSkip.BackColor = System.Drawing.SystemColors.Control;
            this.optAlwaysSkip.Cursor = System.Windows.Forms.Cursors.Default;
            this.optAlwaysSkip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optAlwaysSkip.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optAlwaysSkip.Location = new System.Drawing.Point(55, 57);
            this.optAlwaysSkip.Name = "optAlwaysSkip";
            this.optAlwaysSkip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optAlwaysSkip.Size = new System.Drawing.Size(80, 17);
            this.optAlwaysSkip.TabIndex = 4;
            this.optAlwaysSkip.TabStop = true;
            this.optAlwaysSkip.Text = "Always skip";
            this.optAlwaysSkip.UseVisualStyleBackColor = true;
            this.optAlwaysSkip.CheckedChanged += new System.EventHandler(this.optAlwaysSkip_CheckedChanged);
            // 
            // lblSkipType
            // 
            this.lblSkipType.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSkipType.BackColor = System.Drawing.SystemColors.Control;
            this.lblSkipType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSkipType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkipType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSkipType.Location = new System.Drawing.Point(304, 28);
            this.lblSkipType.Name = "lblSkipType";
            this.lblSkipType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSkipType.Size = new System.Drawing.Size(65, 17);
            this.lblSkipType.TabIndex = 2;
            this.lblSkipType.Text = "Skip Type";
            this.lblSkipType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSkipFrom
            // 
            this.lblSkipFrom.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSkipFrom.BackColor = System.Drawing.SystemColors.Control;
            this.lblSkipFrom.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSkipFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkipFrom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSkipFrom.Location = new System.Drawing.Point(8, 28);
            this.lblSkipFrom.Name = "lblSkipFrom";
            this.lblSkipFrom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSkipFrom.Size = new System.Drawing.Size(60, 17);
            this.lblSkipFrom.TabIndex = 0;
            this.lblSkipFrom.Text = "Skip From";
            this.lblSkipFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSkipTo
            // 
            this.lblSkipTo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSkipTo.BackColor = System.Drawing.SystemColors.Control;
            this.lblSkipTo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSkipTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkipTo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSkipTo.Location = new System.Drawing.Point(11, 139);
            this.lblSkipTo.Name = "lblSkipTo";
            this.lblSkipTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSkipTo.Size = new System.Drawing.Size(57, 17);
            this.lblSkipTo.TabIndex = 9;
            this.lblSkipTo.Text = "Skip To";
            this.lblSkipTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblComment
            // 
            this.lblComment.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblComment.BackColor = System.Drawing.SystemColors.Control;
            this.lblComment.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblComment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(8, 170);
            this.lblComment.Name = "lblComment";
            this.lblComment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblComment.Size = new System.Drawing.Size(60, 17);
            this.lblComment.TabIndex = 11;
            this.lblComment.Text = "Comment";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SkipEditor
            // 
            this.Controls.Add(this.fraQuestionSkips);
            this.Controls.Add(this.fraSkipSettings);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SkipEditor";
            this.Size = new System.Drawing.Size(770, 499);
            this.Load += new System.EventHandler(this.SkipEditor_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SkipEditor_HelpRequested);
            this.fraQuestionSkips.ResumeLayout(false);
            this.fraSkipSettings.ResumeLayout(false);
            this.fraSkipSettings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
