/*
 * Turns respondent data records into MaxDiff respondent objects for one exercise, each holding a
 * list of choice tasks and, optionally, direct anchor responses. The constructor resolves the
 * exercise's item list and its parent list once. GetRespondents then takes one of two paths: for a
 * pregenerated design it reads the binary design file, keeps only respondents whose stored design
 * info matches it, and maps each respondent's design version into tasks; otherwise it rebuilds
 * each respondent's tasks from a JSON design stored in the record. In both paths, best and worst
 * answers are read from fields named after the exercise and task number, shifted to zero-based
 * item indices and checked against the task's items, and respondents left with no tasks are
 * dropped. Direct anchor logic is compiled into delegates at the start of every GetRespondents
 * call and evaluated per respondent, and missing-item info is gathered only for constructed lists.
 */
using Alphaleonis.Win32.Filesystem;
using Path = Alphaleonis.Win32.Filesystem.Path;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using Newtonsoft.Json;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using BRASATEC.Shared.CalvaVel.Evaluator;
using LighthouseStudio.Core.Classes.Scripting;
using MaxDiffTask = BRASATEC.Data.MaxDiff.Abstractions.MaxDiffTask;

namespace BRASATEC.ZaldeVia.Classes
{
    internal partial class MaxDiffChoExportRespondentSource
    {
        private readonly ILighthouseProject _lighthouseProject;
        private readonly MaxDiffExercise _exercise;
        private readonly IQList _itemsList;
        /// <summary>
        /// Item count of the parent list, not of the possibly constructed item list; this is the
        /// count handed to the missing-item info.
        /// </summary>
        private readonly int _itemCount;
        /// <summary>
        /// Compiled direct-anchor evaluators keyed by the position of each non-empty logic string
        /// among the non-empty ones; PrepDbAnchoredScalingDirectLogic fills it and
        /// GetAnchorResponses reads it in the same order.
        /// </summary>
        private readonly Dictionary<int, Func<RespondentRecord, MaxDiffBinaryAnchorResponse>> _dbDirectScaling;
        /// <summary>
        /// Set only for constructed lists and null otherwise, which is why it is used with the
        /// null-conditional operator.
        /// </summary>
        private readonly MaxDiffMissingItemInfo _missingItemInfo;

        public MaxDiffChoExportRespondentSource(ILighthouseProject lighthouseProject, MaxDiffExercise exercise)
        {
            _lighthouseProject = lighthouseProject;
            _exercise = exercise;
            _dbDirectScaling = new Dictionary<int, Func<RespondentRecord, MaxDiffBinaryAnchorResponse>>();

            // Matches the exercise's list by exact name and takes the first hit; throwing here
            // lets the rest of the class assume a non-null list.
            _itemsList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == _exercise.ListName);
            if (_itemsList == null)
            {
                throw new Exception("The list that was associated with this exercise does not exist.");
            }

            var parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_exercise.ListName);
            if (parentList == null)
            {
                throw new Exception("The parent list that was associated with this exercise does not exist.");
            }

            _itemCount = parentList.Count;

