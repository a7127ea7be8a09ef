/*
 * Re-estimates each respondent's None utility from their answers to calibration questions, then
 * stores the result as a spreadsheet report. Run checks the license, the chosen source run and the
 * threshold before it loads that source run. It then awaits EstimateAsync, which parses the source
 * run's "cal" output and calibrates None per respondent. EstimateAsync writes the updated
 * attribute table, None flag and respondent utilities into _analysisModel. Only after that does a
 * UtilityReportWriter build the report sheets from that run, so the report shows the recalibrated
 * values. Any exception along the way ends the run with an Error result that carries the
 * exception's message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FarPoint.Win.Spread;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Acbc.UtilityCalibration;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>
    /// _exercise supplies the license check, the calibration rating scale and the attribute list.
    /// _analysisModel is the destination run; EstimateAsync overwrites its attribute table, None
    /// flag and respondent records.
    /// </summary>
    public class AcbcNoneThresholdAnalyzer : IAnalyzer {
        private readonly AcbcExercise _exercise;
        private readonly AcbcExerciseAnalysisModel _analysisModel;

        public AcbcNoneThresholdAnalyzer(ILighthouseProject lighthouseProject, AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel) {
            _exercise = exercise;
            _analysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        public ILighthouseProject LighthouseProject { get; }

        /// <summary>
        /// Returns Success with an AnalyzerResult stamped with the start time, or Error with the
        /// exception message. Exceptions never escape this method because the catch below converts
        /// them.
        /// </summary>
        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window) {
            var startTime = DateTime.Now;

            try {
                // The license is checked before anything is read or written, so an exceeded
                // license changes no project data.
                if(_exercise.IsLicenseExceeded(out var message)) {
                    throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACBC None Threshold"));
                }

                var utilityRunName = _analysisModel.NoneThresholdSettings.UtilityRunName;

                // A null or empty run name stops the run, because the source utilities and
                // calibration answers both come from that run.
                if(string.IsNullOrEmpty(utilityRunName)) {
                    throw new Exception("No source utility run has been specified. " +
                        "HB or Monotone Regression utilities as well as calibration questions for respondents are required.");
                }

                // The threshold is validated before any data is read, so an out-of-range value
                // aborts with nothing written.
                VerifyExerciseSettings();

                var tempSheet = new SheetView {
                    DefaultStyle = { VerticalAlignment = CellVerticalAlignment.Bottom },
                    GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace,
                    AutoUpdateNotes = false,
                    AutoCalculation = false,
                    Protect = false
                };

                var tempSpread = new FpSpread();
                tempSpread.Sheets.Add(tempSheet);
                tempSpread.ActiveSheet = tempSheet;

                // The direct cast throws InvalidCastException if the named run is not an
                // AcbcExerciseAnalysisModel; the catch turns that into an Error result.
                var sourceProjectInfo = (AcbcExerciseAnalysisModel)LighthouseProject.DataManager.ReadRunByName(utilityRunName);

                // This must finish before the report is built, because it replaces the destination
                // run's respondent utilities that the report reads.
                var errors = await EstimateAsync(sourceProjectInfo).ConfigureAwait(false);

                var fpResults = new FarpointSpreadWrapper();

                // Independent utility results are used only in Demo licensing mode and only when
                // the project is not the sample ACBC study.
                var useIndependentUtilityResults =
                    LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == global::BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo
                    && !LighthouseProject.IsSampleAcbcStudy();

                var utilityProvider = LighthouseProject.DataManager.GetUtilityProvider(_analysisModel, useIndependentUtilityResults);

                var results = new UtilityReportWriter("ACBC None threshold calibration report", _analysisModel,
                    utilityProvider, _analysisModel.GetAttributeModel(true),
                    LighthouseProject.GetProjectLabel(), _exercise.Name, "Correlation", fpResults);

                await results.WriteResultsAsync().ConfigureAwait(false);

                // Per-respondent warnings from estimation go on an extra last sheet, one message
                // per row in a single column.
                if(errors?.Any() == true) {
                    var errorWarningsSheet = new SheetView("Warnings") { ColumnCount = 1, RowCount = errors.Count };

                    for(var i = 0; i < errors.Count; i++) {
                        errorWarningsSheet.Cells[i, 0].Value = errors[i];
                    }

                    fpResults.Sheets.Add(errorWarningsSheet);
                }

                // Inserting at index 1 places the settings summary right after the report writer's
                // first sheet.
                fpResults.Sheets.Insert(1, _analysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));

                for(var i = 0; i < fpResults.Sheets.Count; i++) {
                    fpResults.Sheets[i].Protect = false;
                }

                // The first sheet is the one shown when the saved workbook is opened.
                fpResults.ActiveSheetIndex = 0;

                using(var stream = new MemoryStream()) {
                    // The workbook is written to memory as OOXML and stored as the run's "report"
                    // output, so no file is written to disk here.
                    fpResults.SaveExcel(stream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat | FarPoint.Excel.ExcelSaveFlags.Exchangeable);
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", stream.ToArray()).ConfigureAwait(false);
                }

                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            } catch(Exception analyzerException) {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, analyzerException.Message, null);
            }
        }

        /// <summary>
        /// Returns the warning messages for respondents whose None could not be calibrated. Throws
        /// for a missing calibration file, malformed rows, duplicate respondents or respondents
        /// without calibration data.
        /// </summary>
        private async Task<IList<string>> EstimateAsync(IConjointAnalysisModel sourceAnalysisModel) {
            var errors = new List<string>();
            // The calibration bytes are copied to a temporary file because the CSV reader reads
            // from a path. The using block disposes that file once parsing and saving are
            // finished.
            using(var calibrationsFile = new DisposableTemporaryFile()) {
                CsvStreamReader calibrationsFileReader = null;
                try {
                    var attributeModel = sourceAnalysisModel.GetAttributeModel(true);
                    var hasNoneParameter = sourceAnalysisModel.HasNoneParameter;

                    var calibrationData = new Dictionary<string, List<CalibrationInfo>>();

                    // A null result means the source run has no calibration output, so None
                    // calibration cannot be done for it.
                    var calibrationDataBytes = LighthouseProject.DataManager.ReadOutputFile(sourceAnalysisModel, "cal");
                    if(calibrationDataBytes == null) {
                        throw new Exception("This run is not compatible for ACBC None Threshold calibration.  " +
                                            "ACBC Calibration questions are required to perform ACBC None Threshold calculations.");
                    }

                    File.WriteAllBytes(calibrationsFile.FileName, calibrationDataBytes);
                    calibrationsFileReader = new CsvFileReader(calibrationsFile.FileName, false);

                    // Each row holds the respondent ID first, then one group per calibration
                    // concept. Each group has one value per attribute followed by the response.
                    // With 3 attributes and 2 concepts a row has 1 + 2 × (3 + 1) = 9 fields.
                    foreach(var record in calibrationsFileReader) {
                        // A respondent ID may appear only once; a repeat stops the whole
                        // estimation.
                        if(calibrationData.ContainsKey(record[0])) {
                            throw new Exception($"Respondent number {record[0]} on line " +
                                $"{calibrationsFileReader.Line} already exists in the calibration file.");
                        }

                        var calibrations = new KeyValuePair<string, List<CalibrationInfo>>(record[0], new List<CalibrationInfo>());
                        // Any failure while reading the groups is reported as a column-count error
                        // at the reader's current line. This covers running past the end of the
                        // row as well as a value that is not a number.
                        try {
                            var i = 1; // Skip our Serial number
                            // The loop runs while fields remain, so a trailing partial group reads
                            // past the row's end and lands in the catch.
                            while( i < record.Length ) {
                                var info = new CalibrationInfo {
                                    Concept = new double[attributeModel.Count],
                                    IncludedAtts = new bool[attributeModel.Count]
                                };

                                for(var index = 0; index < attributeModel.Count; index++) {
                                    // A blank attribute cell leaves that attribute out of the
                                    // concept: its value stays 0 and its IncludedAtts flag stays
                                    // false.
                                    if(string.IsNullOrWhiteSpace(record[i]) == false) {
                                        info.Concept[index] = Convert.ToDouble(record[i], CultureInfo.InvariantCulture);
                                        info.IncludedAtts[index] = true;
                                    }
                                    i++;
                                }
                                // The post-increment moves the index past the response, so the
                                // next pass starts at the next concept's first attribute.
                                info.Response = Convert.ToDouble(record[i++], CultureInfo.InvariantCulture);

                                calibrations.Value.Add(info);
                            }
                        }
                        catch {
                            throw new Exception($"The number of columns in the calibration file on line {calibrationsFileReader.Line} is incorrect.");
                        }

                        calibrationData.Add(calibrations.Key, calibrations.Value);
                    }

                    // The flag passed here is true when the ACBC product is not licensed.
                    var utilityRecords = LighthouseProject.DataManager.ReadAnalysisRunRespondents(sourceAnalysisModel,
                        !LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(global::BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.Acbc)).
                        ToList();

                    var calibratedUtilityRecords = new List<LighthouseUtilityRecord>();
                    // The concept utility calculator is given the position of the summed price
                    // attribute in the exercise's attribute list.
                    var calcValues = new AcbcConceptUtilityCalc(attributeModel, _exercise.AttributeListManager.Attributes.IndexOf(x => x.AttributeType == AcbcAttributeType.SummedPrice));

                    foreach(var utilRecord in utilityRecords) {
                        var respondent = utilRecord.ID;
                        var utilities = utilRecord.Utilities;

                        // Every respondent in the source run needs calibration data. Calibration
                        // rows for respondents missing from the source run are ignored.
                        if(calibrationData.ContainsKey(respondent) == false) {
                            throw new Exception("Respondent " + respondent + " exists in the source file but not in the calibration file.");
                        }

                        var calibrations = calibrationData[respondent];

                        // One utility per calibration concept, computed from this respondent's
                        // current utilities and only the attributes included in that concept.
                        var originalUtilities = calibrationData[respondent].Select(x => calcValues.GetConceptUtility(x.IncludedAtts, x.Concept, utilities)).ToList();

                        // At least 3 calibration answers are needed to calibrate. Without an
                        // existing None parameter, the utility array gains one slot so the last
                        // element can hold None. With an existing one, the last element is simply
                        // overwritten.
                        if(calibrations.Count >= 3) {
                            if(!hasNoneParameter)
                                Array.Resize(ref utilities, utilities.Length + 1);

                            var responses = calibrations.Select(x => x.Response).ToArray();
                            // Fits the concept utilities against the ratings at the configured
                            // threshold, returning the new None value and a fit statistic for the
                            // respondent.
                            var (nonePower, fitStatistic) = AcbcUtilityCalibrate.Calibrate(originalUtilities, responses, _analysisModel.NoneThresholdSettings.Threshold);

                            utilities[utilities.Length - 1] = nonePower;

                            calibratedUtilityRecords.Add(new LighthouseUtilityRecord {
                                ID = utilRecord.ID,
                                Fit = fitStatistic,
                                Weight = utilRecord.Weight,
                                Utilities = utilities
                            });
                        } else if(hasNoneParameter) {
                            // With too few answers and an existing None, the respondent keeps
                            // their original utilities and gets fit -1 as a marker.
                            errors.Add("Respondent " + utilRecord.ID + " did not answer enough calibration questions.  A new None threshold could not be estimated. The original None estimate (from the Screener section) has been retained.  The fit statistic has been set to -1 so you may more easily identify this respondent.\n");

                            calibratedUtilityRecords.Add(new LighthouseUtilityRecord {
                                ID = utilRecord.ID,
                                Fit = -1,
                                Weight = utilRecord.Weight,
                                Utilities = utilities
                            });
                        } else {
                            // With too few answers and no None in the source, the respondent is
                            // dropped from the destination run.
                            errors.Add("Respondent " + utilRecord.ID + " did not answer enough calibration questions and was not included in the destination file.\n");
                        }
                    }

                    // The destination run takes the source attribute model and is marked as having
                    // None. The None flag, the run and then the respondents are saved in that
                    // order.
                    _analysisModel.UpdateAttributeTable(attributeModel, true);
                    _analysisModel.HasNoneParameter = true;

                    await LighthouseProject.DataManager.UpdateAnalysisRunHasNoneParameter(_analysisModel, true).ConfigureAwait(false);
                    await LighthouseProject.DataManager.UpdateAnalysisRun(_analysisModel).ConfigureAwait(false);
                    await LighthouseProject.DataManager
                        .UpdateAnalysisRunRespondents(_analysisModel, calibratedUtilityRecords).ConfigureAwait(false);
                }
                finally {
                    // The reader is closed even when parsing throws. It is still null if the
                    // failure came before it was created.
                    calibrationsFileReader?.Close();
                }
            }

            return errors;
        }

        /// <summary>
        /// The threshold must lie between 1 and the number of scale labels. With 5 labels, 3 or 4.5
        /// passes and 6 fails. The validator's rules also reject an empty or negative value.
        /// </summary>
        private void VerifyExerciseSettings() {
            _numericValidator.Text = _analysisModel.NoneThresholdSettings.Threshold.ToFriendlyString();
            if(_numericValidator.VerifyBetween(1, _exercise.CalibrationSettings.ScaleText.Count) == false) {
                throw new Exception(_numericValidator.LastError + "  Please check your ACBC \"None\" Threshold Settings.");
            }
        }

        /// <summary>
        /// One validator instance is reused: each check overwrites its Text, and LastError holds
        /// the message from the last failure.
        /// </summary>
        private readonly NumericValidator _numericValidator = new NumericValidator { AllowDecimal = true, AllowEmpty = false, AllowNegative = false, AllowScript = false, Description = "Point on the Purchase Intent Scale for the Buy/No Buy Threshold" };

        /// <summary>
        /// One calibration concept: the attribute values, which attributes were shown, and the
        /// respondent's rating.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class CalibrationInfo {
            public double[] Concept { get; set; }

            public bool[] IncludedAtts { get; set; }

            public double Response { get; set; }
        }
    }
}
