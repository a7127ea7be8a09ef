/*
 * Database connection settings shared by survey host types, plus the server kinds they can name.
 * Saved XML stores each server kind as a number.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    public interface IDatabaseConnectionInfo
    {
        bool UseEnvironmentVariables { get; set; }
        DatabaseServerType ServerType { get; set; }
        [Obsolete("This isn't used and you can't set it anywhere")]
        string? CustomDriver { get; set; }
        string? HostName { get; set; }
        string? Port { get; set; }
        string? DatabaseName { get; set; }
        string? UserName { get; set; }
        string? Password { get; set; }
        /// <summary>
        /// Implementations may fix this value and ignore sets, as
        /// HostedSurveyDatabaseConnectionInfo does with 100.
        /// </summary>
        int MaxDatabaseFieldsPerTable { get; set; }
    }

    public enum DatabaseServerType
    {
        /// <summary>
        /// XML stores "0" or "1", not the member name, so renaming members keeps saved files
        /// readable. Reordering or renumbering them does not. Description holds the display text.
        /// </summary>
        [XmlEnum("0")]
        [Description("MySQL")]
        MYSQL,

        [XmlEnum("1")]
        [Description("Microsoft SQL")]
        MSSQL,
    }
}
