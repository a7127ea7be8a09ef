/*
 * Writes per-respondent MaxDiff utilities from a stored analysis run to CSV: a header row
 * (respondent ID, fit label, item labels, optional Anchor), then one rescaled row per respondent.
 * Write gathers the exercise settings, the respondent list and, for constructed lists with blanks
 * enabled, missing-item info. It then calls the local WriteFile once, or once per group count for
 * latent class runs. GetUtilitiesToWrite rescales each row by the model's chosen method, and
 * GetResultsFile names each output; the local functions share analysisModel, lighthouseProject and
 * fileName from Write. Failures are returned as Error results instead of thrown.
 */
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Classes
{
    internal static class MaxDiffCsvUtilityWriter
    {
        public static OperationResult Write(MaxDiffExerciseAnalysisModel analysisModel, ILighthouseProject lighthouseProject, string fileName)
        {
            try
            {
                var exercise = lighthouseProject.MaxDiffManager.ExerciseById(analysisModel.ExerciseId);

                var itemsPerSet = exercise.DesignParams.NumItemsPerSet;
                // A row carries an extra anchor utility when either anchoring mode was used in the
                // analysis.
                var isAnchored = analysisModel.UseDirectLogicInAnalysis || analysisModel.UseIndirectInAnalysis;
                // Item labels are the level labels of the first attribute model, and they fix the
                // column order.
                var itemLabels = analysisModel.GetAttributeModel(false).First().GetLevelLabels().ToArray();
                var exportMissingAsBlanks = analysisModel.ExportMissingsAsBlanks;
                MaxDiffMissingItemInfo missingItemInfo = null;

                // Blanking missing items needs a constructed list; for any other list type the
                // option is switched off for this write.
                if (exportMissingAsBlanks)
                {
                    var exerciseList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == exercise.ListName)
                        ?? throw new Exception("The list that was associated with this exercise does not exist.");

                    if (exerciseList.ListType == QListType.Constructed)
                    {
                        var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.ListName)
                            ?? throw new Exception("The parent list that was associated with this exercise does not exist.");

                        // Missing-item info is built from the exercise's missing-item settings,
                        // its list and the parent list's full item count.
                        missingItemInfo = new MaxDiffMissingItemInfo(exercise.ExportSettings.MissingItemSettings, exerciseList, parentList.Count);
                    }
                    else
                    {
                        exportMissingAsBlanks = false;
                    } 
                }

                // Respondents are loaded with the analysis's own numbering and filters so their
                // IDs line up with the stored results.
                var respondentRecordList = new RespondentRecordList(lighthouseProject);
                respondentRecordList.Load(
                    analysisModel.RespondentNumberingMethod,
                    analysisModel.RespondentNumberingVariable,
                    analysisModel.RespondentFilters);

                // A value of -1 stands for a single file; latent class runs write one file per
                // group count, e.g. MinGroups 2 and MaxGroups 4 give 2, 3 and 4.
                IEnumerable<int> solutionSizes = new List<int> { -1 };
                if (analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                {
                    int minGroups = analysisModel.LatentClassSettings.MinGroups;
                    int maxGroups = analysisModel.LatentClassSettings.MaxGroups;

                    solutionSizes = Enumerable.Range(minGroups, maxGroups - minGroups + 1);
                }

                foreach (var solutionSize in solutionSizes)
                {
                    var outputResult = WriteFile(itemLabels, isAnchored, itemsPerSet, exportMissingAsBlanks, missingItemInfo, respondentRecordList, solutionSize);

                    // The first failing file stops the loop and its result is returned; files
                    // written before it remain.
                    if (outputResult.Status == OperationResultStatus.Error)
                    {
                        return outputResult;
                    }
                }
            }
            catch (Exception e)
            {
                return new OperationResult(OperationResultStatus.Error, e.Message);
            }

            return new OperationResult(OperationResultStatus.Success);

            OperationResult WriteFile(
                IList<string> itemLabels, 
                bool isAnchored, 
                int itemsPerSet, 
                bool exportMissingAsBlanks, 
                MaxDiffMissingItemInfo missingItemInfo, 
                RespondentRecordList respondentRecordList, 
                int latentClassGroupNumber = -1)
            {
                try
                {
                    // Numbers are written in the current culture, so decimal separators follow the
                    // user's regional settings.
                    using var writer = new CsvFileWriter(GetResultsFile(latentClassGroupNumber), CultureInfo.CurrentCulture);

                    // There are two leading columns plus one per item and one for the anchor, e.g.
                    // 8 items anchored gives 11.
                    int results = itemLabels.Count + (isAnchored ? 1 : 0);
                    string[] record = new string[2 + results];
                    record[0] = "Respondent ID";
                    record[1] = analysisModel.AnalysisType.ToFitDescription();

                    for (int i = 0; i < itemLabels.Count; i++)
                    { record[i + 2] = itemLabels[i]; }
                    if (isAnchored)
                    { record[record.Length - 1] = "Anchor"; }

                    writer.WriteRecord(record);

                    // Each loaded respondent is fed to the missing-item info before results are
                    // read, so the lookups below can answer by respondent ID; it is null unless
                    // blanks are enabled.
                    foreach (var respondentRecord in respondentRecordList)
                    { missingItemInfo?.AddRespondent(respondentRecord); }

                    // Whether the licensing mode is Demo is passed to the results reader as a
                    // flag.
                    bool isSpoLicense = LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == global::BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo;

                    foreach (var resultRecord in lighthouseProject.DataManager.ReadAnalysisRunRespondents(analysisModel, isSpoLicense))
                    {
                        // Latent class files keep only records of the matching solution size; -1
                        // keeps every record.
                        if (latentClassGroupNumber != -1)
                        {
                            // only output for the requested group
                            if (resultRecord.LatentClassSolutionSize != latentClassGroupNumber)
                            { continue; }
                        }

                        var utilitiesToWrite = new List<object> { resultRecord.ID, resultRecord.Fit };

                        // The rescaled utilities follow item label order, with the anchor last
                        // when anchored.
                        var utilities = GetUtilitiesToWrite(isAnchored, itemLabels.Count + (isAnchored ? 1 : 0), itemsPerSet, resultRecord.Utilities);
                        if (exportMissingAsBlanks)
                        {
                            // The async lookup is run and waited on synchronously because
                            // WriteFile itself is not async.
                            var missingItems = Task.Run(async () => await missingItemInfo.GetMissingItemsAsync(resultRecord.ID).ConfigureAwait(false))
                                .GetAwaiter()
                                .GetResult();

                            // Missing-item keys are compared with the zero-based utility position,
                            // so a key of 0 blanks the first item's column.
                            for (var i = 0; i < utilities.Count; i++)
                            {
                                if (missingItems.ContainsKey(i))
                                {
                                    utilitiesToWrite.Add(string.Empty);
                                }
                                else
                                {
                                    utilitiesToWrite.Add(utilities[i]);
                                }
                            }
                        }
                        else
                        {
                            for (var i = 0; i < utilities.Count; i++)
                            {
                                utilitiesToWrite.Add(utilities[i]);
                            }
                        }

                        writer.WriteRecord(utilitiesToWrite);
                    }

                    writer.Close();
                }
                catch (Exception e)
                {
                    // Any exception inside, including one from scaling, becomes this file's Error
                    // result.
                    return new OperationResult(OperationResultStatus.Error, e.Message);
                }

                return new OperationResult(OperationResultStatus.Success);
            }

            IList<double> GetUtilitiesToWrite(bool isAnchored, int itemCount, int itemsPerSet, IList<double> utilities)
            {
                // The 0 is appended to the caller's list itself, so e.g. 8 values with an
                // itemCount of 9 become 9 before scaling.
                if (utilities.Count == itemCount - 1)
                {
                    // If data was loaded from the Load From file, the anchor utility was not saved, so we need to recreate it here.
                    utilities.Add(0);
                }

                IList<double> scaledUtilities;
                if (isAnchored)
                {
                    // Anchored rows use AnchoredScalingMethod; ZeroAnchoredInterval returns a
                    // tuple, and only its rescaled part is kept.
                    var method = analysisModel.AnchoredScalingMethod;
                    switch (method)
                    {
                        case MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw:
                        case MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval:

                            scaledUtilities = method == MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw
                                ? MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredRaw(utilities, itemCount)
                                : MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredInterval(utilities, itemCount).rescaled;
                            break;

                        case MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled:
                            scaledUtilities = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityScaled(utilities, itemCount, itemsPerSet);
                            break;

                        case MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor:
                            scaledUtilities = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityVersusAnchor(utilities, itemCount, itemsPerSet);
                            break;
                        default:
                            // A method not listed throws, and WriteFile turns that into an Error
                            // result.
                            throw new NotImplementedException();
                    }
                    return scaledUtilities;
                }
                else
                {
                    // Unanchored rows use ScalingMethod, which has its own set of methods.
                    var method = analysisModel.ScalingMethod;
                    switch (method)
                    {
                        case MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw:
                            scaledUtilities = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredRaw(utilities, itemCount);
                            break;
                        case MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval:
                            scaledUtilities = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredInterval(utilities, itemCount);
                            break;
                        case MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled:
                            scaledUtilities = MaxDiffUnanchoredUtilityRescaleMethods.ToProbabilityScaled(utilities, itemCount, itemsPerSet);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    return scaledUtilities;
                }
            }

            string GetResultsFile(int latentClassGroupNumber)
            {
                if (latentClassGroupNumber == -1)
                { return fileName; }

                var directoryName = System.IO.Path.GetDirectoryName(fileName);
                var fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);
                var extension = System.IO.Path.GetExtension(fileName);

                return $@"{directoryName}\{fileNameWithoutExtension} - {latentClassGroupNumber} Group Solution{extension}";
            }
        }
    }
}
