/*
 * Builds ids for lists and their items. ListId names a list by its quoted name. Item ids append a
 * one-based item segment to a prefix the caller passes in, then a display or internal label.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class ListNodeIds
	{
		public const string ItemDisplayId = "Display Text";

		public const string ItemInternalId = "Internal Label";

		private const string ConstructedListInstructionsId = "Instructions";

		public static string ListId(ZaldeVia.Interfaces.IQList list)
		{
			return "List '" + list.Name + "'";
		}

		public static string ListItemId(int itemPosition)
		{
			return string.Format("Item {0}", itemPosition + 1);
		}

		/// <summary>
		/// Position 0 with prefix P gives JoinIds(P, "Item 1"), which is the prefix the two methods
		/// below expect.
		/// </summary>
		public static string GetListItemIdPrefix(int itemPosition, string listIdPrefix)
		{
			return StudyNodeVisitor.JoinIds(listIdPrefix, ListItemId(itemPosition));
		}

		public static string GetListItemDisplayTextId(string listItemIdPrefix)
		{
			return StudyNodeVisitor.JoinIds(listItemIdPrefix, "Display Text");
		}

		public static string GetListItemFriendlyLabelId(string listItemIdPrefix)
		{
			return StudyNodeVisitor.JoinIds(listItemIdPrefix, "Internal Label");
		}

		public static string GetListInstructionsId(ConstructedList constructedList)
		{
			return StudyNodeVisitor.JoinIds(ListId(constructedList), "Instructions");
		}
	}
}
