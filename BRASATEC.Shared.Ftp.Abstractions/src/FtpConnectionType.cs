/*
 * Lists the connection protocols the factory can create; XmlEnum writes each one as the digit
 * string "0" to "3" in XML.
 */
using System.Xml.Serialization;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    public enum FtpConnectionType
    {
        [XmlEnum(Name = "0")]
        Ftp,

        [XmlEnum(Name = "1")]
        Ftps,

        [XmlEnum(Name = "2")]
        Sftp,

        [XmlEnum(Name = "3")]
        Auto
    }
}
