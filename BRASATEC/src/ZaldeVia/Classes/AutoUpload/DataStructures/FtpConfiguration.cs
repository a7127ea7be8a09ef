using BRASATEC.Shared.Ftp.Abstractions;
using System.Xml.Serialization;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class FtpConfiguration
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the FTP connection type - Active or Passive.
        /// </summary>
        [XmlElement("connection")]
        public FtpConnectionType FtpConnectionType { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if SSL is explicit or implicit - as opposed to 'None'.
        /// </summary>
        [XmlElement("explicit")]
        public bool IsExplicit { get; set; }

        /// <summary>
        /// Gets or sets the default remote folder.
        /// </summary>
        [XmlElement("defaultremotefolder")]
        public string DefaultRemoteFolder { get; set; }

        /// <summary>
        /// Gets or sets the lower limit of local ports to be used for FTP sessions.
        /// This could be nullable.
        /// </summary>
        [XmlIgnore]
        public int? LowerPort { get; set; }

        /// <summary>
        /// Exists for serialization porpoises only.
        /// </summary>
        [XmlElement("lowerport")]
        public string LowerPortString
        {
            // A null port gives a null string, so XmlSerializer leaves the element out.
            get => LowerPort?.ToString();
            // Empty text means no lower bound. Text that is not a number throws FormatException
            // during deserialisation.
            set => LowerPort = string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
        }

        /// <summary>
        /// Gets or sets the upper limit of local ports to be used for FTP sessions.
        /// This could be nullable.
        /// </summary>
        [XmlIgnore]
        public int? HigherPort { get; set; }

        /// <summary>
        /// Exists for serialization porpoises only.
        /// </summary>
        [XmlElement("higherport")]
        public string HigherPortString
        {
            get => HigherPort?.ToString();
            // Empty text means no upper bound. Nothing here checks that HigherPort is at least
            // LowerPort.
            set => HigherPort = string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether local port limitation should be enabled for the FTP connection to this
        /// remote account.
        /// </summary>
        [XmlElement("limitlocalports")]
        public bool LimitLocalPorts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the FTP connection to this remote account should be in passive mode.
        /// </summary>
        [XmlElement("passive")]
        public bool IsPassive { get; set; }

        /// <summary>
        /// Gets or sets the port number for this FTP account.
        /// </summary>
        [XmlIgnore]
        public int? Port { get; set; }

        /// <summary>
        /// For serialization porpoises only.
        /// </summary>
        [XmlElement("port")]
        public string PortString
        {
            // A null value means no port is set, and the element is left out of the XML.
            get => Port?.ToString();
            // Empty text clears the port to null. Text that is not a number throws, like the other
            // port strings.
            set => Port = string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
        }

        /// <summary>
        /// Gets or sets the web root URL for this FTP account.
        /// </summary>
        [XmlElement("webrooturl")]
        public string WebRootUrl { get; set; }

        /// <summary>
        /// Gets or sets the host name for this FTP account.
        /// </summary>
        [XmlElement("hostname")]
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the username for this FTP account.
        /// </summary>
        [XmlElement("username")]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password for this FTP account.
        /// </summary>
        [XmlElement("password")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the permissions for the remote study folder.
        /// </summary>
        [XmlElement("remotestudyfolderpermissions")]
        public string RemoteStudyFolderPermissions { get; set; }

        /// <summary>
        /// Gets or sets the permissions for the admin folder.
        /// </summary>
        [XmlElement("adminfolderpermissions")]
        public string AdminFolderPermissions { get; set; }

        /// <summary>
        /// Gets or sets the permissions for the db_setup folder.
        /// </summary>
        [XmlElement("dbsetupfolderpermissions")]
        public string DbSetupFolderPermissions { get; set; }

        /// <summary>
        /// Gets or sets the permissions for cgi-bin folder.
        /// </summary>
        [XmlElement("cgibinfolderpermissions")]
        public string CgiBinFolderPermissions { get; set; }

        /// <summary>
        /// Gets or sets the permissions for the graphics folder.
        /// </summary>
        [XmlElement("graphicsfolderpermissions")]
        public string GraphicsFolderPermissions { get; set; }

        /// <summary>
        /// The InternalVersion of this remote account FTP portion.
        /// </summary>
        [XmlAttribute("version")]
        public int Version { get; set; }
        #endregion
    }
}
