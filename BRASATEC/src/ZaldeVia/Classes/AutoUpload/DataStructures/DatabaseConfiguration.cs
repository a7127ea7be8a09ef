/*
 * Holds database connection settings for XML serialization: server type, an optional custom
 * driver, host, database name, credentials and port, plus a version attribute. Port is kept as a
 * nullable int and reaches the XML only through PortString, so an absent or empty element means no
 * port.
 */
using LighthouseStudio.Core.Abstractions;
using System.Xml.Serialization;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class DatabaseConfiguration
    {
        #region Public Properties
        [XmlAttribute("version")]
        public int Version { get; set; }

        [XmlElement("customdriver")]
        public string CustomDriver { get; set; }

        [XmlElement("hostname")]
        public string HostName { get; set; }

        [XmlElement("name")]
        public string DatabaseName { get; set; }

        [XmlElement("username")]
        public string Username { get; set; }

        [XmlElement("password")]
        public string Password { get; set; }

        [XmlIgnore]
        public int? Port { get; set; }

        [XmlElement("port")]
        public string PortString
        {
            get => Port?.ToString();
            // int.Parse throws on non-numeric text such as "abc", which fails the whole
            // deserialization.
            set => Port = string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
        }

        [XmlElement("server")]
        public DatabaseServerType DatabaseServerType { get; set; }
        #endregion
    }
}
