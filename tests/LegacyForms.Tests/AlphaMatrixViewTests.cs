/*
 * Drives SimpleAlphaMatrixView inside a shown form against a small in-memory IAlphaMatrixInfo and
 * checks two directions. From the model to the controls, it checks the grid rows, the selected
 * radio panel and the means matrix. From the user's edits back to the model, it checks the Include
 * flags and the matrix type. The second test sorts the grid first, so an Include edit must reach
 * the covariate shown in that row rather than the one at the same list index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.HB;
using BRASATEC.Forms.Controls;
using Xunit;

namespace LegacyForms.Tests
{
    public class AlphaMatrixViewTests
    {
        /// <summary>
        /// Test double for the view's model: CovariateInfo exposes the same list the test fills,
        /// and SetIncludeCovariate writes by list index, so the asserts read exactly what the view
        /// wrote.
        /// </summary>
        private class AlphaMatrix : IAlphaMatrixInfo
        {
            public List<CovariateVariableInfo> Covariates = new List<CovariateVariableInfo>();

            public AlphaMatrixType Type { get; set; }

            public double[] CustomPriorAlphaMeans { get; set; }

            public double[,] CustomPriorAlphaVariances { get; set; }

            public IEnumerable<CovariateVariableInfo> CovariateInfo => Covariates;

            public void SetIncludeCovariate(int index, bool include) => Covariates[index].Include = include;
        }

        /// <summary>
        /// Searches all nested children by name; Single throws when no control or more than one
        /// control has that name.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ShowsTheAlphaMatrixAndStoresTheUsersChoices()
        {
            var alpha = new AlphaMatrix
            {
                Type = AlphaMatrixType.CovariateStructure,
                CustomPriorAlphaMeans = new[] { 0.5, 1.2 },
                CustomPriorAlphaVariances = new double[,] { { 1, 0.1 }, { 0.1, 2 } }
            };
            alpha.Covariates.Add(new CovariateVariableInfo { Include = true, Label = "Region", Type = CovariateType.Categorical });
            alpha.Covariates.Add(new CovariateVariableInfo { Include = false, Label = "Age", Type = CovariateType.Continuous });

            using (var form = new Form())
            {
                var view = new SimpleAlphaMatrixView { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                view.Initialize(alpha);

                var grid = Find<System.Windows.Forms.DataGridView>(view, "gridCovariates");
                // Cell 1 holds the label, and the rows follow the list order: Region, then Age.
                Assert.Equal(new[] { "Region", "Age" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
                Assert.True(Find<RadioPanel>(view, "rdpCovariates").Checked);
                // The means vector { 0.5, 1.2 } is shown as a one-row matrix.
                Assert.Equal(new double[,] { { 0.5, 1.2 } }, Find<MatrixView>(view, "viewPriorAlphaMeans").Matrix);

                // Column 0 is the Include cell; row 1 is Age, which started as not included.
                grid[0, 1].Value = true;
                Assert.True(alpha.Covariates[1].Include);

                Find<RadioPanel>(view, "rdpCustomPriorAlpha").Checked = true;
                Assert.Equal(AlphaMatrixType.CustomPrior, alpha.Type);
            }
        }

        [Fact]
        public void IncludeSetInASortedGridGoesToTheCovariateOfThatRow()
        {
            var alpha = new AlphaMatrix { Type = AlphaMatrixType.CovariateStructure };
            alpha.Covariates.Add(new CovariateVariableInfo { Include = false, Label = "Region", Type = CovariateType.Categorical });
            alpha.Covariates.Add(new CovariateVariableInfo { Include = false, Label = "Age", Type = CovariateType.Continuous });

            using (var form = new Form())
            {
                var view = new SimpleAlphaMatrixView { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                view.Initialize(alpha);

                var grid = Find<System.Windows.Forms.DataGridView>(view, "gridCovariates");
                // Sorting by label ascending puts Age, list index 1, in row 0 and Region in row 1.
                grid.Sort(grid.Columns[1], System.ComponentModel.ListSortDirection.Ascending);
                Assert.Equal("Age", grid[1, 0].Value);

                // Row 0 now shows Age, so the flag must land on Covariates[1] and leave
                // Covariates[0] false; passing the row index through unchanged would set Region
                // instead.
                grid[0, 0].Value = true;
                Assert.True(alpha.Covariates[1].Include);
                Assert.False(alpha.Covariates[0].Include);
            }
        }
    }
}
