/*
 * XmlEnum writes MYSQL as "0" and MSSQL as "1" in XML, not member names.
 */
using System.Xml.Serialization;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
  public enum DatabaseServerType
  {
    [XmlEnum("0")]
    MYSQL,
    [XmlEnum("1")]
    MSSQL,
  }
}
