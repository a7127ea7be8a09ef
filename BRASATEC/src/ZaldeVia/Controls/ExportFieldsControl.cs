/*
 * Lets the user choose which data columns to export and in what order: the left side shows the
 * remaining fields in one of three views (a list in upload order, an alphabetical list, or a
 * category tree, switched by cboExportView), and the right side, lvExportFields, is the export
 * list. UploadSymbols, DataFields, DataInfo, Categories and ExportFields must be set before
 * LoadControl, which builds all three views and then moves ExportFields to the right. MoveRight
 * and MoveLeft keep the three views in step, using dictionaries of the original items and their
 * load positions to restore order when fields come back. SaveControl reads the export list back
 * into ExportFields and View.
 */
using LighthouseStudio.Core.Properties;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
  public partial class ExportFieldsControl : UserControl
  {
    /// <summary>
    /// Suffix of the settings key, so the stored key has the form "section.controlId_ExportView",
    /// e.g. "Export.Fields_ExportView".
    /// </summary>
    const string m_strViewKey = "ExportView";
    /// <summary>
    /// Set during LoadControl, MoveRight and MoveLeft so lvExportFields_SelectedIndexChanged skips
    /// the per-change button refresh; the callers refresh once at the end.
    /// </summary>
    bool m_bIgnoreEvents = false;

    /// <summary>
    /// Inputs with public setters and protected getters; none is null-checked, so LoadControl fails
    /// if any is unset.
    /// </summary>
    public IList<UploadSymbol> UploadSymbols { protected get; set; }
    public List<DataColumn> DataFields { protected get; set; }
    public Dictionary<String, DataInfo> DataInfo { protected get; set; }
    public TreeNode Categories { protected get; set; }

    /// <summary>
    /// Field name to the questionnaire-view item and its index at load time. These same
    /// ListViewItem instances are the ones shown in lvExportFields, and the index is the sort key
    /// MoveLeft uses to put returning items back in place.
    /// </summary>
    readonly Dictionary<String, KeyValuePair<ListViewItem, int>> m_oQuestionnaireNaturalOrder;
    /// <summary>
    /// Field name to the alphabetical-view item and its load index; these items are only removed
    /// and re-added, never shown on the right.
    /// </summary>
    readonly Dictionary<String, KeyValuePair<ListViewItem, int>> m_oAlphabetNaturalOrder;
    /// <summary>
    /// Field name to the node currently in tvFieldsCategory (a clone); MoveRight removes entries
    /// and MoveLeft adds fresh clones.
    /// </summary>
    readonly Dictionary<String, TreeNode> m_treeNodes;
    /// <summary>
    /// Field name to the node in the original Categories tree; kept unchanged as the template to
    /// clone and as the source of each field's parent name.
    /// </summary>
    readonly Dictionary<String, TreeNode> m_categoricalLookup;
    /// <summary>
    /// Names offered by the find dialog, filled in alphabetical-view order and covering every field
    /// on either side.
    /// </summary>
    readonly List<string> m_oFindQuestions;

    /// <summary>
    /// Input to LoadControl (the initial export list) and output of SaveControl.
    /// </summary>
    public List<DataColumn> ExportFields { get; set; }

    /// <summary>
    /// Index into cboExportView's three entries; a value outside -1..2 makes the SelectedIndex
    /// assignment in LoadControl throw.
    /// </summary>
    public int View { get; set; }

    public ExportFieldsControl()
    {
      m_oQuestionnaireNaturalOrder = new Dictionary<string, KeyValuePair<ListViewItem, int>>();
      m_oAlphabetNaturalOrder = new Dictionary<string, KeyValuePair<ListViewItem, int>>();
      m_treeNodes = new Dictionary<string, TreeNode>();
      m_categoricalLookup = new Dictionary<string, TreeNode>();
      m_oFindQuestions = new List<string>();

      InitializeComponent();
    }

    /// <summary>
    /// Leaves View unchanged when no settings store exists; otherwise the stored value, or 0 by
    /// default.
    /// </summary>
    public void LoadControlProperties(String strSection, String strControlId)
    {
      if (GlobalVariablesSingleton.FormSettings != null)
      {
        View = GlobalVariablesSingleton.FormSettings.GetSetting<int>(strSection + "." + strControlId + "_" + m_strViewKey, 0);
      }
    }

    public void SaveControlProperties(String strSection, String strControlId)
    {
      // Reloads the store, sets the one view key and writes it back.
      if (GlobalVariablesSingleton.FormSettings != null)
      {
        GlobalVariablesSingleton.FormSettings.Load();
        GlobalVariablesSingleton.FormSettings.SetSetting<int>(strSection + "." + strControlId + "_" + m_strViewKey, View);
        GlobalVariablesSingleton.FormSettings.Save();
      }
    }

    /// <summary>
    /// Expects one call per instance: the lookup dictionaries are filled with Add and never
    /// cleared, so a second call would hit duplicate keys.
    /// </summary>
    public void LoadControl()
    {
      m_bIgnoreEvents = true;

      // The questionnaire items must be recorded before MoveRight, which looks up every moved name
      // in m_oQuestionnaireNaturalOrder; Count at each Add gives the indexes 0, 1, 2 and so on.
      LoadQuestionnaireListView();
      foreach (ListViewItem oItem in lvFieldsQuestionnaire.Items)
      {
        m_oQuestionnaireNaturalOrder.Add(oItem.Name, new KeyValuePair<ListViewItem, int>(oItem, m_oQuestionnaireNaturalOrder.Count));
      }

      LoadAlphabeticListView();
      foreach (ListViewItem oItem in lvFieldsAlpha.Items)
      {
        m_oAlphabetNaturalOrder.Add(oItem.Name, new KeyValuePair<ListViewItem, int>(oItem, m_oAlphabetNaturalOrder.Count));
      }

      LoadCategoricalTreeView();
      // Names in ExportFields that are not in DataFields have no item and are dropped by
      // MoveRight; bSelect false leaves the export list unselected.
      List<String> fields = ExportFields.Select(e => e.ColumnName).ToList();
      MoveRight(fields, false);
      RefreshMoveBtns();
      RefreshUpDownBtns();

      // Setting SelectedIndex fires cboExportView_SelectedIndexChanged, which shows the matching
      // page; that handler does not check the flag.
      m_bIgnoreEvents = false;

      cboExportView.SelectedIndex = View;
    }

    public void SaveControl()
    {
      // Every export item was built from DataFields, so each name resolves; duplicate column names
      // would make ToDictionary throw.
      var fields = DataFields.ToDictionary(k => k.ColumnName, k => k);
      ExportFields = lvExportFields.Items.Cast<ListViewItem>().Select(i => fields[i.Name]).ToList();
      View = cboExportView.SelectedIndex;
    }

    public void ClearControl()
    {
      // Only the left views and the view choice are reset; the export list and the lookup
      // dictionaries keep their contents, and index -1 matches no case in the view handler, so the
      // shown page stays.
      lvFieldsQuestionnaire.Items.Clear();
      lvFieldsQuestionnaire.Select();
      lvFieldsAlpha.Items.Clear();
      lvFieldsAlpha.Select();
      tvFieldsCategory.Nodes.Clear();
      tvFieldsCategory.Select();

      cboExportView.SelectedIndex = -1;
    }

    // we use the questionnaireListView as base map items to fields
    void LoadQuestionnaireListView()
    {
      // Field name to its position in UploadSymbols; a repeated symbol name would throw in Add.
      var uploadOrder = new Dictionary<String, int>();
      for (int i = 0; i < UploadSymbols.Count; i++)
      {
        uploadOrder.Add(UploadSymbols[i].Name, i);
      }
      // Fields known to the upload symbols, in upload order, with the sequential respondent number
      // held out for slot 0.
      var sorted = DataFields.Where(u => uploadOrder.ContainsKey(u.ColumnName) && !u.ColumnName.Equals("sys_SequentialRespNum")).OrderBy(u => uploadOrder[u.ColumnName]).ToArray();

      // Slot layout: sys_SequentialRespNum first if present, then upload-ordered fields, then the
      // rest in DataFields order. Example: DataFields [Q2, sys_SequentialRespNum, X, Q1] with
      // symbols [Q1, Q2] gives [sys_SequentialRespNum, Q1, Q2, X].
      ListViewItem[] items = new ListViewItem[DataFields.Count];
      int offset = 0;

      // add sys_SequentialRespNum if it exists
      if (DataFields.Any(x => x.ColumnName.Equals("sys_SequentialRespNum")))
      {
        items[0] = new ListViewItem("sys_SequentialRespNum") { Name = "sys_SequentialRespNum" };
        items[0].SubItems.Add(BRASATEC.ZaldeVia.Modules.EDataCategory.Enum.SYSTEM.ToDescription());
        items[0].SubItems.Add(DataInfo["sys_SequentialRespNum"].DBInfo.DataTypeLabel());

        offset = 1;
      }

      // Each iteration writes only its own slot, so no locking is needed; these fields need a
      // DataInfo entry with an Owner, or the indexer or Owner access fails inside the parallel
      // loop.
      Parallel.For(0, sorted.Length, delegate (int i)
      {
        var info = DataInfo[sorted[i].ColumnName];
        items[i + offset] = new ListViewItem(info.Name)
        {
          Name = info.Name
        };
        items[i + offset].SubItems.Add(info.Owner.Category.ToDescription());
        items[i + offset].SubItems.Add(info.DBInfo.DataTypeLabel());
      });

      // cruise through the leftovers and add them in
      var rawOrder = DataFields.Where(u => !uploadOrder.ContainsKey(u.ColumnName) && !u.ColumnName.Equals("sys_SequentialRespNum")).ToArray();
      // Moves the write position past the upload-ordered block for the leftover fields.
      offset += sorted.Length;
      // Leftovers may lack DataInfo or an Owner; they show "Unknown" and the column's own type
      // label instead.
      Parallel.For(0, rawOrder.Length, delegate (int i)
      {
        items[i + offset] = new ListViewItem(rawOrder[i].ColumnName)
        {
          Name = rawOrder[i].ColumnName
        };
        DataInfo info;
        if (DataInfo.TryGetValue(rawOrder[i].ColumnName, out info) && info.Owner != null)
        {
          items[i + offset].SubItems.Add(info.Owner.Category.ToDescription());
          items[i + offset].SubItems.Add(info.DBInfo.DataTypeLabel());
        }
        else
        {
          items[i + offset].SubItems.Add("Unknown");
          items[i + offset].SubItems.Add(rawOrder[i].DataTypeLabel());
        }
      });

      lvFieldsQuestionnaire.BeginUpdate();
      lvFieldsQuestionnaire.Items.AddRange(items);
      lvFieldsQuestionnaire.EndUpdate();
    }

    void LoadAlphabeticListView()
    {
      // Copies DataFields so the sort does not reorder the caller's list; unlike the questionnaire
      // view, sys_SequentialRespNum is sorted in with the rest.
      var sorted = new List<DataColumn>(DataFields);
      var sorter = new NaturalStringComparer(false);
      TimSortExtender.TimSort(sorted, (a, b) => sorter.Compare(a.ColumnName, b.ColumnName));

      ListViewItem[] items = new ListViewItem[DataFields.Count];
      Parallel.For(0, sorted.Count, delegate (int i)
      {
        items[i] = new ListViewItem(sorted[i].ColumnName)
        {
          Name = sorted[i].ColumnName
        };
        DataInfo info;
        if (DataInfo.TryGetValue(sorted[i].ColumnName, out info) && info.Owner != null)
        {
          items[i].SubItems.Add(info.Owner.Category.ToDescription());
          items[i].SubItems.Add(info.DBInfo.DataTypeLabel());
        }
        else
        {
          items[i].SubItems.Add("Unknown");
          items[i].SubItems.Add(sorted[i].DataTypeLabel());
        }
      });

      // Appends rather than replaces, so each load adds another full set of names.
      m_oFindQuestions.AddRange(sorted.Select(x => x.ColumnName));

      lvFieldsAlpha.BeginUpdate();
      lvFieldsAlpha.Items.AddRange(items);
      lvFieldsAlpha.EndUpdate();
    }

    void LoadCategoricalTreeView()
    {
      tvFieldsCategory.BeginUpdate();
      // Shows clones of the top-level category nodes, leaving Categories untouched as the template
      // for MoveLeft.
      tvFieldsCategory.Nodes.AddRange(Categories.Nodes.Cast<TreeNode>().Select(x => (TreeNode)x.Clone()).ToArray());
      foreach (var node in tvFieldsCategory.Nodes.BreadthFirstSearch())
      {
        // Both indexes are keyed by Name, so two nodes with the same name make Add throw.
        m_treeNodes.Add(node.Name, node);
      }
      foreach (TreeNode node in Categories.BreadthFirstSearch())
      {
        m_categoricalLookup.Add(node.Name, node);
      }
      // Only the top level is expanded.
      foreach (TreeNode node in tvFieldsCategory.Nodes)
      {
        node.Expand();
      }
      tvFieldsCategory.EndUpdate();
    }

    /// <summary>
    /// Right-move buttons look only at the questionnaire list, which holds every field not yet
    /// exported.
    /// </summary>
    void RefreshMoveBtns()
    {
      // export to left or export all to left
      cmdMoveLeft.Enabled = (lvExportFields.Items.Count != 0);
      cmdMoveAllLeft.Enabled = (lvExportFields.Items.Count != 0);

      // export to right or export all to right
      cmdMoveRight.Enabled = (lvFieldsQuestionnaire.Items.Count != 0);
      cmdMoveAllRight.Enabled = (lvFieldsQuestionnaire.Items.Count != 0);
    }

    /// <summary>
    /// Up is disabled when the first row is selected; Down compares the last entry of
    /// SelectedIndices with the last row. Example: five rows with 1 and 4 selected enables Up and
    /// disables Down.
    /// </summary>
    void RefreshUpDownBtns()
    {
      if (lvExportFields.SelectedItems.Count >= 1)
      {
        // move up button
        cmdUp.Enabled = (lvExportFields.Items[0].Selected == false);

        // move down button
        int iLast = lvExportFields.Items.Count - 1;
        int iSelected = lvExportFields.SelectedIndices[lvExportFields.SelectedIndices.Count - 1];
        cmdDown.Enabled = (iSelected != iLast);
      }
      else
      {
        cmdUp.Enabled = false;
        cmdDown.Enabled = false;
      }
    }

    /// <summary>
    /// New items go after the last selected export row, or at the end. Example: export [A, B, C]
    /// with B selected gives iInsert 2, so moving [X, Y] yields [A, B, X, Y, C].
    /// </summary>
    void MoveRight(List<String> oFieldNames, bool bSelect = true)
    {
      Cursor.Current = Cursors.WaitCursor;
      m_bIgnoreEvents = true;

      int iInsert = lvExportFields.SelectedIndices.Count == 0 ?
            lvExportFields.Items.Count :
            lvExportFields.SelectedIndices[lvExportFields.SelectedIndices.Count - 1] + 1;
      var select = new int[lvExportFields.SelectedIndices.Count];
      lvExportFields.SelectedIndices.CopyTo(select, 0);

      lvFieldsQuestionnaire.BeginUpdate();
      lvFieldsAlpha.BeginUpdate();
      tvFieldsCategory.BeginUpdate();
      lvExportFields.BeginUpdate();
      lvExportFields.SelectedIndices.Clear();

      // Items are matched by Text, which equals Name for every item built here. Clearing the
      // questionnaire list is what releases its items so they can be added to lvExportFields
      // below.
      var fieldsToRemove = new HashSet<string>(oFieldNames);
      var fields = lvFieldsQuestionnaire.Items.Cast<ListViewItem>().Where(l => !fieldsToRemove.Contains(l.Text)).ToArray();
      // The old selection index is used only to scroll the row now at that position into view,
      // when the shorter list still reaches it.
      var oldSelectedIndex = -1;
      if (lvFieldsQuestionnaire.SelectedIndices.Count > 0)
      {
        oldSelectedIndex = lvFieldsQuestionnaire.SelectedIndices[0];
      }
      lvFieldsQuestionnaire.Items.Clear();
      lvFieldsQuestionnaire.Items.AddRange(fields);
      if (oldSelectedIndex != -1 && oldSelectedIndex < lvFieldsQuestionnaire.Items.Count)
      {
        lvFieldsQuestionnaire.Items[oldSelectedIndex].EnsureVisible();
      }

      fields = lvFieldsAlpha.Items.Cast<ListViewItem>().Where(l => !fieldsToRemove.Contains(l.Text)).ToArray();
      oldSelectedIndex = -1;
      if (lvFieldsAlpha.SelectedIndices.Count > 0)
      {
        oldSelectedIndex = lvFieldsAlpha.SelectedIndices[0];
      }
      lvFieldsAlpha.Items.Clear();
      lvFieldsAlpha.Items.AddRange(fields);
      if (oldSelectedIndex != -1 && oldSelectedIndex < lvFieldsAlpha.Items.Count)
      {
        lvFieldsAlpha.Items[oldSelectedIndex].EnsureVisible();
      }

      // Names with no node in the tree are skipped; category nodes stay even if this empties them.
      foreach (var field in oFieldNames)
      {
        if (m_treeNodes.ContainsKey(field))
        {
          m_treeNodes[field].Remove();
          m_treeNodes.Remove(field);
        }
      }

      // Builds a copy of the export list with a gap of oFieldNames.Count slots at iInsert for the
      // moved items.
      int offset = lvExportFields.Items.Count;
      fields = new ListViewItem[offset + oFieldNames.Count];
      var oExportFields = lvExportFields.Items.Cast<ListViewItem>().ToArray();
      Array.Copy(oExportFields, fields, iInsert);
      Array.Copy(oExportFields, iInsert, fields, iInsert + oFieldNames.Count, oExportFields.Length - iInsert);
      // Names not in the questionnaire map leave null slots, which the AddRange filter drops.
      Parallel.For(0, oFieldNames.Count, delegate (int i)
      {
        var s = oFieldNames[i];
        if (m_oQuestionnaireNaturalOrder.ContainsKey(s))
        {
          var item = m_oQuestionnaireNaturalOrder[s].Key;
          fields[iInsert + i] = item;
        }
        else
        {
          fields[iInsert + i] = null;
        }
      });

      lvExportFields.Items.Clear();
      // skip any nulls
      lvExportFields.Items.AddRange(fields.Where(v => v != null).ToArray());

      // Indexes the unfiltered array, so null slots are skipped here as well.
      if (bSelect)
      {
        for (int i = 0; i < oFieldNames.Count; i++)
        {
          var item = fields[iInsert + i];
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

    /// <summary>
    /// iInsert becomes the first selected row minus the moved count and is used only for scrolling.
    /// Example: export [A, B, C, D] with C and D selected gives 2 - 2 = 0, so A is scrolled into
    /// view after removal.
    /// </summary>
    void MoveLeft(List<String> oFieldNames)
    {
      Cursor.Current = Cursors.WaitCursor;
      m_bIgnoreEvents = true;

      int iInsert = lvExportFields.SelectedIndices.Count == 0 ?
            lvExportFields.Items.Count :
            lvExportFields.SelectedIndices[0];
      iInsert -= oFieldNames.Count;

      lvFieldsQuestionnaire.BeginUpdate();
      lvFieldsAlpha.BeginUpdate();
      tvFieldsCategory.BeginUpdate();
      lvExportFields.BeginUpdate();
      // Clearing the left selections first leaves only the returned fields selected at the end.
      lvFieldsQuestionnaire.SelectedIndices.Clear();
      lvFieldsAlpha.SelectedIndices.Clear();
      tvFieldsCategory.SelectedNode = null;

      var fieldsToRemove = new HashSet<string>(oFieldNames);
      // The export list is cleared before its items are re-added on the left, since one item
      // cannot belong to two lists.
      var fields = lvExportFields.Items.Cast<ListViewItem>().Where(l => !fieldsToRemove.Contains(l.Text)).ToArray();
      lvExportFields.Items.Clear();
      lvExportFields.Items.AddRange(fields);
      if (iInsert >= 0 && iInsert < lvExportFields.Items.Count)
      {
        lvExportFields.Items[iInsert].EnsureVisible();
      }

      // Both arrays take their size from the questionnaire count, which relies on both left lists
      // holding the same set of fields.
      int offset = lvFieldsQuestionnaire.Items.Count;
      fields = new ListViewItem[offset + oFieldNames.Count];
      var listAlpha = new ListViewItem[offset + oFieldNames.Count];
      lvFieldsQuestionnaire.Items.CopyTo(fields, 0);
      lvFieldsAlpha.Items.CopyTo(listAlpha, 0);
      // Every returned name must exist in both order maps or the lookup throws.
      Parallel.For(0, oFieldNames.Count, delegate (int i)
      {
        fields[offset + i] = m_oQuestionnaireNaturalOrder[oFieldNames[i]].Key;
        listAlpha[offset + i] = m_oAlphabetNaturalOrder[oFieldNames[i]].Key;
      });
      // Sorting by load index restores original positions. Example: remaining indexes [0, 3, 7]
      // plus returned [5] become [0, 3, 5, 7].
      TimSortExtender.TimSort(fields, delegate (ListViewItem l1, ListViewItem l2)
      {
        int x = m_oQuestionnaireNaturalOrder[l1.Text].Value;
        return x.CompareTo(m_oQuestionnaireNaturalOrder[l2.Text].Value);
      });
      lvFieldsQuestionnaire.Items.Clear();
      lvFieldsQuestionnaire.Items.AddRange(fields);
      TimSortExtender.TimSort(listAlpha, delegate (ListViewItem l1, ListViewItem l2)
      {
        int x = m_oAlphabetNaturalOrder[l1.Text].Value;
        return x.CompareTo(m_oAlphabetNaturalOrder[l2.Text].Value);
      });
      lvFieldsAlpha.Items.Clear();
      lvFieldsAlpha.Items.AddRange(listAlpha);

      // Each field gets a new clone of its original node, placed under its parent category when
      // that node is still in the tree, otherwise at the top level.
      foreach (var field in oFieldNames)
      {
        var origNode = m_categoricalLookup[field];
        var cloned = (TreeNode)origNode.Clone();
        m_treeNodes[cloned.Name] = cloned;
        TreeNodeCollection parent;
        TreeNode parentNode;
        if (m_treeNodes.TryGetValue(origNode.Parent.Name, out parentNode))
        {
          parent = parentNode.Nodes;
        }
        else
        {
          parent = tvFieldsCategory.Nodes;
        }
        if (parent.Count == 0)
        {
          parent.Add(cloned);
        }
        else
        {
          // A negative BinarySearch result is the complement of the insertion point. Example:
          // siblings [A, C] and new node B give -2, and ~(-2) is 1, so B goes between them. This
          // needs the clone not to compare equal to a sibling.
          var idx = Array.BinarySearch(parent.Cast<TreeNode>().ToArray(), cloned, TreeNodeExtensions.Sorter);
          parent.Insert(~idx, cloned);
        }
        // focus the selector/editor to the newest node
        tvFieldsCategory.SelectedNode = cloned;
        cloned.EnsureVisible();

        // Selects each returned field in both lists and scrolls to it, so the last one moved stays
        // in view.
        m_oQuestionnaireNaturalOrder[field].Key.Selected = true;
        m_oQuestionnaireNaturalOrder[field].Key.EnsureVisible();
        m_oAlphabetNaturalOrder[field].Key.Selected = true;
        m_oAlphabetNaturalOrder[field].Key.EnsureVisible();
      }

      lvFieldsQuestionnaire.EndUpdate();
      lvFieldsAlpha.EndUpdate();
      tvFieldsCategory.EndUpdate();
      lvExportFields.EndUpdate();

      m_bIgnoreEvents = false;
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Matches the item Name key (not sub-items), selects only the first match and scrolls after
    /// EndUpdate so the list has been redrawn.
    /// </summary>
    static bool FindAndSelectItem(ListView lv, string strItem)
    {
      var items = lv.Items.Find(strItem, false);
      if (items.Length > 0)
      {
        lv.BeginUpdate();
        lv.SelectedIndices.Clear();
        items[0].Selected = true;
        lv.EndUpdate();
        items[0].EnsureVisible();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Selects the first node the breadth-first search finds with that name.
    /// </summary>
    static bool FindAndSelectItem(TreeView tv, string strItem)
    {
      var node = tv.Nodes.FindBreadthFirstSearch(strItem);
      if (node != null)
      {
        tv.SelectedNode = node;
        node.EnsureVisible();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Repeats the dialog until a field is found or the user cancels; it searches the current view
    /// first, then the export list, so a field on either side can be found.
    /// </summary>
    void FindItemDialog()
    {
      // check for fields in underlying drop down
      if (m_oFindQuestions.Count == 0)
      {
        MessageBox.Show(this, "There are no fields to search.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        using (var fForm = new dlgFindQuestion() { Questions = m_oFindQuestions, FindLabel = "Find Field", LoadedPreviously = true })
        {
          bool bFound = false;

          while (!bFound)
          {
            if (fForm.ShowDialog(this) != DialogResult.OK)
            {
              break;
            }

            var strField = fForm.QuestionName;

            switch (cboExportView.SelectedIndex)
            {
              case 0: // Questionnaire order
                bFound = FindAndSelectItem(lvFieldsQuestionnaire, strField);
                break;
              case 1: // Alphabetical order
                bFound = FindAndSelectItem(lvFieldsAlpha, strField);
                break;
              case 2: // Categorical view
                bFound = FindAndSelectItem(tvFieldsCategory, strField);
                break;
            }

            if (!bFound)
            {
              bFound = FindAndSelectItem(lvExportFields, strField);
            }

            if (!bFound)
            {
              MessageBox.Show(String.Format("The field '{0}' was not found.", strField), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
          }
        }
      }
    }

    /// <summary>
    /// Only nodes carrying a Tag are moved, so category nodes without one stay in the tree.
    /// </summary>
    static IEnumerable<String> NodeNamesToMove(TreeNode node)
    {
      return node.BreadthFirstSearch().Where(n => n.Tag != null).Select(n => n.Name);
    }

    /// <summary>
    /// The arguments are not read, which lets cmdMoveRight_Click call these handlers with nulls.
    /// </summary>
    void lvFieldsQuestionnaire_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      MoveRight(lvFieldsQuestionnaire.SelectedItems.Cast<ListViewItem>().Select(x => x.Name).ToList());
      RefreshMoveBtns();
      RefreshUpDownBtns();
    }

    void lvFieldsAlpha_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      MoveRight(lvFieldsAlpha.SelectedItems.Cast<ListViewItem>().Select(x => x.Name).ToList());
      RefreshMoveBtns();
      RefreshUpDownBtns();
    }

    void tvFieldsCategory_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Uses SelectedNode rather than the event arguments, so the null call from the move button
      // also works.
      if (tvFieldsCategory.SelectedNode != null)
      {
        MoveRight(NodeNamesToMove(tvFieldsCategory.SelectedNode).ToList());
        RefreshMoveBtns();
        RefreshUpDownBtns();
      }
    }

    void lvExportFields_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // An empty selection still rebuilds the lists and moves nothing.
      MoveLeft(lvExportFields.SelectedItems.Cast<ListViewItem>().Select(x => x.Name).ToList());
      RefreshMoveBtns();
      RefreshUpDownBtns();
    }

    void lvExportFields_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Bulk moves set the flag; their callers refresh the buttons once afterwards.
      if (m_bIgnoreEvents) { return; }
      RefreshUpDownBtns();
    }

    void cmdMoveRight_Click(object sender, EventArgs e)
    {
      // Index -1 matches no case, so nothing moves.
      switch (cboExportView.SelectedIndex)
      {
        case 0: // Questionnaire order
          lvFieldsQuestionnaire_MouseDoubleClick(null, null);
          break;

        case 1: // Alphabetical order
          lvFieldsAlpha_MouseDoubleClick(null, null);
          break;

        case 2: // Categorical view
          tvFieldsCategory_NodeMouseDoubleClick(null, null);
          break;
      }
    }

    void cmdMoveAllRight_Click(object sender, EventArgs e)
    {
      switch (cboExportView.SelectedIndex)
      {
        case 0: // Questionnaire order
          MoveRight(lvFieldsQuestionnaire.Items.Cast<ListViewItem>().Select(x => x.Name).ToList());
          break;

        case 1: // Alphabetical order
          MoveRight(lvFieldsAlpha.Items.Cast<ListViewItem>().Select(x => x.Name).ToList());
          break;

        case 2: // Categorical view
          // Iterates a snapshot because MoveRight removes nodes from this collection. Each call
          // selects its new items, so the next category is inserted after them and category order
          // is kept.
          foreach (TreeNode oNode in tvFieldsCategory.Nodes.Cast<TreeNode>().ToArray())
          {
            MoveRight(NodeNamesToMove(oNode).ToList());
          }
          break;
      }
      RefreshMoveBtns();
      RefreshUpDownBtns();
    }

    void cmdMoveLeft_Click(object sender, EventArgs e)
    {
      // Reuses the double-click path, which also refreshes the buttons.
      lvExportFields_MouseDoubleClick(null, null);
    }

    void cmdMoveAllLeft_Click(object sender, EventArgs e)
    {
      MoveLeft(lvExportFields.Items.Cast<ListViewItem>().Select(x => x.Name).ToList());
      RefreshMoveBtns();
      RefreshUpDownBtns();
    }

    void cboExportView_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Only the visible page changes; all three views already hold the same remaining fields.
      switch (cboExportView.SelectedIndex)
      {
        case 0: // Questionnaire order
          multiPanel.SelectedPage = panelQuestionnaire;
          break;

        case 1: // Alphabetical order
          multiPanel.SelectedPage = panelAlpha;
          break;

        case 2: // Categorical view
          multiPanel.SelectedPage = panelCategory;
          break;
      }
    }

    void cmdExportFind_Click(object sender, EventArgs e)
    {
      FindItemDialog();
    }

    void cmdUp_Click(object sender, EventArgs e)
    {
      // The buttons are refreshed afterwards because the selection may now touch the first or last
      // row.
      lvExportFields.MoveUp(lvExportFields.SelectedIndices);
      RefreshUpDownBtns();
    }

    void cmdDown_Click(object sender, EventArgs e)
    {
      lvExportFields.MoveDown(lvExportFields.SelectedIndices);
      RefreshUpDownBtns();
    }
  }
}
