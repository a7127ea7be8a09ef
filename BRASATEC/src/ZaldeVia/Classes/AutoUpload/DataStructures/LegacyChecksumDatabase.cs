/*
 * Data holder for a list of folder strings and a list of LegacyFile name and checksum pairs.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class LegacyChecksumDatabase
    {
        public List<string> Folders { get; set; }
        public List<LegacyFile> Files { get; set; }
    }
}
