/*
 * Turns a choice task into a list item with the same label and type, passing true as the last
 * argument only when the task is Random.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    [ExcludeFromCodeCoverage]
    public static class CbcChoiceTaskExtensions
    {
        public static CbcChoiceTaskListItem ToListItem(this CbcChoiceTask task)
        {
            return new CbcChoiceTaskListItem(task.TaskLabel, task.TaskType, task.TaskType == CbcChoiceTaskType.Random);
        }
    }
}
