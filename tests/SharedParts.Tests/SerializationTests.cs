/*
 * Round-trips settings through a string dictionary. Values made into strings by the Serialize
 * extensions are read back by typed getters such as GetDouble, GetDoubleCollection, Get<T> and
 * GetBooleanJaggedMatrix. CreateKey is expected to join its parts with dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Shared.Extensions;
using BRASATEC.Shared.Serialization.Dictionary;
using Xunit;

namespace SharedParts.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void SettingsWrittenWithKeyExtensionsReadBack()
        {
            var key = "Scenario";
            var settings = new Dictionary<string, string>
            {
                { key.CreateKey("Option{0}".FormatWith(1), "Label"), "Base case".Serialize() },
                { key.CreateKey("Exponent"), 0.5.Serialize() },
                { key.CreateKey("Shares"), new[] { 0.25, 0.75 }.Serialize() },
                { key.CreateKey("Day"), DayOfWeek.Friday.Serialize() },
            };

            Assert.Equal("Base case", settings.GetString("Scenario.Option1.Label"));
            Assert.Equal(0.5, settings.GetDouble("Scenario.Exponent"));
            Assert.Equal(new[] { 0.25, 0.75 }, settings.GetDoubleCollection("Scenario.Shares"));
            Assert.Equal(DayOfWeek.Friday, settings.Get<DayOfWeek>("Scenario.Day"));
        }

        [Fact]
        public void JaggedBooleanMatrixKeepsEachRowsLength()
        {
            // The rows hold two, one and three values, so each row must keep its own length rather
            // than a common width.
            var matrix = new[] { new[] { true, false }, new[] { false }, new[] { true, true, false } };
            var settings = new Dictionary<string, string> { { "Availability", matrix.Serialize() } };

            Assert.Equal(matrix, settings.GetBooleanJaggedMatrix("Availability"));
        }
    }
}
