/*
 * Runs empirical Bayes estimation on simulated respondents through Provider, which serves as both
 * the data provider and the progress sink, and checks the individual utilities it returns.
 */
using System.Linq;
using BRASATEC.Analysis.CBC;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;

namespace LegacyCbc.Tests
{
    public class EmpiricalBayesTests
    {
        [Fact]
        public void Estimate_GivesEachRespondentUtilitiesInTheSimulatedOrder()
        {
            var provider = new Provider(Simulated.Respondents(60, 5, tasks: 16));
            IEmpiricalBayesUtilities utilities = null;

            var result = EmpiricalBayes.Estimate(provider, provider, new ReportGridData(), ref utilities);

            Assert.Equal(LogitResult.Success, result);
            Assert.Equal(60, utilities.RespondentCount);
            // The mean of the individual part-worths keeps the order of the simulated ones.
            var mean = new double[8];
            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                double fit = 0;
                double[] respondent = null;
                utilities.GetUtilities(i, ref fit, ref respondent);
                // Averages the first eight entries of each respondent, one per expanded level (3 +
                // 3 + 2).
                for (int j = 0; j < mean.Length; j++)
                    mean[j] += respondent[j] / utilities.RespondentCount;
            }
            // Order lists indices by falling value. The simulated brand part-worths 1.2, 0.2, -1.4
            // give 0, 1, 2, size -0.8, 0.1, 0.7 give 2, 1, 0, and for color 0.5 beats -0.5.
            Assert.Equal(new[] { 0, 1, 2 }, Simulated.Order(mean.Take(3).ToArray()));
            Assert.Equal(new[] { 2, 1, 0 }, Simulated.Order(mean.Skip(3).Take(3).ToArray()));
            Assert.True(mean[6] > mean[7]);
        }

        [Fact]
        public void Estimate_GivesTheSameIndividualFitWhateverTheRespondentWeight()
        {
            var fits = new[] { 1.0, 2.0 }.Select(weight =>
            {
                // Weight is set on every respondent that GetRespondent hands out, so the two runs
                // differ only in weight.
                var provider = new Provider(Simulated.Respondents(20, 5, tasks: 16)) { Weight = weight };
                IEmpiricalBayesUtilities utilities = null;
                Assert.Equal(LogitResult.Success, EmpiricalBayes.Estimate(provider, provider, new ReportGridData(), ref utilities));
                double fit = 0;
                double[] respondent = null;
                utilities.GetUtilities(0, ref fit, ref respondent);
                return fit;
            }).ToArray();

            Assert.True(fits[0] > 0.1);
            // Respondent 0's fit must match to 6 decimals under weights 1 and 2, and it must
            // exceed 0.1 so the match is not simply two zeros.
            Assert.Equal(fits[0], fits[1], 6);
        }
    }
}
