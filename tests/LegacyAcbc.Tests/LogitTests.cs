/*
 * Runs an aggregate logit over a build file written from 150 simulated ACBC respondents. It then
 * checks that, within every attribute, the estimated utilities rank the levels as the true
 * part-worths do. The nested Settings class is passed both as the logit settings and as the
 * progress sink: it fixes step size, iteration limit and convergence limit, and it never cancels.
 * Disposing the writer closes the build file before Logit.Estimate reads it, and the file is
 * deleted whatever the outcome.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;

namespace LegacyAcbc.Tests
{
    public class LogitTests
    {
        private class Settings : ILogitSettings, ILogitProgress
        {
            public AcbcLogitReportDetail ReportDetail => AcbcLogitReportDetail.Standard;
            public double StepValue => 1.0;
            public int MaxIterations => 100;
            public double ConvergenceLimit => 0.00001;
            public IEnumerable<AcbcConstraint> Constraints => null;
            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public bool CheckForCancel() => false;
            public void HideProgress() { }
        }

        [Fact]
        public void Aggregate_logit_of_a_build_file_recovers_the_order_of_simulated_part_worths()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var writer = ACBCBuildFileWriter.Create(file, Simulated.Model(), Simulated.Omissions(), -1, null, 1.0, false, EstimationMethod.Logit, null))
                {
                    string report = null;
                    foreach (var resp in Simulated.Respondents(150, 7))
                        writer.AddRespondent(resp, ref report);
                    int built = 0, tasks = 0, variables = 0;
                    // EndBuild finishes the file; the counts it returns are not checked here.
                    writer.EndBuild(false, ref built, ref tasks, ref variables, ref report);
                }

                var settings = new Settings();
                double[] utilities = null, errors = null; Dictionary<string, double> stats = null; string warnings = null;
                var result = Logit.Estimate(file, settings, settings, new ReportGridData(), ref utilities, ref errors, ref stats, ref warnings);

                Assert.Equal(LogitResult.SUCCESS, result);
                // The stats dictionary must contain a PctCert entry, or the indexer throws.
                Assert.True(stats["PctCert"] > 0);
                // Utilities come back attribute by attribute, so start moves by each attribute's
                // level count: 0, then 3, then 6. Only ranks are compared, so the scale of the
                // estimates and any shift in them do not matter.
                int start = 0;
                foreach (var partworths in Simulated.PartWorths)
                {
                    Assert.Equal(Simulated.TrueOrder(partworths), Simulated.TrueOrder(utilities.Skip(start).Take(partworths.Length).ToArray()));
                    start += partworths.Length;
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
