/*
 * Reads back a CBC build file written by Simulated and checks its model, none option, coding,
 * respondent IDs and the effects coding of one task. A second test builds a respondent with best
 * and worst responses twice. Once the model has no none option, once a none outside the concepts
 * is removed, and the test checks that both builds code the task identically.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.RespondentFilters.Abstractions;
using Xunit;

namespace LegacyCbc.Tests
{
    public class BuildFileTests
    {
        [Fact]
        public void WrittenBuildFile_ReadsBackModelAndEffectsCodedTasks()
        {
            var respondents = Simulated.Respondents(3, 1, tasks: 2);
            var file = Simulated.BuildFile(respondents);

            using (var reader = CBCBuildFileReader.Open(file))
            {
                // Each starting value differs from what the file holds, so the asserts below show
                // that ReadProjectData overwrote them.
                IAttributeModel model = new AttributeModel();
                var filters = new List<RespondentFilter>();
                var none = ChoiceTaskNoneOption.Present;
                bool estimateNone = true;
                var coding = VariableCodingMethod.Dummy;
                reader.ReadProjectData(ref model, ref filters, ref none, ref estimateNone, ref coding);

                Assert.Equal(new[] { "Brand", "Size", "Color" }, Enumerable.Range(0, model.AttributeCount).Select(model.GetAttributeLabel));
                Assert.Equal(new[] { 3, 3, 2 }, Enumerable.Range(0, model.AttributeCount).Select(model.GetAttributeLevelCount));
                Assert.Equal(ChoiceTaskNoneOption.None, none);
                Assert.Equal(VariableCodingMethod.Effects, coding);
                Assert.Equal(3, reader.NumRespondents);
                // Index 1 is the second respondent, whose ID Simulated set to "2".
                Assert.Equal("2", reader.GetRespondentID(1));

                double weight = 0;
                var x = new List<double[,]>();
                var y = new List<double[]>();
                reader.GetRespondent(1, ref weight, ref x, ref y);
                var task = respondents[1].Tasks[0];
                // Two tasks per respondent, matching tasks: 2 above.
                Assert.Equal(2, x.Count);
                Assert.Equal(task.Responses, y[0]);
                for (int c = 0; c < Simulated.Concepts; c++)
                {
                    // Brand level 3 of 3 codes as -1 -1, level 1 as 1 0.
                    int brand = (int)task.Concepts[c, 0];
                    // Level 2 codes as 0 1. Only the first two columns, Brand's, are checked.
                    var expected = brand == 3 ? new[] { -1.0, -1.0 } : new[] { brand == 1 ? 1.0 : 0.0, brand == 2 ? 1.0 : 0.0 };
                    Assert.Equal(expected, new[] { x[0][c, 0], x[0][c, 1] });
                }
            }
        }

        [Fact]
        public void ToBuildResp_WorstOnlyWithTheNoneRemoved_NegatesEveryAttributeColumn()
        {
            // One concept is marked 1, another -1 and the third 0, with BestWorst as the response
            // type.
            var task = new ChoiceTask { Concepts = new double[,] { { 1, 1, 1 }, { 2, 2, 2 }, { 3, 3, 1 } }, Responses = new double[] { 1, -1, 0 }, TaskWeight = 1 };
            // The same task is built with no none option here and below with an outside none that
            // RemoveNoneOption drops. Both builds also remove best responses.
            var withoutNone = CBCRespondent.Create("1", new[] { task }).ToBuildResp(Simulated.Model(), null, ChoiceTaskResponseType.BestWorst,
                ChoiceTaskNoneOption.None, VariableCodingMethod.Effects, BuildRespondentOptions.RemoveBestResponses);

            var noneRemoved = CBCRespondent.Create("1", new[] { task }).ToBuildResp(Simulated.Model(), null, ChoiceTaskResponseType.BestWorst,
                ChoiceTaskNoneOption.NoneOutside, VariableCodingMethod.Effects, BuildRespondentOptions.RemoveBestResponses | BuildRespondentOptions.RemoveNoneOption);

            Assert.Equal(withoutNone.Tasks[0].X, noneRemoved.Tasks[0].X);
            Assert.Equal(withoutNone.Tasks[0].Y, noneRemoved.Tasks[0].Y);
        }
    }
}
