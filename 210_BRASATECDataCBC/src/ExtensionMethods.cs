using System;
using System.Collections.Generic;
using System.Linq;
using CBCData;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.CBC
{
    public static class ExtensionMethods
    {
        public static ChoiceTaskType ToCBCChoiceTaskType(this LegacyAttributeFileReader.TaskListItemType ltype)
        {
            switch(ltype)
            {
                case LegacyAttributeFileReader.TaskListItemType.Random:
                    return ChoiceTaskType.Random;
                case LegacyAttributeFileReader.TaskListItemType.Fixed:
                    return ChoiceTaskType.Fixed;
                default:
                    // Any task type other than Random or Fixed has no mapping and throws.
                    throw new ArgumentException();
            }
        }

        public static ChoiceTaskListItem ToCBCChoiceTaskListItem(this LegacyAttributeFileReader.TaskListItem item)
        {
            return new ChoiceTaskListItem(item.TaskLabel, item.TaskType.ToCBCChoiceTaskType(), true);
        }

        public static IEnumerable<ChoiceTaskListItem> ToCBCChoiceTaskListItemList(this IEnumerable<LegacyAttributeFileReader.TaskListItem> items)
        {
            // The list is converted lazily, so an unmapped task type throws only when the list is
            // enumerated.
            return items.Select(i => i.ToCBCChoiceTaskListItem());
        }
    }
}
