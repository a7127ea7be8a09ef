/*
 * Builds the comment id for a recode map under a fixed "Recode" root, with the map's name quoted
 * in the middle segment.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class RecodeNodeIds
	{
		private const string RecodeId = "Recode";

		private static string RecodeMapId(string recodeMapName)
		{
			return "Recode Map '" + recodeMapName + "'";
		}

		public static string GetRecodeMapCommentId(RecodeMap recodeMap)
		{
			return StudyNodeVisitor.JoinIds(RecodeId, RecodeMapId(recodeMap.Name), "Comment");
		}
	}
}
