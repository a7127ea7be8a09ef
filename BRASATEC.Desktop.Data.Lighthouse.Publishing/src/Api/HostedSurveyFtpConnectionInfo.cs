/*
 * Maps the FTP settings of a hosted survey account to and from XML and exposes them through
 * IFtpConnectionInfo. Each property maps to one lowercase child element, and the version is an
 * attribute. No value is checked or converted here: ports and permissions stay as text, and any
 * element missing from the XML leaves its property null or false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    [ExcludeFromCodeCoverage]
    public class HostedSurveyFtpConnectionInfo : IFtpConnectionInfo
    {
        [XmlAttribute("version")]
        public int Version { get; set; }

        [XmlElement("connection")]
        public FtpConnectionType ConnectionType { get; set; }

        [XmlElement("hostname")]
        public string? HostName { get; set; }

        /// <summary>
        /// Text, not a number, so a missing or non-numeric port goes through as is.
        /// </summary>
        [XmlElement("port")]
        public string? Port { get; set; }

        [XmlElement("passive")]
        public bool IsPassive { get; set; }

        [XmlElement("explicit")]
        public bool IsExplicit { get; set; }

        [XmlElement("username")]
        public string? UserName { get; set; }

        [XmlElement("password")]
        public string? Password { get; set; }

        /// <summary>
        /// No check here ties this flag to LowerPort and HigherPort, so the range strings may be
        /// set or empty whatever the flag says.
        /// </summary>
        [XmlElement("limitlocalports")]
        public bool LimitLocalPorts { get; set; }

        [XmlElement("lowerport")]
        public string? LowerPort { get; set; }

        [XmlElement("higherport")]
        public string? HigherPort { get; set; }

        [XmlElement("webrooturl")]
        public string? WebRootUrl { get; set; }

        [XmlElement("defaultremotefolder")]
        public string? DefaultRemoteFolder { get; set; }

        /// <summary>
        /// The element name differs from the property name ("remotestudyfolderpermissions"), so
        /// renaming either side alone breaks reading saved XML.
        /// </summary>
        [XmlElement("remotestudyfolderpermissions")]
        public string? SurveyFolderPermissions { get; set; }

        [XmlElement("adminfolderpermissions")]
        public string? AdminFolderPermissions { get; set; }

        [XmlElement("cgibinfolderpermissions")]
        public string? CgiBinFolderPermissions { get; set; }

        [XmlElement("dbsetupfolderpermissions")]
        public string? DbSetupFolderPermissions { get; set; }

        [XmlElement("graphicsfolderpermissions")]
        public string? GraphicsFolderPermissions { get; set; }

        /// <summary>
        /// File and folder permission values are plain strings with no format check.
        /// AutoUploadConstants holds three-digit values such as "644" for these settings.
        /// </summary>
        [XmlElement("cgifilepermissions")]
        public string? CgiFilePermissions { get; set; }

        [XmlElement("perlfilepermissions")]
        public string? PerlFilePermissions { get; set; }

        [XmlElement("publicperlfilepermissions")]
        public string? PublicPerlFilePermissions { get; set; }

        [XmlElement("htmlfilepermissions")]
        public string? HtmlFilePermissions { get; set; }
    }
}
