/*
 * Opens or builds a .oxt spell-check extension held in a BRASATECArchive. Opening lists the
 * archive, then parses description.xml, META-INF/manifest.xml and dictionaries.xcu in that order,
 * because the manifest must name the configuration file before it is read. The parsed objects then
 * back the public properties and the stream lookups by language code. Create writes the three XML
 * files to temp files and adds them, with the dictionary and affix files, under fixed names. The
 * instance owns the archive and releases it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Files.Archive;

namespace BRASATEC.Files.SpellChecker.DictionaryArchive
{
    public class OpenOfficeExtensionFile : IDisposable
    {
        private readonly BRASATECArchive _archive;
        private readonly DescriptionFile _descriptionFile;
        private readonly ManifestFile _manifestFile;
        private readonly DictionariesListFile _dictionariesListFile;

        public OpenOfficeExtensionFile(string fileName)
        {
            try
            {
                _archive = BRASATECArchive.Open(fileName);
                // Separators become backslashes so that entries compare equal to constants such as
                // META-INF\manifest.xml.
                var files = _archive.GetFileList(true).Select(x => x.Replace("/", "\\"));
                if (!files.Contains(DescriptionFile))
                    throw new Exception("The file does not contain information about the dictionary.");
                _descriptionFile = new DescriptionFile(_archive.GetWorkingPath(DescriptionFile));
                if (!files.Contains(ManifestFile))
                    throw new Exception("The file does not contain a manifest.");
                _manifestFile = new ManifestFile(_archive.GetWorkingPath(ManifestFile));
                // The manifest must list dictionaries.xcu exactly; the file is then read from that
                // fixed name.
                if (_manifestFile.ConfigurationFiles?.Contains(DictionariesFile) == false)
                    throw new Exception("The manifest does not contain a dictionary configuration file.");
                _dictionariesListFile = new DictionariesListFile(_archive.GetWorkingPath(DictionariesFile));
            }
            catch (Exception ex)
            {
                // Every failure, including the checks above, is rethrown as a plain Exception
                // whose message holds the file name and the inner message. The original exception
                // type and stack are not kept.
                throw new Exception($"The file '{fileName}' could not be opened. More Info: {ex.Message}");
            }
        }

        /// <summary>
        /// The identifier of the dictionary in the format of "com.prinorix.dictionaries.XX_YY"
        /// </summary>
        public string Identifier => _descriptionFile.Identifier;

        /// <summary>
        /// The revision of the dictionary.
        /// </summary>
        public string Version => _descriptionFile.Version;

        /// <summary>
        /// A general name for the dictionary.
        /// </summary>
        public string DisplayName => _descriptionFile.DisplayName;

        /// <summary>
        /// A description of the dictionary.
        /// The format used is "[culture] language-country - version - author"
        /// </summary>
        public string Publisher => _descriptionFile.Publisher;

        /// <summary>
        /// These are entry names inside the archive; the backslash form matches the normalized list
        /// built in the constructor.
        /// </summary>
        private const string DescriptionFile = @"description.xml";
        private const string ManifestFile = @"META-INF\manifest.xml";
        private const string DictionariesFile = @"dictionaries.xcu";
        /// <summary>
        /// Create stores the dictionary and affix under these names, which match the Locations in
        /// the generated dictionaries.xcu.
        /// </summary>
        private const string DefaultDictionaryFile = "dictionary.dic";
        private const string DefaultAffixFile = "dictionary.aff";

        /// <summary>
        /// Built anew on each read: each lang maps to what the archive's ExtractFile returns for
        /// its href. It is null when description.xml has no extension-description.
        /// </summary>
        public IDictionary<string, string> ExtensionDescriptions => _descriptionFile.ExtensionDescriptions?.ToDictionary(kv => kv.Key, kv => _archive.ExtractFile(kv.Value));

        /// <summary>
        /// Returns the list parsed at construction, so it stays readable after Dispose.
        /// </summary>
        public IEnumerable<DictionaryMetaData> Dictionaries => _dictionariesListFile.Dictionaries;

        public Stream GetDictionaryStream(string languageCode)
        {
            // First matches LanguageCode exactly and case-sensitively, and throws
            // InvalidOperationException when nothing matches. With duplicate codes, the first
            // listed entry wins. The caller owns the returned stream and must dispose it.
            var metaData = _dictionariesListFile.Dictionaries.First(x => x.LanguageCode == languageCode);
            return File.OpenRead(GetArchiveFilePath(metaData.DicFile));
        }

        public Stream GetAffixStream(string languageCode)
        {
            var metaData = _dictionariesListFile.Dictionaries.First(x => x.LanguageCode == languageCode);
            return File.OpenRead(GetArchiveFilePath(metaData.AffFile));
        }

        private string GetArchiveFilePath(string relativePath)
        {
            // Rejects rooted paths and any segment that is .. after trimming. For example,
            // "dicts/en.dic" passes, while "../en.dic" or "a/../en.dic" throws
            // InvalidDataException.
            if (!string.IsNullOrEmpty(relativePath) &&
                (Path.IsPathRooted(relativePath) || relativePath.Split('\\', '/').Any(s => s.Trim() == "..")))
                throw new InvalidDataException($"The dictionary path '{relativePath}' is not inside the extension.");
            return _archive.GetWorkingPath(relativePath);
        }

        /// <summary>
        /// languageLabel serves as both the display name and the dictionary node's name. The source
        /// files are stored as dictionary.dic and dictionary.aff whatever their own names.
        /// </summary>
        public static void Create(string fileName, string languageLabel, string languageCode, string dictionaryFileName, string affixFileName)
        {
            // Passed to every add; whenever the archive invokes it, creation aborts with
            // InvalidOperationException.
            bool Prompt(string message)
            {
                throw new InvalidOperationException("The file already exists.");
            }
            // GetTempFileName creates each empty file up front, and the XML writers then overwrite
            // it.
            string tempDescriptionFile = System.IO.Path.GetTempFileName();
            string tempManifestFile = System.IO.Path.GetTempFileName();
            string tempDictionariesFile = System.IO.Path.GetTempFileName();
            try
            {
                using (var archive = BRASATECArchive.Create(fileName))
                {
                    // The identifier comes from the dictionary file name, e.g. "en_US.dic" gives
                    // "com.prinorix.dictionaries.en_us", and the version is today's date, e.g.
                    // "2024.03.07".
                    BRASATEC.Files.SpellChecker.DictionaryArchive.DescriptionFile.Create(tempDescriptionFile, $"com.prinorix.dictionaries.{Path.GetFileNameWithoutExtension(dictionaryFileName).ToLower()}", DateTime.Now.ToString("yyyy.MM.dd"), languageLabel);
                    archive.AddFile(tempDescriptionFile, DescriptionFile, Prompt);
                    BRASATEC.Files.SpellChecker.DictionaryArchive.ManifestFile.Create(tempManifestFile);
                    archive.AddFileToFolder(tempManifestFile, "META-INF", "manifest.xml", Prompt);
                    DictionariesListFile.Create(tempDictionariesFile, languageLabel, languageCode);
                    archive.AddFile(tempDictionariesFile, DictionariesFile, Prompt);
                    archive.AddFile(dictionaryFileName, DefaultDictionaryFile, Prompt);
                    archive.AddFile(affixFileName, DefaultAffixFile, Prompt);
                    // Save runs inside the using block, before the archive is disposed.
                    archive.Save();
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"The file '{fileName}' could not be created. More Info: {ex.Message}");
            }
            finally
            {
                // Cleanup failures are swallowed so they cannot replace the wrapped creation error
                // or turn a success into a failure.
                try
                {
                    System.IO.File.Delete(tempDescriptionFile);
                    System.IO.File.Delete(tempManifestFile);
                    System.IO.File.Delete(tempDictionariesFile);
                }
                catch { }
            }
        }

        public static IDictionary<string, IEnumerable<DictionaryMetaData>> GetDictionaryInfoFromFolder(string folder)
        {
            if(!Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException(folder);
            }

            var ret = new Dictionary<string, IEnumerable<DictionaryMetaData>>();
            // Keys are the paths GetFiles returns, made of the folder joined with each file name.
            // A single file that cannot be opened aborts the whole scan with the wrapped
            // exception.
            var files = Directory.GetFiles(folder, $"*.oxt");
            foreach (var file in files)
            {
                using (var extension = new OpenOfficeExtensionFile(file))
                {
                    ret[file] = extension.Dictionaries;
                }
            }
            return ret;
        }

        public void Dispose()
        {
            _archive?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
