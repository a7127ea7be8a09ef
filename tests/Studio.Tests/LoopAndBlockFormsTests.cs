/*
 * Exercises the loop export form's column-set labels and the randomized-blocks form's loading,
 * using studies built by hand. OpenLoopExportFiles builds the form, forces the list view's handle,
 * runs Load, selects one set and runs the selection handler, in that order. The tests then type
 * into the label box and read the labels back from the ExportLoop. Field and Handler reach private
 * members by name, and Handler passes the form itself as the sender.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    // The forms are not shown: their Load and selection handlers are run as the message loop would run them.
    public class LoopAndBlockFormsTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private static void Handler(object owner, string name) =>
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });

        private static LoopExportFilesForm OpenLoopExportFiles(ExportLoop exportLoop, int selectedSet)
        {
            var form = new LoopExportFilesForm(new Study()) { ExportLoop = exportLoop, FilterManager = new FilterList() };
            var sets = Field<ListView>(form, "lvLoopSets");
            // The list view keeps its selection only once its window exists.
            _ = sets.Handle;
            // Load runs before the selection so that the list items exist when one is selected.
            Handler(form, "LoopExportFilesForm_Load");
            sets.Items[selectedSet].Selected = true;
            Handler(form, "lvLoopSets_SelectedIndexChanged");
            return form;
        }

        /// <summary>
        /// Builds a loop in the one-line-per-loop-with-column-set format, with one column set for
        /// each label in the order given.
        /// </summary>
        private static ExportLoop ColumnSets(params string[] labels)
        {
            var exportLoop = new ExportLoop { LoopExportFileFormat = LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET };
            foreach (var label in labels)
            {
                exportLoop.LoopColumnSets.Add(new LoopColumnSet { Label = label });
            }
            return exportLoop;
        }

        // Without the check the empty key reaches ListView.Items.Find, which throws on .NET and under Mono lets the
        // empty label through.
        [Fact]
        public void ClearingTheLabelOfAColumnSetKeepsItsLastLabel()
        {
            var exportLoop = ColumnSets("A", "B");
            using (var form = OpenLoopExportFiles(exportLoop, 0))
            {
                // Setting the text to empty must be refused, so set 0 keeps "A" after the form is
                // disposed.
                Field<TextBox>(form, "txtLoopLabel").Text = "";
            }

            Assert.Equal("A", exportLoop.LoopColumnSets[0].Label);
        }

        [Fact]
        public void TheOldLabelOfARenamedColumnSetCanBeGivenToAnotherSet()
        {
            var exportLoop = ColumnSets("A", "B");
            using (var form = OpenLoopExportFiles(exportLoop, 0))
            {
                // Set 0 is renamed from A to C. Then set 1 is selected and given "A", which must
                // be free once the rename has taken effect, leaving C, A.
                Field<TextBox>(form, "txtLoopLabel").Text = "C";
                var sets = Field<ListView>(form, "lvLoopSets");
                // Deselecting first means only set 1 is selected when the handler runs.
                sets.Items[0].Selected = false;
                sets.Items[1].Selected = true;
                Handler(form, "lvLoopSets_SelectedIndexChanged");
                Field<TextBox>(form, "txtLoopLabel").Text = "A";
            }

            Assert.Equal(new[] { "C", "A" }, exportLoop.LoopColumnSets.ConvertAll(set => set.Label));
        }

        // A set on a constructed list whose parent now has three items, while the set has two blocks.
        [Fact]
        public void OpeningTheRandomizedBlocksLeavesTheBlocksOfASetOnAConstructedList()
        {
            var colours = new PredefinedList("Colours");
            foreach (var colour in new[] { "Red", "Green", "Blue" })
            {
                colours.Add(new ListItem { DisplayText = colour });
            }
            var study = new Study { ListManager = new ListManager { colours, new ConstructedList("Shown") { Parent = "Colours" } } };
            var set = new RandomizedBlock(study) { Randomize = false, ConstructedList = "Shown" };
            set.Blocks.Add(new RandomSequence());
            set.Blocks.Add(new RandomSequence());
            var questions = new QuestionManager();
            questions.RandomBlocks.Add(set);

            using (var form = new RandomizedBlocksForm())
            {
                // Initialize hands the form the study and questions before its Load handler runs.
                form.Initialize(study, questions);
                Handler(form, "RandomizedBlocksForm_Load");
            }

            // The set must still have its two blocks, even though the parent list now has three
            // items.
            Assert.Equal(2, set.Blocks.Count);
        }
    }
}
