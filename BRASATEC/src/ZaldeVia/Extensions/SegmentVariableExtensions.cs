/*
 * Checks a segment or weight variable by requiring every category key to name a filter that the
 * given FilterList still knows. It appends Critical results to the caller's shared list. Only when
 * the name loop adds no errors and at least one category exists are all the names passed to
 * VerifyRespFilterLogic for a logic check.
 */
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;


namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class SegmentVariableExtensions
    {
        public static void VerifySegmentVariable(this SegmentVariable segment, FilterList oFilterManager, ErrorQueryResultList errorQueryResults, ILighthouseProject lighthouseProject)
        {
            // This count is compared after the loop to tell whether the loop itself added errors,
            // so errors already in the shared list do not block the logic check.
            int nErrorCount = errorQueryResults.GetErrorCount();

            for (int iCategory = 0; iCategory < segment.Categories.Count; iCategory++)
            {
                string filterName = segment.Categories[iCategory].Key;
                // A blank or whitespace-only key is reported as unassigned, and the filter lookup
                // is skipped for it.
                if (string.IsNullOrWhiteSpace(filterName))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        $"Category {iCategory + 1} for {(segment.IsWeight ? "weight" : "segment")} '{segment.Name}' does not have an assigned filter."));
                }
                else
                {
                    var filter = oFilterManager.FilterByName(filterName);
                    if (filter == null)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                            $"Category {iCategory + 1} for {(segment.IsWeight ? "weight" : "segment")} '{segment.Name}' is using a filter named '{filterName}' which is no longer available."));
                    }
                }
            }

            // If there were errors with category filter names then return. Otherwise, verify the filter logic.
            if (nErrorCount != errorQueryResults.GetErrorCount())
            {
                return;
            }

            // With no categories the loop adds nothing and control reaches here. The message says
            // "Segment variable" even when the variable is a weight.
            if (segment.Categories.Count == 0)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                    "Segment variable '" + segment.Name + "' has no categories."));
                return;
            }

            var filterNames = segment.Categories.Select(pair => pair.Key).ToList();

            // Filters are passed by name in category order, and their results are appended to the
            // same list.
            errorQueryResults.AddRange(oFilterManager.VerifyRespFilterLogic(lighthouseProject, filterNames));
        }
    }
}
