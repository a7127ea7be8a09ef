/*
 * Shows a modal dialog where the user picks one data field to serve as respondent numbering. The
 * same fields appear in three views: a list in upload-symbol order, a list in natural name order,
 * and a category tree, with cboView choosing which page is visible. On Load the sequential
 * respondent number field is inserted into DataFields, then all three views are built and the
 * incoming RespondentNumbering is preselected in each. A selection in any view goes through
 * SyncViews, which mirrors it into the other two while m_bIgnoreEvents stops the handlers from
 * re-entering. OK requires a selection, copies it back into RespondentNumbering and stores the
 * chosen view index in the application settings. The caller must set UploadSymbols, DataFields,
 * DataInfo and Categories before the form loads, because the loaders read them without null
 * checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Specifies the DataRow field that should be processed as the respondent numbering.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RespondentNumberingForm : Form
    {
        /// <summary>
        /// Suffix of the settings key that stores the chosen view. The full key is the form Name
        /// plus "." plus this suffix.
        /// </summary>
        private const string m_strNumberingOption = "respnumoption";
        /// <summary>
        /// Used only by DataTypeLabel(DataInfo) to fetch value labels for bool fields.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        // Properties
        public IList<UploadSymbol> UploadSymbols { private get; set; }
        /// <summary>
        /// Load inserts "sys_SequentialRespNum" at index 0 of this same list object, and both item
        /// arrays are sized from its Count.
        /// </summary>
        public List<DataColumn> DataFields { private get; set; }
        /// <summary>
        /// Keyed by column name. A field with no entry, or whose entry has a null Owner, is shown
        /// with type "Unknown" and a label from its DataColumn.
        /// </summary>
        public Dictionary<string, DataInfo> DataInfo { private get; set; }
        /// <summary>
        /// Only the child nodes of this root are cloned into tvCategory, so the root itself never
        /// appears in the tree.
        /// </summary>
        public TreeNode Categories { private get; set; }
        /// <summary>
        /// On entry this names the field to preselect in every view. After OK it holds the chosen
        /// field.
        /// </summary>
        public string RespondentNumbering { get; set; }

        // Control events
        private bool m_bIgnoreEvents;

        // Data caches
        private ListViewItem[] m_questionnaireItems;
        /// <summary>
        /// Both item arrays hold the very ListViewItem objects added to the lists, so setting
        /// Selected on an array element selects the row on screen.
        /// </summary>
        private ListViewItem[] m_alphaItems;

        // Designer
        private IContainer components;
        /// <summary>
        /// Shows one page at a time. cboView_SelectedIndexChanged sets SelectedPage from the combo
        /// index.
        /// </summary>
        private MultiPanel _multiPanel;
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
        private Button cmdFind;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _viewLayoutPanel;

        /// <summary>
        /// Specifies the DataRow field that should be processed as the respondent numbering.
        /// </summary>
        public RespondentNumberingForm(ILighthouseProject lighthouseProject)
        {
            // Kept for the value-label lookup in DataTypeLabel.
            _lighthouseProject = lighthouseProject;
            
            // Initialize the dialog
            InitializeComponent();
        }

        // Methods
        private void LoadWinProperties()
        {
            // Load the option from the application settings
            if ((LighthouseApplicationSingleton.Instance.ApplicationSettings != null))
            {
                // Setting SelectedIndex raises cboView_SelectedIndexChanged, which switches the
                // page. Load calls this before any view is filled. The default of 0 is "Study
                // Order".
                cboView.SelectedIndex = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<int>(this.Name + "." + m_strNumberingOption, 0);
            }
        }

        /// <summary>
        /// Reloads the settings store, writes this one key and saves it again. Only the view index
        /// is persisted, not the chosen field.
        /// </summary>
        private void SaveWinProperties()
        {
            // Save the option to the application settings
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            // With the Name set in InitializeComponent the key reads
            // "RespondentNumberingForm.respnumoption". The value is the combo index, from 0 to 2.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(this.Name + "." + m_strNumberingOption, this.cboView.SelectedIndex);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }

        /// <summary>
        /// Builds the "Data" column text, with "Unique " in front for unique columns. A bool field
        /// shows its value labels joined with "/" (for example "No/Yes"), or "Binary" when it has
        /// none. Whole-number types show "Integer". Every other type falls through to "Decimal".
        /// </summary>
        private string DataTypeLabel(DataInfo oInfo)
        {
            string strLabel = "";
            // The prefix combines with the type text, so a unique long column gives "Unique
            // Integer".
            if ((oInfo.DBInfo.Unique))
            {
                strLabel = "Unique ";
            }

            if ((oInfo.DBInfo.DataType == typeof(string)))
            {
                strLabel += "Text";
            }
            else if ((oInfo.DBInfo.DataType == typeof(bool)))
            {
                // Labels are looked up on the owning object by field name, through the project.
                var labels = oInfo.Owner.GetValueLabels(_lighthouseProject, oInfo.Name);
                if ((labels != null))
                {
                    // An empty but non-null label set appends nothing, so a non-unique field would
                    // show an empty Data column.
                    strLabel += string.Join("/", labels.Select(vl => vl.Label));
                }
                else
                {
                    // "Binary" is used only when the owner returns null labels.
                    strLabel += "Binary";
                }
            }
            else if ((oInfo.DBInfo.DataType == typeof(long) || oInfo.DBInfo.DataType == typeof(int) || oInfo.DBInfo.DataType == typeof(ulong) || oInfo.DBInfo.DataType == typeof(uint)))
            {
                // Only long, int, ulong and uint reach here. short and byte fall through to
                // "Decimal".
                strLabel += "Integer";
            }
            else
            {
                // Any type not matched above, such as double or decimal, lands here.
                strLabel += "Decimal";
            }

            return strLabel;
        }

        /// <summary>
        /// Gets the description of the data type as a string.
        /// </summary>
        private static string DataTypeLabel(DataColumn oColumn)
        {
            // Used for fields that have no usable DataInfo, so there are no value labels to show.
            string strLabel = "";
            if ((oColumn.Unique))
            {
                strLabel = "Unique ";
            }

            if ((oColumn.DataType == typeof(string)))
            {
                strLabel += "Text";
            }
            else if ((oColumn.DataType == typeof(bool) || oColumn.DataType == typeof(long) || oColumn.DataType == typeof(int) || oColumn.DataType == typeof(uint) || oColumn.DataType == typeof(ulong)))
            {
                // Without value labels a bool column is counted as "Integer" here, where the
                // DataInfo overload would show "Binary" or its labels.
                strLabel += "Integer";
            }
            else
            {
                strLabel += "Decimal";
            }

            return strLabel;
        }

        /// <summary>
        /// Builds the study-order view: upload-order fields first, then every remaining field in
        /// DataFields order. It also preselects RespondentNumbering.
        /// </summary>
        private void LoadQuestionnaireListView()
        {
            // Numbers upload symbols from 1 in upload order, leaving 0 for the sequential field.
            // "sys_pagetime_" symbols are left out, so they end up among the leftovers. For
            // symbols A, sys_pagetime_1, B this gives A=1, B=2. ToDictionary throws if two symbols
            // share a name.
            var oUploadOrder = UploadSymbols
                                .Where(x => !x.Name.StartsWith("sys_pagetime_"))
                                .Select((u, i) => new { U = u, I = i + 1 })
                                .ToDictionary(x => x.U.Name, y => y.I);
            // Order 0 puts the sequential respondent number first. Add throws if UploadSymbols
            // already contained this name.
            oUploadOrder.Add("sys_SequentialRespNum", 0);

            // Only fields that appear in the upload order go here, sorted by that order. Fields
            // that don't appear are appended after them.
            DataColumn[] oSortedFields = DataFields
                .Where(u => oUploadOrder.ContainsKey(u.ColumnName))
                .OrderBy(u => oUploadOrder[u.ColumnName]).ToArray();

            // Sorted fields fill slots 0 to size-1, and leftovers fill the slots after them.
            m_questionnaireItems = new ListViewItem[DataFields.Count];
            // n is the first slot of the sorted block and is reused below as the offset of the
            // leftover block.
            int n = 0;
            int size = oSortedFields.Length;
            // Each iteration writes only its own slot i, so the iterations never share an array
            // element.
            Parallel.For(n, size, i =>
            {
                // A field in the upload order may have no DataInfo entry, like the sequential
                // respondent number. It is then shown the same way as a leftover field.
                if (DataInfo.TryGetValue(oSortedFields[i].ColumnName, out var oInfo) && (oInfo.Owner != null))
                {
                    // Name is set to the same text so that Items.ContainsKey in cmdFind_Click can
                    // find the row.
                    m_questionnaireItems[i] = new ListViewItem(oInfo.Name) { Name = oInfo.Name };
                    // The Type column shows the owner's category description.
                    m_questionnaireItems[i].SubItems.Add(oInfo.Owner.Category.ToDescription());
                    m_questionnaireItems[i].SubItems.Add(DataTypeLabel(oInfo));
                }
                else
                {
                    // The item text is the column name here, which should match oInfo.Name above,
                    // since DataInfo is looked up by column name.
                    m_questionnaireItems[i] = new ListViewItem(oSortedFields[i].ColumnName) { Name = oSortedFields[i].ColumnName };
                    m_questionnaireItems[i].SubItems.Add("Unknown");
                    m_questionnaireItems[i].SubItems.Add(DataTypeLabel(oSortedFields[i]));
                }
            });

            // Leftovers keep their DataFields order. Together with the sorted fields they cover
            // every DataFields entry, so every array slot is filled.
            var oLeftOvers = DataFields.Where(u => ((!oUploadOrder.ContainsKey(u.ColumnName)) && (!u.ColumnName.Equals("sys_SequentialRespNum")))).ToArray();

            // size keeps the same value as before.
            size = oSortedFields.Length;
            // Leftovers start right after the sorted fields. With 5 sorted fields the first
            // leftover goes into slot 5.
            n += size;
            // n is assigned before this loop starts, so every iteration sees the same offset.
            Parallel.For(0, oLeftOvers.Length, i =>
            {
                m_questionnaireItems[i + n] = new ListViewItem(oLeftOvers[i].ColumnName) { Name = oLeftOvers[i].ColumnName };
                if (DataInfo.TryGetValue(oLeftOvers[i].ColumnName, out var info) && (info.Owner != null))
                {
                    m_questionnaireItems[i + n].SubItems.Add(info.Owner.Category.ToDescription());
                    m_questionnaireItems[i + n].SubItems.Add(DataTypeLabel(info));
                }
                else
                {
                    m_questionnaireItems[i + n].SubItems.Add("Unknown");
                    m_questionnaireItems[i + n].SubItems.Add(DataTypeLabel(oLeftOvers[i]));
                }
            });

            // AddRange inserts in array order, so the sorted block appears above the leftovers.
            lvQuestionnaire.Items.AddRange(m_questionnaireItems);

            // Select the original respondent numbering field
            if ((!string.IsNullOrWhiteSpace(RespondentNumbering)))
            {
                // string.Equals is an ordinal, case-sensitive comparison. If no item matches,
                // nothing is preselected.
                var oItem = m_questionnaireItems.AsParallel().FirstOrDefault(l => (l.Text.Equals(RespondentNumbering)));
                if ((oItem != null))
                {
                    // Suppresses the selection handlers, so the initial selection doesn't call
                    // SyncViews while the other views are still empty.
                    m_bIgnoreEvents = true;
                    // Setting Selected raises SelectedIndexChanged, which the flag turns into a
                    // no-op.
                    oItem.Selected = true;
                    oItem.EnsureVisible();
                    m_bIgnoreEvents = false;
                }
            }
        }

        /// <summary>
        /// Builds the alphabetical view from a sorted copy of DataFields and preselects
        /// RespondentNumbering in it.
        /// </summary>
        private void LoadAlphabeticListView()
        {
            // Sort all of the fields alphabetically
            var oSortedFields = new List<DataColumn>(DataFields);
            // Natural ordering sorts "q2" before "q10", where plain ordinal ordering would put it
            // after.
            var oSorter = new NaturalStringComparer();
            // Sorts a copy, so the order of DataFields that the other views rely on is left
            // unchanged.
            oSortedFields.Sort((DataColumn a, DataColumn b) => oSorter.Compare(a.ColumnName, b.ColumnName));

            // Populate the list
            m_alphaItems = new ListViewItem[DataFields.Count];
            Parallel.For(0, DataFields.Count, i =>
            {
                // Slot i takes the i-th field in natural order, so the array order matches the
                // display order.
                m_alphaItems[i] = new ListViewItem(oSortedFields[i].ColumnName) { Name = oSortedFields[i].ColumnName };
                if (DataInfo.TryGetValue(oSortedFields[i].ColumnName, out var info) && (info.Owner != null))
                {
                    m_alphaItems[i].SubItems.Add(info.Owner.Category.ToDescription());
                    m_alphaItems[i].SubItems.Add(DataTypeLabel(info));
                }
                else
                {
                    m_alphaItems[i].SubItems.Add("Unknown");
                    m_alphaItems[i].SubItems.Add(DataTypeLabel(oSortedFields[i]));
                }

            });
            // m_alphaItems stays in the form and is later the source of the names offered by the
            // find window.
            lvAlpha.Items.AddRange(m_alphaItems);

            // Select the original respondent numbering field
            if ((!string.IsNullOrWhiteSpace(RespondentNumbering)))
            {
                // The same text match as in the study-order view. A missing field leaves this list
                // unselected.
                var oItem = m_alphaItems.AsParallel().FirstOrDefault(l => (l.Text.Equals(RespondentNumbering)));
                if ((oItem != null))
                {
                    m_bIgnoreEvents = true;
                    oItem.Selected = true;
                    oItem.EnsureVisible();
                    m_bIgnoreEvents = false;
                }
            }
        }

        /// <summary>
        /// Fills the tree with deep clones of the category nodes, so the caller's tree is left
        /// unchanged, and preselects the field.
        /// </summary>
        private void LoadCategoricalTreeView()
        {
            // Add the categories
            tvCategory.Nodes.AddRange(Categories.Nodes.Cast<TreeNode>().Select(x => (TreeNode)x.Clone()).ToArray());
            // Only the top-level nodes are expanded. Deeper nodes stay collapsed unless
            // EnsureVisible opens them.
            foreach (TreeNode oNode in tvCategory.Nodes)
            {
                oNode.Expand();
            }
            
            // Select the original respondent numbering field
            if ((!string.IsNullOrWhiteSpace(RespondentNumbering)))
            {
                // A breadth-first search matches on node text. The first match at the shallowest
                // level is selected.
                var oNode = TreeNodeExtensions.FindBreadthFirstSearch(tvCategory.Nodes, RespondentNumbering);            
                // A null result leaves the tree without a selection.
                if ((oNode != null))
                {
                    m_bIgnoreEvents = true;
                    tvCategory.SelectedNode = oNode;
                    oNode.EnsureVisible();
                    m_bIgnoreEvents = false;
                }
            }
        }

        /// <summary>
        /// Mirrors one selection into all three views. Passing null clears all of them. Events are
        /// suppressed throughout, so the changes made here don't re-enter through the handlers.
        /// </summary>
        private void SyncViews(string strSelectedText)
        {
            // Set before any change, so that none of the selection changes below calls back into
            // SyncViews.
            m_bIgnoreEvents = true;
            if ((strSelectedText == null))
            {
                lvQuestionnaire.SelectedItems.Clear();
                lvAlpha.SelectedItems.Clear();
                tvCategory.SelectedNode = null;
            }
            else
            {
                // Synchronize to file order list
                var oItem = m_questionnaireItems.AsParallel().First(l => (l.Text.Equals(strSelectedText)));
                // First throws if no item has this text. Callers pass names taken from the lists,
                // or checked against lvAlpha, and both arrays hold the same set of names.
                oItem.Selected = true;
                oItem.EnsureVisible();

                // Synchronize to alphabetic list
                var oItemAlpha = m_alphaItems.AsParallel().First(l => (l.Text.Equals(strSelectedText)));
                oItemAlpha.Selected = true;
                oItemAlpha.EnsureVisible();

                // Synchronize to category tree
                var oNode = TreeNodeExtensions.FindBreadthFirstSearch(tvCategory.Nodes, strSelectedText);
                // Category nodes can lack the field. Setting null then clears the tree selection
                // instead of failing.
                tvCategory.SelectedNode = oNode;
                // SelectedNode was already set to null above, so there is nothing to scroll to.
                if ((oNode != null))
                {
                    oNode.EnsureVisible();
                }

            }

            // Cleared only at the end. An exception part-way through would leave every handler
            // disabled.
            m_bIgnoreEvents = false;
        }

        /// <summary>
        /// Only lvQuestionnaire is checked, because SyncViews keeps it selected whenever either of
        /// the other views selects a field.
        /// </summary>
        private bool Verify()
        {
            // MultiSelect is off in the designer, so the count is 0 or 1.
            if ((lvQuestionnaire.SelectedItems.Count == 0))
            {
                // The dialog stays open because the caller returns without setting DialogResult.
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a field for respondent numbering.", "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads SelectedItems[0] with no check, so Verify must succeed first, as it does in
        /// cmdOK_Click.
        /// </summary>
        private void Save()
        {
            // Save the data
            RespondentNumbering = lvQuestionnaire.SelectedItems[0].Text;
            // The view index is persisted only on OK. Cancel keeps the previously stored view.
            SaveWinProperties();
        }

        #region Event Handlers
        #region Form
        /// <summary>
        /// LoadWinProperties runs while all views are empty. The page switch it triggers calls
        /// SyncViews(null), which only clears the empty views. The sequential field is inserted
        /// before the loaders run, so all three views include it.
        /// </summary>
        private void RespondentNumberingForm_Load(object sender, EventArgs e)
        {
            // Load form properties
            LoadWinProperties();

            // Change the cursor
            Cursor.Current = Cursors.WaitCursor;

            // Add the sequential respondent number field
            this.DataFields.Insert(0, new DataColumn("sys_SequentialRespNum", typeof(long)));

            // Begin the update
            lvQuestionnaire.BeginUpdate();
            // BeginUpdate holds back redrawing of each control until its EndUpdate below, while
            // the items are added.
            lvAlpha.BeginUpdate();
            tvCategory.BeginUpdate();

            // Load the views
            LoadQuestionnaireListView();
            // Runs after the study-order view, but builds from DataFields on its own and does not
            // depend on it.
            LoadAlphabeticListView();
            // The tree comes only from Categories, so it can hold fields that are not in
            // DataFields, or miss some that are.
            LoadCategoricalTreeView();

            // End the update
            lvQuestionnaire.EndUpdate();
            // Each EndUpdate pairs with a BeginUpdate above, so the controls redraw with their
            // full contents.
            lvAlpha.EndUpdate();
            tvCategory.EndUpdate();

            // Change the cursor
            Cursor.Current = Cursors.Default;
        }

        #endregion
        #region Views
        /// <summary>
        /// Also called directly by cboView_SelectedIndexChanged with null arguments, which this
        /// method ignores.
        /// </summary>
        private void lvQuestionnaire_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.m_bIgnoreEvents))
                return;

            // An empty selection passes null, so clearing this list clears the other two views.
            SyncViews(lvQuestionnaire.SelectedItems.Count == 0 ? null : lvQuestionnaire.SelectedItems[0].Text);
        }

        /// <summary>
        /// Same behaviour as the study-order handler, starting from the alphabetical list.
        /// </summary>
        private void lvAlpha_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.m_bIgnoreEvents))
                return;

            SyncViews(lvAlpha.SelectedItems.Count == 0 ? null : lvAlpha.SelectedItems[0].Text);
        }

        /// <summary>
        /// Unlike the list handlers, this one first checks that the selected node is a field.
        /// </summary>
        private void tvCategory_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if ((this.m_bIgnoreEvents))
                return;
            // A node counts as a field only if its text matches an item in lvAlpha.
            if ((tvCategory.SelectedNode != null))
            {
                // Selected a category, not a field name
                if ((lvAlpha.Items.Cast<ListViewItem>().FirstOrDefault(l => (l.Text.Equals(tvCategory.SelectedNode.Text))) == null))
                {
                    // Choosing a category node leaves the two lists selected as they were.
                    return;
                }
            }

            // Reached with a null node only when the selection was cleared.
            SyncViews(tvCategory.SelectedNode == null ? null : tvCategory.SelectedNode.Text);
        }

        #endregion
        /// <summary>
        /// OK has no DialogResult set in the designer, so the dialog closes only when this handler
        /// assigns one.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Validation checks
            if ((!this.Verify()))
                return;

            // Save must run before DialogResult is set, so the caller reads the updated
            // RespondentNumbering once ShowDialog returns.
            this.Save();
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Switches the visible page, then pushes the study-order selection to all views through
        /// its handler, so a page shown for the first time matches the current choice.
        /// </summary>
        private void cboView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cases follow the order of the cboView items: Study Order, Alphabetically,
            // Categorized.
            switch (cboView.SelectedIndex)
            {
                // Any index outside 0 to 2, including -1, leaves the current page shown.
                case 0:
                    _multiPanel.SelectedPage = panelQuestionnaire;
                    break;
                case 1:
                    _multiPanel.SelectedPage = panelAlpha;
                    break;
                case 2:
                    _multiPanel.SelectedPage = panelCategory;
                    break;
            }

            //
            // Sync the views to the selected index
            //
            lvQuestionnaire_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Opens a find window listing every field name, then selects the chosen field in all three
        /// views.
        /// </summary>
        private void cmdFind_Click(object sender, EventArgs e)
        {
            // The choices come from every field, including the sequential respondent number.
            var fields = this.m_alphaItems.Select(i => i.Text).ToList();
            // One window instance is reused on every pass of the loop below.
            FindObjectWindow window = new FindObjectWindow();
            // The names come from m_alphaItems, so they appear in natural name order.
            window.Initialize(fields, null, null, "Find Field");

            // Becomes true only after a listed field has been selected.
            bool id_found = false;
            // Reopens the find window until a listed field is chosen. A false or null dialog
            // result is treated as cancel and ends the loop.
            while (!id_found)
            {
                // The result is a nullable bool, and null is handled the same way as false.
                var value = LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
                // Cancelling leaves the current selection in all views unchanged.
                if (!(value ?? false))
                    break;

                // The name the user picked in the find window, checked below against lvAlpha.
                string id = window.SelectedObject;
                // ContainsKey matches the item Name, which every loader sets equal to the column
                // name.
                if (!(this.lvAlpha.Items.ContainsKey(id)))
                {
                    // The window is shown again after this message, so the user can pick a
                    // different name.
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"The field '{id}' was not found.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    continue;
                }

                // Selects the field in every view but leaves the current page as it is.
                SyncViews(id);
                // Ends the loop after the first successful selection.
                id_found = true;
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Disposes components only when it exists. The child controls belong to the form and are
        /// disposed by base.Dispose.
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
        /// Builds and lays out the controls and hooks up every event handler this form uses. The
        /// Name set here is part of the settings key. cboView's item order must match the cases in
        /// cboView_SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this._multiPanel = new MultiPanel();
            this.panelQuestionnaire = new MultiPanelPage();
            this.lvQuestionnaire = new ListView();
            this.lvQuestionnaireNameColumn = new ColumnHeader();
            this.lvQuestionnaireTypeColumn = new ColumnHeader();
            this.lvQuestionnaireDataColumn = new ColumnHeader();
            this.panelAlpha = new MultiPanelPage();
            this.lvAlpha = new ListView();
            this.lvAlphaNameColumn = new ColumnHeader();
            this.lvAlphaTypeColumn = new ColumnHeader();
            this.lvAlphaDataColumn = new ColumnHeader();
            this.panelCategory = new MultiPanelPage();
            this.tvCategory = new TreeView();
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.lblView = new Label();
            this.cboView = new ComboBox();
            this.cmdFind = new Button();
            this._mainTableLayoutPanel = new TableLayoutPanel();
            this._viewLayoutPanel = new TableLayoutPanel();
            this._multiPanel.SuspendLayout();
            this.panelQuestionnaire.SuspendLayout();
            this.panelAlpha.SuspendLayout();
            this.panelCategory.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._viewLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _multiPanel
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._multiPanel, 2);
            this._multiPanel.Controls.Add(this.panelQuestionnaire);
            this._multiPanel.Controls.Add(this.panelAlpha);
            this._multiPanel.Controls.Add(this.panelCategory);
            this._multiPanel.Dock = DockStyle.Fill;
            this._multiPanel.Location = new Point(8, 8);
            this._multiPanel.Name = "_multiPanel";
            this._multiPanel.SelectedPage = this.panelQuestionnaire;
            this._multiPanel.Size = new Size(468, 369);
            this._multiPanel.TabIndex = 1;
            // 
            // panelQuestionnaire
            // 
            this.panelQuestionnaire.Controls.Add(this.lvQuestionnaire);
            this.panelQuestionnaire.Dock = DockStyle.Fill;
            this.panelQuestionnaire.Location = new Point(0, 0);
            this.panelQuestionnaire.Name = "panelQuestionnaire";
            this.panelQuestionnaire.Size = new Size(468, 369);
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
            this.lvQuestionnaire.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvQuestionnaire.HideSelection = false;
            this.lvQuestionnaire.Location = new Point(0, 0);
            this.lvQuestionnaire.MultiSelect = false;
            this.lvQuestionnaire.Name = "lvQuestionnaire";
            this.lvQuestionnaire.Size = new Size(468, 369);
            this.lvQuestionnaire.TabIndex = 0;
            this.lvQuestionnaire.UseCompatibleStateImageBehavior = false;
            this.lvQuestionnaire.View = View.Details;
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
            this.lvQuestionnaireTypeColumn.TextAlign = HorizontalAlignment.Center;
            this.lvQuestionnaireTypeColumn.Width = 100;
            // 
            // lvQuestionnaireDataColumn
            // 
            this.lvQuestionnaireDataColumn.Text = "Data";
            this.lvQuestionnaireDataColumn.TextAlign = HorizontalAlignment.Center;
            this.lvQuestionnaireDataColumn.Width = 100;
            // 
            // panelAlpha
            // 
            this.panelAlpha.Controls.Add(this.lvAlpha);
            this.panelAlpha.Dock = DockStyle.Fill;
            this.panelAlpha.Location = new Point(0, 0);
            this.panelAlpha.Name = "panelAlpha";
            this.panelAlpha.Size = new Size(394, 274);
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
            this.lvAlpha.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvAlpha.HideSelection = false;
            this.lvAlpha.Location = new Point(0, 0);
            this.lvAlpha.MultiSelect = false;
            this.lvAlpha.Name = "lvAlpha";
            this.lvAlpha.Size = new Size(394, 274);
            this.lvAlpha.TabIndex = 0;
            this.lvAlpha.UseCompatibleStateImageBehavior = false;
            this.lvAlpha.View = View.Details;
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
            this.lvAlphaTypeColumn.TextAlign = HorizontalAlignment.Center;
            this.lvAlphaTypeColumn.Width = 100;
            // 
            // lvAlphaDataColumn
            // 
            this.lvAlphaDataColumn.Text = "Data";
            this.lvAlphaDataColumn.TextAlign = HorizontalAlignment.Center;
            this.lvAlphaDataColumn.Width = 100;
            // 
            // panelCategory
            // 
            this.panelCategory.Controls.Add(this.tvCategory);
            this.panelCategory.Dock = DockStyle.Fill;
            this.panelCategory.Location = new Point(0, 0);
            this.panelCategory.Name = "panelCategory";
            this.panelCategory.Size = new Size(394, 274);
            this.panelCategory.TabIndex = 2;
            this.panelCategory.Text = "";
            // 
            // tvCategory
            // 
            this.tvCategory.Dock = DockStyle.Fill;
            this.tvCategory.FullRowSelect = true;
            this.tvCategory.HideSelection = false;
            this.tvCategory.Location = new Point(0, 0);
            this.tvCategory.Name = "tvCategory";
            this.tvCategory.Size = new Size(394, 274);
            this.tvCategory.TabIndex = 0;
            this.tvCategory.AfterSelect += new TreeViewEventHandler(this.tvCategory_AfterSelect);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(387, 428);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(89, 25);
            this.cmdCancel.TabIndex = 35;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.Location = new Point(292, 428);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(89, 25);
            this.cmdOK.TabIndex = 34;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // lblView
            // 
            this.lblView.AutoSize = true;
            this.lblView.Dock = DockStyle.Fill;
            this.lblView.Location = new Point(3, 0);
            this.lblView.Name = "lblView";
            this.lblView.Size = new Size(30, 39);
            this.lblView.TabIndex = 36;
            this.lblView.Text = "View";
            this.lblView.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cboView
            // 
            this.cboView.Dock = DockStyle.Fill;
            this.cboView.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboView.FormattingEnabled = true;
            this.cboView.Items.AddRange(new object[] {
                "Study Order",
                "Alphabetically",
                "Categorized"});
            this.cboView.Location = new Point(39, 10);
            this.cboView.Margin = new Padding(3, 10, 3, 3);
            this.cboView.Name = "cboView";
            this.cboView.Size = new Size(387, 21);
            this.cboView.TabIndex = 37;
            this.cboView.SelectedIndexChanged += new EventHandler(this.cboView_SelectedIndexChanged);
            // 
            // cmdFind
            // 
            this.cmdFind.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdFind.BackColor = SystemColors.Control;
            this.cmdFind.Cursor = Cursors.Default;
            this.cmdFind.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdFind.ForeColor = SystemColors.ControlText;
            this.cmdFind.Image = Resources.search_24;
            this.cmdFind.Location = new Point(432, 3);
            this.cmdFind.Name = "cmdFind";
            this.cmdFind.RightToLeft = RightToLeft.No;
            this.cmdFind.Size = new Size(33, 33);
            this.cmdFind.TabIndex = 38;
            this.cmdFind.TextAlign = ContentAlignment.BottomCenter;
            this.cmdFind.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdFind.UseVisualStyleBackColor = true;
            this.cmdFind.Click += new EventHandler(this.cmdFind_Click);
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._viewLayoutPanel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._multiPanel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this.cmdCancel, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this.cmdOK, 0, 2);
            this._mainTableLayoutPanel.Dock = DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.Padding = new Padding(5);
            this._mainTableLayoutPanel.RowCount = 3;
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.Size = new Size(484, 461);
            this._mainTableLayoutPanel.TabIndex = 39;
            // 
            // _viewLayoutPanel
            // 
            this._viewLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.SetColumnSpan(this._viewLayoutPanel, 2);
            this._viewLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._viewLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._viewLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._viewLayoutPanel.Controls.Add(this.lblView, 0, 0);
            this._viewLayoutPanel.Controls.Add(this.cboView, 1, 0);
            this._viewLayoutPanel.Controls.Add(this.cmdFind, 2, 0);
            this._viewLayoutPanel.Dock = DockStyle.Fill;
            this._viewLayoutPanel.Location = new Point(8, 383);
            this._viewLayoutPanel.Name = "_viewLayoutPanel";
            this._viewLayoutPanel.RowCount = 1;
            this._viewLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._viewLayoutPanel.Size = new Size(468, 39);
            this._viewLayoutPanel.TabIndex = 40;
            // 
            // RespondentNumberingForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(484, 461);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "RespondentNumberingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Respondent Numbering Field";
            this.Load += new EventHandler(this.RespondentNumberingForm_Load);
            this._multiPanel.ResumeLayout(false);
            this.panelQuestionnaire.ResumeLayout(false);
            this.panelAlpha.ResumeLayout(false);
            this.panelCategory.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._viewLayoutPanel.ResumeLayout(false);
            this._viewLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
