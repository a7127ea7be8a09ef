/*
 * Reads legacy choice data files as a stream of whitespace-separated tokens, one respondent per
 * call. Open picks constant-sum parsing (a response per concept) for the .chs extension and one
 * chosen concept per task for any other file. ReadNextRespondent parses a header, optional
 * demographics and the tasks. The first respondent fixes the attribute count and none option, and
 * every later respondent must match them. The static helpers each open their own reader and walk
 * the respondents to summarise the file, derive attribute level counts and codings, or peek at the
 * none option, while TokenReader supplies the line and token positions quoted in every parse
 * error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Files.Readers.Cbc.LegacyCho
{
    public class LegacyChoiceFileReader : ICbcDataFile, IDisposable
    {
        private string _filename = string.Empty;
        /// <summary>
        /// Null once Close has run; IsOpen and ReadNextRespondent test it.
        /// </summary>
        private TokenReader _datafile;
        /// <summary>
        /// Fixed at Open from the extension alone, not from the file's contents.
        /// </summary>
        private bool _constantSum;
        /// <summary>
        /// Zero until the first respondent is read, then the width every later respondent must
        /// declare; SeekToBegin does not reset it.
        /// </summary>
        private int _numAttributes;

        public bool IsOpen => _datafile != null;

        /// <summary>
        /// Stays NotPresent until a respondent has been read, then holds the first respondent's
        /// none code.
        /// </summary>
        public CbcChoiceTaskNoneOption NoneOption { get; private set; } = CbcChoiceTaskNoneOption.NotPresent;

        private LegacyChoiceFileReader()
        {
        }

        /// <summary>
        /// The TokenReader opens the file here, so a file that cannot be opened throws from Open
        /// rather than from the first read.
        /// </summary>
        public static LegacyChoiceFileReader Open(string strFile)
        {
            return new LegacyChoiceFileReader
            {
                _filename = strFile,
                _datafile = new TokenReader(strFile),
                _constantSum = GetResponseType(strFile) == CbcChoiceTaskResponseType.PerConcept
            };
        }

        /// <summary>
        /// Can be called more than once; afterwards ReadNextRespondent returns null.
        /// </summary>
        public void Close()
        {
            _datafile?.Close();
            _datafile = null;
        }

        /// <summary>
        /// Rewinds the token stream only; the attribute count and none option found earlier stay in
        /// force for the respondents read again.
        /// </summary>
        public void SeekToBegin()
        {
            _datafile.SeekToBegin();
        }

        /// <summary>
        /// Returns null at end of file or once the reader is closed. Malformed tokens throw with the
        /// line and token position. The header holds, in order: ID, demographic count, attribute
        /// count, task count and none code.
        /// </summary>
        public CbcRespondent ReadNextRespondent()
        {
            if (_datafile == null)
            {
                return null;
            }

            string strNum = _datafile.GetNextToken();
            // Running out of tokens where a respondent would start is the normal end of the file.
            if (strNum == null)
            {
                return null;
            }
            if (!strNum.IsPositiveInteger())
            {
                throw Invalid("The respondent number {0}", strNum);
            }
            // The ID is kept as the token text, not converted to a number.
            var resp = new CbcRespondent { ID = strNum };

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw Invalid("The number of demographics {0}", strNum);
            }
            int numDemographics = Convert.ToInt32(strNum);

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw Invalid("The number of attributes {0}", strNum);
            }
            // Set only for the first respondent this reader parses, which is the one that fixes
            // the attribute count and the none option.
            bool first = false;
            if (_numAttributes == 0)
            {
                _numAttributes = Convert.ToInt32(strNum);
                first = true;
            }
            else if (Convert.ToInt32(strNum) != _numAttributes)
            {
                throw new Exception(string.Format("The number of attributes {0} on line {1}, position {2} does not match the previous respondents.", strNum, _datafile.Line, _datafile.Token));
            }

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw Invalid("The number of tasks {0}", strNum);
            }
            int numTasks = Convert.ToInt32(strNum);

            strNum = _datafile.GetNextToken();
            if (!strNum.IsPositiveInteger())
            {
                throw Invalid("The none option {0}", strNum);
            }
            var thisNone = CbcChoiceTaskNoneOption.NotPresent;
            // Code 1 means a none concept and 2 dual response; any other value, such as 0 or 3,
            // leaves NotPresent.
            switch (Convert.ToInt32(strNum))
            {
                case 1: thisNone = CbcChoiceTaskNoneOption.Present; break;
                case 2: thisNone = CbcChoiceTaskNoneOption.DualResponse; break;
            }
            if (first)
            {
                NoneOption = thisNone;
            }
            else if (NoneOption != thisNone)
            {
                throw new Exception(string.Format("The none option ({0}) on line {1}, position {2} does not match the previous respondents.", strNum, _datafile.Line, _datafile.Token));
            }

            // With a count of zero, Demographics is left unassigned rather than set to an empty
            // array.
            if (numDemographics > 0)
            {
                var listDems = new List<double>();
                for (int i = 0; i < numDemographics; i++)
                {
                    listDems.Add(ReadNumber("The demographic ({0})"));
                }
                resp.Demographics = listDems.ToArray();
            }

            for (int i = 0; i < numTasks; i++)
            {
                // Each task opens with its concept count, and the tokens that follow depend on the
                // file's response type.
                string strConcepts = _datafile.GetNextToken();
                if (!strConcepts.IsIntegerGreaterThanZero())
                {
                    throw Invalid("The number of concepts ({0})", strConcepts);
                }
                int numConcepts = Convert.ToInt32(strConcepts);
                var task = new CbcChoiceTask();

                // Constant-sum layout: each concept's attribute values are followed by its own
                // response. For example, 3 concepts with 2 attributes read as v v r v v r v v r.
                if (_constantSum)
                {
                    task.Concepts = MatrixExtensions.AllocateMatrix<double>(numConcepts, _numAttributes);
                    task.Responses = new double[numConcepts];

                    for (int j = 0; j < numConcepts; j++)
                    {
                        for (int k = 0; k < _numAttributes; k++)
                        {
                            task.Concepts[j][k] = ReadNumber("The value {0}");
                        }
                        task.Responses[j] = ReadNumber("The response {0}");
                    }
                }
                else
                {
                    // With a none option, an extra last row is allocated that no token fills; it
                    // stands for the none concept. For example, 3 concepts give 4 rows.
                    int rows = NoneOption == CbcChoiceTaskNoneOption.Present ? numConcepts + 1 : numConcepts;
                    task.Concepts = MatrixExtensions.AllocateMatrix<double>(rows, _numAttributes);
                    task.Responses = new double[rows];

                    // Discrete layout: the number of picks, then every concept's values, then the
                    // first pick's response and time, then the remaining pick pairs.
                    string strNumPicks = _datafile.GetNextToken();
                    if (!strNumPicks.IsPositiveInteger())
                    {
                        throw Invalid("The number of responses {0}", strNumPicks);
                    }
                    int numPicks = Convert.ToInt32(strNumPicks);

                    for (int j = 0; j < numConcepts; j++)
                    {
                        for (int k = 0; k < _numAttributes; k++)
                        {
                            task.Concepts[j][k] = ReadNumber("The value {0}");
                        }
                    }

                    string strResp = _datafile.GetNextToken();
                    if (!strResp.IsPositiveInteger())
                    {
                        throw Invalid("The response {0}", strResp);
                    }
                    // A response of 0 leaves no concept marked; only a response beyond the rows
                    // (the none concept included) is rejected. With 3 concepts and a none, a
                    // response of 4 marks the none row.
                    int iRespTo = Convert.ToInt32(strResp);
                    if (iRespTo > rows)
                    {
                        throw Invalid("The response {0}", strResp);
                    }
                    if (iRespTo >= 1)
                    {
                        task.Responses[iRespTo - 1] = 1.0;
                    }

                    string strTime = _datafile.GetNextToken();
                    if (!strTime.IsNumber(CultureInfo.InvariantCulture, false))
                    {
                        throw Invalid("The time {0}", strTime);
                    }
                    task.ResponseTime = Convert.ToInt32(strTime, CultureInfo.InvariantCulture);

                    // Only the first pick is kept; each further pick is a response and time pair
                    // that is read and discarded. For example, 3 picks skip four tokens.
                    for (int j = 1; j < numPicks; j++)
                    {
                        _datafile.GetNextToken();
                        _datafile.GetNextToken();
                    }

                    // This compares against the NoneOption fixed by the first respondent, which
                    // the header check above has already required this respondent to match.
                    if (NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                    {
                        // With dual response, a choice code and a time follow the pick pairs. Code
                        // 1 maps to WouldChoose and code 2 to WouldNotChoose.
                        string strNoneResp = _datafile.GetNextToken();
                        switch (strNoneResp)
                        {
                            case "0": task.DualResponseChoice = CbcDualNoneResponse.Missing; break;
                            case "1": task.DualResponseChoice = CbcDualNoneResponse.WouldChoose; break;
                            case "2": task.DualResponseChoice = CbcDualNoneResponse.WouldNotChoose; break;
                            default:
                                throw Invalid("The dual none response {0}", strNoneResp);
                        }
                        string strNoneTime = _datafile.GetNextToken();
                        if (!strNoneTime.IsNumber(CultureInfo.InvariantCulture, false))
                        {
                            throw Invalid("The dual response time {0}", strNoneTime);
                        }
                        task.DualResponseTime = Convert.ToInt32(strNoneTime, CultureInfo.InvariantCulture);
                    }
                }

                // The task is added only after all of its tokens have parsed, so a failure
                // part-way through a task adds nothing.
                resp.AddTask(task);
            }

            return resp;
        }

        /// <summary>
        /// Reads one token as a number in the invariant culture, so a decimal point is always '.';
        /// what is a message template with a {0} slot for the bad token.
        /// </summary>
        private double ReadNumber(string what)
        {
            string token = _datafile.GetNextToken();
            if (!token.IsNumber(CultureInfo.InvariantCulture, false))
            {
                throw Invalid(what, token);
            }
            return Convert.ToDouble(token, CultureInfo.InvariantCulture);
        }

        private Exception Invalid(string what, string token)
        {
            return new Exception(string.Format(what, token) + string.Format(" on line {0}, position {1} is not valid.", _datafile.Line, _datafile.Token));
        }

        /// <summary>
        /// Parses the whole file and returns a readable report; any exception, including one from
        /// opening the file, becomes an error line in the text rather than propagating.
        /// </summary>
        public static string GetSummary(string strFile, CancellationToken cancellationToken)
        {
            var builder = new StringBuilder();
            builder.AppendFormat("Analysis of '{0}'", strFile);
            builder.AppendLine();

            try
            {
                int count = 0;
                int countTasks = 0;
                int countConcepts = 0;
                int countAttributes = 0;

                using (var reader = Open(strFile))
                {
                    CbcRespondent resp;
                    while ((resp = reader.ReadNextRespondent()) != null)
                    {
                        countTasks += resp.TaskCount;
                        foreach (var task in resp.Tasks)
                        {
                            countConcepts += task.NumConcepts;
                        }
                        // The attribute count is taken from each respondent's first task only.
                        if (resp.TaskCount > 0)
                        {
                            countAttributes += resp.Tasks[0].NumAttributes;
                        }

                        // The respondent is counted before the cancellation check, but a canceled
                        // run reports only "Canceled." and drops the counts.
                        count++;
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }

                // Checked again after the loop, so a cancellation that arrives just as the file
                // ends still reports as canceled.
                if (cancellationToken.IsCancellationRequested)
                {
                    builder.AppendLine("**Canceled.");
                }
                else if (count == 0)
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
                        // For example, 120 tasks over 10 respondents gives 12.
                        builder.AppendFormat("\tAverage tasks per respondent: {0}", (double)countTasks / count);
                        builder.AppendLine();
                    }

                    if (countTasks > 0 && countConcepts > 0)
                    {
                        builder.AppendFormat("\tAverage concepts per task: {0}", (double)countConcepts / countTasks);
                        builder.AppendLine();
                    }

                    if (countAttributes > 0)
                    {
                        // The attribute count per respondent averaged over respondents.
                        builder.AppendFormat("\tAverage attributes per concept: {0}", (double)countAttributes / count);
                        builder.AppendLine();
                    }
                }
            }
            catch (Exception ex)
            {
                builder.AppendFormat("**Error: The data file could not be read, or the file is not a valid data file.  More Info: {0}", ex.Message);
                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Each attribute's level count is the largest whole-number value seen for it. Any
        /// fractional value switches the attribute to Linear coding with zero levels. If no
        /// attribute has more than one level, all attributes are made Linear.
        /// </summary>
        public static void BuildAttributeTable(string strFile, out int[] aiNumLevels, out AttributeCodingMethod[] aenumCodings)
        {
            // Both arrays stay null when no respondent has a task.
            aiNumLevels = null;
            aenumCodings = null;

            using (var reader = Open(strFile))
            {
                CbcRespondent resp;
                while ((resp = reader.ReadNextRespondent()) != null)
                {
                    foreach (var task in resp.Tasks)
                    {
                        // The arrays are sized from the first task seen; values beyond that width
                        // in later concepts are ignored by the loop bound below.
                        if (aiNumLevels == null)
                        {
                            aiNumLevels = new int[task.NumAttributes];
                            aenumCodings = new AttributeCodingMethod[task.NumAttributes];
                            for (int i = 0; i < aenumCodings.Length; i++)
                            {
                                aenumCodings[i] = AttributeCodingMethod.PartWorth;
                            }
                        }

                        foreach (var concept in task.Concepts)
                        {
                            for (int j = 0; j < concept.Length && j < aiNumLevels.Length; j++)
                            {
                                if (aenumCodings[j] != AttributeCodingMethod.Linear)
                                {
                                    // A whole value raises the attribute's level count to at least
                                    // that value. For example, values 1, 3 and 2 give 3 levels.
                                    if (concept[j] % 1 == 0)
                                    {
                                        aiNumLevels[j] = Math.Max(aiNumLevels[j], Convert.ToInt32(concept[j]));
                                    }
                                    else
                                    {
                                        // Once Linear, the check above skips this attribute for
                                        // every later value, so its level count stays zero.
                                        aenumCodings[j] = AttributeCodingMethod.Linear;
                                        aiNumLevels[j] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The arrays stay null when the file holds no tasks.
            if (aiNumLevels != null && aiNumLevels.All(n => n <= 1) && aenumCodings.All(c => c == AttributeCodingMethod.PartWorth))
            {
                // For example, an attribute whose values are only 0 or 1 never exceeds one level;
                // when that holds for every attribute, all of them become Linear.
                for (int i = 0; i < aiNumLevels.Length; i++)
                {
                    aiNumLevels[i] = 0;
                    aenumCodings[i] = AttributeCodingMethod.Linear;
                }
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// These use the "description|patterns" form that file dialog filters expect.
        /// </summary>
        public static readonly string FileFilter = "Choice Data (*.cho;*.chs)|*.cho;*.chs";
        public static readonly string ChoFileFilter = "Choice Data (*.cho)|*.cho";
        public static readonly string ChoFileExtension = ".cho";
        public static readonly string ChsFileExtension = ".chs";

        public static CbcChoiceTaskResponseType GetResponseType(string strFile)
        {
            // The suffix test ignores case, so ".CHS" also selects per-concept responses; every
            // other name, .cho included, is read per task.
            return strFile.EndsWith(ChsFileExtension, true, null)
                ? CbcChoiceTaskResponseType.PerConcept
                : CbcChoiceTaskResponseType.PerTask;
        }

        public static bool HasLegacyChoiceFileExtension(string strFile)
        {
            return strFile.EndsWith(ChsFileExtension, true, null) || strFile.EndsWith(ChoFileExtension, true, null);
        }

        /// <summary>
        /// Parses only the first respondent to learn the none option. A missing file, another
        /// extension, a parse failure or a file with no respondents all give NotPresent.
        /// </summary>
        public static CbcChoiceTaskNoneOption GetQuickNoneOption(string strFile)
        {
            try
            {
                if (File.Exists(strFile) && HasLegacyChoiceFileExtension(strFile))
                {
                    using (var reader = Open(strFile))
                    {
                        reader.ReadNextRespondent();
                        return reader.NoneOption;
                    }
                }
            }
            catch (Exception)
            {
            }

            return CbcChoiceTaskNoneOption.NotPresent;
        }

        /// <summary>
        /// Splits a text file into whitespace-separated tokens across lines, keeping the 1-based
        /// line and token position of the last token read.
        /// </summary>
        private class TokenReader
        {
            private readonly string _fileName;
            private StreamReader _reader;
            /// <summary>
            /// Starting empty makes the first GetNextToken call read a line.
            /// </summary>
            private string[] _tokens = new string[0];
            /// <summary>
            /// Index of the next token to hand out within the current line.
            /// </summary>
            private int _next;

            public int Line { get; private set; }
            /// <summary>
            /// Because _next is advanced after each read, this is the 1-based position of the token
            /// just returned.
            /// </summary>
            public int Token => _next;

            public TokenReader(string fileName)
            {
                _fileName = fileName;
                _reader = new StreamReader(fileName);
            }

            /// <summary>
            /// Returns null at the end of the file.
            /// </summary>
            public string GetNextToken()
            {
                // Loops so that blank lines, which split into no tokens, are skipped while still
                // being counted in Line.
                while (_next >= _tokens.Length)
                {
                    string line = _reader.ReadLine();
                    if (line == null)
                    {
                        return null;
                    }
                    Line++;
                    // Only spaces and tabs separate tokens; runs of them produce no empty tokens.
                    _tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    _next = 0;
                }
                return _tokens[_next++];
            }

            public void SeekToBegin()
            {
                _reader.Close();
                _reader = new StreamReader(_fileName);
                _tokens = new string[0];
                _next = 0;
                Line = 0;
            }

            public void Close()
            {
                _reader?.Close();
                _reader = null;
            }
        }
    }
}
