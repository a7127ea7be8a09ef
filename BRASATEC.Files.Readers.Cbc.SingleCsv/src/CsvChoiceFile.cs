/*
 * Reads a conjoint choice CSV in which each record is one concept of one task for one respondent,
 * and rebuilds respondents with their choice tasks. Each record is parsed into a
 * CsvChoiceFileLine. ReadNextRespondent collects consecutive records that share a respondent id,
 * keeping the first record of the next respondent in _lastLine as a lookahead. ConvertToTaskList
 * then splits those records into tasks. Static helpers open the file on their own to probe for
 * none concepts, for the response type and for each attribute's level count and coding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.Cbc.SingleCsv
{
    /// <summary>
    /// One row per concept per task per respondent with an optional header
    /// </summary>
    public class CsvChoiceFile: ICbcDataFile, IDisposable
    {
        #region Members

        /// <summary>
        /// Set to null by Close or Dispose, after which ReadNextRespondent throws instead of
        /// reading.
        /// </summary>
        private NumericCsvFileReader _reader;
        /// <summary>
        /// Lookahead record: the record that ended the previous respondent, so it can start the
        /// next one. Null means no record is pending.
        /// </summary>
        private string[] _lastLine;
        private readonly string _filename = string.Empty;
        /// <summary>
        /// Header labels left after removing the first three and the last, so one label per
        /// attribute column. Empty when the reader reports no labels.
        /// </summary>
        private readonly List<string> _attributeLabels = new List<string>();
        #endregion

        #region Constructor

        public CsvChoiceFile(string fileName, CultureInfo locale)
        {
            _filename = fileName;
            _reader = new NumericCsvFileReader(fileName, locale, new int[1]);

            // Should be Respondent, Task, Concept, variable number of attributes, and Response
            string[] labels = _reader.ColumnLabels;

            // Check for labels
            if (labels != null)
            {
                _attributeLabels.Clear();
                _attributeLabels.AddRange(labels);
                // With a header such as Resp,Task,Concept,A,B,Choice, the list becomes A,B after
                // both removals.
                _attributeLabels.RemoveRange(0, 3); // Remove three beginning labels
                _attributeLabels.RemoveAt(_attributeLabels.Count - 1); // Remove last label
            }
        }

        #endregion

        #region ICbcDataFile Members

        /// <summary>
        /// Safe to call more than once, because the reader is released only while non-null.
        /// </summary>
        public void Close()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        /// <summary>
        /// Clearing the lookahead matters: without it, the first respondent after a rewind would
        /// start with a stale record from before the seek.
        /// </summary>
        public void SeekToBegin()
        {
            _reader.SeekToBegin();
            _lastLine = null;
        }

        /// <summary>
        /// Returns null once no records remain. Records are grouped only while they are adjacent,
        /// so a respondent id that reappears later in the file comes back as a separate respondent.
        /// </summary>
        public CbcRespondent ReadNextRespondent()
        {
            // Need to throw exception so the calling process will know that there is an error
            if (_reader == null)
            {
                throw new Exception("The file has not been opened.");
            }
                
            CbcRespondent respondent = null;
            try
            {
                List<CsvChoiceFileLine> rows = new List<CsvChoiceFileLine>();
                // Check if the last line read was the beginning of a new row
                if (_lastLine != null && _lastLine.Length > 0)
                {
                    // Starts this respondent with the record that ended the previous call.
                    rows.Add(CsvChoiceFileLine.Create(_lastLine));
                }

                while (true)
                {
                    _lastLine = _reader.ReadRecord();
                    // Check if end of file, return if there are rows in the respondent
                    if (_lastLine == null || _lastLine.Length == 0)
                    {
                        // The null or empty record stays in _lastLine, so the next call adds
                        // nothing from it and returns null if the reader still has no records.
                        break;
                    }

                    CsvChoiceFileLine line = CsvChoiceFileLine.Create(_lastLine);
                    // Check if new respondent
                    if (rows.Count >= 1 && rows[0].Respondent != line.Respondent)
                    {
                        break; // Leave the _lastLine for next time
                    }

                    // Must be (rows == 0) or (rows > 0 and line.Respondent == rows[0].Respondent)
                    rows.Add(line);
                }

                if (rows.Count > 0)
                {
                    respondent = CbcRespondent.Create(rows[0].Respondent, ConvertToTaskList(rows));
                }
            }
            catch (Exception ex)
            {
                // Any parse or read failure is rethrown with the file name and the reader's
                // current line, and the original exception's message is kept.
                throw new Exception(string.Format("Error in '{0}' on line {1}:\n{2}", _filename, _reader.Line, ex.Message));
            }
            return respondent;
        }

        /// <summary>
        /// Requires at least one row, since it reads design[0]. A task ends whenever the task
        /// number changes from the previous row. For example, task numbers 1,1,2,2,2 give two tasks
        /// with 2 and 3 concepts. Concepts keep file order and the Concept column is not consulted.
        /// </summary>
        List<CbcChoiceTask> ConvertToTaskList(List<CsvChoiceFileLine> design)
        {
            List<CbcChoiceTask> tasklist = new List<CbcChoiceTask>();
            List<double[]> concepts = new List<double[]>();
            List<double> responses = new List<double>();

            int currentTask = design[0].Task;
            for (int i = 0; i < design.Count; i++)
            {
                if (design[i].Task != currentTask)
                {
                    ConjointTask task = new ConjointTask();
                    // ToArray copies the list, so clearing concepts afterwards leaves the task's
                    // array intact.
                    task.Concepts = concepts.ToArray();
                    tasklist.Add(CbcChoiceTask.Create(task, responses));

                    concepts.Clear();
                    responses.Clear();
                    currentTask = design[i].Task;
                }
                concepts.Add(design[i].Attributes);
                responses.Add(design[i].Response);
            }

            // Flushes the last task, which the loop never closes because no later row changes the
            // task number.
            if (concepts.Count > 0)
            {
                ConjointTask task = new ConjointTask();
                task.Concepts = concepts.ToArray();
                tasklist.Add(CbcChoiceTask.Create(task, responses));
            }

            return tasklist;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Does the same as Close but disposes the reader, so using blocks release the file.
        /// </summary>
        public void Dispose()
        {
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
        }

        #endregion

        #region Static Methods
        /// <summary>
        /// Only the first respondent is inspected. NotPresent is returned as soon as one of its
        /// tasks lacks a none concept. A missing file, an empty file or any exception falls through
        /// to Present, and the exception text is written to Trace.
        /// </summary>
        public static CbcChoiceTaskNoneOption GetQuickNoneOption(string strFile, CultureInfo locale)
        {
            try
            {
                if (File.Exists(strFile))
                {
                    using (CsvChoiceFile f = new CsvChoiceFile(strFile, locale))
                    {
                        CbcRespondent respondent = f.ReadNextRespondent();
                        if (respondent != null)
                        {
                            foreach (CbcChoiceTask task in respondent.Tasks)
                            {
                                if (!task.HasNoneConcept)
                                {
                                    return CbcChoiceTaskNoneOption.NotPresent;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return CbcChoiceTaskNoneOption.Present;
        }

        /// <summary>
        /// Scans at most the first 10 respondents, stopping early at end of file. Best-worst is
        /// tested before constant-sum on each task, so a task reporting both yields BestWorst. If
        /// nothing is found, including on a missing file or an exception, the result is PerTask.
        /// </summary>
        public static CbcChoiceTaskResponseType GetResponseType(string strFile, CultureInfo locale)
        {
            try
            {
                if (File.Exists(strFile))
                {
                    using (CsvChoiceFile f = new CsvChoiceFile(strFile, locale))
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            CbcRespondent respondent = f.ReadNextRespondent();
                            if (respondent == null)
                            {
                                break;
                            }
                            foreach (CbcChoiceTask task in respondent.Tasks)
                            {
                                if (task.HasBestWorstResponse)
                                {
                                    return CbcChoiceTaskResponseType.BestWorst;
                                }
                                if (task.HasConstantSumResponse)
                                {
                                    return CbcChoiceTaskResponseType.PerConcept;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return CbcChoiceTaskResponseType.PerTask;
        }

        /// <summary>
        /// Both arrays stay null when the file has no respondents. The attribute count comes from
        /// the first task of the first respondent, and every later task is indexed against those
        /// arrays.
        /// </summary>
        public static void BuildAttributeTable(string strFile, CultureInfo locale,
            ref int[] aiNumLevels, ref AttributeCodingMethod[] aenumCodings,
            ref string[] astrAttLabels)
        {
            int iAtts = 0;
            aiNumLevels = null;
            aenumCodings = null;
            using (CsvChoiceFile f = new CsvChoiceFile(strFile, locale))
            {
                if (f._attributeLabels.Count > 0)
                {
                    // Labels come only from the header, so they are null when the header gives
                    // none.
                    astrAttLabels = f._attributeLabels.ToArray();
                }
                else
                {
                    astrAttLabels = null;
                }

                // Set the number of levels in loop
                CbcRespondent respondent = f.ReadNextRespondent();
                while (respondent != null)
                {
                    if (iAtts == 0)
                    { // Set the variables first time through
                        iAtts = respondent.Tasks[0].NumAttributes;
                        aiNumLevels = new int[iAtts];
                        aenumCodings = new AttributeCodingMethod[iAtts];
                        for (int a = 0; a < iAtts; a++)
                        {
                            // Every attribute starts as PartWorth with 0 levels and can only move
                            // to Linear while scanning.
                            aenumCodings[a] = AttributeCodingMethod.PartWorth;
                        }
                    }

                    foreach (CbcChoiceTask task in respondent.Tasks)
                    {
                        for (int c = 0; c < task.NumConcepts; c++)
                        {
                            for (int a = 0; a < task.NumAttributes; a++)
                            {
                                // Pass by already determined linear attributes
                                if (aenumCodings[a] == AttributeCodingMethod.Linear) { continue; }

                                double dNumCheck = task.Concepts[c][a];
                                // A non-negative whole number is taken as a level index, and the
                                // level count is the largest value seen. For example, values 1, 3
                                // and 2 give 3 levels. The first negative or fractional value
                                // makes the attribute Linear for good.
                                if (dNumCheck >= 0 && dNumCheck % 1 == 0)
                                {
                                    aiNumLevels[a] = Math.Max(aiNumLevels[a], Convert.ToInt32(dNumCheck));
                                }
                                else
                                {
                                    aenumCodings[a] = AttributeCodingMethod.Linear;
                                    // Zero marks a Linear attribute as having no discrete levels.
                                    aiNumLevels[a] = 0;
                                }
                            }
                        }
                    }
                    respondent = f.ReadNextRespondent();
                }
            }

            // Find the coding variables with only one level
            bool all_metric = true;
            // This checks whether every attribute is PartWorth with at most one level. That
            // happens, for example, when all attribute cells are blank or 0.
            for (int j = 0; j < iAtts && all_metric; j++)
            {
                // A single attribute with more than one level or already Linear is enough to leave
                // the per-attribute path below in charge.
                if (aiNumLevels[j] > 1 || aenumCodings[j] != AttributeCodingMethod.PartWorth)
                {
                    all_metric = false;
                }
            }
            // If all attributes have been coded or assumed to be linear
            if (all_metric)
            {
                // In that case no attribute has levels to code, so all of them are treated as
                // Linear.
                for (int j = 0; j < iAtts; j++)
                {
                    // For example, three attributes whose values are all 0 or 1 end up Linear
                    // here, and their level counts stay as scanned.
                    aenumCodings[j] = AttributeCodingMethod.Linear;
                }
            }
            else
            { // Otherwise deal just with the one levels
                for (int j = 0; j < iAtts; j++)
                {
                    // Otherwise only attributes whose largest level is 1 become Linear, and their
                    // level count is reset to 0.
                    if (aiNumLevels[j] == 1)
                    {
                        // For example, level counts 3,1,0 give PartWorth, Linear with 0 levels,
                        // and PartWorth with 0 levels; only an exact count of 1 is changed.
                        aenumCodings[j] = AttributeCodingMethod.Linear;
                        aiNumLevels[j] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the ref overload and passes only the level counts and codings into a new
        /// AttributeModel.
        /// </summary>
        public static IAttributeModel BuildAttributeTable(string strFile, CultureInfo locale)
        {
            int[] aiNumLevels = null;
            AttributeCodingMethod[] aenumCodings = null;
            string[] astrAttLabels = null; // array of names for attributes;

            BuildAttributeTable(strFile, locale, ref aiNumLevels, ref aenumCodings, ref astrAttLabels);
            return new AttributeModel(aiNumLevels, null, null, null, null, aenumCodings, null);
        }
        #endregion
    }

    #region Internal Class
    /// <summary>
    /// One parsed record: respondent id, task number, concept number, one value per attribute
    /// column and the response.
    /// </summary>
    internal class CsvChoiceFileLine
    {
        public string Respondent = string.Empty;
        public int Task = -1;
        public int Concept = -1;
        public double[] Attributes;
        public double Response;

        /// <summary>
        /// Expects at least five tokens: respondent, task, concept, one or more attributes and the
        /// response, so attributes take tokens.Length - 4 slots. For example, tokens 7,2,1,3,,1
        /// give Respondent "7", Task 2, Concept 1, Attributes [3, 0] and Response 1.
        /// </summary>
        public static CsvChoiceFileLine Create(string[] tokens)
        {
            if (tokens == null)
            {
                return null;
            }
            if (tokens.Length < 5)
            {
                throw new Exception("There are not enough tokens to create a task.");
            }

            CsvChoiceFileLine line = new CsvChoiceFileLine();
            try
            {
                int ithTok = 0;
                line.Respondent = tokens[ithTok++];
                line.Task = Convert.ToInt32(tokens[ithTok++]);
                line.Concept = Convert.ToInt32(tokens[ithTok++]);

                line.Attributes = new double[tokens.Length - 4];
                for (int i = 0; i < (tokens.Length - 4); i++)
                { // Read the remainder
                    // Allow blank cells for 1=none of the above options
                    if (!string.IsNullOrWhiteSpace(tokens[ithTok]))
                    {
                        // A blank cell is skipped, so that attribute keeps the array default of 0.
                        line.Attributes[i] = Convert.ToDouble(tokens[ithTok]);
                    }
                    ithTok++;
                }

                // Allow blank cells for 1=none of the above options
                if (!string.IsNullOrWhiteSpace(tokens[ithTok]))
                {
                    // A blank response cell leaves Response at 0.
                    line.Response = Convert.ToDouble(tokens[ithTok]);
                }

                ithTok++;

                if (ithTok != tokens.Length)
                {
                    throw new Exception();
                }
            }
            catch
            {
                // Conversion errors are replaced by this generic message, which ReadNextRespondent
                // then prefixes with file and line.
                throw new Exception("There was an error parsing a line.");
            }
            return line;
        }
    }
    #endregion
}
