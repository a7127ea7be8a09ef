/*
 * Parses the legacy token-based choice format into CBCRespondent objects, one respondent per call.
 * Open creates the token reader and uses the file extension to choose between per-concept (.chs)
 * and per-task (.cho) parsing. ReadNextRespondent validates each token in file order. It fixes the
 * attribute count and none option from the first respondent and throws, with line and token
 * position, when a later respondent differs. GetSummary and the static helpers open or rewind a
 * file and call ReadNextRespondent until it returns false, collecting counts, the none option, an
 * attribute table or a task list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using BRASATEC.Application;
using BRASATEC.Data.IO;
using BRASATEC.Data.Conjoint;
using static BRASATEC.Data.CBC.CBCData;

namespace BRASATEC.Data.CBC
{
    public class LegacyChoiceFileReader : BRASATEC.Data.CBC.ICBCDataFile, IDisposable
    {
        private string _filename = string.Empty;

        private TokenFileReader _datafile = null;
        public bool IsOpen { get { return _datafile != null; } }
        /// <summary>
        /// Set once in Open from the extension; true selects the branch where each concept row ends
        /// with its own response value.
        /// </summary>
        private bool _constantSum = false;
        /// <summary>
        /// Stays NotPresent until the first respondent is read. After that, every later
        /// respondent's none code must map to the same value.
        /// </summary>
        public ChoiceTaskNoneOption NoneOption { get; private set; }
        /// <summary>
        /// Zero means no respondent has fixed the attribute count yet; every task's concept rows
        /// use this many columns.
        /// </summary>
        private int _numAttributes = 0;

        private LegacyChoiceFileReader()
        {
            this.NoneOption = ChoiceTaskNoneOption.NotPresent;
        }

        /// <summary>
        /// The response type, and so the parsing layout, depends only on the extension. A .chs file
        /// is parsed per concept even if its content is laid out per task.
        /// </summary>
        public static LegacyChoiceFileReader Open(string strFile)
        {
            LegacyChoiceFileReader reader = new LegacyChoiceFileReader() { _filename = strFile, _datafile = TokenFileReader.Open(strFile) };
            reader._constantSum = (GetResponseType(reader._filename) == ChoiceTaskResponseType.PerConcept);
            return reader;
        }

        #region ICBCDataFile Members

        public void Close()
        {
            if (_datafile != null)
            {
                _datafile.Close();
                _datafile = null;
            }
        }

        /// <summary>
        /// Only the token position is rewound; _numAttributes and NoneOption keep their values, so
        /// a second pass is checked against the first.
        /// </summary>
        public void SeekToBegin()
        {
            _datafile.SeekToBegin();
        }

        /// <summary>
        /// Token order per respondent: ID, demographic count, attribute count, task count, none
        /// code, the demographics, then each task. Returns false when the reader is closed or no
        /// token is left where an ID should start. Any malformed token throws.
        /// </summary>
        public bool ReadNextRespondent(out CBCRespondent resp)
        {
            if (_datafile == null)
            {
                resp = null;
                return false;
            }

            // Assigned before the end-of-data check, so at end of file the caller gets false
            // together with an empty, non-null respondent.
            resp = new CBCRespondent();

            string strNum = _datafile.GetNextToken();
            if (strNum == null)
            {
                return false;
            }
            if (!strNum.IsPositiveInteger())
            {
                throw new Exception(string.Format("The respondent number {0} on line {1}, position {2} is not valid.", strNum, _datafile.Line, _datafile.Token));
            }
            resp.ID = strNum;

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw new Exception(string.Format("The number of demographics {0} on line {1}, position {2} is not valid.", strNum, _datafile.Line, _datafile.Token));
            }
            // Sizes Demographics from the count; when the count is above zero the array is
            // replaced by the parsed values below.
            resp.Demographics = new double[Convert.ToInt32(strNum)];

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw new Exception(string.Format("The number of attributes {0} on line {1}, position {2} is not valid.", strNum, _datafile.Line, _datafile.Token));
            }
            // A declared count of 0 leaves _numAttributes at zero, so the next respondent is again
            // treated as the first and can set a new count and none option.
            bool first = false;
            if (_numAttributes == 0)
            {
                _numAttributes = Convert.ToInt32(strNum);
                first = true;
            }
            else
            {
                if (Convert.ToInt32(strNum) != _numAttributes)
                {
                    throw new Exception(string.Format("The number of attributes {0} on line {1}, position {2} does not match the previous respondents.", strNum, _datafile.Line, _datafile.Token));
                }
            }

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw new Exception(string.Format("The number of tasks {0} on line {1}, position {2} is not valid.", strNum, _datafile.Line, _datafile.Token));
            }
            int numTasks = Convert.ToInt32(strNum);

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw new Exception(string.Format("The none option {0} on line {1}, position {2} is not valid.", strNum, _datafile.Line, _datafile.Token));
            }
            // Code 1 maps to Present and 2 to DualResponse; 0 and any other value leave
            // NotPresent.
            ChoiceTaskNoneOption thisNone = ChoiceTaskNoneOption.NotPresent;
            switch (Convert.ToInt32(strNum))
            {
                case 1: thisNone = ChoiceTaskNoneOption.Present; break;
                case 2: thisNone = ChoiceTaskNoneOption.DualResponse; break;
                case 0: break;
            }
            if (first)
            {
                this.NoneOption = thisNone;
            }
            else
            {
                if (this.NoneOption != thisNone)
                {
                    throw new Exception(string.Format("The none option ({0}) on line {1}, position {2} does not match the previous respondents.", strNum, _datafile.Line, _datafile.Token));
                }
            }

            if (resp.DemographicCount > 0)
            {
                List<double> listDems = new List<double>();
                for (int i = 0; i < resp.DemographicCount; i++)
                {
                    string strDem = _datafile.GetNextToken();
                    if (!strDem.IsNumber(CultureInfo.InvariantCulture, false))
                    {
                        throw new Exception(string.Format("The demographic ({0}) on line {1}, position {2} is not valid.", strDem, _datafile.Line, _datafile.Token));
                    }
                    listDems.Add(Convert.ToDouble(strDem, System.Globalization.CultureInfo.InvariantCulture));
                }
                resp.Demographics = listDems.ToArray();
            }

            for (int i = 0; i < numTasks; i++)
            {
                string strConcepts = _datafile.GetNextToken();
                if (!strConcepts.IsIntegerGreaterThanZero())
                {
                    throw new Exception(string.Format("The number of concepts ({0}) on line {1}, position {2} is not valid.", strConcepts, _datafile.Line, _datafile.Token));
                }
                int numConcepts = Convert.ToInt32(strConcepts);
                ChoiceTask task = new ChoiceTask();

                // Per-concept layout: a concept count, then for each concept its attribute values
                // followed by one response value. No pick count, time or dual answer is read,
                // whatever the none option.
                if (_constantSum)
                {
                    task.Concepts = new double[numConcepts, _numAttributes];
                    task.Responses = new double[numConcepts];

                    for (int j = 0; j < numConcepts; j++)
                    {
                        for (int k = 0; k < _numAttributes; k++)
                        {
                            string strLevel = _datafile.GetNextToken();
                            if (!strLevel.IsNumber(CultureInfo.InvariantCulture, false))
                            {
                                throw new Exception(string.Format("The value {0} on line {1}, position {2} is not valid.", strLevel, _datafile.Line, _datafile.Token));
                            }
                            task[j, k] = Convert.ToDouble(strLevel, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        string strResp = _datafile.GetNextToken();
                        if (!strResp.IsNumber(CultureInfo.InvariantCulture, false))
                        {
                            throw new Exception(string.Format("The response {0} on line {1}, position {2} is not valid.", strResp, _datafile.Line, _datafile.Token));
                        }
                        task.Responses[j] = Convert.ToDouble(strResp, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // With a none concept present, the arrays get one extra row. That row keeps
                    // zero attribute values and stands for choosing none.
                    switch (this.NoneOption)
                    {
                        case ChoiceTaskNoneOption.NotPresent:
                        case ChoiceTaskNoneOption.DualResponse:
                            task.Concepts = new double[numConcepts, _numAttributes];
                            task.Responses = new double[numConcepts];
                            break;
                        case ChoiceTaskNoneOption.Present:
                            task.Concepts = new double[numConcepts + 1, _numAttributes];
                            task.Responses = new double[numConcepts + 1];
                            break;
                    }

                    // Only the first pick is stored; later picks are skipped further down.
                    string strNumPicks = _datafile.GetNextToken();
                    if (!strNumPicks.IsPositiveInteger())
                    {
                        throw new Exception(string.Format("The number of responses {0} on line {1}, position {2} is not valid.", strNumPicks, _datafile.Line, _datafile.Token));
                    }
                    int numPicks = Convert.ToInt32(strNumPicks);

                    for (int j = 0; j < numConcepts; j++)
                    {
                        for (int k = 0; k < _numAttributes; k++)
                        {
                            string strLevel = _datafile.GetNextToken();
                            if (!strLevel.IsNumber(CultureInfo.InvariantCulture, false))
                            {
                                throw new Exception(string.Format("The value {0} on line {1}, position {2} is not valid.", strLevel, _datafile.Line, _datafile.Token));
                            }
                            task[j, k] = Convert.ToDouble(strLevel, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    string strResp = _datafile.GetNextToken();
                    if (!strResp.IsPositiveInteger())
                    {
                        throw new Exception(string.Format("The response {0} on line {1}, position {2} is not valid.", strResp, _datafile.Line, _datafile.Token));
                    }
                    // The response is a 1-based concept index. For example, 2 sets Responses[1] to
                    // 1.0, and every other entry stays 0.
                    int iRespTo = Convert.ToInt32(strResp);
                    switch (this.NoneOption)
                    {
                        case ChoiceTaskNoneOption.NotPresent:
                        case ChoiceTaskNoneOption.DualResponse:
                            // A response below 1 that passes the check marks nothing, so the task
                            // records no pick. Only values above the concept count throw.
                            if ((iRespTo >= 1) && (iRespTo <= numConcepts))
                            {
                                task.Responses[iRespTo - 1] = 1.0;
                            }
                            else
                            {
                                if (iRespTo > numConcepts)
                                {
                                    throw new Exception(string.Format("The response {0} on line {1}, position {2} is not valid.", strResp, _datafile.Line, _datafile.Token));
                                }
                            }
                            break;
                        case ChoiceTaskNoneOption.Present:
                            // The extra none row is reachable here. With 3 concepts, a response of
                            // 4 sets Responses[3], the none row.
                            if ((iRespTo >= 1) && (iRespTo <= (numConcepts + 1)))
                            {
                                task.Responses[iRespTo - 1] = 1.0;
                            }
                            else
                            {
                                if (iRespTo > (numConcepts + 1))
                                {
                                    throw new Exception(string.Format("The response {0} on line {1}, position {2} is not valid.", strResp, _datafile.Line, _datafile.Token));
                                }
                            }
                            break;
                    }

                    string strTime = _datafile.GetNextToken();
                    if (!strTime.IsNumber(CultureInfo.InvariantCulture, false))
                    {
                        throw new Exception(string.Format("The time {0} on line {1}, position {2} is not valid.", strTime, _datafile.Line, _datafile.Token));
                    }
                    task.ResponseTime = Convert.ToInt32(strTime, CultureInfo.InvariantCulture);

                    // Each extra pick is a response/time token pair that is discarded. For
                    // example, 3 picks skip 2 pairs, which is 4 tokens.
                    for (int j = 1; j < numPicks; j++)
                    {
                        _datafile.GetNextToken();
                        _datafile.GetNextToken();
                    }

                    // Dual-response tasks add a none answer code and its time after the picks.
                    // File codes 0, 1 and 2 map to Missing, WouldChoose and WouldNotChoose.
                    if (this.NoneOption == ChoiceTaskNoneOption.DualResponse)
                    {
                        string strNoneResp = _datafile.GetNextToken();
                        switch (strNoneResp)
                        {
                            case "0": task.DualResponseChoice = DualNoneResponse.Missing; break;
                            case "1": task.DualResponseChoice = DualNoneResponse.WouldChoose; break;
                            case "2": task.DualResponseChoice = DualNoneResponse.WouldNotChoose; break;
                            default:
                                throw new Exception(string.Format("The dual none response {0} on line {1}, position {2} is not valid.", strNoneResp, _datafile.Line, _datafile.Token));
                        }
                        string strNoneTime = _datafile.GetNextToken();
                        if (!strNoneTime.IsNumber(CultureInfo.InvariantCulture, false))
                        {
                            throw new Exception(string.Format("The dual resposne time {0} on line {1}, position {2} is not valid.", strNoneTime, _datafile.Line, _datafile.Token));
                        }
                        task.DualResponseTime = Convert.ToInt32(strNoneTime, CultureInfo.InvariantCulture);
                    }
                }

                // Tasks are added in file order, so task index t matches the t-th task in the
                // file.
                resp.AddTask(task);
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Rewinds and reads every respondent to build a text report; a cancel request stops the
        /// loop after the current respondent.
        /// </summary>
        public string GetSummary(IProgressMeter progress)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("Analysis of '{0}'", this._filename);
            builder.AppendLine();

            try
            {
                if (progress != null)
                {
                    progress.EnableVisualProgress(false);
                    progress.EnableCancel(true);
                    progress.Begin();
                }

                int count = 0;
                int countTasks = 0;
                int countConcepts = 0;
                int countAttributes = 0;

                this.SeekToBegin();
                CBCRespondent resp = new CBCRespondent();
                // The initial respondent is replaced by each call, which creates a fresh one.
                while (this.ReadNextRespondent(out resp))
                {
                    countTasks += resp.TaskCount;
                    foreach (ChoiceTask task in resp.Tasks)
                    {
                        countConcepts += task.NumConcepts;
                    }
                    if (resp.TaskCount > 0)
                    {
                        // Adds the first task's attribute count once per respondent; the average
                        // below divides this sum by the respondent count.
                        countAttributes += resp.Tasks[0].NumAttributes;
                    }

                    count++;
                    if ((progress != null) && progress.CheckForCancel())
                    {
                        break;
                    }
                }

                // CheckForCancel is asked again, so the report shows only the canceled notice
                // whenever cancel is set.
                if ((progress != null) && progress.CheckForCancel())
                {
                    builder.AppendLine("**Canceled.");
                }
                else
                {
                    if (count == 0)
                    {
                        builder.AppendLine("No respondents could be read.  Please check the data file is valid.");
                    }
                    else
                    {
                        builder.AppendFormat("\tNumber of respondents: {0}", count);
                        builder.AppendLine();

                        builder.AppendFormat("\tTotal number of tasks: {0}", countTasks);
                        builder.AppendLine();

                        if (countTasks > 0)
                        {
                            // For example, 10 respondents with 120 tasks give 12.
                            double avgTasksPerResp = ((double)countTasks) / ((double)count);
                            builder.AppendFormat("\tAverage tasks per respondent: {0}", avgTasksPerResp);
                            builder.AppendLine();
                        }

                        if ((countTasks > 0) && (countConcepts > 0))
                        {
                            double avgConceptsPerTask = ((double)countConcepts) / ((double)countTasks);
                            builder.AppendFormat("\tAverage concepts per task: {0}", avgConceptsPerTask);
                            builder.AppendLine();
                        }

                        if (countAttributes > 0)
                        {
                            // For example, 10 respondents whose first tasks each have 5 attributes
                            // sum to 50, giving 5.
                            double avgAttribsPerConcept = ((double)countAttributes) / ((count * 1.0));
                            builder.AppendFormat("\tAverage attributes per concept: {0}", avgAttribsPerConcept);
                            builder.AppendLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse error ends the report with this message; the counts gathered so far are
                // not written.
                builder.AppendFormat("**Error: The data file could not be read, or the file is not a valid data file.  More Info: {0}", ex.Message);
                builder.AppendLine();
            }
            finally
            {
                // End runs even after an exception, pairing with Begin above.
                if (progress != null)
                {
                    progress.End();
                }
            }

            return builder.ToString();
        }

        public void Dispose()
        {
            this.Close();
        }

        public static readonly string FileFilter = "Choice Data (*.cho;*.chs)|*.cho;*.chs";
        public static readonly string ChoFileFilter = "Choice Data (*.cho)|*.cho";
        public static readonly string ChoFileExtension = ".cho";
        public static readonly string ChsFileExtension = ".chs";

        /// <summary>
        /// The extension test ignores case, so ".CHS" also gives PerConcept; any other name,
        /// including ".cho", gives PerTask.
        /// </summary>
        public static ChoiceTaskResponseType GetResponseType(string strFile)
        {
            if (strFile.EndsWith(ChsFileExtension, true, null))
            {
                return BRASATEC.Data.CBC.ChoiceTaskResponseType.PerConcept;
            }

            return BRASATEC.Data.CBC.ChoiceTaskResponseType.PerTask;
        }

        public static bool HasLegacyChoiceFileExtension(string strFile)
        {
            if (strFile.EndsWith(ChsFileExtension, true, null))
            {
                return true;
            }
            if (strFile.EndsWith(ChoFileExtension, true, null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads only the first respondent, which is enough because NoneOption is set from it. A
        /// missing file, another extension or any exception gives NotPresent.
        /// </summary>
        public static ChoiceTaskNoneOption GetQuickNoneOption(string strFile)
        {
            try
            {
                if (File.Exists(strFile))
                {
                    if (HasLegacyChoiceFileExtension(strFile))
                    {
                        using (LegacyChoiceFileReader reader = LegacyChoiceFileReader.Open(strFile))
                        {
                            CBCRespondent resp = new CBCRespondent();
                            reader.ReadNextRespondent(out resp);
                            return reader.NoneOption;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return ChoiceTaskNoneOption.NotPresent;
        }


        /// <summary>
        /// Scans every respondent to infer each attribute's level count and coding. Whole-number
        /// values keep the attribute Dummy with its largest value as the level count; any
        /// fractional value makes it Linear with 0 levels.
        /// </summary>
        public static void BuildAttributeTable(string strFile, ref int[] aiNumLevels, ref AttributeCodingMethod[] aenumCodings)
        {
            int iAttributeCount = 0;
            // Whatever the caller passed in is discarded; the arrays are created from the first
            // respondent's first task.
            aiNumLevels = null;
            aenumCodings = null;

            using (LegacyChoiceFileReader reader = LegacyChoiceFileReader.Open(strFile))
            {
                CBCRespondent resp = null;
                while (reader.ReadNextRespondent(out resp))
                {
                    if (iAttributeCount == 0)
                    {
                        iAttributeCount = resp.Tasks[0].NumAttributes;
                        aiNumLevels = new int[iAttributeCount];
                        aenumCodings = new AttributeCodingMethod[iAttributeCount];
                        for (int i = 0; i < iAttributeCount; i++)
                        {
                            aenumCodings[i] = AttributeCodingMethod.Dummy;
                        }
                    }

                    foreach (ChoiceTask task in resp.Tasks)
                    {
                        for (int i = 0; i < task.NumConcepts; i++)
                        {
                            for (int j = 0; j < task.NumAttributes; j++)
                            {
                                // Linear is final: once an attribute turns Linear, its later
                                // values are not examined.
                                if (aenumCodings[j] != AttributeCodingMethod.Linear)
                                {
                                    double d = task[i, j];
                                    // For example, values 1, 3 and 2 give 3 levels, while a single
                                    // 2.5 switches the attribute to Linear.
                                    if (d % 1 == 0)
                                    {
                                        aiNumLevels[j] = Math.Max(aiNumLevels[j], Convert.ToInt32(d));
                                    }
                                    else
                                    {
                                        aenumCodings[j] = BRASATEC.Data.Conjoint.AttributeCodingMethod.Linear;
                                        aiNumLevels[j] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When no attribute has more than one level and all are still Dummy, both arrays are
            // reinitialized with 0 and Linear.
            bool bAllClear = true;
            for (int i = 0; (i < iAttributeCount) && bAllClear; i++)
            {
                if ((aiNumLevels[i] > 1) || (aenumCodings[i] != BRASATEC.Data.Conjoint.AttributeCodingMethod.Dummy))
                {
                    bAllClear = false;
                }

            }

            if (bAllClear)
            {
                aiNumLevels.Initialize(0);
                aenumCodings.Initialize(AttributeCodingMethod.Linear);
            }
        }

        /// <summary>
        /// Same inference as the ref overload, wrapped into an attribute model with the remaining
        /// Create arguments null.
        /// </summary>
        public static IAttributeModel BuildAttributeTable(string strFile)
        {
            int iAttributeCount = 0;
            int[] aiNumLevels = null;
            AttributeCodingMethod[] aenumCodings = null;

            using (LegacyChoiceFileReader reader = LegacyChoiceFileReader.Open(strFile))
            {
                CBCRespondent resp = null;
                while (reader.ReadNextRespondent(out resp))
                {
                    if (iAttributeCount == 0)
                    {
                        iAttributeCount = resp.Tasks[0].NumAttributes;
                        aiNumLevels = new int[iAttributeCount];
                        aenumCodings = new AttributeCodingMethod[iAttributeCount];
                        for (int i = 0; i < iAttributeCount; i++)
                        {
                            aenumCodings[i] = AttributeCodingMethod.Dummy;
                        }
                    }

                    foreach (ChoiceTask task in resp.Tasks)
                    {
                        for (int i = 0; i < task.NumConcepts; i++)
                        {
                            for (int j = 0; j < task.NumAttributes; j++)
                            {
                                if (aenumCodings[j] != AttributeCodingMethod.Linear)
                                {
                                    double d = task[i, j];
                                    if (d % 1 == 0)
                                    {
                                        aiNumLevels[j] = Math.Max(aiNumLevels[j], Convert.ToInt32(d));
                                    }
                                    else
                                    {
                                        aenumCodings[j] = AttributeCodingMethod.Linear;
                                        aiNumLevels[j] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            bool bAllClear = true;
            for (int i = 0; (i < iAttributeCount) && bAllClear; i++)
            {
                if ((aiNumLevels[i] > 1) || (aenumCodings[i] != BRASATEC.Data.Conjoint.AttributeCodingMethod.Dummy))
                {
                    bAllClear = false;
                }

            }

            if (bAllClear)
            {
                aiNumLevels.Initialize(0);
                aenumCodings.Initialize(AttributeCodingMethod.Linear);
            }

            return AttributeModel.Create(aiNumLevels, null, aenumCodings, null, null, null);
        }

        /// <summary>
        /// Produces one entry per task position, up to the largest task count of any respondent,
        /// each labelled, Random and included.
        /// </summary>
        public static IEnumerable<ChoiceTaskListItem> BuildTaskList(string strFile)
        {
            List<ChoiceTaskListItem> items = new List<ChoiceTaskListItem>();
            using (LegacyChoiceFileReader reader = LegacyChoiceFileReader.Open(strFile))
            {
                int iMaxCount = 0;
                CBCRespondent resp = null;
                while (reader.ReadNextRespondent(out resp))
                {
                    iMaxCount = Math.Max(iMaxCount, resp.TaskCount);
                }
                // Dispose calls Close again at the end of the using block; Close ignores the
                // second call because it nulls the token reader.
                reader.Close();

                for (int t = 0; t < iMaxCount; t++)
                {
                    // Labels are 1-based: 4 positions give Task1 to Task4.
                    items.Add(new ChoiceTaskListItem(string.Format("Task{0}", t + 1), ChoiceTaskType.Random, true));
                }
            }
            return items;
        }


    }
}
