/*
 * Declares a tree node that lists its child nodes and accepts a visitor, plus four fixed node id
 * strings.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	public interface IStudyNode
	{
		IEnumerable<IStudyNode> GetStudyNodeChildren();
		void AcceptVisitor(IStudyNodeVisitor visitor);
	}

	public static class StudyNodeIds
	{
		public const string LabelId = "Label";
		public const string LogicId = "Logic";
		public const string CommentId = "Comment";
		public const string StudyNotesId = "Study Notes";
	}
}
