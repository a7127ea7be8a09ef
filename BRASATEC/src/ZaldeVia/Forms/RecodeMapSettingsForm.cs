/*
 * Lets the user edit one recode map: its name, its comment, the Other Specify and None of the
 * Above substitute values, and per-item recode values for lists and for questions that override
 * them. Load builds a tree with a Global List Recode branch of lists and a Question Specific
 * Override branch of questions, tagging each selectable leaf with a RecodeLookup. Selecting a leaf
 * fills the three-column grid from RecodeMap.GetRecodeValue. Grid edits, deletes, pastes, Clear
 * and the two checkboxes write into the shared RecodeMap at once, while the name and comment are
 * written only by OK after Verify passes. Tree images mark which nodes hold recodes and are
 * recomputed upward through each node's ancestors; Initialize must run before the form loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using FarPoint.Win.Spread.Model;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class RecodeMapSettingsForm : BRASATECMemoryForm
    {
        /// <summary>
        /// Grid column indexes. A row's index is also the item's zero-based index in the selected
        /// list, and the List Value column shows that index plus one.
        /// </summary>
        private const Int32 m_iRecodeCol = 0;
        private const Int32 m_iListValueCol = 1;
        private const Int32 m_iListLabelCol = 2;

        private const String m_strExpandedKey = "recodelistsexpanded";

        /// <summary>
        /// Image indexes into the tree's image list, keyed grey.ico at 0 and red16.ico at 1. Index
        /// 1 marks a node that holds a counted recode, or whose descendants do.
        /// </summary>
        private const Int32 m_lNoRecodeIndex = 0;
        private const Int32 m_lRecodeIndex = 1;

        /// <summary>
        /// Tag of each selectable tree node, giving the keys passed to RecodeMap. A global list
        /// node uses the list name as both keys; a question node uses the parent list name and the
        /// question name. Root nodes and grid question nodes carry no tag.
        /// </summary>
        private class RecodeLookup
        {
            public String ListKey { get; set; }
            public String QuestionKey { get; set; }
            public PredefinedList ParentList { get; set; }
        }
        /// <summary>
        /// Names checked by Verify. The map's own current name must be absent from this set, or the
        /// name can't be kept on OK.
        /// </summary>
        public HashSet<String> UsedRecodeNames { get; set; }
        public RecodeMap RecodeMap { get; set; }
        /// <summary>
        /// True during Load, so handlers fired by filling the tree and setting the checkboxes do
        /// nothing.
        /// </summary>
        private Boolean m_bInitializing = false;
        /// <summary>
        /// FullPath strings of the nodes to expand on load. The set starts empty, so nothing
        /// expands when no settings are present.
        /// </summary>
        private HashSet<String> m_oExpandedNodes = new HashSet<string>();
        public RecodeMapSettingsForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets the map to edit and the names other maps already use. The tree shows the lists and
        /// questions of the open study, which the project copy the caller passes mirrors.
        /// </summary>
        public void Initialize(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, HashSet<String> usedRecodeNames, RecodeMap recodeMap)
        {
            // Load reads RecodeMap and Verify reads UsedRecodeNames, so this must be called before
            // the form is shown.
            UsedRecodeNames = usedRecodeNames;
            RecodeMap = recodeMap;
        }
        protected override void LoadWinProperties()
        {
            base.LoadWinProperties();
            if (GlobalVariablesSingleton.FormSettings != null)
            {
                // Reads the paths SaveWinProperties wrote under the form name plus this suffix, or
                // an empty array when none are stored.
                String[] astrs = GlobalVariablesSingleton.FormSettings.GetSetting(this.Name + ".recodelistsexpanded", new String[0]);
                m_oExpandedNodes = new HashSet<string>(astrs);
            }
        }
        protected override void SaveWinProperties()
        {
            base.SaveWinProperties();	
            // Reloads the settings store before setting this one key and saving it.
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting(this.Name + ".recodelistsexpanded", this.GetExpandedNodes().ToArray());
            GlobalVariablesSingleton.FormSettings.Save();
        }
        private List<String> GetExpandedNodes()
        {
            // Depth-first walk from the two roots Load adds, so both must be present. Each
            // expanded node adds its FullPath; with the tree's default separator a grid question
            // comes out as e.g. "Question Specific Override\Q7". Order doesn't matter, since the
            // paths go into a set on load.
            Stack<TreeNode> stackTodo = new Stack<TreeNode>();
            List<String> lstRet = new List<string>();
            stackTodo.Push(tvRecode.Nodes[0]);
            stackTodo.Push(tvRecode.Nodes[1]);
            while (stackTodo.Count > 0)
            {
                TreeNode n = stackTodo.Pop();
                if (n.IsExpanded)
                {
                    lstRet.Add(n.FullPath);
                }
                foreach (TreeNode nSub in n.Nodes)
                {
                    stackTodo.Push(nSub);
                }
            }
            return lstRet;
        }
        private Boolean Verify()
        {
            // Blank or whitespace-only names are refused. Focus returns to the name box so the
            // user can fix it while the dialog stays open.
            if (String.IsNullOrWhiteSpace(txtRecodeName.Text))
            {
                MessageBox.Show(this, "Recode Map Name cannot be empty.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtRecodeName.Focus();
                return false;
            }
            // The trimmed name is checked, so " Map1 " clashes with "Map1". Whether case matters
            // depends on the comparer of the set the caller passed.
            if (UsedRecodeNames.Contains(txtRecodeName.Text.Trim()))
            {
                MessageBox.Show(this, "'" + txtRecodeName.Text + "' is already in use. Please choose a different name.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtRecodeName.Focus();
                return false;
            }
            return true;
        }
        private void Save()
        {
            // Recode values and the two substitute settings are written into RecodeMap while the
            // user edits, so only the name and comment wait for OK.
            RecodeMap.Name = txtRecodeName.Text.Trim();		
            RecodeMap.Comment = txtComment.Text.Trim();
        }
        private void RefreshTable(TreeNode node)
        {
            // Enabled here because a tagged node is selected; AfterSelect disables them again for
            // untagged nodes.
            cmdCopy.Enabled = true;
            cmdPaste.Enabled = true;
            cmdClear.Enabled = true;
            // Reads the tag from the selected node rather than from the node argument; when called
            // from AfterSelect the two are the same node.
            RecodeLookup recodeLookup = (RecodeLookup)tvRecode.SelectedNode.Tag;
            tvRecode.BeginUpdate();
            lblListNameText.Text = recodeLookup.ListKey;
            // Row c holds item c of the list, so the rows are rebuilt whenever the selection
            // changes.
            fpRecodedValues_Sheet.Rows.Clear();
            fpRecodedValues_Sheet.RowCount = recodeLookup.ParentList.Count;
            RecodeMap.Recoding recoded = null;
            // The node starts as no-recode and is raised to recode by any row that counts, after
            // which its ancestors are recomputed.
            SetTreeNodeImage(node, m_lNoRecodeIndex);
            SetParentImages(node.Parent);
            // In an override context a List-type value is shown grey and does not mark the node;
            // only Question-type values do. Example: on a question node, item 2 of type List with
            // value 5 shows 5 in grey, while a Question-type value on item 3 turns that row black
            // and gives the node the recode image.
            Boolean bIsOverride = IsQuestionOverride(node);
            for (Int32 c = 0; c < recodeLookup.ParentList.Count; c++)
            {
                fpRecodedValues_Sheet.Cells[c, m_iListLabelCol].Value = recodeLookup.ParentList[c].FriendlyLabelOrDisplayTextIfNone;
                fpRecodedValues_Sheet.Cells[c, m_iListValueCol].Value = c + 1;
                recoded = RecodeMap.GetRecodeValue(recodeLookup.ParentList, recodeLookup.QuestionKey, c);
                fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].Value = recoded.RecodeValue;
                switch (recoded.RecodeType)
                {
                    // Grey marks a value that resolves from a default or a substitute setting
                    // rather than from a stored recode.
                    case ExportRecodeValue.NoRecode:
                    case ExportRecodeValue.OtherSpecify:
                    case ExportRecodeValue.NoneOfTheAbove:
                        fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].ForeColor = SystemColors.ControlDark;
                        break;
                    case ExportRecodeValue.List:
                        if (bIsOverride)
                        {
                            fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].ForeColor = SystemColors.ControlDark;
                        }
                        else
                        {
                            fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].ForeColor = Color.Black;
                            SetTreeNodeImage(node, m_lRecodeIndex);
                            SetParentImages(node.Parent);
                        }
                        break;
                    case ExportRecodeValue.Question:
                        fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].ForeColor = Color.Black;
                        SetTreeNodeImage(node, m_lRecodeIndex);
                        SetParentImages(node.Parent);
                        break;
                }
            }
            tvRecode.EndUpdate();
        }
        private void UpdateOSorNOTA(ExportRecodeValue enumValue, Predicate<ListItem> predicate, Boolean bChecked)
        {
            // Returns when nothing or an untagged node is selected, which also covers the calls
            // made from Load before any selection exists.
            if (tvRecode.SelectedNode == null || tvRecode.SelectedNode.Tag == null)
            {
                return;
            }
            RecodeLookup recodeLookup = (RecodeLookup)tvRecode.SelectedNode.Tag;
            for (Int32 c = 0; c < recodeLookup.ParentList.Count; c++)
            {
                // The predicate picks the affected items, respondent-specify or exclusive ones.
                // The caller has already updated RecodeMap, so GetRecodeValue resolves with the
                // new setting.
                if (predicate(recodeLookup.ParentList[c]))
                {
                    RecodeMap.Recoding recodeValue = RecodeMap.GetRecodeValue(recodeLookup.ParentList, recodeLookup.QuestionKey, c);
                    // When the setting is on, only rows whose resolved type is enumValue change,
                    // so a row with its own recode keeps it. When it is off, every matching row is
                    // refreshed to whatever it now resolves to. Cell colour is left as it was.
                    if (bChecked)
                    {
                        if (recodeValue.RecodeType == enumValue)
                        {
                            fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].Value = recodeValue.RecodeValue;
                        }
                    }
                    else
                    {
                        fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].Value = recodeValue.RecodeValue;
                    }
                }
            }
        }
        private static Boolean IsQuestionOverride(TreeNode node)
        {
            // True for every node whose parent isn't the global root. That covers "Q5" under the
            // override root, and also a list node under a grid question whose parent text is the
            // question name. The parent must not be null, so root nodes can't be passed.
            return node.Parent.Text == "Question Specific Override" || node.Parent.Text != "Global List Recode";
        }
        private void SetTreeNodeChangeImage(TreeNode oNode)
        {
            RecodeLookup recodeLookup = (RecodeLookup)oNode.Tag;
            Boolean changed = false;
            Boolean bIsOverride = IsQuestionOverride(oNode);
            // Stops at the first row that counts as a recode. A List-type value counts only under
            // the global root; a Question-type value always counts.
            for (Int32 c = 0; c < recodeLookup.ParentList.Count && !changed; c++)
            {
                switch (RecodeMap.GetRecodeValue(recodeLookup.ParentList, recodeLookup.QuestionKey, c).RecodeType)
                {
                    case ExportRecodeValue.List:
                        changed = !bIsOverride;
                        break;
                    case ExportRecodeValue.Question:
                        changed = true;
                        break;
                }
            }
            tvRecode.BeginUpdate();
            if (changed)
            {
                SetTreeNodeImage(oNode, m_lRecodeIndex);
            }
            else
            {
                SetTreeNodeImage(oNode, m_lNoRecodeIndex);
            }
            // Ancestors are recomputed after the node changes, since their image depends on their
            // children.
            SetParentImages(oNode.Parent);
            tvRecode.EndUpdate();
        }
        private static void SetTreeNodeImage(TreeNode node, Int32 iIndex)
        {
            node.ImageIndex = iIndex;
            node.SelectedImageIndex = iIndex;
        }
        private static void SetParentImages(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            // The ancestor is reset, then raised if any direct child shows the recode image, and
            // this repeats up to the root. Example: a grid question with one marked list child is
            // marked, and so is the override root above it.
            node.ImageIndex = m_lNoRecodeIndex;
            if (node.Nodes.Cast<TreeNode>().Any(subNode => subNode.ImageIndex == m_lRecodeIndex))
            {
                SetTreeNodeImage(node, m_lRecodeIndex);
            }
            SetParentImages(node.Parent);
        }
        private void RecodeMapSettingsForm_Load(object sender, EventArgs e)
        {
            // Setting the checkboxes below fires CheckedChanged, and adding nodes can fire
            // AfterSelect; the flag makes both return until the tree is built.
            m_bInitializing = true;
            tvRecode.BeginUpdate();
            // Columns 1 and 2 are locked in the designer; the tint shows them as read-only.
            fpRecodedValues_Sheet.Columns[m_iListValueCol].BackColor = Color.FromArgb(222, 229, 239);
            fpRecodedValues_Sheet.Columns[m_iListLabelCol].BackColor = Color.FromArgb(222, 229, 239);
            // F2 starts editing and Enter moves down a row. Both keys work when the grid has focus
            // and when a child of it does, such as an open cell editor.
            FarPoint.Win.Spread.InputMap im = fpRecodedValues.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused);
            im.Put(new FarPoint.Win.Spread.Keystroke(Keys.F2, Keys.None), FarPoint.Win.Spread.SpreadActions.StartEditing);
            im.Put(new FarPoint.Win.Spread.Keystroke(Keys.Return, Keys.None), FarPoint.Win.Spread.SpreadActions.MoveToNextRow);
            FarPoint.Win.Spread.InputMap imEnabled = fpRecodedValues.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused);
            imEnabled.Put(new FarPoint.Win.Spread.Keystroke(Keys.F2, Keys.None), FarPoint.Win.Spread.SpreadActions.StartEditing);
            imEnabled.Put(new FarPoint.Win.Spread.Keystroke(Keys.Return, Keys.None), FarPoint.Win.Spread.SpreadActions.MoveToNextRow);
            txtRecodeName.Text = RecodeMap.Name;
            txtComment.Text = RecodeMap.Comment;
            chkOtherSpecify.Checked = RecodeMap.UseOtherSpecify;
            txtOtherSpecify.TextAsLong = RecodeMap.OtherSpecify;
            chkNoneoftheAbove.Checked = RecodeMap.UseNoneoftheAbove;
            txtNoneoftheAbove.TextAsLong = RecodeMap.NoneoftheAbove;
            TreeNode globalListRecodeNode = tvRecode.Nodes.Add("Global List Recode");
            ListManager lm = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            PredefinedList parent = null;
            // Constructed lists get no node. A predefined list gets one keyed by its own name for
            // both list and question.
            for (Int32 c = 0; c < lm.Count; c++)
            {
                IQList l = lm[c];
                switch (l.ListType)
                {
                    case QListType.Constructed:
                        continue;
                    case QListType.Predefined:
                        parent = (PredefinedList)l;
                        break;
                }
                TreeNode groupNode = globalListRecodeNode.Nodes.Add(l.Name);
                groupNode.Tag = new RecodeLookup { ListKey = l.Name, QuestionKey = l.Name, ParentList = parent };
                SetTreeNodeChangeImage(groupNode);
            }
            if (m_oExpandedNodes.Contains(globalListRecodeNode.FullPath))
            {
                globalListRecodeNode.Expand();
            }
            TreeNode questionOverideNode = tvRecode.Nodes.Add("Question Specific Override");
            QuestionManager qm = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
            TreeNode questionNode = null;
            HashSet<string> oIgnoreLists = new HashSet<string>();
            for (Int32 c = 0; c < qm.Count; c++)
            {
                switch (qm[c].QuestionType)
                {
                    case QuestionType.Select:
                    case QuestionType.Ranking:
                    case QuestionType.ConstantSum:
                        // Single-list question types use only their first used list. A question
                        // whose first list name is null, or whose list has no parent list, gets no
                        // node.
                        String strListName = ((IQListQuestion)qm[c]).GetUsedLists().ElementAt(0);
                        if (strListName == null)
                        {
                            continue;
                        }
                        parent = lm.GetParentListByName(strListName);
                        if (parent == null)
                        {
                            continue;
                        }
                        // The node text is the question name, while ListKey is the parent list's
                        // name.
                        questionNode = questionOverideNode.Nodes.Add(qm[c].Name);
                        questionNode.Tag = new RecodeLookup { ListKey = parent.Name, QuestionKey = qm[c].Name, ParentList = parent };
                        SetTreeNodeChangeImage(questionNode);
                        break;
                    case QuestionType.SemanticDifferential:
                        // The set is reused across questions. Only semantic differential
                        // questions fill it, and the grid case clears it after reading it.
                        oIgnoreLists.Clear();
                        SemanticDiffQuestion sdq = (SemanticDiffQuestion)qm[c];
                        if (sdq.RightSideList != null)
                        {
                            oIgnoreLists.Add(sdq.RightSideList);
                        }
                        goto case QuestionType.Grid;
                    case QuestionType.Grid:
                        // Each list that is neither null nor ignored is resolved to its parent
                        // list, and the first one that fails ends the loop. listIdxs keeps each
                        // resolved list's position in lUsedLists, so the child node is named by
                        // the list the question uses.
                        List<string> lUsedLists = ((IQListQuestion)qm[c]).GetUsedLists().ToList();
                        List<PredefinedList> predefinedLists = new List<PredefinedList>();
                        List<int> listIdxs = new List<int>();
                        foreach (var oIndList in lUsedLists.Select((s, idx) => new { Name = s, Index = idx }).Where(a => a.Name != null && !oIgnoreLists.Contains(a.Name)))
                        {
                            parent = lm.GetParentListByName(oIndList.Name);
                            if (parent == null)
                            {
                                break;
                            }
                            predefinedLists.Add(parent);
                            listIdxs.Add(oIndList.Index);
                        }
                        // A node is added only when every used list was resolved or ignored.
                        // Example: a grid using [Rows, Cols], both resolved, gives 2 + 0 == 2 and
                        // a node with two children. With Cols unresolved, or with [Rows, null],
                        // the sum is 1 and no node is added. A semantic differential using [Left,
                        // Right] with Right ignored gives 1 + 1 == 2.
                        if (predefinedLists.Count + oIgnoreLists.Count == lUsedLists.Count)
                        {
                            questionNode = questionOverideNode.Nodes.Add(qm[c].Name);
                            for (Int32 pred = 0; pred < predefinedLists.Count; pred++)
                            {
                                TreeNode l = questionNode.Nodes.Add(lUsedLists[listIdxs[pred]]);
                                l.Tag = new RecodeLookup { ListKey = predefinedLists[pred].Name, QuestionKey = qm[c].Name, ParentList = predefinedLists[pred] };
                                SetTreeNodeChangeImage(l);
                            }
                            // Grid question nodes and the two roots are the only nodes with
                            // children, so these are the ones whose expansion is restored.
                            if (m_oExpandedNodes.Contains(questionNode.FullPath))
                            {
                                questionNode.Expand();
                            }
                        }
                        oIgnoreLists.Clear();
                        break;
                }
            }
            if (m_oExpandedNodes.Contains(questionOverideNode.FullPath))
            {
                questionOverideNode.Expand();
            }
            tvRecode.EndUpdate();
            // The label and checkboxes auto-size, so each text box is placed 15 pixels past the
            // control before it.
            txtRecodeName.Left = lblRecodeName.Right + 15;
            txtOtherSpecify.Left = chkOtherSpecify.Right + 15;
            txtNoneoftheAbove.Left = chkNoneoftheAbove.Right + 15;
            // With the flag cleared, running both handlers pushes the loaded checkbox states into
            // RecodeMap and enables or disables the value boxes. This is needed because the events
            // fired above were ignored.
            m_bInitializing = false;
            chkOtherSpecify_CheckedChanged(null, null);
            chkNoneoftheAbove_CheckedChanged(null, null);
        }
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // On failure DialogResult stays unset, so the dialog remains open for correction.
            if (!Verify())
            {
                return;
            }
            Save();
            // cmdOK has no DialogResult of its own in the designer; setting it here closes the
            // modal dialog.
            this.DialogResult = DialogResult.OK;
        }
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // This button is also the form's CancelButton, so Esc reaches the same result.
            this.DialogResult = DialogResult.Cancel;
        }
        private void cmdClear_Click(object sender, EventArgs e)
        {
            // The button is enabled only after RefreshTable, so the selected node has a tag here.
            RecodeLookup recodeLookup = (RecodeLookup)tvRecode.SelectedNode.Tag;
            PredefinedList predefinedList = recodeLookup.ParentList;
            for (Int32 c = 0; c < predefinedList.Count; c++)
            {
                // Each item's stored recode is removed under the lookup's keys. The cell is then
                // refilled with the value the item now resolves to, shown grey.
                RecodeMap.RemoveRecodeValue(recodeLookup.ListKey, recodeLookup.QuestionKey, c);
                fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].Value = RecodeMap.GetRecodeValue(predefinedList, recodeLookup.QuestionKey, c).RecodeValue;
                fpRecodedValues_Sheet.Cells[c, m_iRecodeCol].ForeColor = SystemColors.ControlDark;
            }
            SetTreeNodeImage(tvRecode.SelectedNode, m_lNoRecodeIndex);
            SetParentImages(tvRecode.SelectedNode.Parent);
        }
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            // With no rows, whether from an untagged node or an empty list, the buttons just beep.
            if (fpRecodedValues_Sheet.RowCount == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            // The paste raises ClipboardPasted, which forwards each pasted recode cell to
            // fpRecodedValues_Change.
            fpRecodedValues_Sheet.ClipboardPaste();
        }
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (fpRecodedValues_Sheet.RowCount == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            fpRecodedValues_Sheet.ClipboardCopy();
        }
        private void fpRecodedValues_Change(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
        {
            RecodeLookup recodeLookup = (RecodeLookup)tvRecode.SelectedNode.Tag;
            // A pasted range can reach past the grid, so cells outside it are ignored.
            if (e.Row >= fpRecodedValues_Sheet.RowCount || e.Column >= fpRecodedValues_Sheet.ColumnCount)
            {
                return;
            }
            // An emptied cell removes the stored recode and shows the resolved fallback in grey;
            // any other value is converted and stored. The recode column's cell type limits values
            // to ±999,999,999, which fits in Int32. The row index is the item index, matching how
            // RefreshTable laid out the rows.
            if (fpRecodedValues_Sheet.Cells[e.Row, e.Column].Value == null)
            {
                fpRecodedValues_Sheet.Cells[e.Row, e.Column].ForeColor = SystemColors.ControlDark;
                RecodeMap.RemoveRecodeValue(recodeLookup.ListKey, recodeLookup.QuestionKey, e.Row);
                RecodeMap.Recoding recodeValue = RecodeMap.GetRecodeValue(recodeLookup.ParentList, recodeLookup.QuestionKey, e.Row);
                fpRecodedValues_Sheet.Cells[e.Row, e.Column].Value = recodeValue.RecodeValue;
            }
            else
            {
                Int32 iTempValue = Convert.ToInt32(fpRecodedValues_Sheet.Cells[e.Row, e.Column].Value);
                fpRecodedValues_Sheet.Cells[e.Row, e.Column].ForeColor = Color.Black;
                RecodeMap.SetRecodeValue(recodeLookup.ListKey, recodeLookup.QuestionKey, e.Row, iTempValue);
            }
            // The node's image and its ancestors' are recomputed from RecodeMap after each change.
            SetTreeNodeChangeImage(tvRecode.SelectedNode);
        }
        private void tvRecode_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_bInitializing)
            {
                return;
            }
            if (e.Node == null)
            {
                return;
            }
            // Root nodes and grid question nodes have no tag, so the grid is emptied and the
            // buttons are disabled.
            if (e.Node.Tag == null)
            {
                lblListNameText.Text = "";
                fpRecodedValues_Sheet.RowCount = 0;
                cmdCopy.Enabled = false;
                cmdPaste.Enabled = false;
                cmdClear.Enabled = false;
                return;
            }
            RefreshTable(e.Node);
        }
        private void chkOtherSpecify_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bInitializing)
            {
                return;
            }
            // RecodeMap is updated before UpdateOSorNOTA so the grid shows values resolved with
            // the new setting. The value box is enabled only while the setting is on.
            RecodeMap.UseOtherSpecify = chkOtherSpecify.Checked;
            RecodeMap.OtherSpecify = txtOtherSpecify.TextAsLong;
            txtOtherSpecify.Enabled = chkOtherSpecify.Checked;
            UpdateOSorNOTA(ExportRecodeValue.OtherSpecify, x => x.IsRespondentSpecify, chkOtherSpecify.Checked);
        }
        private void chkNoneoftheAbove_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bInitializing)
            {
                return;
            }
            RecodeMap.UseNoneoftheAbove = chkNoneoftheAbove.Checked;
            RecodeMap.NoneoftheAbove = txtNoneoftheAbove.TextAsLong;
            txtNoneoftheAbove.Enabled = chkNoneoftheAbove.Checked;
            UpdateOSorNOTA(ExportRecodeValue.NoneOfTheAbove, x => x.IsExclusive, chkNoneoftheAbove.Checked);
        }
        private void txtOtherSpecify_Leave(object sender, EventArgs e)
        {
            // When focus is moving to Cancel, validation is skipped so the dialog can be cancelled
            // with an out-of-range value in the box.
            IntPtr handle = NativeMethods.GetFocus();
            if (handle != IntPtr.Zero && Control.FromHandle(handle) == cmdCancel)
            {
                return;
            }
            // The value is checked only while the setting is on, and the range matches the grid's
            // recode column limits. A bad value keeps focus in the box and leaves RecodeMap
            // unchanged.
            if (chkOtherSpecify.Checked)
            {
                if (txtOtherSpecify.VerifyBetween("Other Specify", -9.99999999E+8, 9.99999999E+8))
				{
                    RecodeMap.OtherSpecify = txtOtherSpecify.TextAsLong;
                    UpdateOSorNOTA(ExportRecodeValue.OtherSpecify, x => x.IsRespondentSpecify, chkOtherSpecify.Checked);
                }
				else
				{
					txtOtherSpecify.Focus();
				}
            }
        }
        private void txtNoneoftheAbove_Leave(object sender, EventArgs e)
        {
            // Same steps as txtOtherSpecify_Leave, applied to exclusive items.
            IntPtr handle = NativeMethods.GetFocus();
            if (handle != IntPtr.Zero && Control.FromHandle(handle) == cmdCancel)
            {
                return;
            }
            if (chkNoneoftheAbove.Checked)
            {
                if (txtNoneoftheAbove.VerifyBetween("None of the Above", -9.99999999E+8, 9.99999999E+8))
                {
                    RecodeMap.NoneoftheAbove = txtNoneoftheAbove.TextAsLong;
                    UpdateOSorNOTA(ExportRecodeValue.NoneOfTheAbove, x => x.IsExclusive, chkNoneoftheAbove.Checked);
                }
				else
				{
					txtNoneoftheAbove.Focus();
				}
            }
        }
        private void fpRecodedValues_ClipboardPasted(object sender, FarPoint.Win.Spread.ClipboardPastedEventArgs e)
        {
            // Only cells in the recode column are forwarded, with absolute indexes. Example: a
            // paste at row 2, column 0 spanning 3 rows and 2 columns calls the change handler for
            // rows 2, 3 and 4 of column 0. A paste starting at column 1 forwards nothing.
            for (Int32 c = 0; c < e.CellRange.RowCount; c++)
            {
                for (Int32 cc = 0; cc < e.CellRange.ColumnCount; cc++)
                {
                    if (cc + e.CellRange.Column == m_iRecodeCol)
                    {
                        // The ChangeEventArgs view is null because the handler reads only Row and
                        // Column.
                        fpRecodedValues_Change(sender, new FarPoint.Win.Spread.ChangeEventArgs(null, c + e.CellRange.Row, cc + e.CellRange.Column));
                    }
                }
            }
        }
        private void fpRecodedValues_EditModeOn(object sender, EventArgs e)
        {
            // A value typed into a cell is an explicit recode, so it is shown in black like a
            // stored recode rather than in the grey of a fallback value.
            fpRecodedValues_Sheet.Cells[fpRecodedValues_Sheet.ActiveRowIndex, fpRecodedValues_Sheet.ActiveColumnIndex].ForeColor = Color.Black;
        }
        private void fpRecodedValues_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                // A selection counts when it starts in the recode column. A RowCount of -1 means
                // the whole column is selected, so every row is added.
                CellRange[] selectedRanges = fpRecodedValues_Sheet.GetSelections();
                // The sorted set drops rows shared by overlapping selections. Rows 1 to 3 and 2 to
                // 4 give 1, 2, 3, 4, each cleared once.
                SortedSet<Int32> set = new SortedSet<int>();
                foreach (CellRange selection in selectedRanges)
                {
                    if (selection.Column == m_iRecodeCol)
                    {
                        if (selection.RowCount == -1)
                        {
                            for (Int32 c = 0; c < fpRecodedValues_Sheet.RowCount; c++)
                            {
                                set.Add(c);
                            }
                        }
                        else
                        {
                            for (Int32 c = 0; c < selection.RowCount; c++)
                            {
                                set.Add(c + selection.Row);
                            }
                        }
                    }
                }
                foreach (Int32 i in set)
                {
                    // Clearing the cell and then calling the change handler removes the stored
                    // recode and shows the resolved fallback, just as emptying a cell by hand
                    // does.
                    fpRecodedValues_Sheet.SetValue(i, m_iRecodeCol, null);
                    fpRecodedValues_Change(sender, new FarPoint.Win.Spread.ChangeEventArgs(null, i, m_iRecodeCol));
                }
            }
        }
    }
}
