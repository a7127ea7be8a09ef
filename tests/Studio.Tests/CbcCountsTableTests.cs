using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class CbcCountsTableTests
    {
        // Two respondents in a one-by-one table: one answers the cell, the other only the missing row.
        [Fact]
        public void TheTableTotalsLeaveOutTheMissingRowWhenItIsExcluded()
        {
            var table = new CbcCountsBaseTable();
            table.InitTable(1, 1);
            table.BeginRespondent();
            table.AddCell(0, 0, 1, 2);
            table.EndRespondent(1, 2);
            table.BeginRespondent();
            table.AddCell(table.MissingRowIndex, 0, 1, 3);
            table.EndRespondent(1, 3);

            table.IncludeMissingRow = false;

            Assert.Equal(2, table.GetTableWeightTotal());
            Assert.Equal(1, table.GetTableDataPointCount());
        }
    }
}
