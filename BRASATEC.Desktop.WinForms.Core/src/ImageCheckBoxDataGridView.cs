/*
 * ImageCheckBoxDataGridView is a grid of on/off cells where each cell's Tag holds its bool state
 * and its Value holds the matching checked or unchecked image. Initialize builds the columns and
 * row headers and stores the two images. After that, the indexer, UncheckAll, mouse clicks, the
 * Space key and the context menu all change state through the same rule: set Tag, then set Value
 * to the image for that Tag. Arrow keys move the current cell by one within the grid bounds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
  /// <summary>
  /// Represents a DataGridView control in which the cells
  /// are checkboxes represented by two images; one when it is
  /// checked, another when it is unchecked.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class ImageCheckBoxDataGridView : DataGridView
  {
    /// <summary>
    /// Both images come from Initialize. Until it runs they are null, so any state change shows no
    /// image.
    /// </summary>
    private Image _checkedImage;
    private Image _uncheckedImage;
    private readonly ContextMenuStrip _contextMenuStrip;

    public ImageCheckBoxDataGridView()
    {
      ShowRowNumbers = false;
      ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
      AllowUserToAddRows = false;
      AllowUserToDeleteRows = false;
      ShowEditingIcon = false;
      ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
      RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;

      _contextMenuStrip = new ContextMenuStrip();
      var item1 = new ToolStripMenuItem("Check Selected Cells");
      item1.Click += (object sender, EventArgs e) => CheckSelected(true);
      _contextMenuStrip.Items.Add(item1);
      var item2 = new ToolStripMenuItem("Uncheck Selected Cells");
      item2.Click += (object sender, EventArgs e) => CheckSelected(false);
      _contextMenuStrip.Items.Add(item2);
      ContextMenuStrip = _contextMenuStrip;
    }

    /// <summary>
    /// Arguments are column then row, the same as the base indexer. Initialize leaves each Tag
    /// null, so set a cell or call UncheckAll before reading it here.
    /// </summary>
    public bool this[int column, int row]
    {
      get { return (bool) base[column, row].Tag; }
      set
      {
        base[column, row].Tag = value;
        base[column, row].Value = value ? _checkedImage : _uncheckedImage;
      }
    }

    public void Initialize(IList<string> rowHeaders, IList<string> columnHeaders, Image checkedImage, Image uncheckedImage)
    {
      _checkedImage = checkedImage;
      _uncheckedImage = uncheckedImage;
      var centerStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter };
      // Clearing rows and columns first lets Initialize be called again to rebuild the grid from
      // scratch.
      RowCount = 0;
      ColumnCount = 0;
      foreach (string head in columnHeaders)
      {
        var column = new DataGridViewImageColumn();
        // Each column is sized to its header text in the grid's font, so the images get exactly
        // that width.
        column.Width = TextRenderer.MeasureText(head, Font).Width;
        column.HeaderCell.Value = head;
        column.ToolTipText = head;
        column.HeaderCell.Style = centerStyle;
        column.ValueType = typeof(Image);
        Columns.Add(column);
      }
      RowCount = rowHeaders.Count;
      for (int i = 0; i < RowCount; i++)
      {
        Rows[i].HeaderCell.Value = rowHeaders[i];
        Rows[i].HeaderCell.ToolTipText = rowHeaders[i];
        Rows[i].HeaderCell.Style = centerStyle;
      }
    }

    /// <summary>
    /// Takes row before column, the reverse of the indexer.
    /// </summary>
    public void SetToolTip(int row, int column, string text) => base[column, row].ToolTipText = text;

    /// <summary>Unchecks all cells.</summary>
    public void UncheckAll()
    {
      for (int row = 0; row < RowCount; row++)
      {
        for (int col = 0; col < ColumnCount; col++)
        {
          var c = base[col, row];
          c.Tag = false;
          c.Value = _uncheckedImage;
        }
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // With no selection the key is used up to select the top-left cell, if the grid has one, and
      // nothing else happens.
      if (SelectedCells.Count == 0)
      {
        if (RowCount > 0 && ColumnCount > 0)
          base[0, 0].Selected = true;
        return;
      }
      switch (e.KeyCode)
      {
        case Keys.Space:
          CurrentCell.Selected = true;
          // The current cell's state is toggled, then that new state is copied to every selected
          // cell. With three cells selected and the current one unchecked, Space checks all three.
          CurrentCell.Tag = !(bool) CurrentCell.Tag;
          CheckSelected((bool) CurrentCell.Tag);
          break;
        // SelectedCells[0] is the anchor. base.OnKeyDown is not called, so these keys get only the
        // handling shown here.
        case Keys.Down:
          if (SelectedCells[0].RowIndex < RowCount - 1)
            CurrentCell = base[SelectedCells[0].ColumnIndex, SelectedCells[0].RowIndex + 1];
          break;
        case Keys.Up:
          if (SelectedCells[0].RowIndex > 0)
            CurrentCell = base[SelectedCells[0].ColumnIndex, SelectedCells[0].RowIndex - 1];
          break;
        case Keys.Right:
          if (SelectedCells[0].ColumnIndex < ColumnCount - 1)
            CurrentCell = base[SelectedCells[0].ColumnIndex + 1, SelectedCells[0].RowIndex];
          break;
        case Keys.Left:
          if (SelectedCells[0].ColumnIndex > 0)
            CurrentCell = base[SelectedCells[0].ColumnIndex - 1, SelectedCells[0].RowIndex];
          break;
      }
    }

    protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
    {
      // An index of -1 means a header was clicked. The selection mode is switched so that a whole
      // row or column gets selected.
      if (e.ColumnIndex == -1)
        SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
      else if (e.RowIndex == -1)
        SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
      {
        // Cells whose Tag is still null are skipped, so a cell only toggles by mouse once it has
        // been given a state.
        if (base[e.ColumnIndex, e.RowIndex].Tag != null)
        {
          base[e.ColumnIndex, e.RowIndex].Tag = !(bool) base[e.ColumnIndex, e.RowIndex].Tag;
          base[e.ColumnIndex, e.RowIndex].Value = (bool)base[e.ColumnIndex, e.RowIndex].Tag ? _checkedImage : _uncheckedImage;
          // Redraws the cell and refreshes any edit in progress so the new image shows
          // immediately.
          UpdateCellValue(e.ColumnIndex, e.RowIndex);
          RefreshEdit();
        }
      }
      base.OnCellMouseDown(e);
    }

    protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
    {
      // Commits image cell changes straight away so Value updates are not left pending in edit
      // mode.
      if (CurrentCell.GetType() == typeof(DataGridViewImageCell))
        CommitEdit(DataGridViewDataErrorContexts.Commit);
      base.OnCurrentCellDirtyStateChanged(e);
    }

    /// <summary>
    /// Shared by the context menu items and the Space key. It applies one state to every selected
    /// cell and refreshes each one.
    /// </summary>
    private void CheckSelected(bool isChecked)
    {
      foreach (DataGridViewCell c in SelectedCells)
      {
        c.Tag = isChecked;
        c.Value = isChecked ? _checkedImage : _uncheckedImage;
        UpdateCellValue(c.ColumnIndex, c.RowIndex);
      }
      RefreshEdit();
    }
  }
}
