using System.Xml.Serialization;
using BRASATEC.Shared.SpecializedDictionaries;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlRoot("UserVariableDictionary")]
    public class UserVariableDictionaryBinaryFormatter : SerializableDictionary<string, string>
    {
        /// <summary>
        /// The indexer is hidden with new, so it applies only when the static type is this class.
        /// </summary>
        public new string this[string key]
        {
            get => base[key];
            // Setting assigns through the base indexer, so an existing key's value is replaced
            // and a new key is added.
            set => base[key] = value;
        }
    }
}
