/*
 * Holds one data item's name, legacy data type, owning object and database column as four settable
 * properties, with no checks on them. ToString joins them into a single line for debugging.
 */
using System.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Provides information about a data item in the data model
    /// </summary>
    public class DataInfo
    {
        #region - Constructor -
        public DataInfo()
        {
        }
        #endregion

        #region - Overrides -
        public override string ToString()
        {
            // DataType is printed through ToDescription, and the other values use their own text
            // form. A null Owner or DBInfo prints as empty text.
            return string.Format("CDataInfo(Name = {0}, DataType = {1}, Owner = {2}, DBInfo = {3})", Name, DataType.ToDescription(), Owner, DBInfo);
        }
        #endregion

        #region - Properties -
        public string Name { get; set; }
        public LegacyDataType DataType { get; set; }
        public IDataOwner Owner { get; set; }
        public DataColumn DBInfo { get; set; }
        #endregion
    }
}
