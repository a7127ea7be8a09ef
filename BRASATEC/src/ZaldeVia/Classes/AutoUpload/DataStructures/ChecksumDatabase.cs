/*
 * Holds a set of folder strings and a map from file strings to strings, both starting empty.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class ChecksumDatabase
    {
        public ISet<string> Folders { get; set; } = new HashSet<string>();
        public IDictionary<string, string> Files { get; set; } = new Dictionary<string, string>();
    }
}
