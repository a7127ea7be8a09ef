/*
 * Shows a checked list of task labels with Check All and Uncheck All buttons so the user can
 * choose which tasks to include. Callers fill it with Initialize, passing the labels and the
 * zero-based positions to pre-check, then read the checked positions back from GetIncludedTasks.
 * Results are positions, not labels, so the caller must interpret them against the same label list
 * it passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class CvaTaskFilterUserControl : UserControl
  {
    private IContainer components;
    private Button _checkAllButton;
    private Button _uncheckAllButton;
    private CheckedListBox _tasksToIncludeCheckedListBox;
    private Label _introLabel;
    private TableLayoutPanel _tableLayoutPanel;

    public CvaTaskFilterUserControl()
    {
      this.InitializeComponent();
      this.Text = "Sets to Include";
    }

    /// <summary>
    /// Clears first so a second call replaces the list instead of appending. Item positions match
    /// taskLabels indexes, and includedTasks holds zero-based positions; entries with no matching
    /// label are ignored.
    /// </summary>
    public void Initialize(IList<string> taskLabels, IList<int> includedTasks)
    {
      this._tasksToIncludeCheckedListBox.Items.Clear();
      for (int index = 0; index < taskLabels.Count; ++index)
        this._tasksToIncludeCheckedListBox.Items.Add(taskLabels[index], includedTasks.Contains(index));
    }

    /// <summary>
    /// Checks every task; the Check All button runs this too.
    /// </summary>
    public void Reset()
    {
      for (int index = 0; index < this._tasksToIncludeCheckedListBox.Items.Count; ++index)
        this._tasksToIncludeCheckedListBox.SetItemChecked(index, true);
    }

    /// <summary>
    /// Lazy iterator: the check states are read when the result is enumerated, not when this is
    /// called. Yields zero-based positions in list order.
    /// </summary>
    public IEnumerable<int> GetIncludedTasks()
    {
      int i = 0;
      while (i < this._tasksToIncludeCheckedListBox.Items.Count)
      {
        if (this._tasksToIncludeCheckedListBox.GetItemChecked(i))
          yield return i;
        ++i;
      }
    }

    private void CheckAllButton_Click(object sender, EventArgs e) => this.Reset();

    /// <summary>
    /// Same loop as Reset but clears every check; only the Uncheck All button is wired to it.
    /// </summary>
    private void UncheckAllButton_Click(object sender, EventArgs e)
    {
      for (int index = 0; index < this._tasksToIncludeCheckedListBox.Items.Count; ++index)
        this._tasksToIncludeCheckedListBox.SetItemChecked(index, false);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a three-row table: the intro label on top, then the list spanning both columns in the
    /// percent-sized row so it takes all spare height, then the two buttons side by side in the
    /// bottom row.
    /// </summary>
    private void InitializeComponent()
    {
      this._checkAllButton = new Button();
      this._uncheckAllButton = new Button();
      this._tasksToIncludeCheckedListBox = new CheckedListBox();
      this._introLabel = new Label();
      this._tableLayoutPanel = new TableLayoutPanel();
      this._tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      this._checkAllButton.Location = new System.Drawing.Point(3, 272);
      this._checkAllButton.Name = "_checkAllButton";
      this._checkAllButton.Size = new System.Drawing.Size(89, 25);
      this._checkAllButton.TabIndex = 2;
      this._checkAllButton.Text = "Check All";
      this._checkAllButton.UseVisualStyleBackColor = true;
      this._checkAllButton.Click += new EventHandler(this.CheckAllButton_Click);
      this._uncheckAllButton.Location = new System.Drawing.Point(98, 272);
      this._uncheckAllButton.Name = "_uncheckAllButton";
      this._uncheckAllButton.Size = new System.Drawing.Size(89, 25);
      this._uncheckAllButton.TabIndex = 3;
      this._uncheckAllButton.Text = "Uncheck All";
      this._uncheckAllButton.UseVisualStyleBackColor = true;
      this._uncheckAllButton.Click += new EventHandler(this.UncheckAllButton_Click);
      this._tasksToIncludeCheckedListBox.CheckOnClick = true;
      this._tableLayoutPanel.SetColumnSpan((Control) this._tasksToIncludeCheckedListBox, 2);
      this._tasksToIncludeCheckedListBox.Dock = DockStyle.Fill;
      this._tasksToIncludeCheckedListBox.Location = new System.Drawing.Point(3, 36);
      this._tasksToIncludeCheckedListBox.Margin = new Padding(3, 10, 3, 10);
      this._tasksToIncludeCheckedListBox.Name = "_tasksToIncludeCheckedListBox";
      this._tasksToIncludeCheckedListBox.Size = new System.Drawing.Size(294, 223);
      this._tasksToIncludeCheckedListBox.TabIndex = 1;
      this._introLabel.AutoSize = true;
      this._tableLayoutPanel.SetColumnSpan((Control) this._introLabel, 2);
      this._introLabel.Dock = DockStyle.Fill;
      this._introLabel.Location = new System.Drawing.Point(3, 0);
      this._introLabel.Name = "_introLabel";
      this._introLabel.Size = new System.Drawing.Size(294, 26);
      this._introLabel.TabIndex = 0;
      this._introLabel.Text = "Place a check in the box next to any task to include it in analysis.";
      this._tableLayoutPanel.ColumnCount = 2;
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
      this._tableLayoutPanel.Controls.Add((Control) this._introLabel, 0, 0);
      this._tableLayoutPanel.Controls.Add((Control) this._uncheckAllButton, 1, 2);
      this._tableLayoutPanel.Controls.Add((Control) this._checkAllButton, 0, 2);
      this._tableLayoutPanel.Controls.Add((Control) this._tasksToIncludeCheckedListBox, 0, 1);
      this._tableLayoutPanel.Dock = DockStyle.Fill;
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.RowCount = 3;
      this._tableLayoutPanel.RowStyles.Add(new RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this._tableLayoutPanel.RowStyles.Add(new RowStyle());
      this._tableLayoutPanel.Size = new System.Drawing.Size(300, 300);
      this._tableLayoutPanel.TabIndex = 0;
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Controls.Add((Control) this._tableLayoutPanel);
      this.Name = nameof (CvaTaskFilterUserControl);
      this.Size = new System.Drawing.Size(300, 300);
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
