/*
 * Loads a choice-based conjoint design and reads respondent answers against it, turning each
 * respondent's flat list of numbers into one ChoiceTask per design task. Open must run first: it
 * checks the design for an all-zero "none" concept, reads every design version into memory, opens
 * the respondent reader and settles how none options are handled. ReadNextRespondent then looks up
 * each respondent's version and decodes the values using the per-task, per-concept or best-worst
 * layout. Any failure while decoding closes the reader. The static helpers open the design file on
 * their own, to get attribute level counts and codings and a generic task list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static BRASATEC.Data.CBC.CBCData;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Choice data file reader that reads the design file and response file. Both types of
    /// response files are supported (per-concept and per-task).  This file reader will support
    /// both the BRASATEC encoded response file/design and the generic CSV design and respondent files.
    /// </summary>
    public class DualCSVChoiceFile : ICBCDataFile, IDisposable
    {
        /// <summary>
        /// Reader over the respondent file; Open sets it and Close sets it back to null, which is
        /// how ReadNextRespondent detects a closed file.
        /// </summary>
        private RespondentFile _responses;
        /// <summary>
        /// Effective none handling for every task; Open may replace the caller's choice with
        /// Present when per-concept responses meet a design that already contains a none concept.
        /// </summary>
        private ChoiceTaskNoneOption _noneType;
        /// <summary>
        /// True when the first task of the first design version holds a concept whose attributes
        /// are all zero; such a design carries its own none concept, so no extra row is appended to
        /// its tasks.
        /// </summary>
        private bool _designNasNoneOption = false;
        /// <summary>
        /// Every design version read by Open, keyed by its version number, so each respondent's
        /// version can be looked up.
        /// </summary>
        private ConjointDesign _design = new ConjointDesign();
        private string _designFile = string.Empty;
        /// <summary>
        /// Kept so error messages from ReadNextRespondent can name the file that failed.
        /// </summary>
        private string _responseFile = string.Empty;
        private ChoiceTaskResponseType _responseType = ChoiceTaskResponseType.PerConcept;

        #region Constructors & Destructors

        /// <summary>
        /// Default constructor
        /// </summary>
        private DualCSVChoiceFile()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DualCSVChoiceFile()
        {
            // Releases the respondent reader if Dispose or Close was never called; a second Close
            // does nothing because the field is nulled.
            Close();
        }

        #endregion

        /// <summary>
        /// Opens the files and reads all designs
        /// </summary>
        /// <param name="strDesignFile">The path and file name of the design file</param>
        /// <param name="strResponseFile">The path and file name of the responses file</param>
        /// <param name="enumResponseType">The format of the responses</param>
        /// <returns>A DualCSVChoiceFile object pointing to the specified files</returns>
        public static DualCSVChoiceFile Open(string strDesignFile, string strResponseFile,
            ChoiceTaskResponseType enumResponseType, ChoiceTaskNoneOption enumNoneType, System.Globalization.CultureInfo locale)
        {
            // The constructor is private, so Open is the only way to get an instance, and every
            // instance has its design loaded.
            DualCSVChoiceFile dcfRval = new DualCSVChoiceFile();
            dcfRval._designFile = strDesignFile;
            // The design is opened once here only to check for a none concept, then again below to
            // load all versions; a missing or unreadable file only makes this check return false.
            dcfRval._designNasNoneOption = DesignHasNoneOption(dcfRval._designFile, locale);

            using (DesignFile df = DesignFile.Open(strDesignFile, locale))
            {
                ConjointDesignVersion dv = null;
                // Reads until the design reader reports no more versions; the using block closes
                // the design file once all versions are in memory.
                while (df.ReadNextVersion(out dv))
                {
                    dcfRval._design.Add(dv.Version, dv);
                }
            }

            dcfRval._responseFile = strResponseFile;

            /* Open the response file and read all respondents */
            dcfRval._responses = RespondentFile.Open(strResponseFile, locale);
            dcfRval._responseType = enumResponseType;
            dcfRval._noneType = enumNoneType;

            // if none is implied in the data, we will assume that none is present (not dual responses...
            if (dcfRval._responseType == ChoiceTaskResponseType.PerConcept && dcfRval._designNasNoneOption)
            {
                // Per-concept values give one number per concept, so a none concept already in the
                // design is read like any other concept and treated as present.
                dcfRval._noneType = ChoiceTaskNoneOption.Present;
            }
            // This check can only fire when the design has no none concept, because otherwise the
            // override above has already replaced DualResponse with Present.
            if (dcfRval._responseType == ChoiceTaskResponseType.PerConcept
                && dcfRval._noneType == ChoiceTaskNoneOption.DualResponse)
            {
                throw new Exception("Dual none responses cannot be used with per-concept (constant sum) responses.");
            }
            // Reached with DualResponse only for per-task or best-worst responses; a design that
            // already lists a none concept cannot also take a separate none question.
            if (dcfRval._designNasNoneOption && dcfRval._noneType == ChoiceTaskNoneOption.DualResponse)
            {
                throw new Exception("Dual none responses cannot be used with none concepts in the design.");
            }

            return dcfRval;
        }

        #region ICBCDataFile Members

        /// <summary>
        /// Closes the file handle and releases the file lock
        /// </summary>
        public void Close()
        {
            // The null guard makes repeated calls harmless; Dispose, the finalizer and the error
            // path in ReadNextRespondent all call this.
            if (_responses != null)
            {
                _responses.Close();
                _responses = null;
            }
        }

        /// <summary>
        /// Seeks to the beginning of the input file (i.e. for a new iteration of the data set)
        /// </summary>
        public void SeekToBegin()
        {
            // Rewinds only the respondent reader; the design stays in memory, so another pass over
            // the respondents needs no reload.
            _responses.SeekToBegin();
        }

        /// <summary>
        /// Reads in the next respondents responses
        /// </summary>
        /// <returns>False if there are no more respondents</returns>
        public bool ReadNextRespondent(out CBCRespondent resp)
        {
            resp = null;
            // This check sits outside the try block, so the exception is thrown as is and is not
            // wrapped with the file name.
            if (_responses == null)
            {
                throw new Exception("The file has not been opened.");
            }

            try
            {
                string strId = string.Empty;
                int iVer = 0;
                double[] adResp;


                // The reader gives the respondent ID, the design version number and all of that
                // respondent's values as one flat array; false ends the loop over respondents.
                if (!_responses.ReadNextRespondent(out strId, out iVer, out adResp))
                {
                    return false;
                }

                // A null result for the respondent's version is reported as an invalid version.
                ConjointDesignVersion cdv = _design[iVer];
                if (cdv == null)
                {
                    throw new Exception(string.Format("Respondent {0} has an invalid version ({1}).", strId, iVer));
                }
                resp = new CBCRespondent();
                resp.ID = strId;
                int iTasks = cdv.NumTasks;

                switch (_responseType)
                {
                    case ChoiceTaskResponseType.PerTask:
                        /* All responses must exist for all tasks for this respondent or
                             * there is an error. We assume that the order is the same as the tasks
                             * in the design file. */
                        int iNumResps = iTasks;
                        // The per-task layout is one chosen concept number per task, with a
                        // dual-none value right after each choice when DualResponse is used; for
                        // example, 8 tasks need 8 values, or 16 with dual responses.
                        if (_noneType == ChoiceTaskNoneOption.DualResponse)
                        {
                            iNumResps *= 2;
                        }
                        if (adResp.Length != iNumResps)
                        {
                            if (_noneType == ChoiceTaskNoneOption.DualResponse)
                            {
                                throw new Exception(
                                    string.Format(
                                        "The number of responses ({0}) should be twice the number of tasks ({1}) (task response and dual none response).",
                                        adResp.Length, iTasks));
                            }
                            else
                            {
                                throw new Exception(
                                    string.Format("The number of responses ({0}) should be equal to the number of tasks ({1}).",
                                    adResp.Length, iTasks));
                            }
                        }
                        int iRespIdx = 0;

                        for (int i = 0; i < iTasks; i++)
                        {
                            // A none concept is appended as an extra row only when the caller
                            // asked for Present and the design has no none concept of its own;
                            // that row is never filled below, so its attribute values stay zero.
                            int iConcepts = cdv[i].NumConcepts;
                            if (!_designNasNoneOption && _noneType == ChoiceTaskNoneOption.Present)
                            {
                                iConcepts++;
                            }
                            ChoiceTask ct = new ChoiceTask();
                            ct.Concepts = new double[iConcepts, cdv[i].NumAttributes];

                            // Copies only the design's own concepts, so an appended none row keeps
                            // the zeros it was allocated with.
                            for (int j = 0; j < cdv[i].NumConcepts; j++)
                            {
                                for (int k = 0; k < cdv[i].NumAttributes; k++)
                                {
                                    ct[j, k] = cdv[i][j, k];
                                }
                            }

                            // The response is one-hot: a value r from 1 to iConcepts sets element
                            // r-1 to 1. With 3 design concepts plus an appended none, iConcepts is
                            // 4 and a value of 4 gives [0,0,0,1]. A value below 1, such as 0,
                            // leaves every element zero, so no concept is chosen.
                            double[] adTaskResp = new double[iConcepts];
                            if (adResp[iRespIdx] >= 1 &&
                               adResp[iRespIdx] <= iConcepts)
                            {
                                // Convert.ToInt32 rounds to the nearest integer, and halves go to
                                // the even neighbour, so both 1.5 and 2.5 select concept 2.
                                int iSelectedConcept = Convert.ToInt32(adResp[iRespIdx]);
                                adTaskResp[iSelectedConcept - 1] = 1;
                            }
                            else if (adResp[iRespIdx] > iConcepts)
                            {
                                throw new Exception(
                                    string.Format("The response for task {0} ({1}) is greater than the number of concepts (plus any none option).",
                                    i + 1, adResp[iRespIdx]));
                            }
                            // The index moves past the choice whether or not it marked a concept,
                            // which keeps the interleaved choice and dual-none values aligned.
                            iRespIdx++;
                            ct.Responses = adTaskResp;
                            if (_noneType == ChoiceTaskNoneOption.DualResponse)
                            {
                                // The dual-none value follows its task's choice; after rounding, 0
                                // means missing, 1 would choose, 2 would not choose, and any other
                                // value aborts this respondent.
                                switch (Convert.ToInt32(adResp[iRespIdx]))
                                {
                                    case 0:
                                        ct.DualResponseChoice = DualNoneResponse.Missing;
                                        break;
                                    case 1:
                                        ct.DualResponseChoice = DualNoneResponse.WouldChoose;
                                        break;
                                    case 2:
                                        ct.DualResponseChoice = DualNoneResponse.WouldNotChoose;
                                        break;
                                    default:
                                        throw new Exception(
                                            string.Format("The dual-none response for task {0} ({1}) is not valid.",
                                            i + 1, adResp[iRespIdx]));
                                }
                                iRespIdx++;
                            }
                            resp.AddTask(ct);
                        }
                        break;
                    // DualResponse cannot reach this branch, since Open rejects it with
                    // per-concept responses, so no dual-none values are read here.
                    case ChoiceTaskResponseType.PerConcept:
                        /* All responses must exist for all concepts for all tasks for this
                         * respondent or there is an error. We assume that the order is the same as the concepts
                         * in the design file. */
                        int iTotalConcepts = 0;
                        // The per-concept layout has one value per concept, with tasks in design
                        // order; the expected count is the sum of concepts over all tasks.
                        foreach (ConjointTask ctk in cdv.Tasks)
                        {
                            iTotalConcepts += ctk.NumConcepts;
                        }
                        if (!_designNasNoneOption && _noneType == ChoiceTaskNoneOption.Present)
                        {
                            // Adds one appended none concept per task; for example, 2 tasks of 3
                            // concepts need 6 values, or 8 when a none concept is appended.
                            iTotalConcepts += iTasks;
                        }
                        if (adResp.Length != iTotalConcepts)
                        {
                            throw new Exception(
                                string.Format("The number of responses ({0}) is not equal to the total number of concepts (including none) for all tasks ({1}).",
                                adResp.Length, iTotalConcepts));
                        }
                        int iRespIdx1 = 0;
                        for (int i = 0; i < iTasks; i++)
                        {
                            int iConcepts = cdv[i].NumConcepts;
                            if (!_designNasNoneOption && _noneType == ChoiceTaskNoneOption.Present)
                            {
                                iConcepts++;
                            }
                            ChoiceTask ct = new ChoiceTask();
                            ct.Concepts = new double[iConcepts, cdv[i].NumAttributes];

                            for (int j = 0; j < cdv[i].NumConcepts; j++)
                            {
                                for (int k = 0; k < cdv[i].NumAttributes; k++)
                                {
                                    ct[j, k] = cdv[i][j, k];
                                }
                            }

                            double[] adTaskResp = new double[iConcepts];
                            for (int j = 0; j < iConcepts; j++)
                            {
                                // Values are copied unchanged, so constant-sum amounts pass
                                // through as given; with 4 concepts per task, task 1 takes values
                                // 0 to 3 and task 2 takes values 4 to 7.
                                adTaskResp[j] = adResp[iRespIdx1++];
                            }

                            ct.Responses = adTaskResp;
                            resp.AddTask(ct);
                        }
                        break;
                    case ChoiceTaskResponseType.BestWorst:
                        {
                            // The best-worst layout is best then worst for each task, plus a
                            // dual-none value when DualResponse is used; for example, 6 tasks need
                            // 12 values, or 18 with dual responses.
                            int iNumRespsBestWorst = iTasks * 2;
                            if (_noneType == ChoiceTaskNoneOption.DualResponse)
                            {
                                iNumRespsBestWorst += iTasks;
                            }
                            if (adResp.Length != iNumRespsBestWorst)
                            {
                                if (_noneType == ChoiceTaskNoneOption.DualResponse)
                                {
                                    throw new Exception(
                                        string.Format(
                                            "The number of responses ({0}) should be three times the number of tasks ({1}) (best and worst responses, plus a dual none response).",
                                            adResp.Length, iTasks));
                                }
                                else
                                {
                                    throw new Exception(
                                        string.Format(
                                            "The number of responses ({0}) should be twice the number of tasks ({1}) (best and worst responses).",
                                            adResp.Length, iTasks));
                                }
                            }
                            int iRespIdxBestWorst = 0;

                            for (int i = 0; i < iTasks; i++)
                            {
                                int iConcepts = cdv[i].NumConcepts;
                                if (!_designNasNoneOption && _noneType == ChoiceTaskNoneOption.Present)
                                {
                                    iConcepts++;
                                }
                                ChoiceTask ct = new ChoiceTask();
                                ct.Concepts = new double[iConcepts, cdv[i].NumAttributes];

                                for (int j = 0; j < cdv[i].NumConcepts; j++)
                                {
                                    for (int k = 0; k < cdv[i].NumAttributes; k++)
                                    {
                                        ct[j, k] = cdv[i][j, k];
                                    }
                                }

                                // Best is marked 1 and worst -1 in the same array, and values
                                // below 1 leave that mark out; if best and worst name the same
                                // concept, the later -1 replaces the 1.
                                double[] adTaskResp = new double[iConcepts];
                                if (adResp[iRespIdxBestWorst] >= 1 &&
                                   adResp[iRespIdxBestWorst] <= iConcepts)
                                {
                                    int iSelectedConcept = Convert.ToInt32(adResp[iRespIdxBestWorst]);
                                    adTaskResp[iSelectedConcept - 1] = 1;
                                }
                                else if (adResp[iRespIdxBestWorst] > iConcepts)
                                {
                                    throw new Exception(
                                        string.Format("The best response for task {0} ({1}) is greater than the number of concepts (plus any none option).",
                                        i + 1, adResp[iRespIdxBestWorst]));
                                }
                                // Advances past the best value even when it marked nothing, so the
                                // worst value is always read from the next position.
                                iRespIdxBestWorst++;

                                if (adResp[iRespIdxBestWorst] >= 1 &&
                                   adResp[iRespIdxBestWorst] <= iConcepts)
                                {
                                    int iSelectedConcept = Convert.ToInt32(adResp[iRespIdxBestWorst]);
                                    adTaskResp[iSelectedConcept - 1] = -1;
                                }
                                else if (adResp[iRespIdxBestWorst] > iConcepts)
                                {
                                    throw new Exception(
                                        string.Format("The worst response for task {0} ({1}) is greater than the number of concepts (plus any none option).",
                                        i + 1, adResp[iRespIdxBestWorst]));
                                }
                                iRespIdxBestWorst++;

                                ct.Responses = adTaskResp;
                                if (_noneType == ChoiceTaskNoneOption.DualResponse)
                                {
                                    // Uses the same 0, 1, 2 mapping as the per-task branch, read
                                    // after the worst value.
                                    switch (Convert.ToInt32(adResp[iRespIdxBestWorst]))
                                    {
                                        case 0:
                                            ct.DualResponseChoice = DualNoneResponse.Missing;
                                            break;
                                        case 1:
                                            ct.DualResponseChoice = DualNoneResponse.WouldChoose;
                                            break;
                                        case 2:
                                            ct.DualResponseChoice = DualNoneResponse.WouldNotChoose;
                                            break;
                                        default:
                                            throw new Exception(
                                                string.Format("The dual-none response for task {0} ({1}) is not valid.",
                                                i + 1, adResp[iRespIdxBestWorst]));
                                    }
                                    iRespIdxBestWorst++;
                                }
                                resp.AddTask(ct);
                            }
                        }
                        break;
                    default:
                        throw new Exception("Unknown response type");
                }
            }
            catch (Exception e)
            {
                // Any decoding failure closes the respondent reader, so later calls hit the
                // not-opened error; the message is rethrown with the response file path in front
                // of it.
                Close();
                throw new Exception(string.Format("Error in '{0}':\n{1}", _responseFile, e.Message));
            }
            // Only reached after a respondent was built, since every failure throws, so this
            // returns true.
            return (resp != null);
        }

        #endregion

        #region Static Helpers

        /// <summary>
        /// Looks only at the first task of the first version; any concept whose attribute values
        /// are all zero, such as a row [0, 0, 0], counts as a none option.
        /// </summary>
        public static bool DesignHasNoneOption(string strFile, System.Globalization.CultureInfo locale)
        {
            //Concepts of the first task in the first version.
            try
            {

                if (File.Exists(strFile))
                {
                    using (DesignFile df = DesignFile.Open(strFile, locale))
                    {
                        ConjointDesignVersion cdv;
                        if (df.ReadNextVersion(out cdv))
                        {
                            ConjointTask ct = cdv[0];
                            for (int i = 0; i < ct.NumConcepts; i++)
                            {
                                // Starts true so one non-zero value is enough to rule the concept
                                // out; a concept with no attributes keeps it true and so counts as
                                // none.
                                bool bAllZero = true;
                                for (int j = 0; j < ct.NumAttributes; j++)
                                {
                                    if (ct[i, j] != 0)
                                    {
                                        bAllZero = false;
                                        break;
                                    }
                                }
                                if (bAllZero)
                                {
                                    // The concept is a "none" option.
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
            // Reached for a missing file, a design with no versions, a first task with no all-zero
            // concept, or an exception swallowed above.
            return false;
        }

        /// <summary>
        /// Counts the number of attributes and discerns the levels per attribute
        /// </summary>
        public static void BuildAttributeTable(string strDesignFile, System.Globalization.CultureInfo locale,
            ref int[] aiNumLevels, ref AttributeCodingMethod[] aenumCodings, ref string[] astrAttLabels)
        {
            using (DesignFile df = DesignFile.Open(strDesignFile, locale))
            {
                bool bInitialized = false;
                // Labels come from the design file when it has any; otherwise the caller gets
                // null.
                if (df.AttributeLabels.Length > 0)
                {
                    astrAttLabels = df.AttributeLabels;
                }
                else
                {
                    astrAttLabels = null;
                }

                ConjointDesignVersion cdv = null;
                while (df.ReadNextVersion(out cdv))
                {
                    // Arrays are created from the file's attribute count when the first version is
                    // read, with every coding starting as Categorical and zero levels; if no
                    // version is read, the arrays the caller passed by ref stay in place.
                    if (!bInitialized)
                    {
                        int iAtts = df.NumAttributes;
                        aiNumLevels = new int[iAtts];
                        aenumCodings = new AttributeCodingMethod[iAtts];
                        for (int i = 0; i < iAtts; i++)
                        {
                            aenumCodings[i] = AttributeCodingMethod.Categorical;
                        }
                        bInitialized = true;
                    }
                    foreach (ConjointTask ct in cdv.Tasks)
                    {
                        foreach (ConjointConcept cc in ct.Concepts)
                        {
                            for (int i = 0; i < cc.NumAttributes; i++)
                            {
                                // Once an attribute is Continuous it stays Continuous, and its
                                // values are no longer examined.
                                if (aenumCodings[i] != AttributeCodingMethod.Continuous)
                                {
                                    double d = cc[i];
                                    // A non-negative whole number is taken as a level code, and
                                    // the level count is the largest code seen, not the number of
                                    // distinct codes, so values 1, 2 and 5 give 5 levels. A
                                    // negative or fractional value such as 1.5 makes the attribute
                                    // Continuous with 0 levels.
                                    if (d >= 0 && d % 1 == 0)
                                    {
                                        aiNumLevels[i] = Math.Max(aiNumLevels[i], Convert.ToInt32(d));
                                    }
                                    else
                                    {
                                        aenumCodings[i] = AttributeCodingMethod.Continuous;
                                        aiNumLevels[i] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // If every attribute is Categorical with at most one level, for example a design coded
            // only with 0 and 1, all attributes are switched to Continuous; one attribute with 2
            // or more levels, or one already Continuous, leaves the codings as they are.
            bool bFlat = true;
            for (int i = 0; i < aiNumLevels.Length && bFlat; i++)
            {
                if (aiNumLevels[i] > 1 || aenumCodings[i] != AttributeCodingMethod.Categorical)
                {
                    bFlat = false;
                }
            }
            if (bFlat)
            {
                for (int i = 0; i < aenumCodings.Length; i++)
                {
                    aenumCodings[i] = AttributeCodingMethod.Continuous;
                }
            }
        }

        /// <summary>
        /// Generates a list of tasks taking each version into account
        /// </summary>
        public static IEnumerable<ChoiceTaskListItem> BuildTaskList(string strDesignFile, System.Globalization.CultureInfo locale)
        {
            List<ChoiceTaskListItem> aRval = new List<ChoiceTaskListItem>();
            using (DesignFile df = DesignFile.Open(strDesignFile, locale))
            {
                // The list length is the largest task count over all versions, so versions with 10
                // and 12 tasks give 12 items, labelled Task1 to Task12 and each marked Random.
                int iMaxTasks = 0;
                ConjointDesignVersion cdv = null;
                while (df.ReadNextVersion(out cdv))
                {
                    iMaxTasks = Math.Max(iMaxTasks, cdv.NumTasks);
                }

                for (int i = 0; i < iMaxTasks; i++)
                {
                    aRval.Add(new ChoiceTaskListItem(string.Format("Task{0}", i + 1),
                        ChoiceTaskType.Random, true));
                }
            }
            return aRval;
        }

        /// <summary>
        /// Allows use in a using block; it only closes the respondent reader, because the design
        /// files are already closed once Open returns.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
        #endregion
    }
}
