/*
 * Turns each respondent's build-your-own, screening and choice tasks into a plain-text stream of
 * expanded choice tasks, one block per respondent, and afterwards writes a matching attribute file
 * that labels every column. AddRespondent first counts the expanded tasks with
 * ComputeNumExpandedTasks and writes a header holding that count and the parameter count. It then
 * hands each task to the writer for its type, and for some respondents appends threshold-only
 * tasks through WriteMissingLevelTasks. Shared state grows across respondents: the None Threshold
 * flag, the switch to sequential IDs, the summed attribute's range and the written counts.
 * WriteAttributeFile and GetReport read that state, so they belong after the last AddRespondent
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Files.Writers.Acbc.LegacyCho
{
    /// <summary>
    /// This class writes an output file for non-compensatory + utility coding for use in legacy estimation software - CBC/HB and Latent Class.
    /// </summary>
    public class AcbcLegacyChoiceFileWriter : IDisposable
    {
        /// <summary>
        /// Path of the choice file. The attribute file takes the same name with an ".att"
        /// extension, and GetReport quotes this path in its success message.
        /// </summary>
        private string _strFile = string.Empty;
        /// <summary>
        /// Open from construction until Close, which sets it to null. The null marks the writer as
        /// already closed.
        /// </summary>
        private StreamWriter _writer = null;
        private IAttributeModel _attributeModel = null;
        /// <summary>
        /// Indexed by attribute position, so it needs one entry for each attribute in the model. An
        /// entry of LevelsOmitted adds a boundary threshold parameter for that attribute.
        /// </summary>
        private List<AcbcOmittedLevelOption> _lstOmissions = new List<AcbcOmittedLevelOption>();
        /// <summary>
        /// Index of the attribute written as a continuous summed value instead of a level code; -1
        /// means there is none.
        /// </summary>
        private int _iSummedAttribute = -1;
        /// <summary>
        /// Multiplies every summed value written to the choice file, and the range later written to
        /// the attribute file.
        /// </summary>
        private double _dSummedAttributeRescaleFactor = 1;
        /// <summary>
        /// Once true it never turns off. While true, each concept line carries one extra None
        /// Threshold column after the attribute columns.
        /// </summary>
        private bool _bScreenerParameter = false;
        /// <summary>
        /// Attribute indices whose build-your-own choices produce no expanded tasks.
        /// </summary>
        private List<int> _lstBYOExcludedAtts = null;
        /// <summary>
        /// Sticky like the screener flag: once set, every later respondent gets a generated number
        /// instead of its own ID.
        /// </summary>
        private bool _bAlphaNumericIDs = false;

        /// <summary>
        /// Seeded with the int extremes so the first observed summed value replaces both bounds
        /// through Math.Min and Math.Max.
        /// </summary>
        private double _dSummedAttributeMin = int.MaxValue;
        private double _dSummedAttributeMax = int.MinValue;

        /// <summary>
        /// Both counters only grow after a respondent block is written in full; GetReport reports
        /// them.
        /// </summary>
        int _iExpandedTasksWritten = 0;
        int _iRespondentsWritten = 0;
        /// <summary>
        /// Every ID written so far, whether the respondent's own or a generated one. Generated
        /// numbers skip these so they do not repeat an earlier ID.
        /// </summary>
        private readonly HashSet<string> _writtenIDs = new HashSet<string>();

        public AcbcLegacyChoiceFileWriter(string strFile, 
                                          IAttributeModel modelinfo,
                                          IEnumerable<AcbcOmittedLevelOption> omissions,
                                          int iSummedAttribute,
                                          double dSummedAttributeRescaleFactor,
                                          IEnumerable<int> byoexcludedattributes,
                                          double dBYOLevelTaskWeight,
                                          bool bScreenerTasksPresent)
        {
            _strFile = strFile;
            // The second argument is false, so an existing file is overwritten instead of appended
            // to. ASCII encoding applies to every line of the choice file.
            _writer = new StreamWriter(strFile, false, Encoding.ASCII);

            _attributeModel = modelinfo;
            // The inputs are copied into new lists, so later changes to the caller's sequences do
            // not affect the writer, and the lists can be indexed by attribute.
            _lstOmissions = omissions.ToList();
            _iSummedAttribute = iSummedAttribute;
            _dSummedAttributeRescaleFactor = dSummedAttributeRescaleFactor;
            _lstBYOExcludedAtts = byoexcludedattributes.ToList();
            // Only the starting value. AddRespondent turns the flag on when it meets a screener
            // task.
            _bScreenerParameter = bScreenerTasksPresent;
        }
        /// <summary>
        /// The finalizer only closes the writer. Close sets it to null, so calling Close again here
        /// after Dispose does nothing; a failure on a stream finalized first is ignored.
        /// </summary>
        ~AcbcLegacyChoiceFileWriter()
        {
            try { this.Close(); }
            catch (Exception) { }
        }

        /// <summary>
        /// Writes one respondent block: a header line, then the expanded tasks. Returns false with
        /// a message in strResults when the respondent is skipped or fails. An exception stops the
        /// block partway, and the lines already written for it are cut from the file again.
        /// </summary>
        public bool AddRespondent(AcbcRespondent resp, ref string strResults)
        {
            long lBlockStart = -1;
            try
            {
                // This runs before any line is written, because the standard and build-your-own
                // writers read the flag to decide whether to add the None Threshold column.
                _bScreenerParameter |= resp.Tasks.Any(t => t.Type == AcbcTaskType.Screener);
                // Once any ID is not an integer, every later respondent is numbered sequentially
                // (written count + 1, or the next number not yet written) instead of using its own ID.
                _bAlphaNumericIDs |= !resp.ID.IsInteger();

                // The count comes first because the header line must carry it. A failure in here
                // leaves lBlockStart at -1, so the catch blocks have nothing to cut.
                var numExpandedTasks = this.ComputeNumExpandedTasks(resp);
                if (numExpandedTasks > 0)
                {
                    int iNumParams = 0;
                    // One parameter for each non-Excluded attribute, one more for each attribute
                    // with omitted levels, and one for the None Threshold. For example, with three
                    // attributes where one is Excluded and one has LevelsOmitted, the count is 2 +
                    // 1 = 3, or 4 when screener tasks are present.
                    for (int att = 0; att < _attributeModel.Count; att++)
                    {
                        if (_attributeModel.AttributeCodingMethods[att] != AttributeCodingMethod.Excluded)
                        {
                            iNumParams++;
                        }

                        if (this.NeedsExtraTasksForExcludedLevelUtilities(att))
                        {
                            iNumParams++;
                        }
                    }

                    if (_bScreenerParameter)
                    {
                        iNumParams++;
                    }

                    // For example, if respondent "2" is written first and "x" comes next, iNext
                    // starts at 1 + 1 = 2. Since "2" is taken, the loop moves on and "x" is
                    // written as "3".
                    var strID = resp.ID;
                    if (_bAlphaNumericIDs)
                    {
                        // Numbers already written as IDs by earlier respondents are skipped.
                        var iNext = _iRespondentsWritten + 1;
                        while (_writtenIDs.Contains(iNext.ToString()))
                        {
                            iNext++;
                        }
                        strID = iNext.ToString();
                    }

                    // Flushing first pushes buffered text into the stream, so Position marks the
                    // true start of this block for a later cut by DiscardFrom.
                    _writer.Flush();
                    lBlockStart = _writer.BaseStream.Position;
                    // Header line: ID, 0, parameter count, expanded task count, 0.
                    _writer.WriteLine("{0} {1} {2} {3} {4}", strID, 0, iNumParams, numExpandedTasks, 0);

                    foreach (var task in resp.Tasks)
                    {
                        switch (task.Type)
                        {
                            case AcbcTaskType.BYO:
                                // The summed range is collected from the rescaled values actually
                                // shown: only concept 0 for build-your-own tasks, every concept
                                // for the other task types.
                                if (_iSummedAttribute != -1)
                                {
                                    _dSummedAttributeMin = Math.Min(_dSummedAttributeMin, task[0][_iSummedAttribute] * _dSummedAttributeRescaleFactor);
                                    _dSummedAttributeMax = Math.Max(_dSummedAttributeMax, task[0][_iSummedAttribute] * _dSummedAttributeRescaleFactor);
                                }

                                this.WriteBYOTask(resp, task);

                                break;

                            case AcbcTaskType.Screener:
                                if (_iSummedAttribute != -1)
                                {
                                    for (int cpt = 0; cpt < task.ConceptCount; cpt++)
                                    {
                                        _dSummedAttributeMin = Math.Min(_dSummedAttributeMin, task[cpt][_iSummedAttribute] * _dSummedAttributeRescaleFactor);
                                        _dSummedAttributeMax = Math.Max(_dSummedAttributeMax, task[cpt][_iSummedAttribute] * _dSummedAttributeRescaleFactor);
                                    }
                                }

                                this.WriteScreenerTask(resp, task);

                                break;

                            case AcbcTaskType.Standard:
                                if (_iSummedAttribute != -1)
                                {
                                    for (int cpt = 0; cpt < task.ConceptCount; cpt++)
                                    {
                                        _dSummedAttributeMin = Math.Min(_dSummedAttributeMin, task[cpt][_iSummedAttribute] * _dSummedAttributeRescaleFactor);
                                        _dSummedAttributeMax = Math.Max(_dSummedAttributeMax, task[cpt][_iSummedAttribute] * _dSummedAttributeRescaleFactor);
                                    }
                                }

                                this.WriteStandardTask(resp, task);

                                break;

                            default:
                                // This fires only for a type that ComputeNumExpandedTasks also
                                // rejects, so it is reached only if the task list differs from
                                // what was counted.
                                throw new Exception("Unknown task type");
                        }
                    }

                    // This test must match the one in ComputeNumExpandedTasks, because those extra
                    // tasks are already part of the count in the header. Threshold-only tasks are
                    // written when the respondent has no build-your-own task, or when every
                    // attribute other than the summed one is excluded from build-your-own.
                    var nonByoAttributes = _attributeModel.Count;
                    if (_iSummedAttribute != -1)
                    {
                        nonByoAttributes--;
                    }
                    if (resp.Tasks.Count(t => t.Type == AcbcTaskType.BYO) == 0 || _lstBYOExcludedAtts.Count == nonByoAttributes)
                    {
                        this.WriteMissingLevelTasks(resp);
                    }

                    // These run only after the whole block is written, so a skipped or failed
                    // respondent leaves the counts and the set of written IDs unchanged.
                    _iExpandedTasksWritten += numExpandedTasks;
                    _iRespondentsWritten++;
                    _writtenIDs.Add(strID);
                }
                else
                {
                    strResults = string.Format("Respondent {0} was skipped because there were no eligible tasks for estimation.", resp.ID);
                    return false;
                }
            }
            catch (IndexOutOfRangeException)
            {
                // The flags and summed range set earlier in this call stay as they are; only the
                // partial block is removed from the file.
                this.DiscardFrom(lBlockStart);
                strResults = "A level was encountered in the respondent which does not exist.  The attributes may have been changed after data was collected.";
                return false;
            }
            catch (Exception e)
            {
                this.DiscardFrom(lBlockStart);
                strResults = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cuts the file back to the given position, dropping a respondent block written only in
        /// part. A negative position means nothing of the block was written.
        /// </summary>
        private void DiscardFrom(long lPosition)
        {
            // A negative position comes from a failure before the header was written, so there is
            // nothing to cut.
            if (lPosition >= 0)
            {
                // Flushing before truncating puts every buffered line into the stream first, so
                // the cut also removes text still held by the writer.
                _writer.Flush();
                _writer.BaseStream.SetLength(lPosition);
            }
        }

        /// <summary>
        /// Writes a label section and then a "/@" section. Both list the model's attributes first,
        /// then the None Threshold, then one boundary threshold per attribute with omitted levels,
        /// which is the same order as the columns in the choice file. This reads the screener flag
        /// and the summed range, so call it after every respondent has been added.
        /// </summary>
        public void WriteAttributeFile()
        {
            // Path.ChangeExtension replaces the choice file's extension, so for example "data.cho"
            // gives "data.att". This file is written as UTF-8, unlike the ASCII choice file.
            using (var attWriter = new StreamWriter(Path.ChangeExtension(_strFile, ".att"), false, Encoding.UTF8))
            {
                for (int i = 0; i < _attributeModel.Count; i++)
                {
                    if (i != _iSummedAttribute)
                    {
                        for (int j = 0; j < _attributeModel[i].Count; j++)
                        {
                            var attLevelText = _attributeModel[i][j].Label;
                            // Carriage returns are dropped and line feeds become underscores,
                            // which keeps each label on one line; percent signs become underscores
                            // as well.
                            attLevelText = attLevelText.Replace("\r", "");
                            attLevelText = attLevelText.Replace("\n", "_");
                            attLevelText = attLevelText.Replace("%", "_");
                            // An empty or whitespace label is written as ":" so the label line is
                            // never blank; blank lines separate entries in this section.
                            if (string.IsNullOrWhiteSpace(attLevelText))
                            {
                                attWriter.WriteLine(":");
                            }
                            else
                            {
                                attWriter.WriteLine(attLevelText);
                            }
                            attWriter.WriteLine();
                        }
                        attWriter.WriteLine();
                    }
                    else
                    {
                        // The summed attribute is treated as two levels, the low and high ends of
                        // its range, so its label appears twice.
                        attWriter.WriteLine("Summed Price");
                        attWriter.WriteLine();
                        attWriter.WriteLine("Summed Price");
                        attWriter.WriteLine();
                        attWriter.WriteLine();
                    }
                }
                // Pseudo-attribute for the screener column, also with two labels.
                if (_bScreenerParameter)
                {
                    attWriter.WriteLine("None Threshold");
                    attWriter.WriteLine();
                    attWriter.WriteLine("None Threshold");
                    attWriter.WriteLine();
                    attWriter.WriteLine();
                }

                // One boundary pseudo-attribute per attribute that has LevelsOmitted, numbered by
                // that attribute's 1-based position.
                for (int i = 0; i < _attributeModel.Count; i++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(i))
                    {
                        var strThresholdName = string.Format("Boundary Threshold, Attribute {0}", i + 1);
                        attWriter.WriteLine(strThresholdName);
                        attWriter.WriteLine();
                        attWriter.WriteLine(strThresholdName);
                        attWriter.WriteLine();
                        attWriter.WriteLine();
                    }
                }

                // Total entries in the "/@" section: every model attribute plus each
                // pseudo-attribute. For example, five attributes with a screener and two
                // attributes with omitted levels give 5 + 1 + 2 = 8.
                var iNumAttributesLabels = _attributeModel.Count;
                if (_bScreenerParameter)
                {
                    iNumAttributesLabels++;
                }
                for (int i = 0; i < _attributeModel.Count; i++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(i))
                    {
                        iNumAttributesLabels++;
                    }
                }
                attWriter.WriteLine("/@");
                attWriter.WriteLine("{0}", iNumAttributesLabels);
                for (int i = 0; i < _attributeModel.Count; i++)
                {
                    var attText = _attributeModel[i].Label;
                    attText = attText.Replace("\r", "");
                    attText = attText.Replace("\n", "_");
                    attText = attText.Replace("%", "_");

                    if (string.IsNullOrWhiteSpace(attText))
                    {
                        attText = ":";
                    }
                    if (i != _iSummedAttribute)
                    {
                        // A line with the level count and the label, then a line with each level's
                        // value separated by spaces.
                        attWriter.WriteLine("{0}  {1}", _attributeModel[i].Count, attText);
                        for (int j = 0; j < _attributeModel[i].Count; j++)
                        {
                            attWriter.Write(" {0}", _attributeModel[i][j].Value);
                        }
                        attWriter.WriteLine();
                    }
                    else
                    {
                        // The summed attribute is declared with two levels whose values are the
                        // smallest and largest rescaled sums seen by AddRespondent.
                        attWriter.WriteLine("2  {0}", attText);
                        attWriter.WriteLine(" {0} {1}", _dSummedAttributeMin, _dSummedAttributeMax);
                    }
                }

                // Both pseudo-attribute kinds take the values 0 and 1, matching the 0 or 1 written
                // in their columns.
                if (_bScreenerParameter)
                {
                    attWriter.WriteLine("2  None Threshold");
                    attWriter.WriteLine(" 0 1");
                }

                for (int i = 0; i < _attributeModel.Count; i++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(i))
                    {
                        attWriter.WriteLine("2  Boundary Threshold, Attribute {0}", i + 1);
                        attWriter.WriteLine(" 0 1");
                    }
                }
            }
        }

        /// <summary>
        /// Fills in the respondent and expanded-task totals and builds a message. The setup notes
        /// are appended to whatever strResults already holds, but the two failure messages replace
        /// it entirely.
        /// </summary>
        public bool GetReport(ref int iNumRespondentsBuilt, ref int iTotalTasks, ref string strResults)
        {
            try
            {
                iNumRespondentsBuilt = _iRespondentsWritten;
                iTotalTasks = _iExpandedTasksWritten;

                // The 1-based attribute number of the next pseudo-attribute in the attribute file.
                // For example, with five attributes the None Threshold is attribute 6 and boundary
                // thresholds start at 7; without a screener they start at 6.
                int iNextComment = _attributeModel.Count + 1;
                if (_iSummedAttribute != -1)
                {
                    strResults += string.Format("Attribute {0} '{1}' should be set as 'User Specified' within CBC/HB or Latent Class.\n", _iSummedAttribute + 1, _attributeModel[_iSummedAttribute].Label);
                }

                if (_bScreenerParameter)
                {
                    strResults += string.Format("Attribute {0} 'None Threshold' should be set as 'User Specified' within CBC/HB or Latent Class.\n", _attributeModel.Count + 1);
                    iNextComment += 1;
                }

                for (int i = 0; i < _attributeModel.Count; i++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(i))
                    {
                        strResults += string.Format("Attribute {0} 'Boundary Threshold, Attribute {1}' should be set as 'User Specified' within CBC/HB or Latent Class.\n", iNextComment++, i + 1);
                    }
                }

                // Success needs at least one respondent and one expanded task; otherwise one of
                // the two failure texts is chosen.
                if (_iRespondentsWritten > 0 && _iExpandedTasksWritten > 0)
                {
                    strResults += string.Format("\nThe file '{0}' was exported successfully with {1} respondents.\n", _strFile, _iRespondentsWritten);
                }
                else if (_iRespondentsWritten == 0)
                {
                    strResults = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
                }
                else if (_iExpandedTasksWritten == 0)
                {
                    strResults = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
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
        /// Setting the writer to null makes repeated calls from Dispose and the finalizer do
        /// nothing.
        /// </summary>
        public void Close()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }

        /// <summary>
        /// Predicts exactly how many tasks the writers will emit for this respondent, so the header
        /// count matches the block. Each case mirrors the output of WriteBYOTask,
        /// WriteScreenerTask, WriteStandardTask or WriteMissingLevelTasks.
        /// </summary>
        private int ComputeNumExpandedTasks(AcbcRespondent resp)
        {
            var iNumTotalTasks = 0;

            for (int iTask = 0; iTask < resp.TaskCount; iTask++)
            {
                var taskType = resp.Tasks[iTask].Type;

                switch (taskType)
                {
                    case AcbcTaskType.BYO:
                        for (int iAtt = 0; iAtt < _attributeModel.Count; iAtt++)
                        {
                            // These conditions mirror the mask in WriteBYOTask. A level code of 0
                            // in the build-your-own concept means nothing was chosen for that
                            // attribute.
                            if (_attributeModel.AttributeCodingMethods[iAtt] != AttributeCodingMethod.Excluded &&
                                iAtt != _iSummedAttribute &&
                                !_lstBYOExcludedAtts.Contains(iAtt) &&
                                !this.MissingAllLevels(resp.IncludedLevels, iAtt) &&
                                resp.Tasks[iTask][0][iAtt] != 0)
                            {
                                // With omitted levels an attribute yields one choice task plus one
                                // threshold pair per level. For example, a four-level attribute
                                // gives 4 + 1 = 5 tasks; any other attribute gives only its choice
                                // task.
                                iNumTotalTasks += this.NeedsExtraTasksForExcludedLevelUtilities(iAtt) ? _attributeModel[iAtt].Count + 1 : 1;
                            }
                        }
                        break;

                    case AcbcTaskType.Screener:
                        // Each screened concept becomes its own two-concept task.
                        iNumTotalTasks += resp.Tasks[iTask].ConceptCount;
                        break;

                    case AcbcTaskType.Standard:
                        // A standard task adds one task when exactly one concept is selected and
                        // none when nothing is. More than one selection aborts the respondent.
                        var numResponses = resp.Tasks[iTask].Responses.Where(r => r == 1).Count();
                        if (numResponses > 1)
                        {
                            throw new Exception("The task has more than one response.");
                        }
                        iNumTotalTasks += numResponses;
                        break;

                    default:
                        throw new Exception("Unknown task type");
                }
            }

            // Same condition as in AddRespondent, so the threshold-only tasks are counted only
            // when they will be written.
            var nonByoAttributes = _attributeModel.Count;
            if (_iSummedAttribute != -1)
            {
                nonByoAttributes--;
            }
            if (resp.Tasks.Count(t => t.Type == AcbcTaskType.BYO) == 0 || _lstBYOExcludedAtts.Count == nonByoAttributes)
            {
                for (int iAtt = 0; iAtt < _attributeModel.Count; iAtt++)
                {
                    if (_attributeModel.AttributeCodingMethods[iAtt] != AttributeCodingMethod.Excluded && iAtt != _iSummedAttribute && !this.MissingAllLevels(resp.IncludedLevels, iAtt))
                    {
                        // Threshold-only tasks add one pair per level of each eligible attribute
                        // with omitted levels, but no choice task.
                        iNumTotalTasks += this.NeedsExtraTasksForExcludedLevelUtilities(iAtt) ? _attributeModel[iAtt].Count : 0;
                    }
                }
            }

            return iNumTotalTasks;
        }

        /// <summary>
        /// IncludedLevels is one flat array with all attributes' levels in model order. Returns
        /// true when the attribute is Excluded or when none of its levels is marked as included.
        /// </summary>
        private bool MissingAllLevels(bool[] abIncludedLevels, int att)
        {
            // The offset is the sum of the level counts of earlier attributes. For example, with
            // counts 3, 4 and 2, attribute 2 starts at index 7 and its levels are indices 7 and 8.
            var iAttLevelStart = 0;
            for (int i = 0; i < att; i++)
            {
                switch (_attributeModel.AttributeCodingMethods[i])
                {
                    case AttributeCodingMethod.Piecewise:
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Excluded:
                        iAttLevelStart += _attributeModel[i].Count;
                        break;

                    // An earlier attribute with this coding stops the whole respondent, because
                    // the exception reaches the catch in AddRespondent.
                    case AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                }
            }

            if (_attributeModel.AttributeCodingMethods[att] == AttributeCodingMethod.Excluded)
            {
                return true;
            }

            for (int i = 0; i < _attributeModel[att].Count; i++)
            {
                if (abIncludedLevels[iAttLevelStart + i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True only for a non-Excluded attribute whose omission option is LevelsOmitted. Such an
        /// attribute gets an extra boundary parameter column and threshold tasks.
        /// </summary>
        private bool NeedsExtraTasksForExcludedLevelUtilities(int att)
        {
            return _attributeModel.AttributeCodingMethods[att] != AttributeCodingMethod.Excluded && _lstOmissions[att] == AcbcOmittedLevelOption.LevelsOmitted;
        }

        /// <summary>
        /// Splits an attribute's levels into 0-based included and excluded indices. Both lists are
        /// cleared first, so callers can reuse them across attributes.
        /// </summary>
        private void GetBYOIncludedLevels(bool[] abIncludedLevels, int att, ref List<double> lstIncluded, ref List<double> lstExcluded)
        {
            var iAttLevelStart = 0;
            for (int i = 0; i < att; i++)
            {
                iAttLevelStart += _attributeModel[i].Count;
            }

            lstIncluded.Clear();
            lstExcluded.Clear();
            for (int i = 0; i < _attributeModel[att].Count; i++)
            {
                // The post-increment walks the flat array one level at a time from the attribute's
                // offset.
                if (abIncludedLevels[iAttLevelStart++])
                {
                    lstIncluded.Add(i);
                }
                else
                {
                    lstExcluded.Add(i);
                }
            }
        }

        /// <summary>
        /// Expands the single build-your-own concept: each chosen attribute becomes a choice among
        /// its included levels. With omitted levels it also gets threshold pairs that place every
        /// excluded level below the boundary and every included level above it.
        /// </summary>
        private void WriteBYOTask(AcbcRespondent resp, AcbcTask task)
        {
            var lstIncluded = new List<double>();
            var lstExcluded = new List<double>();

            var adIncrementalLevelValues = resp.IncrementalLevelValues;

            var numAttributes = _attributeModel.Count;
            // Marks which attributes get tasks. The summed attribute, Excluded attributes,
            // attributes with no included level and the build-your-own exclusions are all removed,
            // matching the checks in ComputeNumExpandedTasks.
            var abUtilityShouldBeWritten = new bool[numAttributes];
            abUtilityShouldBeWritten.Initialize(true);

            if (_iSummedAttribute != -1)
            {
                abUtilityShouldBeWritten[_iSummedAttribute] = false;
            }
            for (int iAtt = 0; iAtt < numAttributes; iAtt++)
            {
                if (_attributeModel.AttributeCodingMethods[iAtt] == AttributeCodingMethod.Excluded)
                {
                    abUtilityShouldBeWritten[iAtt] = false;
                }
            }

            for (int iAtt = 0; iAtt < numAttributes; iAtt++)
            {
                if (this.MissingAllLevels(resp.IncludedLevels, iAtt))
                {
                    abUtilityShouldBeWritten[iAtt] = false;
                }
            }

            for (int i = 0; i < _lstBYOExcludedAtts.Count; i++)
            {
                abUtilityShouldBeWritten[_lstBYOExcludedAtts[i]] = false;
            }

            for (int iAtt = 0; iAtt < numAttributes; iAtt++)
            {
                if (abUtilityShouldBeWritten[iAtt] && task[0][iAtt] != 0)
                {
                    // The base price is the concept's total summed value minus the increment of
                    // the level actually chosen. Each listed level then adds back its own
                    // increment, so every alternative shows the price it would have had.
                    var dSummedPriceForWrite = 0.0;
                    if (_iSummedAttribute >= 0)
                    {
                        dSummedPriceForWrite = task[0][_iSummedAttribute];
                        if (adIncrementalLevelValues != null)
                        {
                            // Turns the 1-based level code into a 0-based index with rounding. For
                            // example, code 3.0 gives 2.1, which rounds to 2, and a slightly low
                            // 2.9999 still gives 2.
                            dSummedPriceForWrite -= adIncrementalLevelValues[iAtt][Convert.ToInt32(task[0][iAtt] - 0.9)];
                        }
                    }

                    if (this.NeedsExtraTasksForExcludedLevelUtilities(iAtt))
                    {
                        this.GetBYOIncludedLevels(resp.IncludedLevels, iAtt, ref lstIncluded, ref lstExcluded);

                        // One concept for each included level, followed by the answer line.
                        _writer.WriteLine("{0} 1", lstIncluded.Count);
                        var iExactNoMatch = 0;
                        for (int i = 0; i < lstIncluded.Count; i++)
                        {
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                                {
                                    if (j == iAtt)
                                    {
                                        // Turns a 0-based index into a 1-based code. For example,
                                        // index 1 gives 2.1, which rounds to 2.
                                        _writer.Write(" {0}", Convert.ToInt32(lstIncluded[i] + 1.1));
                                    }
                                    else if (j == _iSummedAttribute)
                                    {
                                        var priceForWrite = dSummedPriceForWrite;
                                        if (adIncrementalLevelValues != null)
                                        {
                                            priceForWrite += adIncrementalLevelValues[iAtt][Convert.ToInt32(lstIncluded[i] + 0.1)];
                                        }
                                        // The rescale factor is applied after the increment is
                                        // added, the same way as for the collected range.
                                        priceForWrite *= _dSummedAttributeRescaleFactor;
                                        _writer.Write(" {0}", priceForWrite);
                                    }
                                    else
                                    {
                                        _writer.Write(" 0");
                                    }
                                }
                            }

                            // Column order on every concept line: non-Excluded attributes in model
                            // order, then the None Threshold if present, then one boundary column
                            // per attribute with omitted levels. This must match the parameter
                            // count in the header and the attribute file.
                            if (_bScreenerParameter)
                            {
                                _writer.Write(" 0");
                            }

                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                                {
                                    _writer.Write(" 0");
                                }
                            }

                            _writer.WriteLine();

                            // The answer is the chosen level's 1-based position among the included
                            // levels. For example, with included indices 0, 2 and 3 and chosen
                            // code 3, the answer is 2. It stays 0 if the chosen level is not among
                            // the included levels.
                            if (lstIncluded[i] + 1 == task[0][iAtt])
                            {
                                iExactNoMatch = i + 1;
                            }
                        }
                        _writer.WriteLine("{0} 99", iExactNoMatch);

                        // Each excluded level is paired against a concept that is blank except for
                        // a 1 in this attribute's boundary column.
                        for (int i = 0; i < lstExcluded.Count; i++)
                        {
                            _writer.WriteLine("2 1");
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                                {
                                    _writer.Write(" 0");
                                }
                            }
                            if (_bScreenerParameter)
                            {
                                _writer.Write(" 0");
                            }
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                                {
                                    if (j == iAtt)
                                    {
                                        _writer.Write(" 1");
                                    }
                                    else
                                    {
                                        _writer.Write(" 0");
                                    }
                                }
                            }
                            _writer.WriteLine();

                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                                {
                                    if (j == iAtt)
                                    {
                                        _writer.Write(" {0}", Convert.ToInt32(lstExcluded[i] + 1.1));
                                    }
                                    else if (j == _iSummedAttribute)
                                    {
                                        var priceForWrite = dSummedPriceForWrite;
                                        if (adIncrementalLevelValues != null)
                                        {
                                            priceForWrite += adIncrementalLevelValues[iAtt][Convert.ToInt32(lstExcluded[i] + 0.1)];
                                        }
                                        priceForWrite *= _dSummedAttributeRescaleFactor;
                                        _writer.Write(" {0}", priceForWrite);
                                    }
                                    else
                                    {
                                        _writer.Write(" 0");
                                    }
                                }
                            }
                            if (_bScreenerParameter)
                            {
                                _writer.Write(" 0");
                            }
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                                {
                                    _writer.Write(" 0");
                                }
                            }
                            _writer.WriteLine();

                            // The answer 1 picks the boundary concept, which places the excluded
                            // level below the threshold.
                            _writer.WriteLine("1 99");
                        }

                        // Each included level gets the same pairing, but with the opposite answer.
                        for (int i = 0; i < lstIncluded.Count; i++)
                        {
                            _writer.WriteLine("2 1");
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                                {
                                    _writer.Write(" 0");
                                }
                            }
                            if (_bScreenerParameter)
                            {
                                _writer.Write(" 0");
                            }
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                                {
                                    if (j == iAtt)
                                    {
                                        _writer.Write(" 1");
                                    }
                                    else
                                    {
                                        _writer.Write(" 0");
                                    }
                                }
                            }
                            _writer.WriteLine();

                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                                {
                                    if (j == iAtt)
                                    {
                                        _writer.Write(" {0}", Convert.ToInt32(lstIncluded[i] + 1.1));
                                    }
                                    else if (j == _iSummedAttribute)
                                    {
                                        var priceForWrite = dSummedPriceForWrite;
                                        if (adIncrementalLevelValues != null)
                                        {
                                            priceForWrite += adIncrementalLevelValues[iAtt][Convert.ToInt32(lstIncluded[i] + 0.1)];
                                        }
                                        priceForWrite *= _dSummedAttributeRescaleFactor;
                                        _writer.Write(" {0}", priceForWrite);
                                    }
                                    else
                                    {
                                        _writer.Write(" 0");
                                    }
                                }
                            }
                            if (_bScreenerParameter)
                            {
                                _writer.Write(" 0");
                            }
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                                {
                                    _writer.Write(" 0");
                                }
                            }
                            _writer.WriteLine();

                            // The answer 2 picks the level itself over the boundary concept.
                            _writer.WriteLine("2 99");
                        }
                    }
                    else
                    {
                        // Without omitted levels only the choice task among included levels is
                        // written, which matches the single task counted in
                        // ComputeNumExpandedTasks.
                        this.GetBYOIncludedLevels(resp.IncludedLevels, iAtt, ref lstIncluded, ref lstExcluded);

                        _writer.WriteLine("{0} 1", lstIncluded.Count);
                        var iExactNoMatch = 0;
                        for (int i = 0; i < lstIncluded.Count; i++)
                        {
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                                {
                                    if (j == iAtt)
                                    {
                                        _writer.Write(" {0}", Convert.ToInt32(lstIncluded[i] + 1.1));
                                    }
                                    else if (j == _iSummedAttribute)
                                    {
                                        var priceForWrite = dSummedPriceForWrite;
                                        if (adIncrementalLevelValues != null)
                                        {
                                            priceForWrite += adIncrementalLevelValues[iAtt][Convert.ToInt32(lstIncluded[i] + 0.1)];
                                        }
                                        priceForWrite *= _dSummedAttributeRescaleFactor;
                                        _writer.Write(" {0}", priceForWrite);
                                    }
                                    else
                                    {
                                        _writer.Write(" 0");
                                    }
                                }
                            }
                            if (_bScreenerParameter)
                            {
                                _writer.Write(" 0");
                            }
                            for (int j = 0; j < numAttributes; j++)
                            {
                                if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                                {
                                    _writer.Write(" 0");
                                }
                            }
                            _writer.WriteLine();

                            if (lstIncluded[i] + 1 == task[0][iAtt])
                            {
                                iExactNoMatch = i + 1;
                            }
                        }
                        _writer.WriteLine("{0} 99", iExactNoMatch);
                    }
                }
            }
        }

        /// <summary>
        /// Each screened concept becomes a two-concept task: the product itself against a concept
        /// that holds only the None Threshold.
        /// </summary>
        private void WriteScreenerTask(AcbcRespondent resp, AcbcTask task)
        {
            var numAttributes = _attributeModel.Count;
            for (int i = 0; i < task.ConceptCount; i++)
            {
                _writer.WriteLine("2 1");
                for (int j = 0; j < numAttributes; j++)
                {
                    if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                    {
                        if (j == _iSummedAttribute)
                        {
                            // The summed attribute is written as a rescaled continuous value.
                            // Every other attribute is written as a level code rounded from the
                            // stored value, where the 0.1 absorbs small floating error.
                            _writer.Write(" {0}", task[i][j] * _dSummedAttributeRescaleFactor);
                        }
                        else
                        {
                            _writer.Write(" {0}", Convert.ToInt32(task[i][j] + 0.1));
                        }
                    }
                }
                // The None Threshold column is written here without checking the flag, because
                // AddRespondent has already set it when it saw this screener task.
                _writer.Write(" 0");

                for (int j = 0; j < numAttributes; j++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(j))
                    {
                        _writer.Write(" 0");
                    }
                }
                _writer.WriteLine();

                for (int j = 0; j < numAttributes; j++)
                {
                    if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                    {
                        _writer.Write(" 0");
                    }
                }
                // The second concept is zero everywhere except for a 1 in the None Threshold
                // column.
                _writer.Write(" 1");
                for (int j = 0; j < numAttributes; j++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(j))
                    {
                        _writer.Write(" 0");
                    }
                }
                _writer.WriteLine();

                // A response of 1 marks the product as accepted, so concept 1 is chosen; any other
                // response chooses the threshold concept (2).
                _writer.WriteLine("{0} 99", (task.Responses[i] == 1) ? 1 : 2);
            }
        }

        private void WriteStandardTask(AcbcRespondent resp, AcbcTask task)
        {
            // A choice task may have at most one selected concept. The answer line below is that
            // concept's 1-based position. With none, the task is not written, matching
            // ComputeNumExpandedTasks, which counts the task as zero.
            if (task.Responses.Where(r => r == 1).Count() > 1)
            {
                throw new Exception("The task has more than one response.");
            }
            if (task.Responses.Where(r => r == 1).Count() == 0)
            {
                return;
            }

            // Every concept of the task is written, including unselected ones.
            _writer.WriteLine("{0} 1", task.ConceptCount);
            for (int i = 0; i < task.ConceptCount; i++)
            {
                for (int j = 0; j < _attributeModel.Count; j++)
                {
                    if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                    {
                        if (j == _iSummedAttribute)
                        {
                            // Same coding as in WriteScreenerTask: a rescaled summed value,
                            // otherwise a level code rounded with a 0.1 offset.
                            _writer.Write(" {0}", task[i][j] * _dSummedAttributeRescaleFactor);
                        }
                        else
                        {
                            _writer.Write(" {0}", Convert.ToInt32(task[i][j] + 0.1));
                        }
                    }
                }

                if (_bScreenerParameter)
                {
                    _writer.Write(" 0");
                }

                for (int j = 0; j < _attributeModel.Count; j++)
                {
                    if (this.NeedsExtraTasksForExcludedLevelUtilities(j))
                    {
                        _writer.Write(" 0");
                    }
                }

                _writer.WriteLine();
            }

            // The answer line gives the selected concept's position, one more than the index
            // returned for the first response equal to 1.
            _writer.WriteLine("{0} 99", task.Responses.IndexOf(r => r == 1) + 1);
        }

        /// <summary>
        /// Writes only the threshold pairs for each eligible attribute with omitted levels, with no
        /// choice task. AddRespondent calls it when no build-your-own data supplies those pairs.
        /// </summary>
        private void WriteMissingLevelTasks(AcbcRespondent resp)
        {
            var lstIncluded = new List<double>();
            var lstExcluded = new List<double>();

            var numAttributes = _attributeModel.Count;
            var abExcludedConstraintsShouldBeWritten = new bool[numAttributes];
            abExcludedConstraintsShouldBeWritten.Initialize(true);

            // Eligibility matches ComputeNumExpandedTasks: not the summed attribute, not Excluded,
            // and at least one included level.
            if (_iSummedAttribute != -1)
            {
                abExcludedConstraintsShouldBeWritten[_iSummedAttribute] = false;
            }
            for (int iAtt = 0; iAtt < numAttributes; iAtt++)
            {
                if (_attributeModel.AttributeCodingMethods[iAtt] == AttributeCodingMethod.Excluded)
                {
                    abExcludedConstraintsShouldBeWritten[iAtt] = false;
                }
            }

            for (int iAtt = 0; iAtt < numAttributes; iAtt++)
            {
                if (this.MissingAllLevels(resp.IncludedLevels, iAtt))
                {
                    abExcludedConstraintsShouldBeWritten[iAtt] = false;
                }
            }

            for (int iAtt = 0; iAtt < numAttributes; iAtt++)
            {
                if (abExcludedConstraintsShouldBeWritten[iAtt] && this.NeedsExtraTasksForExcludedLevelUtilities(iAtt))
                {
                    this.GetBYOIncludedLevels(resp.IncludedLevels, iAtt, ref lstIncluded, ref lstExcluded);

                    for (int i = 0; i < lstExcluded.Count; i++)
                    {
                        _writer.WriteLine("2 1");
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                            {
                                _writer.Write(" 0");
                            }
                        }
                        if (_bScreenerParameter)
                        {
                            _writer.Write(" 0");
                        }
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                            {
                                if (j == iAtt)
                                {
                                    _writer.Write(" 1");
                                }
                                else
                                {
                                    _writer.Write(" 0");
                                }
                            }
                        }

                        _writer.WriteLine();
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                            {
                                if (j == iAtt)
                                {
                                    _writer.Write(" {0}", Convert.ToInt32(lstExcluded[i] + 1.1));
                                }
                                else
                                {
                                    // Unlike the build-your-own pairs, the summed attribute's
                                    // column is written as 0 here, because no base price is
                                    // available.
                                    _writer.Write(" 0");
                                }
                            }
                        }
                        if (_bScreenerParameter)
                        {
                            _writer.Write(" 0");
                        }
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                            {
                                _writer.Write(" 0");
                            }
                        }
                        _writer.WriteLine();

                        // Excluded levels choose the boundary concept (1), while the
                        // included-level loop below answers 2, so the threshold sits between the
                        // two groups.
                        _writer.WriteLine("1 99");
                    }

                    for (int i = 0; i < lstIncluded.Count; i++)
                    {
                        _writer.WriteLine("2 1");
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                            {
                                _writer.Write(" 0");
                            }
                        }
                        if (_bScreenerParameter)
                        {
                            _writer.Write(" 0");
                        }
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                            {
                                if (j == iAtt)
                                {
                                    _writer.Write(" 1");
                                }
                                else
                                {
                                    _writer.Write(" 0");
                                }
                            }
                        }

                        _writer.WriteLine();
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded)
                            {
                                if (j == iAtt)
                                {
                                    _writer.Write(" {0}", Convert.ToInt32(lstIncluded[i] + 1.1));
                                }
                                else
                                {
                                    _writer.Write(" 0");
                                }
                            }
                        }
                        if (_bScreenerParameter)
                        {
                            _writer.Write(" 0");
                        }
                        for (int j = 0; j < numAttributes; j++)
                        {
                            if (_attributeModel.AttributeCodingMethods[j] != AttributeCodingMethod.Excluded && this.NeedsExtraTasksForExcludedLevelUtilities(j))
                            {
                                _writer.Write(" 0");
                            }
                        }
                        _writer.WriteLine();

                        _writer.WriteLine("2 99");
                    }
                }
            }
        }

        /// <summary>
        /// Same effect as Close; a later finalizer call then finds the writer already null and does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
    }
}
