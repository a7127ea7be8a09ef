/*
 * Tests attribute models and variable coders. It covers effects coding and piecewise coding of
 * single values, attribute equality and hash codes, and round trips of a model through XML and
 * through a settings dictionary. Model builds the shared fixture, a three-level part-worth
 * attribute and a two-level linear one with one interaction. A fresh model is built on each call,
 * so a test can change one copy without affecting another.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.SettingsSerialization;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.VariableCoding.Core;
using Xunit;

namespace Conjoint.Tests
{
    public class AttributeModelTests
    {
        private static AttributeModel Model()
        {
            // The interaction is given as (1, 0), and the XML test expects it to read back as (0,
            // 1).
            var model = new AttributeModel(new[] { 3, 2 },
                codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear },
                attributeInteractions: new AttributeInteractionList(new[] { new AttributeInteraction(1, 0) }));
            model[0].Label = "Brand";
            // Sets a non-default value on the second level of the linear attribute, so the round
            // trips can check that level values survive.
            model[1][1].Value = 9.5;
            return model;
        }

        [Fact]
        public void EffectsCoderCodesTheLastLevelAsMinusOne()
        {
            // With levels 1, 2 and 3, effects coding gives two columns: level 2 codes (0, 1) and
            // the last level codes (-1, -1).
            var coder = VariableCoderFactory.That.Create(VariableType.Categorical, VariableCodingMethod.CategoricalEffects, new double[] { 1, 2, 3 });

            Assert.Equal(new double[] { 0, 1 }, coder.CodeValue(2));
            Assert.Equal(new double[] { -1, -1 }, coder.CodeValue(3));
        }

        [Fact]
        public void EffectsCoderRejectsAValueOutsideTheLevels()
        {
            var coder = VariableCoderFactory.That.Create(VariableType.Categorical, VariableCodingMethod.CategoricalEffects, new double[] { 1, 2, 3 });

            // 4 is not one of the coded levels, and effects coding does not extrapolate beyond
            // them.
            Assert.Throws<ExtrapolationCodingNotSupportedException>(() => coder.CodeValue(4));
        }

        [Fact]
        public void AttributesWithTheSameLevelsButAnotherLabelAreNotEqual()
        {
            // Two separate Model() calls give separate attributes, so relabelling price leaves
            // brand unchanged.
            var brand = Model()[0];
            var price = Model()[0];
            price.Label = "Price";

            Assert.True(brand.Equals(Model()[0]));
            // Attributes that are equal must also give equal hash codes.
            Assert.Equal(brand.GetHashCode(), Model()[0].GetHashCode());
            Assert.False(brand.Equals(price));
        }

        [Fact]
        public void PiecewiseCoderContinuesTheFirstSegmentBelowTheLowestLevel()
        {
            // With levels 0, 5 and 10, the expectations show the first column falling by 2 for
            // every 5 units, continuing below the lowest level, while the second column stays 0.
            var coder = VariableCoderFactory.That.Create(VariableType.Continuous, VariableCodingMethod.ContinuousPiecewise, new double[] { 0, 5, 10 });

            Assert.Equal(new double[] { -2, 0 }, coder.CodeValue(0));
            Assert.Equal(new double[] { -4, 0 }, coder.CodeValue(-5));
        }

        [Fact]
        public void AttributeModelSurvivesXml()
        {
            var serializer = new XmlSerializer(typeof(SerializableAttributeModel));
            var writer = new StringWriter();
            // The serializer works on the SerializableAttributeModel wrapper rather than on
            // AttributeModel itself; ToAttributeModel converts it back.
            serializer.Serialize(writer, new SerializableAttributeModel(Model()));

            var back = ((SerializableAttributeModel)serializer.Deserialize(new StringReader(writer.ToString()))).ToAttributeModel();

            Assert.Equal(Model(), back);
            Assert.Equal(AttributeCodingMethod.Linear, back.AttributeCodingMethods[1]);
            Assert.Equal(new AttributeInteraction(0, 1), back.Interactions[0]);
        }

        [Fact]
        public void AttributeModelSurvivesASettingsDictionary()
        {
            var settings = new Dictionary<string, string>();
            // The cast selects the IAttributeModel overload, which stores the model under the key
            // "Model".
            settings.Serialize("Model", (IAttributeModel)Model());

            var back = settings.GetAttributeModel("Model");

            Assert.Equal("Brand", back[0].Label);
            Assert.Equal(9.5, back[1][1].Value);
            Assert.Equal(AttributeCodingMethod.Linear, back.AttributeCodingMethods[1]);
            // The one interaction of the fixture comes back as a single entry.
            Assert.Single(back.Interactions);
        }

        [Fact]
        public void InteractionsAddedAsARangeEqualTheSameInteractionsInAnotherOrder()
        {
            IAttributeInteractions added = new AttributeInteractionList();
            // The interactions are added in descending order, yet the list must equal one built in
            // ascending order.
            added.AddRange(new[] { new AttributeInteraction(1, 2), new AttributeInteraction(0, 1) });

            Assert.Equal(new AttributeInteractionList(new[] { new AttributeInteraction(0, 1), new AttributeInteraction(1, 2) }), added);
        }
    }
}