            // Missing-item tracking applies only to constructed lists, whose respondent-specific
            // item subsets can leave parent items unseen.
            if (_itemsList.ListType == QListType.Constructed)
            {
                _missingItemInfo = new MaxDiffMissingItemInfo(_exercise.ExportSettings.MissingItemSettings, _itemsList, _itemCount);
            }
        }

        /// <summary>
        /// Null unless the exercise's list is constructed.
        /// </summary>
        public IMaxDiffMissingItemInfo MissingItemInfo => _missingItemInfo;

        public List<MaxDiffRespondent> GetRespondents(RespondentRecordList respondentRecordList)
        {
            // Anchor logic is recompiled on each call against the current schema's column names,
            // so logic naming an absent column fails here before any respondent is read.
            var schemaColumns = _lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            PrepDbAnchoredScalingDirectLogic(schemaColumns);

            var results = new List<MaxDiffRespondent>();

            if (_exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated)
            {
                // The design file is read once per call, and its header ID and designer version,
                // as strings, are what each respondent's stored design info must match.
                var designId = _exercise.DesignParams.DesignId;
                var designFile = GetDesignFile(designId);
                var generated = designFile.HeaderInfo.DesignType == BRASATEC.Files.MaxDiff.Design.Abstractions.DesignGenerationType.Generated;
                var expectedDesignId = designFile.HeaderInfo.DesignId.ToString();
                var expectedDesignerVersion = designFile.HeaderInfo.DesignerVersion.ToString();
                foreach (var respondentRecord in respondentRecordList)
                {
                    // Respondents whose design info is missing or differs are skipped without an
                    // error.
                    if (RespHasValidDesign(respondentRecord, expectedDesignId, expectedDesignerVersion, generated))
                    {
                        var version = GetDesignForRespondent(respondentRecord, designFile.Designs);
                        var maxDiffRespondent = new MaxDiffRespondent
                        {
                            ID = respondentRecord.RespondentNumberingValueString,
                            Tasks = GetTasks(respondentRecord, version),
                            ItemAnchorResponses = _exercise.ExportSettings.AnchorSettings.UseDirectLogic ? GetAnchorResponses(respondentRecord) : null
                        };
                        // Null or empty task arrays exclude the respondent, and only included
                        // respondents are added to the missing-item info.
                        if (maxDiffRespondent.Tasks?.Length > 0)
                        {
                            _missingItemInfo?.AddRespondent(respondentRecord);
                            results.Add(maxDiffRespondent);
                        }
                    }
                }
            }
            else
            {
                // On-the-fly path: no design file is read; each record carries its own design.
                foreach (var respondentRecord in respondentRecordList)
                {
                    var maxDiffRespondent = new MaxDiffRespondent
                    {
                        ID = respondentRecord.RespondentNumberingValueString,
                        Tasks = GetOnTheFlyTasks(respondentRecord),
                        ItemAnchorResponses = _exercise.ExportSettings.AnchorSettings.UseDirectLogic ? GetAnchorResponses(respondentRecord) : null
                    };
                    if (maxDiffRespondent.Tasks?.Length > 0)
                    {
                        _missingItemInfo?.AddRespondent(respondentRecord);
                        results.Add(maxDiffRespondent);
                    }
                }
            }

            return results;
        }

        private MaxDiffDesignBinaryFileReadResult GetDesignFile(long lDesignId)
        {
            var fileName = _exercise.GetDesignFilePath(false, null, null);
            MaxDiffDesignBinaryFileReadResult result;
            try
            {
                // Any read failure is replaced by a message that names only the file name, not the
                // full path.
                result = new MaxDiffDesignBinaryFileReader().ReadDesignFile(fileName);
            }
            catch (Exception)
            {
                throw new Exception("An error occurred during estimation.  The design file " + Path.GetFileName(fileName) + " is missing or could not be opened.");
            }
            // The design file must carry the ID the exercise expects, otherwise the export stops.
            if (lDesignId != Convert.ToInt64(result.HeaderInfo.DesignId))
            {
                throw new Exception("Incorrect design file version.");
            }

            return result;
        }

        private MaxDiffTask[] GetTasks(RespondentRecord respondentRecord, MaxDiffDesignVersion version)
        {
            var tasks = new List<MaxDiffTask>();
            // One task per design-version task; i is zero-based while field names use i + 1, so
            // for exercise "Ex" and i = 0 the fields are "Ex_1_b", "Ex_1_w" and "Ex_1_anchor".
            for (var i = 0; i < version.Tasks.Length; i++)
            {
                var maxDiffTask = new MaxDiffTask();
                var items = version.Tasks[i].Items;
                var baseFieldName = $"{_exercise.Name}_{i + 1}";

                // Best is read only when the response type includes best answers, and only from a
                // non-empty field; otherwise Best keeps whatever the new MaxDiffTask holds.
                if (_exercise.MaxDiffResponseType.IsOneOf(MaxDiffIncludedResponses.BestAndWorst, MaxDiffIncludedResponses.BestOnly))
                {
                    var telName = baseFieldName + "_b";
                    if (respondentRecord.NotEmpty(telName))
                    {
                        // Stored answers are one-based, so 3 becomes item index 2, which must be
                        // one of this task's items (already remapped to parent indices for
                        // constructed lists).
                        maxDiffTask.Best = respondentRecord.GetInt32(telName) - 1;
                        if (!items.Contains(maxDiffTask.Best))
                        {
                            throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for data field '{telName}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.");
                        }
                    }
                }

                if (_exercise.MaxDiffResponseType.IsOneOf(MaxDiffIncludedResponses.BestAndWorst, MaxDiffIncludedResponses.WorstOnly))
                {
                    var tewName = baseFieldName + "_w";
                    if (respondentRecord.NotEmpty(tewName))
                    {
                        maxDiffTask.Worst = respondentRecord.GetInt32(tewName) - 1;
                        if (!items.Contains(maxDiffTask.Worst))
                        {
                            throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for data field '{tewName}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.");
                        }
                    }
                }

                // Stays Missing when indirect anchoring is off or the anchor field is empty.
                var maxDiffDualAnchorResponse = MaxDiffDualAnchorResponse.Missing;
                if (_exercise.ExportSettings.AnchorSettings.UseIndirect)
                {
                    var anchorVariable = $"{_exercise.Name}_{i + 1}_anchor";
                    // The catch also wraps the range error from DbToDualAnchorResponse, so an
                    // out-of-range value is reported with the same "no anchored data" message
                    // while the original exception goes to the trace.
                    try
                    {
                        if (!respondentRecord.IsEmpty(anchorVariable))
                        {
                            maxDiffDualAnchorResponse = DbToDualAnchorResponse(respondentRecord.GetInt32(anchorVariable));
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine($"{DateTime.Now} - Unable to get indirect dual-response data for the following reason:\n{e}");
                        throw new Exception("The analysis settings currently include Dual-Response Indirect answers, but no anchored data exist (" + anchorVariable + ") for respondent '" + respondentRecord.RespondentNumberingValueString + "'. If Dual-Response Indirect data was not collected, uncheck Indirect Dual-Response on the Format tab of the MaxDiff exercise window.");
                    }
                }

                maxDiffTask.AnchorResponse = maxDiffDualAnchorResponse;
                maxDiffTask.Items = items;
                tasks.Add(maxDiffTask);
            }
            return tasks.ToArray();
        }

        private MaxDiffDualAnchorResponse DbToDualAnchorResponse(long val)
        {
            // Only 1, 2 and 3 are accepted and cast straight to the enum; 0 or 4 throws.
            if (val < 4 && val > 0)
            {
                return (MaxDiffDualAnchorResponse)val;
            }
            else
            {
                throw new Exception("Indirect Question response must be between 1 and 3.");
            }
        }

        /// <summary>
        /// Compiles each non-empty direct anchor logic into a respondent evaluator: Unknown when a
        /// statement has no value (an answer it reads is missing), otherwise GreaterThan when any
        /// statement holds and LessThan when none does.
        /// </summary>
        private void PrepDbAnchoredScalingDirectLogic(string[] schemaColumns)
        {
            // Cleared so a repeated call does not keep evaluators from earlier logic.
            _dbDirectScaling.Clear();
            var directIdx = 0;
            // Empty strings are skipped without using a key, matching how GetAnchorResponses skips
            // them.
            foreach (var logic in _exercise.ExportSettings.AnchorSettings.DirectLogic.Where(l => l != string.Empty))
            {
                // The one parameter shared by every statement lambda built from this logic.
                var respondentRecord = Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
                var expressionBuilderLogic = new ExpressionBuilderLogic(schemaColumns);
                var block = new ExpressionBuilder(expressionBuilderLogic, respondentRecord, _lighthouseProject.CalvaVelManager.DataManagerSymbolTable,
                    _lighthouseProject.CalvaVelManager.DataManagerConfiguration).Build(logic);
                // Unknown column names are collected while Build runs, so this check must come
                // after it.
                if (expressionBuilderLogic.MissingColumnNames.Count > 0)
                {
                    throw new Exception("The following columns are missing: " + string.Join(",", expressionBuilderLogic.MissingColumnNames) + ". Please adjust the binary response anchor logic to fix the issue.");
                }

                // Each expression in the block is compiled on its own and converted to bool?, so a
                // null result marks a statement that could not be decided.
                var statements = block.Expressions
                    .Select(e => Expression.Lambda<Func<RespondentRecord, bool?>>(Expression.Convert(e, typeof(bool?)), respondentRecord).Compile())
                    .ToArray();
                _dbDirectScaling[directIdx++] = record =>
                {
                    // Every statement runs before deciding; for example [true, null] gives
                    // Unknown, [false, true] GreaterThan and [false, false] LessThan.
                    var values = statements.Select(statement => statement(record)).ToArray();
                    if (values.Any(v => v == null))
                    {
                        return MaxDiffBinaryAnchorResponse.Unknown;
                    }
                    return values.Any(v => v == true) ? MaxDiffBinaryAnchorResponse.GreaterThan : MaxDiffBinaryAnchorResponse.LessThan;
                };
            }
        }

        /// <summary>
        /// Returns one entry per DirectLogic entry, empty ones included, so positions line up with
        /// the logic list; empty logic yields Unknown.
        /// </summary>
        private MaxDiffBinaryAnchorResponse[] GetAnchorResponses(RespondentRecord respondentRecord)
        {
            var results = new List<MaxDiffBinaryAnchorResponse>();

            int directIdx = 0;
            foreach (var directLogic in _exercise.ExportSettings.AnchorSettings.DirectLogic)
            {
                if (directLogic == string.Empty)
                {
                    results.Add(MaxDiffBinaryAnchorResponse.Unknown);
                }
                else
                {
                    // directIdx advances only on non-empty logic, matching the keys assigned
                    // during preparation.
                    var anchorFunc = _dbDirectScaling[directIdx];
                    results.Add(anchorFunc(respondentRecord));
                    directIdx++;
                }
            }
            return results.ToArray();
        }

        // Reads the respondent's design version
        private MaxDiffDesignVersion GetDesignForRespondent(RespondentRecord respondentRecord, MaxDiffDesign designs)
        {
            var sysMXDVersionName = "sys_MXDVersion_" + _exercise.Name;

            // A null version field stops the whole export rather than skipping the respondent.
            if (respondentRecord.IsNull(sysMXDVersionName))
            {
                throw new Exception(string.Format("Version seen information does not exist in the data file for internal respondent number {0}.", respondentRecord.InternalRespondentNumber));
            }

            // The stored version is one-based, so 1 selects Versions[0]; the clone, not the entry
            // in designs.Versions, is what gets remapped and returned.
            var designIndex = respondentRecord.GetInt32(sysMXDVersionName) - 1;
            var version = designs.Versions[designIndex].Clone();

            if (_itemsList.ListType == QListType.Constructed)
            {
                if (respondentRecord.IsEmpty(_itemsList.Name))
                {
                    throw new Exception(string.Format("Constructed list information does not exist in the data file for respondent number {0}.", respondentRecord.InternalRespondentNumber));
                }

                // The constructed list is stored as comma-separated one-based parent item numbers;
                // "4,2,7" becomes [3,1,6], so design item 0 maps to parent item 3 and design item
                // 2 to parent item 6.
                var constructedList = respondentRecord.GetString(_itemsList.Name).Split(',').Select(s => Convert.ToInt32(s) - 1).ToArray();

                foreach (var task in version.Tasks)
                {
                    task.Items = task.Items.Select(i => constructedList[i]).ToArray();
                }
            }

            return version;
        }

        private bool RespHasValidDesign(RespondentRecord respondentRecord, string expectedDesignId, string expectedDesignerVersion, bool isGenerated)
        {
            var exerciseId = _exercise.ExerciseId;
            // The stored exercise ID always carries the "MXD" prefix, so it is added when missing;
            // "123" becomes "MXD123".
            if (_exercise.ExerciseId.StartsWith("MXD") == false)
            {
                exerciseId = "MXD" + _exercise.ExerciseId;
            }
            var designInfo = respondentRecord.GetString("sys_MXDDesignID_" + _exercise.Name);

            // Every check runs and any single mismatch makes the result false.
            var result = true;
            if (string.IsNullOrEmpty(designInfo))
            {
                result = false;
            }
            else
            {
                DesignInfoExtensions.ParseRespDesignInfo(designInfo, out var respExerciseId, out var respDesignId, out var respDesignerVersion);

                if (respExerciseId != exerciseId)
                {
                    result = false;
                }
                if (respDesignId != expectedDesignId)
                {
                    result = false;
                }
                // The designer version is compared only for generated designs, and an empty stored
                // version counts as "1".
                if (isGenerated)
                {
                    if (respDesignerVersion == "")
                    {
                        respDesignerVersion = "1";
                    }
                    if (respDesignerVersion != expectedDesignerVersion)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        private MaxDiffTask[] GetOnTheFlyTasks(RespondentRecord respondentRecord)
        {
            // Holds a JSON array of rows, one per task, each listing one-based item numbers.
            var sysDesignVarName = "sys_MaxDiff_" + _exercise.Name + "_design";
            var designJson = respondentRecord.GetString(sysDesignVarName);
            var respRealDesign = JsonConvert.DeserializeObject<int[][]>(designJson);
            List<MaxDiffTask> otfChoiceSets;
            // With no design rows, existing design info means the record is inconsistent and
            // throws; otherwise the empty result makes GetRespondents drop the respondent.
            if (respRealDesign == null || respRealDesign.RowCount() == 0)
            {
                var sysDesignInfoVarName = ("sys_MXDDesignID_" + _exercise.Name);
                var realDesignInfo = respondentRecord.GetString(sysDesignInfoVarName);
                if (!string.IsNullOrEmpty(realDesignInfo))
                {
                    throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for the design '{sysDesignVarName}' is not present for this respondent.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.");
                }

                return new MaxDiffTask[0];
            }

            otfChoiceSets = new List<MaxDiffTask>();

            for (var i = 0; i < respRealDesign.RowCount(); i++)
            {
                var maxDiffTask = new MaxDiffTask();
                // One-based row [1,3,5] becomes [0,2,4].
                var zeroBasedRow = respRealDesign[i].Select(x => x - 1).ToArray();

                var baseFieldName = $"{_exercise.Name}_{i + 1}";

                var tbName = baseFieldName + "_b";
                // Best is read for every response type except WorstOnly, and only when the field
                // is neither null nor empty.
                if (_exercise.MaxDiffResponseType != MaxDiffIncludedResponses.WorstOnly)
                {
                    if (!respondentRecord.IsNull(tbName) && respondentRecord.NotEmpty(tbName))
                    {
                        maxDiffTask.Best = respondentRecord.GetInt32(tbName) - 1;
                        if (!zeroBasedRow.Contains(maxDiffTask.Best))
                        {
                            throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for data field '{tbName}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.");
                        }
                    }
                }

                var twName = baseFieldName + "_w";
                // Worst is read for every response type except BestOnly, under the same null and
                // empty checks.
                if (_exercise.MaxDiffResponseType != MaxDiffIncludedResponses.BestOnly)
                {
                    if (!respondentRecord.IsNull(twName) && respondentRecord.NotEmpty(twName))
                    {
                        maxDiffTask.Worst = respondentRecord.GetInt32(twName) - 1;
                        if (!zeroBasedRow.Contains(maxDiffTask.Worst))
                        {
                            throw new Exception($"Internal Respondent Number '{respondentRecord.InternalRespondentNumber}':\n\nThe value for data field '{twName}' is not an item in the design for this set.  There may be a corruption in the design file and/or data file.  Please email support@helpdesk.example for assistance.");
                        }
                    }
                }

                var varAnchor = MaxDiffDualAnchorResponse.Missing;
                // Indirect anchor handling matches GetTasks, including the rewrapped error
                // message.
                if (_exercise.ExportSettings.AnchorSettings.UseIndirect)
                {
                    var anchorVariable = $"{_exercise.Name}_{i + 1}_anchor";
                    try
                    {
                        if (!respondentRecord.IsEmpty(anchorVariable))
                        {
                            varAnchor = DbToDualAnchorResponse(respondentRecord.GetInt32(anchorVariable));
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine($"{DateTime.Now} - Unable to get indirect dual-response data for the following reason:\n{e}");
                        throw new Exception("The analysis settings currently include Dual-Response Indirect answers, but no anchored data exist (" + anchorVariable + ") for respondent '" + respondentRecord.RespondentNumberingValueString + "'. If Dual-Response Indirect data was not collected, uncheck Indirect Dual-Response on the Format tab of the MaxDiff exercise window.");
                    }
                }

                maxDiffTask.AnchorResponse = varAnchor;
                maxDiffTask.Items = zeroBasedRow;
                otfChoiceSets.Add(maxDiffTask);
            }
            return otfChoiceSets.ToArray();
        }
    }
}
