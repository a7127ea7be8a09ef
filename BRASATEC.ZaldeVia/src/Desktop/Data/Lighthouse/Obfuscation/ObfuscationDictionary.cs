/*
 * Loads a JSON file into an ID plus a string-to-string key map, binding properties by name through
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace BRASATEC.Desktop.Data.Lighthouse.Obfuscation
{
    public class ObfuscationDictionary
    {
        public string ID { get; set; }
        public Dictionary<string, string> ObfuscationKeys { get; set; }

        public static ObfuscationDictionary ReadFromFile(string fileName)
        {
            // A missing file throws before any parsing happens.
            return JsonConvert.DeserializeObject<ObfuscationDictionary>(File.ReadAllText(fileName));
        }
    }
}
