/*
 * Maps task list entries from legacy attribute files into CBC choice task list items. The list
 * conversion calls the item conversion, and the item conversion calls the type mapping, so any
 * entry whose type is neither Random nor Fixed throws.
 */
using System;
using System.Collections.Generic;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using System.Linq;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    public static class LegacyAttributeFileExtensions
    {
        /// <summary>
        /// Only Random and Fixed map to a task type; every other value throws
        /// PlatformNotSupportedException.
        /// </summary>
        public static CbcChoiceTaskType ToCbcChoiceTaskType( this LegacyAttributeFileTaskListItemType ltype)
        {
            switch (ltype)
            {
                case LegacyAttributeFileTaskListItemType.Random:
                    return CbcChoiceTaskType.Random;
                case LegacyAttributeFileTaskListItemType.Fixed:
                    return CbcChoiceTaskType.Fixed;
                default:
                    throw new PlatformNotSupportedException();
            }
        }

        public static CbcChoiceTaskListItem ToCbcChoiceTaskListItem( this LegacyAttributeFileTaskListItem item )
        {
            // The third argument is true only for Random items.
            return new CbcChoiceTaskListItem(
                item.TaskLabel,
                item.TaskType.ToCbcChoiceTaskType(),
                item.TaskType == LegacyAttributeFileTaskListItemType.Random);
        }

        public static IEnumerable<CbcChoiceTaskListItem> ToCbcChoiceTaskListItemList(
            this IEnumerable<LegacyAttributeFileTaskListItem> items )
        {
            // Select is lazy, so a PlatformNotSupportedException appears only when the result is
            // enumerated, not when this method returns.
            return items.Select(item => item.ToCbcChoiceTaskListItem());
        }
    }
}
