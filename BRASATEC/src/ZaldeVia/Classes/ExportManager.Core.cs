/*
 * Exports the respondent data of one ACA exercise, chosen by ExerciseName, to a .acd file, and
 * stores its own settings both as clipboard XML and in the line-based project file. DoExportAsync
 * resolves the export folder and the exercise, checks that both target files may be overwritten,
 * then sends each respondent record with a complete set of importance answers through the writer.
 * Its helpers are local functions that use the project passed to it. For each record,
 * ToAcaRespondent first caches the non-empty calibration and pair field names, then builds priors,
 * pairs and calibrations from comma-separated field values. Skipped respondents and data notes
 * collect in _report, which ends up in the final progress message; an exception becomes an Error
 * result, and the finally block closes the writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcaAcdExport : ExportType
    {
        /// <summary>
        /// Hold the names of the current record's calibration and pair fields that exist in the
        /// schema and hold data; CacheRespRec refills both for each record before PrepCalibrations
        /// and PrepPairs read them.
        /// </summary>
        private readonly List<string> _calibNames;
        private readonly List<string> _pairNames;

        /// <summary>
        /// Open only while DoExportAsync runs; its finally block closes the writer and sets this
        /// back to null.
        /// </summary>
        private BRASATEC.Files.Writers.Aca.LegacyAcd.LegacyAcaDataFileWriter _acdWriter;
        /// <summary>
        /// Looked up by ExerciseName at the start of each export, and read by every helper below.
        /// </summary>
        private AcaExercise _acaExercise;

        /// <summary>
        /// Collects the per-respondent notes and the closing summary; DoExportAsync replaces it
        /// before the record loop, so notes from an earlier export are not carried over.
        /// </summary>
        private StringBuilder _report;

		/// <summary>
		/// Clipboard XML attributes.
		/// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

		/// <summary>
		/// Clipboard XML elements.
		/// </summary>
		public  const string ClipboardXmlElementName    = "cacaacdexport";

        /// <summary>
        /// Save writes this as its first line, and Load reads only the layout of version 1.
        /// </summary>
        private const int CurrentFileVersion = 1;

        public AcaAcdExport()
        {
            Init();

            ExerciseName = string.Empty;
            _calibNames = new List<string>();
            _pairNames = new List<string>();
            _report = new StringBuilder();
        }

        public string ExerciseName { get; set; }

		public override ExportJobType Type { get { return ExportJobType.Aca; }}
        public override int ExportFileCount { get { return 1; }}

		/// <summary>
		/// Runs synchronously and returns a completed task; a folder error or any exception inside
		/// the try block becomes an Error result, otherwise a new OperationResult with no arguments
		/// is returned.
		/// </summary>
		public override Task<OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList, IDictionary<string, object> dependencies, IProgress<ProgressUpdate> progress)
        {
	        string exportFolder          = lighthouseProject.GetProjectFolder(true);
	        // CreateExportPathFolders can change exportFolder through ref; a non-empty returned
	        // string is the error message and stops the export before any file is touched.
	        string exportFolderDiskError = CreateExportPathFolders(exportJob.JobName, ref exportFolder);
	        if (!string.IsNullOrEmpty(exportFolderDiskError)) {
		        return Task.FromResult(new OperationResult(OperationResultStatus.Error, exportFolderDiskError));
	        }

            progress?.Report(new ProgressUpdate(0));

	        _acaExercise = lighthouseProject.AcaManager.ExerciseByName(ExerciseName);

	        try {
		        // Both paths come from ExportName with its extension replaced, e.g. 'wave1.txt'
		        // becomes 'wave1.acd' and 'wave1.aca' inside the export folder.
		        string acdFilename = Path.Combine(exportFolder, Path.ChangeExtension(ExportName, ".acd"));
                string acaFilename = Path.Combine(exportFolder, Path.ChangeExtension(ExportName, ".aca"));

		        // Throwing sends the message to the catch block, which turns it into an Error
		        // result; the finally block still runs, with _acdWriter still null.
		        if (!lighthouseProject.ExportManager.ShouldOverwriteFile(acdFilename, out exportFolderDiskError)) {
			        throw new Exception(exportFolderDiskError);
		        }

				if (!lighthouseProject.ExportManager.ShouldOverwriteFile(acaFilename, out exportFolderDiskError)) {
					throw new Exception(exportFolderDiskError);
				}

                // Write out the ACD file:
				AttributeManager attrManager = _acaExercise.AttManager;
                // The attribute table is built from the exercise's level counts alone; its other
                // four arguments are null.
                _acdWriter = new BRASATEC.Files.Writers.Aca.LegacyAcd.LegacyAcaDataFileWriter(acdFilename,
                                                                           new BRASATEC.Data.Conjoint.Attributes.Core.AttributeTable(attrManager.GetLevelCounts(), null, null, null, null),
                                                                           true
                                                                            );

                // Now write out respondent records:
                int numRespsExported = 0;
                _report = new StringBuilder();
                int totalRecordCount = respondentRecordList.Count;
                // Starts at 1 so that the progress text reads 'Respondent 1 of N' through
                // 'Respondent N of N'.
                int currentRecordIndex = 1;

                foreach (RespondentRecord rr in respondentRecordList) {
                    progress?.Report(currentRecordIndex, 0, totalRecordCount, string.Format("Processing Respondent {0} of {1}...", currentRecordIndex, totalRecordCount));
                    // Records without complete importances are skipped and noted in _report, so
                    // numRespsExported can end up smaller than totalRecordCount.
                    if (RespHasValidData(rr)) {
                        _acdWriter.Write(ToAcaRespondent(rr, exportJob.RespondentNumbering));
                        numRespsExported += 1;
                    }
                    currentRecordIndex += 1;
                }

                // Picks the wording by count, e.g. 1 gives 'record has been' and 3 gives 'records
                // have been'.
                _report.Append("\r\n\r\n" + numRespsExported + (numRespsExported == 1 ? " record has been " : " records have been ") + "saved to the following file for use by Meridian Labs ACA/HB: \r\n\r\n" + acdFilename);

                progress?.Report(new ProgressUpdate(100, "Success.  " + _report + ""));
	        }
	        catch (Exception ex) {
		        return Task.FromResult(new OperationResult(OperationResultStatus.Error, ex.Message));
	        }
	        finally {
		        _acdWriter?.Close();
		        _acdWriter = null;
	        }

			return Task.FromResult(new OperationResult());

        #region helper functions

        // Checks the importance field of each attribute, named by the exercise's importance prefix
        // plus the 1-based attribute number, so 3 attributes test prefix+'1' to prefix+'3'. The
        // first field missing from the schema or empty adds a note and rejects the record.
        // PrepPriors parses these fields without checking them again, so it depends on this test
        // passing first.
        bool RespHasValidData(RespondentRecord oRespRec)
        {
            int numAttributes = _acaExercise.AttManager.Count;

            string fldName;

            string qPrefix = QuestionType.AcaImportance.GetQuestionPrefix(_acaExercise.Name);
            for (int i = 1; i <= numAttributes; i++) {
                fldName = qPrefix + i.ToString();
                if (!lighthouseProject.DataManager.Schema.Columns.Contains(fldName) || oRespRec.IsEmpty(fldName)) {
                    _report.Append("\r\nRespondent '" + oRespRec.RespondentNumberingValueString + "' was not included in the export because of incomplete importances.");
                    return false;
                }
            }

            return true;
        }

        // Refills both name lists with the calibration and pair fields, numbered 1 up to the
        // exercise's question count, that exist in the schema and are not empty for this record.
        // Question order is kept, so a respondent who skipped pair 2 of 3 yields prefix+'1' and
        // prefix+'3'.
        void CacheRespRec(RespondentRecord oRespRec)
        {
            _calibNames.Clear();
            _pairNames.Clear();
            string fldName;

            // Cache the calibration concepts:
            int numQuestions = _acaExercise.GetNumQuestions(QuestionType.AcaCalibration);
            string qPrefix = QuestionType.AcaCalibration.GetQuestionPrefix(_acaExercise.Name);
            for (int i = 1; i <= numQuestions; i++) {
                fldName = qPrefix + i.ToString();
                if (lighthouseProject.DataManager.Schema.Columns.Contains(fldName) && oRespRec.NotEmpty(fldName)) {
                    _calibNames.Add(fldName);
                }
            }

            // Cache the pairs	
            numQuestions = _acaExercise.GetNumQuestions(QuestionType.AcaPair);
            qPrefix = QuestionType.AcaPair.GetQuestionPrefix(_acaExercise.Name);
            for (int i = 1; i <= numQuestions; i++) {
                fldName = qPrefix + i.ToString();
                if (lighthouseProject.DataManager.Schema.Columns.Contains(fldName) && oRespRec.NotEmpty(fldName)) {
                    _pairNames.Add(fldName);
                }
            }
        }

        // Builds one prior per attribute, in attribute order, from the rating fields named rating
        // prefix + attribute number + '_' + level number (both 1-based) and from the attribute's
        // importance field. strRespNumField only picks the field that identifies the respondent in
        // report notes.
        AcaAttributePriorInfo[] PrepPriors(RespondentRecord oRespRec, string strRespNumField)
        {
            List<AcaAttributePriorInfo> lstPriors = new List<AcaAttributePriorInfo>();
            bool missingRatingsValues = false;
            bool haveRatingsWithOrdinalOrAscending = false;

            // Process the priors - loop over all attributes:
            for (int j = 0; j < _acaExercise.AttManager.Count; j++) {
                LhsConjointAttribute oAtt = _acaExercise.AttManager[j];
                double[] attRatings = new double[oAtt.Count];
                // Descending and Ascending attributes get fixed ratings whatever was answered;
                // only None (no a priori order) reads the respondent's ratings.
                switch (oAtt.APrioriRanking) {
                    case AttributeRankOrder.BestToWorst:
                        // In this case, create ratings.  We can't look for what the respondent entered
                        // because some versions of the web tasks (v2.11.3) are wrongly outputting values.
                        string prefix = QuestionType.AcaRating.GetQuestionPrefix(_acaExercise.Name);
                        for (int k = 0; k < oAtt.Count; k++) {
                            var fieldName = prefix + (j + 1).ToString() + "_" + (k + 1).ToString();
                            // Check for any potential response to the a priori ranking rating question:
                            if (lighthouseProject.DataManager.Schema.Columns.Contains(fieldName) && oRespRec.NotEmpty(fieldName)) {
                                // A non-empty rating here leaves the generated ratings unchanged;
                                // it only triggers the report note after the loop.
                                haveRatingsWithOrdinalOrAscending = true;
                            }
                            // Best level first: a 4-level attribute gets ratings 4, 3, 2, 1.
                            attRatings[k] = oAtt.Count - k;
                        }
                        break;
                    case AttributeRankOrder.WorstToBest:
                        // In this case, create ratings.  We can't look for what the respondent entered
                        // because some versions of the web tasks (v2.11.3) are wrongly outputting values.
                        prefix = QuestionType.AcaRating.GetQuestionPrefix(_acaExercise.Name);
                        for (int k = 0; k < oAtt.Count; k++) {
                            var fieldName = prefix + (j + 1).ToString() + "_" + (k + 1).ToString();
                            // Check for any potential response to the a priori ranking rating question:
                            if (lighthouseProject.DataManager.Schema.Columns.Contains(fieldName) && oRespRec.NotEmpty(fieldName)) {
                                 haveRatingsWithOrdinalOrAscending = true;
                            }
                            // Worst level first: a 4-level attribute gets ratings 1, 2, 3, 4.
                            attRatings[k] = k + 1;
                        }
                        break;
                    case AttributeRankOrder.None:
                        prefix = QuestionType.AcaRating.GetQuestionPrefix(_acaExercise.Name);
                        for (int k = 0; k < oAtt.Count; k++) {
                            var fieldName = prefix + (j + 1).ToString() + "_" + (k + 1).ToString();
                            // Check for any potential response to the rating question:
                            if (!lighthouseProject.DataManager.Schema.Columns.Contains(fieldName) || oRespRec.IsEmpty(fieldName)) {
                                for (int p = 0; p < oAtt.Count; p++) {
                                    attRatings[p] = 1;
                                }
                                missingRatingsValues = true;
                                break;
                            }
                            attRatings[k] = Convert.ToInt32(oRespRec[fieldName]);
                        }
                        break;
                }

                // Get Most/Least Important, Importance:
                string[] strPartsMIP = oRespRec.GetString(QuestionType.AcaImportance.GetQuestionPrefix(_acaExercise.Name) + (j + 1).ToString()).Split(',');
                int mip = Convert.ToInt32(strPartsMIP[1]) - 1;
                int lip = Convert.ToInt32(strPartsMIP[2]) - 1;

                double imp;
                    // With default importances turned off and an Equal or GroupMeans source, the
                    // answered importance is ignored and each attribute gets 3.5.
                    if (!_acaExercise.UseDefaultImportances && (_acaExercise.ImportancesSource == AcaImportancesSource.Equal || _acaExercise.ImportancesSource == AcaImportancesSource.GroupMeans)) {
                        imp = 3.5;
                    } else {
                        imp = NumericHelpers.ToDouble(strPartsMIP[0]);
                    }

                AcaAttributePriorInfo oPrior = new AcaAttributePriorInfo();
                oPrior.MostImportantLevel = mip;
                oPrior.LeastImportantLevel = lip;
                oPrior.Importance = imp;
                oPrior.LevelRatings = attRatings;

                lstPriors.Add(oPrior);
            }

            // Each note is added at most once per respondent, however many attributes raised it.
            if (haveRatingsWithOrdinalOrAscending) {
                _report.Append("\nRespondent '" + oRespRec[strRespNumField] + "' has ratings data for attributes with a priori ranking.  A priori settings will be used.");
            }
            if (missingRatingsValues) {
                _report.Append("\nRespondent '" + oRespRec[strRespNumField] + "' is missing ratings data for attributes without a priori ranking.  The ratings will be set to equal.  Please email support@vendor.example for assistance.");
            }

            return lstPriors.ToArray();
        }

        /// <summary>
        /// Assembles pairs into AcaPairTask structures.
        /// </summary>
        AcaPairTask[] PrepPairs(RespondentRecord oRespRec)
        {
            List<AcaPairTask> pairs = new List<AcaPairTask>();
            foreach (string sName in _pairNames) {
                AcaPairTask ptask = new AcaPairTask();
                List<AcaAttributeLevelPair> leftPairs = new List<AcaAttributeLevelPair>();
                List<AcaAttributeLevelPair> rightPairs = new List<AcaAttributeLevelPair>();
                // The first part is the response; the remaining parts are level indices whose sign
                // picks the side, e.g. '3,-2,5' gives response 3, level index 2 on the left and 5
                // on the right, and a zero counts as right.
                string[] strParts = oRespRec.GetString(sName).Split(',');
                // GetUpperBound(0) is the last index, so every part from index 1 to the end is
                // read.
                for (int j = 1; j <= strParts.GetUpperBound(0); j++) {
                    int idx = Convert.ToInt32(strParts[j]);
                    if (idx < 0) {
                        int attrNum = 0;
                        int lvlNum = 0;
                        // Math.Abs removes the side marker before the index is split into
                        // attribute and level numbers.
                        AttributeManagerExtensions.ConvertAcaLevelIndexToAttributeLevelIndices(_acaExercise.AttManager, Math.Abs(idx), out attrNum, out lvlNum);
                        leftPairs.Add(new AcaAttributeLevelPair() { Attribute = attrNum, Level = lvlNum });
                    }
                    else {
                        int attrNum = 0;
                        int lvlNum = 0;
						AttributeManagerExtensions.ConvertAcaLevelIndexToAttributeLevelIndices(_acaExercise.AttManager, idx, out attrNum, out lvlNum);
                        rightPairs.Add(new AcaAttributeLevelPair() { Attribute = attrNum, Level = lvlNum });
                    }
                }
                ptask.LeftConcept = leftPairs.ToArray();
                ptask.RightConcept = rightPairs.ToArray();
                ptask.Response = NumericHelpers.ToDouble(strParts[0]);
                pairs.Add(ptask);
            }

            return pairs.ToArray();
        }

        AcaCalibrationTask[] PrepCalibrations(RespondentRecord oRespRec)
        {
            List<AcaCalibrationTask> calibs = new List<AcaCalibrationTask>();
            foreach (string sName in _calibNames) {
                AcaCalibrationTask ctask = new AcaCalibrationTask();
                List<AcaAttributeLevelPair> attLevPairs = new List<AcaAttributeLevelPair>();
                // The first part is the response, followed by the level indices of the single
                // concept shown.
                string[] strParts = oRespRec.GetString(sName).Split(',');
                // Rescales the response from the template's anchor range to 0-100 and rounds half
                // up; with anchors 0 and 8, an answer of 1 gives 12.5 and then 13.
                double res = (NumericHelpers.ToDouble(strParts[0])- _acaExercise.ACACalTemplate.CalAnchorMin) / ((double)_acaExercise.ACACalTemplate.CalAnchorMax - _acaExercise.ACACalTemplate.CalAnchorMin);
                // The weirdness with rounding below is because when we wrote the PrefSynthesis exports, we were
                // making assumptions on the scale 0-100 for calibration concepts.
                res *= 100;
                res = Math.Floor(res + 0.5);
                // Runs up to one below the last index and reads j + 1, so parts 1 through the end
                // are converted; there is no sign handling because there is only one concept.
                for (int j = 0; j < strParts.GetUpperBound(0); j++) {
                    int attrNum = 0;
                    int lvlNum = 0;
                    int idx = Convert.ToInt32(strParts[j + 1]);
					AttributeManagerExtensions.ConvertAcaLevelIndexToAttributeLevelIndices(_acaExercise.AttManager, idx, out attrNum, out lvlNum);
                    attLevPairs.Add(new AcaAttributeLevelPair() { Attribute = attrNum, Level = lvlNum });
                }
                ctask.Concept = attLevPairs.ToArray();
                ctask.Response = res;
                calibs.Add(ctask);
            }
            return calibs.ToArray();
        }

        // CacheRespRec must run first, because PrepPairs and PrepCalibrations read only the lists
        // it fills. The initializer evaluates PrepPriors, PrepPairs and PrepCalibrations in that
        // order, and each can add to _report. The ID comes from the record's numbering value;
        // respondentIdField is passed on only for the report notes.
        AcaRespondent ToAcaRespondent(RespondentRecord respondentRecord, string respondentIdField)
        {
            AcaRespondent acaRespondent;

            CacheRespRec(respondentRecord);
            acaRespondent = new AcaRespondent()
            {
                ID = respondentRecord.RespondentNumberingValueString, 
                PriorInfo = PrepPriors(respondentRecord, respondentIdField), 
                PairTasks = PrepPairs(respondentRecord), 
                CalibrationTasks = PrepCalibrations(respondentRecord)
            };

            return acaRespondent;
        }

        #endregion
        }

        /// <summary>
        /// Copies only the exercise name, the export name and a fresh list of export fields, so
        /// changes to the clone's field list do not reach this instance.
        /// </summary>
        public override ExportType Clone()
		{
			var clone = new AcaAcdExport() {
				ExerciseName = ExerciseName,
				ExportName   = ExportName,
				ExportFields = new List<string>(ExportFields)
			};

			return clone;
		}

		public override string ElementName { get { return ClipboardXmlElementName; } }

		public override XElement GetElement()
		{
			// The root carries the version attribute that SetElement checks; each export field
			// becomes one exportfield child, in list order.
			var xml = new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("exportname",    ExportName),
				new XElement("exercisename",  ExerciseName), // Intentionally saving out empty names
				new XElement("exportfields",  from x in ExportFields select new XElement("exportfield", x))
			);

			return xml;
		}

		public override void SetElement(XElement xml)
		{
			// An element with any other name or version is ignored and leaves the current settings
			// as they are.
			if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion) {
				ExportName   = xml.Element("exportname").ToPCNewLine();
                ExerciseName = xml.Element("exercisename").ToPCNewLine(); // Intentionally allowing empty names
				ExportFields = new List<string>();

				foreach (var expField in xml.Element("exportfields").Elements("exportfield")) {
					ExportFields.Add(expField.ToPCNewLine());
				}
			}
		}

		public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int fileVersion = reader.ReadLineInt32();
			// A lower version is cancelled when ShouldConvert returns false; since
			// CurrentFileVersion is 1, any version other than 1 that is not cancelled reaches the
			// last branch and throws InvalidFileVersionException.
			if (fileVersion < CurrentFileVersion && !reader.ShouldConvert()) {
				throw new ProjectConversionCanceledException();
			}
			else if (fileVersion == CurrentFileVersion) {
                // Read order matches Save: export name, field list, then exercise name.
                ExportName   = reader.ReadLine();
                ExportFields = reader.ReadLineList();
                ExerciseName = reader.ReadLine();
			}
			else {
				throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// The write order (version, export name, field list, exercise name) must stay in step with
		/// what Load reads.
		/// </summary>
		public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(ExportName);
			writer.WriteLineList(ExportFields);

            writer.WriteLine(ExerciseName);
		}
	}
}
