using System;
using System.Collections.Generic;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Conjoint.LegacyAttributeFile.Abstractions;
using System.Linq;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    public static class LegacyAttributeFileExtensions
    {
        /// <summary>
        /// Only Choice and FixedSum map to a task type; every other value throws
        /// PlatformNotSupportedException.
        /// </summary>
        public static CbcChoiceTaskType ToCbcChoiceTaskType( this LegacyAttributeFileTaskListItemType ltype)
        {
            switch (ltype)
            {
                case LegacyAttributeFileTaskListItemType.Choice:
                    return CbcChoiceTaskType.Choice;
                case LegacyAttributeFileTaskListItemType.FixedSum:
                    return CbcChoiceTaskType.FixedSum;
                default:
                    throw new PlatformNotSupportedException();
            }
        }

        public static CbcChoiceTaskListItem ToCbcChoiceTaskListItem( this LegacyAttributeFileTaskListItem item )
        {
            // The third argument is true only for Choice items.
            return new CbcChoiceTaskListItem(
                item.TaskLabel,
                item.TaskType.ToCbcChoiceTaskType(),
                item.TaskType == LegacyAttributeFileTaskListItemType.Choice);
        }

        public static IEnumerable<CbcChoiceTaskListItem> ToCbcChoiceTaskListItemList(
            this IEnumerable<LegacyAttributeFileTaskListItem> items )
        {
            // Evaluation is deferred, so an unsupported task type throws while the result is
            // enumerated, not when this is called.
            return items.Select(item => item.ToCbcChoiceTaskListItem());
        }
    }
}
