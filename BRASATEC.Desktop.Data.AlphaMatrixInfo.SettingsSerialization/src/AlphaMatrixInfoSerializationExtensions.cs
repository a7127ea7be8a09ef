/*
 * Extension methods that store an alpha matrix info into a flat string dictionary of settings
 * under a key prefix, and rebuild it from one, by handing the work to the serialization wrapper in
 * both directions.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo.SettingsSerialization
{
    public static class AlphaMatrixInfoSerializationExtensions
    {
        public static void Serialize(this IDictionary<string, string> dictionary, string key, IAlphaMatrixInfo alphaMatrixInfo, params object[] dependencies)
        {
            var wrapper = new AlphaMatrixInfoSerializationWrapper { AlphaMatrixInfo = alphaMatrixInfo };
            // A null alphaMatrixInfo makes the wrapper throw before any entry reaches the caller's
            // dictionary.
            dictionary.AddRange(wrapper.ToSettingsDictionary(key, dependencies));
        }

        
        public static AlphaMatrixInfo GetAlphaMatrixInfo(this IDictionary<string, string> dictionary, string key, params object[] dependencies)
        {
            var wrapper = new AlphaMatrixInfoSerializationWrapper();
            wrapper.LoadFromSettingsDictionary(key, dictionary, dependencies);
            // The cast holds because loading always assigns a concrete AlphaMatrixInfo.
            return (AlphaMatrixInfo) wrapper.AlphaMatrixInfo;
        }
       
    }
}
