/*
 * Turns each respondent's MaxDiff answers into dummy-coded choice tasks and writes them as CSV
 * rows. Each row is one alternative, with the respondent ID, the expanded task number, the concept
 * number, one column per coded parameter and a 0/1 chosen flag. Create fixes the item count,
 * anchor method and included responses, derives CodedParameterCount from them and writes the
 * header. AddRespondent passes each respondent through the public Code method, which expands every
 * original set into best and worst tasks and adds extra tasks for dual-response and direct-binary
 * anchoring. The resulting matrices are written row by row, and GetReport and Close work on the
 * same counters and writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using BRASATEC;
using BRASATEC.Data;
using BRASATEC.Data.IO;

namespace BRASATEC.Analysis.MaxDiff
{
    public class CSVChoiceFileExportDummyCoding : IDisposable
    {
        private StreamWriter writer;
        public int ItemCount { get; private set; }
        public string[] ItemLabels { get; private set; }
        public AnchorMethod AnchorMethod { get; private set; }
        public MaxDiffIncludedResponses Responses { get; private set; }
        /// <summary>
        /// Under Constant anchoring the last item is the reference and gets no column, so 6 items
        /// give 5 parameters. Under every other anchor method all 6 items get a column.
        /// </summary>
        public int CodedParameterCount { get; private set; }

        /// <summary>
        /// Counts expanded tasks, not original sets: with best and worst both included, 10 answered
        /// sets add 20 here, and more under dual-response anchoring.
        /// </summary>
        private int iExpandedTasksWritten;
        private int iRespondentsWritten;

        private CultureInfo locale;

        private CSVChoiceFileExportDummyCoding() { }
        ~CSVChoiceFileExportDummyCoding()
        {
            try { this.Close(); }
            catch (Exception) { }
        }
        public static CSVChoiceFileExportDummyCoding Create(string filename, int itemcount, IEnumerable<string> itemlabels, AnchorMethod anchor, MaxDiffIncludedResponses responses, CultureInfo locale)
        {
            CSVChoiceFileExportDummyCoding result = new CSVChoiceFileExportDummyCoding();
            result.writer = new StreamWriter(filename, false, Encoding.UTF8);
            result.ItemCount = itemcount;
            result.AnchorMethod = anchor;
            result.Responses = responses;
            result.locale = locale;

            if (result.AnchorMethod == AnchorMethod.Constant)
                result.CodedParameterCount = itemcount - 1;
            else
                result.CodedParameterCount = itemcount;

            // Only the first CodedParameterCount labels become columns, so under Constant
            // anchoring the last item's label is dropped and the header stays as wide as the data
            // rows.
            result.ItemLabels = itemlabels.Take(result.CodedParameterCount).ToArray();

            result.WriteHeader();
            return result;
        }
        public static CSVChoiceFileExportDummyCoding Create(Stream stream, int itemcount, IEnumerable<string> itemlabels, AnchorMethod anchor, MaxDiffIncludedResponses responses, CultureInfo locale)
        {
            CSVChoiceFileExportDummyCoding result = new CSVChoiceFileExportDummyCoding();
            // The leaveOpen argument is true, so Close releases the writer but leaves the caller's
            // stream open.
            result.writer = new StreamWriter(stream, Encoding.UTF8, 1024, true);
            result.ItemCount = itemcount;
            result.AnchorMethod = anchor;
            result.Responses = responses;
            result.locale = locale;

            if (result.AnchorMethod == AnchorMethod.Constant)
                result.CodedParameterCount = itemcount - 1;
            else
                result.CodedParameterCount = itemcount;

            result.ItemLabels = itemlabels.Take(result.CodedParameterCount).ToArray();

            result.WriteHeader();
            return result;
        }

        private void WriteHeader()
        {
            List<string> FieldNames = new List<string>();
            // The order must match AddRespondent's rows: three key columns, one column per coded
            // parameter, then the chosen flag.
            FieldNames.AddRange(new string[] { "ID", "Task", "Concept"});
            FieldNames.AddRange(ItemLabels);
            FieldNames.AddRange(new string[] { "Response" });
            writer.WriteLine(CSVFile.FormatLine(FieldNames, locale, true));
        }
        /// <summary>
        /// The task number written is the index among expanded tasks, not the original set number.
        /// Any exception from Code, such as invalid direct-binary answers, is caught here, so the
        /// method returns false with the message and the counters are left unchanged.
        /// </summary>
        public bool AddRespondent(Respondent resp, ref string strResults)
        {
            try
            {
                BuildRespondent build = Code(resp);
                if (build.Tasks.Length > 0)
                {
                    for (int iTask = 0; iTask < build.Tasks.Count(); iTask++)
                    {
                        BuildRespondent.Task task = build.Tasks[iTask];
                        for (int i = 0; i < task.X.RowCount(); i++)
                        {
                            List<string> strItems = new List<string>();
                            strItems.AddRange(new string[] { resp.ID, (iTask + 1).ToString() });
                            strItems.Add((i + 1).ToString());

                            for(int j=0;j< task.X.ColumnCount();j++)
                                strItems.Add(task.X[i][j].ToString());
                            // Y only ever holds 0 or 1.00, so an exact comparison is enough.
                            strItems.Add(task.Y[i] == 1.00 ? "1" : "0");

                            writer.WriteLine(CSVFile.FormatLine(strItems, locale, true));
                        }
                    }
                    iExpandedTasksWritten += build.Tasks.Length;
                    iRespondentsWritten++;
                }
                else
                {
                    strResults = String.Format("Respondent {0} was skipped because there were no eligible tasks.", resp.ID);
                    return false;
                }
            }
            catch (Exception e)
            {
                strResults = e.Message;
                return false;
            }

            return true;
        }
        public bool GetReport(ref int iNumRespondentsBuilt, ref int iTotalTasks, ref string strResults)
        {
            try
            {
                iNumRespondentsBuilt = iRespondentsWritten;
                iTotalTasks = iExpandedTasksWritten;
                if (iRespondentsWritten > 0 && iExpandedTasksWritten > 0)
                {
                    strResults += String.Format("\nThe file was exported successfully with {0} respondents.\n", iRespondentsWritten);
                }
                else if (iRespondentsWritten == 0) strResults = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
                else if (iExpandedTasksWritten == 0) strResults = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
            }
            catch (Exception e)
            {
                strResults = e.Message;
                return false;
            }

            return true;
        }

        public void Close()
        {
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }

        /// <summary>
        /// Copies the ID, the weight and any demographics into a new BuildRespondent. It then
        /// builds tasks in a fixed order: the coded tasks for every original set first, followed by
        /// the direct-binary tasks.
        /// </summary>
        public BuildRespondent Code(Respondent resp)
        {
            BuildRespondent result = new BuildRespondent
            {
                ID = resp.ID.Copy(),
                Weight = resp.Weight
            };

            if (resp.Demographics != null)
                result.Demographics = (double[])resp.Demographics.Clone();

            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            foreach(var task in resp.Tasks)
            {
                // AnchorResponse picks the coder for this set, and an AnchorResponse outside these
                // four values adds no task for it.
                if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                {
                    switch (task.AnchorResponse)
                    {
                        case DualAnchorResponse.Missing:
                            tasks.AddRange(CodeTask(task));
                            break;
                        case DualAnchorResponse.AllAreImportant:
                            tasks.AddRange(CodeTaskAllImportant(task));
                            break;
                        case DualAnchorResponse.SomeAreImportant:
                            tasks.AddRange(CodeTaskSomeImportant(task));
                            break;
                        case DualAnchorResponse.NoneAreImportant:
                            tasks.AddRange(CodeTaskNoneImportant(task));
                            break;
                    }
                }
                else
                {
                    tasks.AddRange(CodeTask(task));
                }
            }

            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                // AddRespondent turns this exception into a false return carrying the message.
                if (resp.ItemAnchorResponses == null || resp.ItemAnchorResponses.Length != this.ItemCount) throw new Exception("The responses to use for direct-binary anchoring are invalid.");
                for (int i = 0; i < ItemCount; i++)
                {
                    var ItemAnchorResponse = resp.ItemAnchorResponses[i];
                    if(ItemAnchorResponse != BinaryAnchorResponse.Unknown)
                    {
                        // Each answered item becomes a two-row task. Row 0 holds the item's code
                        // and row 1 stays all zeros as the threshold alternative. GreaterThan
                        // marks row 0 as chosen and any other known answer marks row 1; Unknown
                        // answers add no task.
                        BuildRespondent.Task task = new BuildRespondent.Task
                        {
                            X = CollectionExtensions.AllocateMatrix<double>(2, CodedParameterCount),
                            Y = new double[2]
                        };
                        // Called with anchor true, this gives ItemCount entries. Copying
                        // CodedParameterCount columns takes them all, because these anchor methods
                        // never use the reduced Constant count.
                        var codearray = Code(ItemCount, i, true).ToArray();
                        for (int x = 0; x < CodedParameterCount; x++)
                            task.X[0][x] = codearray[x];

                        if (resp.ItemAnchorResponses[i] == BinaryAnchorResponse.GreaterThan)
                            task.Y[0] = 1.00;
                        else
                            task.Y[1] = 1.00;

                        tasks.Add(task);
                    }
                }
            }

            result.Tasks = tasks.ToArray();
            return result;
        }


        /// <summary>
        /// Builds up to two tasks from one set. A best task is built when best answers are included
        /// and Best is not -1, and a worst task under the same rule, with its codes negated.
        /// Example with 4 items and Constant anchoring (3 parameters), items {0,3,2}, best 2 and
        /// worst 3: the best rows are [1,0,0], [0,0,0], [0,0,1] with Y [0,0,1]. The worst rows are
        /// [-1,0,0], [0,0,0], [0,0,-1] with Y [0,1,0].
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTask(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
            {
                BuildRespondent.Task best = new BuildRespondent.Task();
                best.X = CollectionExtensions.AllocateMatrix<double>(task.Items.Length, CodedParameterCount);
                best.Y = new double[task.Items.Length];

                for (int i = 0; i < task.Items.Length; i++)
                {
                    var codearray = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.Constant, 1.0).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        best.X[i][j] = codearray[j];
                }
                // The chosen Y position is the best item's index within the set, not its item
                // number.
                best.Y[task.Items.IndexOf(i => i == task.Best)] = 1.00;

                tasks.Add(best);
            }

            if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
            {
                BuildRespondent.Task worst = new BuildRespondent.Task();
                worst.X = CollectionExtensions.AllocateMatrix<double>(task.Items.Length, CodedParameterCount);
                worst.Y = new double[task.Items.Length];

                for (int i = 0; i < task.Items.Length; i++)
                {
                    // Worst rows carry -1 codes, so each item parameter enters the worst choice
                    // with its sign reversed.
                    var codearray = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.Constant, -1.0).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        worst.X[i][j] = codearray[j];
                }
                worst.Y[task.Items.IndexOf(i => i == task.Worst)] = 1.00;

                tasks.Add(worst);
            }

            return tasks;
        }
        /// <summary>
        /// After the standard tasks, adds one more task with an extra all-zero anchor row. The item
        /// rows are coded -1, as in a worst task, and the anchor row is marked chosen, so the
        /// anchor is picked as worst against every shown item. This extra task is added whatever
        /// the Responses setting.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskAllImportant(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            tasks.AddRange(CodeTask(task)); //Add the standard task to start!

            BuildRespondent.Task unimportant = new BuildRespondent.Task();
            unimportant.X = CollectionExtensions.AllocateMatrix<double>(task.Items.Length + 1, CodedParameterCount);
            unimportant.Y = new double[task.Items.Length + 1];

            for (int i = 0; i < task.Items.Length; i++)
            {
                var codearray = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.Constant, -1.0).ToArray();
                for (int j = 0; j < CodedParameterCount; j++)
                    unimportant.X[i][j] = codearray[j];
            }
            // Index Items.Length is the extra anchor row, which the loop above never fills, so it
            // stays all zeros.
            unimportant.Y[task.Items.Length] = 1.00;
            tasks.Add(unimportant);

            return tasks;
        }
        /// <summary>
        /// Replaces the standard tasks rather than adding to them. It builds the same best and
        /// worst tasks as CodeTask, but each carries an extra all-zero anchor row that is never
        /// marked as chosen.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskSomeImportant(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
            {
                BuildRespondent.Task best = new BuildRespondent.Task();
                best.X = CollectionExtensions.AllocateMatrix<double>(task.Items.Length + 1, CodedParameterCount);
                best.Y = new double[task.Items.Length + 1];

                for (int i = 0; i < task.Items.Length; i++)
                {
                    var codearray = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.Constant, 1.0).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        best.X[i][j] = codearray[j];
                }
                best.Y[task.Items.IndexOf(i => i == task.Best)] = 1.00;

                tasks.Add(best);
            }

            if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
            {
                BuildRespondent.Task worst = new BuildRespondent.Task();
                worst.X = CollectionExtensions.AllocateMatrix<double>(task.Items.Length + 1, CodedParameterCount);
                worst.Y = new double[task.Items.Length + 1];

                for (int i = 0; i < task.Items.Length; i++)
                {
                    var codearray = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.Constant, -1.0).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        worst.X[i][j] = codearray[j];
                }
                worst.Y[task.Items.IndexOf(i => i == task.Worst)] = 1.00;

                tasks.Add(worst);
            }

            return tasks;
        }
        /// <summary>
        /// After the standard tasks, adds a best-style task whose item rows are coded +1, with the
        /// extra all-zero anchor row marked chosen, so the anchor wins against every shown item.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskNoneImportant(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            tasks.AddRange(CodeTask(task)); //Add the standard task to start!

            BuildRespondent.Task unimportant = new BuildRespondent.Task();
            unimportant.X = CollectionExtensions.AllocateMatrix<double>(task.Items.Length + 1, CodedParameterCount);
            unimportant.Y = new double[task.Items.Length + 1];

            for (int i = 0; i < task.Items.Length; i++)
            {
                var codearray = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.Constant, 1.0).ToArray();
                for (int j = 0; j < CodedParameterCount; j++)
                    unimportant.X[i][j] = codearray[j];
            }
            unimportant.Y[task.Items.Length] = 1.00;
            tasks.Add(unimportant);

            return tasks;
        }

        /// <summary>
        /// Returns itemcount entries when anchor is true and itemcount-1 otherwise, with only
        /// position item set to code. An item at or past the end, which is the last item when
        /// anchor is false, stays all zeros as the reference. Example: with itemcount 4 and anchor
        /// false, item 1 with code -1 gives [0,-1,0] and item 3 gives [0,0,0].
        /// </summary>
        private static IEnumerable<double> Code(int itemcount, int item, bool anchor, double code = 1.0)
        {
            double[] results = new double[anchor ? itemcount : itemcount - 1];

            if (item < results.Length)
                results[item] = code;

            return results;
        }

        #region IDisposable

        public void Dispose()
        {
            this.Close();
        }

        #endregion
    }
}
