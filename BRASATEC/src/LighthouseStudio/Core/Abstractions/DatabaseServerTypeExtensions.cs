/*
 * Maps a database server type to a driver name string: MYSQL gives "mysql", MSSQL gives "ODBC",
 * and any other value throws InvalidOperationException.
 */
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.Abstractions;

[ExcludeFromCodeCoverage]
internal static class DatabaseServerTypeExtensions
{
    public static string ToPerlDriver(this DatabaseServerType type) =>
        type switch
        {
            DatabaseServerType.MYSQL => "mysql",
            DatabaseServerType.MSSQL => "ODBC",
            _ => throw new System.InvalidOperationException(),
        };
}
