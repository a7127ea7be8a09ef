/*
 * Exports one CBC exercise's tasks and respondent answers to files in the project's export folder.
 * DoExportAsync checks the folder and two system columns, then uses ExportFields to work out which
 * random and fixed tasks are included. When any random task is included, it also reads the design
 * file and checks it. It then hands off to the writer chosen by CBCFileType: two CSV files, one
 * long CSV, or a legacy attribute file plus choice file. The writers read the label sets, included
 * fields and design identifiers that DoExportAsync leaves in private fields, so they only work
 * after that setup. Clone, the XML pair and Load/Save carry the export settings elsewhere.
 */
using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Conjoint.LegacyAtt;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using BRASATEC.Files.Writers.Cbc.LegacyCho;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using File = Alphaleonis.Win32.Filesystem.File;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds the settings of one CBC export job and, during a run, the state that DoExportAsync
    /// prepares and the writers share.
    /// </summary>
    public class CbcExport : ExportType
    {
        /// <summary>
        /// Init is called before the defaults below are assigned, so these values are what a new
        /// instance starts with.
        /// </summary>
        public CbcExport() : base()
        {
            Init();
            ExerciseName = "";
            CBCFileType = CbcExportFileType.DualCsvFiles;
            ExportPurpose = CbcDesignExportType.Export;
        }

        /// <summary>
        /// The exercise found by this name supplies the prefixes of the system column names, the
        /// task labels and the output file names.
        /// </summary>
        public string ExerciseName { get; set; }
        /// <summary>
        /// Chooses which writer DoExportAsync runs. Save stores it as its integer value.
        /// </summary>
        public CbcExportFileType CBCFileType { get; set; }
        /// <summary>
        /// Passed to the design CSV writers. In the single CSV it decides whether a fixed concept
        /// with an undesigned attribute fails the export or gets an empty cell.
        /// </summary>
        public CbcDesignExportType ExportPurpose { get; set; }
        public override ExportJobType Type => ExportJobType.Cbc;
        public override int ExportFileCount => 1;

        // these are set when combining task filters and export fields together
        private HashSet<string> _randomTaskLabels;
        /// <summary>
        /// Labels of fixed tasks that an export field matched. It is filled in the same loop as the
        /// random set.
        /// </summary>
        private HashSet<string> _fixedTaskLabels;
        /// <summary>
        /// A set copy of ExportFields, used for quick membership checks on per-column names such as
        /// '&lt;task&gt;_b', '&lt;task&gt;_w' and '&lt;task&gt;_&lt;n&gt;'.
        /// </summary>
        private HashSet<string> _includedFields;
        /// <summary>
        /// The exercise looked up by ExerciseName at the start of each run. Every writer reads its
        /// settings from here.
        /// </summary>
        private CbcExercise _cbcExercise;
        /// <summary>
        /// _exerciseId, _designId and _designerVersion come from the design file and are set only
        /// when random tasks are included. CheckDesignInfo compares them with each respondent's
        /// stored design info.
        /// </summary>
        private string _exerciseId;
        private string _designId;
        private string _designerVersion;
        /// <summary>
        /// The design file read for this run, or null when no random task is included. It supplies
        /// the version level arrays and the filtered design CSV.
        /// </summary>
        private CbcDesignFile _designFile;

        /// <summary>
        /// Runs the whole export synchronously inside the async signature. Every return is an
        /// already completed task, so callers see the result only after all files are written.
        /// </summary>
        public override async Task<BRASATEC.Shared.OperationResult.OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList, IDictionary<string, object> dependencies = null, IProgress<ProgressUpdate> progress = null)
        {
            // The project folder is the starting point. CreateExportPathFolders receives the job
            // name and may change this folder through the ref argument.
            string exportFolder = lighthouseProject.GetProjectFolder(true);
            // A non-empty return value is an error message and ends the export before any file is
            // touched.
            string exportFolderOverride = CreateExportPathFolders(exportJob.JobName, ref exportFolder);
            // exportFolderOverride carries an error text, not a folder. The folder itself comes
            // back through the ref argument.
            if (!string.IsNullOrEmpty(exportFolderOverride))
            {
                // The error text becomes the result message, and the exercise is never looked up.
                return await Task.FromResult(new BRASATEC.Shared.OperationResult.OperationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Error, exportFolderOverride));
            }

            // Everything below assumes the exercise name resolves to an exercise in the project.
            _cbcExercise = lighthouseProject.CbcManager.ExerciseByName(ExerciseName);

            try
            {
                try
                {
                    // A failure here is rethrown with the folder named, and the outer catch turns
                    // it into the error result.
                    Directory.CreateDirectory(exportFolder);
                }
                catch (Exception ex)
                {
                    throw new Exception(String.Format("The folder ({0}) does not exist and could not be created. Please email support@vendor.example for assistance.", exportFolder));
                }

                // Both system columns must exist before anything is written. Random task concepts
                // are looked up through the version column.
                if (!lighthouseProject.DataManager.Schema.Columns.Contains("sys_CBCDesignID_" + _cbcExercise.Name))
                {
                    // The missing-column checks throw before any progress is reported or any file
                    // is created.
                    throw new Exception("'sys_CBCDesignID_" + _cbcExercise.Name + "' is not a selected data field. It must be included in order to export CBC data files.");
                }

                if (!lighthouseProject.DataManager.Schema.Columns.Contains("sys_CBCVersion_" + _cbcExercise.Name))
                {
                    throw new Exception("'sys_CBCVersion_" + _cbcExercise.Name + "' is not a selected data field. It must be included in order to export CBC data files.");
                }

                // The progress amount stays at 0 through all the preparation steps, and only the
                // writers move it.
                progress?.Report(new ProgressUpdate(0, "Preparing respondent data..."));

                // Task labels, included fields and design identifiers are recomputed on every run
                // from the current export fields. The write methods below depend on them.
                _includedFields = new HashSet<string>(ExportFields);
                // exercisePrefix selects the questions that belong to this exercise. The fixed and
                // random prefixes then split them into the two task kinds, and a question with
                // neither prefix joins no set.
                var exercisePrefix = _cbcExercise.Name + "_";
                var fixedLabelPrefix = QuestionType.CbcFixed.GetQuestionPrefix(_cbcExercise.Name);
                var randomLabelPrefix = QuestionType.CbcRandom.GetQuestionPrefix(_cbcExercise.Name);
                // conjointTasks is a deferred query over the question manager, so each writer that
                // enumerates it runs the filter again.
                var conjointTasks = lighthouseProject.QuestionManager.Where(q => q.Name.StartsWith(exercisePrefix));

                // Fresh sets on each run, so labels from an earlier run with other fields do not
                // carry over.
                _randomTaskLabels = new HashSet<string>();
                _fixedTaskLabels = new HashSet<string>();

                progress?.Report(new ProgressUpdate(0, "Calculating included fields"));
                foreach (var question in conjointTasks)
                {
                    // The pattern matches an export field that starts with the task name, unless a
                    // digit follows it. This keeps "Random1" from being pulled in by a field such
                    // as "Random10_1", while "Random1", "Random1_b" and "Random1_none" still
                    // count.
                    if (this.ExportFields.Any(e => Regex.IsMatch(e, "^" + question.Name + "(?!\\d+)")))
                    {
                        if (question.Name.StartsWith(randomLabelPrefix))
                        {
                            _randomTaskLabels.Add(question.Name);
                        }
                        else if (question.Name.StartsWith(fixedLabelPrefix))
                        {
                            _fixedTaskLabels.Add(question.Name);
                        }
                    }
                }

                progress?.Report(new ProgressUpdate(0, "Checking design file"));
                // This is cleared on every run because the same instance can be exported more than
                // once with different fields.
                _designFile = null;
                // Only random tasks draw their concepts from the design file, so the file is read
                // and checked only when at least one random task is included.
                if (_randomTaskLabels.Count > 0)
                {
                    progress?.Report(new ProgressUpdate(0, "Reading design file"));
                    var designFilePath = _cbcExercise.GetDesignFilePath(true);
                    if (!File.Exists(designFilePath))
                    {
                        throw new Exception("The design file '" + designFilePath + "' does not exist.");
                    }
                    _designFile = new CbcDesignFile(lighthouseProject);
                    _designFile.ReadDesignFile(designFilePath);
                    // The design id in the file is converted to Int64 before comparing, so a
                    // non-numeric id throws here and fails the export.
                    if (_cbcExercise.DesignId != Convert.ToInt64(_designFile.DesignId))
                    {
                        // A design id mismatch stops the export before any output file is opened.
                        throw new Exception("Incorrect design file version.");
                    }
                    // These three strings are what CheckDesignInfo compares against each
                    // respondent's parsed design info.
                    _exerciseId = _designFile.ExerciseId;
                    // workaround for malformed future design file exercise ids, don't remove until support for 9.6.0 and below can be dropped
                    if (!_exerciseId.StartsWith("CBC")) { _exerciseId = "CBC" + _exerciseId; }
                    _designId = _designFile.DesignId.ToString();
                    _designerVersion = _designFile.DesignerVersion.ToString();
                }

                // Each file type writes its own set of files. The legacy type writes the attribute
                // file before the choice file.
                switch (CBCFileType)
                {
                    // Writes '<exercise>_design.csv' and '<exercise>_responses.csv'.
                    case CbcExportFileType.DualCsvFiles:
                        WriteDualCSV(lighthouseProject, exportJob, exportFolder, respondentRecordList, progress);
                        break;
                    // Writes '<exercise>.csv' with one row per concept slot.
                    case CbcExportFileType.SingleCsvFile:
                        WriteSingleCSV(lighthouseProject, exportJob, conjointTasks, exportFolder, respondentRecordList, progress);
                        break;
                    case CbcExportFileType.LegacyChoiceFile:
                        WriteLegacyAttributeFile(lighthouseProject, exportFolder, conjointTasks, progress);
                        WriteLegacyChoiceFile(lighthouseProject, conjointTasks, exportFolder, respondentRecordList, progress);
                        break;
                    default:
                        // An unknown value, such as one cast from a saved integer, reaches the
                        // catch below and becomes the error message.
                        throw new NotImplementedException("handle more cbc file types");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the validation throws above, is returned as an error
                // result and never escapes.
                return await Task.FromResult(new BRASATEC.Shared.OperationResult.OperationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Error, ex.Message));
            }

            // Success carries no message. The writers report their own completion text through
            // progress.
            return await Task.FromResult(new BRASATEC.Shared.OperationResult.OperationResult());
        }

        /// <summary>
        /// Only these four settings are copied, so ExportPurpose on the clone goes back to the
        /// constructor's Export value.
        /// </summary>
        public override ExportType Clone()
        {
            // ExportFields gets a new list, so the clone and the original can change their field
            // lists separately.
            return new CbcExport()
            {
                ExerciseName = ExerciseName,
                ExportName = ExportName,
                ExportFields = new List<string>(ExportFields),
                CBCFileType = CBCFileType
            };
        }

        /// <summary>
        /// Each writer calls this before opening its output. It checks the same path that
        /// DoExportAsync read, and the error names the output file the writer was about to create.
        /// </summary>
        private void CheckForDesignFile(String exportFileName)
        {
            // The design file is needed only when random tasks are exported. Fixed-only exports
            // never read it.
            if (_randomTaskLabels.Count > 0)
            {
                // the design file will be created for this export
                string designFilePath = _cbcExercise.GetDesignFilePath(true);
                // The check is made only when the random label set is not empty, so it relies on
                // DoExportAsync having filled that set.
                if (!File.Exists(designFilePath))
                {
                    throw new Exception("Lighthouse Studio cannot create the file\n\n" + exportFileName + "\n\nwithout the file\n\n" + designFilePath);
                }
            }
        }

        /// <summary>
        /// Compares one respondent's stored design info with the design file read for this run. The
        /// single and dual CSV writers call it for each respondent with task data, before writing
        /// any of that respondent's values.
        /// </summary>
        private void CheckDesignInfo(ILighthouseProject lighthouseProject, RespondentRecord respondentRecord)
        {
            if (_randomTaskLabels.Count > 0)
            {
                // This is the same system column that DoExportAsync requires in the schema. Here
                // each record must also hold a value in it.
                string designinfoVarname = "sys_CBCDesignID_" + _cbcExercise.Name;
                // The design-info column must exist and be filled for every respondent who is
                // exported. Otherwise the export stops with this respondent's number.
                if (lighthouseProject.DataManager.Schema.Columns.Contains(designinfoVarname) && respondentRecord.NotEmpty(designinfoVarname))
                {
                    var designInfo = respondentRecord.GetString(designinfoVarname);
                    string readDesignID, readDesignerVersion, readExerciseID;
                    // ParseRespDesignInfo splits the stored string into exercise id, design id and
                    // designer version. All three are compared as exact strings with the values
                    // taken from the design file.
                    DesignInfoExtensions.ParseRespDesignInfo(designInfo, out readExerciseID, out readDesignID, out readDesignerVersion);
                    if (readExerciseID != _exerciseId)
                    {
                        throw new Exception("Incorrect Exercise ID in the data file for internal respondent #" + respondentRecord.RespondentNumberingValueString + ".");
                    }
                    if (readDesignID != _designId)
                    {
                        throw new Exception("Incorrect Design ID in the data file for internal respondent #" + respondentRecord.RespondentNumberingValueString + ".");
                    }
                    // The designer version is checked only when the design file reports
                    // IsGenerated. Otherwise a differing version passes.
                    if (_designFile.IsGenerated())
                    {
                        // An empty designer version in the respondent data is compared as "2".
                        if (readDesignerVersion == "") { readDesignerVersion = "2"; }
                        if (readDesignerVersion != _designerVersion)
                        {
                            throw new Exception("Incorrect Designer Version in the data file for internal respondent #" + respondentRecord.RespondentNumberingValueString + ".");
                        }
                    }
                }
                else
                {
                    throw new Exception("Internal respondent #" + respondentRecord.RespondentNumberingValueString + " is missing data for CBC Design ID");
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any included task has a non-null answer for this respondent, so
        /// the writers can skip respondents with nothing to export. Callers pass the whole question
        /// manager, and the IsQuestionIncluded filter narrows it to this run's two label sets.
        /// </summary>
        private bool HasTaskData(ILighthouseProject lighthouseProject, RespondentRecord respondentRecord, IEnumerable<IQuestion> questions)
        {
            // Only tasks picked up by the field filter count. For Choice, the task's own field
            // must also be among the export fields.
            foreach (var question in questions.Where(q => IsQuestionIncluded(q.Name)))
            {
                var questionName = question.Name;
                switch (_cbcExercise.ResponseType)
                {
                    // Choice: a single column named after the task, which must also be an export
                    // field.
                    case CbcChoiceTaskResponseType.PerTask:
                        if (_includedFields.Contains(questionName) && lighthouseProject.DataManager.Schema.Columns.Contains(questionName) && !respondentRecord.IsNull(questionName))
                        {
                            return true;
                        }
                        break;
                    // Continuous: one column per concept, numbered from 1.
                    case CbcChoiceTaskResponseType.PerConcept:
                        var conceptsPerTask = _cbcExercise.ConceptsPerTask;
                        // When "none" is shown as an extra fixed concept it has its own answer
                        // column, so one more concept is checked.
                        if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                        {
                            // For example, 3 concepts plus none checks '<task>_1' through
                            // '<task>_4'.
                            conceptsPerTask++;
                        }
                        for (var conceptIndex = 1; conceptIndex <= conceptsPerTask; conceptIndex++)
                        {
                            var conceptVarName = string.Format("{0}_{1}", questionName, conceptIndex);
                            if (lighthouseProject.DataManager.Schema.Columns.Contains(conceptVarName) && !respondentRecord.IsNull(conceptVarName))
                            {
                                return true;
                            }
                        }
                        break;
                    // Best-worst: either the '_b' or the '_w' column is enough. Unlike the choice
                    // case, these columns are not checked against the export fields.
                    case CbcChoiceTaskResponseType.BestWorst:
                        if ((lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_b") && !respondentRecord.IsNull(questionName + "_b")) || (lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_w") && !respondentRecord.IsNull(questionName + "_w")))
                        {
                            return true;
                        }
                        break;
                    default:
                        // Any other response type throws, which ends the export.
                        throw new System.NotSupportedException("handle more response types.");
                }
            }

            return false;
        }

        /// <summary>
        /// A task is included when DoExportAsync put its label into either set.
        /// </summary>
        private bool IsQuestionIncluded(string questionName)
        {
            return _randomTaskLabels.Contains(questionName) || _fixedTaskLabels.Contains(questionName);
        }

        /// <summary>
        /// Lazily builds CbcRespondent objects for the legacy choice writer. Each respondent with
        /// task data is yielded with one CbcChoiceTask per included task, carrying responses,
        /// concept levels, response time and the dual none answer. Because it is an iterator,
        /// nothing runs until the caller enumerates it, and errors surface inside that loop.
        /// </summary>
        private IEnumerable<CbcRespondent> GetRespondents(ILighthouseProject lighthouseProject, IEnumerable<IQuestion> conjointTasks, RespondentRecordList respondentRecordList)
        {
            // precalculate the variable names
            var questionToPage = lighthouseProject.QuestionManager.MapQuestionNamesToPageIndices();
            // The local functions and the array sizes below capture this count, so all of them
            // include the none slot when it is present.
            var conceptsPerTask = _cbcExercise.ConceptsPerTask;
            // A "none" shown as a concept adds one slot to every task's responses and concept
            // rows.
            if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
            {
                conceptsPerTask++;
            }
            //rand1 -> { rand1_1, rand1_2 }, rand1_2 ...
            Dictionary<string, IEnumerable<string>> questionToVariables = new Dictionary<string, IEnumerable<string>>();
            foreach (var task in conjointTasks)
            {
                // Variable names are built once per task here, not once per respondent.
                questionToVariables[task.Name] = getVariableNames(task.Name);
            }

            // Choice yields the task's own column and, with an explicit none, a '_none' column.
            // Continuous yields one name per concept slot. Best-worst yields nothing.
            IEnumerable<string> getVariableNames(string questionName)
            {
                switch (_cbcExercise.ResponseType)
                {
                    case CbcChoiceTaskResponseType.PerTask:
                        // The task's own column comes first, which SetTaskResponse relies on when
                        // it reads index 0 after dropping '_none'.
                        yield return questionName;
                        // An explicit "none" question is stored in a separate "_none" variable
                        // next to the choice.
                        if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                        {
                            yield return questionName + "_none";
                        }
                        break;
                    case CbcChoiceTaskResponseType.PerConcept:
                        for (var conceptIndex = 1; conceptIndex <= conceptsPerTask; conceptIndex++)
                        {
                            yield return string.Format("{0}_{1}", questionName, conceptIndex);
                        }
                        break;
                }
            }

            // A missing page-time column or an empty value gives a response time of 0.
            Int32 GetResponseTime(IQuestion task, RespondentRecord respondentRecord)
            {
                //pagetime is for the entire page, so we need to divide the time for each question
                var pageNumber = questionToPage[task.Name];
                var pageTimeVariable = "sys_pagetime_" + pageNumber;
                if (lighthouseProject.DataManager.Schema.Columns.Contains(pageTimeVariable) && respondentRecord.NotEmpty(pageTimeVariable))
                {
                    // Page time covers the whole page, so it is split evenly across every question
                    // mapped to that page. Integer division truncates, so 90 seconds over 4
                    // questions gives 22.
                    return Convert.ToInt32(respondentRecord.GetInt64(pageTimeVariable) / questionToPage.Count(kv => kv.Value == pageNumber));
                }
                return 0;
            }

            // Acts only when the exercise shows an explicit none. Otherwise DualResponseChoice and
            // DualResponseTime keep the values CbcChoiceTask starts with.
            void SetDualResponse(CbcChoiceTask choiceTask, IQuestion question, RespondentRecord respondentRecord, Int32 dualResponseTime)
            {
                if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                {
                    var noneVariableName = questionToVariables[question.Name].First(s => s.EndsWith("_none"));
                    if (!lighthouseProject.DataManager.Schema.Columns.Contains(noneVariableName) || respondentRecord.IsEmpty(noneVariableName))
                    {
                        // A missing column is treated the same as an empty answer.
                        choiceTask.DualResponseChoice = CbcDualNoneResponse.Missing;
                    }
                    else
                    {
                        // The none follow-up is coded 1 = could buy and 2 = could not buy. Any
                        // other stored value throws and ends the export.
                        choiceTask.DualResponseChoice = respondentRecord.GetInt32(noneVariableName) switch
                        {
                            1 => CbcDualNoneResponse.WouldChoose,
                            2 => CbcDualNoneResponse.WouldNotChoose,
                            _ => throw new NotImplementedException(),
                        };
                        // The time is recorded only when an answer exists. An empty answer leaves
                        // NoChoice and no time.
                        choiceTask.DualResponseTime = dualResponseTime;
                    }
                }
            }
            // Fills choiceTask.Responses from the answer columns. Slots without an answer keep
            // their starting value.
            void SetTaskResponse(CbcChoiceTask choiceTask, IQuestion question, RespondentRecord respondentRecord)
            {
                // Dropping '_none' leaves the task's own choice column at index 0, and leaves the
                // continuous columns in concept order.
                string[] variableNames = questionToVariables[question.Name].Where(s => !s.EndsWith("_none")).ToArray();
                switch (_cbcExercise.ResponseType)
                {
                    case CbcChoiceTaskResponseType.PerTask:
                        // An empty choice leaves every slot untouched.
                        if (respondentRecord.NotEmpty(variableNames[0]))
                        {
                            // A stored choice is a 1-based concept number. A value of 0 or one
                            // above the concept count falls outside the array.
                            choiceTask.Responses[respondentRecord.GetInt32(variableNames[0]) - 1] = 1;
                        }
                        break;
                    // Continuous: slot i takes the value of '<task>_(i+1)', because the names were
                    // produced in concept order.
                    case CbcChoiceTaskResponseType.PerConcept:
                        for (int i = 0; i < variableNames.Length; i++)
                        {
                            if (respondentRecord.NotEmpty(variableNames[i]))
                            {
                                choiceTask.Responses[i] = respondentRecord.GetDouble(variableNames[i]);
                            }
                        }
                        break;
                    default:
                        // Best-worst and any other response type end up here.
                        throw new NotImplementedException();
                }
            }
            // Fills choiceTask.Concepts with 1-based attribute levels. Random tasks take them from
            // the respondent's design version, and fixed tasks from the stored fixed design. Cells
            // outside the loops below, such as the none slot's row, are not written here.
            void SetTaskConcepts(CbcChoiceTask choiceTask, IQuestion question, RespondentRecord respondentRecord)
            {
                switch (question.QuestionType)
                {
                    case QuestionType.CbcRandom:
                        {
                            choiceTask.TaskType = CbcChoiceTaskType.Random;
                            // The prefix length lets Substring drop the exercise-specific prefix
                            // and keep only the task number.
                            var prefix = QuestionType.CbcRandom.GetQuestionPrefix(_cbcExercise.Name);
                            // The label suffix after the prefix must be a plain 1-based task
                            // number, or int.Parse throws. "Random4" gives index 3.
                            var taskIndex = int.Parse(question.Name.Substring(prefix.Length)) - 1;
                            // The stored version is 1-based. A null value converts to 0, so -1
                            // here means the respondent has no version recorded.
                            var designVersion = Convert.ToInt32(respondentRecord.GetNullableInt64("sys_CBCVersion_" + _cbcExercise.Name)) - 1;
                            if (designVersion == -1)
                            {
                                throw new Exception("The required field 'sys_CBCVersion_" + _cbcExercise.Name + "' is blank.");
                            }
                            // GetVersion returns the flat level array for that 0-based version.
                            _designFile.GetVersion(designVersion, out int[] attLevels);
                            // Design levels are stored flat: for each task, every concept, then
                            // every attribute in that concept. The offset skips the earlier tasks.
                            // For example, task 3 with 4 concepts and 5 attributes starts at 2 * 4
                            // * 5 = 40.
                            var levelOffset = taskIndex * _cbcExercise.CBCDesignParams.ConceptsPerTask * _cbcExercise.AttManager.Count;
                            for (int conceptIndex = 0; conceptIndex < _cbcExercise.CBCDesignParams.ConceptsPerTask; conceptIndex++)
                            {
                                for (int attIndex = 0; attIndex < (_cbcExercise.AttManager.Count); attIndex++)
                                {
                                    // Design levels are zero-based in the file and written 1-based
                                    // in the export.
                                    choiceTask.Concepts[conceptIndex][attIndex] = attLevels[levelOffset++] + 1;
                                }
                            }
                            break;
                        }
                    // Fixed tasks read the fixed design manager at the 0-based index of the
                    // label's number, so 'Fixed1' reads entry 0.
                    case QuestionType.CbcFixed:
                        {
                            choiceTask.TaskType = CbcChoiceTaskType.Fixed;
                            var prefix = QuestionType.CbcFixed.GetQuestionPrefix(_cbcExercise.Name);
                            var taskIndex = int.Parse(question.Name.Substring(prefix.Length)) - 1;
                            var task = _cbcExercise.CbcFixedTaskDesignManager[taskIndex];
                            for (int conceptIndex = 0; conceptIndex < task.Count; conceptIndex++)
                            {
                                var concept = task[conceptIndex];
                                for (int attIndex = 0; attIndex < concept.Count; attIndex++)
                                {
                                    if (!concept.IsUninitializedAttribute(attIndex) && !concept.IsHiddenAttribute(attIndex))
                                    {
                                        // Hidden and uninitialized attributes are left at 0 in the
                                        // concept matrix.
                                        choiceTask.Concepts[conceptIndex][attIndex] = concept[attIndex] + 1;
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        throw new NotImplementedException();
                }
            }

            // Records are read in list order, and each one is finished before the next is read.
            foreach (var respondentRecord in respondentRecordList)
            {
                // Respondents without any answer for an included task are skipped and never
                // yielded, so the count of respondents written can be lower than the list count.
                if (!HasTaskData(lighthouseProject, respondentRecord, lighthouseProject.QuestionManager))
                {
                    continue;
                }
                // The numbering value becomes CbcRespondent.ID.
                var respondentId = respondentRecord.RespondentNumberingValueString;
                // Every exported respondent needs a numbering value, because it becomes the
                // respondent ID in the output.
                if (string.IsNullOrWhiteSpace(respondentId))
                {
                    // The message shows sys_RespNum, so the record can still be found when its
                    // numbering value is blank.
                    throw new Exception(string.Format("Respondent '{0}' does not have an ID.", respondentRecord["sys_RespNum"]));
                }
                var respondent = new CbcRespondent()
                {
                    ID = respondentId
                };
                //construct the task
                foreach (var question in conjointTasks)
                {
                    // Tasks outside both label sets add no CbcChoiceTask, so every respondent
                    // carries the included tasks in conjointTasks order.
                    if (!IsQuestionIncluded(question.Name))
                    {
                        continue;
                    }
                    // The response time is this task's share of its page time, worked out
                    // separately for each task.
                    var responseTime = GetResponseTime(question, respondentRecord);
                    // Responses and Concepts both have one row per concept slot, the none slot
                    // included, and Concepts has one column per attribute.
                    var choiceTask = new CbcChoiceTask()
                    {
                        TaskLabel = question.Name,
                        ResponseTime = responseTime,
                        Responses = new double[conceptsPerTask],
                        Concepts = MatrixExtensions.AllocateMatrix<double>(conceptsPerTask, _cbcExercise.AttributeCount)
                    };
                    SetTaskResponse(choiceTask, question, respondentRecord);
                    SetTaskConcepts(choiceTask, question, respondentRecord);
                    // The dual-response time is the task time divided by one more than the concept
                    // count. For example, 30 / (3 + 1) = 7 with integer division.
                    SetDualResponse(choiceTask, question, respondentRecord, responseTime / (conceptsPerTask + 1));
                    respondent.AddTask(choiceTask);
                }
                // Yielded one respondent at a time, so the writer stores each one before the next
                // record is read.
                yield return respondent;
            }
        }

        /// <summary>
        /// Writes '&lt;exercise&gt;.att' with the attributes, the ordered list of included tasks
        /// and their kinds, the design of each included fixed task, and the conditional-price
        /// table. DoExportAsync runs it before WriteLegacyChoiceFile, whose success message names
        /// both files.
        /// </summary>
        private void WriteLegacyAttributeFile(ILighthouseProject lighthouseProject, string exportFolder, IEnumerable<IQuestion> conjointTasks, IProgress<ProgressUpdate> progress)
        {
            // NaN is passed as the progress amount while this file is written.
            progress?.Report(new ProgressUpdate(double.NaN, "Writing CBC attributes file..."));

            // The attribute file takes the exercise name with its extension replaced by ".att".
            string attributeFileName = Path.Combine(exportFolder, Path.ChangeExtension(_cbcExercise.Name, ".att"));
            string warning;
            // The user may decline to overwrite, and that cancels the whole export through the
            // thrown message.
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(attributeFileName, out warning))
            {
                // Unlike in the choice file writer, a failure here is not wrapped, so the message
                // reaches the result as it is.
                throw new Exception(warning);
            }

            // Only included fixed tasks get a design entry. Random tasks appear in the task list
            // but carry no concepts here.
            var fixedLabels = conjointTasks.Where(q => IsQuestionIncluded(q.Name) && q.QuestionType == QuestionType.CbcFixed)
                                           .Select(q => q.Name)
                                           .ToArray();
            var fixedLabelPrefix = QuestionType.CbcFixed.GetQuestionPrefix(_cbcExercise.Name);
            Dictionary<string, ConjointTask> fixedTasks = new Dictionary<string, ConjointTask>();
            Dictionary<string, int[]> fixedAttPresentation = new Dictionary<string, int[]>();
            // Both dictionaries are keyed by the full fixed task label, the same label used in the
            // task list.
            for (int i = 0; i < fixedLabels.Length; i++)
            {
                // Fixed labels carry a 1-based task number, so "Fixed2" reads design entry 1.
                var fixedTaskDesignIndex = int.Parse(fixedLabels[i].Substring(fixedLabelPrefix.Length)) - 1;
                fixedTasks[fixedLabels[i]] = _cbcExercise.CbcFixedTaskDesignManager[fixedTaskDesignIndex].ToConjointTask();
                // Fixed tasks list the attributes in their natural order, 0 to n-1.
                fixedAttPresentation[fixedLabels[i]] = Enumerable.Range(0, _cbcExercise.AttributeInfo.Count).ToArray();
            }
            // The task list keeps conjointTasks order. Each included task becomes one item typed
            // Random or Fixed, and any other question type throws.
            LegacyAttributeFileWriter.Create(attributeFileName, _cbcExercise.AttributeInfo, true,
                                             conjointTasks
                                                 .Where(q => IsQuestionIncluded(q.Name))
                                                 .Select(q => new LegacyAttributeFileTaskListItem()
                                                 {
                                                     TaskLabel = q.Name,
                                                     TaskType = q.QuestionType switch
                                                     {
                                                         QuestionType.CbcRandom => LegacyAttributeFileTaskListItemType.Random,
                                                         QuestionType.CbcFixed => LegacyAttributeFileTaskListItemType.Fixed,
                                                         _ => throw new NotImplementedException()
                                                     }
                                                 })
                                                 .ToArray(),
                                             fixedTasks,
                                             fixedAttPresentation,
                                             _cbcExercise.AttManager.CondRelManager.ToLegacyAttributeFileConditionalPriceTupleTable(_cbcExercise)
                                             );
        }

        /// <summary>
        /// Writes '&lt;exercise&gt;.cho' or '&lt;exercise&gt;.chs' with one entry per respondent
        /// produced by GetRespondents. LegacyChoiceFileWriter also receives the none setting.
        /// </summary>
        private void WriteLegacyChoiceFile(ILighthouseProject lighthouseProject, IEnumerable<IQuestion> conjointTasks, string exportFolder, RespondentRecordList respondentRecordList, IProgress<ProgressUpdate> progress)
        {
            // Starts empty so the catch message has a value even when the failure happens before
            // the name is built.
            var choiceFileName = String.Empty;
            try
            {
                // ChangeExtension below replaces any dot-suffix already in the exercise name. For
                // example, an exercise named 'A.B' gives 'A.cho'.
                choiceFileName = Path.Combine(exportFolder, _cbcExercise.Name);
                // The extension follows the response type: ".cho" for choices and ".chs" for
                // continuous answers. Best-worst has no legacy format and is refused.
                switch (_cbcExercise.ResponseType)
                {
                    // Choice tasks use '.cho'.
                    case CbcChoiceTaskResponseType.PerTask:
                        {
                            choiceFileName = Path.ChangeExtension(choiceFileName, ".cho");
                            break;
                        }
                    case CbcChoiceTaskResponseType.PerConcept:
                        {
                            choiceFileName = Path.ChangeExtension(choiceFileName, ".chs");
                            break;
                        }
                    case CbcChoiceTaskResponseType.BestWorst:
                        {
                            throw new Exception("Best-Worst Data is not able to be exported to a .cho file format.");
                        }
                }

                // The check comes after the extension is set, so its message names the real output
                // file.
                CheckForDesignFile(choiceFileName);

                string warning;
                if (!lighthouseProject.ExportManager.ShouldOverwriteFile(choiceFileName, out warning))
                {
                    throw new Exception(warning);
                }

                // The using block disposes the writer even when GetRespondents throws part way
                // through.
                using (LegacyChoiceFileWriter w = new LegacyChoiceFileWriter(choiceFileName, _cbcExercise.NoneOptionSettings.NoneOption))
                {
                    // respondentCount is the full list size, while processedCount counts only the
                    // respondents that GetRespondents yields.
                    int respondentCount = respondentRecordList.Count;
                    int processedCount = 0;
                    // Enumerating GetRespondents pulls one record at a time from the list and
                    // skips those without task data.
                    foreach (CbcRespondent respondent in GetRespondents(lighthouseProject, conjointTasks, respondentRecordList))
                    {
                        // Progress is measured against all records, including those that are
                        // skipped. It therefore may not reach 100 before the final report.
                        progress?.Report(new ProgressUpdate(BRASATEC.ZaldeVia.Modules.NumericHelpers.ToPercentage(processedCount, respondentCount), string.Format("Processing Respondent {0} of {1}...", processedCount, respondentCount)));
                        w.AddRespondent(respondent);
                        // Incremented after the respondent is added, so each report shows how many
                        // respondents were already written.
                        processedCount++;
                    }
                    // The message names the matching ".att" file because the legacy type writes
                    // both files together.
                    string message = string.Format("Successfully created the file\n\n{0}\n\nand the file\n\n{1}\n\nwith {2} record(s).", choiceFileName, Path.ChangeExtension(choiceFileName, ".att"), processedCount);
                    progress?.Report(new ProgressUpdate(100.0, message));
                }
            }
            catch (Exception ex)
            {
                // Any failure in here, including design checks and overwrite refusals, comes back
                // wrapped in one file-access message.
                throw new Exception("Can't write to the file '" + choiceFileName + "'. Make sure that no other programs have this file open and that the file is not read only.\n\nMore info: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes '&lt;exercise&gt;.csv' in a long layout. A header is followed, for every
        /// respondent with task data, by one row per concept slot of each included task, giving
        /// respondent id, task number, concept number, one level per attribute and the response.
        /// Random rows read the respondent's design version, and fixed rows read the fixed design.
        /// </summary>
        private void WriteSingleCSV(ILighthouseProject lighthouseProject, ExportJob exportJob, IEnumerable<IQuestion> conjointTasks, string exportFolder, RespondentRecordList respondentRecordList, IProgress<ProgressUpdate> progress)
        {
            var csvFileName = Path.Combine(exportFolder, _cbcExercise.Name);
            var fixedLabelPrefix = QuestionType.CbcFixed.GetQuestionPrefix(_cbcExercise.Name);
            var randomLabelPrefix = QuestionType.CbcRandom.GetQuestionPrefix(_cbcExercise.Name);

            // The name passed has no extension. '.csv' is appended only for the overwrite check
            // and the writer.
            CheckForDesignFile(csvFileName);

            string warning;
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(csvFileName + ".csv", out warning))
            {
                throw new Exception(warning);
            }

            var naturalStringComparer = new NaturalStringComparer();

            // respondentNumber counts every record for progress, while recordsWritten counts only
            // the respondents whose rows are written.
            int respondentCount = respondentRecordList.Count;
            int respondentNumber = 1;
            int recordsWritten = 0;

            // The ".csv" extension is added here. The overwrite check above was made on the
            // same name.
            using (var csvWriter = new CsvFileWriter(csvFileName + ".csv"))
            {
                //write header row
                var rowValues = new List<string>() { exportJob.RespondentNumbering, "Task", "Concept" };
                foreach (var attribute in _cbcExercise.AttManager)
                {
                    // Attribute columns follow AttManager order, the same order the row loops use
                    // when they add levels.
                    rowValues.Add(attribute.GetInternalLabelOrDisplayText());
                }
                // Response is the last column of every row.
                rowValues.Add("Response");
                csvWriter.WriteRecord(rowValues);

                // Includes the none slot, so each task writes one extra row when none is present.
                var conceptsPerTask = _cbcExercise.ConceptsPerTask;
                if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                {
                    conceptsPerTask++;
                }

                // Iterates the records directly rather than through GetRespondents, so this writer
                // does its own skipping and builds rows straight from each record.
                foreach (var respondentRecord in respondentRecordList)
                {
                    // Progress is reported before the skip check, so skipped respondents still
                    // move it forward.
                    progress?.Report(new ProgressUpdate(BRASATEC.ZaldeVia.Modules.NumericHelpers.ToPercentage(respondentNumber, respondentCount), string.Format("Processing Respondent {0} of {1}", respondentNumber, respondentCount)));

                    if (!HasTaskData(lighthouseProject, respondentRecord, lighthouseProject.QuestionManager))
                    {
                        respondentNumber++;
                        continue;
                    }

                    // Design identity is checked per respondent before any of that respondent's
                    // rows are written.
                    CheckDesignInfo(lighthouseProject, respondentRecord);
                    recordsWritten++;

                    // Counts the fixed tasks already passed for this respondent, and starts again
                    // at 0 for each respondent.
                    int fixedTaskIndex = 0;
                    // Natural ordering keeps "Random2" before "Random10". A plain ordinal sort
                    // would put "Random10" first, and that would change both the row order and the
                    // running fixed-task count.
                    foreach (var question in conjointTasks.OrderBy(x => x.Name, naturalStringComparer))
                    {
                        var questionName = question.Name;

                        // Excluded tasks write no rows. Because the skip comes before the switch,
                        // an excluded fixed task does not raise fixedTaskIndex.
                        if (!IsQuestionIncluded(questionName))
                        {
                            continue;
                        }

                        // Reset for every task. Only the branch that matches the task type sets
                        // them.
                        int taskIndex = 0;
                        int[] designAttLevels = null;
                        int attLevelIndex = 0;
                        int fixedTaskDesignIndex = 0;
                        switch (question.QuestionType)
                        {
                            case QuestionType.CbcRandom:
                                {
                                    // questionNum is the 1-based random task number taken from the
                                    // label.
                                    var questionNum = int.Parse(questionName.Substring(randomLabelPrefix.Length));
                                    // The task number written to the row is the random task's own
                                    // number, shifted by how many fixed tasks have come before it
                                    // in the natural-sorted order.
                                    taskIndex = int.Parse(questionName.Substring(randomLabelPrefix.Length)) + fixedTaskIndex - 1;
                                    // The respondent's version is read as a 1-based number and
                                    // turned 0-based for GetVersion.
                                    _designFile.GetVersion(respondentRecord.GetInt32("sys_CBCVersion_" + _cbcExercise.Name) - 1, out designAttLevels);
                                    // This is the same flat offset as in GetRespondents, built
                                    // from the 1-based number in the label. Random3 with 4
                                    // concepts and 5 attributes starts reading at (3 - 1) * 4 * 5
                                    // = 40.
                                    attLevelIndex = (questionNum - 1) * _cbcExercise.CBCDesignParams.ConceptsPerTask * _cbcExercise.AttManager.Count;
                                    break;
                                }
                            case QuestionType.CbcFixed:
                                {
                                    // Incremented before this task's rows, so random tasks sorted
                                    // after it are shifted by one more. For example, one fixed
                                    // task before Random3 makes Random3 task 4 in the file.
                                    fixedTaskIndex++;
                                    // Fixed tasks are written under their own number. taskIndex
                                    // and fixedTaskDesignIndex hold the same 0-based value.
                                    taskIndex = int.Parse(questionName.Substring(fixedLabelPrefix.Length)) - 1;
                                    fixedTaskDesignIndex = int.Parse(questionName.Substring(fixedLabelPrefix.Length)) - 1;
                                    break;
                                }
                        }
                        // conceptIndex is 1-based and runs through the none slot. It is both the
                        // Concept column and the value compared with stored answers.
                        for (int conceptIndex = 1; conceptIndex <= conceptsPerTask; conceptIndex++)
                        {
                            // Each row starts with the respondent's numbering value, the 1-based
                            // task number and the 1-based concept number.
                            var conceptRowValues = new List<object>() { respondentRecord.RespondentNumberingValueString, taskIndex + 1, conceptIndex };
                            switch (question.QuestionType)
                            {
                                case QuestionType.CbcRandom:
                                    {
                                        // The extra "none" concept is the last row and carries 0
                                        // for every attribute.
                                        if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && conceptIndex == conceptsPerTask)
                                        {
                                            for (int i = 0; i < _cbcExercise.AttManager.Count; i++)
                                            {
                                                conceptRowValues.Add(0);
                                            }
                                        }
                                        else
                                        {
                                            for (int i = 0; i < _cbcExercise.AttManager.Count; i++)
                                            {
                                                // attLevelIndex keeps advancing across concepts, so
                                                // concept 2 reads the attribute block right after
                                                // concept 1.
                                                conceptRowValues.Add(designAttLevels[attLevelIndex++] + 1);
                                            }
                                        }
                                        break;
                                    }
                                case QuestionType.CbcFixed:
                                    {
                                        // The design is looked up again for every row. It holds
                                        // its concepts by 0-based position.
                                        LighthouseConjointTask cbcFixedTaskDesign = _cbcExercise.CbcFixedTaskDesignManager[fixedTaskDesignIndex];
                                        if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && conceptIndex == conceptsPerTask)
                                        {
                                            for (int i = 0; i < _cbcExercise.AttManager.Count; i++)
                                            {
                                                conceptRowValues.Add(0);
                                            }
                                        }
                                        // Only the concept whose 1-based position equals
                                        // conceptIndex adds attribute values to this row.
                                        for (int i = 0, numConcepts = cbcFixedTaskDesign.Count; i < numConcepts; i++)
                                        {
                                            if (conceptIndex == i + 1)
                                            {
                                                LighthouseConjointConcept cbcFixedConcept = cbcFixedTaskDesign[i];
                                                // Attributes are walked in the concept's own order.
                                                // Each initialized attribute adds exactly one cell.
                                                for (int j = 0, numAttributes = cbcFixedConcept.Count; j < numAttributes; j++)
                                                {
                                                    if (!cbcFixedConcept.IsUninitializedAttribute(j))
                                                    {
                                                        // Hidden attributes are written as 0, like the
                                                        // "none" concept.
                                                        if (cbcFixedConcept.IsHiddenAttribute(j))
                                                        {
                                                            conceptRowValues.Add(0);
                                                        }
                                                        else
                                                        {
                                                            conceptRowValues.Add(cbcFixedConcept[j] + 1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An attribute with no design fails the export for
                                                        // Analysis and Export. Authoring writes an empty
                                                        // cell. Any other purpose skips the cell.
                                                        switch (ExportPurpose)
                                                        {
                                                            case CbcDesignExportType.Analysis:
                                                                throw new Exception("Could not find a design for '" + question.Name + "'. Please uncheck this field in the Task Filter.");
                                                            case CbcDesignExportType.Export:
                                                                throw new Exception("Could not find a design for '" + question.Name + "'. Please remove this field from the Export Fields list.");
                                                            case CbcDesignExportType.Authoring:
                                                                break;
                                                            default:
                                                                continue;
                                                        }
                                                        // Reached only for Authoring, because the other
                                                        // cases throw or continue.
                                                        conceptRowValues.Add(string.Empty);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                            }
                            // The response cell is appended after the attribute cells, and its
                            // value depends on the exercise's response type.
                            switch (_cbcExercise.ResponseType)
                            {
                                case CbcChoiceTaskResponseType.BestWorst:
                                    {
                                        // Best is coded 1 and worst -1. The best field is checked
                                        // first, and every other concept gets 0.
                                        if (_includedFields.Contains(questionName + "_b") && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_b") && (conceptIndex == respondentRecord.GetNullableInt64(questionName + "_b")))
                                        {
                                            // For example, '_b' = 2 and '_w' = 3 give 1 on concept
                                            // 2, -1 on concept 3 and 0 elsewhere. A concept named
                                            // both best and worst gets only 1.
                                            conceptRowValues.Add(1);
                                        }
                                        else if (_includedFields.Contains(questionName + "_w") && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_w") && (conceptIndex == respondentRecord.GetNullableInt64(questionName + "_w")))
                                        {
                                            conceptRowValues.Add(-1);
                                        }
                                        else
                                        {
                                            // No match, including an empty best and worst, gives
                                            // 0.
                                            conceptRowValues.Add(0);
                                        }
                                        break;
                                    }
                                // For example, a stored choice of 3 gives '0', '0', '1', '0' over
                                // four concept rows.
                                case CbcChoiceTaskResponseType.PerTask:
                                    {
                                        // Choice rows get "1" only for the chosen concept. An
                                        // empty answer gives "0" on every row.
                                        conceptRowValues.Add((respondentRecord.GetNullableInt64(questionName) == conceptIndex) ? "1" : "0");
                                        break;
                                    }
                                // Continuous rows copy the stored value of that concept's own
                                // column.
                                case CbcChoiceTaskResponseType.PerConcept:
                                    {
                                        if (_includedFields.Contains(questionName + "_" + conceptIndex.ToString()) && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_" + conceptIndex.ToString()))
                                        {
                                            // An empty continuous answer is written as "0". A
                                            // field that is not exported adds no response cell at
                                            // all.
                                            conceptRowValues.Add(respondentRecord.NotEmpty(questionName + "_" + conceptIndex.ToString()) ? respondentRecord[questionName + "_" + conceptIndex.ToString()] : "0");
                                        }
                                        break;
                                    }
                            }
                            // Each concept slot is written as its own row before the next slot is
                            // built.
                            csvWriter.WriteRecord(conceptRowValues);
                        }
                    }
                    respondentNumber++;
                }
                // Close is called inside the using block, which also disposes the writer when the
                // block ends.
                csvWriter.Close();
            }

            // The count covers only respondents with task data, not every record read.
            string message = string.Format("Successfully created the file\n\n{0}\n\nwith {1} record{2}", csvFileName, recordsWritten, (recordsWritten == 1) ? "." : "s.");
            progress?.Report(new ProgressUpdate(100.0, message));
        }

        /// <summary>
        /// Writes '&lt;exercise&gt;_design.csv' with the concept designs and
        /// '&lt;exercise&gt;_responses.csv' with one wide row per respondent: numbering value,
        /// design version, then one column per exported answer field. The header and the rows are
        /// built by matching nested loops, fixed tasks first and then random tasks.
        /// </summary>
        private void WriteDualCSV(ILighthouseProject lighthouseProject, ExportJob exportJob, string exportFolder, RespondentRecordList respondentRecordList, IProgress<ProgressUpdate> progress)
        {
            string csvFileName = Path.Combine(exportFolder, _cbcExercise.Name);
            int recordsWritten = 0;
            // The name passed has no suffix. The real files add '_design.csv' and
            // '_responses.csv'.
            CheckForDesignFile(csvFileName);

            string designFileName = csvFileName + "_design.csv";
            // With random tasks, the design CSV comes from the design file filtered to the chosen
            // tasks. Without them, only the fixed tasks are written, under a single version, 1.
            if (_randomTaskLabels.Count > 0)
            {
                // _designFile is set whenever the random label set is not empty, so the null check
                // does not skip the write in this branch.
                _designFile?.ExportDesignFileWithFilters(_cbcExercise, _cbcExercise.GetDesignFilePath(false), _randomTaskLabels, _fixedTaskLabels, ExportPurpose, designFileName);
            }
            else
            {
                // Only this fixed-only branch asks before overwriting the design file.
                string warning;
                if (!lighthouseProject.ExportManager.ShouldOverwriteFile(designFileName, out warning))
                {
                    throw new Exception(warning);
                }

                using (var designFileWriter = new BRASATEC.Files.Writers.Csv.CsvFileWriter(designFileName))
                {
                    // The 1 is the version written for the fixed-only design, matching the version
                    // 1 given to every respondent row below.
                    CbcDesignFile.ExportFixedTasks(_cbcExercise, 1, _fixedTaskLabels, ExportPurpose, designFileWriter);
                }
            }

            string responsesWarning;
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(csvFileName + "_responses.csv", out responsesWarning))
            {
                throw new Exception(responsesWarning);
            }

            // File.Create replaces an existing file. ShouldOverwriteFile has already returned true
            // for this name.
            using (StreamWriter responsesWriter = new StreamWriter(File.Create(csvFileName + "_responses.csv")))
            {
                // The header starts with the respondent numbering name and 'Version'. Every later
                // column is written with a leading comma, so the line needs no trailing comma.
                responsesWriter.Write(exportJob.RespondentNumbering + ",");
                responsesWriter.Write("Version");

                var conceptsPerTask = _cbcExercise.ConceptsPerTask;
                if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                {
                    conceptsPerTask++;
                }

                // Fixed-task columns always come before random-task columns, both ordered by task
                // number. The row loop below must write values in the same order.
                if (_fixedTaskLabels.Count > 0)
                {
                    CbcFixedTaskDesignManager designManager = _cbcExercise.CbcFixedTaskDesignManager;
                    // Fixed labels are rebuilt from the prefix and a 1-based number over the whole
                    // design manager, so the columns follow task number and not question order.
                    for (int fixedTaskIndex = 0; fixedTaskIndex < designManager.Count; fixedTaskIndex++)
                    {
                        var questionName = QuestionType.CbcFixed.GetQuestionPrefix(_cbcExercise.Name) + (fixedTaskIndex + 1);
                        if (!_fixedTaskLabels.Contains(questionName))
                        {
                            continue;
                        }

                        // Best-worst columns appear only when their field is exported, and
                        // continuous columns likewise for each concept. A choice column is written
                        // for every included task.
                        switch (_cbcExercise.ResponseType)
                        {
                            case CbcChoiceTaskResponseType.BestWorst:
                                {
                                    if (_includedFields.Contains(questionName + "_b"))
                                    {
                                        responsesWriter.Write("," + questionName + "_b");
                                    }

                                    if (_includedFields.Contains(questionName + "_w"))
                                    {
                                        responsesWriter.Write("," + questionName + "_w");
                                    }
                                    break;
                                }
                            case CbcChoiceTaskResponseType.PerConcept:
                                {
                                    for (int concept = 0; concept < conceptsPerTask; concept++)
                                    {
                                        if (_includedFields.Contains(questionName + "_" + (concept + 1)))
                                        {
                                            responsesWriter.Write("," + questionName + "_" + (concept + 1));
                                        }
                                    }
                                    break;
                                }
                            case CbcChoiceTaskResponseType.PerTask:
                                {
                                    responsesWriter.Write("," + questionName);
                                    break;
                                }
                        }

                        // A "_none" column is added only when the project has that field, which
                        // matches the check made when rows are written.
                        if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_none"))
                        {
                            // The none column depends on the project schema, not on the export
                            // fields.
                            responsesWriter.Write("," + questionName + "_none");
                        }
                    }
                }

                if (_randomTaskLabels.Count > 0)
                {
                    // Random task labels are rebuilt from the prefix and a 1-based number up to
                    // the exercise's random task count, so only numbered labels in that range are
                    // written.
                    for (int taskIndex = 0; taskIndex < _cbcExercise.GetTaskCount(QuestionType.CbcRandom); taskIndex++)
                    {
                        var questionName = QuestionType.CbcRandom.GetQuestionPrefix(_cbcExercise.Name) + (taskIndex + 1);
                        if (!_randomTaskLabels.Contains(questionName))
                        {
                            continue;
                        }

                        switch (_cbcExercise.ResponseType)
                        {
                            case CbcChoiceTaskResponseType.BestWorst:
                                {
                                    if (_includedFields.Contains(questionName + "_b"))
                                    {
                                        responsesWriter.Write("," + questionName + "_b");
                                    }
                                    if (_includedFields.Contains(questionName + "_w"))
                                    {
                                        responsesWriter.Write("," + questionName + "_w");
                                    }
                                    break;
                                }
                            case CbcChoiceTaskResponseType.PerConcept:
                                {
                                    for (int concept = 0; concept < conceptsPerTask; concept++)
                                    {
                                        if (_includedFields.Contains(questionName + "_" + (concept + 1)))
                                        {
                                            responsesWriter.Write("," + questionName + "_" + (concept + 1));
                                        }
                                    }
                                    break;
                                }
                            case CbcChoiceTaskResponseType.PerTask:
                                {
                                    responsesWriter.Write("," + questionName);
                                    break;
                                }
                        }

                        if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_none"))
                        {
                            responsesWriter.Write("," + questionName + "_none");
                        }
                    }
                }

                // Ends the header line.
                responsesWriter.WriteLine();
                int respondentCount = respondentRecordList.Count;
                int respondentNumber = 1;
                foreach (RespondentRecord respondentRecord in respondentRecordList.AsEnumerable())
                {
                    progress?.Report(new ProgressUpdate(BRASATEC.ZaldeVia.Modules.NumericHelpers.ToPercentage(respondentNumber, respondentCount), string.Format("Processing Respondent {0} of {1}...", respondentNumber, respondentCount)));

                    // Respondents without task data add no row to the responses file.
                    if (!HasTaskData(lighthouseProject, respondentRecord, lighthouseProject.QuestionManager))
                    {
                        respondentNumber++;
                        continue;
                    }

                    // A design mismatch throws after earlier rows are already in the file. The
                    // catch in DoExportAsync then returns the error.
                    CheckDesignInfo(lighthouseProject, respondentRecord);
                    recordsWritten++;
                    // Fixed-only exports have no design version, so every respondent is written as
                    // version 1.
                    var versionLevel = (_randomTaskLabels.Count > 0) ? respondentRecord.GetInt64("sys_CBCVersion_" + _cbcExercise.Name) : 1;
                    // Values are joined with bare commas and not quoted, so a value that contains
                    // a comma shifts the columns.
                    responsesWriter.Write(string.Format("{0},{1}", new object[] { respondentRecord.RespondentNumberingValueString, versionLevel }));
                    // Fixed values are written in the same task order as the fixed header columns.
                    if (_fixedTaskLabels.Count > 0)
                    {
                        CbcFixedTaskDesignManager designManager = _cbcExercise.CbcFixedTaskDesignManager;
                        for (int taskIndex = 0; taskIndex < designManager.Count; taskIndex++)
                        {
                            var questionName = QuestionType.CbcFixed.GetQuestionPrefix(_cbcExercise.Name) + (taskIndex + 1);
                            if (!_fixedTaskLabels.Contains(questionName))
                            {
                                continue;
                            }

                            switch (_cbcExercise.ResponseType)
                            {
                                case CbcChoiceTaskResponseType.BestWorst:
                                    {
                                        if (_includedFields.Contains(questionName + "_b") && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_b"))
                                        {
                                            // Raw stored values are written as they are, unlike
                                            // the single CSV, which recodes them per concept. A
                                            // null value gives an empty cell.
                                            responsesWriter.Write("," + respondentRecord[questionName + "_b"]);
                                        }
                                        if (_includedFields.Contains(questionName + "_w") && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_w"))
                                        {
                                            responsesWriter.Write("," + respondentRecord[questionName + "_w"]);
                                        }
                                        break;
                                    }
                                case CbcChoiceTaskResponseType.PerConcept:
                                    {
                                        for (int concept = 0; concept < conceptsPerTask; concept++)
                                        {
                                            if (_includedFields.Contains(questionName + "_" + (concept + 1)) && lighthouseProject.DataManager.Schema.Columns.Contains(string.Format("{0}_{1}", questionName, concept + 1)))
                                            {
                                                responsesWriter.Write("," + respondentRecord[questionName + "_" + (concept + 1)]);
                                            }
                                        }
                                        break;
                                    }
                                case CbcChoiceTaskResponseType.PerTask:
                                    {
                                        responsesWriter.Write("," + respondentRecord[questionName]);
                                        break;
                                    }
                            }

                            // The none value is written under the same condition as its header
                            // column.
                            if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_none"))
                            {
                                responsesWriter.Write("," + respondentRecord[questionName + "_none"]);
                            }
                        }
                    }
                    // Random values follow, in the same task number order as the random header
                    // columns.
                    if (_randomTaskLabels.Count > 0)
                    {
                        for (int taskIndex = 0; taskIndex < _cbcExercise.GetTaskCount(QuestionType.CbcRandom); taskIndex++)
                        {
                            var questionName = QuestionType.CbcRandom.GetQuestionPrefix(_cbcExercise.Name) + (taskIndex + 1);
                            if (!_randomTaskLabels.Contains(questionName))
                            {
                                continue;
                            }

                            switch (_cbcExercise.ResponseType)
                            {
                                case CbcChoiceTaskResponseType.BestWorst:
                                    {
                                        if (_includedFields.Contains(questionName + "_b") && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_b"))
                                        {
                                            responsesWriter.Write("," + respondentRecord[questionName + "_b"]);
                                        }
                                        if (_includedFields.Contains(questionName + "_w") && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_w"))
                                        {
                                            responsesWriter.Write("," + respondentRecord[questionName + "_w"]);
                                        }
                                        break;
                                    }
                                case CbcChoiceTaskResponseType.PerConcept:
                                    {
                                        for (int concept = 0; concept < conceptsPerTask; concept++)
                                        {
                                            if (_includedFields.Contains(questionName + "_" + (concept + 1)))
                                            {
                                                if (lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_" + (concept + 1)))
                                                {
                                                    responsesWriter.Write("," + respondentRecord[questionName + "_" + (concept + 1)]);
                                                }
                                            }
                                        }
                                        break;
                                    }
                                case CbcChoiceTaskResponseType.PerTask:
                                    {
                                        responsesWriter.Write("," + respondentRecord[questionName]);
                                        break;
                                    }
                            }

                            if (_cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && lighthouseProject.DataManager.Schema.Columns.Contains(questionName + "_none"))
                            {
                                responsesWriter.Write("," + respondentRecord[questionName + "_none"]);
                            }
                        }
                    }
                    // Ends this respondent's row.
                    responsesWriter.WriteLine();
                    respondentNumber++;
                }
            }

            // The count reports only respondents with task data.
            string message = string.Format("Successfully created the file\n\n{0}_design.csv\nand the file\n{1}_responses.csv\nwith {2} record{3}", new object[] { csvFileName, csvFileName, recordsWritten, (recordsWritten == 1) ? "." : "s." });
            // Reported at 100 once the responses file is closed by the using block above.
            progress?.Report(new ProgressUpdate(100.0, message));
        }

        /// <summary>
        /// The XML element name used for this export's element form.
        /// </summary>
        public override string ElementName => ClipboardXmlElementName;
        /// <summary>
        /// GetElement writes this version attribute, and SetElement accepts only an element that
        /// carries this exact value.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "ccbcchoexport";
        /// <summary>
        /// This XML keeps only the name, exercise and fields. File type and purpose are not
        /// included.
        /// </summary>
        public override XElement GetElement()
        {
            // Each export field becomes one 'exportfield' element in list order, so SetElement
            // rebuilds the same order.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("exportname", ExportName),
                new XElement("exercisename", ExerciseName),
                new XElement("exportfields", ExportFields.Select(x => new XElement("exportfield", x)))
                );
        }

        /// <summary>
        /// Replaces the name, exercise and field list from XML in the form GetElement writes.
        /// </summary>
        public override void SetElement(XElement xml)
        {
            // An element whose name or version does not match leaves every setting unchanged, with
            // no error.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // Each value goes through ToPCNewLine. The field list is replaced, not appended
                // to.
                this.ExportName = xml.Element("exportname").ToPCNewLine();
                this.ExerciseName = xml.Element("exercisename").ToPCNewLine();
                this.ExportFields = new List<String>();
                // Each 'exportfield' child adds one field, in document order.
                foreach (var element in xml.Element("exportfields").Elements("exportfield"))
                {
                    this.ExportFields.Add(element.ToPCNewLine());
                }
            }
        }

        /// <summary>
        /// Save writes this version first. Load accepts 1 and 2.
        /// </summary>
        private const int CurrentFileVersion = 2;
        /// <summary>
        /// Reads the settings in the order Save writes them. The version line decides whether a
        /// file type line follows.
        /// </summary>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line holds the version number.
            var fileVersion = reader.ReadLineInt32();
            // Files older than version 2 are read only after the user agrees to convert. Declining
            // cancels the load.
            if (fileVersion < 2 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            // Version 1 has no file type stored, so CBCFileType keeps its current value.
            switch (fileVersion)
            {
                // A version 1 file has three lines after the version: name, field list and
                // exercise.
                case 1:
                    {
                        this.ExportName = reader.ReadLine();
                        this.ExportFields = reader.ReadLineList();
                        this.ExerciseName = reader.ReadLine();
                        break;
                    }
                case 2:
                    {
                        this.ExportName = reader.ReadLine();
                        this.ExportFields = reader.ReadLineList();
                        this.ExerciseName = reader.ReadLine();
                        // The file type is stored as its integer value, and the cast accepts any
                        // number without checking it.
                        this.CBCFileType = (CbcExportFileType)reader.ReadLineInt32();
                        break;
                    }
                default:
                    // Any version other than 1 or 2, including a newer one, stops the load with
                    // the reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The write order must match case 2 of Load: version, name, fields, exercise, then
            // file type.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(this.ExportName);
            writer.WriteLineList(this.ExportFields);
            writer.WriteLine(this.ExerciseName);
            // Written as the enum's integer value, which case 2 of Load casts back.
            writer.WriteLine((int)CBCFileType);
        }

    }
}
