/*
 * Reads a choice-based conjoint dataset split across two CSV files: a design file whose versions
 * are all loaded into memory by the constructor, and a response file read one respondent row at a
 * time. Each response row holds a respondent ID, a 1-based design version and a flat list of
 * numbers. ReadNextRespondent splits that list into tasks according to the response type and none
 * setting, copying each concept's attribute levels from the matching design version. An error
 * during reading closes the response file, so later reads throw. The static helpers open a design
 * file on their own to detect an all-zero none concept or to derive level counts and codings per
 * attribute.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Files.Readers.Cbc.Design;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.Cbc.DualCsv
{
    public class DualCsvChoiceFile : ICbcDataFile, IDisposable
    {
        /// <summary>
        /// Holds every design version in file order; index i is the version that response rows
        /// refer to as i + 1.
        /// </summary>
        readonly ConjointDesign _design = new ConjointDesign();
        readonly string _designFile = string.Empty;
        readonly string _responseFile = string.Empty;
        readonly CbcChoiceTaskResponseType _responseType = CbcChoiceTaskResponseType.PerConcept;
        readonly CbcChoiceTaskNoneOption _noneType = CbcChoiceTaskNoneOption.NotPresent;
        /// <summary>
        /// Set to null by Close; ReadNextRespondent checks for null and treats it as a closed file.
        /// </summary>
        RespondentFile _responses;
        /// <summary>
        /// True when the first task of the first design version has a concept whose attribute
        /// values are all zero; such a concept is treated as a none option already present in the
        /// design.
        /// </summary>
        readonly bool _designNasNoneOption;

        public DualCsvChoiceFile(string strDesignFile, string strResponseFile,
            CbcChoiceTaskResponseType enumResponseType, CbcChoiceTaskNoneOption enumNoneType, CultureInfo locale)
        {
            if (!File.Exists(strDesignFile))
            {
                throw new FileNotFoundException(
                    $"The design file '{strDesignFile}' was not found.", strDesignFile);
            }
            if (!File.Exists(strResponseFile))
            {
                throw new FileNotFoundException(
                    $"The response file '{strResponseFile}' was not found.", strResponseFile);
            }

            _designFile = strDesignFile;
            // This opens and scans the design file separately before the full read below. Any
            // failure inside it yields false rather than an exception.
            _designNasNoneOption = DesignHasNoneOption(_designFile, locale);
            using (var designFile = new CbcDesignFile(strDesignFile, locale, true))
            {
                ConjointDesignVersion nextVersion = null;
                while (designFile.ReadNextVersion(out nextVersion))
                {
                    _design.Add(nextVersion);
                }
            }

            _responseFile = strResponseFile;
            _responses = new RespondentFile(strResponseFile, locale);
            _responseType = enumResponseType;
            _noneType = enumNoneType;
            // Runs before the two checks below. For per-concept data with a none concept in the
            // design, a DualResponse setting is therefore replaced by Present, and neither check
            // throws.
            if (_responseType == CbcChoiceTaskResponseType.PerConcept && _designNasNoneOption)
            {
                _noneType = CbcChoiceTaskNoneOption.Present;
            }
            // A dual none answer is a separate value after each task's choice, which the
            // per-concept layout (one number per concept) has no slot for.
            if (_responseType == CbcChoiceTaskResponseType.PerConcept && _noneType == CbcChoiceTaskNoneOption.DualResponse)
            {
                throw new Exception("Dual none responses cannot be used with per-concept (constant sum) responses.");
            }
            // Applies to the per-task and best-worst types, since the per-concept case was
            // rewritten to Present above.
            if (_designNasNoneOption && _noneType == CbcChoiceTaskNoneOption.DualResponse)
            {
                throw new Exception("Dual none responses cannot be used with none concepts in the design.");
            }
        }

        /// <summary>
        /// Releases the response reader if Dispose or Close was never called.
        /// </summary>
        ~DualCsvChoiceFile()
        {
            Close();
        }

        /// <summary>
        /// Can be called more than once; after the first call _responses is null and the call does
        /// nothing more.
        /// </summary>
        public void Close()
        {
            _responses?.Close();
            _responses = null;
        }

        /// <summary>
        /// Rewinds only the response reader so respondents can be read again; the design stays in
        /// memory unchanged.
        /// </summary>
        public void SeekToBegin()
        {
            _responses.SeekToBegin();
        }

        /// <summary>
        /// Returns the next respondent with one task per task in its design version, or null when
        /// no row remains. Each task holds a concept matrix copied from the design and a response
        /// vector whose meaning depends on the response type.
        /// </summary>
        public CbcRespondent ReadNextRespondent()
        {
            if (_responses == null)
            {
                throw new Exception("The file has not been opened.");
            }

            try
            {
                string strRespondent = string.Empty;
                int iVersion;
                double[] adResponses;

                // False means end of data, and also a row with an empty respondent ID.
                if (!_responses.ReadNextRespondent(out strRespondent, out iVersion, out adResponses))
                {
                    return null;
                }

                // Versions are 1-based. With 3 versions loaded, 1 to 3 are accepted and 0 or 4
                // throws.
                if (iVersion < 1 || iVersion > _design.Count)
                {
                    throw new Exception(string.Format("Respondent {0} has an invalid version ({1}).", strRespondent, iVersion));
                }

                ConjointDesignVersion dversion = _design[iVersion - 1];
                var respondent = new CbcRespondent
                {
                    ID = strRespondent
                };

                int cTasks = dversion.TaskCount;

                switch (_responseType)
                {
                    case CbcChoiceTaskResponseType.PerTask:
                        {
                            // Per-task layout is one chosen concept per task. With DualResponse
                            // each choice is followed by its dual none code, so 8 tasks need 16
                            // values.
                            int expectedResponses = cTasks;
                            if (_noneType == CbcChoiceTaskNoneOption.DualResponse)
                            {
                                expectedResponses *= 2;
                            }
                            if (adResponses.Length != expectedResponses)
                            {
                                if (_noneType == CbcChoiceTaskNoneOption.DualResponse)
                                {
                                    throw new Exception(
                                    $"The number of responses ({adResponses.Length}) should be twice the number of tasks ({cTasks}) (task response and dual none response).");
                                }
                                throw new Exception(
                                    $"The number of responses ({adResponses.Length}) should be equal to the number of tasks ({cTasks}).");
                            }

                            int iResponse = 0;

                            for (int iTask = 0; iTask < cTasks; iTask++)
                            {
                                int cConcepts = dversion[iTask].ConceptCount;
                                // If a none option is Present but the design has no none concept,
                                // an extra row is added. The copy loop fills only design concepts,
                                // so the added none row stays all zeros.
                                if (!_designNasNoneOption && _noneType == CbcChoiceTaskNoneOption.Present)
                                {
                                    cConcepts++;
                                }
                                CbcChoiceTask task = new CbcChoiceTask
                                {
                                    Concepts = MatrixExtensions.AllocateMatrix<double>(cConcepts, dversion[iTask].AttributeCount)
                                };
                                for (int iConcept = 0; iConcept < dversion[iTask].ConceptCount; iConcept++)
                                {
                                    for (int iAttribute = 0; iAttribute < dversion[iTask].AttributeCount; iAttribute++)
                                    {
                                        task.Concepts[iConcept][iAttribute] = dversion[iTask][iConcept][iAttribute];
                                    }
                                }
                                double[] adConceptResponses = new double[cConcepts];
                                // The choice is a 1-based concept index and sets that concept's
                                // response to 1. Values below 1, including 0 from a blank field,
                                // leave every response 0. Example: 3 design concepts plus an added
                                // none gives cConcepts 4, and a value of 4 marks the none row.
                                if (adResponses[iResponse] >= 1 &&
                                    adResponses[iResponse] <= cConcepts)
                                {
                                    // Convert.ToInt32 rounds to the nearest integer with ties to
                                    // even, so a value such as 2.5 selects concept 2.
                                    int idx = Convert.ToInt32(adResponses[iResponse]);
                                    adConceptResponses[idx - 1] = 1;
                                }
                                else if (adResponses[iResponse] > cConcepts)
                                {
                                    throw new Exception(
                                        $"The response for task {iTask + 1} ({adResponses[iResponse]}) is greater than the number of concepts (plus any none option).");
                                }
                                iResponse++;
                                task.Responses = adConceptResponses;
                                if (_noneType == CbcChoiceTaskNoneOption.DualResponse)
                                {
                                    // The code is read from the value right after the task's
                                    // choice: 0 is missing, 1 is would choose and 2 is would not
                                    // choose. Any other value after rounding throws.
                                    task.DualResponseChoice = Convert.ToInt32(adResponses[iResponse]) switch
                                    {
                                        0 => CbcDualNoneResponse.Missing,
                                        1 => CbcDualNoneResponse.WouldChoose,
                                        2 => CbcDualNoneResponse.WouldNotChoose,
                                        _ => throw new Exception(
                                                     $"The dual-none response for task {iTask + 1} ({adResponses[iResponse]}) is not valid."),
                                    };
                                    iResponse++;
                                }
                                respondent.AddTask(task);
                            }
                        }
                        break;
                    case CbcChoiceTaskResponseType.PerConcept:
                        {
                            // The expected count is the sum of concept counts plus one per task
                            // for an added none row. Example: 10 tasks of 3 concepts with an added
                            // none need 40 values.
                            int cTotalResponses = 0;
                            foreach (ConjointTask task in dversion)
                            {
                                cTotalResponses += task.ConceptCount;
                            }
                            if (!_designNasNoneOption && _noneType == CbcChoiceTaskNoneOption.Present)
                            {
                                cTotalResponses += cTasks;
                            }
                            if (adResponses.Length != cTotalResponses)
                            {
                                throw new Exception(
                                    $"The number of responses ({adResponses.Length}) is not equal to the total number of concepts (including none) for all tasks ({cTotalResponses}).");
                            }
                            int iResponse = 0;

                            for (int iTask = 0; iTask < cTasks; iTask++)
                            {
                                int cConcepts = dversion[iTask].ConceptCount;
                                if (!_designNasNoneOption && _noneType == CbcChoiceTaskNoneOption.Present)
                                {
                                    cConcepts++;
                                }
                                CbcChoiceTask task = new CbcChoiceTask
                                {
                                    Concepts = MatrixExtensions.AllocateMatrix<double>(cConcepts, dversion[iTask].AttributeCount)
                                };
                                for (int iConcept = 0; iConcept < dversion[iTask].ConceptCount; iConcept++)
                                {
                                    for (int iAttribute = 0; iAttribute < dversion[iTask].AttributeCount; iAttribute++)
                                    {
                                        task.Concepts[iConcept][iAttribute] = dversion[iTask][iConcept][iAttribute];
                                    }
                                }
                                double[] adConceptResponses = new double[cConcepts];
                                // Values are copied in order with no range check, so each task
                                // takes the next cConcepts numbers, for example constant-sum
                                // allocations.
                                for (int iConcept = 0; iConcept < cConcepts; iConcept++)
                                {
                                    adConceptResponses[iConcept] = adResponses[iResponse++];
                                }
                                task.Responses = adConceptResponses;
                                respondent.AddTask(task);
                            }
                        }
                        break;
                    case CbcChoiceTaskResponseType.BestWorst:
                        {
                            // Best-worst layout is best then worst per task, plus a dual none code
                            // when used. Example: 6 tasks need 12 values, or 18 with DualResponse.
                            int expectedResponses = cTasks * 2;
                            if (_noneType == CbcChoiceTaskNoneOption.DualResponse)
                            {
                                expectedResponses += cTasks;
                            }
                            if (adResponses.Length != expectedResponses)
                            {
                                if (_noneType == CbcChoiceTaskNoneOption.DualResponse)
                                {
                                    throw new Exception(
                                    $"The number of responses ({adResponses.Length}) should be three times the number of tasks ({cTasks}) (best and worst responses, plus a dual none response).");
                                }
                                throw new Exception(
                                    $"The number of responses ({adResponses.Length}) should be twice the number of tasks ({cTasks}) (best and worst responses).");
                            }

                            int iResponse = 0;

                            for (int iTask = 0; iTask < cTasks; iTask++)
                            {
                                int cConcepts = dversion[iTask].ConceptCount;
                                if (!_designNasNoneOption && _noneType == CbcChoiceTaskNoneOption.Present)
                                {
                                    cConcepts++;
                                }
                                CbcChoiceTask task = new CbcChoiceTask
                                {
                                    Concepts = MatrixExtensions.AllocateMatrix<double>(cConcepts, dversion[iTask].AttributeCount)
                                };
                                for (int iConcept = 0; iConcept < dversion[iTask].ConceptCount; iConcept++)
                                {
                                    for (int iAttribute = 0; iAttribute < dversion[iTask].AttributeCount; iAttribute++)
                                    {
                                        task.Concepts[iConcept][iAttribute] = dversion[iTask][iConcept][iAttribute];
                                    }
                                }
                                double[] adConceptResponses = new double[cConcepts];
                                // The best index works like the per-task choice: 1-based, in range
                                // gives 1, and below 1 leaves the row unmarked.
                                if (adResponses[iResponse] >= 1 &&
                                    adResponses[iResponse] <= cConcepts)
                                {
                                    int idx = Convert.ToInt32(adResponses[iResponse]);
                                    adConceptResponses[idx - 1] = 1;
                                }
                                else if (adResponses[iResponse] > cConcepts)
                                {
                                    throw new Exception(
                                        $"The best response for task {iTask + 1} ({adResponses[iResponse]}) is greater than the number of concepts (plus any none option).");
                                }
                                iResponse++;
                                // The worst index is read from the next value and marks its
                                // concept with -1. It is written after the best index.
                                if (adResponses[iResponse] >= 1 &&
                                    adResponses[iResponse] <= cConcepts)
                                {
                                    int idx = Convert.ToInt32(adResponses[iResponse]);
                                    adConceptResponses[idx - 1] = -1;
                                }
                                else if (adResponses[iResponse] > cConcepts)
                                {
                                    throw new Exception(
                                        $"The worst response for task {iTask + 1} ({adResponses[iResponse]}) is greater than the number of concepts (plus any none option).");
                                }
                                iResponse++;
                                task.Responses = adConceptResponses;
                                if (_noneType == CbcChoiceTaskNoneOption.DualResponse)
                                {
                                    task.DualResponseChoice = Convert.ToInt32(adResponses[iResponse]) switch
                                    {
                                        0 => CbcDualNoneResponse.Missing,
                                        1 => CbcDualNoneResponse.WouldChoose,
                                        2 => CbcDualNoneResponse.WouldNotChoose,
                                        _ => throw new Exception(
                                                     $"The dual-none response for task {iTask + 1} ({adResponses[iResponse]}) is not valid."),
                                    };
                                    iResponse++;
                                }
                                respondent.AddTask(task);
                            }
                        }
                        break;
                    default:
                        throw new Exception("Unknown response type");
                }

                return respondent;
            }
            catch (Exception ex)
            {
                // Closing here makes every later read throw "not opened" until a new instance is
                // created. The rethrown message is prefixed with the response file name.
                Close();
                throw new Exception("Error in '" + _responseFile + "': " + ex.Message);
            }
        }

        /// <summary>
        /// Only the first task of the first version is examined. A missing file, an empty design or
        /// any exception while reading returns false.
        /// </summary>
        public static bool DesignHasNoneOption(string strFile, CultureInfo locale)
        {
            ConjointDesignVersion version = null;
            try
            {
                if (File.Exists(strFile))
                {
                    using (var designFile = new CbcDesignFile(strFile, locale, true))
                    {
                        if (designFile.ReadNextVersion(out version))
                        {
                            ConjointTask task = version[0];
                            for (int iConcept = 0; iConcept < task.ConceptCount; iConcept++)
                            {
                                bool bIsNone = true;
                                for (int iAttribute = 0; iAttribute < task.AttributeCount; iAttribute++)
                                {
                                    if (task[iConcept][iAttribute] != 0)
                                    {
                                        bIsNone = false;
                                        break;
                                    }
                                }
                                if (bIsNone)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Results are returned through the ref arguments. Labels come from the design file when it
        /// has any, otherwise null. An attribute whose values are all non-negative integers is
        /// part-worth, with its level count set to the largest value seen. Any negative or
        /// fractional value makes it linear with 0 levels. Example: values 1, 2, 3 give 3 levels,
        /// while a single 0.5 turns it linear.
        /// </summary>
        public static void BuildAttributeTable(string strDesignFile, CultureInfo locale, ref int[] aiNumLevels,
            ref AttributeCodingMethod[] aenumCodings, ref string[] astrAttLabels)
        {
            using (var designFile = new CbcDesignFile(strDesignFile, locale, true))
            {
                bool bFoundVersion = false;

                if (designFile.AttributeLabels.Count > 0)
                {
                    astrAttLabels = designFile.AttributeLabels.ToArray();
                }
                else
                {
                    astrAttLabels = null;
                }
                ConjointDesignVersion nextVersion = null;
                while (designFile.ReadNextVersion(out nextVersion))
                {
                    if (!bFoundVersion)
                    {
                        // The arrays are sized once, from the first version read, and every level
                        // count starts at 0.
                        int cAttributes = designFile.AttributeCount;
                        aiNumLevels = new int[cAttributes];
                        aenumCodings = new AttributeCodingMethod[cAttributes];
                        for (int iAttribute = 0; iAttribute < cAttributes; iAttribute++)
                        {
                            aenumCodings[iAttribute] = AttributeCodingMethod.PartWorth;
                        }
                        bFoundVersion = true;
                    }
                    foreach (ConjointTask task in nextVersion)
                    {
                        foreach (double[] adConcept in task.Concepts)
                        {
                            for (int iAttribute = 0; iAttribute < adConcept.Length; iAttribute++)
                            {
                                // Once an attribute is linear it stays linear, and its values are
                                // no longer scanned.
                                if (aenumCodings[iAttribute] != AttributeCodingMethod.Linear)
                                {
                                    double dLevel = adConcept[iAttribute];

                                    if (dLevel >= 0 && ((dLevel % 1) == 0))
                                    {
                                        aiNumLevels[iAttribute] = Math.Max(aiNumLevels[iAttribute],
                                                                        Convert.ToInt32(dLevel));
                                    }
                                    else
                                    {
                                        aenumCodings[iAttribute] = AttributeCodingMethod.Linear;
                                        aiNumLevels[iAttribute] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Looks for any attribute that has more than one level or is not part-worth.
            bool bCont = true;
            for (int iAttribute = 0; iAttribute < aiNumLevels.Length && bCont; iAttribute++)
            {
                if (aiNumLevels[iAttribute] > 1 || aenumCodings[iAttribute] != AttributeCodingMethod.PartWorth)
                {
                    bCont = false;
                }
            }
            // Reached only when every attribute is part-worth with at most one level. The data
            // then carries no usable level coding, so every attribute is switched to linear.
            if (bCont)
            {
                for (int iAttribute = 0; iAttribute < aenumCodings.Length; iAttribute++)
                {
                    aenumCodings[iAttribute] = AttributeCodingMethod.Linear;
                }
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// Wraps a numeric CSV reader over the response file. Each record yields a respondent ID, a
    /// design version and the remaining fields as numbers.
    /// </summary>
    class RespondentFile : IDisposable
    {
        NumericCsvFileReader _reader;
        readonly string _fileName = string.Empty;
        readonly CultureInfo _locale;

        public RespondentFile(string fileName, CultureInfo locale)
        {
            _fileName = fileName;
            _locale = locale;
            _reader = new NumericCsvFileReader(fileName, locale, new int[1]);
        }

        ~RespondentFile()
        {
            Close();
        }

        /// <summary>
        /// Can be called more than once; after the first call _reader is null.
        /// </summary>
        public void Close()
        {
            _reader?.Close();
            _reader = null;
        }

        public void SeekToBegin()
        {
            _reader.SeekToBegin();
        }

        /// <summary>
        /// Returns false at end of file or for a record with an empty ID. Parse errors are rethrown
        /// with the file name and the reader's current line.
        /// </summary>
        public bool ReadNextRespondent(out string strRespondent,
            out int iVersion, out double[] adResponses)
        {
            strRespondent = string.Empty;
            iVersion = -1;
            adResponses = null;

            if (_reader == null)
            {
                throw new Exception("The file has not been opened.");
            }

            try
            {
                string[] astrRecord = _reader.ReadRecord();
                // A null or empty record is taken as the end of the data.
                if (astrRecord == null || astrRecord.Length == 0)
                {
                    return false;
                }
                int iField = 0;

                strRespondent = astrRecord[iField++];
                // The version is parsed with the given culture. A non-integer version fails here
                // and is reported with the line number.
                iVersion = int.Parse(astrRecord[iField++], _locale);
                // Every field after the ID and version is a response. A record with only one field
                // gives a negative length, which throws and is reported like a parse error.
                adResponses = new double[astrRecord.Length - 2];
                for (int iResponse = 0; iResponse < adResponses.Length; iResponse++)
                {
                    adResponses[iResponse] = 0;
                    // Blank or whitespace fields become 0. The per-task and best-worst readers
                    // treat 0 as no choice for that task.
                    if (astrRecord[iField].Trim().Length > 0)
                    {
                        adResponses[iResponse] = double.Parse(astrRecord[iField], _locale);
                    }
                    iField++;
                }
                if (iField != astrRecord.Length)
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure, including a parse failure, with the file name and the
                // reader's line so the bad row can be found.
                throw new Exception(string.Format(
                    "Error in '{0}' on line {1}:\n{2}",
                    _fileName, _reader.Line, ex.Message));
            }

            // A row with an empty ID ends reading the same way as end of file does.
            return (strRespondent.Length > 0);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
