/*
 * Tests for the build-side jobs: the SDK schema generator run through its Main, the tar.gz archive
 * writer and reader, the feature-flag resolver and the fixed table that shortens setting names.
 * xUnit makes a new instance of the class for each test, so the constructor gives each test its
 * own empty temporary folder and Dispose removes it with all its contents afterwards. Tests write
 * their input files into that folder and compare what the job under test produces there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.SDKBuilder;
using BRASATEC.Desktop.Data.Lighthouse.Obfuscation;
using BRASATEC.Files.Archive;
using BRASATEC.Shared.FeatureFlags;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Build.Tests
{
    public class BuildJobsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so the folder name is unique per
        /// test instance and holds only path-safe characters.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "build-tests-" + Guid.NewGuid().ToString("N"));

        public BuildJobsTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void ImportSdkBuilderWritesSchemasForTheImportModel()
        {
            var outDir = Path.Combine(_dir, "sdk");

            // The output folder is the only argument, and the job must return exit code 0.
            Assert.Equal(0, Program.Main(new[] { outDir }));

            // The import model's schema goes into a Schema_v1 subfolder, while the plugin schema
            // sits at the top of the output folder.
            var schema = Path.Combine(outDir, "Schema_v1", "CbcExerciseImportModel.schema.json");
            Assert.True(File.Exists(schema));
            Assert.Contains("ConceptsPerTask", File.ReadAllText(schema));
            Assert.Contains("MenuText", File.ReadAllText(Path.Combine(outDir, "ImportPlugin.schema.json")));
        }

        [Fact]
        public void TarGzArchiveRoundTripsItsFiles()
        {
            var source = Path.Combine(_dir, "src");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "beta");
            var archive = Path.Combine(_dir, "x.tar.gz");

            // The third argument true takes in the files of subfolders as well; the test at the
            // end of the file passes false.
            TarGzFile.CreateArchive(archive, source, true);
            TarGzFile.ExtractToFolder(archive, Path.Combine(_dir, "out"));

            // Only files are listed, not folder entries, so the two files give a count of 2 even
            // though "sub" is archived too.
            Assert.Equal(2, TarGzFile.GetFileList(archive).Count());
            Assert.Equal("alpha", TarGzFile.ExtractSingleFileContents(archive, "a.txt"));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(_dir, "out", "sub", "b.txt")));
        }

        [Fact]
        public void TarGzArchiveSplitsLongNamesAtTheFolderSeparator()
        {
            // The path "folder/file" is 60 + 1 + 64 = 125 characters, more than the 100-byte name
            // field of a ustar header holds, so the writer must split it at the '/'.
            var folder = new string('d', 60);
            var file = new string('f', 60) + ".txt";
            var source = Path.Combine(_dir, "src");
            Directory.CreateDirectory(Path.Combine(source, folder));
            File.WriteAllText(Path.Combine(source, folder, file), "alpha");
            var archive = Path.Combine(_dir, "x.tar.gz");

            TarGzFile.CreateArchive(archive, source, true);

            // The gzip layer is undone into memory so the raw tar headers can be read at their
            // byte offsets.
            var tar = new MemoryStream();
            using (var gzip = new System.IO.Compression.GZipStream(File.OpenRead(archive), System.IO.Compression.CompressionMode.Decompress))
                gzip.CopyTo(tar);
            var bytes = tar.ToArray();
            // The second header (the file after its folder) holds the folder in the prefix field.
            Assert.Equal(file, System.Text.Encoding.ASCII.GetString(bytes, 512, 100).TrimEnd('\0'));
            // In a 512-byte ustar header the name field is bytes 0 to 99 and the prefix field
            // bytes 345 to 499; the second header starts at 512.
            Assert.Equal(folder, System.Text.Encoding.ASCII.GetString(bytes, 512 + 345, 155).TrimEnd('\0'));
            // Reading the list joins prefix and name back together with '/', giving the full
            // 125-character path.
            Assert.Equal(new[] { folder + "/" + file }, TarGzFile.GetFileList(archive));
        }

        [Fact]
        public void TarGzArchiveWithoutSubFoldersSkipsThem()
        {
            var source = Path.Combine(_dir, "src");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "beta");
            var archive = Path.Combine(_dir, "x.tar.gz");

            // With false, only files at the top of the source folder are archived.
            TarGzFile.CreateArchive(archive, source, false);

            Assert.Equal(new[] { "a.txt" }, TarGzFile.GetFileList(archive));
        }

        [Fact]
        public void FeatureFlagsResolveInTheirOrderOfPrecedence()
        {
            var settings = new Dictionary<string, string> { ["EnableHdbscanClustering"] = "true" };
            var environment = new Dictionary<string, string> { ["LHS_FLAG_FullShapleyLimit"] = "true" };
            // Flag values are read from the settings lookup and the environment lookup; the
            // environment lookup is asked for names carrying the LHS_FLAG_ prefix.
            var resolver = new FeatureFlagResolver(FeatureFlagRegistry.CreateAll(), null,
                k => settings.TryGetValue(k, out var v) ? v : null,
                k => environment.TryGetValue(k, out var v) ? v : null, false);

            // Each source on its own turns its flag on, and a flag named in neither source stays
            // off.
            Assert.True(resolver.IsEnabled(FeatureFlagRegistry.FullShapleyLimit));
            Assert.True(resolver.IsEnabled(FeatureFlagRegistry.HdbscanClustering));
            Assert.False(resolver.IsEnabled(FeatureFlagRegistry.ObfuscateQst));
            // With this resolver, no flag outside the Released stage is visible.
            Assert.Empty(resolver.VisibleFlags.Where(f => f.Stage != FeatureStage.Released));
            // An unknown flag name throws instead of reading as disabled.
            Assert.Throws<ArgumentException>(() => resolver.IsEnabled("NoSuchFlag"));
        }

        [Fact]
        public void SettingNamesAreShortenedByTheFixedTable()
        {
            var hash = new Dictionary<string, string>();
            // Filling the dictionary adds the whole fixed table of names and their short forms.
            InitHash.InitializeHash(hash);
            var file = Path.Combine(_dir, "keys.json");
            File.WriteAllText(file, "{\"ID\":\"1\",\"ObfuscationKeys\":{\"align\":\"_m\"}}");

            Assert.Equal("_a", hash["acaExerciseName1"]);
            // The short form read back from the keys file must equal the one the fixed table gives
            // for the same name.
            Assert.Equal(hash["align"], ObfuscationDictionary.ReadFromFile(file).ObfuscationKeys["align"]);
            // Filling a dictionary that is already filled throws ArgumentException, so each
            // dictionary is initialised only once.
            Assert.Throws<ArgumentException>(() => InitHash.InitializeHash(hash));
        }
    }
}
