/*
 * Checks that lowering MatrixView.NumRows hides rows without losing them: after shrinking to one
 * row and growing back to three, the matrix again holds 1, 2 and 3 rather than empty cells.
 */
using System.Windows.Forms;
using BRASATEC.Forms.Controls;
using Xunit;

namespace LegacyForms.Tests
{
    public class MatrixViewTests
    {
        [Fact]
        public void RowsHiddenByShrinkingComeBackWithTheirValues()
        {
            using (var form = new Form())
            {
                var view = new MatrixView();
                form.Controls.Add(view);
                form.Show();
                view.Matrix = new double[,] { { 1 }, { 2 }, { 3 } };

                view.NumRows = 1;
                view.NumRows = 2;
                view.NumRows = 3;

                Assert.Equal(new double[,] { { 1 }, { 2 }, { 3 } }, view.Matrix);
            }
        }
    }
}
