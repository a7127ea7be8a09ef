using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// This class provides some reusable methods that return (and apply) the <see cref="ProjectTextNode"/> instances
	/// associated with the custom text  (if any) in the various properties that belong to a <see cref="Filter"/>.
	/// </summary>
	public static class FilterStudyTextHelpers
	{
		#region GetStudyTexts methods ----

		/// <summary>
		/// This method returns a collection of "node texts" associated with the "study text" in a specified <see cref="Filter"/>.
		/// </summary>
		/// <param name="filter">
		/// A <see cref="Filter"/> that might possibly contain some form of study text information.
		/// </param>
		/// <param name="getFilterLogic">
		/// Set to true (the default value), to retrieve any custom filter "logic" information; false, to exclude
		/// any filter logic information from the result collection.
		/// </param>
		/// <param name="getFilterComments">
		/// Set to true (the default value), to retrieve any custom filter "comments" information; false, to exclude
		/// any filter comments information from the result collection.
		/// </param>
		/// <returns>
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </returns>
		/// <remarks>
		/// This method is used to exchange custom text between BRASATEC Web objects and a clients in Lighthouse
		/// Studio using the <see cref="ProjectTextNodes"/>.
		/// </remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(Filter filter, bool getFilterLogic = true, bool getFilterComments = true)
		{
			// Logic is flagged with false but given HTML syntax; the comment has no syntax
			// language.
			if (getFilterLogic)
				yield return new ProjectTextNode(FilterNodeIds.GetFilterLogicId(filter), filter.Logic, false, SyntaxLanguage.Html);
			if (getFilterComments)
				yield return new ProjectTextNode(FilterNodeIds.GetFilterCommentId(filter), filter.Comment, false, SyntaxLanguage.None);
		}


		#endregion

		#region SetStudyTexts methods ----

		/// <summary>
		/// This method sets the study text associated with a specific <see cref="Filter"/> using a collection of <see cref="ProjectTextNode"/> instances.
		/// </summary>
		/// <param name="filter">
		/// A <see cref="Filter"/> instance that may contain study text.
		/// </param>
		/// <param name="studyTexts">
		/// A collection of node texts received from a client in Lighthouse Studio.
		/// </param>
		/// <remarks>
		/// This method removes the recognized node texts from <paramref name="studyTexts"/>.
		/// </remarks>
		public static void SetStudyTexts(Filter filter, IDictionary<string,(int VoidFlag, string DisplayText)> studyTexts)
		{
			// Both ids are always checked, whatever flags were used when reading, so text is
			// written back only for nodes the client returns.
			string filterLogicId = FilterNodeIds.GetFilterLogicId(filter);
			if (studyTexts.ContainsKey(filterLogicId))
			{
				filter.Logic = studyTexts[filterLogicId].DisplayText;
				// Each applied entry is removed so that leftover keys show texts no object
				// claimed.
				studyTexts.Remove(filterLogicId);
			}

			string filterCommentId = FilterNodeIds.GetFilterCommentId(filter);
			if (studyTexts.ContainsKey(filterCommentId))
			{
				filter.Comment = studyTexts[filterCommentId].DisplayText;
				studyTexts.Remove(filterCommentId);
			}
		}


		#endregion
	}
}
