using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Desktop.Application.Abstractions;
[ExcludeFromCodeCoverage]
public static class ErrorQueryResultListExtensions
{
    /// <summary>  
    /// Counts the number of error results in the collection.  
    /// </summary>  
    /// <param name="results">The collection of error query results.</param>  
    /// <returns>The number of errors.</returns>  
    public static int GetErrorCount(this System.Collections.Generic.IEnumerable<ErrorQueryResult> results)
    {
        return results.Count(x => x.Type == ErrorQueryResultType.Error);
    }

    /// <summary>  
    /// Counts the number of warning results in the collection.  
    /// </summary>  
    /// <param name="results">The collection of error query results.</param>  
    /// <returns>The number of warnings.</returns>  
    public static int GetWarningCount(this System.Collections.Generic.IEnumerable<ErrorQueryResult> results)
    {
        return results.Count(x => x.Type == ErrorQueryResultType.Warning);
    }

    /// <summary>  
    /// Aggregates all messages, optionally filtered by result type.  
    /// </summary>  
    /// <param name="results">The collection of error query results.</param>  
    /// <returns>A string containing all messages separated by line breaks.</returns>  
    public static string AggregateMessages(this System.Collections.Generic.IEnumerable<ErrorQueryResult> results, ErrorQueryResultType? resultType = null)
    {
        // A null filter joins every message; with a type given, only messages of that type are
        // joined, e.g. two warnings give "a\r\nb".
        if (resultType is not null)
            return string.Join("\r\n", results.Where(x => x.Type == resultType).Select(x => x.Message));        
        return string.Join("\r\n", results.Select(x => x.Message));
    }
}
