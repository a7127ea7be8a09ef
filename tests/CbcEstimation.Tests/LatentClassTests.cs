/*
 * Simulates 80 respondents in two segments with opposite tastes on the first attribute. It writes
 * them to a temporary CBC build file with effects coding and no None option, then estimates a
 * two-group latent class solution. The checks confirm the groups separate on that attribute, split
 * the sample roughly evenly and assign most respondents to their segment's group.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Cbc.LatentClass.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace CbcEstimation.Tests
{
    public class LatentClassTests
    {
        /// <summary>
        /// Requests only the two-group solution, with two replications, a fixed seed and no
        /// constraints.
        /// </summary>
        private class Settings : ICbcLatentClassSettings
        {
            public int MaxDegreeOfParallelism => 2;
            public int[] SolutionGroupSizes => new[] { 2 };
            public int ReplicationCount => 2;
            public int MaxIterations => 200;
            public double ConvergenceLimit => 0.00001;
            public bool EstimateNoneIfPresent => true;
            public IList<CbcConstraint> Constraints => null;
            public bool UseScaleConstraints => false;
            public int RandomSeed => 11;
        }

        [Fact]
        public void TwoClassesComeBackApartOnTwoSimulatedSegments()
        {
            // Respondents 0-39 like level 1 of the first attribute, respondents 40-79 level 3.
            var respondents = Simulation.Choices(new[] { 3, 3 }, 80, 12, 3,
                (r, c) => (r < 40 ? 2.0 : -2.0) * (c[0] == 1 ? 1 : c[0] == 3 ? -1 : 0));
            var model = new AttributeModel(new[] { 3, 3 });
            var file = Path.GetTempFileName();
            try
            {
                using (var writer = new CbcBuildFileWriter(file, model, CbcChoiceTaskNoneOption.NotPresent, VariableCodingMethod.CategoricalEffects,
                    false, null, CbcChoiceTaskResponseType.PerTask, CbcBuildRespondentOptions.None, null))
                {
                    foreach (var respondent in respondents)
                        Assert.Equal(OperationResultStatus.Success, writer.AddRespondent(respondent, 1).Status);
                    Assert.Equal(OperationResultStatus.Success, writer.EndBuild(false, null, CancellationToken.None).Status);
                }

                var settings = new Settings();
                OperationResult<ICbcLatentClassResults> result;
                using (var provider = new CbcLatentClassBuildFileDataProvider(file, settings))
                    result = new CbcLatentClass(provider, settings).Estimate(null, CancellationToken.None).Result;

                Assert.Equal(OperationResultStatus.Success, result.Status);
                result.Model.GetSolution(2, out var utilities, out _, out var membership);
                // Expanded utilities: levels 1-3 of the first attribute come first.
                var first = utilities.OrderByDescending(u => u[0]).ToArray();
                Assert.True(first[0][0] > 1 && first[1][0] < -1, $"{first[0][0]} {first[1][0]}");
                // The true split is 40/40, so each group's share must fall between 0.35 and 0.65.
                Assert.All(membership, m => Assert.InRange(m, 0.35, 0.65));
                // Selects the group that favours level 1, which should hold the first 40
                // respondents.
                var likesLevel1 = utilities[0][0] > 0 ? 0 : 1;
                // Counts respondents whose assigned group equals likesLevel1 exactly when they are
                // among the first 40.
                var agree = Enumerable.Range(0, 80).Count(r => (result.Model.GetRespondentMembership(r, 2) == likesLevel1) == (r < 40));
                // At least 72 of 80, or 90%, must land in their segment's group.
                Assert.True(agree >= 72, $"{agree} of 80 respondents in their segment's class");
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
