/*
 * Declares the three data file layouts and the contract for a position-indexed list of choice
 * tasks. Each task has a label, a task type and an include flag. The setters and list edits report
 * success as a bool.
 */
using System.Collections.Generic;
using BRASATEC.Application;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    public enum DataFileTypes { LegacyChoice, SingleCSV, DualCSV }

    public interface IChoiceTaskListInfo
    {
        int TaskCount { get; }
        int IncludedTaskCount { get; }
        IEnumerable<int> IncludedTasks { get; }
        IEnumerable<string> IncludedTaskLabels { get; }

        string GetTaskLabel(int iTask);
        bool SetTaskLabel(int iTask, string strLabel);       
        ChoiceTaskType GetTaskType(int iTask);
        bool SetTaskType(int iTask, ChoiceTaskType type);
        bool GetIncludeTask(int iTask);
        bool SetIncludeTask(int iTask, bool bInclude);

        bool BuildTaskList();
        bool AddTask(string strLabel, ChoiceTaskType type, bool bInclude);
        bool RemoveTask(int iTask);
    }
}
