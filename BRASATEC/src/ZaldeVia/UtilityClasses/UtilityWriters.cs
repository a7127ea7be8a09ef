/*
 * Exports a finished utility run to files: legacy .hbu utilities with a .val level file, MaxDiff
 * score CSVs, and utility CSVs with a .labels simulator layout. Each public entry point reads the
 * run and exercise settings once and builds a list of latent class group numbers, or the single
 * value -1 for an unsplit run. It then calls a private writer once per group. That writer names
 * its file through AddLatentClassGroupToFileNameIfNecessary and pulls respondent records from
 * DataManager.GetUtilities by run name, demo flag and group number. The .hbu and utility CSV
 * writers report each failure in a dialog and carry on, while the MaxDiff CSV export returns an
 * OperationResult and stops at the first failing group.
 */
using LighthouseStudio.Core.UtilityClasses;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using BRASATEC.Analysis.Utilities.UtilityConversion.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
using BRASATEC.Files.Writers.Conjoint.LegacyVal;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LicensingMode = BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
    /// <summary>
    /// Holds no fields of its own; every method works only from its parameters, plus one lookup on
    /// GlobalVariablesSingleton in the MaxDiff export.
    /// </summary>
    public static class UtilityWriters
    {
        /// <summary>
        /// Writes one .hbu per latent class group solution (or a single file when not latent
        /// class), then one shared .val beside the base filename.
        /// </summary>
        public static void WriteUtilitiesToHbu(IDialogService dialogService, string filename, UtilityRunViewModel utilityRunViewModel, bool bIsDemo, DataManager dataManager)
        {
            // The model is read once and shared by every group's header, every group's rows and
            // the .val file, so all of them describe the same attributes and levels.
            IAttributeModel model = utilityRunViewModel.Exercise.ExerciseAna.GetAttributeModel(true);
            // The None flag comes from the completed run, not the current settings, so the header
            // and the respondent rows match the utilities that were actually estimated.
            bool bNoneOption = utilityRunViewModel.CompletedRunContainedNoneParameter;
            string runName = utilityRunViewModel.RunName;

            // This is either a list of (-1), meaning no splitting of latent class groups, or the actual group numbers
            List<int> latentClassGroupNumbers = new List<int> { -1 };
            // Both CBC and MaxDiff latent class runs are split into group files here, unlike
            // WriteUtilitiesToCSV, which splits only CBC.
            if (utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType == AnalysisSettingsEnum.CBC_LATENTCLASS)
            {
                // Nothing in this method catches exceptions, so if the analysis object is not a
                // CbcExerciseAna the cast failure reaches the caller before any file is written.
                CbcExerciseAna cbcAna = (CbcExerciseAna)utilityRunViewModel.Exercise.ExerciseAna;
                var minGroups = (int)cbcAna.LatentClassSettings.MinGroups;
                var maxGroups = (int)cbcAna.LatentClassSettings.MaxGroups;
                // Inclusive range, e.g. MinGroups 2 and MaxGroups 5 gives 2, 3, 4, 5. MaxGroups
                // below MinGroups - 1 makes the count negative and throws.
                latentClassGroupNumbers = Enumerable.Range(minGroups, maxGroups - minGroups + 1).ToList();
            }
            else if (utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType == AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
            {
                // Same range rule as the CBC branch, read from the MaxDiff latent class settings.
                MaxDiffExerciseAna maxDiffAna = (MaxDiffExerciseAna)utilityRunViewModel.Exercise.ExerciseAna;
                var minGroups = (int)maxDiffAna.LatentClassSettings.MinGroups;
                var maxGroups = (int)maxDiffAna.LatentClassSettings.MaxGroups;
                latentClassGroupNumbers = Enumerable.Range(minGroups, maxGroups - minGroups + 1).ToList();
            }

            // Each group's failure is shown in a dialog and does not stop the remaining groups or
            // the .val file.
            foreach (int latentClassGroupNumber in latentClassGroupNumbers)
                WriteHbuUtilities(dialogService, filename, model, bNoneOption, runName, bIsDemo, dataManager, latentClassGroupNumber);

            // Write .val
            LegacyLevelValuesFileWriter.Create(Path.ChangeExtension(filename, ".val"), model);
        }

        /// <summary>
        /// With the default of -1 it writes a single file under the unchanged filename.
        /// </summary>
        private static void WriteHbuUtilities(IDialogService dialogService, string filename, IAttributeModel model, bool bNoneOption, string runName, bool bIsDemo, DataManager dataManager, int latentClassGroupNumber = -1)
        {
            // The try covers opening the file, the header and every row, so one bad record ends
            // this group's file early without touching other groups.
            try
            {
                // The using block closes the file even when a row throws, before the catch shows
                // its dialog.
                using (LegacyUtilityFileWriter writer
                    = new LegacyUtilityFileWriter(AddLatentClassGroupToFileNameIfNecessary(filename, latentClassGroupNumber)))
                {
                    // The header is written before any respondent and uses the same None flag as
                    // the rows.
                    writer.WriteHeader(model, bNoneOption);

                    // Records are filtered by run, demo mode and group. Each ID goes through
                    // Convert.ToInt32, so a non-numeric ID throws, ends this file at that row and
                    // is reported by the catch.
                    foreach (var record in dataManager.GetUtilities(runName, bIsDemo, null, latentClassGroupNumber))
                        writer.WriteRespondent(Convert.ToInt32(record.ID), record.Fit, bNoneOption, record.Utilities);
                }
            }
            catch (Exception ex)
            {
                // Nothing is returned, so the caller cannot tell whether this group succeeded.
                dialogService.Present($"There was an error writing the .hbu utilities: {ex.Message}.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Stops at the first group that fails and returns its error; earlier group files stay on
        /// disk.
        /// </summary>
        public static OperationResult WriteMaxDiffScoresToCSV(IDialogService dialogService, string fileName, UtilityRunViewModel utilityRunViewModel, ILicenseManager licenseManager, DataManager dataManager, IEventManager eventManager)
        {
            // Any exception during setup or in the group loop becomes an Error result, not a
            // thrown exception.
            try
            {
                // The first attribute of a MaxDiff model holds the items, so its level labels are
                // the item columns.
                string[] itemLabels = utilityRunViewModel.Exercise.ExerciseAna.GetAttributeModel(true)[0]
                                        .GetLevelLabels().ToArray();
                string runName = utilityRunViewModel.RunName;
                // The analysis type decides the fit column header in each file.
                var anaType = utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType;
                // Both rescaling choices are passed along, and the rescaler receives isAnchored
                // along with them.
                var anchoredUtilityConversionType = utilityRunViewModel.PreferredMaxDiffAnchoredScoresRescalingMethod;
                var notAnchoredUtilityConversionType = utilityRunViewModel.PreferredMaxDiffNotAnchoredScoresRescalingMethod;
                // If the exercise's analysis object is not a MaxDiffExerciseAna, this cast throws
                // and the catch turns it into an Error result.
                var anaInfo = (MaxDiffExerciseAna)utilityRunViewModel.Exercise.ExerciseAna;

                // This is either a list of (-1), meaning no splitting of latent class groups, or the actual group numbers
                List<int> latentClassGroupNumbers = new List<int> { -1 };
                // Only MaxDiff latent class splits here. Any other MaxDiff analysis writes one
                // file under the base name.
                if (utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType == AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
                {
                    var minGroups = (int)anaInfo.LatentClassSettings.MinGroups;
                    var maxGroups = (int)anaInfo.LatentClassSettings.MaxGroups;
                    latentClassGroupNumbers = Enumerable.Range(minGroups, maxGroups - minGroups + 1).ToList();
                }

#pragma warning disable CS0618 // Obsolete
                // Anchored exports get one extra score column after the items.
                bool isAnchored = anaInfo.UseDirectLogicInAnalysis || anaInfo.UseIndirectInAnalysis;
#pragma warning restore CS0618
                // Items per set comes from the study's exercise with the same name, not from the
                // view model. The cast assumes that exercise is a MaxDiffExercise.
                int itemsPerSet = ((MaxDiffExercise)GlobalVariablesSingleton.Study.GetExerciseByName(utilityRunViewModel.Exercise.ExerciseName))
                    .DesignParams.NumItemsPerSet;

                // The blanks preference is stored per run.
                bool exportMissingAsBlanks = dataManager.GetPreferredMaxDiffExportMissingsAsBlanks(runName);
                MaxDiffMissingItemInfo missingItemInfo = null;
                // Blanks for missing items only apply to constructed lists; any other list type
                // turns the option off, while a missing list or parent list aborts the export.
                if (exportMissingAsBlanks)
                {
                    // The MaxDiff and list managers are fetched from the event manager by listener
                    // name and cast. A listener of another type makes the cast throw.
                    MaxDiffExercise ex = ((MaxDiffManager)eventManager.GetListener("MaxDiffManager"))
                        .ExerciseByName(utilityRunViewModel.Exercise.ExerciseName);
                    ListManager lm = (ListManager)eventManager.GetListener("ListManager");
                    // The list is found through the exercise's ListName.
                    IQList currentList = lm.GetListByName(ex.ListName);
                    if (currentList == null)
                        throw new Exception("The list that was associated with this exercise does not exist.");
                    // The parent list's Count is the parent size handed to the missing-item info.
                    var parentList = lm.GetParentListByNameOrDefault(ex.ListName);
                    if (parentList == null)
                        throw new Exception("The parent list that was associated with this exercise does not exist.");
                    // When this is true, missingItemInfo is set whenever exportMissingAsBlanks
                    // stays true, which the row loop relies on.
                    if (currentList.ListType == QListType.Constructed)
                        missingItemInfo = new MaxDiffMissingItemInfo(ex.ExportSettings.MissingItemSettings, currentList, parentList.Count);
                    else
                        exportMissingAsBlanks = false;
                }

                // Respondents
                RespondentsDataView respondentsDataView = new RespondentsDataView(licenseManager)
                {
                    Numbering = anaInfo.RespNumbering,
                    NumberingField = anaInfo.RespNumVar
                };
                // The same filtered respondent view is reused for every group file.
                respondentsDataView.SetView(anaInfo.RespFilter, dataManager, dialogService, licenseManager.CurrentLicensingMode == LicensingMode.Demo);

                // Every group shares the same labels, rescaling settings, missing-item info and
                // respondent view. Only the group number and output name change.
                foreach (int latentClassGroupNumber in latentClassGroupNumbers)
                {
                    OperationResult result = WriteCSVMaxDiffScores(licenseManager, fileName, itemLabels, isAnchored, itemsPerSet,
                        anchoredUtilityConversionType, notAnchoredUtilityConversionType, anaType, exportMissingAsBlanks,
                        missingItemInfo, runName, dataManager, respondentsDataView, latentClassGroupNumber);
                    // Files already written for earlier groups are kept when a later group fails.
                    if (result.Status == OperationResultStatus.Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept in the result.
                return new OperationResult(OperationResultStatus.Error, ex.Message);
            }

            // Reached only when every group returned a non-Error result.
            return new OperationResult(OperationResultStatus.Success);
        }

        /// <summary>
        /// The default of -1 writes one file under the unchanged filename.
        /// </summary>
        private static OperationResult WriteCSVMaxDiffScores(ILicenseManager licenseManager, string filename, IList<string> itemLabels,
            bool isAnchored, int itemsPerSet, MaxDiffAnchoredUtilityConversionType anchoredUtilityConversionType, MaxDiffNotAnchoredUtilityConversionType notAnchoredUtilityConversionType,
            AnalysisSettingsEnum anaType, bool exportMissingAsBlanks, MaxDiffMissingItemInfo missingItemInfo, string runName, DataManager dataManager, RespondentsDataView respondentsDataView,
            int latentClassGroupNumber = -1)
        {
            // Declared outside the try so the finally block can reach it.
            CsvFileWriter csvWriter = null;

            try
            {
                // The writer is given the current culture, not the invariant culture.
                csvWriter = new CsvFileWriter(AddLatentClassGroupToFileNameIfNecessary(filename, latentClassGroupNumber), CultureInfo.CurrentCulture);

                // E.g. 10 items anchored gives 11 scores and 13 columns with ID and fit.
                int numberScores = itemLabels.Count + (isAnchored ? 1 : 0);
                // The two leading columns hold the respondent ID and the fit value.
                object[] headers = new object[2 + numberScores];
                headers[0] = "Respondent ID";
                headers[1] = GetFitDescription(anaType);
                for (int i = 0; i < itemLabels.Count; i++)
                    headers[i + 2] = itemLabels[i];
                // The anchor column is always the last one, after all item columns.
                if (isAnchored)
                    headers[headers.Length - 1] = "Anchor";
                // The header row is written before any respondent row.
                csvWriter.WriteRecord(headers);

                // Add to the respondent-level missing item info
                foreach (var respRecord in respondentsDataView)
                    missingItemInfo?.AddRespondent(respRecord);

                // Demo mode is decided by the current licensing mode, not by a parameter.
                foreach (var record in dataManager.GetUtilities(runName, (licenseManager.CurrentLicensingMode == LicensingMode.Demo), null, latentClassGroupNumber))
                {
                    // The capacity matches the header width: ID, fit and numberScores values.
                    var recordList = new List<object>(2 + numberScores)
                    {
                        record.ID,
                        record.Fit
                    };

                    // Rescaling gets the item count, the anchored flag and items per set. Its
                    // Count, not numberScores, sets how many values this row gets.
                    var scaledUtilities = MaxDiffScoreRescaler.Rescale(isAnchored, itemsPerSet, anchoredUtilityConversionType, notAnchoredUtilityConversionType, numberScores, record.Utilities);

                    // The non-null use of missingItemInfo below depends on the rule that the flag
                    // is cleared whenever that info is not built.
                    if (exportMissingAsBlanks)
                    {
                        // Blocks on the async lookup on a pool thread so this synchronous writer
                        // can use it.
                        var missingItems = Task.Run(async () => await missingItemInfo.GetMissingItemsAsync(record.ID).ConfigureAwait(false)).GetAwaiter().GetResult();
                        // Every scaled value gets either an empty cell or its value, so the row
                        // width does not change.
                        for (int i = 0; i < scaledUtilities.Count; i++)
                        {
                            // Keys are score column indexes, so a missing item's column is left
                            // empty.
                            if (missingItems.ContainsKey(i))
                                recordList.Add(string.Empty);
                            else
                                recordList.Add(scaledUtilities[i]);
                        }
                    }
                    else
                    {
                        // Without blanks, all scaled values are written as they come.
                        for (int i = 0; i < scaledUtilities.Count; i++)
                            recordList.Add(scaledUtilities[i]);
                    }

                    // One record is written per utility record.
                    csvWriter.WriteRecord(recordList);
                }
            }
            catch (Exception ex)
            {
                // The error message goes back to WriteMaxDiffScoresToCSV, which stops the loop
                // over groups.
                return new OperationResult(OperationResultStatus.Error, ex.Message);
            }
            finally
            {
                // Disposed in finally so the file handle closes on both the success and error
                // returns.
                csvWriter?.Dispose();
            }

            // Reached only after every record was written without an exception.
            return new OperationResult(OperationResultStatus.Success);
        }

        /// <summary>
        /// Writes one CSV per latent class group, then one .labels simulator layout beside the base
        /// filename. Only CBC latent class runs split here.
        /// </summary>
        public static void WriteUtilitiesToCSV(IDialogService dialogService, ILicenseManager licenseManager, string filename, UtilityRunViewModel utilityRunViewModel, DataManager dataManager)
        {
            // Local cache variables
            var attributeModel = utilityRunViewModel.Exercise.ExerciseAna.GetAttributeModel(true);
            // The None flag decides both the expanded variable labels and the rescaling, and the
            // layout file uses it too.
            var bNoneOption = utilityRunViewModel.CompletedRunContainedNoneParameter;
            var runName = utilityRunViewModel.RunName;
            // The analysis type sets the fit header in both the CSV and the .labels file.
            var anaType = utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType;
            // Throws if no preferred rescaling method is set.
            var utilityConversionType = utilityRunViewModel.PreferredUtilityRescalingMethod.Value;

            // This is either a list of (-1), meaning no splitting of latent class groups, or the actual group numbers
            List<int> latentClassGroupNumbers = new List<int> {-1};
            // Only CBC latent class splits here. A MaxDiff latent class run gets a single CSV
            // under the base name.
            if (utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType == AnalysisSettingsEnum.CBC_LATENTCLASS)
            {
                // This cast is outside any try, so a mismatch reaches the caller before any file
                // is written.
                CbcExerciseAna cbcAna = (CbcExerciseAna)utilityRunViewModel.Exercise.ExerciseAna;
                int minGroups = (int)cbcAna.LatentClassSettings.MinGroups;
                int maxGroups = (int)cbcAna.LatentClassSettings.MaxGroups;
                latentClassGroupNumbers = Enumerable.Range(minGroups, maxGroups - minGroups + 1).ToList();
            }

            // A failing group shows its dialog and the loop moves on to the next group.
            foreach(int latentClassGroupNumber in latentClassGroupNumbers)
                WriteCSVUtilities(dialogService, licenseManager, filename, attributeModel, bNoneOption, utilityConversionType, anaType, runName, dataManager, latentClassGroupNumber);

            // The layout is written once after all groups and is not guarded, so its exceptions,
            // including an unlisted analysis type in GetFitDescription, reach the caller.
            OnlineSimulatorLayoutFileWriter.Create(Path.ChangeExtension(filename, ".labels"), "Lighthouse Studio", utilityRunViewModel.Exercise.ExerciseName, "Respondent", GetFitDescription(anaType), null, attributeModel, bNoneOption);
        }

        /// <summary>
        /// The default of -1 means one CSV under the unchanged filename.
        /// </summary>
        private static void WriteCSVUtilities(IDialogService dialogService, ILicenseManager licenseManager, string filename, IAttributeModel model, bool bNoneOption, UtilityScalingMethod utilityConversionType, AnalysisSettingsEnum anaType, string runName, DataManager dataManager, int latentClassGroupNumber = -1)
        {
            // Any failure, including an unlisted analysis type when the header is built, is
            // reported in a dialog and this group's file is skipped.
            try
            {
                // Importances are added only when the run has them and the user chose to include
                // them.
                bool bContainsDataForImportances = dataManager.HasImportances(runName) && dataManager.GetIncludeImportances(runName);

                // Rows are collected in memory and saved once at the end, so a failure before Save
                // writes no file for this group.
                CsvDocument csvDocument = new CsvDocument();
                // The expanded labels give one header per utility column that the rescaler
                // produces.
                List<string> variableLabels = EffectsCodingHelpers.GetExpandedVariableLabels(model, bNoneOption, false).ToList();
                // The ID and fit headers come first, matching the first two values of each row.
                List<string> headers = new List<string> { "Respondent ID", GetFitDescription(anaType) };
                headers.AddRange(variableLabels);

                // The importance headers are added only under the same condition that adds the
                // importance values to each row.
                if (bContainsDataForImportances)
                {
                    List<string> importanceNames = new List<string>();

                    // One importance column per attribute, after all utility columns.
                    for (int index = 0; index < model.Count; index++)
                        importanceNames.Add(model[index].Label);

                    headers.AddRange(importanceNames);
                }

                csvDocument.Headers.AddRange(headers);

                foreach (var record in dataManager.GetUtilities(runName, (licenseManager.CurrentLicensingMode == LicensingMode.Demo), null, latentClassGroupNumber))
                {
                    // The ID is written as given, and fit is formatted without scientific
                    // notation.
                    List<string> valuesList = new List<string> { record.ID, record.Fit.NoScientificNotation() };
                    // Each respondent's raw utilities are rescaled with the chosen method before
                    // they are written.
                    double[] rescaledUtilities = BRASATEC.Analysis.Utilities.UtilityConversion.Core.UtilityRescaler.Rescale(utilityConversionType, model, bNoneOption, record.Utilities);
                    valuesList.AddRange(rescaledUtilities.Select(v => v.NoScientificNotation()));

                    // Importances are scaled by 100, e.g. 0.25 is written as 25.
                    if (bContainsDataForImportances)
                        valuesList.AddRange(record.Importances.Select(v => (v * 100D).NoScientificNotation()));

                    csvDocument.Records.Add(valuesList.ToArray());
                }

                // Each group saves to its own file name, built from the base name and the group
                // number.
                csvDocument.Save(AddLatentClassGroupToFileNameIfNecessary(filename, latentClassGroupNumber));
            }
            catch (Exception ex)
            {
                dialogService.Present($"There was an error writing the .csv utilities: {ex.Message}.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Builds the output name for one group, or returns the base name unchanged when there is
        /// no split.
        /// </summary>
        private static string AddLatentClassGroupToFileNameIfNecessary(string filename, int latentClassGroupNumber)
        {
            // -1 keeps the filename unchanged.
            if (latentClassGroupNumber == -1)
                return filename;

            // The name is split into directory, base name and extension so the group suffix goes
            // before the extension.
            var path = Path.GetDirectoryName(filename);
            var name = Path.GetFileNameWithoutExtension(filename);
            var ext = Path.GetExtension(filename);
            // E.g. C:\out\run.csv with group 3 becomes C:\out\run - 3 Group Solution.csv.
            return $@"{path}\{name} - {latentClassGroupNumber} Group Solution{ext}";
        }

        /// <summary>
        /// Header text for the fit column; an analysis type not listed throws.
        /// </summary>
        private static string GetFitDescription(AnalysisSettingsEnum anaType)
        {
            // Maps each analysis type to the header of its fit column.
            switch (anaType)
            {
                // HB, logit and latent class CBC runs, plus MaxDiff HB and ACBC HB, all report
                // RLH.
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.CBC_HB:
                    return "RLH";
                // ACA HB gets its own estimation label, apart from the OLS R-squared types.
                case AnalysisSettingsEnum.ACA_HB:
                    return "Estimation R-Sq";
                case AnalysisSettingsEnum.CVA_HB:
                case AnalysisSettingsEnum.ACA_OLS:
                case AnalysisSettingsEnum.CVA_OLS:
                    return "R-Sq";
                // Monotone regression types report Tau.
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    return "Tau";
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    return "Correlation";
                // MaxDiff logit and latent class report a generic fit label, unlike MaxDiff HB,
                // which reports RLH.
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    return "Fit";
                // Any other analysis type throws.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
