/*
 * Maps a predefined list's items to text nodes and back, two per item: the display text and the
 * friendly label. Both directions build the same ids from the list id and the item's index. A text
 * read out therefore lands on the same item when set, as long as the list's order and length do
 * not change in between.
 */
namespace BRASATEC.ZaldeVia.Classes;

public static class PredefinedListStudyTextHelpers
{
    public static IEnumerable<ProjectTextNode> GetStudyTexts(PredefinedList predefinedList)
    {
        var listPrefix = ListNodeIds.ListId(predefinedList);

        // For a list of 2 items this yields 4 nodes: item 0 display, item 0 label, item 1 display,
        // item 1 label.
        for (var i = 0; i < predefinedList.Count; i++)
        {
            var listItemPrefix = ListNodeIds.GetListItemIdPrefix(i, listPrefix);

            var displayTextId = ListNodeIds.GetListItemDisplayTextId(listItemPrefix);
            yield return new ProjectTextNode(displayTextId, predefinedList[i].DisplayText);

            var friendlyLabelId = ListNodeIds.GetListItemFriendlyLabelId(listItemPrefix);
            yield return new ProjectTextNode(friendlyLabelId, predefinedList[i].FriendlyLabel,
                supportsBranding: false);
        }
    }

    /// <summary>
    /// Each matched entry is removed from the dictionary; entries for indexes beyond Count are left
    /// there untouched.
    /// </summary>
    public static void SetStudyTexts(PredefinedList predefinedList,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        var listPrefix = ListNodeIds.ListId(predefinedList);

        for (var i = 0; i < predefinedList.Count; i++)
        {
            var listItemPrefix = ListNodeIds.GetListItemIdPrefix(i, listPrefix);

            var displayTextId = ListNodeIds.GetListItemDisplayTextId(listItemPrefix);
            if (studyTexts.ContainsKey(displayTextId))
            {
                predefinedList[i].DisplayText = studyTexts[displayTextId].studyText;
                studyTexts.Remove(displayTextId);
            }

            var friendlyTextId = ListNodeIds.GetListItemFriendlyLabelId(listItemPrefix);
            if (studyTexts.ContainsKey(friendlyTextId))
            {
                predefinedList[i].FriendlyLabel = studyTexts[friendlyTextId].studyText;
                studyTexts.Remove(friendlyTextId);
            }
        }
    }
}
