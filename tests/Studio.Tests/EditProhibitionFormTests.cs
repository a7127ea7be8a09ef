/*
 * Fills a 2 × 3 block of the prohibition dialog's private sheet with ones, by reflection. It then
 * calls the private ClearConceptData and expects every cell to hold 0.
 */
using System.Reflection;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using FarPoint.Win.Spread;
using Xunit;

namespace Studio.Tests
{
    public class EditProhibitionFormTests
    {
        [Fact]
        public void DeletingTheProhibitionDataClearsTheLastAttributeAndConceptToo()
        {
            using (var form = new dlgEditProhibition(null))
            {
                var sheet = (SheetView)typeof(dlgEditProhibition).GetField("fpProhib_Sheet", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                sheet.RowCount = 2;
                sheet.ColumnCount = 3;
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        sheet.Cells[i, j].Value = 1;
                    }
                }

                // Run when the user lowers the concept count and agrees to delete all data.
                typeof(dlgEditProhibition).GetMethod("ClearConceptData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);

                // These loops cover the same bounds as the fill. A clear that stopped one row or
                // column short would leave a 1 in the last row or column.
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        Assert.Equal(0, sheet.Cells[i, j].Value);
                    }
                }
            }
        }
    }
}
