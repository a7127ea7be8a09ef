/*
 * Holds the shared .oxt extension and a label|pattern filter string for file dialogs.
 */
namespace BRASATEC.Files.SpellChecker.DictionaryArchive
{
    public static class OpenOfficeExtensionFileInfo
    {
        public const string FileExtension = ".oxt";
        public const string FileFilter = "Dictionary Files (*.oxt)|*.oxt";
    }
}
