/*
 * Checks that LighthouseToCoreBinder maps type names naming an old assembly to types in this one
 * while BinaryFormatter reads stored data. Stored objects are written without the binder and read
 * back through it, as StoreAndLoad does. Settings and string dictionaries load again, and a type
 * outside what settings hold is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.SerializationHelpers;
using Xunit;

namespace Studio.Tests
{
    public class LighthouseToCoreBinderTests
    {
        [Fact]
        public void AGenericTypeNamingTheOldAssemblyTwiceIsBoundToThisAssembly()
        {
            const string oldAssembly = "LighthouseStudio, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
            var argument = typeof(LighthouseToCoreBinder).FullName;
            // Both type arguments name the old assembly, so the binder has to rewrite each
            // occurrence inside the generic name.
            var typeName = $"System.Collections.Generic.KeyValuePair`2[[{argument}, {oldAssembly}],[{argument}, {oldAssembly}]]";

            // The assembly passed is that of object, where KeyValuePair itself is defined.
            var type = new LighthouseToCoreBinder().BindToType(typeof(object).Assembly.FullName, typeName);

            Assert.Equal(typeof(KeyValuePair<LighthouseToCoreBinder, LighthouseToCoreBinder>), type);
        }

        /// <summary>
        /// Writes with a plain formatter, then reads through the binder, so every type name read
        /// passes through BindToType.
        /// </summary>
        private static object StoreAndLoad(object stored)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, stored);
                // Without rewinding, Deserialize would start at the end of the stream and find
                // nothing to read.
                stream.Position = 0;
                return new BinaryFormatter { Binder = new LighthouseToCoreBinder() }.Deserialize(stream);
            }
        }

        [Fact]
        public void StoredAnalysisSettingsStillLoad()
        {
            // The four null arguments leave the exercise's collaborators unset; only the stored
            // fields matter here.
            var settings = new CAcaExerciseAna(null, null, null, null) { ExerciseId = 7 };
            settings.RespFilter.Add("Filter1");
            settings.SelectedOlsFileWriteReportOptions.Add(ReportFileOptions.REPORT_XLS);

            var loaded = (CAcaExerciseAna)StoreAndLoad(settings);

            Assert.Equal(7, loaded.ExerciseId);
            Assert.Equal(new[] { "Filter1" }, loaded.RespFilter);
            Assert.Equal(ReportFileOptions.REPORT_XLS, Assert.Single(loaded.SelectedOlsFileWriteReportOptions));
        }

        [Fact]
        public void StoredDictionariesOfStringsStillLoad()
        {
            var loaded = (Dictionary<string, string>)StoreAndLoad(new Dictionary<string, string> { ["Label"] = "Exercise" });

            Assert.Equal("Exercise", loaded["Label"]);
        }

        [Fact]
        public void AStoredTypeThatSettingsNeverHoldIsRefused()
        {
            // Version is serializable, so the SerializationException comes from the binder
            // refusing it, not from writing.
            Assert.Throws<SerializationException>(() => StoreAndLoad(new Version(1, 2)));
        }
    }
}
