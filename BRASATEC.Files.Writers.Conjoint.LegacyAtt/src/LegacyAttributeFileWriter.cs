using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using BRASATEC.Shared.SpecializedCollections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ConjointTask = BRASATEC.Data.Conjoint.Design.ConjointTask;

namespace BRASATEC.Files.Writers.Conjoint.LegacyAtt
{
    public static class LegacyAttributeFileWriter
    {
        /// <summary>
        /// Overwrites any existing file and writes UTF-8. The task list is written only when all
        /// three task arguments are non-null, so passing just one or two of them silently omits the
        /// section. If a section writer throws, disposing the writer still leaves the earlier
        /// sections in the file.
        /// </summary>
        public static void Create(
            string fileName,
            IAttributeTable attributeTable,
            bool writeAttributeLabelSection = true,
            IList<LegacyAttributeFileTaskListItem> taskListInfo = null,
            IDictionary<string, ConjointTask> fixedTasks = null,
            IDictionary<string, int[]> fixedTaskAttributeOrders = null,
            TupleTable<int, int, string> conditionalPriceTable = null)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                // write level labels
                WriteLevelLabels(writer, attributeTable);

                // write attribute section
                if (writeAttributeLabelSection)
                {
                    WriteAttributeSection(writer, attributeTable);
                }

                // write task list section
                if (taskListInfo != null && fixedTasks != null && fixedTaskAttributeOrders != null)
                {
                    WriteTaskListSection(writer, taskListInfo, fixedTasks, fixedTaskAttributeOrders);
                }

                // write conditional price section
                if (conditionalPriceTable != null)
                    WriteConditionalPriceSection(writer, conditionalPriceTable);
            }
        }

        private static void WriteLevelLabels(StreamWriter writer, IAttributeTable attributeTable)
        {
            foreach (var attribute in attributeTable)
            {
                string prefix;
                // Worst-to-best attributes get "/+", best-to-worst ones get "/-", and any other rank
                // order gets no marker.
                switch (attribute.RankOrder)
                {
                    case AttributeRankOrder.WorstToBest:
                        prefix = "/+";
                        break;

                    case AttributeRankOrder.BestToWorst:
                        prefix = "/-";
                        break;

                    default:
                        prefix = string.Empty;
                        break;
                }

                // The prefix is cleared after the first level, so only an attribute's first label
                // carries the rank marker. A blank label becomes ":". Each level is followed by an
                // empty line, and each attribute ends with one more.
                foreach (AttributeLevel level in attribute)
                {
                    string label = level.Label.Trim();
                    if (string.IsNullOrWhiteSpace(label))
                    {
                        writer.WriteLine(":");
                    }
                    else
                    {
                        writer.WriteLine(prefix + label);
                    }

                    prefix = string.Empty;
                    writer.WriteLine();
                }
                writer.WriteLine();
            }
        }

        private static void WriteAttributeSection(StreamWriter writer, IAttributeTable attributeTable)
        {
            // write the attribute section
            writer.WriteLine("/@");
            // The attribute count is followed by one pair of lines per attribute: its level count
            // and label, then its level values separated by two spaces.
            writer.WriteLine(attributeTable.Count);

            foreach (var attribute in attributeTable)
            {
                writer.WriteLine($"{attribute.Count} {attribute.Label}");
                writer.WriteLine(string.Join("  ", attribute.GetLevelValues(false)));
            }

            writer.WriteLine();
            writer.WriteLine();
        }

        private static void WriteTaskListSection(
            StreamWriter writer,
            IList<LegacyAttributeFileTaskListItem> taskListInfo,
            IDictionary<string, ConjointTask> fixedTasks,
            IDictionary<string, int[]> fixedTaskAttributeOrders)
        {
            // An empty task list writes nothing, not even the "/$" header.
            if (taskListInfo.Count == 0) return;

            writer.WriteLine("/$");
            writer.WriteLine(taskListInfo.Count);

            foreach (LegacyAttributeFileTaskListItem item in taskListInfo)
            {
                // Any task type other than Random is treated as fixed and needs entries under its
                // label in both dictionaries.
                if (item.TaskType == LegacyAttributeFileTaskListItemType.Random)
                {
                    writer.WriteLine(item.TaskLabel + " CHOICE_TASK");
                }
                else
                {
                    writer.WriteLine(item.TaskLabel + " CHOICE_TASK_FIXED");

                    ConjointTask fixedTask;
                    // Throws if the label is missing. Earlier lines of the file have already been
                    // written at that point.
                    if (!fixedTasks.TryGetValue(item.TaskLabel, out fixedTask)) throw new Exception("The fixed task '" + item.TaskLabel + "' could not be found.");

                    int[] attributeOrder;
                    if (!fixedTaskAttributeOrders.TryGetValue(item.TaskLabel, out attributeOrder)) throw new Exception("The fixed task attribute order for '" + item.TaskLabel + "' could not be found.");

                    // The attribute order is shifted to one-based, so an order of [0, 2, 1] is
                    // written as "1 3 2", after the concept and attribute counts.
                    writer.WriteLine($"{fixedTask.ConceptCount} {fixedTask.AttributeCount} {string.Join(" ", attributeOrder.Select(x => x + 1))}");

                    foreach (double[] concept in fixedTask.Concepts)
                    {
                        // Concept values are incremented by one before writing, so a concept of
                        // [0, 2] is written as "1 3".
                        writer.WriteLine(string.Join(" ", concept.Select(x => x + 1)));
                    }
                }
            }

            writer.WriteLine();
            writer.WriteLine();
        }

        private static void WriteConditionalPriceSection(
           StreamWriter writer,
           TupleTable<int, int, string> conditionalPriceTable)
        {
            writer.WriteLine("/*");
            // The source indices are written one-based and comma-separated, so sources [0, 3]
            // become "1,4".
            writer.WriteLine(string.Join(",", conditionalPriceTable.Sources.Select(x => x + 1)));

            foreach (var p in conditionalPriceTable)
            {
                // Unlike the sources, the key parts are written unchanged, followed by the string
                // value, all separated by commas.
                writer.WriteLine(string.Join(",", p.Key) + "," + p.Value);
            }

            writer.WriteLine();
            writer.WriteLine();
        }
    }
}
