/*
 * Builds a tiny dictionary archive from a .dic word list and an .aff affix file, loads it into the
 * spell checker, and checks issue detection, offsets and suggestions. It also checks that an
 * archive without a manifest is refused.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Files.SpellChecker.DictionaryArchive;
using Xunit;

namespace Content.Tests
{
    public class SpellCheckTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "content-tests-" + Guid.NewGuid().ToString("N"));

        public SpellCheckTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private string WriteDictionaryArchive()
        {
            var dic = Path.Combine(_dir, "en_TT.dic");
            var aff = Path.Combine(_dir, "en_TT.aff");
            // The first .dic line is the word count, 6, followed by the six words.
            File.WriteAllLines(dic, new[] { "6", "the", "cat", "sat", "on", "mat", "hat" });
            File.WriteAllLines(aff, new[] { "SET UTF-8", "TRY esianrtolcdugmphbyfvkwz" });
            var oxt = Path.Combine(_dir, "en_TT.oxt");
            OpenOfficeExtensionFile.Create(oxt, "English (Test)", "en-TT", dic, aff);
            return oxt;
        }

        [Fact]
        public void SpellCheckFindsTheOneMisspeltWord()
        {
            var checker = new BRASATEC.Shared.SpellChecker.Hunspell.SpellChecker();
            checker.InitializeDictionary(WriteDictionaryArchive(), "en-TT");

            var issue = Assert.Single(checker.GetAllSpellingIssues("The <b>cat</b> sat on teh mat."));

            Assert.Equal("teh", issue.Text);
            // The offset counts the raw string, tags included: "The <b>cat</b> sat on " is 22
            // characters long, so teh starts at 22.
            Assert.Equal(22, issue.Offset);
            Assert.Contains("the", checker.GetSuggestions("teh"));
        }

        [Fact]
        public void DictionaryArchiveWithoutManifestIsRefused()
        {
            var zip = Path.Combine(_dir, "bad.oxt");
            using (var archive = BRASATEC.Files.Archive.BRASATECArchive.Create(zip))
            {
                archive.AddFile("description.xml", "<description/>", System.Text.Encoding.UTF8);
                archive.Save();
            }

            // The archive holds only description.xml, so the constructor throws a plain Exception
            // whose message names the missing manifest.
            var ex = Assert.Throws<Exception>(() => new OpenOfficeExtensionFile(zip));
            Assert.Contains("does not contain a manifest", ex.Message);
        }
    }
}
