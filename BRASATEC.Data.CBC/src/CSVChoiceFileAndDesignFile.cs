/*
 * Reads two kinds of comma-separated files through CSVFileReader: choice data, whose rows hold a
 * respondent, a task number, a concept number, attribute values and a final response, and design
 * data, whose rows hold a version, a task number, a concept number and attribute values. Both
 * readers parse each row into a small line object and gather consecutive rows that share a
 * respondent or version into one record. Each record is then split into tasks wherever the task
 * number changes. The row that ends a group is kept in _lastLine and opens the next call, so
 * records must be read in order, and rewinding must clear it. A header row is treated as labels
 * when any of its tokens is not numeric.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using BRASATEC.Data;
using BRASATEC.Data.IO;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Reads choice data one respondent at a time. Its static helpers open the file themselves and
    /// scan it to infer settings before a full read.
    /// </summary>
    public class CSVChoiceFile : ICBCDataFile, IDisposable
    {
        #region Private Class

        /// <summary>
        /// One parsed choice row: respondent, task, concept, attribute values and response.
        /// </summary>
        private class CSVChoiceFileLine
        {
            #region Public Members

            public string Respondent = string.Empty;
            public int Task = -1;
            public int Concept = -1;
            public double[] Attributes;
            public double Response;

            /// <summary>
            /// Expects at least five tokens: three leading fields, one or more attributes and the
            /// response. A null token array yields null. Any conversion failure, including the
            /// final length check, surfaces as the single "error parsing a line" message.
            /// </summary>
            public static CSVChoiceFileLine Create(string[] astrTokens)
            {
                if (astrTokens == null)
                    return null;
                if (astrTokens.Length < 5)
                    throw new Exception("There are not enough tokens to create a task.");

                CSVChoiceFileLine line = new CSVChoiceFileLine();

                try
                {
                    int iIndex = 0;
                    line.Respondent = astrTokens[iIndex++];
                    line.Task = Convert.ToInt32(astrTokens[iIndex++]);
                    line.Concept = Convert.ToInt32(astrTokens[iIndex++]);
                    // Every token between the three leading fields and the last one is an
                    // attribute. For example, seven tokens give three attributes (indexes 3 to 5)
                    // and put the response at index 6.
                    line.Attributes = new double[astrTokens.Length - 4];
                    for (int iAtt = 0; iAtt < astrTokens.Length - 4; iAtt++)
                    {
                        // A blank attribute or response token is not parsed, so that value stays
                        // 0.
                        if (!string.IsNullOrWhiteSpace(astrTokens[iIndex]))
                            line.Attributes[iAtt] = Convert.ToDouble(astrTokens[iIndex]);
                        iIndex++;
                    }
                    if (!string.IsNullOrWhiteSpace(astrTokens[iIndex]))
                        line.Response = Convert.ToDouble(astrTokens[iIndex]);
                    iIndex++;
                    if (iIndex != astrTokens.Length)
                        throw new Exception();
                }
                catch
                {
                    throw new Exception("There was an error parsing a line.");
                }

                return line;
            }

            #endregion
        }

        #endregion

        #region Private Members

        private string _filename = string.Empty;
        private CSVFileReader _reader = null;
        /// <summary>
        /// Row that ended the previous respondent's group. It is read ahead and held so the next
        /// ReadNextRespondent starts with it.
        /// </summary>
        private string[] _lastLine = null;
        /// <summary>
        /// Header labels for the attribute columns only. It is empty when the file has no header.
        /// </summary>
        private List<string> _attributeLabels = new List<string>();

        #endregion

        #region Constructor

        private CSVChoiceFile()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The header must be read here, before any respondent, so a label row is consumed or the
        /// reader is rewound to the first data row.
        /// </summary>
        public static CSVChoiceFile Open(string strFileName, CultureInfo locale)
        {
            CSVChoiceFile file = new CSVChoiceFile();
            file._filename = strFileName;
            file._reader = BRASATEC.Data.IO.CSVFileReader.Open(strFileName, locale);
            file.ReadHeader();
            return file;
        }

        public void Close()
        {
            _reader.Close();
            _reader = null;
        }

        /// <summary>
        /// Clears the held row as well, or the next read would begin with a row from the old
        /// position.
        /// </summary>
        public void SeekToBegin()
        {
            _reader.SeekToBegin();
            _lastLine = null;
        }

        /// <summary>
        /// Returns false once no rows remain. For rows R1, R1, R2, the first call reads both R1
        /// rows, then reads R2 and stops, holding R2. The second call starts from R2 and reads
        /// until the end.
        /// </summary>
        public bool ReadNextRespondent(out CBCRespondent resp)
        {
            resp = null;
            if (_reader == null)
                throw new Exception("The file has not been opened.");

            try
            {
                List<CSVChoiceFileLine> lstCSVLines = new List<CSVChoiceFileLine>();
                // Re-parses the row held from the previous call, which belongs to this respondent.
                if ((_lastLine != null) && (_lastLine.Length > 0))
                    lstCSVLines.Add(CSVChoiceFileLine.Create(_lastLine));

                bool bDone = false;
                while (!bDone)
                {
                    _lastLine = _reader.ReadLine();
                    // A null or zero-length row also ends the group.
                    if ((_lastLine != null) && (_lastLine.Length > 0))
                    {
                        CSVChoiceFileLine line = CSVChoiceFileLine.Create(_lastLine);
                        // The first row with a different respondent is not added. It stays in
                        // _lastLine for the next call.
                        if ((lstCSVLines.Count >= 1) && (lstCSVLines[0].Respondent != line.Respondent))
                            bDone = true;
                        else
                            lstCSVLines.Add(line);
                    }
                    else
                        bDone = true;
                }

                if (lstCSVLines.Count > 0)
                    resp = CBCRespondent.Create(lstCSVLines[0].Respondent, ConvertToTaskList(lstCSVLines));
            }
            catch (Exception ex)
            {
                // Rewraps any failure with the file name and the reader's current line, keeping
                // the inner message.
                throw new Exception(string.Format("Error in '{0}' on line {1}:\n{2}", _filename, _reader.Line, ex.Message));
            }

            return resp != null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the first row. If any token fails to parse as a double, the row is taken as
        /// labels. Otherwise the reader is rewound so that row is read again as data. An empty file
        /// raises the header error.
        /// </summary>
        private void ReadHeader()
        {
            try
            {
                string[] line = _reader.ReadLine();
                if (line == null)
                    throw new Exception();

                bool bAreThereLabels = false;
                foreach (var t in line)
                {
                    double dVal;
                    if (!double.TryParse(t, out dVal))
                        bAreThereLabels = true;
                }

                if (bAreThereLabels)
                {
                    _attributeLabels.Clear();
                    _attributeLabels.AddRange(line);
                    // Drops the respondent, task and concept columns, then the trailing response
                    // column. For example, "Resp,Task,Concept,Price,Brand,Choice" leaves Price and
                    // Brand.
                    _attributeLabels.RemoveRange(0, 3);
                    _attributeLabels.RemoveAt(_attributeLabels.Count - 1);
                    for (int i = 0; i < _attributeLabels.Count; i++)
                    {
                        // Strips one pair of surrounding double quotes from a label.
                        if (_attributeLabels[i].StartsWith("\"") && _attributeLabels[i].EndsWith("\""))
                        {
                            _attributeLabels[i] = _attributeLabels[i].Remove(0, 1);
                            _attributeLabels[i] = _attributeLabels[i].Remove(_attributeLabels[i].Length - 1, 1);
                        }
                    }
                }
                else
                    SeekToBegin();
            }
            catch
            {
                throw new Exception("There was an error attempting to read the header line.");
            }
        }

        /// <summary>
        /// Splits one respondent's rows into tasks wherever the task number changes from the
        /// previous row. Each task gets its concepts in row order and a parallel list of responses.
        /// For example, task numbers 1,1,1,2,2 give two tasks of three and two concepts. A task
        /// number that recurs after a different one starts a separate task. The caller must pass at
        /// least one row.
        /// </summary>
        private List<ChoiceTask> ConvertToTaskList(List<CSVChoiceFileLine> lstDesign)
        {
            List<ChoiceTask> lstTasks = new List<ChoiceTask>();

            ConjointTask task = ConjointTask.Empty;
            List<double> lstResponses = new List<double>();
            int iTask = lstDesign[0].Task;
            for (int i = 0; i < lstDesign.Count; i++)
            {
                if (lstDesign[i].Task != iTask)
                {
                    lstTasks.Add(ChoiceTask.Create(task, lstResponses));
                    task = ConjointTask.Empty;
                    lstResponses.Clear();
                    iTask = lstDesign[i].Task;
                }
                task.Add(ConjointConcept.Create(lstDesign[i].Attributes));
                lstResponses.Add(lstDesign[i].Response);
            }
            // Adds the last task, which no task-number change has closed.
            if (task.NumConcepts > 0)
                lstTasks.Add(ChoiceTask.Create(task, lstResponses));

            return lstTasks;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the reader only if it is still open, so it can follow Close.
        /// </summary>
        public void Dispose()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        #endregion

        #region ICBCDataFile Members

        /// <summary>
        /// Builds the reader directly with the same steps as Open, then checks only the first
        /// respondent. NotPresent is returned as soon as one of that respondent's tasks lacks a
        /// none concept. Present is returned in every other case: a missing file, no respondents,
        /// all tasks having a none concept, or any exception, which is swallowed.
        /// </summary>
        public static ChoiceTaskNoneOption GetQuickNoneOption(string strFile, CultureInfo locale)
        {
            try
            {
                // Look for 'none' concepts in the first respondent.
                if (System.IO.File.Exists(strFile))
                {
                    using (CSVChoiceFile file = new CSVChoiceFile())
                    {
                        file._filename = strFile;
                        file._reader = CSVFileReader.Open(strFile, locale);
                        file.ReadHeader();

                        CBCRespondent resp;
                        if (file.ReadNextRespondent(out resp))
                        {
                            foreach (var task in resp.Tasks)
                                if (!task.HasNoneConcept)
                                    return ChoiceTaskNoneOption.NotPresent;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return ChoiceTaskNoneOption.Present;
        }

        /// <summary>
        /// Returns BestWorst on the first task with a best-worst response among at most ten
        /// respondents. Otherwise, and on any swallowed error, it returns PerConcept.
        /// </summary>
        public static ChoiceTaskResponseType GetResponseType(string strFile, CultureInfo locale)
        {
            // Look for best-worst data in the first ten respondents.
            try
            {
                if (System.IO.File.Exists(strFile))
                {
                    using (CSVChoiceFile file = Open(strFile, locale))
                    {
                        CBCRespondent resp = null;
                        for (int i = 0; i < 10; ++i)
                        {
                            if (!file.ReadNextRespondent(out resp))
                                break;
                            foreach (var task in resp.Tasks)
                                if (task.HasBestWorstResponse)
                                    return ChoiceTaskResponseType.BestWorst;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return ChoiceTaskResponseType.PerConcept;
        }

        /// <summary>
        /// Scans every respondent to infer each attribute's coding and level count. Exceptions from
        /// opening or reading are not caught here. If the file has no respondents, the level and
        /// coding arrays are left null and the method returns.
        /// </summary>
        public static void BuildAttributeTable(string strFile, CultureInfo locale, ref int[] aiNumLevels, ref AttributeCodingMethod[] aenumCodings, ref string[] astrAttLabels)
        {

            int iNumAttributes = 0;
            aiNumLevels = null;
            aenumCodings = null;
            
            using (CSVChoiceFile file = Open(strFile, locale))
            {
                // The labels come from the header and are null when it had none.
                if (file._attributeLabels.Count > 0)
                    astrAttLabels = file._attributeLabels.ToArray();
                else
                    astrAttLabels = null;

                CBCRespondent resp = null;

                while (file.ReadNextRespondent(out resp))
                {
                    // First time through, size the arrays.
                    if (iNumAttributes == 0)
                    {
                        // The attribute count is taken from the first task of the first
                        // respondent, and every attribute starts as categorical.
                        iNumAttributes = resp.Tasks[0].NumAttributes;
                        aiNumLevels = new int[iNumAttributes];
                        aenumCodings = new AttributeCodingMethod[iNumAttributes];
                        for (int i = 0; i < iNumAttributes; ++i)
                            aenumCodings[i] = AttributeCodingMethod.Categorical;
                    }

                    foreach (var task in resp.Tasks)
                        for (int iConcept = 0; iConcept < task.NumConcepts; ++iConcept)
                            for (int iAttribute = 0; iAttribute < task.NumAttributes; ++iAttribute)
                                if (aenumCodings[iAttribute] != AttributeCodingMethod.Continuous)
                                {
                                    double dVal = task.Concepts[iConcept, iAttribute];
                                    // A negative or fractional value makes the attribute
                                    // continuous with zero levels for good, and later values are
                                    // skipped. Otherwise the level count is the largest value
                                    // seen. For example, values 1, 3 and 2 give three levels,
                                    // while a single 2.5 makes it continuous.
                                    if ((dVal < 0) || (dVal % 1 != 0))
                                    {
                                        aenumCodings[iAttribute] = AttributeCodingMethod.Continuous;
                                        aiNumLevels[iAttribute] = 0;
                                    }
                                    else
                                        aiNumLevels[iAttribute] = System.Math.Max(aiNumLevels[iAttribute], Convert.ToInt32(dVal));
                                }
                }

            }

            // Check for special case where all attributes are coded categorical with only one level.
            // This is used typically for 'none' models.
            bool bAllOneLevel = true;
            for (int i = 0; i < iNumAttributes && bAllOneLevel; ++i)
            {
                if ((aiNumLevels[i] > 1) || (aenumCodings[i] != AttributeCodingMethod.Categorical))
                    bAllOneLevel = false;
            }
            // In this case every attribute becomes continuous, but the level counts are left as
            // found (0 or 1).
            if (bAllOneLevel)
            {
                for (int i = 0; i < iNumAttributes; ++i)
                    aenumCodings[i] = AttributeCodingMethod.Continuous;
                return;
            }

            // If any attributes are a single level, code them as continuous
            // so that they always have the baseline utility.
            for (int i = 0; i < iNumAttributes; ++i)
                if (aiNumLevels[i] == 1)
                {
                    aenumCodings[i] = AttributeCodingMethod.Continuous;
                    aiNumLevels[i] = 0;
                }
        }

        /// <summary>
        /// Only the level counts and codings reach AttributeModel.Create. The header labels are
        /// gathered but not passed.
        /// </summary>
        public static IAttributeModel BuildAttributeTable(string strFile, CultureInfo locale)
        {
            int[] aiNumLevels = null;
            AttributeCodingMethod[] aenumCodings = null;
            string[] astrAttributeLabels = null;
            BuildAttributeTable(strFile, locale, ref aiNumLevels, ref aenumCodings, ref astrAttributeLabels);
            return AttributeModel.Create(aiNumLevels, null, aenumCodings, null, null, null);
        }

        /// <summary>
        /// Reads every respondent to find the largest task count, then emits that many items named
        /// Task1 to TaskN, each of type Random with the flag set true. For example, a maximum of 12
        /// tasks gives Task1 to Task12.
        /// </summary>
        public static IEnumerable<CBCData.ChoiceTaskListItem> BuildTaskList(string strFile, CultureInfo locale)
        {
            List<CBCData.ChoiceTaskListItem> lstTasks = new List<CBCData.ChoiceTaskListItem>();

            using (CSVChoiceFile file = Open(strFile, locale))
            {
                // Find the maximum number of tasks in the rows.
                int iMaxTasks = 0;
                CBCRespondent resp = null;
                while (file.ReadNextRespondent(out resp))
                    iMaxTasks = System.Math.Max(iMaxTasks, resp.TaskCount);

                // Add a task item for each task found.
                for (int iTask = 0; iTask < iMaxTasks; ++iTask)
                    lstTasks.Add(new CBCData.ChoiceTaskListItem(string.Format("Task{0}", iTask + 1), ChoiceTaskType.Random, true));
            }

            return lstTasks;
        }

        #endregion
    }


    /// <summary>
    /// Reads design data. Leading version-0 rows form fixed tasks, and these are placed ahead of
    /// the tasks of every version returned by ReadNextVersion.
    /// </summary>
    public class DesignFile : IDisposable
    {
        #region Private Class

        /// <summary>
        /// One parsed design row: version, task, concept and attribute values.
        /// </summary>
        private class DesignFileLine
        {
            #region Public Members

            public int Version = -1;
            public int Task = -1;
            public int Concept = -1;
            public double[] Attributes;

            /// <summary>
            /// Needs at least four tokens, so there is at least one attribute. Unlike choice rows,
            /// there is no response column, and a blank attribute token fails the conversion and so
            /// the whole row.
            /// </summary>
            public static DesignFileLine Create(string[] astrTokens)
            {
                if (astrTokens == null)
                    return null;
                if (astrTokens.Length < 4)
                    throw new Exception("There are not enough tokens to create a task.");

                DesignFileLine line = new DesignFileLine();

                try
                {
                    int iIndex = 0;
                    line.Version = Convert.ToInt32(astrTokens[iIndex++]);
                    line.Task = Convert.ToInt32(astrTokens[iIndex++]);
                    line.Concept = Convert.ToInt32(astrTokens[iIndex++]);
                    // Everything after the version, task and concept tokens is an attribute. For
                    // example, six tokens give three attributes.
                    line.Attributes = new double[astrTokens.Length - 3];
                    for (int i = 0; i < line.Attributes.Length; ++i)
                        line.Attributes[i] = Convert.ToDouble(astrTokens[iIndex++]);
                    if (iIndex != astrTokens.Length)
                        throw new Exception();
                }
                catch
                {
                    throw new Exception("There was an error parsing a line.");
                }

                return line;
            }

            #endregion
        }

        #endregion

        #region Private Members

        private string _fileName = string.Empty;
        private CSVFileReader _datafile = null;
        /// <summary>
        /// Row that ended the previous group, held so the next read starts with it.
        /// </summary>
        private string[] _lastLine = null;
        /// <summary>
        /// Tasks built from the leading version-0 rows. It is an empty list when the file has none.
        /// </summary>
        private List<ConjointTask> _fixedDesign = new List<ConjointTask>();
        private List<string> _attributeLabels = new List<string>();

        #endregion

        #region Public Properties

        /// <summary>
        /// -1 until the fixed design or the first version sets it. After that, every version must
        /// match it.
        /// </summary>
        public int NumAttributes { get; private set; }

        /// <summary>
        /// Returns a new array on each call, so callers cannot change the stored labels.
        /// </summary>
        public string[] AttributeLabels
        {
            get
            {
                return _attributeLabels.ToArray();
            }
        }

        #endregion

        #region Constructor

        private DesignFile()
        {
            NumAttributes = -1;
        }

        /// <summary>
        /// Closes the reader if Dispose or Close was never called.
        /// </summary>
        ~DesignFile()
        {
            Close();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The order matters. The header must be consumed before the fixed rows, and
        /// ReadFixedDesigns leaves the first non-zero version row in _lastLine for ReadNextVersion.
        /// </summary>
        public static DesignFile Open(string strFileName, CultureInfo locale)
        {
            DesignFile file = new DesignFile();
            file._fileName = strFileName;
            file._datafile = CSVFileReader.Open(strFileName, locale);
            file.ReadHeader();
            file.ReadFixedDesigns();
            return file;
        }

        public void Close()
        {
            if (_datafile != null)
            {
                _datafile.Close();
                _datafile = null;
            }
        }

        /// <summary>
        /// Groups consecutive rows that share a version, just as the choice reader groups
        /// respondents. It returns false when no rows remain.
        /// </summary>
        public bool ReadNextVersion(out ConjointDesignVersion ver)
        {
            ver = null;
            if (_datafile == null)
                throw new Exception("The file has not been opened.");

            try
            {
                List<DesignFileLine> lstDesign = new List<DesignFileLine>();
                if ((_lastLine != null) && (_lastLine.Length > 0))
                    lstDesign.Add(DesignFileLine.Create(_lastLine));

                bool bDone = false;
                while (!bDone)
                {
                    _lastLine = _datafile.ReadLine();
                    if ((_lastLine != null) && (_lastLine.Length > 0))
                    {
                        DesignFileLine line = DesignFileLine.Create(_lastLine);
                        // The first row of another version ends this group and is held for the
                        // next call.
                        if ((lstDesign.Count >= 1) && (lstDesign[0].Version != line.Version))
                            bDone = true;
                        else
                            lstDesign.Add(line);
                    }
                    else
                        bDone = true;
                }

                if (lstDesign.Count > 0)
                {
                    // The version's task list is the fixed tasks followed by its own. For example,
                    // two fixed tasks and ten own tasks give twelve, and the attribute check below
                    // reads index 2, the first task of the version itself.
                    ver = new ConjointDesignVersion() { Version = lstDesign[0].Version };
                    ver.AddRange(_fixedDesign);
                    ver.AddRange(ConvertToTaskList(lstDesign));

                    // The first version sets NumAttributes if no fixed design did. A later
                    // mismatch fails through the rewrapped error below.
                    if (NumAttributes == -1)
                        NumAttributes = ver[_fixedDesign.Count].NumAttributes;
                    else if (NumAttributes != ver[_fixedDesign.Count].NumAttributes)
                        throw new Exception("Two design versions have different numbers of attributes.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error in '{0}' on line {1}:\n{2}", _fileName, _datafile.Line, ex.Message));
            }

            return ver != null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the first row as labels if any token is not numeric, otherwise rewinds. Only the
        /// version, task and concept columns are dropped, because design rows have no response
        /// column.
        /// </summary>
        private void ReadHeader()
        {
            try
            {
                string[] line = _datafile.ReadLine();
                if (line == null)
                    throw new Exception();

                bool bAreThereLabels = false;
                foreach (var t in line)
                {
                    double dVal;
                    if (!double.TryParse(t, out dVal))
                        bAreThereLabels = true;
                }

                if (bAreThereLabels)
                {
                    _attributeLabels.Clear();
                    _attributeLabels.AddRange(line);
                    _attributeLabels.RemoveRange(0, 3);
                    for (int i = 0; i < _attributeLabels.Count; i++)
                    {
                        if (_attributeLabels[i].StartsWith("\"") && _attributeLabels[i].EndsWith("\""))
                        {
                            _attributeLabels[i] = _attributeLabels[i].Remove(0, 1);
                            _attributeLabels[i] = _attributeLabels[i].Remove(_attributeLabels[i].Length - 1, 1);
                        }
                    }
                }
                else
                    _datafile.SeekToBegin();
            }
            catch
            {
                throw new Exception("There was an error attempting to read the header line.");
            }
        }

        /// <summary>
        /// Consumes rows while their version is 0. Only rows at the start of the data count as
        /// fixed. Version-0 rows after another version are grouped by ReadNextVersion like any
        /// other version.
        /// </summary>
        private void ReadFixedDesigns()
        {
            try
            {
                List<DesignFileLine> lstDesign = new List<DesignFileLine>();
                if ((_lastLine != null) && (_lastLine.Length > 0))
                    lstDesign.Add(DesignFileLine.Create(_lastLine));

                bool bDone = false;
                while (!bDone)
                {
                    _lastLine = _datafile.ReadLine();
                    if (_lastLine != null && _lastLine.Length > 0)
                    {
                        DesignFileLine line = DesignFileLine.Create(_lastLine);
                        // The first row with a non-zero version ends the fixed block and stays in
                        // _lastLine.
                        if (line.Version != 0)
                            bDone = true;
                        else
                            lstDesign.Add(line);
                    }
                    else
                        bDone = true;
                }

                if (lstDesign.Count > 0)
                {
                    // NumAttributes comes from the first fixed task. If the data starts with a
                    // non-zero version, the fixed list stays empty and NumAttributes stays -1.
                    _fixedDesign = ConvertToTaskList(lstDesign);
                    NumAttributes = _fixedDesign[0].NumAttributes;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error in '{0}' on line {1}:\n{2}", _fileName, _datafile.Line, ex.Message));
            }
        }

        /// <summary>
        /// Splits rows into tasks wherever the task number changes from the previous row, keeping
        /// concepts in row order. For example, task numbers 1,1,2,2,2 give tasks of two and three
        /// concepts. The caller must pass at least one row.
        /// </summary>
        private List<ConjointTask> ConvertToTaskList(List<DesignFileLine> lstDesign)
        {
            List<ConjointTask> lstTasks = new List<ConjointTask>();

            ConjointTask task = ConjointTask.Empty;
            int iTask = lstDesign[0].Task;
            for (int i = 0; i < lstDesign.Count; i++)
            {
                if (lstDesign[i].Task != iTask)
                {
                    lstTasks.Add(task);
                    task = ConjointTask.Empty;
                    iTask = lstDesign[i].Task;
                }
                task.Add(ConjointConcept.Create(lstDesign[i].Attributes));
            }
            if (task.NumConcepts > 0)
                lstTasks.Add(task);

            return lstTasks;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Close skips an already closed reader, so Dispose can follow Close or the finalizer.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
