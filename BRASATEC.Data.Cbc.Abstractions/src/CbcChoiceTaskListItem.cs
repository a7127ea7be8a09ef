/*
 * Pairs a task label and type with a flag for whether the task is included, and keeps these items
 * in a List-based collection that also implements the project's list interface.
 */
using System.Collections.Generic;

namespace BRASATEC.Data.Cbc.Abstractions {
    public class CbcChoiceTaskListItem {
        public string TaskLabel { get; set; }
        public CbcChoiceTaskType TaskType { get; set; }
        public bool IncludeTask { get; set; }

        public CbcChoiceTaskListItem() {
        }

        public CbcChoiceTaskListItem(string taskLabel, CbcChoiceTaskType taskType, bool includeTask) {
            TaskLabel = taskLabel;
            TaskType = taskType;
            IncludeTask = includeTask;
        }
    }

    public class CbcChoiceTaskListItemList : List<CbcChoiceTaskListItem>, ICbcChoiceTaskListItemList {
        public CbcChoiceTaskListItemList() { }

        /// <summary>
        /// The explicit interface member passes straight on to List's own AddRange.
        /// </summary>
        void ICbcChoiceTaskListItemList.AddRange(IEnumerable<CbcChoiceTaskListItem> items) {
            AddRange(items);
        }
    }
}
