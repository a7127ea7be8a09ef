using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Import.Plugin
{
    public static class ImportPluginReader
    {
        /// <summary>
        /// Reads the JSON array of plugins in the file; an empty file gives an empty list.
        /// </summary>
        public static IList<ImportPlugin> Read(string fileName)
        {
            var plugins = JsonConvert.DeserializeObject<List<ImportPlugin>>(File.ReadAllText(fileName));
            return plugins ?? new List<ImportPlugin>();
        }
    }
}
