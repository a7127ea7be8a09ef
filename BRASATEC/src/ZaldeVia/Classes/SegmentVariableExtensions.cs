/*
 * Checks one segment or weight variable and adds its problems to a shared result list. It works in
 * three stages and stops at the first stage that adds anything. First, every category must name a
 * filter that the filter list can find. Second, the variable must have categories. Third, the
 * named filters must pass the filter list's respondent logic check.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
	internal static class SegmentVariableExtensions
	{
		public static void VerifySegmentVariable(this SegmentVariable segment, FilterList oFilterManager, ErrorQueryResultList oResults, ILighthouseProject lighthouseProject)
		{
			// The results may already hold entries from earlier checks, so the count is taken
			// before this method adds anything and compared afterwards, instead of testing for an
			// empty list.
			int intialResultCount = oResults.GetErrorCount();

			// First verify that all assigned filters exist
			for (int i = 0; i < segment.Categories.Count; i++)
			{
				string filterName = segment.Categories[i].Key;
				if (string.IsNullOrWhiteSpace(filterName))
				{
					// Category numbers are reported 1-based, so the third category appears as
					// Category 3. A blank key skips the filter lookup below.
					oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Category {i + 1} for {(segment.IsWeight ? "weight" : "segment")} '{segment.Name}' does not have an assigned filter."));
					continue;
				}

				if (oFilterManager.FilterByName(filterName) == null)
				{
					oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Category {i + 1} for {(segment.IsWeight ? "weight" : "segment")} '{segment.Name}' is using a filter named '{filterName}' which is no longer available."));
				}
			}

			// If we already found issues, do not bother running other checks
			if (intialResultCount != oResults.GetErrorCount())
			{
				return;
			}

			// An empty variable reaches this point because the loop above added nothing, and it
			// gets this single error.
			if (segment.Categories.Count == 0)
			{
				oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Segment variable '" + segment.Name + "' has no categories."));
				return;
			}

			var qFilters = segment.Categories.Select(pair => pair.Key).ToList();
			// All category filter names go through one respondent-logic check, and whatever it
			// returns is added unchanged.
			var respFilterLogicList = oFilterManager.VerifyRespFilterLogic(lighthouseProject, qFilters);

			if (respFilterLogicList.Count > 0)
			{
				oResults.AddRange(respFilterLogicList);
				return;
			}
        }
	}
}
