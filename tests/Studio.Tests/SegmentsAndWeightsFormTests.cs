/*
 * Drives the segments-and-weights form through reflection: a whole-number segment goes into its
 * private selected-segments list, two category rows go into its private sheet, and its private
 * save step runs. A fractional category value must turn the variable's data type to double and
 * store 1.5 unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using FarPoint.Win.Spread;
using Xunit;

namespace Studio.Tests
{
    public class SegmentsAndWeightsFormTests
    {
        [Fact]
        public void AWholeNumberVariableWithAFractionalCategoryIsSavedAsDouble()
        {
            var segment = new SegmentVariable { Name = "Income", DataType = typeof(long) };
            using (var form = new SegmentsAndWeightsForm(null))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                ((List<SegmentVariable>)typeof(SegmentsAndWeightsForm).GetField("m_oSelectedSegments", flags).GetValue(form)).Add(segment);
                var sheet = (SheetView)typeof(SegmentsAndWeightsForm).GetField("fpSegment_Sheet", flags).GetValue(form);
                // Column 0 holds each category's label and column 1 its value as text; "1.5" is
                // the only value that does not parse as a whole number.
                sheet.RowCount = 2;
                sheet.Cells[0, 0].Value = "Low";
                sheet.Cells[0, 1].Value = "1";
                sheet.Cells[1, 0].Value = "High";
                sheet.Cells[1, 1].Value = "1.5";

                typeof(SegmentsAndWeightsForm).GetMethod("SaveCurrentSelection", flags).Invoke(form, null);
            }

            Assert.Equal(typeof(double), segment.DataType);
            Assert.Equal(1.5, Convert.ToDouble(segment.Categories[1].Value));
        }
    }
}
