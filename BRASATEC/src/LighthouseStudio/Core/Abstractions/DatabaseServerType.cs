using System.Xml.Serialization;

namespace LighthouseStudio.Core.Abstractions
{
    /// <summary>
    /// The kind of SQL database server in use.
    /// </summary>
    public enum DatabaseServerType
    {
        /// <summary>
        /// The XML stores the numbers "0" and "1", not the member names. Keep these strings fixed
        /// so saved files still load.
        /// </summary>
        [XmlEnum("0")]
        [System.ComponentModel.Description("MySQL")]
        MYSQL,

        [XmlEnum("1")]
        [System.ComponentModel.Description("Microsoft SQL")]
        MSSQL,
    }


}
