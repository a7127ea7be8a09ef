/*
 * Holds one task-list entry as a settable text label paired with a Random or Fixed kind.
 */
namespace BRASATEC.Files.Readers.Conjoint.LegacyAtt;

public class LegacyAttributeFileTaskListItem
{
   public string TaskLabel { get; set; }
   public LegacyAttributeFileTaskListItemType TaskType { get; set; }
}

public enum LegacyAttributeFileTaskListItemType { Random, Fixed }
