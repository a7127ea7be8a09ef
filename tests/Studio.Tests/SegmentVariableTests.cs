/*
 * Copies a decimal segment variable through GetElement and SetElement, as a paste does, and checks
 * that every category label comes back on the copy in its original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class SegmentVariableTests
    {
        [Fact]
        public void ADecimalVariableWithAWholeCategoryValueIsLabelledAfterAPaste()
        {
            var segment = new SegmentVariable { Name = "Income", DataType = typeof(double) };
            // Low's value 1.0 is whole while High's 2.5 is fractional, so the copy must label a
            // whole value of a double variable as well as a fractional one.
            segment.Categories.Add(new KeyValuePair<string, ValueType>("Low", 1.0));
            segment.Categories.Add(new KeyValuePair<string, ValueType>("High", 2.5));

            var pasted = new SegmentVariable();
            pasted.SetElement(segment.GetElement());

            Assert.Equal(new[] { "Low", "High" }, pasted.GetValueLabels(null, "Income").Select(label => label.Label));
        }
    }
}
