/*
 * Lists the connection kinds; the factory rejects Auto, which has no creation branch.
 */
using System.Xml.Serialization;

namespace EnterpriseDT.Net.Ftp.Wrapper
{
    public enum FtpConnectionType
    {
        [XmlEnum("0")]
        Ftp = 0,

        [XmlEnum("1")]
        Ftps = 1,

        [XmlEnum("2")]
        Sftp = 2,

        [XmlEnum("3")]
        Auto = 3
    }
}
