/*
 * Lets the user pick one data field as the respondent numbering field, and shows the same fields
 * three ways: in upload (study) order, in natural name order, and in a category tree. The caller
 * sets UploadSymbols, DataFields, DataInfo, Categories and, if it has one, the current
 * RespondentNumbering before the form loads. On load a synthetic sequential-number column is
 * inserted, all three views are built, and each preselects the current field. A selection in any
 * view goes through SyncViews, which mirrors it in the other two while m_bIgnoreEvents mutes the
 * change events this raises. The view combo switches the visible page, and its index is stored in
 * the form settings. OK writes the study-order selection back to RespondentNumbering.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    public class RespondentNumberingForm : BRASATECMemoryForm
    {
        /// <summary>
        /// Key suffix joined to the form Name for the stored view index; a form named
        /// "RespondentNumberingForm" stores it under "RespondentNumberingForm.respnumoption".
        /// </summary>
        private const String m_strNumberingOption = "respnumoption";
        /// <summary>
        /// True only around programmatic selections; each selection handler returns at once while
        /// it is set.
        /// </summary>
        private bool m_bIgnoreEvents;
        /// <summary>
        /// Study-order items, in the same order as the rows of lvQuestionnaire; SyncViews and the
        /// preselection search this array rather than the control.
        /// </summary>
        private ListViewItem[] m_questionnaireItems;
        /// <summary>
        /// Natural-order items; the find dialog also takes its list of field names from here.
        /// </summary>
        private ListViewItem[] m_alphaItems;

        private System.ComponentModel.IContainer components;
        private MultiPanel multiPanel;
        private MultiPanelPage panelQuestionnaire;
        private MultiPanelPage panelAlpha;
        private MultiPanelPage panelCategory;
        private ListView lvQuestionnaire;
        private ColumnHeader lvQuestionnaireNameColumn;
        private ColumnHeader lvQuestionnaireTypeColumn;
        private ColumnHeader lvQuestionnaireDataColumn;
        private ListView lvAlpha;
        private ColumnHeader lvAlphaNameColumn;
        private ColumnHeader lvAlphaTypeColumn;
        private ColumnHeader lvAlphaDataColumn;
        private TreeView tvCategory;
        private Button cmdCancel;
        private Button cmdOK;
        private Label lblView;
        private ComboBox cboView;
        public Button cmdFind;
        /// <summary>
        /// Upload symbols in upload order; their positions decide the order of the study-order
        /// list.
        /// </summary>
        public IList<UploadSymbol> UploadSymbols { private get; set; }
        /// <summary>
        /// Must be set before the form loads; both list loaders size their item arrays from its
        /// Count.
        /// </summary>
        public List<DataColumn> DataFields { private get; set; }
        /// <summary>
        /// Keyed by column name; a missing key or a null Owner makes a field show "Unknown" with a
        /// type label taken from its DataColumn.
        /// </summary>
        public Dictionary<String, DataInfo> DataInfo { private get; set; }
        /// <summary>
        /// Only the child nodes of this root are copied into the category tree; the root itself is
        /// not shown.
        /// </summary>
        public TreeNode Categories { private get; set; }
        /// <summary>
        /// In: the field to preselect. Out: the field chosen when OK is pressed. Cancel leaves it
        /// unchanged, because only Save writes it.
        /// </summary>
        public String RespondentNumbering { get; set; }

        public RespondentNumberingForm()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A stored index of 0 selects the study-order view. Assigning SelectedIndex raises the
        /// view-change handler when the value changes, and that handler swaps the visible page.
        /// </summary>
        protected override void LoadWinProperties()
        {
            if (GlobalVariablesSingleton.FormSettings != null)
            {
                // Load the view selection
                cboView.SelectedIndex = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + m_strNumberingOption, 0);
            }
        }

        /// <summary>
        /// Writes the view index under the same key that LoadWinProperties reads.
        /// </summary>
        protected override void SaveWinProperties()
        {
            // The settings are reloaded before the write so values saved by other forms are kept.
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + m_strNumberingOption, cboView.SelectedIndex);
            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Builds the Type column text from the field's database metadata: Text for strings,
        /// Integer for the four integer types, and Decimal for any other type.
        /// </summary>
        private static string DataTypeLabel(DataInfo oInfo)
        {
            var strLabel = "";
            // The "Unique " prefix is set first and the type name is appended after it, for
            // example "Unique Integer".
            if (oInfo.DBInfo.Unique) strLabel = "Unique ";
            if (oInfo.DBInfo.DataType == typeof(string)) strLabel += "Text";
            else if (oInfo.DBInfo.DataType == typeof(bool))
            {
                // With value labels a boolean shows them joined, such as "No/Yes"; without them it
                // shows "Binary".
                if (oInfo.Owner.GetValueLabels(oInfo.Name) != null)
                    strLabel += string.Join("/", oInfo.Owner.GetValueLabels(oInfo.Name).Select(vl => vl.Label));
                else
                    strLabel += "Binary";
            }
            else if (oInfo.DBInfo.DataType == typeof(long) || oInfo.DBInfo.DataType == typeof(int) || oInfo.DBInfo.DataType == typeof(ulong) || oInfo.DBInfo.DataType == typeof(uint)) strLabel += "Integer";
            else strLabel += "Decimal";
            return strLabel;
        }

        /// <summary>
        /// Fallback label used when a field has no DataInfo with an owner. Unlike the other
        /// overload, bool maps to Integer here. The synthetic long column gets "Integer", or
        /// "Unique Integer" when its Unique flag is set.
        /// </summary>
        private static string DataTypeLabel(DataColumn oColumn)
        {
            var strLabel = "";
            if (oColumn.Unique) strLabel = "Unique ";
            if (oColumn.DataType == typeof(string)) strLabel += "Text";
            else if (oColumn.DataType == typeof(bool) || oColumn.DataType == typeof(long) || oColumn.DataType == typeof(int) || oColumn.DataType == typeof(uint) || oColumn.DataType == typeof(ulong)) strLabel += "Integer";
            else strLabel += "Decimal";
            return strLabel;
        }

        /// <summary>
        /// Fills the study-order list. Fields with an upload position come first, sorted by that
        /// position, and the remaining fields follow in DataFields order. It then preselects
        /// RespondentNumbering. Example: fields B, X, A with symbols A, B give A, B, X.
        /// </summary>
        private void LoadQuestionnaireListView()
        {
            // Page-time symbols are left out of the order map, so their columns fall through to
            // the leftovers and are listed after all ordered fields. Example: symbols A,
            // sys_pagetime_1, B give A=1 and B=2.
            Dictionary<string, int> oUploadOrder = UploadSymbols.Where(x => !x.Name.StartsWith("sys_pagetime_")).Select((u, i) => new { U = u, I = i + 1 }).ToDictionary(x => x.U.Name, y => y.I);
            // Order 0 puts this synthetic field ahead of every upload symbol, whose positions
            // start at 1. Add throws if an upload symbol already has this name, and ToDictionary
            // throws on duplicate symbol names.
            oUploadOrder.Add("sys_SequentialRespNum", 0); 
            // Only fields that have an upload position are placed here.
            var oSortedFields = DataFields.Where(u => oUploadOrder.ContainsKey(u.ColumnName)).OrderBy(u => oUploadOrder[u.ColumnName]).ToArray();

            // Sized to the whole field list, so ordered fields plus leftovers are expected to fill
            // every slot; any unfilled slot stays null and reaches AddRange.
            m_questionnaireItems = new ListViewItem[DataFields.Count];

            // Each iteration writes only its own slot, so building items in parallel keeps the
            // sorted order.
            Parallel.For(0, oSortedFields.Length, i => 
            {
                // A field with no DataInfo or no owner, such as the sequential respondent number,
                // is shown as a leftover field is.
                if (DataInfo.TryGetValue(oSortedFields[i].ColumnName, out var oInfo) && oInfo.Owner != null)
                {
                    // The row text comes from DataInfo.Name here. Save and SyncViews later treat
                    // that text as the field name.
                    m_questionnaireItems[i] = new ListViewItem(oInfo.Name) { Name = oInfo.Name };
                    m_questionnaireItems[i].SubItems.Add(oInfo.Owner.Category.ToDescription());
                    m_questionnaireItems[i].SubItems.Add(DataTypeLabel(oInfo));
                }
                else
                {
                    m_questionnaireItems[i] = new ListViewItem(oSortedFields[i].ColumnName) { Name = oSortedFields[i].ColumnName };
                    m_questionnaireItems[i].SubItems.Add("Unknown");
                    m_questionnaireItems[i].SubItems.Add(DataTypeLabel(oSortedFields[i]));
                }
            });

            // The synthetic field is kept out of the leftovers by name, because it is already
            // placed at order 0.
            var oLeftOvers = DataFields.Where(u => !oUploadOrder.ContainsKey(u.ColumnName) && !(u.ColumnName.Equals("sys_SequentialRespNum"))).ToArray();

            // Leftovers start right after the ordered block, so the two parallel loops write
            // disjoint slots.
            int nOffset = oSortedFields.Length;
            Parallel.For(0, oLeftOvers.Length, i =>
            {
                m_questionnaireItems[i + nOffset] = new ListViewItem(oLeftOvers[i].ColumnName) { Name = oLeftOvers[i].ColumnName };
                // Fields with no DataInfo or no owner still get a row; the type label then comes
                // from the DataColumn itself.
                if (DataInfo.TryGetValue(oLeftOvers[i].ColumnName, out var oInfo) && oInfo.Owner != null)
                {
                    m_questionnaireItems[i + nOffset].SubItems.Add(oInfo.Owner.Category.ToDescription());
                    m_questionnaireItems[i + nOffset].SubItems.Add(DataTypeLabel(oInfo));
                }
                else
                {
                    m_questionnaireItems[i + nOffset].SubItems.Add("Unknown");
                    m_questionnaireItems[i + nOffset].SubItems.Add(DataTypeLabel(oLeftOvers[i]));
                }
            });

            // Added in one call while the BeginUpdate from the Load handler holds off repainting.
            lvQuestionnaire.Items.AddRange(m_questionnaireItems);

            if (!String.IsNullOrWhiteSpace(RespondentNumbering))
            {
                // Item text is compared exactly and case-sensitively with the stored field name.
                ListViewItem oSelect = m_questionnaireItems.AsParallel().FirstOrDefault(l => l.Text.Equals(RespondentNumbering));
                if (oSelect != null)
                {
                    // Events are muted so the initial selection does not start a sync before the
                    // other views are built.
                    m_bIgnoreEvents = true;
                    oSelect.Selected = true;
                    oSelect.EnsureVisible();
                    m_bIgnoreEvents = false;
                }
            }
        }

        /// <summary>
        /// Sorts a copy of DataFields, so the caller's list keeps the order the study-order loader
        /// relied on.
        /// </summary>
        private void LoadAlphabeticListView()
        {
            var oSortedFields = new List<DataColumn>(DataFields);
            // A natural comparison sorts "q2" before "q10", where ordinal order would not.
            NaturalStringComparer oSorter = new NaturalStringComparer(false);
            oSortedFields.TimSort((a, b) => oSorter.Compare(a.ColumnName, b.ColumnName));

            m_alphaItems = new ListViewItem[DataFields.Count];

            // Slot i always takes the i-th sorted field, so the row order matches the sort even
            // though the items are built in parallel.
            Parallel.For(0, DataFields.Count, i =>
            {
                m_alphaItems[i] = new ListViewItem(oSortedFields[i].ColumnName) { Name = oSortedFields[i].ColumnName };
                if (DataInfo.TryGetValue(oSortedFields[i].ColumnName, out var oInfo) && oInfo.Owner != null)
                {
                    m_alphaItems[i].SubItems.Add(oInfo.Owner.Category.ToDescription());
                    m_alphaItems[i].SubItems.Add(DataTypeLabel(oInfo));
                }
                else
                {
                    m_alphaItems[i].SubItems.Add("Unknown");
                    m_alphaItems[i].SubItems.Add(DataTypeLabel(oSortedFields[i]));
                }
            });

            lvAlpha.Items.AddRange(m_alphaItems);

            if (!String.IsNullOrWhiteSpace(RespondentNumbering))
            {
                // Uses the same exact text match as the study-order list, so both lists preselect
                // the same field or neither does.
                ListViewItem oSelect = m_alphaItems.AsParallel().FirstOrDefault(l => l.Text.Equals(RespondentNumbering));
                if (oSelect != null)
                {
                    m_bIgnoreEvents = true;
                    oSelect.Selected = true;
                    oSelect.EnsureVisible();
                    m_bIgnoreEvents = false;
                }
            }
        }

        /// <summary>
        /// Fills the category tree from Categories and looks up a node for RespondentNumbering to
        /// preselect it.
        /// </summary>
        private void LoadCategoricalTreeView()
        {
            // The nodes are cloned, so the shared Categories tree is left untouched when this tree
            // view is filled.
            tvCategory.Nodes.AddRange(this.Categories.Nodes.Cast<TreeNode>().Select(x => (TreeNode)x.Clone()).ToArray());

            // Only the root nodes are expanded here.
            foreach (TreeNode oNode in tvCategory.Nodes)
                oNode.Expand();

            if (!String.IsNullOrWhiteSpace(RespondentNumbering))
            {
                var oSelect = tvCategory.Nodes.FindBreadthFirstSearch(RespondentNumbering);
                if (oSelect != null)
                {
                    m_bIgnoreEvents = true;
                    tvCategory.SelectedNode = oSelect;
                    oSelect.EnsureVisible();
                    m_bIgnoreEvents = false;
                }
            }
        }

        /// <summary>
        /// Applies one field name to all three views, and null clears the selection in every view.
        /// Both lists have MultiSelect off, so marking an item Selected replaces the earlier
        /// selection.
        /// </summary>
        private void SyncViews(String strSelectedText)
        {
            // The flag stops each programmatic selection from re-entering SyncViews through the
            // change handlers.
            m_bIgnoreEvents = true;

            if (strSelectedText == null)
            {
                lvQuestionnaire.SelectedItems.Clear();
                lvAlpha.SelectedItems.Clear();
                tvCategory.SelectedNode = null;
            }
            else
            {
                // First throws when the text is in neither list; callers pass only names taken
                // from these lists or checked against lvAlpha.
                ListViewItem oSelect = m_questionnaireItems.AsParallel().First(l => l.Text.Equals(strSelectedText));
                oSelect.Selected = true;
                oSelect.EnsureVisible();

                oSelect = m_alphaItems.AsParallel().First(l => l.Text.Equals(strSelectedText));
                oSelect.Selected = true;
                oSelect.EnsureVisible();

                // The tree search can return null for a name that has no node, so EnsureVisible is
                // called only when a node is found.
                var oNode = tvCategory.Nodes.FindBreadthFirstSearch(strSelectedText);
                // Assigning null clears the tree selection when the field has no node in the tree.
                tvCategory.SelectedNode = oNode;
                if (oNode != null) oNode.EnsureVisible();
            }

            m_bIgnoreEvents = false;
        }

        private bool Verify()
        {
            // Validation reads only the study-order list, which SyncViews keeps matched to the
            // other views.
            if (lvQuestionnaire.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select a field for respondent numbering.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads index 0 only, so Verify must have confirmed that a selection exists before this
        /// runs.
        /// </summary>
        private void Save()
        {
            RespondentNumbering = lvQuestionnaire.SelectedItems[0].Text;
        }

        /// <summary>
        /// Runs when the form is first shown. The BeginUpdate and EndUpdate pairs hold off
        /// repainting while the three views fill.
        /// </summary>
        private void RespondentNumberingForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // The synthetic sequential-number column goes in first so it heads the alphabetic
            // source list and, being the only field with upload order 0, heads the study-order
            // list. It is inserted into the caller's list on every load.
            DataFields.Insert(0, new DataColumn("sys_SequentialRespNum", typeof(long)));

            lvQuestionnaire.BeginUpdate();
            lvAlpha.BeginUpdate();
            tvCategory.BeginUpdate();

            // The column insert above must come first, because both list loaders size their arrays
            // from DataFields.Count and place the column by its order 0.
            LoadQuestionnaireListView();
            LoadAlphabeticListView();
            LoadCategoricalTreeView();

            lvQuestionnaire.EndUpdate();
            lvAlpha.EndUpdate();
            tvCategory.EndUpdate();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Also fires when the selection is cleared. In that case null is passed, and the other
        /// views are cleared as well.
        /// </summary>
        private void lvQuestionnaire_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents) return;
            SyncViews(lvQuestionnaire.SelectedItems.Count == 0 ? null : lvQuestionnaire.SelectedItems[0].Text);
        }

        private void lvAlpha_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents) return;
            SyncViews(lvAlpha.SelectedItems.Count == 0 ? null : lvAlpha.SelectedItems[0].Text);
        }

        private void tvCategory_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_bIgnoreEvents) return;

            // Selecting a category node that is not a field leaves the list selections as they
            // are.
            if (tvCategory.SelectedNode != null && lvAlpha.Items.Cast<ListViewItem>().FirstOrDefault(l => l.Text.Equals(tvCategory.SelectedNode.Text)) == null) return;
            // A cleared tree selection clears both lists.
            SyncViews(tvCategory.SelectedNode == null ? null : tvCategory.SelectedNode.Text);
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown as a dialog. Nothing is written
        /// back unless Verify passes.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify()) return;
            Save();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// The indices follow cboView's item order: 0 Study Order, 1 Alphabetically, 2 Categorized.
        /// Any other index leaves the page unchanged.
        /// </summary>
        private void cboView_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cboView.SelectedIndex)
            {
                case 0:
                    multiPanel.SelectedPage = panelQuestionnaire;
                    break;
                case 1:
                    multiPanel.SelectedPage = panelAlpha;
                    break;
                case 2:
                    multiPanel.SelectedPage = panelCategory;
                    break;
                default:
                    break;
            }

            // Re-syncing from the study-order list makes the newly shown page reflect the current
            // selection.
            lvQuestionnaire_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Offers every field name to a find dialog, reopens the dialog after an unknown name, and
        /// selects the matched field in all views.
        /// </summary>
        private void cmdFind_Click(object sender, EventArgs e)
        {
            bool bFound = false;
            var strFind = "";
            var oDlg = new dlgFindQuestion()
            {
                QuestionName = strFind,
                FindLabel = "Find Field"
            };

            // m_alphaItems is filled only by the Load handler, so this relies on the form having
            // loaded.
            var slQuestionChunk = m_alphaItems.Select(i => i.Text).ToList();
            oDlg.LoadedPreviously = true;
            oDlg.Questions = slQuestionChunk;

            // The find dialog reopens after an unknown name until a field is found or the user
            // cancels.
            while (!bFound)
            {
                // Any result other than OK ends the search and leaves the selection as it was.
                if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(oDlg, this) != System.Windows.Forms.DialogResult.OK)
                    return;

                strFind = oDlg.QuestionName;
                // Names are matched by item key, which each item sets to its field name.
                if (!lvAlpha.Items.ContainsKey(strFind))
                {
                    MessageBox.Show(String.Format("The field '{0}' was not found.", strFind), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    continue;
                }

                // ListView key lookup ignores case, but SyncViews matches Text exactly. The item's
                // own Text is therefore passed on, so typing "q1" finds and selects "Q1".
                strFind = lvAlpha.Items[strFind].Text;
                SyncViews(strFind);
                bFound = true;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three pages share one MultiPanel. cboView's item order fixes the indices that
        /// cboView_SelectedIndexChanged maps. Both lists are single-select detail views, so
        /// SelectedItems[0] is the one choice, and HideSelection is off so the mirrored selections
        /// stay visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.multiPanel = new BRASATEC.ZaldeVia.Components.MultiPanel();
            this.panelQuestionnaire = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.lvQuestionnaire = new System.Windows.Forms.ListView();
            this.lvQuestionnaireNameColumn = new System.Windows.Forms.ColumnHeader();
            this.lvQuestionnaireTypeColumn = new System.Windows.Forms.ColumnHeader();
            this.lvQuestionnaireDataColumn = new System.Windows.Forms.ColumnHeader();
            this.panelAlpha = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.lvAlpha = new System.Windows.Forms.ListView();
            this.lvAlphaNameColumn = new System.Windows.Forms.ColumnHeader();
            this.lvAlphaTypeColumn = new System.Windows.Forms.ColumnHeader();
            this.lvAlphaDataColumn = new System.Windows.Forms.ColumnHeader();
            this.panelCategory = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.tvCategory = new System.Windows.Forms.TreeView();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblView = new System.Windows.Forms.Label();
            this.cboView = new System.Windows.Forms.ComboBox();
            this.cmdFind = new System.Windows.Forms.Button();
            this.multiPanel.SuspendLayout();
            this.panelQuestionnaire.SuspendLayout();
            this.panelAlpha.SuspendLayout();
            this.panelCategory.SuspendLayout();
            this.SuspendLayout();
            //
            // multiPanel
            //
            this.multiPanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right;
            this.multiPanel.Controls.Add(this.panelQuestionnaire);
            this.multiPanel.Controls.Add(this.panelAlpha);
            this.multiPanel.Controls.Add(this.panelCategory);
            this.multiPanel.Location = new System.Drawing.Point(3, 3);
            this.multiPanel.Name = "multiPanel";
            this.multiPanel.SelectedPage = this.panelQuestionnaire;
            this.multiPanel.Size = new System.Drawing.Size(366, 350);
            this.multiPanel.TabIndex = 1;
            //
            // panelQuestionnaire
            //
            this.panelQuestionnaire.Controls.Add(this.lvQuestionnaire);
            this.panelQuestionnaire.Dock = DockStyle.Fill;
            this.panelQuestionnaire.Location = new System.Drawing.Point(0, 0);
            this.panelQuestionnaire.Name = "panelQuestionnaire";
            this.panelQuestionnaire.Size = new System.Drawing.Size(366, 350);
            this.panelQuestionnaire.TabIndex = 0;
            this.panelQuestionnaire.Text = "";
            //
            // lvQuestionnaire
            //
            this.lvQuestionnaire.Columns.AddRange(new ColumnHeader[] {
            this.lvQuestionnaireNameColumn,
            this.lvQuestionnaireTypeColumn,
            this.lvQuestionnaireDataColumn});
            this.lvQuestionnaire.Dock = DockStyle.Fill;
            this.lvQuestionnaire.FullRowSelect = true;
            this.lvQuestionnaire.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvQuestionnaire.HideSelection = false;
            this.lvQuestionnaire.Location = new System.Drawing.Point(0, 0);
            this.lvQuestionnaire.MultiSelect = false;
            this.lvQuestionnaire.Name = "lvQuestionnaire";
            this.lvQuestionnaire.Size = new System.Drawing.Size(366, 350);
            this.lvQuestionnaire.TabIndex = 0;
            this.lvQuestionnaire.UseCompatibleStateImageBehavior = false;
            this.lvQuestionnaire.View = System.Windows.Forms.View.Details;
            this.lvQuestionnaire.SelectedIndexChanged += new EventHandler(this.lvQuestionnaire_SelectedIndexChanged);
            //
            // lvQuestionnaireNameColumn
            //
            this.lvQuestionnaireNameColumn.Text = "Name";
            this.lvQuestionnaireNameColumn.Width = 145;
            //
            // lvQuestionnaireTypeColumn
            //
            this.lvQuestionnaireTypeColumn.Text = "Type";
            this.lvQuestionnaireTypeColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lvQuestionnaireTypeColumn.Width = 100;
            //
            // lvQuestionnaireDataColumn
            //
            this.lvQuestionnaireDataColumn.Text = "Data";
            this.lvQuestionnaireDataColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lvQuestionnaireDataColumn.Width = 100;
            //
            // panelAlpha
            //
            this.panelAlpha.Controls.Add(this.lvAlpha);
            this.panelAlpha.Dock = DockStyle.Fill;
            this.panelAlpha.Location = new System.Drawing.Point(0, 0);
            this.panelAlpha.Name = "panelAlpha";
            this.panelAlpha.Size = new System.Drawing.Size(394, 274);
            this.panelAlpha.TabIndex = 1;
            this.panelAlpha.Text = "";
            //
            // lvAlpha
            //
            this.lvAlpha.Columns.AddRange(new ColumnHeader[] {
            this.lvAlphaNameColumn,
            this.lvAlphaTypeColumn,
            this.lvAlphaDataColumn});
            this.lvAlpha.Dock = DockStyle.Fill;
            this.lvAlpha.FullRowSelect = true;
            this.lvAlpha.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAlpha.HideSelection = false;
            this.lvAlpha.Location = new System.Drawing.Point(0, 0);
            this.lvAlpha.MultiSelect = false;
            this.lvAlpha.Name = "lvAlpha";
            this.lvAlpha.Size = new System.Drawing.Size(394, 274);
            this.lvAlpha.TabIndex = 0;
            this.lvAlpha.UseCompatibleStateImageBehavior = false;
            this.lvAlpha.View = System.Windows.Forms.View.Details;
            this.lvAlpha.SelectedIndexChanged += new EventHandler(this.lvAlpha_SelectedIndexChanged);
            //
            // lvAlphaNameColumn
            //
            this.lvAlphaNameColumn.Text = "Name";
            this.lvAlphaNameColumn.Width = 145;
            //
            // lvAlphaTypeColumn
            //
            this.lvAlphaTypeColumn.Text = "Type";
            this.lvAlphaTypeColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lvAlphaTypeColumn.Width = 100;
            //
            // lvAlphaDataColumn
            //
            this.lvAlphaDataColumn.Text = "Data";
            this.lvAlphaDataColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lvAlphaDataColumn.Width = 100;
            //
            // panelCategory
            //
            this.panelCategory.Controls.Add(this.tvCategory);
            this.panelCategory.Dock = DockStyle.Fill;
            this.panelCategory.Location = new System.Drawing.Point(0, 0);
            this.panelCategory.Name = "panelCategory";
            this.panelCategory.Size = new System.Drawing.Size(394, 274);
            this.panelCategory.TabIndex = 2;
            this.panelCategory.Text = "";
            //
            // tvCategory
            //
            this.tvCategory.Dock = DockStyle.Fill;
            this.tvCategory.FullRowSelect = true;
            this.tvCategory.HideSelection = false;
            this.tvCategory.Location = new System.Drawing.Point(0, 0);
            this.tvCategory.Name = "tvCategory";
            this.tvCategory.Size = new System.Drawing.Size(394, 274);
            this.tvCategory.TabIndex = 0;
            this.tvCategory.AfterSelect += new TreeViewEventHandler(this.tvCategory_AfterSelect);
            //
            // cmdCancel
            //
            this.cmdCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(280, 408);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 35;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            //
            // cmdOK
            //
            this.cmdOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.cmdOK.Location = new System.Drawing.Point(185, 408);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 34;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            // lblView
            //
            this.lblView.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.lblView.AutoSize = true;
            this.lblView.Location = new System.Drawing.Point(3, 363);
            this.lblView.Name = "lblView";
            this.lblView.Size = new System.Drawing.Size(30, 13);
            this.lblView.TabIndex = 36;
            this.lblView.Text = "View";
            //
            // cboView
            //
            this.cboView.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.cboView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboView.FormattingEnabled = true;
            this.cboView.Items.AddRange(new object[] {
            "Study Order",
            "Alphabetically",
            "Categorized"});
            this.cboView.Location = new System.Drawing.Point(42, 359);
            this.cboView.Name = "cboView";
            this.cboView.Size = new System.Drawing.Size(232, 21);
            this.cboView.TabIndex = 37;
            this.cboView.SelectedIndexChanged += new EventHandler(this.cboView_SelectedIndexChanged);
            //
            // cmdFind
            //
            this.cmdFind.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.cmdFind.BackColor = SystemColors.Control;
            this.cmdFind.Cursor = Cursors.Default;
            this.cmdFind.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
            this.cmdFind.ForeColor = SystemColors.ControlText;
            this.cmdFind.Image = global::LighthouseStudio.Core.Properties.Resources.search_24;
            this.cmdFind.Location = new System.Drawing.Point(280, 359);
            this.cmdFind.Name = "cmdFind";
            this.cmdFind.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdFind.Size = new System.Drawing.Size(33, 33);
            this.cmdFind.TabIndex = 38;
            this.cmdFind.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdFind.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdFind.UseVisualStyleBackColor = true;
            this.cmdFind.Click += new EventHandler(this.cmdFind_Click);
            //
            // RespondentNumberingForm
            //
            this.AcceptButton = this.cmdOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(371, 445);
            this.ControlBox = false;
            this.Controls.Add(this.cmdFind);
            this.Controls.Add(this.cboView);
            this.Controls.Add(this.lblView);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.multiPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RespondentNumberingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Respondent Numbering Field";
            this.Load += new EventHandler(this.RespondentNumberingForm_Load);
            this.multiPanel.ResumeLayout(false);
            this.panelQuestionnaire.ResumeLayout(false);
            this.panelAlpha.ResumeLayout(false);
            this.panelCategory.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
