using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRASATEC.Shared.SpecializedDictionaries
{
    /// <summary>
    /// The dictionary under the name the stored binary-format settings use; it is the
    /// SpecializedCollections one, with the same XML form.
    /// </summary>
    [XmlRoot("Dictionary")]
    public class SerializableDictionary<TKey, TValue> : SpecializedCollections.SerializableDictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dic) : base(dic)
        {
        }
    }
}
