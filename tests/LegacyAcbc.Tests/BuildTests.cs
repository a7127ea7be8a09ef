/*
 * Checks two outputs of the ACBC build code against hand-worked results: the parameter labels of a
 * model with a linear attribute and an interaction, and the layout of a choice file in which one
 * task has no choice. Both tests build their inputs from Simulated and share no state.
 */
using System.Linq;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Data.Conjoint;
using Xunit;

namespace LegacyAcbc.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Partially_expanded_labels_list_part_worth_levels_then_one_linear_term_then_interactions_and_none()
        {
            // Brand (3 levels) and Color (2 levels) are part-worth coded, so each level gets its
            // own label. Price is linear, so its three levels become one term named after the
            // attribute.
            var model = AttributeModel.Create(new[] { 3, 2, 3 }, new[] { "Brand", "Color", "Price" },
                new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear },
                new[] { new[] { "A", "B", "C" }, new[] { "Red", "Blue" }, new[] { "$1", "$2", "$3" } }, null, null);
            // Crossing part-worth Brand with linear Price gives one term per brand level, so three
            // "x Price" labels follow Price.
            model.AddInteraction(0, 2);

            var labels = Build.GetPartiallyExpandedParameterLabels(model, Simulated.Omissions(), true).ToArray();

            // 3 + 2 + 1 + 3 + 1 = 10 labels.
            Assert.Equal(new[] { "A", "B", "C", "Red", "Blue", "Price", "A x Price", "B x Price", "C x Price", "NONE" }, labels);
        }

        [Fact]
        public void Choice_file_header_counts_every_task_written_when_a_standard_task_has_no_choice()
        {
            var resp = Simulated.Respondents(1, 5, tasks: 2)[0];
            // Zeroing every response of the second task leaves it with no chosen concept.
            System.Array.Clear(resp.Tasks[1].Responses, 0, resp.Tasks[1].Responses.Length);
            var file = System.IO.Path.GetTempFileName();
            try
            {
                string results = null;
                var model = AttributeModel.Create(new[] { 3, 3, 2 }, null, new[] { AttributeCodingMethod.Linear, AttributeCodingMethod.Linear, AttributeCodingMethod.Linear }, null, null, null);
                using (var export = ChoiceFileExport.Create(file, model, Simulated.Omissions(), -1, 1.0, new int[0], 1.0, false))
                {
                    // A failure is reported through results, which becomes the assert message.
                    Assert.True(export.AddRespondent(resp, ref results), results);
                }

                // Header, then per task a "concepts weight" line, one line per concept and the choice line.
                var lines = System.IO.File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
                // The fourth space-separated header field holds the task count, and only the first
                // task is counted.
                Assert.Equal("1", lines[0].Split(' ')[3]);
                // One header line plus one task's weight line, three concept lines and choice
                // line, so the task without a choice writes no lines.
                Assert.Equal(1 + 3 + 2, lines.Length);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }
    }
}
