/*
 * Writes a CBC build file for two respondents and reads it back. It checks that only the
 * respondent who made a choice is stored, and that the project data and the effects-coded tasks
 * come back as written. Respondent builds a respondent with one task whose two concepts are (1, 2)
 * and (3, 1), answered with the given responses. The reader opens the file only after the writer's
 * using block has ended.
 */
using System.Collections.Generic;
using System.Threading;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace Conjoint.Tests
{
    public class BuildFileTests
    {
        private static CbcRespondent Respondent(string id, params double[] responses)
        {
            // There is one response per concept, so (0, 1) means the second concept was chosen.
            var task = CbcChoiceTask.Create(new ConjointTask { Concepts = new[] { new double[] { 1, 2 }, new double[] { 3, 1 } } }, responses);
            return CbcRespondent.Create(id, new[] { task });
        }

        [Fact]
        public void BuildFileHoldsEffectsCodedTasksOfAnsweredRespondents()
        {
            using (var files = new TempFiles())
            {
                var file = files.Path("study.bld");
                var model = new AttributeModel(new[] { 3, 2 }, codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth });
                OperationResult skipped;
                using (var writer = new CbcBuildFileWriter(file, model, CbcChoiceTaskNoneOption.NotPresent, VariableCodingMethod.CategoricalEffects, false, null, CbcChoiceTaskResponseType.PerTask, CbcBuildRespondentOptions.None, null))
                {
                    Assert.Equal(OperationResultStatus.Success, writer.AddRespondent(Respondent("7", 0, 1), 2.5).Status);
                    // Respondent "8" answers (0, 0), choosing neither concept. AddRespondent
                    // reports Failure, and the build keeps one respondent.
                    skipped = writer.AddRespondent(Respondent("8", 0, 0), 1);
                    // EndBuild runs while the writer is still open, and its model counts only the
                    // respondents that were accepted.
                    var result = writer.EndBuild(false, null, CancellationToken.None);
                    Assert.Equal(1, result.Model.RespondentCount);
                }
                Assert.Equal(OperationResultStatus.Failure, skipped.Status);

                using (var reader = new CbcBuildFileReader(file))
                {
                    // These start at values different from what was written (Present and None), so
                    // the asserts show that ReadProjectData overwrote them.
                    IAttributeModel read = new AttributeModel();
                    var none = CbcChoiceTaskNoneOption.Present;
                    var estimateNone = false;
                    var coding = VariableCodingMethod.None;
                    reader.ReadProjectData(ref read, ref none, ref estimateNone, ref coding);
                    double weight = 0;
                    double[] demographics = null;
                    var x = new List<double[][]>();
                    var y = new List<double[]>();
                    // Index 0 is respondent "7", the only one stored. x receives the coded
                    // concepts of each task, and y receives each task's responses.
                    reader.GetRespondent(0, ref weight, ref demographics, ref x, ref y);

                    Assert.Equal(model, read);
                    Assert.Equal((CbcChoiceTaskNoneOption.NotPresent, VariableCodingMethod.CategoricalEffects), (none, coding));
                    Assert.Equal(("7", 2.5), (reader.GetRespondentID(0), weight));
                    // Level 1 of 3 codes (1, 0), level 3 codes (-1, -1); level 2 of 2 codes -1.
                    Assert.Equal(new[] { 1.0, 0, -1 }, x[0][0]);
                    // Concept (3, 1) codes level 3 of the first attribute as (-1, -1) and level 1
                    // of the second as 1.
                    Assert.Equal(new[] { -1.0, -1, 1 }, x[0][1]);
                    Assert.Equal(new[] { 0.0, 1 }, y[0]);
                }
            }
        }
    }
}
