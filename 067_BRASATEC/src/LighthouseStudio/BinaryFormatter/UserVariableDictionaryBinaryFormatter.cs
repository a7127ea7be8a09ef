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
            // Setting goes through Add, not assignment, so the setter's behaviour on an existing
            // key is whatever Add does there.
            set => Add(key, value);
        }
    }
}
