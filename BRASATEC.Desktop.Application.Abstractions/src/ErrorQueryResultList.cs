/*
 * Keeps a list of error query results that drops null entries on Add and AddRange, and sorts them
 * by severity with the list acting as its own comparer. Sort ranks Error, then Warning, then Info,
 * then OK, and breaks ties by message text. Alias names such as Critical or Note rank with the
 * severity they equal.
 */
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Application.Abstractions;
public class ErrorQueryResultList : System.Collections.Generic.List<ErrorQueryResult>, System.Collections.Generic.IComparer<ErrorQueryResult>
{
    public ErrorQueryResultList()
    {
    }

    public ErrorQueryResultList(System.Collections.Generic.IEnumerable<ErrorQueryResult> errorQueryResults)
        :base(errorQueryResults)
    {
    }

    public void Add(ErrorQueryResultType errorQueryResultType, string text)
    {
        this.Add(new ErrorQueryResult(errorQueryResultType, text));
    }

    /// <summary>
    /// Hides rather than overrides List.Add, so the null filter applies only when the call goes
    /// through an ErrorQueryResultList reference.
    /// </summary>
    public new void Add(ErrorQueryResult info)
    {
        if (info != null)
            base.Add(info);
    }

    public new void AddRange(System.Collections.Generic.IEnumerable<ErrorQueryResult> values)
    {
        base.AddRange(values.Where(v => v != null));
    }

    /// <summary>
    /// Passes the list itself as comparer; for Warning "b", Error "z", Info "a" the result is
    /// Error, Warning, Info.
    /// </summary>
    public new void Sort()
    {
        this.Sort(this);
    }

    /// <summary>
    /// Types outside the four ranked ones, such as MissingInput, match no rank rule and fall
    /// through to culture-sensitive string.Compare on the messages.
    /// </summary>
    public int Compare(ErrorQueryResult x, ErrorQueryResult y)
    {
        // Priority: Error > Warning > Info > OK
        
        // Errors go first (lowest value)
        if (x.Type == ErrorQueryResultType.Error && y.Type != ErrorQueryResultType.Error)
            return -1;
        if (y.Type == ErrorQueryResultType.Error && x.Type != ErrorQueryResultType.Error)
            return 1;
            
        // Warnings go second
        if (x.Type == ErrorQueryResultType.Warning && y.Type.IsOneOf(ErrorQueryResultType.Info, ErrorQueryResultType.OK))
            return -1;
        if (y.Type == ErrorQueryResultType.Warning && x.Type.IsOneOf(ErrorQueryResultType.Info, ErrorQueryResultType.OK))
            return 1;
            
        // Info goes before OK
        if (x.Type == ErrorQueryResultType.Info && y.Type == ErrorQueryResultType.OK)
            return -1;
        if (y.Type == ErrorQueryResultType.Info && x.Type == ErrorQueryResultType.OK)
            return 1;
            
        // Default to string comparison of message
        return string.Compare(x.Message, y.Message);
    }
}
