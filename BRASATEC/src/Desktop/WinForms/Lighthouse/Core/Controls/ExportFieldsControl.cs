/*
 * Lets the user choose which data fields to export and in what order. The left side shows the
 * fields still available in one of three views (upload order, sorted by name, or a category tree),
 * picked with the combo box, and the right list holds the fields chosen for export. The caller
 * sets UploadSymbols, DataFields, DataInfo, Categories and ExportFields, then calls LoadControl.
 * LoadControl fills all three left views and moves the saved ExportFields to the right, and
 * SaveControl writes the right list back to ExportFields and View. MoveRight and MoveLeft keep the
 * three left views in step, removing or restoring the same field in each, and use positions
 * recorded at load to put restored fields back where they started. The chosen view index is
 * persisted through the application settings by LoadControlProperties and SaveControlProperties.
 */
using BRASATEC.Extensions.Comparers;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using global::LighthouseStudio.Core.Abstractions;
using global::LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public partial class ExportFieldsControl : UserControl
{
    /// <summary>
    /// Suffix of the settings key; with section "Export" and control id "Fields" the key becomes
    /// "Export.Fields_ExportView".
    /// </summary>
    private const string m_strViewKey = "ExportView";

    /// <summary>
    /// Maps each field name to its questionnaire list item and the position it had right after
    /// loading. MoveRight takes the item to show on the right from here, and MoveLeft sorts
    /// restored items by this position to rebuild the loaded order.
    /// </summary>
    private readonly Dictionary<string, KeyValuePair<ListViewItem, int>> m_oQuestionnaireNaturalOrder = new Dictionary<string, KeyValuePair<ListViewItem, int>>(); 

    /// <summary>
    /// Same mapping for the alphabetic list; it is only used to put items back at their loaded
    /// position when they move left.
    /// </summary>
    private readonly Dictionary<string, KeyValuePair<ListViewItem, int>> m_oAlphabetNaturalOrder = new Dictionary<string, KeyValuePair<ListViewItem, int>>();

    /// <summary>
    /// Name to node for the clones currently shown in tvFieldsCategory; an entry is dropped when
    /// its field moves right and re-added when it moves back.
    /// </summary>
    private readonly Dictionary<string, TreeNode> m_treeNodes = new Dictionary<string, TreeNode>();

    /// <summary>
    /// Name to node in the source Categories tree; MoveLeft clones from here and uses the source
    /// parent's name to find where the clone belongs.
    /// </summary>
    private readonly Dictionary<string, TreeNode> m_categoricalLookup = new Dictionary<string, TreeNode>();

    /// <summary>
    /// Every field name in alphabetic order, offered by the find dialog; it still holds fields
    /// already moved right, which is why the search falls back to the export list.
    /// </summary>
    private readonly List<string> m_oFindQuestions = [];

    /// <summary>
    /// UploadSymbols, DataFields, DataInfo and Categories are read while LoadControl builds the
    /// views, so they must be set before it runs.
    /// </summary>
    public IList<UploadSymbol> UploadSymbols { protected get; set; }

    public List<DataColumn> DataFields { protected get; set; }

    public Dictionary<string, DataInfo> DataInfo { protected get; set; }

    public TreeNode Categories { protected get; set; }

    /// <summary>
    /// Read by LoadControl to place saved fields on the right; replaced by SaveControl with the
    /// right list in its shown order.
    /// </summary>
    public List<DataColumn> ExportFields { get; set; }

    /// <summary>
    /// Index into cboExportView: 0 study order, 1 alphabetical, 2 categorized. LoadControl assigns
    /// it to SelectedIndex, which throws for values other than -1 to 2.
    /// </summary>
    public int View { get; set; }

    /// <summary>
    /// Set during bulk list changes so lvExportFields_SelectedIndexChanged skips the button refresh
    /// for each intermediate selection change.
    /// </summary>
    private bool m_bIgnoreEvents;

    public ExportFieldsControl()
    {
        InitializeComponent();
    }

    public void LoadControlProperties(string strSection, string strControlId)
    {
        if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
        {
            // Default 0 opens the study order view when no value was stored.
            View = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting($"{strSection}.{strControlId}_{m_strViewKey}", 0);
        }
    }

    public void SaveControlProperties(string strSection, string strControlId)
    {
        if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
        {
            // Settings are loaded before this one key is set, then everything is saved.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting($"{strSection}.{strControlId}_{m_strViewKey}", (int)View);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }
    }

    public void LoadControl()
    {
        // Events stay off while the views are filled and saved fields are moved right, because
        // those steps change the export list selection.
        m_bIgnoreEvents = true;
        LoadQuestionnaireListView();
        foreach (ListViewItem oItem in lvFieldsQuestionnaire.Items)
        {
            // Only the first item per name is recorded; the index is the count so far, so with
            // unique names it equals the item's list position.
            if (!m_oQuestionnaireNaturalOrder.ContainsKey(oItem.Name))
            {
                m_oQuestionnaireNaturalOrder.Add(oItem.Name, new KeyValuePair<ListViewItem, int>(oItem, m_oQuestionnaireNaturalOrder.Count));
            }
        }
        LoadAlphabeticListView();
        foreach (ListViewItem oItem in lvFieldsAlpha.Items)
        {
            if (!m_oAlphabetNaturalOrder.ContainsKey(oItem.Name))
            {
                m_oAlphabetNaturalOrder.Add(oItem.Name, new KeyValuePair<ListViewItem, int>(oItem, m_oAlphabetNaturalOrder.Count));
            }
        }
        LoadCategoricalTreeView();
        // Moves the saved fields right without selecting them, so the left views show only what
        // remains; names missing from the questionnaire map are dropped.
        MoveRight(ExportFields.Select(e => e.ColumnName).ToList(), false);
        RefreshMoveBtns();
        RefreshUpDownBtns();
        m_bIgnoreEvents = false;
        // Set after events are back on so the combo's handler runs and shows the matching panel.
        cboExportView.SelectedIndex = View;
    }

    public void SaveControl()
    {
        // ToDictionary throws on duplicate column names, and the lookup throws if a right-side
        // item's name is not among DataFields.
        var oFields = DataFields.ToDictionary(k => k.ColumnName, k => k);
        ExportFields = lvExportFields.Items.Cast<ListViewItem>().Select(i => oFields[i.Name]).ToList();
        View = cboExportView.SelectedIndex;
    }

    public void ClearControl()
    {
        lvFieldsQuestionnaire.Items.Clear();
        lvFieldsQuestionnaire.Select();

        lvFieldsAlpha.Items.Clear();
        lvFieldsAlpha.Select();

        tvFieldsCategory.Nodes.Clear();
        tvFieldsCategory.Select();

        // -1 clears the combo; the view handler has no case for it, so the shown panel stays as it
        // was.
        cboExportView.SelectedIndex = -1;
    }

    private void LoadQuestionnaireListView()
    {
        var oUploadOrder = new Dictionary<string, int>();
        // Keeps the first index of each symbol name, so a repeated name sorts at its earliest
        // position.
        for (int i = 0; i < UploadSymbols.Count; i++)
        {
            if (!oUploadOrder.ContainsKey(UploadSymbols[i].Name))
            {
                oUploadOrder.Add(UploadSymbols[i].Name, i);
            }
        }

        // Fields that have a symbol, in symbol order; sys_SequentialRespNum is kept out here
        // because it takes slot 0.
        var oSortedFields = DataFields
            .Where(u => oUploadOrder.ContainsKey(u.ColumnName) && !u.ColumnName.Equals("sys_SequentialRespNum"))
            .OrderBy(u => oUploadOrder[u.ColumnName])
            .ToArray();
        // Example: symbols [Q2, Q1] and DataFields [sys_SequentialRespNum, Q1, X, Q2] give items
        // [sys_SequentialRespNum, Q2, Q1, X].
        var items = new ListViewItem[DataFields.Count];
        int offset = 0;

        if (DataFields.Any(x => x.ColumnName == "sys_SequentialRespNum"))
        {
            items[0] = new ListViewItem("sys_SequentialRespNum") { Name = "sys_SequentialRespNum" };
            items[0].SubItems.Add(global::LighthouseStudio.Core.Abstractions.DataCategory.System.ToDescription());
            items[0].SubItems.Add(DataInfo["sys_SequentialRespNum"].DBInfo.DataTypeLabel());
            offset = 1;
        }
        // Each iteration writes only its own slot, so the parallel fill does not race on the
        // array; these fields need a DataInfo entry or the indexer throws.
        Parallel.For(0, oSortedFields.Length, i =>
            {
                DataInfo oInfo = DataInfo[oSortedFields[i].ColumnName];
                items[i + offset] = new ListViewItem(oInfo.Name) { Name = oInfo.Name };
                items[i + offset].SubItems.Add(oInfo.Owner.Category.ToDescription());
                items[i + offset].SubItems.Add(oInfo.DBInfo.DataTypeLabel());
            });
        // Fields without a symbol follow in DataFields order, and they get "Unknown" and the
        // column's own type when no owner info exists.
        var oLeftOvers = DataFields
            .Where(u => !oUploadOrder.ContainsKey(u.ColumnName) && !u.ColumnName.Equals("sys_SequentialRespNum"))
            .ToArray();
        // Leftovers start after the system row and the sorted fields.
        offset += oSortedFields.Length;
        Parallel.For(0, oLeftOvers.Length, i =>
            {
                items[i + offset] = new ListViewItem(oLeftOvers[i].ColumnName) { Name = oLeftOvers[i].ColumnName };
                if (DataInfo.TryGetValue(oLeftOvers[i].ColumnName, out DataInfo oInfo) && oInfo.Owner != null)
                {
                    items[i + offset].SubItems.Add(oInfo.Owner.Category.ToDescription());
                    items[i + offset].SubItems.Add(oInfo.DBInfo.DataTypeLabel());
                }
                else
                {
                    items[i + offset].SubItems.Add("Unknown");
                    items[i + offset].SubItems.Add(oLeftOvers[i].DataTypeLabel());
                }
            });
        // One redraw for the whole batch instead of one per item.
        lvFieldsQuestionnaire.BeginUpdate();
        lvFieldsQuestionnaire.Items.AddRange(items);
        lvFieldsQuestionnaire.EndUpdate();
    }

    private void LoadAlphabeticListView()
    {
        var oSortedFields = new List<DataColumn>(DataFields);
        var oSorter = new NaturalStringComparer();
        // Sorts a copy, so DataFields keeps its own order.
        oSortedFields.Sort((a, b) => oSorter.Compare(a.ColumnName, b.ColumnName));

        var items = new ListViewItem[DataFields.Count];
        Parallel.For(0, oSortedFields.Count, i =>
            {
                items[i] = new ListViewItem(oSortedFields[i].ColumnName) { Name = oSortedFields[i].ColumnName };
                if (DataInfo.TryGetValue(oSortedFields[i].ColumnName, out DataInfo oInfo) && oInfo.Owner != null)
                {
                    items[i].SubItems.Add(oInfo.Owner.Category.ToDescription());
                    items[i].SubItems.Add(oInfo.DBInfo.DataTypeLabel());
                }
                else
                {
                    items[i].SubItems.Add("Unknown");
                    items[i].SubItems.Add(oSortedFields[i].DataTypeLabel());
                }
            });
        // The find list reuses the same sorted order.
        m_oFindQuestions.AddRange(oSortedFields.Select(x => x.ColumnName));

        lvFieldsAlpha.BeginUpdate();
        lvFieldsAlpha.Items.AddRange(items);
        lvFieldsAlpha.EndUpdate();
    }

    private void LoadCategoricalTreeView()
    {
        tvFieldsCategory.BeginUpdate();
        // Clone copies each node with its subtree, so removing displayed nodes leaves Categories
        // intact for later restores.
        tvFieldsCategory.Nodes.AddRange(Categories.Nodes.Cast<TreeNode>().Select(x => (TreeNode)x.Clone()).ToArray());

        // Only the first node per name is indexed; later duplicates cannot be removed by name.
        foreach (TreeNode oNode in tvFieldsCategory.Nodes.BreadthFirstSearch())
        {
            if (!m_treeNodes.ContainsKey(oNode.Name))
            {
                m_treeNodes.Add(oNode.Name, oNode);
            }
        }
        foreach (TreeNode oNode in Categories.BreadthFirstSearch())
        {
            if (!m_categoricalLookup.ContainsKey(oNode.Name))
            {
                m_categoricalLookup.Add(oNode.Name, oNode);
            }
        }

        // Only the top level is expanded.
        foreach (TreeNode oNode in tvFieldsCategory.Nodes)
        {
            oNode.Expand();
        }
        tvFieldsCategory.EndUpdate();
    }

    private void RefreshMoveBtns()
    {
        // The questionnaire list count stands for all three left views, since every move removes
        // or restores a field in each of them.
        cmdMoveLeft.Enabled = lvExportFields.Items.Count != 0;
        cmdMoveAllLeft.Enabled = lvExportFields.Items.Count != 0;
        cmdMoveRight.Enabled = lvFieldsQuestionnaire.Items.Count != 0;
        cmdMoveAllRight.Enabled = lvFieldsQuestionnaire.Items.Count != 0;
    }

    private void RefreshUpDownBtns()
    {
        if (lvExportFields.SelectedItems.Count >= 1)
        {
            // If first item
            cmdUp.Enabled = !lvExportFields.Items[0].Selected;
            // If last item
            int iTotal = lvExportFields.Items.Count - 1;
            // With 5 items and indices {1, 4} selected, Up stays enabled and Down is disabled
            // because index 4 is last.
            int iSelected = lvExportFields.SelectedIndices[lvExportFields.SelectedIndices.Count - 1];
            cmdDown.Enabled = iSelected != iTotal;
        }
        else
        {
            cmdUp.Enabled = false;
            cmdDown.Enabled = false;
        }
    }

    private void MoveRight(List<string> oFieldNames, bool bSelect = true)
    {
        Cursor.Current = Cursors.WaitCursor;
        m_bIgnoreEvents = true;

        // New fields go after the last selected export item, or at the end; with selection {1},
        // iInsert is 2.
        int iInsert = lvExportFields.SelectedIndices.Count == 0 ? lvExportFields.Items.Count : lvExportFields.SelectedIndices[lvExportFields.SelectedIndices.Count - 1] + 1;

        lvFieldsQuestionnaire.BeginUpdate();
        lvFieldsAlpha.BeginUpdate();
        tvFieldsCategory.BeginUpdate();
        lvExportFields.BeginUpdate();
        // Cleared so that, when bSelect is true, only the newly moved items end up selected.
        lvExportFields.SelectedIndices.Clear();

        var fieldsToRemove = new HashSet<string>(oFieldNames);
        // Filters by Text; the questionnaire list is rebuilt before its items are added to the
        // export list, because a ListViewItem can belong to only one ListView at a time.
        var fieldsToMove = lvFieldsQuestionnaire.Items.Cast<ListViewItem>().Where(l => !fieldsToRemove.Contains(l.Text)).ToArray();
        int selectedMoveFields = -1;
        // The first selected index is kept so the list scrolls back near the same place after the
        // rebuild.
        if (lvFieldsQuestionnaire.SelectedIndices.Count > 0)
        {
            selectedMoveFields = lvFieldsQuestionnaire.SelectedIndices[0];
        }

        lvFieldsQuestionnaire.Items.Clear();
        lvFieldsQuestionnaire.Items.AddRange(fieldsToMove);
        if (selectedMoveFields != -1 && selectedMoveFields < lvFieldsQuestionnaire.Items.Count)
        {
            lvFieldsQuestionnaire.Items[selectedMoveFields].EnsureVisible();
        }

        fieldsToMove = lvFieldsAlpha.Items.Cast<ListViewItem>().Where(l => !fieldsToRemove.Contains(l.Text)).ToArray();
        selectedMoveFields = -1;
        if (lvFieldsAlpha.SelectedIndices.Count > 0)
        {
            selectedMoveFields = lvFieldsAlpha.SelectedIndices[0];
        }
        lvFieldsAlpha.Items.Clear();
        lvFieldsAlpha.Items.AddRange(fieldsToMove);
        if (selectedMoveFields != -1 && selectedMoveFields < lvFieldsAlpha.Items.Count)
        {
            lvFieldsAlpha.Items[selectedMoveFields].EnsureVisible();
        }

        // Only fields shown as tree nodes are removed; category nodes not named in the list stay.
        foreach (string strField in oFieldNames)
        {
            if (m_treeNodes.ContainsKey(strField))
            {
                m_treeNodes[strField].Remove();
                m_treeNodes.Remove(strField);
            }
        }

        int offset = lvExportFields.Items.Count;
        fieldsToMove = new ListViewItem[offset + oFieldNames.Count];
        var oItems = lvExportFields.Items.Cast<ListViewItem>().ToArray();
        Array.Copy(oItems, fieldsToMove, iInsert);
        // Leaves a gap of oFieldNames.Count slots at iInsert; export [A,B,C,D] with iInsert 2 and
        // two names becomes [A,B,_,_,C,D].
        Array.Copy(oItems, iInsert, fieldsToMove, iInsert + oFieldNames.Count, oItems.Length - iInsert);

        // Each name fills its own gap slot; names missing from the questionnaire map leave null.
        Parallel.For(0, oFieldNames.Count, i =>
        {
            string strFieldName = oFieldNames[i];
            if (m_oQuestionnaireNaturalOrder.ContainsKey(strFieldName))
            {
                ListViewItem oFieldItem = m_oQuestionnaireNaturalOrder[strFieldName].Key;
                fieldsToMove[iInsert + i] = oFieldItem;
            }
            else
            {
                fieldsToMove[iInsert + i] = null;
            }
        });
        // Sort is not necessary, in this case - order from questionnaire naturals 
        lvExportFields.Items.Clear();
        // Nulls are filtered only here; fieldsToMove keeps them so the selection loop below can
        // still index by iInsert + i.
        lvExportFields.Items.AddRange(fieldsToMove.Where(v => v != null).ToArray()); //###### get rid of nulls

        // Items were taken from the questionnaire map, so they are the same objects now in the
        // export list.
        if (bSelect)
        {
            for (int i = 0; i < oFieldNames.Count; i++)
            {
                ListViewItem item = fieldsToMove[iInsert + i];
                if (item != null)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                }
            }
        }

        lvFieldsQuestionnaire.EndUpdate();
        lvFieldsAlpha.EndUpdate();
        tvFieldsCategory.EndUpdate();
        lvExportFields.EndUpdate();
        m_bIgnoreEvents = false;
        Cursor.Current = Cursors.Default;
    }

    private void MoveLeft(List<string> oFieldNames)
    {
        Cursor.Current = Cursors.WaitCursor;
        m_bIgnoreEvents = true;
        // The start of the selected block, shifted back by the moved count, is used only to scroll
        // the export list near where the block was.
        int iInsert = lvExportFields.SelectedIndices.Count == 0 ? lvExportFields.Items.Count : lvExportFields.SelectedIndices[0];
        iInsert -= oFieldNames.Count;

        lvFieldsQuestionnaire.BeginUpdate();
        lvFieldsAlpha.BeginUpdate();
        tvFieldsCategory.BeginUpdate();
        lvExportFields.BeginUpdate();

        // Cleared so that only the restored fields end up selected in the left views.
        lvFieldsQuestionnaire.SelectedIndices.Clear();
        lvFieldsAlpha.SelectedIndices.Clear();
        tvFieldsCategory.SelectedNode = null;
        var fieldsToRemove = new HashSet<string>(oFieldNames);
        // Remove from list
        var fieldsToMove = lvExportFields.Items.Cast<ListViewItem>().Where(l => !fieldsToRemove.Contains(l.Text)).ToArray();
        lvExportFields.Items.Clear();
        lvExportFields.Items.AddRange(fieldsToMove);
        if (iInsert >= 0 && iInsert < lvExportFields.Items.Count)
        {
            lvExportFields.Items[iInsert].EnsureVisible();
        }

        // Put back in list
        int offset = lvFieldsQuestionnaire.Items.Count;
        // Both arrays are sized from the questionnaire count, since both left lists hold the same
        // remaining fields.
        fieldsToMove = new ListViewItem[offset + oFieldNames.Count];
        ListViewItem[] listAlpha = new ListViewItem[offset + oFieldNames.Count];
        lvFieldsQuestionnaire.Items.CopyTo(fieldsToMove, 0);
        lvFieldsAlpha.Items.CopyTo(listAlpha, 0);

        // The indexers throw for any name that was not recorded at load.
        Parallel.For(0, oFieldNames.Count, i =>
        {
            fieldsToMove[offset + i] = m_oQuestionnaireNaturalOrder[oFieldNames[i]].Key;
            listAlpha[offset + i] = m_oAlphabetNaturalOrder[oFieldNames[i]].Key;
        });
        // Example: loaded order [A0, B1, C2], current [A, C] plus returning B gives [A, C, B],
        // sorted back to [A, B, C].
        Array.Sort(fieldsToMove, (l1, l2) =>
        {
            KeyValuePair<ListViewItem, int> oItem = m_oQuestionnaireNaturalOrder[l1.Text];
            return oItem.Value.CompareTo(m_oQuestionnaireNaturalOrder[l2.Text].Value);
        });
        lvFieldsQuestionnaire.Items.Clear();
        lvFieldsQuestionnaire.Items.AddRange(fieldsToMove);
        Array.Sort(listAlpha, (l1, l2) =>
        {
            KeyValuePair<ListViewItem, int> oItem = m_oAlphabetNaturalOrder[l1.Text];
            return oItem.Value.CompareTo(m_oAlphabetNaturalOrder[l2.Text].Value);
        });
        lvFieldsAlpha.Items.Clear();
        lvFieldsAlpha.Items.AddRange(listAlpha);
        // Categorical nodes are restored from the original categories
        foreach (string strField in oFieldNames)
        {
            // Throws if the field has no source node; the source node must have a parent.
            TreeNode oCatNode = m_categoricalLookup[strField];
            var oCatClone = (TreeNode)oCatNode.Clone();
            m_treeNodes[oCatClone.Name] = oCatClone;
            TreeNodeCollection oCollection;
            // A clone goes under the displayed node named like its source parent, or at the top
            // level when none is shown.
            if (m_treeNodes.TryGetValue(oCatNode.Parent.Name, out TreeNode oParentNode))
            {
                oCollection = oParentNode.Nodes;
            }
            else
            {
                oCollection = tvFieldsCategory.Nodes;
            }
            if (oCollection.Count == 0)
            {
                oCollection.Add(oCatClone);
            }
            else
            {
                // BinarySearch needs the siblings sorted by TreeNodeExtensions.Comparer; a miss
                // returns the complement of the insertion index, so siblings [A, C] and new B give
                // -2, and ~(-2) is 1.
                int iIndex = Array.BinarySearch(oCollection.Cast<TreeNode>().ToArray(), oCatClone, TreeNodeExtensions.Comparer);
                oCollection.Insert(~iIndex, oCatClone);
            }
            // Each restored field is selected in all three views so it shows whichever view is
            // active; the tree keeps only the last one.
            tvFieldsCategory.SelectedNode = oCatClone;
            oCatClone.EnsureVisible();
            m_oQuestionnaireNaturalOrder[strField].Key.Selected = true;
            m_oQuestionnaireNaturalOrder[strField].Key.EnsureVisible();
            m_oAlphabetNaturalOrder[strField].Key.Selected = true;
            m_oAlphabetNaturalOrder[strField].Key.EnsureVisible();
        }

        lvFieldsQuestionnaire.EndUpdate();
        lvFieldsAlpha.EndUpdate();
        tvFieldsCategory.EndUpdate();
        lvExportFields.EndUpdate();
        m_bIgnoreEvents = false;
        Cursor.Current = Cursors.Default;
    }

    private static bool FindAndSelectItem(ListView lv, string strItem)
    {
        // Matches the item Name key and does not search subitems; only the first match is
        // selected.
        var items = lv.Items.Find(strItem, false);
        if (items.Length > 0)
        {
            lv.BeginUpdate();
            // Clears the selection so only the found item stays selected.
            lv.SelectedIndices.Clear();
            items[0].Selected = true;
            lv.EndUpdate();
            items[0].EnsureVisible();
            return true;
        }
        return false;
    }

    private static bool FindAndSelectItem(TreeView tv, string strItem)
    {
        var oNode = tv.Nodes.FindBreadthFirstSearch(strItem);
        if (oNode != null)
        {
            tv.SelectedNode = oNode;
            oNode.EnsureVisible();
            return true;
        }
        return false;
    }

    private void FindItemDialog()
    {
        // Nothing is loaded yet, so no dialog is shown.
        if (m_oFindQuestions.Count == 0)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("There are no fields to search.", "Lighthouse Studio");
            return;
        }

        var oDialog = new FindObjectWindow();
        oDialog.Initialize(m_oFindQuestions, null, null, "Find Field");
        var bFound = false;
        // Reopens the dialog after each miss until a field is found or the user cancels.
        while (!bFound)
        {
            // A false or null dialog result ends the search.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(oDialog, true) != true)
            {
                break;
            }
            switch (cboExportView.SelectedIndex)
            {
                case 0:
                    bFound = FindAndSelectItem(lvFieldsQuestionnaire, oDialog.SelectedObject);
                    break;
                case 1:
                    bFound = FindAndSelectItem(lvFieldsAlpha, oDialog.SelectedObject);
                    break;
                case 2:
                    bFound = FindAndSelectItem(tvFieldsCategory, oDialog.SelectedObject);
                    break;
            }
            // Fields already moved right are only in the export list, so it is searched next.
            if (!bFound)
            {
                bFound = FindAndSelectItem(lvExportFields, oDialog.SelectedObject);
            }
            if (!bFound)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The field '{oDialog.SelectedObject}' was not found.", "Lighthouse Studio");
            }
        }
    }

    private static IEnumerable<string> NodeNamesToMove(TreeNode node)
    {
        // Walks the whole subtree and keeps only nodes with a Tag, so a category node yields its
        // tagged descendants but not itself.
        return node.BreadthFirstSearch().Where(n => n.Tag != null).Select(n => n.Name);
    }

    #region Events
    private void lvFieldsQuestionnaire_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // Gets all the selected items to move over
        MoveRight(lvFieldsQuestionnaire.SelectedItems.Cast<ListViewItem>().Select(x => x.Name).ToList());
        // Button states follow the new list counts and selection, since events were off during the
        // move.
        RefreshMoveBtns();
        RefreshUpDownBtns();
    }

    private void lvFieldsAlpha_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // Gets all the selected items to move over
        MoveRight(lvFieldsAlpha.SelectedItems.Cast<ListViewItem>().Select(x => x.Name).ToList());
        RefreshMoveBtns();
        RefreshUpDownBtns();
    }

    private void tvFieldsCategory_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        // The event arguments are not read, so cmdMoveRight_Click can call this with nulls.
        if (tvFieldsCategory.SelectedNode != null)
        {
            MoveRight(NodeNamesToMove(tvFieldsCategory.SelectedNode).ToList());
            RefreshMoveBtns();
            RefreshUpDownBtns();
        }
    }

    private void lvExportFields_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // Moves every selected export item back to the left views.
        MoveLeft(lvExportFields.SelectedItems.Cast<ListViewItem>().Select(x => x.Name).ToList());
        RefreshMoveBtns();
        RefreshUpDownBtns();
    }

    private void lvExportFields_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Skipped during bulk moves; the caller refreshes the buttons once afterwards.
        if (m_bIgnoreEvents)
        {
            return;
        }

        RefreshUpDownBtns();
    }

    private void cmdMoveRight_Click(object sender, EventArgs e)
    {
        switch (cboExportView.SelectedIndex)
        {
            case 0:
                // The double-click handlers read only the current selection, so passing null
                // arguments is enough.
                lvFieldsQuestionnaire_MouseDoubleClick(null, null);
                break;
            case 1:
                lvFieldsAlpha_MouseDoubleClick(null, null);
                break;
            case 2:
                tvFieldsCategory_NodeMouseDoubleClick(null, null);
                break;
        }
    }

    private void cmdMoveAllRight_Click(object sender, EventArgs e)
    {
        int iIndex = cboExportView.SelectedIndex;
        switch (iIndex)
        {
            case 0:
                MoveRight(lvFieldsQuestionnaire.Items.Cast<ListViewItem>().Select(x => x.Name).ToList());
                break;
            case 1:
                MoveRight(lvFieldsAlpha.Items.Cast<ListViewItem>().Select(x => x.Name).ToList());
                break;
            case 2:
                // Takes a snapshot of the top-level nodes because MoveRight removes nodes from the
                // live collection during the loop.
                foreach (TreeNode oNode in tvFieldsCategory.Nodes.Cast<TreeNode>().ToArray())
                {
                    MoveRight(NodeNamesToMove(oNode).ToList());
                }
                break;
        }
        RefreshMoveBtns();
        RefreshUpDownBtns();
    }

    private void cmdMoveLeft_Click(object sender, EventArgs e)
    {
        lvExportFields_MouseDoubleClick(null, null);
    }

    private void cmdMoveAllLeft_Click(object sender, EventArgs e)
    {
        MoveLeft(lvExportFields.Items.Cast<ListViewItem>().Select(x => x.Name).ToList());
        RefreshMoveBtns();
        RefreshUpDownBtns();
    }

    private void cboExportView_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only the panel changes; all three views already hold the same remaining fields.
        switch (cboExportView.SelectedIndex)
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
        }
    }

    private void cmdExportFind_Click(object sender, EventArgs e)
    {
        FindItemDialog();
    }

    private void cmdUp_Click(object sender, EventArgs e)
    {
        // The extension moves the selected items; the buttons are refreshed for the new positions.
        lvExportFields.MoveSelectedUp();
        RefreshUpDownBtns();
    }

    private void cmdDown_Click(object sender, EventArgs e)
    {
        lvExportFields.MoveSelectedDown();
        RefreshUpDownBtns();
    }
    #endregion
}
