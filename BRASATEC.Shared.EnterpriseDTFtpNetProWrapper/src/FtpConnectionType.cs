/*
 * Names the supported connection kinds, each serialized to XML as its numeric index.
 */
using System.Xml.Serialization;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions
{
    public enum FtpConnectionType
    {
        [XmlEnum("0")]
        Ftp,

        [XmlEnum("1")]
        Ftps,

        [XmlEnum("2")]
        Sftp,

        [XmlEnum("3")]
        Auto
    }
}
