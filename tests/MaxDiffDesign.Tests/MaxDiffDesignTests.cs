/*
 * Tests MaxDiff design generation, validation, and the binary and CSV design files. Each test
 * instance creates its own temp folder and deletes it with its contents in Dispose; xUnit creates
 * one instance per test. Exercise and Settings give a common problem: six items in six sets of
 * three, two versions, five iterations and seed 7. Prohibitions can be added to it. Designs are
 * created, checked for balance or errors, then written out and read back to compare item order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Design.MaxDiff.Validation.Abstractions;
using BRASATEC.Design.MaxDiff.Validation.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using System.Globalization;
using System.Threading;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.Files.Readers.MaxDiff.Design.Csv;
using BRASATEC.Files.Writers.MaxDiff.Design.Csv;
using BRASATEC.Files.Writers.MaxDiff.Design.Binary;
using Xunit;

namespace MaxDiffDesign.Tests
{
    public class MaxDiffDesignTests : IDisposable
    {
        /// <summary>
        /// The GUID in the folder name keeps test folders apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "maxdiff-" + Guid.NewGuid().ToString("N"));

        public MaxDiffDesignTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Items 0 to 5 in natural order; the prohibitions are copied into a new list.
        /// </summary>
        internal static MaxDiffExerciseInfo Exercise(params MaxDiffDesignProhibition[] prohibitions) => new MaxDiffExerciseInfo
        {
            IncludedItems = Enumerable.Range(0, 6).ToList(), SetCount = 6, ItemsPerSet = 3,
            ItemOrder = MaxDiffItemOrder.Natural, Prohibitions = prohibitions.ToList()
        };

        /// <summary>
        /// The fixed seed makes designs repeatable across runs.
        /// </summary>
        internal static MaxDiffGenerationSettings Settings() =>
            new MaxDiffGenerationSettings { VersionCount = 2, IterationCount = 5, RandomSeed = 7 };

        [Fact]
        public void CreatesABalancedDesignThatKeepsItsProhibitions()
        {
            // Prohibiting items 2 and 1 means those two must never share a set.
            var result = new MaxDiffDesigner(null, new MaxDiffDesignerTimeOut())
                .Create(Exercise(new MaxDiffDesignProhibition(2, 1)), Settings());

            Assert.True(result.IsValid, result.ValidationMessage);
            var design = result.Value.Design;
            var tasks = design.Versions.SelectMany(v => v.Tasks).ToList();
            Assert.Equal(2, design.Versions.Length);
            // Each set holds three different items.
            Assert.All(tasks, t => Assert.Equal(3, t.Items.Distinct().Count()));
            Assert.DoesNotContain(tasks, t => t.Items.Contains(1) && t.Items.Contains(2));

            // Two versions of 6 sets of 3 give 36 slots. Spread over 6 items, that is 6
            // appearances for each item.
            var balance = MaxDiffTestDesignHelper.GetTestDesignResults(design, 6, new List<MaxDiffDesignProhibition>());
            Assert.All(balance.AggregateOneWayCounts, c => Assert.Equal(6, c));
        }

        [Fact]
        public void PreviewDesignDealsItemsInTurn()
        {
            // Five items are dealt into 2 sets of 3. The first set takes 0, 1, 2, and the second
            // takes 3, 4, then wraps to 0. Items are sorted before comparing, so their order
            // within a set is not checked.
            var result = new MaxDiffDesigner(null, null).CreatePreviewDesign(new List<int> { 0, 1, 2, 3, 4 }, 2, 3);

            var tasks = result.Value.Design.Versions.Single().Tasks;
            Assert.Equal(new[] { 0, 1, 2 }, tasks[0].Items.OrderBy(i => i));
            Assert.Equal(new[] { 0, 3, 4 }, tasks[1].Items.OrderBy(i => i));
        }

        [Fact]
        public void ABadParameterGivesItsValidationMessage()
        {
            var validator = new ParameterValidator();

            // 500 sets is above MaximumSetCount, while 10 is within it.
            Assert.True(validator.Validate(new[] { 1, 2, 3 }, 10, 2, null, 1, 1, 1, out _));
            Assert.False(validator.Validate(new[] { 1, 2, 3 }, 500, 2, null, 1, 1, 1, out var error));
            Assert.Equal(ValidationError.SetCountTooHigh, error.ErrorType);
            // The expected message is built from the validator's own maximum, so it follows that
            // limit.
            Assert.Equal(ValidationMessages.SetCountTooHighMessage(validator.MaximumSetCount), error.ErrorMessage);

            // Item 9 is outside items 0 to 5, so the prohibition is refused with its own error
            // type.
            var designer = new MaxDiffDesigner(null, null).Create(Exercise(new MaxDiffDesignProhibition(1, 9)), Settings());
            Assert.False(designer.IsValid);
            Assert.Equal(ValidationError.ProhibitionItemNotInItems, designer.Value.ErrorType);
        }

        [Fact]
        public void ACancelledDesignIsReportedAsCancelled()
        {
            // A token that is already cancelled makes Create return a Cancelled error instead of a
            // design.
            var result = new MaxDiffDesigner(null, null).Create(Exercise(), Settings(), null, new CancellationToken(true));

            Assert.False(result.IsValid);
            Assert.Equal(ValidationError.Cancelled, result.Value.ErrorType);
        }

        [Fact]
        public void BinaryDesignFileRoundTrips()
        {
            var design = new MaxDiffDesigner(null, null).Create(Exercise(), Settings()).Value.Design;
            var path = Path.Combine(_dir, "design.mxd");
            // The header fields match the exercise, so the file describes the design it holds.
            var info = new DesignFileInfo
            {
                ExerciseId = "md1", DesignId = 3, DesignType = DesignGenerationType.Generated,
                IncludedItems = Enumerable.Range(0, 6).ToList(), SetCount = 6, ItemsPerSet = 3
            };

            MaxDiffDesignBinaryFileWriter.WriteDesign(path, design, info, Settings());
            var read = new MaxDiffDesignBinaryFileReader().ReadDesignFile(path);

            Assert.Equal("md1", read.HeaderInfo.ExerciseId);
            Assert.Equal(2, read.HeaderInfo.NumVersions);
            // Every item, in version, set and position order, must match after the round trip.
            Assert.Equal(design.Versions.SelectMany(v => v.Tasks).SelectMany(t => t.Items),
                read.Designs.Versions.SelectMany(v => v.Tasks).SelectMany(t => t.Items));
        }
    
        [Fact]
        public void CsvDesignFileRoundTrips()
        {
            var design = new MaxDiffDesigner(null, null).Create(Exercise(), Settings()).Value.Design;
            var path = Path.Combine(_dir, "design.csv");
            using (var writer = new MaxDiffDesignCsvFileWriter(path, CultureInfo.InvariantCulture))
            {
                // The writer is given three labels, and the reader must return exactly those
                // labels.
                writer.WriteDesign(design, new[] { "Item 1", "Item 2", "Item 3" }, null, CancellationToken.None);
            }

            var versions = new List<MaxDiffDesignVersion>();
            using (var reader = new MaxDiffDesignCsvFileReader(path, CultureInfo.InvariantCulture))
            {
                // ReadNextVersion returns false after the last version.
                while (reader.ReadNextVersion(out var version))
                {
                    versions.Add(version);
                }
                Assert.Equal(new[] { "Item 1", "Item 2", "Item 3" }, reader.ItemLabels);
            }

            Assert.Equal(design.Versions.SelectMany(v => v.Tasks).Select(t => t.Items), versions.SelectMany(v => v.Tasks).Select(t => t.Items));
        }

        [Fact]
        public async System.Threading.Tasks.Task OneCsvReaderReadsTwoFilesAndKeepsEachVersionsSets()
        {
            // One reader instance reads the file twice, so any state left from the first pass
            // would show in the second.
            var reader = new global::Files.Readers.MaxDiff.Design.Csv.MaxDiffDesignCsvFileReader(new BRASATEC.Files.Readers.Core.Csv.DefaultCsvFileReaderConfigurationService());
            var settings = new global::Files.Readers.MaxDiff.Design.Csv.MaxDiffDesignReaderProjectSettings
            {
                CultureInfo = CultureInfo.InvariantCulture,
                DesignFileInfo = new BRASATEC.Files.Design.Binary.MaxDiff.DesignFileInfo { IncludedItems = Enumerable.Range(0, 4).ToList(), SetCount = 2 }
            };

            for (int file = 0; file < 2; file++)
            {
                // The file holds items numbered from 1, and each is read back from 0, so 1,2
                // becomes 0,1 and 4,1 becomes 3,0.
                var csv = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("Version,Set,Item1,Item2\n1,1,1,2\n1,2,3,4\n2,1,2,3\n2,2,4,1\n"));
                // The settings give 4 included items and 2 sets per version.
                var result = await reader.ReadDesignFileAsync(csv, settings, 2, CancellationToken.None);
                var versions = new List<global::Files.Readers.MaxDiff.Design.Csv.MaxDiffDesignReadModel>();
                await foreach (var version in result.Designs)
                {
                    versions.Add(version);
                }

                Assert.All(versions, v => Assert.True(v.Successful, v.Error));
                // Each entry is version:items for one set, in file order.
                Assert.Equal(new[] { "1:0,1", "1:2,3", "2:1,2", "2:3,0" },
                    versions.SelectMany(v => v.Sets.Select(set => v.Version + ":" + string.Join(",", set.Items))));
            }
        }
    }
}
