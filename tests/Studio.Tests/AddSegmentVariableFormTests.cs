/*
 * Fills two rows of the form's private sheet by reflection. The first row has text in column 0 and
 * a value in column 1; the second has only a value in column 1. The private MakeVariable is
 * expected to make a category from the first row alone, keyed by its column-0 text.
 */
using System.Reflection;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using FarPoint.Win.Spread;
using Xunit;

namespace Studio.Tests
{
    public class AddSegmentVariableFormTests
    {
        [Fact]
        public void ARowWithAValueButNoFilterGivesNoCategory()
        {
            SegmentVariable variable;
            using (var form = new AddSegmentVariableForm())
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                var sheet = (SheetView)typeof(AddSegmentVariableForm).GetField("fpSegment_Sheet", flags).GetValue(form);
                sheet.RowCount = 2;
                sheet.Cells[0, 0].Value = "Men";
                sheet.Cells[0, 1].Value = "1";
                sheet.Cells[1, 1].Value = "2";

                variable = (SegmentVariable)typeof(AddSegmentVariableForm).GetMethod("MakeVariable", flags).Invoke(form, null);
            }

            Assert.Single(variable.Categories);
            Assert.Equal("Men", variable.Categories[0].Key);
        }
    }
}
