/*
 * Maps the MYSQL and MSSQL server types to the driver names "mysql" and "ODBC"; any other type
 * throws InvalidOperationException.
 */
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class DatabaseServerTypeExtensions
    {
        public static string ToPerlDriver(this DatabaseServerType type)
            => type switch
            {
                DatabaseServerType.MYSQL => "mysql",
                DatabaseServerType.MSSQL => "ODBC",
                _ => throw new InvalidOperationException()
            };
    }
}
