using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

[ExcludeFromCodeCoverage]
public partial class TaskFilterView: UserControl {
    private ICbcChoiceTaskListItemList _taskInfo;
    private System.Action _buildTaskListAction;
    private System.Action _dirtyAction;

    /// <summary>
    /// Constructor.
    /// </summary>
    public TaskFilterView() {
        InitializeComponent();
    }

    /// <summary>
    /// Initializes the view.
    /// </summary>
    /// <param name="taskInfo">The task list information. The Task Filter View does NOT take ownership over this object.</param>
    public void Initialize(ICbcChoiceTaskListItemList taskInfo, System.Action buildTaskListAction, System.Action dirtyAction) {
        _taskInfo = taskInfo;
        _buildTaskListAction = buildTaskListAction;
        _dirtyAction = dirtyAction;

        RefreshList();
    }

    /// <summary>
    /// Rebuild the task list and display it.
    /// </summary>
    public void RefreshList() {
        // Before Initialize runs, there is no task list and the grid is left as it is.
        if (_taskInfo != null) {
            gridTaskList.Rows.Clear();

            for (int i = 0, count = _taskInfo.Count; i < count; ++i) {
                var row = new DataGridViewRow();

                // Values go in column order (Include, Label, Type). The type text must equal a
                // "Random" or "Fixed" item in colType. Each row keeps its _taskInfo index in Tag,
                // which the change handler relies on.
                row.CreateCells(gridTaskList,
                    _taskInfo[i].IncludeTask,
                    _taskInfo[i].TaskLabel,
                    _taskInfo[i].TaskType.ToString());

                row.Tag = i;
                gridTaskList.Rows.Add(row);
			}
		}
	}

    /// <summary>
    /// Change in cell value handler
    /// </summary>
    /// <param name="sender">The UI object that generated the event.</param>
    /// <param name="e">The event object containing information about the event.</param>
    private void TaskList_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
        int rowIndex = e.RowIndex;
        if (rowIndex == -1) { return; } // The event is fired if we refresh the list.
        int taskIndex = (int)gridTaskList.Rows[rowIndex].Tag;

        int columnIndex = e.ColumnIndex;
        switch (columnIndex) {
            case 0:
                bool includeTask = (bool)gridTaskList[0,rowIndex].Value;
                _taskInfo[taskIndex].IncludeTask = includeTask;
                _dirtyAction?.Invoke();
                break;

            case 1:
                var value = string.Empty;
                // A cleared cell can hold null or DBNull, so the label is stored as an empty
                // string instead.
                if (gridTaskList[1, rowIndex].Value != null && gridTaskList[1, rowIndex].Value != DBNull.Value) {
                    value = (string)gridTaskList[1, rowIndex].Value;
                }

                _taskInfo[taskIndex].TaskLabel = value;
                _dirtyAction?.Invoke();
                break;

            case 2:
                var newTaskType = CbcChoiceTaskType.Random;
                // Any other value, including null, is stored as Random.
                if ((string)gridTaskList[2, rowIndex].Value == nameof(CbcChoiceTaskType.Fixed)) {
                    newTaskType = CbcChoiceTaskType.Fixed;
                }

                _taskInfo[taskIndex].TaskType = newTaskType;
                _dirtyAction?.Invoke();
                break;
        }
    }

    /// <summary>
    /// Commits a checkbox check/uncheck immediately instead of waiting for a focus change.
    /// </summary>
    private void TaskList_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
        // The commit makes CellValueChanged fire as soon as a checkbox or combo cell changes.
        gridTaskList.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Occurs when the "Refresh List" link is clicked.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">Event arguments.</param>
    private void Refresh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        // The task data is rebuilt before the grid redraws. In the reverse order the grid would
        // show the old list.
        _buildTaskListAction?.Invoke();
        RefreshList();
    }
}
