/*
 * Builds logic and comment ids for a filter under a fixed "Filters" root segment, with the
 * filter's name quoted in the middle segment.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class FilterNodeIds
	{
		private const string FilterId = "Filters";

		private static string FilterNameId(string filterName)
		{
			return "Filter '" + filterName + "'";
		}

		public static string GetFilterLogicId(Filter filter)
		{
			return StudyNodeVisitor.JoinIds(FilterId, FilterNameId(filter.Name), "Logic");
		}

		public static string GetFilterCommentId(Filter filter)
		{
			return StudyNodeVisitor.JoinIds(FilterId, FilterNameId(filter.Name), "Comment");
		}
	}
}
