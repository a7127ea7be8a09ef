/*
 * Provides dictionary extension methods that hide the serialization wrappers. The Serialize
 * overloads wrap a table or a model, build its entries under the given key and add them into the
 * dictionary. GetAttributeTable and GetAttributeModel load a new object from the dictionary under
 * that key. The extra dependencies are handed unchanged to the wrapper methods.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Data.Conjoint.Attributes.SettingsSerialization
{
    public static class SerializationExtensions
    {
        public static void Serialize(this IDictionary<string,string> dictionary, string key, IAttributeTable table, params object[] dependencies)
        {
            var wrapper = new AttributeTableSerializationWrapper
            {
                AttributeTable = table
            };
            // The wrapper throws when the table is null, before anything is added to the
            // dictionary.
            dictionary.AddRange(wrapper.ToSettingsDictionary(key, dependencies));
        }

        public static void Serialize(this IDictionary<string, string> dictionary, string key, IAttributeModel model, params object[] dependencies)
        {
            var wrapper = new AttributeModelSerializationWrapper
            {
                AttributeModel = model
            };
            dictionary.AddRange(wrapper.ToSettingsDictionary(key, dependencies));
        }

        public static IAttributeTable GetAttributeTable(this IDictionary<string, string> dictionary, string key, params object[] dependencies)
        {
            var wrapper = new AttributeTableSerializationWrapper();
            // A new table is built on every call, so each caller gets a separate object.
            wrapper.LoadFromSettingsDictionary(key, dictionary, dependencies);
            return wrapper.AttributeTable;
        }

        public static IAttributeModel GetAttributeModel(this IDictionary<string, string> dictionary, string key, params object[] dependencies)
        {
            var wrapper = new AttributeModelSerializationWrapper();
            // The key must match the one used when the model was serialized, or the counts and
            // entries are looked up under other keys.
            wrapper.LoadFromSettingsDictionary(key, dictionary, dependencies);
            return wrapper.AttributeModel;
        }
    }
}
