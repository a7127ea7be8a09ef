/*
 * Data holder pairing a file name string with a checksum string.
 */
namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class LegacyFile
    {
        public string Name { get; set; }
        public string Checksum { get; set; }
    }
}
