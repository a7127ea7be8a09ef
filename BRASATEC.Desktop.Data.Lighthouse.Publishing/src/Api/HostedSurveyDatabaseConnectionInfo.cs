/*
 * Maps the database settings of a hosted survey account to and from XML and exposes them through
 * IDatabaseConnectionInfo. UseEnvironmentVariables and MaxDatabaseFieldsPerTable are fixed values
 * that XML never reads or writes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    [ExcludeFromCodeCoverage]
    public class HostedSurveyDatabaseConnectionInfo : IDatabaseConnectionInfo
    {
        [XmlAttribute("version")]
        public int Version { get; set; }

        /// <summary>
        /// Always reads false and drops any value that is set, so callers can't turn environment
        /// variables on for hosted accounts.
        /// </summary>
        [XmlIgnore]
        public bool UseEnvironmentVariables
        {
            get => false;
            set { }
        }

        [XmlElement("server")]
        public DatabaseServerType ServerType { get; set; }

        [XmlElement("customdriver")]
        [Obsolete("This isn't used and you can't set it anywhere")]
        public string? CustomDriver { get; set; }

        [XmlElement("hostname")]
        public string? HostName { get; set; }

        /// <summary>
        /// Kept as a string as it appears in the XML, so nothing here checks that it is numeric.
        /// </summary>
        [XmlElement("port")]
        public string? Port { get; set; }

        [XmlElement("name")]
        public string? DatabaseName { get; set; }

        [XmlElement("username")]
        public string? UserName { get; set; }

        [XmlElement("password")]
        public string? Password { get; set; }

        /// <summary>
        /// Always reads 100, and a set has no effect.
        /// </summary>
        [XmlIgnore]
        public int MaxDatabaseFieldsPerTable
        {
            get => 100;
            set { }
        }
    }
}
