using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class ConditionalRelationshipManagerTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own instance and so its own unique file name. Dispose deletes the
        /// file afterwards.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "condrel-" + Guid.NewGuid().ToString("N") + ".txt");

        public void Dispose() => File.Delete(_file);

        [Fact]
        public void TheInvisibleAttributesOfAVersionOneFileAreKeptOnOpen()
        {
            // Version 1, two invisible attributes (3 and 5), no tables.
            File.WriteAllLines(_file, new[] { "1", "2", "3", "5", "0" });
            var manager = new ConditionalRelationshipManager();
            using (var reader = new TextStreamReader())
            {
                reader.OpenFile(_file, () => true);
                // Both keys are present with null values, and a version-one file with no tables
                // loads with them.
                manager.Load(reader, new LighthouseProjectConversionManager(),
                    new Dictionary<string, object> { { "AttributeManager", null }, { "AlternativeSpecificManager", null } });
            }

            Assert.Equal(new[] { 3, 5 }, manager.InvisibleAttributes);
        }

        [Fact]
        public void RemovingAnAttributeKeepsALaterInvisibleAttributeThatAnotherTableStillUses()
        {
            var manager = new ConditionalRelationshipManager();
            var dropped = new ConditionalDisplay();
            dropped.InitializeTable(new[] { 1, 3 });
            var kept = new ConditionalDisplay();
            kept.InitializeTable(new[] { 3, 4 });
            manager.Add(dropped);
            manager.Add(kept);
            manager.InvisibleAttributes.Add(3);

            // Removing attribute 1 drops the table that uses it and moves later attribute numbers
            // down by one. Invisible attribute 3 becomes 2 and is kept, because the other table
            // still uses it.
            manager.HandleRemoveAtt(1);

            Assert.Same(kept, Assert.Single(manager));
            Assert.Equal(new[] { 2 }, manager.InvisibleAttributes);
        }
    }
}
