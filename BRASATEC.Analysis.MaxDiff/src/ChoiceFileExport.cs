/*
 * Writes MaxDiff responses to a plain-text choice file one respondent at a time, using dummy-coded
 * design rows. Create opens the ASCII writer and fixes CodedParameterCount. Each AddRespondent
 * call turns a respondent into coded tasks through Code, appends them to the file and updates the
 * counters that GetReport later reads. Code picks a coding routine per task from the dual-response
 * anchor answer and adds two-row tasks for direct-binary answers. Every routine builds its rows
 * through the static Code, which writes +1 for best rows and -1 for worst rows, so one item layout
 * serves both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Analysis.MaxDiff
{
    public class ChoiceFileExport : IDisposable
    {
        /// <summary>
        /// Set to null by Close; a later AddRespondent then throws inside its try and reports the
        /// exception message through strResults.
        /// </summary>
        private StreamWriter writer;
        private string  strFile  = string.Empty;
        /// <summary>
        /// Once set, this stays true: this and every later respondent get generated record numbers,
        /// while respondents written earlier keep their own IDs.
        /// </summary>
        private bool    bAlphaNumericIDs;
        /// <summary>
        /// Sum of coded tasks over all written respondents, including the extra anchor tasks; read
        /// by GetReport.
        /// </summary>
        private int     iExpandedTasksWritten;
        private int     iRespondentsWritten;
        /// <summary>
        /// Every ID already written, so a generated record number can skip a value that an earlier
        /// numeric ID used.
        /// </summary>
        private readonly HashSet<string> oWrittenIDs = new HashSet<string>();

        #region Properties

        public int               ItemCount          { get; private set; }
        public AnchorMethod      AnchorMethod       { get; private set; }
        public MaxDiffIncludedResponses Responses          { get; private set; }
        /// <summary>
        /// Column count of every coded row. Without an anchor it is ItemCount - 1, and the last
        /// item is the reference coded as all zeros. With an anchor it is ItemCount, and the
        /// all-zero anchor row is the reference instead.
        /// </summary>
        public int               CodedParameterCount { get; private set; }

        #endregion Properties

        #region Constructor

        private ChoiceFileExport()
        {}

        /// <summary>
        /// Swallows exceptions, because an exception escaping a finalizer would end the process.
        /// </summary>
        ~ChoiceFileExport()
        {
            try { Close(); }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens strFile at once with append set to false, so an existing file is truncated even if
        /// no respondent is ever added.
        /// </summary>
        public static ChoiceFileExport Create(string strFile, int itemcount, AnchorMethod anchor, MaxDiffIncludedResponses responses)
        {
            ChoiceFileExport export = new ChoiceFileExport
            {
                strFile      = strFile.Copy(),
                writer       = new StreamWriter(strFile, false, Encoding.ASCII),
                ItemCount    = itemcount,
                AnchorMethod = anchor,
                Responses    = responses
            };

            // Example: itemcount 5 with no anchor gives 4 coded parameters; with any anchor method
            // it gives 5.
            if (export.AnchorMethod == AnchorMethod.None)
                export.CodedParameterCount = itemcount - 1;
            else
                export.CodedParameterCount = itemcount;

            return export;
        }

        #endregion Constructor

        /// <summary>
        /// Returns true once the respondent's lines are written. Returns false, with strResults
        /// set, when the respondent has no eligible tasks or when any step throws, including Code's
        /// direct-binary check. Each task ends with a line giving the 1-based chosen row: if Y has
        /// its 1 at index 2, that line reads "3 99".
        /// </summary>
        public bool AddRespondent(Respondent resp, ref string strResults)
        {
            try
            {
                //If any respondent IDs are alphanumeric, we'll use record numbers instead
                bAlphaNumericIDs |= !resp.ID.IsInteger();

                //Define a respondent that's coded as number choices/ranks per task x dummy
                //coded items, where we count up the number of 1's
                BuildRespondent build = Code(resp);

                //Found valid tasks to write
                if (build.Tasks.Length > 0)
                {
                    string strRespID = resp.ID;
                    if (bAlphaNumericIDs)
                    {
                        //Skip numbers already written as IDs by earlier respondents
                        int iNext = iRespondentsWritten + 1;
                        // Example: with IDs "2" and then "x", one respondent has been written when
                        // "x" arrives, so 2 is tried first, found in oWrittenIDs, and 3 is used.
                        while (oWrittenIDs.Contains(iNext.ToString()))
                            iNext++;
                        strRespID = iNext.ToString();
                    }

                    //Zero covariates, number of parameters, number of tasks (to follow
                    //below)
                    writer.WriteLine("{0} 0 {1} {2} 0", strRespID, CodedParameterCount, build.Tasks.Length);

                    //Write the choices
                    foreach (BuildRespondent.Task task in build.Tasks)
                    {
                        //Write number of rows (choices) on a line first
                        writer.WriteLine("{0} 1", task.X.RowCount());

                        //Write the coded covariates for each row (choice)
                        //These are 'w' in .cho file terms
                        for (int i = 0; i < task.X.RowCount(); i++)
                        {
                            // Each value gets a leading space, so every row line begins with a
                            // space.
                            for (int j = 0; j < task.X.ColumnCount(); j++)
                                writer.Write(" {0}", task.X[i][j]);
                            writer.WriteLine();
                        }

                        //Identify the row with 99 (the best/worst) and finally set the code
                        //to identify the numeric index of the chosen item
                        writer.WriteLine("{0} 99", task.Y.IndexOf(r => r == 1) + 1);
                    }

                    // The counters and the ID set change only after all of the respondent's lines
                    // are written.
                    iExpandedTasksWritten += build.Tasks.Length;
                    ++iRespondentsWritten;
                    oWrittenIDs.Add(strRespID);
                }
                else
                {
                    // A skipped respondent advances neither counter, so it also consumes no
                    // generated record number.
                    strResults = String.Format("Respondent {0} was skipped because there were no eligible tasks.", resp.ID);
                    return false;
                }
            }
            catch (Exception exc)
            {
                strResults = exc.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one block per coded parameter, to a file with the choice file's path and an .att
        /// extension: the label, a blank line, the label again, then two blank lines. The local
        /// writer shadows the field, so the choice file stays open. itemlabels needs at least
        /// CodedParameterCount entries; without an anchor the last item gets no block.
        /// </summary>
        public void WriteAttributeFile(string[] itemlabels)
        {
            using (StreamWriter writer = new StreamWriter(Path.ChangeExtension(strFile, ".att"), false, Encoding.UTF8))
            {
                for (int i = 0; i < (AnchorMethod == AnchorMethod.None ? (ItemCount - 1) : ItemCount); i++)
                {
                    writer.WriteLine(itemlabels[i]);
                    writer.WriteLine();
                    writer.WriteLine(itemlabels[i]);
                    writer.WriteLine();
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Copies the counters out and builds a message. The success text is appended to
        /// strResults, which keeps any earlier text; the failure texts replace it. A respondent is
        /// counted only when it has tasks, so any positive respondent count takes the first branch.
        /// </summary>
        public bool GetReport(ref int iNumRespondentsBuilt, ref int iTotalTasks, ref string strResults)
        {
            try
            {
                iNumRespondentsBuilt = iRespondentsWritten;
                iTotalTasks          = iExpandedTasksWritten;

                if (iRespondentsWritten > 0 && iExpandedTasksWritten > 0)
                    strResults += String.Format("\nThe file '{0}' was exported successfully with {1} respondents.\n", strFile, iRespondentsWritten);
                else if (iRespondentsWritten == 0)
                    strResults = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
                else if (iExpandedTasksWritten == 0)
                    strResults = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
            }
            catch (Exception exc)
            {
                strResults = exc.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Can be called more than once: after the first call the null check makes it do nothing.
        /// </summary>
        public void Close()
        {
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }

        /// <summary>
        /// Builds the coded tasks without writing them: first the per-task codes in respondent task
        /// order, then the direct-binary tasks in item order. Throws when direct-binary anchoring
        /// is on and ItemAnchorResponses is null or its length is not ItemCount.
        /// </summary>
        public BuildRespondent Code(Respondent resp)
        {
            BuildRespondent build = new BuildRespondent
            {
                ID     = resp.ID.Copy(),
                Weight = resp.Weight
            };
            if (resp.Demographics != null)
                build.Demographics = (double[])resp.Demographics.Clone();

            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();

            foreach (Task task in resp.Tasks)
            {
                // An AnchorResponse outside the four listed values matches no case, so that task
                // contributes nothing.
                if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                {
                    switch (task.AnchorResponse)
                    {
                        case DualAnchorResponse.Missing:        tasks.AddRange(CodeTask(task));
                            break;

                        case DualAnchorResponse.AllAreImportant: tasks.AddRange(CodeTaskAllImportant(task));
                            break;

                        case DualAnchorResponse.SomeAreImportant: tasks.AddRange(CodeTaskSomeImportant(task));
                            break;

                        case DualAnchorResponse.NoneAreImportant: tasks.AddRange(CodeTaskNoneImportant(task));
                            break;
                    }
                }
                else
                    tasks.AddRange(CodeTask(task));
            }

            // Each direct-binary answer becomes a two-row task. Row 0 holds the item coded +1 and
            // row 1 stays all zeros as the anchor; GreaterThan chooses row 0 and any other known
            // answer chooses the anchor row.
            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                if (resp.ItemAnchorResponses == null || resp.ItemAnchorResponses.Length != ItemCount)
                    throw new Exception("The responses to use for direct-binary anchoring are invalid.");

                for (int i = 0; i < ItemCount; i++)
                {
                    // Unknown answers add no task.
                    if (resp.ItemAnchorResponses[i] != BinaryAnchorResponse.Unknown)
                    {
                        BuildRespondent.Task task = new BuildRespondent.Task
                        {
                            X = 2.AllocateMatrix<double>(CodedParameterCount),
                            Y = new double[2]
                        };

                        // anchor is passed as true, so c has ItemCount entries; under DirectBinary
                        // or Both, CodedParameterCount is also ItemCount.
                        double[] c = Code(ItemCount, i, true).ToArray();
                        for (int j = 0; j < CodedParameterCount; j++)
                            task.X[0][j] = c[j];

                        if (resp.ItemAnchorResponses[i] == BinaryAnchorResponse.GreaterThan)
                            task.Y[0] = 1;
                        else
                            task.Y[1] = 1;

                        tasks.Add(task);
                    }
                }
            }

            build.Tasks = tasks.ToArray();
            return build;
        }

        /// <summary>
        /// Gives up to two tasks over the same shown items: a best task coded +1 and a worst task
        /// coded -1, so one estimated value per item serves both. A side is skipped when Responses
        /// excludes it or when its choice is -1; if both are skipped, the list is empty.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTask(Task task)
        {
            List<BuildRespondent.Task> builds = new List<BuildRespondent.Task>();

            //Add best response task
            if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
            {
                BuildRespondent.Task best = new BuildRespondent.Task
                {
                    X = task.Items.Length.AllocateMatrix<double>(CodedParameterCount),
                    Y = new double[task.Items.Length]
                };

                for (int i = 0; i < task.Items.Length; i++)
                {
                    double[] c = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.None).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        best.X[i][j] = c[j];
                }

                // Y marks the row whose item equals Best; the other entries stay 0.
                best.Y[task.Items.IndexOf(r => r == task.Best)] = 1;

                builds.Add(best);
            }

            //Add worst response task
            if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
            {
                BuildRespondent.Task worst = new BuildRespondent.Task
                {
                    X = task.Items.Length.AllocateMatrix<double>(CodedParameterCount),
                    Y = new double[task.Items.Length]
                };

                for (int i = 0; i < task.Items.Length; i++)
                {
                    double[] c = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.None, -1).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        worst.X[i][j] = c[j];
                }

                worst.Y[task.Items.IndexOf(r => r == task.Worst)] = 1;

                builds.Add(worst);
            }

            return builds;
        }

        /// <summary>
        /// Adds the ordinary tasks, then a worst task with an extra all-zero anchor row at index
        /// Items.Length marked as chosen, which places the anchor below every shown item. Example:
        /// 4 shown items give 5 rows with Y[4] = 1. This worst task is added whatever Responses
        /// says.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskAllImportant(Task task)
        {
            List<BuildRespondent.Task> builds = new List<BuildRespondent.Task>();
            builds.AddRange(CodeTask(task));

            BuildRespondent.Task worst = new BuildRespondent.Task
            {
                X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount),
                Y = new double[task.Items.Length + 1]
            };

            for (int i = 0; i < task.Items.Length; i++)
            {
                double[] c = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.None, -1).ToArray();
                for (int j = 0; j < CodedParameterCount; j++)
                    worst.X[i][j] = c[j];
            }
            worst.Y[task.Items.Length] = 1;

            builds.Add(worst);
            return builds;
        }

        /// <summary>
        /// Like CodeTask, except that each task gets an extra all-zero anchor row that is never
        /// chosen. The chosen best item therefore beats the anchor, and the chosen worst item falls
        /// below it.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskSomeImportant(Task task)
        {
            List<BuildRespondent.Task> builds = new List<BuildRespondent.Task>();

            //Add best response task
            if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
            {
                BuildRespondent.Task best = new BuildRespondent.Task
                {
                    X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount),
                    Y = new double[task.Items.Length + 1]
                };

                for (int i = 0; i < task.Items.Length; i++)
                {
                    double[] c = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.None).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        best.X[i][j] = c[j];
                }

                best.Y[task.Items.IndexOf(r => r == task.Best)] = 1;

                builds.Add(best);
            }

            //Add worst response task
            if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
            {
                BuildRespondent.Task worst = new BuildRespondent.Task
                {
                    X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount),
                    Y = new double[task.Items.Length + 1]
                };

                for (int i = 0; i < task.Items.Length; i++)
                {
                    double[] c = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.None, -1).ToArray();
                    for (int j = 0; j < CodedParameterCount; j++)
                        worst.X[i][j] = c[j];
                }

                worst.Y[task.Items.IndexOf(r => r == task.Worst)] = 1;

                builds.Add(worst);
            }

            return builds;
        }

        /// <summary>
        /// Adds the ordinary tasks, then an extra task with the anchor row chosen as best, which
        /// places the anchor above every shown item.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskNoneImportant(Task task)
        {
            List<BuildRespondent.Task> builds = new List<BuildRespondent.Task>();
            builds.AddRange(CodeTask(task));

            BuildRespondent.Task worst = new BuildRespondent.Task
            {
                X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount),
                Y = new double[task.Items.Length + 1]
            };

            for (int i = 0; i < task.Items.Length; i++)
            {
                // Coded +1 as in a best task, not -1, because here the anchor is picked as best.
                double[] c = Code(ItemCount, task.Items[i], AnchorMethod != AnchorMethod.None).ToArray();
                for (int j = 0; j < CodedParameterCount; j++)
                    worst.X[i][j] = c[j];
            }
            worst.Y[task.Items.Length] = 1;

            builds.Add(worst);
            return builds;
        }

        /// <summary>
        /// Builds one dummy-coded row. Its length matches CodedParameterCount only when anchor
        /// agrees with the instance's anchor setting.
        /// </summary>
        private static IEnumerable<double> Code(int itemcount, int item, bool anchor, double code = 1)
        {
            double[] codes = new double[anchor ? itemcount : (itemcount - 1)];

            // Without an anchor, item itemcount - 1 falls outside the array and stays all zeros.
            // Example: itemcount 4 gives [0,0,0] for item 3 and [0,-1,0] for item 1 with code -1.
            if (item < codes.Length)
                codes[item] = code;

            return codes;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
