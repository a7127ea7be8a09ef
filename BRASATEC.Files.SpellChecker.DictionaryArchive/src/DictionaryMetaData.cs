/*
 * Holds one spell-check entry: its label, locale text and archive-relative .dic and .aff paths.
 */
namespace BRASATEC.Files.SpellChecker.DictionaryArchive
{
    public class DictionaryMetaData
    {
        public string LanguageLabel { get; set; }

        public string LanguageCode { get; set; }

        internal string DicFile { get; set; }

        internal string AffFile { get; set; }
    }
}
