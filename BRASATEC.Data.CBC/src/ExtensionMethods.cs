/*
 * Converts legacy attribute-file task list entries into CBC task list items. Random and Fixed map
 * to the matching ChoiceTaskType, any other type throws ArgumentException, and each item keeps its
 * label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static BRASATEC.Data.CBC.CBCData;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;

namespace BRASATEC.Data.CBC
{
    public static class ExtensionMethods
    {
        public static ChoiceTaskType ToCBCChoiceTaskType(this LegacyAttributeFileTaskListItemType ltype)
        {
            switch(ltype)
            {
                case LegacyAttributeFileTaskListItemType.Random:
                    return ChoiceTaskType.Random;
                case LegacyAttributeFileTaskListItemType.Fixed:
                    return ChoiceTaskType.Fixed;
                default:
                    throw new ArgumentException();
            }
        }

        public static ChoiceTaskListItem ToCBCChoiceTaskListItem(this LegacyAttributeFileTaskListItem item)
        {
            return new ChoiceTaskListItem(item.TaskLabel, item.TaskType.ToCBCChoiceTaskType(), true);
        }

        public static IEnumerable<ChoiceTaskListItem> ToCBCChoiceTaskListItemList(this IEnumerable<LegacyAttributeFileTaskListItem> items)
        {
            // Select is lazy, so the items are converted, and an unknown type throws, only when
            // the result is enumerated, not when this method is called.
            return items.Select(i => i.ToCBCChoiceTaskListItem());
        }
    }
}
