/*
 * Lets the user pick two anchor questions for a RandomSequence from two parallel list views, and
 * writes their names back into that sequence. The caller must set QuestMgr and Sequence before the
 * form loads, because Load reads both. Load fills each list with one row per question manager
 * entry and maps every name to its row through m_oQuest2ListIndex. That map is what preselects the
 * stored anchors and locates the rows found through the shared find dialog. On OK, Verify checks
 * the selection against the same-question and page flags, and only then does Save change the
 * sequence. GetControls exposes the form, lists and buttons to the Jint scripting layer.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using WPF.Core;

#endregion

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// This dialog lets the user choose two anchor questions for a RandomSequence. It applies the
    /// rules set through AllowSameQuestion, SelectSamePage and SelectDifferentPages, and writes the
    /// choice back only when OK passes Verify.
    /// </summary>
    public class frmChooseRandomQuestions : System.Windows.Forms.Form,
        IJintControlProviderForm, IJintControlProvider
    {
        #region members

        /// <summary>
        /// Set through QuestMgr before loading. Load walks it by Count and indexer, and Verify
        /// reads it at selected row indices and asks it whether two indices share a page.
        /// </summary>
        private IQuestionManager m_oQuestMgr;
        private bool m_bAllowSameQuestion = false;
        /// <summary>
        /// Together with m_bSelectDifferentPages, this picks the instruction text in Load and the
        /// page relation Verify accepts. With neither flag set, every pair draws a page warning,
        /// because a pair is always either on one page or not.
        /// </summary>
        private bool m_bSelectSamePage = false;
        private bool m_bSelectDifferentPages = false;
        /// <summary>
        /// Load reads Question1 and Question2 to preselect rows, and Save overwrites them. Both
        /// need this set before the form is shown.
        /// </summary>
        private RandomSequence m_oSequence;
        /// <summary>
        /// Load copies this to the title without a check, so leaving it unset replaces the designer
        /// title with an empty caption.
        /// </summary>
        private string m_strDialogCaption = "";
        /// <summary>
        /// Maps a manager entry's name to its row index, which is the same in both lists. Built in
        /// Load, and used for preselection and by cmdFind_Click.
        /// </summary>
        private Dictionary<string, int> m_oQuest2ListIndex;
        private dlgFindQuestion m_oFindQuestion;
        /// <summary>
        /// Used only for the custom fix-now prompt in Verify.
        /// </summary>
        private IDialogService _dialogService;

        /// <summary>
        /// The container owns the tooltip, so Dispose releases it along with the form.
        /// </summary>
        private IContainer components;
        private ColumnHeader _lvQuestion1_ColumnHeader_1;
        private ColumnHeader _lvQuestion2_ColumnHeader_1;
        private ToolTip ToolTipMain;
        private ListView lvQuestion1;
        private Button cmdCancel;
        private Button cmdOK;
        private ListView lvQuestion2;
        private Label lblInstructions;
        private Label Label2;
        private Label Label1;
        private Button cmdFind1;
        private Button cmdFind2;

        #endregion

        #region constructors

        /// <summary>
        /// Only the dialog service comes in here. Questions, sequence, flags and caption come
        /// through the write-only setters before the dialog is shown.
        /// </summary>
        public frmChooseRandomQuestions(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

        #endregion

        #region public properties

        public bool AllowSameQuestion
        {
            set { m_bAllowSameQuestion = value; }
        }

        public string DialogCaption
        {
            set { m_strDialogCaption = value; }
        }

        public IQuestionManager QuestMgr
        {
            set { m_oQuestMgr = value; }
        }

        /// <summary>
        /// Save changes this object in place, so any other reference to the same sequence also sees
        /// the new anchors after OK.
        /// </summary>
        public RandomSequence Sequence
        {
            get { return m_oSequence; }
            set { m_oSequence = value; }
        }

        public bool SelectSamePage
        {
            set { m_bSelectSamePage = value; }
        }

        public bool SelectDifferentPages
        {
            set { m_bSelectDifferentPages = value; }
        }

        /// <summary>
        /// Load overwrites this with a fixed id, so a value set before showing does not last.
        /// </summary>
        public string HelpContextId { get; set; }

        #endregion

        #region helpers

        /// <summary>
        /// Escape also reaches this handler, because the designer makes this the form's
        /// CancelButton. The sequence is left untouched.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            m_oFindQuestion.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// When Verify fails, DialogResult is never set and the modal dialog stays open. cmdOK has
        /// no designer DialogResult, so this line is what closes it.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (!Verify())
            {
                return;
            }
            Save();
            m_oFindQuestion.Dispose();
            this.DialogResult = DialogResult.OK;
        }

        private void frmChooseRandomQuestions_Load(object sender, System.EventArgs e)
        {
            // The find dialog is created on every load and shared by both Find buttons. Only the
            // OK and Cancel handlers dispose it.
            m_oFindQuestion = new dlgFindQuestion();

            m_oQuest2ListIndex = new Dictionary<string, int>();
            // Each Find button carries its target list, so one click handler serves both lists.
            cmdFind1.Tag = lvQuestion1;
            cmdFind2.Tag = lvQuestion2;

            HelpContextId = "HID_WEB_RANDOMQ";

            // Done in Load rather than in the setter, so the caption can be set at any time before
            // the dialog is shown.
            this.Text = m_strDialogCaption;

            // If neither page flag is set, the label keeps its designer text.
            if (m_bSelectSamePage && m_bSelectDifferentPages)
            {
                lblInstructions.Text = "Please select two questions to serve as randomization anchors.";
            }
            else if (m_bSelectSamePage)
            {
                lblInstructions.Text = "Please select two questions on the same page to serve as randomization anchors.";
            }
            else if (m_bSelectDifferentPages)
            {
                lblInstructions.Text =
                    "Please select two questions on different pages to serve as randomization anchors.";
            }

            // Only real questions go to the find dialog, so a page break can never be looked up by
            // name.
            List<string> lstQuestions = new List<string>();

            // An empty manager leaves both lists empty. Verify then stops at the first missing
            // selection, and OK cannot succeed.
            for (int iQuest = 0; iQuest < m_oQuestMgr.Count; iQuest++)
            {
                IQuestion oQuest = m_oQuestMgr[iQuest];
                // Every row, page breaks included, is recorded at its own position, so a list
                // index always equals the question manager index. Verify depends on this when it
                // reads m_oQuestMgr at a selected index. If two entries share a name, the later
                // one wins.
                m_oQuest2ListIndex[oQuest.Name] = lvQuestion1.Items.Count;
                if (oQuest.QuestionType != QuestionType.PageBreak)
                {
                    lstQuestions.Add(oQuest.Name);
                    lvQuestion1.Items.Add(oQuest.Name, oQuest.Name, "");
                    lvQuestion2.Items.Add(oQuest.Name, oQuest.Name, "");
                }
                else
                {
                    // Page breaks still get a row, keyed by their name, to keep list positions
                    // aligned with the manager. Verify rejects them if selected.
                    lvQuestion1.Items.Add(oQuest.Name, "------------------------------------<Page>", "").ForeColor =
                        Color.Silver;
                    lvQuestion2.Items.Add(oQuest.Name, "------------------------------------<Page>", "").ForeColor =
                        Color.Silver;
                }
            }

            // Adding rows does not select them, but clearing here makes sure only the stored
            // anchors below end up selected.
            lvQuestion1.SelectedIndices.Clear();
            lvQuestion2.SelectedIndices.Clear();

            int iIndex;

            // If the stored anchor is not a known name, nothing is preselected. Verify then asks
            // for a choice.
            if (m_oQuest2ListIndex.TryGetValue(m_oSequence.Question1, out iIndex))
            {
                lvQuestion1.Items[iIndex].Selected = true;
                lvQuestion1.Items[iIndex].EnsureVisible();
            }

            if (m_oQuest2ListIndex.TryGetValue(m_oSequence.Question2, out iIndex))
            {
                lvQuestion2.Items[iIndex].Selected = true;
                lvQuestion2.Items[iIndex].EnsureVisible();
            }

            // FocusedItem may differ from the preselected row, or be null when nothing has focus
            // yet, hence the null checks.
            if (lvQuestion1.FocusedItem != null)
            {
                lvQuestion1.FocusedItem.EnsureVisible();
            }

            if (lvQuestion2.FocusedItem != null)
            {
                lvQuestion2.FocusedItem.EnsureVisible();
            }

            // Assigned after the loop, so the find dialog gets the names of real questions in
            // manager order.
            m_oFindQuestion.Questions = lstQuestions;
        }

        /// <summary>
        /// Row text equals the question name for every non-page-break row, so the names stored here
        /// are the same keys Load uses to preselect rows next time.
        /// </summary>
        private void Save()
        {
            // This assumes Verify has run and confirmed a selection in both lists. Without it,
            // SelectedItems[0] would throw.
            m_oSequence.Question1 = lvQuestion1.SelectedItems[0].Text;
            // The previous anchors are cleared whenever new anchors are saved.
            m_oSequence.PreviousQuestion1 = "";

            m_oSequence.Question2 = lvQuestion2.SelectedItems[0].Text;
            m_oSequence.PreviousQuestion2 = "";
        }

        private bool Verify()
        {
            // -1 means no selection. MultiSelect is off, so index 0 is the only selected row.
            int iQuest1 = -1, iQuest2 = -1;

            if (lvQuestion1.SelectedIndices.Count > 0 && lvQuestion1.SelectedItems[0] != null)
            {
                iQuest1 = lvQuestion1.SelectedIndices[0];
            }

            if (lvQuestion2.SelectedIndices.Count > 0 && lvQuestion2.SelectedItems[0] != null)
            {
                iQuest2 = lvQuestion2.SelectedIndices[0];
            }

            if (iQuest1 < 0)
            {
                MessageBox.Show("Please select Anchor Question 1.",
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (iQuest2 < 0)
            {
                MessageBox.Show("Please select Anchor Question 2.",
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The selected row index is used directly as a question manager index. This only works
            // because both lists hold exactly one row per manager entry, in the same order.
            if (m_oQuestMgr[iQuest1].QuestionType == QuestionType.PageBreak)
            {
                MessageBox.Show("Please select a question for Anchor Question 1 instead of a page break.",
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (m_oQuestMgr[iQuest2].QuestionType == QuestionType.PageBreak)
            {
                MessageBox.Show("Please select a question for Anchor Question 2 instead of a page break.",
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // When the same question is allowed, picking one row in both lists skips this check
            // and goes on to the page check.
            if (!m_bAllowSameQuestion && iQuest1 == iQuest2)
            {
                MessageBox.Show("The anchor questions cannot be the same question.",
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            string strError = "";
            // Both checks below are exclusive: the pair is either on one page or not. If both page
            // flags are set, neither check fires and any pair passes.
            bool bOnSamePage = m_oQuestMgr.OnSamePage(iQuest1, iQuest2);

            if (bOnSamePage && !m_bSelectSamePage)
            {
                strError =
                    "The anchor questions are on the same page.  The randomization requires anchor questions on different pages.";
            }

            if (!bOnSamePage && !m_bSelectDifferentPages)
            {
                strError =
                    "The anchor questions are on different pages.  The randomization requires anchor questions on the same page.";
            }

            // A page mismatch is only a warning. Returning false keeps the dialog open for a fix;
            // any other answer lets Save run with the mismatched pair.
            if (strError != "")
            {
                strError += "\n\nWould you like to go back and fix the problem now?";
                // A result of 1 makes Verify return false. Any other value falls through to true.
                int iResult = CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, strError, MessageBoxIcon.Question,
                    "Fix &Now", "Fix &Later", null, 0, null, null, 0);
                if (iResult == 1)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// F1 opens the help topic Load assigned. Setting Handled stops the event from going on to
        /// parent controls.
        /// </summary>
        private void frmChooseRandomQuestions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        private void cmdFind_Click(object sender, System.EventArgs e)
        {
            // The Tag set in Load decides which list receives the found row. A click before Load
            // would find no Tag.
            ListView listview = (ListView)((Button)sender).Tag;

            // The name is reset so an earlier search does not prefill the dialog.
            m_oFindQuestion.QuestionName = "";

            int iIndex;
            // If the name is unknown or the search is cancelled, the current selection is left as
            // it is.
            if (JintMethods.ShowDialog(m_oFindQuestion, this) == DialogResult.OK &&
                m_oQuest2ListIndex.TryGetValue(m_oFindQuestion.QuestionName, out iIndex))
            {
                // With MultiSelect off, clearing first makes sure only the found row ends up
                // selected.
                listview.SelectedItems.Clear();
                // iIndex comes from the same map that built the rows, so it is a valid row in
                // either list.
                listview.Items[iIndex].Selected = true;
                listview.Items[iIndex].Focused = true;
                listview.Items[iIndex].EnsureVisible();
            }
        }

        #region IJintControlProvider Members

        /// <summary>
        /// The names given here identify this form's controls to the Jint scripting layer. Renaming
        /// them changes how scripts find the controls.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // Iterator method, so the wrappers are created only as the caller enumerates them.
            yield return new JintWinFormsForm(this, "FormRandomizationAnchors");

            yield return new JintWinFormsListView(lvQuestion1, "ListViewAnchor1");
            yield return new JintWinFormsListView(lvQuestion2, "ListViewAnchor2");

            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        /// <summary>
        /// Returns the designer Name, not the caption shown in the title bar.
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Both explicit ShowDialog forms forward to Form.ShowDialog, so scripted display runs the
        /// same Load, Verify and Save path.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        #endregion

        /// <summary>
        /// Each handler repaints only its own list, so a change in one list leaves the other list's
        /// gray row as it is.
        /// </summary>
        private void lvQuestion1_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateListBoxSelectionHighlighting(lvQuestion1);
        }

        private void lvQuestion2_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateListBoxSelectionHighlighting(lvQuestion2);
        }

        /// <summary>
        /// HideSelection is on, so the selection disappears when the list loses focus. The gray
        /// back color keeps the chosen row visible in both lists at once.
        /// </summary>
        private void UpdateListBoxSelectionHighlighting(ListView listView)
        {
            // Every row is visited on each change. SelectedIndexChanged also fires when a row is
            // deselected, so the old row goes back to the window color.
            foreach (ListViewItem item in listView.Items.Cast<ListViewItem>())
            {
                if (item.Selected)
                {
                    item.BackColor = Color.LightGray;
                }
                else
                {
                    item.BackColor = SystemColors.Window;
                }
            }
        }

        #region designer

        /// <summary>
        /// m_oFindQuestion is not held in components. The OK and Cancel handlers dispose it
        /// instead.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Enter runs cmdOK_Click through AcceptButton, and Escape runs cmdCancel_Click through
        /// CancelButton. ControlBox is off, so the title bar has no close box. Both lists have
        /// MultiSelect off, which Verify and Save rely on when they read selection index 0.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ToolTipMain = new ToolTip(components);
            cmdFind1 = new Button();
            cmdFind2 = new Button();
            lvQuestion1 = new ListView();
            _lvQuestion1_ColumnHeader_1 = new ColumnHeader();
            cmdCancel = new Button();
            cmdOK = new Button();
            lvQuestion2 = new ListView();
            _lvQuestion2_ColumnHeader_1 = new ColumnHeader();
            lblInstructions = new Label();
            Label2 = new Label();
            Label1 = new Label();
            SuspendLayout();
            // 
            // cmdFind1
            // 
            cmdFind1.BackColor = SystemColors.Control;
            cmdFind1.Cursor = Cursors.Default;
            cmdFind1.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdFind1.ForeColor = SystemColors.ControlText;
            cmdFind1.Image = Resources.search_16;
            cmdFind1.Location = new Point(227, 33);
            cmdFind1.Name = "cmdFind1";
            cmdFind1.RightToLeft = RightToLeft.No;
            cmdFind1.Size = new Size(22, 22);
            cmdFind1.TabIndex = 19;
            cmdFind1.TextAlign = ContentAlignment.BottomCenter;
            cmdFind1.TextImageRelation = TextImageRelation.ImageAboveText;
            ToolTipMain.SetToolTip(cmdFind1, "Find Question");
            cmdFind1.UseVisualStyleBackColor = true;
            cmdFind1.Click += cmdFind_Click;
            // 
            // cmdFind2
            // 
            cmdFind2.BackColor = SystemColors.Control;
            cmdFind2.Cursor = Cursors.Default;
            cmdFind2.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdFind2.ForeColor = SystemColors.ControlText;
            cmdFind2.Image = Resources.search_16;
            cmdFind2.Location = new Point(481, 33);
            cmdFind2.Name = "cmdFind2";
            cmdFind2.RightToLeft = RightToLeft.No;
            cmdFind2.Size = new Size(22, 22);
            cmdFind2.TabIndex = 20;
            cmdFind2.TextAlign = ContentAlignment.BottomCenter;
            cmdFind2.TextImageRelation = TextImageRelation.ImageAboveText;
            ToolTipMain.SetToolTip(cmdFind2, "Find Question");
            cmdFind2.UseVisualStyleBackColor = true;
            cmdFind2.Click += cmdFind_Click;
            // 
            // lvQuestion1
            // 
            lvQuestion1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lvQuestion1.BackColor = SystemColors.Window;
            lvQuestion1.Columns.AddRange(new[] { _lvQuestion1_ColumnHeader_1 });
            lvQuestion1.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lvQuestion1.ForeColor = SystemColors.WindowText;
            lvQuestion1.FullRowSelect = true;
            lvQuestion1.HeaderStyle = ColumnHeaderStyle.None;
            lvQuestion1.HideSelection = true;
            lvQuestion1.Location = new Point(8, 60);
            lvQuestion1.MultiSelect = false;
            lvQuestion1.Name = "lvQuestion1";
            lvQuestion1.Size = new Size(241, 417);
            lvQuestion1.TabIndex = 2;
            lvQuestion1.UseCompatibleStateImageBehavior = false;
            lvQuestion1.View = View.Details;
            lvQuestion1.SelectedIndexChanged += lvQuestion1_SelectedIndexChanged;
            // 
            // _lvQuestion1_ColumnHeader_1
            // 
            _lvQuestion1_ColumnHeader_1.Width = 220;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.BackColor = SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = SystemColors.ControlText;
            cmdCancel.Location = new Point(416, 492);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new Size(89, 25);
            cmdCancel.TabIndex = 6;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // cmdOK
            // 
            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.BackColor = SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdOK.ForeColor = SystemColors.ControlText;
            cmdOK.Location = new Point(320, 492);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new Size(89, 25);
            cmdOK.TabIndex = 5;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // lvQuestion2
            // 
            lvQuestion2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lvQuestion2.BackColor = SystemColors.Window;
            lvQuestion2.Columns.AddRange(new[] { _lvQuestion2_ColumnHeader_1 });
            lvQuestion2.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lvQuestion2.ForeColor = SystemColors.WindowText;
            lvQuestion2.FullRowSelect = true;
            lvQuestion2.HeaderStyle = ColumnHeaderStyle.None;
            lvQuestion2.HideSelection = true;
            lvQuestion2.Location = new Point(264, 60);
            lvQuestion2.MultiSelect = false;
            lvQuestion2.Name = "lvQuestion2";
            lvQuestion2.Size = new Size(241, 417);
            lvQuestion2.TabIndex = 4;
            lvQuestion2.UseCompatibleStateImageBehavior = false;
            lvQuestion2.View = View.Details;
            lvQuestion2.SelectedIndexChanged += lvQuestion2_SelectedIndexChanged;
            // 
            // _lvQuestion2_ColumnHeader_1
            // 
            _lvQuestion2_ColumnHeader_1.Width = 220;
            // 
            // lblInstructions
            // 
            lblInstructions.BackColor = SystemColors.Control;
            lblInstructions.Cursor = Cursors.Default;
            lblInstructions.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblInstructions.ForeColor = SystemColors.ControlText;
            lblInstructions.Location = new Point(8, 8);
            lblInstructions.Name = "lblInstructions";
            lblInstructions.RightToLeft = RightToLeft.No;
            lblInstructions.Size = new Size(497, 17);
            lblInstructions.TabIndex = 0;
            lblInstructions.Text = "Please select the questions to be randomized:";
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.BackColor = SystemColors.Control;
            Label2.Cursor = Cursors.Default;
            Label2.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label2.ForeColor = SystemColors.ControlText;
            Label2.Location = new Point(264, 40);
            Label2.Name = "Label2";
            Label2.RightToLeft = RightToLeft.No;
            Label2.Size = new Size(98, 13);
            Label2.TabIndex = 3;
            Label2.Text = "Anchor Question 2:";
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.BackColor = SystemColors.Control;
            Label1.Cursor = Cursors.Default;
            Label1.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label1.ForeColor = SystemColors.ControlText;
            Label1.Location = new Point(8, 40);
            Label1.Name = "Label1";
            Label1.RightToLeft = RightToLeft.No;
            Label1.Size = new Size(98, 13);
            Label1.TabIndex = 1;
            Label1.Text = "Anchor Question 1:";
            // 
            // frmChooseRandomQuestions
            // 
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new Size(515, 527);
            ControlBox = false;
            Controls.Add(cmdFind2);
            Controls.Add(cmdFind1);
            Controls.Add(lvQuestion1);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(lvQuestion2);
            Controls.Add(lblInstructions);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Cursor = Cursors.Default;
            Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "frmChooseRandomQuestions";
            RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Randomize Questions";
            Load += frmChooseRandomQuestions_Load;
            HelpRequested += frmChooseRandomQuestions_HelpRequested;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
