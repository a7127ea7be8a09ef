/*
 * Holds the extensions for Hunspell word and affix files and the file-dialog filter used to pick
 * them.
 */
namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    public static class HunspellDictionaryFileInfo
    {
        public const string DictionaryFileExtension = ".dic";
        public const string AffixFileExtension = ".aff";
        public const string DictionaryFileFilter = "Hunspell Dictionary Files (*.dic)|*.dic";
    }
}
