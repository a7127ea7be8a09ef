/*
 * Writes MaxDiff answers to CSV in long format, with one row per item shown in each task. Each row
 * holds the respondent ID, the 1-based set number, the 1-based position in the set, the 1-based
 * item number and a response code: 1 for best, -1 for worst and 0 otherwise. Create opens a UTF-8
 * writer and writes the header at once. AddRespondent is then called once per respondent,
 * GetReport reads the running counters, and Close or Dispose releases the writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using BRASATEC;
using BRASATEC.Data.IO;

namespace BRASATEC.Analysis.MaxDiff
{
    public class CSVChoiceFileExport : IDisposable
    {
        /// <summary>
        /// Close sets this to null, so Close, Dispose and the finalizer can each run without
        /// closing the writer twice.
        /// </summary>
        private StreamWriter writer;
        public int ItemCount { get; private set; }

        /// <summary>
        /// Counts original tasks, not rows: a respondent with 12 tasks of 4 items adds 12 here and
        /// writes 48 rows.
        /// </summary>
        private int iTasksWritten;
        private int iRespondentsWritten;

        private CultureInfo locale;

        private CSVChoiceFileExport() { }
        ~CSVChoiceFileExport()
        {
            try { this.Close(); }
            catch (Exception) { }
        }
        public static CSVChoiceFileExport Create(string filename, int itemcount, CultureInfo locale)
        {
            CSVChoiceFileExport result = new CSVChoiceFileExport();
            // The file overload writes UTF-8 and overwrites any existing file.
            result.writer = new StreamWriter(filename, false, Encoding.UTF8);
            result.ItemCount = itemcount;
            result.locale = locale;
            result.WriteHeader();
            return result;
        }
        public static CSVChoiceFileExport Create(Stream stream, int itemcount, CultureInfo locale)
        {
            CSVChoiceFileExport result = new CSVChoiceFileExport();
            // The leaveOpen argument is true, so closing this exporter flushes and releases the
            // writer but leaves the caller's stream open.
            result.writer = new StreamWriter(stream, Encoding.UTF8, 1024, true);
            result.ItemCount = itemcount;
            result.locale = locale;
            result.WriteHeader();
            return result;
        }
        private void WriteHeader()
        {
            // The column order must match the order in which AddRespondent builds each row.
            string[] FieldNames = { "ID", "Set", "Position", "Item", "Response" };
            writer.WriteLine(CSVFile.FormatLine(FieldNames, locale, true));
        }
        /// <summary>
        /// A respondent with no tasks, or any exception, sets strResults to the reason and returns
        /// false without advancing the counters. Rows written before an exception stay in the file.
        /// On success strResults is left untouched.
        /// </summary>
        public bool AddRespondent(Respondent resp, ref string strResults)
        {
            try
            {
                if (resp.Tasks.Length > 0)
                {
                    for (int iTask = 0; iTask < resp.Tasks.Count(); iTask++)
                    {
                        Task task = resp.Tasks[iTask];
                        for (int i = 0; i < task.Items.Count(); i++)
                        {
                            List<string> strItems = new List<string>();
                            strItems.AddRange(new string[] { resp.ID, (iTask + 1).ToString() });
                            strItems.Add((i + 1).ToString());
                            // Task item indexes are zero-based and are written 1-based, so item 0
                            // appears as "1".
                            strItems.Add((task.Items[i] + 1).ToString());
                            // Best is tested first, so an item recorded as both best and worst is
                            // coded 1.
                            if (task.Best == task.Items[i])
                                strItems.Add("1");
                            else if (task.Worst == task.Items[i])
                                strItems.Add("-1");
                            else
                                strItems.Add("0");

                            writer.WriteLine(CSVFile.FormatLine(strItems, locale, true));
                        }
                    }
                    iTasksWritten += resp.Tasks.Length;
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
        /// <summary>
        /// The success message is appended to strResults, while each failure message replaces it.
        /// </summary>
        public bool GetReport(ref int iNumRespondentsBuilt, ref int iTotalTasks, ref string strResults)
        {
            try
            {
                iNumRespondentsBuilt = iRespondentsWritten;
                iTotalTasks = iTasksWritten;
                if (iRespondentsWritten > 0 && iTasksWritten > 0)
                {
                    strResults += String.Format("\nThe file was exported successfully with {0} respondents.\n", iRespondentsWritten);
                }
                else if (iRespondentsWritten == 0) strResults = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
                else if (iTasksWritten == 0) strResults = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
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

        #region IDisposable

        public void Dispose()
        {
            this.Close();
        }

        #endregion
    }
}
