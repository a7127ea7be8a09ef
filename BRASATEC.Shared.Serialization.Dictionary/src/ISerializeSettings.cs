/*
 * Contract for writing an object's settings into a string dictionary under a key and loading them
 * back.
 */
using System.Collections.Generic;

namespace BRASATEC.Shared.Serialization.Dictionary
{
    public interface ISerializeSettings
    {
        IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies);
        void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies);
    }
}
