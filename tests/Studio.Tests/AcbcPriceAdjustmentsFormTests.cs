/*
 * Fills a list with ten price adjustments, each holding one attribute-level pair, and opens the
 * form on them. It then invokes the form's private Save by reflection. Afterwards the list must
 * still hold all ten items in order.
 */
using System.Reflection;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class AcbcPriceAdjustmentsFormTests
    {
        [Fact]
        public void TenStoredPriceAdjustmentsAreAllSavedBack()
        {
            var adjustments = new AcbcPriceAdjustmentList();
            for (var i = 1; i <= 10; i++)
            {
                var adjustment = new AcbcPriceAdjustment { Price = i.ToString() };
                adjustment.AddAttLev(0, 0);
                adjustments.Add(adjustment);
            }

            using (var form = new AcbcPriceAdjustmentsForm())
            {
                form.Initialize(null, new AttributeManager(), adjustments);
                typeof(AcbcPriceAdjustmentsForm).GetMethod("Save", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            }

            Assert.Equal(10, adjustments.Count);
            // Checking the tenth price, and not only the count, shows that the last item came
            // back.
            Assert.Equal("10", adjustments[9].Price);
        }
    }
}
