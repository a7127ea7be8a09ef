using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRASATEC.Shared.SpecializedCollections
{
    /*
     * 
     * /class MultiKeyDictionary<TKey, TValue> : IXmlSerializable
     * dictionary collector that uses TKey (Generic key) and TValue (Generic value) to compile a dictionary of parameters defined in MultiKeyDictionary
     * used specifically to return a value stored in a parameter provided by a dictionary search function
     * \field TKey Generic key used in all comparing and list building functions
     * \field TValue Generic value for all loaded dictionary
    */

    public class MultiKeyDictionary<TKey, TValue> : Dictionary<TKey[], TValue>, IXmlSerializable
    {
        //Access the length of keys in a given dictionary
        
        public int KeyLength { get; protected set; }
        
        /// <summary>
        /// Returns a value of a given key from dictionary (declared in MultiKeyDictionary).
        /// Same as TryGetValue
        /// </summary>
        /// <param name="key">Key that the value is being returned for</param>
        /// <returns>Value in dictionary that has the provided key</returns>
        public TValue this[params TKey[] key]
        {
            //Returns a value from the dictionary iven a key for any given proivder
            get
            {
                // Getting a missing key returns default rather than throwing.
                if (KeyLength != -1 && key.Length != KeyLength)
                    throw new Exception("Invalid number of keys");

                if (base.TryGetValue(key, out var val))
                    return val;

                return default;
            }

            //Sets a value from in the dictionary given a key for any given proivder
            set
            {
                if (KeyLength != -1 && key.Length != KeyLength)
                    throw new Exception("Invalid number of keys");

                base[key] = value;
            }
        }

        public MultiKeyDictionary() : base(new KeyEqualityComparer())
        {
            KeyLength = -1;
        }

        public MultiKeyDictionary(int keylength) : base(new KeyEqualityComparer())
        {
            KeyLength = keylength;
        }

        public MultiKeyDictionary(int keylength, int capacity) : base(capacity, new KeyEqualityComparer())
        {
            KeyLength = keylength;
        }

        public MultiKeyDictionary(IEqualityComparer<TKey[]> comparer) : base(comparer)
        {
            //Defaulted to -1, as the length is not being defined
            KeyLength = -1;
        }

        public MultiKeyDictionary(int keylength, IEqualityComparer<TKey[]> comparer) : base(comparer)
        {
            KeyLength = keylength;
        }
        

        /// <summary>
        /// No schema is provided for the dictionary
        /// </summary>
        /// <returns>Always null.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the dictionary contents from XML
        /// </summary>
        /// <param name="reader">Reader positioned at the serialized dictionary</param>
        /// <exception cref="XmlException">Errors thrown while reading the XML</exception>
        public void ReadXml(XmlReader reader)
        {
            // Reads KeyLength from the attribute; a missing attribute gives null, which
            // Convert.ToInt32 turns into 0, and a key length of 0 then rejects every non-empty key
            // in the indexer.
            reader.MoveToContent();

            var kl = reader.GetAttribute("KeyLength");

            KeyLength = Convert.ToInt32(kl);

            var keySerializer = new XmlSerializer(typeof(TKey[]));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            var wasEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (wasEmpty)
                return;

            // Like SerializableDictionary, this loop calls MoveToContent, so whitespace
            // between pairs is skipped.
            while (reader.MoveToContent() != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("KeyValuePair");
                reader.ReadStartElement("Key");
                var key = (TKey[])keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("Value");
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Add throws on a duplicate key, and it bypasses the KeyLength check in the
                // indexer.
                Add(key, value);
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the dictionary contents as XML
        /// </summary>
        /// <param name="writer">Contents to be written and serialized</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("KeyLength", KeyLength.ToString());

            var keySerializer = new XmlSerializer(typeof(TKey[]));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (var key in Keys)
            {
                writer.WriteStartElement("KeyValuePair");
                writer.WriteStartElement("Key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                valueSerializer.Serialize(writer, this[key]);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Key comparer used between all provided keys
        /// Compares multi-part keys element by element
        /// </summary>
        internal class KeyEqualityComparer : IEqualityComparer<TKey[]>
        {
            public bool Equals(TKey[] x, TKey[] y)
            {
                // A null x never equals anything, even another null; GetHashCode gives 0 for null.
                if (x == null)
                    return false;

                //Compares the keys element by element, as defined by the CollektionExtensions of the extensions library
                return ((IEnumerable<TKey>)x).CompareTo(y);
            }

            /*
             * Naive hashing algorithm that combines the hash of each sub-key
            */
            public int GetHashCode(TKey[] obj)
            {
                if (obj == null) return 0;

                var hash = 17;
                //Combines all sub-keys in a given key to create a hash
                foreach (var t in obj)
                    hash = hash * 31 + (t != null ? t.GetHashCode() : 0);
                return hash;
            }

        }
    }
}
