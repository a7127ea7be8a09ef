using System.Collections.Generic;
using System.Linq;
using BRASATEC.Application;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// The older settings classes list their errors as ErrorQueryInfo (Information, Warning, Error); the
    /// settings views verify through ISupportErrorQueries, which gives ErrorQueryResult (Info, Warning, Error).
    /// </summary>
    public static class ErrorQueryInfoExtensions
    {
        public static IEnumerable<ErrorQueryResult> ToErrorQueryResults(this IEnumerable<ErrorQueryInfo> errors)
        {
            return errors.Select(e => new ErrorQueryResult(
                e.Type == ErrorQueryType.Error ? ErrorQueryResultType.Error
                : e.Type == ErrorQueryType.Warning ? ErrorQueryResultType.Warning
                : ErrorQueryResultType.Info,
                e.Text)).ToList();
        }
    }
}
