/*
 * Describes one remote account as written to XML: a name, admin, cgi-bin and graphics paths, a
 * version attribute, and nested FTP and database configuration elements. XmlSerializer calls the
 * parameterless constructor, which creates both nested objects, so an account read from XML
 * without those elements still has non-null defaults.
 */
using System.Xml.Serialization;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class RemoteAccount
    {
        #region Constructors
        public RemoteAccount()
        {
            FtpConfiguration = new FtpConfiguration();
            DatabaseConfiguration = new DatabaseConfiguration();
        }
        #endregion

        #region Public Properties

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("ftpconfiguration")]
        public FtpConfiguration FtpConfiguration { get; set; }

        [XmlElement("graphicspath")]
        public string GraphicsPath { get; set; }

        [XmlElement("cgibinpath")]
        public string CgiBinPath { get; set; }

        [XmlElement("adminpath")]
        public string AdminPath { get; set; }

        [XmlAttribute("version")]
        public int Version { get; set; }

        [XmlElement("databaseconfiguration")]
        public DatabaseConfiguration DatabaseConfiguration { get; set; }
        #endregion
    }
}
