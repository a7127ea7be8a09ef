/*
 * Stores a string-to-string settings dictionary as one indented JSON text block in the project
 * text stream and reads it back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Core
{
    public static class TextStreamExtensions
    {
        /// <summary>
        /// A block that deserializes to null, such as the JSON literal null, yields an empty
        /// dictionary instead.
        /// </summary>
        public static IDictionary<string, string> ReadSettingsDictionary(this TextStreamReader reader) =>
            JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadTextBlock()) ??
            new Dictionary<string, string>();
        
        public static void WriteSettingsDictionary(this TextStreamWriter writer, IDictionary<string, string> settings) =>
            writer.WriteTextBlock(JsonConvert.SerializeObject(settings, Formatting.Indented));
    }
}
