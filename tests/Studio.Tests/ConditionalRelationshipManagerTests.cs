/*
 * Checks that ConditionalRelationshipManager reads the invisible attributes of a version one file.
 * It also checks that removing an attribute keeps those attributes and the tables consistent. A
 * third test covers AcbcMustHaveQuestionSettings, whose per-attribute lists must line up again
 * after an attribute is deleted. Each instance uses its own temporary file, deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    public class ConditionalRelationshipManagerTests : IDisposable
    {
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
                // The callback passed to OpenFile returns true.
                reader.OpenFile(_file, () => true);
                // Both managers in the context dictionary are null; with no tables in the file,
                // Load must still restore the invisible list.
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
            // Dropped uses attributes 1 and 3 and kept uses 3 and 4. Removing attribute 1 must
            // remove only dropped.
            dropped.InitializeTable(new[] { 1, 3 });
            var kept = new ConditionalDisplay();
            kept.InitializeTable(new[] { 3, 4 });
            manager.Add(dropped);
            manager.Add(kept);
            manager.InvisibleAttributes.Add(3);

            manager.HandleRemoveAtt(1);

            Assert.Same(kept, Assert.Single(manager));
            // Attribute 3 stays invisible because kept still uses it. Its index moves down past
            // the removed attribute 1, so 3 becomes 2.
            Assert.Equal(new[] { 2 }, manager.InvisibleAttributes);
        }

        // The must-have settings are made without their constructor, whose texts hold a WPF colour that Mono cannot
        // load; the attribute is removed as the attribute list manager removes it before the settings hear of it.
        [Fact]
        public void DeletingAnAttributeKeepsTheMustHaveLabelsWithTheSequencedAttributeAfterIt()
        {
            var settings = (AcbcMustHaveQuestionSettings)FormatterServices.GetUninitializedObject(typeof(AcbcMustHaveQuestionSettings));
            // The sequenced attributes 0 and 2 line up by position with the A and C entries of
            // each label and location list.
            settings.AttributesWithSequenceOrder = new List<int> { 0, 2 };
            settings.AtLeastLabels = new List<string> { "At least A: ", "At least C: " };
            settings.AtMostLabels = new List<string> { "At most A: ", "At most C: " };
            settings.LeastMostLabelLocations = new List<ElementAlignment> { ElementAlignment.LEFT, ElementAlignment.RIGHT };
            var attributes = new AcbcAttributeListManager(null, null) { AttributeListName = "Attributes" };
            attributes.Attributes.Add(new AcbcAttribute { SequenceOrder = AcbcPurchaseIntentOrder.LOW_TO_HIGH });
            attributes.Attributes.Add(new AcbcAttribute());
            attributes.Attributes.Add(new AcbcAttribute { SequenceOrder = AcbcPurchaseIntentOrder.LOW_TO_HIGH });

            attributes.Attributes.HandleRemoveAtt(0);
            // ListName must match the AttributeListName of the list manager for the settings to
            // handle the deletion.
            settings.ProcessMessage(new ListItemsDeletedEvent { ListName = "Attributes", Items = new List<int> { 0 } },
                new Dictionary<string, object> { { "ILighthouseProject", new Study { ListManager = new ListManager() } }, { "AcbcAttributeListManager", attributes } });

            // Deleting attribute 0 removes its entry, and the later sequenced attribute 2 moves
            // down to 1. Its label, "At least C: ", stays with it.
            Assert.Equal(new[] { 1 }, settings.AttributesWithSequenceOrder);
            Assert.Equal(new[] { "At least C: " }, settings.AtLeastLabels);
        }
    }
}
