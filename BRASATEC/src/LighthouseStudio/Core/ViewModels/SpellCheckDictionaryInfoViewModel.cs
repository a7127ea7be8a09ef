/*
 * Wraps a spell-check dictionary file with display data taken from its metadata, all of it fixed
 * at construction.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels {
    using Prism.Mvvm;
    using BRASATEC.Files.SpellChecker.DictionaryArchive;

    public class SpellCheckDictionaryInfoViewModel : BindableBase {
        public SpellCheckDictionaryInfoViewModel(string filePath, DictionaryMetaData dictionaryMetaData, bool isImported = false) {
            this.FilePath = filePath;
            // A label "English" with code "en-US" gives "English [en-US]"; the same code becomes
            // Locale.
            this.FriendlyName = dictionaryMetaData.LanguageLabel + " [" + dictionaryMetaData.LanguageCode + "]";
            this.Locale = dictionaryMetaData.LanguageCode;
            this.IsImported = isImported;
        }

        public string FilePath { get; }
        public string FriendlyName { get; }
        public string Locale { get; }
        
        public bool IsImported { get; }
    }
}
