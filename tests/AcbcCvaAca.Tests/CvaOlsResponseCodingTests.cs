/*
 * Writes one respondent's nine ratings to a CVA build file on a 1-9 scale with no response coding.
 * The ratings are built from known part-worths around a base of 5. The test then estimates OLS
 * utilities from the file and checks that each attribute's centred utilities match the part-worths
 * to six decimals.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Analysis.Build.Cva.Legacy;
using BRASATEC.Analysis.Cva.Constraints;
using BRASATEC.Analysis.Cva.Ols.Abstractions;
using BRASATEC.Analysis.Cva.Ols.Core;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace AcbcCvaAca.Tests
{
    public class CvaOlsResponseCodingTests
    {
        /// <summary>
        /// Starts with an empty constraint list, so the estimation applies no constraints.
        /// </summary>
        private class OlsSettings : ICvaOlsSettings
        {
            public IList<CvaConstraint> Constraints { get; set; } = new List<CvaConstraint>();
        }

        // The build stretches None-coded ratings by 6 / (9 - 1); the estimation must scale the utilities back.
        [Fact]
        public void NoneCodedRatingsGiveTheKnownUtilitiesOnTheRatingScale()
        {
            var truth = new[] { new[] { 2.0, 0.0, -2.0 }, new[] { -1.0, 0.0, 1.0 } };
            var path = Path.GetTempFileName();
            try
            {
                using (var writer = new CvaBuildFileWriter(path, new AttributeModel(new[] { 3, 3 }), VariableCodingMethod.CategoricalDummyFirstOmitted, CvaResponseCoding.None, 1, 9, null))
                {
                    var tasks = new List<CvaTask>();
                    // Covers the full 3 x 3 factorial, with level values written 1-based. For a=0
                    // and b=2 the rating is 5 + 2 + 1 = 8. All ratings fall between 2 and 8,
                    // inside the 1-9 scale.
                    for (int a = 0; a < 3; a++)
                        for (int b = 0; b < 3; b++)
                            tasks.Add(new CvaTask { Concepts = new[] { new double[] { a + 1, b + 1 } }, Response = 5 + truth[0][a] + truth[1][b] });
                    Assert.Equal(OperationResultStatus.Success, writer.AddRespondent(new CvaRespondent { ID = "1", Tasks = tasks.ToArray() }, 1.0).Status);
                    Assert.Equal(OperationResultStatus.Success, writer.EndBuild(out _, out _).Status);
                }

                var result = new CvaOls(path, new OlsSettings()).Estimate(null, CancellationToken.None);

                Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                // .Result blocks until the asynchronous lookup finishes.
                var u = result.Model.Utilities.GetUtilitiesAsync("1", CancellationToken.None).Result.Utilities;
                for (int attribute = 0; attribute < 2; attribute++)
                {
                    // Each attribute's levels are taken as a consecutive triple. Centring removes
                    // any constant shift between attributes. The true rows already sum to zero, so
                    // their centred values equal the truth.
                    var levels = u.Skip(3 * attribute).Take(3).ToArray();
                    var centred = levels.Select(x => x - levels.Average());
                    Assert.Equal(truth[attribute], centred.Select(x => System.Math.Round(x, 6)));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
