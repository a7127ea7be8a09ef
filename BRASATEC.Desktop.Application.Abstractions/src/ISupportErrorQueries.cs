/*
 * Contract returning ErrorQueryResult items, with an optional dependency dictionary that defaults
 * to null.
 */
namespace BRASATEC.Desktop.Application.Abstractions;

using System.Collections.Generic;

public interface ISupportErrorQueries
{
    IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string,object> dependencies=null);
}
