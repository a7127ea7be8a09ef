/*
 * Checks equality on three analysis settings classes. Comparing an object with its clone must
 * leave MissingLevels unchanged. A clone must compare and hash equal, so that a HashSet finds it.
 * Comparison with null must return false.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    public class AnalysisSettingsComparisonTests
    {
        [Fact]
        public void ComparingMonotoneRegressionSettingsLeavesTheirMissingLevelsAsTheyWere()
        {
            var settings = new CAcbcMonoRegSettings();

            Assert.True(settings.Equals(settings.Clone()));

            Assert.Equal(EMissingLevels.Enum.UNDEFINED, settings.MissingLevels);
        }

        [Fact]
        public void CbcCountsReportSettingsAreFoundInAHashSetByTheirClone()
        {
            var settings = new CCbcCountsReportSettings { Banners = new List<string> { "Q1" }, BestWorstTaskType = CbcBestWorstBuildOptions.BestOnly };
            var set = new HashSet<CCbcCountsReportSettings> { settings };

            // The set can find the clone only if its hash code and Equals agree with those of the
            // original.
            Assert.Contains(settings.Clone(), set);
        }

        [Fact]
        public void AcbcCountsReportSettingsAreNotEqualToNull()
        {
            Assert.False(new CAcbcCountsReportSettings().Equals(null));
        }
    }
}
