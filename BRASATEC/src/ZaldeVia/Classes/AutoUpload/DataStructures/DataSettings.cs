using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    /// <summary>
    /// The root structure for our new system settings file. This class can be
    /// serialized/deserialized using the XmlSerializer .NET class.
    /// </summary>
    [XmlRoot("datasettings")]
    public class DataSettings
    {
        #region Public Properties
        /// <summary>
        /// A list of remote accounts
        /// </summary>
        [XmlArray("remoteaccounts")]
        [XmlArrayItem("remoteaccount")]
        public List<RemoteAccount> RemoteAccounts { get; set; }
        #endregion
    }
}
