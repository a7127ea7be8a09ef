/*
 * Validation helper that lazily yields a warning when a question's list, resolved to a predefined
 * list, is empty.
 */
namespace BRASATEC.ZaldeVia.Extensions;

using System.Collections.Generic;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

internal static class QListExtensions
{
    public static IEnumerable<ErrorQueryResult> CheckEmptyQuestionList(this IQList qList, string questionName, IListManager listManager)
    {
        PredefinedList? list;
        if (qList.ListType == QListType.Constructed)
        {
            list = listManager.GetParentListByNameOrDefault(qList.Name);
        }
        else
        {
            list = (PredefinedList)qList;
        }

        // A null list (no parent found) gives no warning, because the null-conditional comparison
        // is false.
        if (list?.Count == 0)
        {
            yield return new ErrorQueryResult(ErrorQueryResultType.Warning, $"{questionName}'s list '{qList.Name}' is empty.");
        }
    }
}
