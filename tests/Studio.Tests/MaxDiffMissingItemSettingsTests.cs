/*
 * Round-trips MaxDiff missing-item settings through the text stream writer and reader on a temp
 * file of this test. It then relies on the type's equality to compare the loaded copy with the
 * saved one. The same dependencies dictionary is passed to Save and Load. Dispose deletes the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class MaxDiffMissingItemSettingsTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N") + ".txt");

        public void Dispose() => File.Delete(_file);

        [Fact]
        public void SavedMissingItemSettingsAreReadBackOnLoad()
        {
            var settings = new MaxDiffMissingItemSettings { GlobalMissingReason = MaxDiffMissingItemReasonSource.MissingInferior, UnavailableUtility = -5 };
            // Item 2 gets a custom reason tied to variable q7, so the per-item reasons are not
            // empty in the round trip.
            settings.PerItemReasons[2] = (MaxDiffMissingItemReasonSource.CustomOrFromVariable, "q7");
            var dependencies = new Dictionary<string, object>();
            using (var writer = new TextStreamWriter())
            {
                writer.CreateFile(_file);
                settings.Save(writer, dependencies);
            }

            // The writer's using block has ended by this point, so the file is closed before it is
            // reopened for reading.
            var loaded = new MaxDiffMissingItemSettings();
            using (var reader = new TextStreamReader())
            {
                reader.OpenFile(_file, () => false);
                loaded.Load(reader, new LighthouseProjectConversionManager(), dependencies);
            }

            Assert.Equal(settings, loaded);
        }
    }
}
