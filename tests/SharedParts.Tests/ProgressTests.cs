/*
 * Checks two parts of progress reporting. The first is the Report extension overloads on
 * IProgress<ProgressUpdate>, recorded by a progress backed by a list. The second is
 * ThrottledProgress, which hands reports to a handler. It is expected to deliver the newest
 * pending report on disposal and to drop reports made after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.Progress.Abstractions;
using Xunit;

namespace SharedParts.Tests
{
    public class ProgressTests
    {
        private class ListProgress : IProgress<ProgressUpdate>
        {
            public List<ProgressUpdate> Updates { get; } = new List<ProgressUpdate>();
            public void Report(ProgressUpdate value) => Updates.Add(value);
        }

        [Fact]
        public void CountedReportBecomesAFractionWithItsStatus()
        {
            var progress = new ListProgress();

            // A count of 3 in the range 0 to 4 is expected to arrive as the fraction 0.75, with
            // the status text kept.
            progress.Report(3, 0, 4, "Completed 3 of 4 solutions...");
            progress.Report(double.NaN, "Reducing Pool...", "Version 1");

            Assert.Equal(0.75, progress.Updates[0].Value);
            Assert.Equal("Completed 3 of 4 solutions...", progress.Updates[0].Status);
            Assert.True(double.IsNaN(progress.Updates[1].Value));
            Assert.Equal("Version 1", progress.Updates[1].Task);
        }

        [Fact]
        public async Task ThrottledProgressDeliversTheNewestReportOnDispose()
        {
            var handled = new List<ProgressUpdate>();
            var progress = new ThrottledProgress<ProgressUpdate>(handled.Add);

            for (var i = 1; i <= 100; i++)
            {
                // A hundred rapid reports may be merged, so the handler may see only one or two.
                // The last one must still be step 100, with value 100 / 100 = 1.0.
                progress.Report(new ProgressUpdate(i, 0, 100, $"Step {i}"));
            }
            await progress.DisposeAsync();
            progress.Report(new ProgressUpdate(0, "after dispose"));

            Assert.InRange(handled.Count, 1, 2);
            Assert.Equal("Step 100", handled.Last().Status);
            Assert.Equal(1.0, handled.Last().Value);
        }
    }
}
