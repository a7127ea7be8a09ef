/*
 * Holds a tag's key and value as one DocxProcessable item, both stored as given to the
 * constructor.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    internal class DocxToken : DocxProcessable
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public DocxToken(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
}
