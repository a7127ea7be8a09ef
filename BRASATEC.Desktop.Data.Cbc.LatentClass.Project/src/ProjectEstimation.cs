/*
 * Runs a latent class estimation for a choice-based conjoint project from start to finish. It
 * checks the project for errors, then fills a temporary build file while building a report that
 * describes attributes, parameters, constraints, filters, weights and tasks. Respondents are
 * streamed from the data file into the build writer, with filters, demographics and weights
 * applied, up to the licensed respondent limit. After the build it may show the report to the
 * user, then estimates the model from the build file and can write solution, membership, utility
 * and layout files beside the project file. Cancellation and exceptions become the returned
 * result's status, and the temporary build file is deleted at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Cbc.LatentClass.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// Holds the single entry point that turns a project into a build file, a build report and an
    /// estimated latent class model.
    /// </summary>
    public static class ProjectEstimation
    {
        /// <summary>
        /// Returns a result object instead of throwing: cancellation becomes Canceled and other
        /// exceptions become Failure with the exception message. On Success the result also carries
        /// the build report and the model. A null userInteraction makes a build failure fatal and
        /// skips the report dialog; a null progress only suppresses progress reports.
        /// </summary>
        public static async Task<ProjectEstimationResult> EstimateProjectAsync(
            ILicenseManager licenseManager, ILClassProject project, IUserInteraction userInteraction, IApplicationSettings applicationSettings, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // The licensed respondent count bounds the respondent loop and is the denominator for
            // build progress, so respondents beyond it are never read.
            int respondentLimit = licenseManager.GetLicenseLimit(ProductCode.CbcLatentClass, LicenseComponent.Respondents);
            string limitMessage = null;
            // Only these two limits add a note to the report; any other limit produces no message.
            if (respondentLimit == 50)
            {
                limitMessage = $"\nDemonstration mode is limited to {50} respondents.\n";
            }
            else if (respondentLimit == 250)
            {
                limitMessage = $"\nAcademic licenses are limited to {250} respondents.\n";
            }

            // GetTempFileName creates an empty file at this path; the outer finally deletes it
            // whatever the outcome.
            string buildFileName = Path.GetTempFileName();
            var estimationResult = new ProjectEstimationResult();
            try
            {
                // Only results of type Error stop the run; warnings are ignored here. The first
                // error's message reaches the caller as the Failure message through the outer
                // catch.
                foreach (ErrorQueryResult result in ((ISupportErrorQueries)project).QueryErrors(null))
                {
                    if (result.Type == ErrorQueryResultType.Error)
                    {
                        throw new Exception(result.Message);
                    }
                }

                progress?.Report(new ProgressUpdate(0, "Preparing project data...", null));
                // Flags start empty and are combined with |= so that the None and best/worst
                // choices can both apply.
                CbcBuildRespondentOptions buildRespondentOptions = 0;

                // When None is not being estimated, None choices are removed from the respondent
                // data written to the build file.
                if (!project.EstimateNone)
                {
                    buildRespondentOptions |= CbcBuildRespondentOptions.RemoveNone;
                }

                // For best-worst data, BestOnly drops the worst responses and WorstOnly drops the
                // best; BestAndWorst adds no flag, so both are kept.
                if (project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.BestWorst)
                {
                    switch (project.BestWorstTaskType)
                    {
                        case CbcBestWorstBuildOptions.BestOnly:
                            buildRespondentOptions |= CbcBuildRespondentOptions.RemoveWorst;
                            break;

                        case CbcBestWorstBuildOptions.WorstOnly:
                            buildRespondentOptions |= CbcBuildRespondentOptions.RemoveBest;
                            break;
                    }
                }

                // The build file uses categorical effects coding, the same coding used for the
                // parameter count below. Estimation runs inside this using block, so the writer is
                // disposed only after the analysis and output files finish.
                using (var writer = new CbcBuildFileWriter(buildFileName, project.AttributeInfo, project.DataInfo.GetNoneOption(), VariableCodingMethod.CategoricalEffects, false, project.TaskListInfo, project.DataInfo.GetResponseType(), buildRespondentOptions, null))
                {
                    var buildReport = new ReportGridData();

                    // BeginWriting here and FinishedWriting after the writer's report bracket
                    // everything added to the report.
                    buildReport.BeginWriting(true, "Build Report");
                    buildReport.Write($"Latent Class Build Process ({DateTime.Now})");
                    buildReport.LineFeed();
                    if (!string.IsNullOrEmpty(limitMessage))
                    {
                        buildReport.Write(limitMessage);
                        buildReport.LineFeed();
                    }

                    // For a single CSV only the first two non-empty lines of the data file
                    // description are shown. Splitting on both CR and LF with empty entries
                    // removed treats "a\r\nb\r\nc" as ["a","b","c"], so "a" and "b" are written.
                    if (project.DataInfo.GetFileType() == DataFileTypes.SingleCSV)
                    {
                        string[] tokens = project.DataInfo.GetDataFileString().Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        buildReport.Write(tokens[0]);
                        buildReport.LineFeed();
                        buildReport.Write(tokens[1]);
                    }
                    else
                    {
                        buildReport.Write(project.DataInfo.GetDataFileString());
                    }
                    buildReport.LineFeed(2);

                    // write out the attribute list...
                    IAttributeModel attributeInfo = project.AttributeInfo;
                    // Three column headers; Coding is bold as well as underlined.
                    buildReport.Write("Attribute", style: ReportGridCellStyles.Underline);
                    buildReport.Write("Coding", style: ReportGridCellStyles.Bold | ReportGridCellStyles.Underline);
                    buildReport.Write("Levels", style: ReportGridCellStyles.Underline);
                    buildReport.LineFeed();
                    // One row per attribute: label, coding description, then the level count only
                    // for part-worth coding; the other codings show N/A in the levels column.
                    for (int iCurrentAttribute = 0; iCurrentAttribute < attributeInfo.Count; iCurrentAttribute++)
                    {
                        buildReport.Write(attributeInfo[iCurrentAttribute].Label, style: ReportGridCellStyles.Bold);
                        buildReport.Write(attributeInfo.AttributeCodingMethods[iCurrentAttribute].ToDescription(), style: ReportGridCellStyles.Bold);
                        switch (attributeInfo.AttributeCodingMethods[iCurrentAttribute])
                        {
                            case AttributeCodingMethod.PartWorth:
                                buildReport.Write(attributeInfo[iCurrentAttribute].Count, alignment: ReportGridAlignment.Right);
                                break;

                            case AttributeCodingMethod.Linear:
                                buildReport.Write("N/A (Values centered)", alignment: ReportGridAlignment.Right);
                                break;

                            case AttributeCodingMethod.LogLinear:
                                buildReport.Write("N/A", alignment: ReportGridAlignment.Right);
                                break;

                            case AttributeCodingMethod.UserSpecified:
                                buildReport.Write("N/A", alignment: ReportGridAlignment.Right);
                                break;
                        }
                        buildReport.LineFeed();
                    }

                    // Each interaction is listed by the labels of its two attributes, which are
                    // used as indexes into the attribute model.
                    for (int iCurrentInteraction = 0; iCurrentInteraction < attributeInfo.Interactions.Count; iCurrentInteraction++)
                    {
                        AttributeInteraction currentInteraction = attributeInfo.Interactions[iCurrentInteraction];
                        buildReport.Write("'" + attributeInfo[currentInteraction.Attribute1].Label + "' interacts with '" + attributeInfo[currentInteraction.Attribute2].Label + "'");
                        buildReport.LineFeed();
                    }

                    buildReport.LineFeed();

                    // The None parameter is counted only when it is estimated and the data has a
                    // None option. For example, 12 coded parameters plus None gives 13, and the
                    // report sentence says so.
                    int parameterCount = attributeInfo.GetCodedParameterCount(VariableCodingMethod.CategoricalEffects, false, false);
                    if (project.EstimateNone && project.DataInfo.GetNoneOption() != CbcChoiceTaskNoneOption.NotPresent)
                    {
                        parameterCount++;
                        buildReport.Write($"The number of parameters to be estimated (including 'None') is {parameterCount}.");
                        buildReport.LineFeed(2);
                    }
                    else
                    {
                        buildReport.Write($"The number of parameters to be estimated is {parameterCount}.");
                        buildReport.LineFeed(2);
                    }
                    // Constraints are reported only when they are enabled and at least one is
                    // defined.
                    if (project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0)
                    {
                        buildReport.Write($"The number of constraints to be used is {project.ConstraintInfo.ConstraintCount}.");
                        buildReport.LineFeed();
                    }

                    if (project.UseScaleConstraints)
                    {
                        buildReport.Write("Groups will be constrained to a common scale.");
                        buildReport.LineFeed();
                    }

                    // Adds a blank line only if the constraint or scale note above was written,
                    // keeping spacing even.
                    if ((project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0) || project.UseScaleConstraints)
                    {
                        buildReport.LineFeed();
                    }

                    // write out the respondent filters...
                    if (project.DemographicData.IsDemographicDataAvailable && project.RespondentFilterInfo.Enabled)
                    {
                        // The filter section appears only when demographic data is available and
                        // filters are enabled.
                        progress?.Report(new ProgressUpdate(0, "Building respondent filters...", null));
                        buildReport.Write("Respondent Filters");
                        buildReport.LineFeed();
                        string[] demographicNames = project.DemographicData.DemographicLabels.ToArray();
                        for (int iCurrentFilter = 0; iCurrentFilter < project.RespondentFilterInfo.FilterCount; iCurrentFilter++)
                        {
                            // Invalid filters are skipped silently and do not appear in the
                            // report.
                            if (project.RespondentFilterInfo.IsFilterValid(iCurrentFilter))
                            {
                                int iVariable = 0;
                                RespondentFilterComparator comparator = 0;
                                double dRawValue = 0;

                                // The variable index comes back 1-based, so variable 3 maps to
                                // demographicNames[2] in each case below.
                                project.RespondentFilterInfo.GetRespondentFilter(iCurrentFilter, ref iVariable, ref comparator, ref dRawValue);

                                // A comparator outside these six writes no text, but the line feed
                                // below still runs.
                                switch (comparator)
                                {
                                    case RespondentFilterComparator.Equal:
                                        buildReport.Write($"{demographicNames[iVariable - 1]} = {dRawValue}");
                                        break;

                                    case RespondentFilterComparator.NotEqual:
                                        buildReport.Write($"{demographicNames[iVariable - 1]} != {dRawValue}");
                                        break;

                                    case RespondentFilterComparator.GreaterThan:
                                        buildReport.Write($"{demographicNames[iVariable - 1]} > {dRawValue}");
                                        break;

                                    case RespondentFilterComparator.GreaterThanOrEqual:
                                        buildReport.Write($"{demographicNames[iVariable - 1]} >= {dRawValue}");
                                        break;

                                    case RespondentFilterComparator.LessThan:
                                        buildReport.Write($"{demographicNames[iVariable - 1]} < {dRawValue}");
                                        break;

                                    case RespondentFilterComparator.LessThanOrEqual:
                                        buildReport.Write($"{demographicNames[iVariable - 1]} <= {dRawValue}");
                                        break;
                                }
                                buildReport.LineFeed();
                            }
                        }
                        buildReport.LineFeed();
                    }

                    // A weighting variable of 0 means no weighting; any other value is a 1-based
                    // index into the demographic labels.
                    if (project.RespondentWeightInfo.WeightingVariable != 0)
                    {
                        string[] demographicNames = project.DemographicData.DemographicLabels.ToArray();
                        buildReport.Write("Respondents weighted by " + demographicNames[project.RespondentWeightInfo.WeightingVariable - 1]);
                        buildReport.LineFeed();
                    }

                    if (project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.BestWorst)
                    {
                        switch (project.BestWorstTaskType)
                        {
                            case CbcBestWorstBuildOptions.BestAndWorst:
                                buildReport.Write("Best and worst responses for each task are included.");
                                break;

                            case CbcBestWorstBuildOptions.BestOnly:
                                buildReport.Write("Only the best responses for each task are included.");
                                break;

                            case CbcBestWorstBuildOptions.WorstOnly:
                                buildReport.Write("Only the worst responses for each task are included.");
                                break;
                        }

                        buildReport.LineFeed();
                    }

                    // If the number of included tasks is smaller than the total, the included task
                    // labels are listed; otherwise one line states that all are included.
                    if (project.TaskListInfo.Count != project.TaskListInfo.Count(t => t.IncludeTask))
                    {
                        progress?.Report(new ProgressUpdate(0, "Building task list...", null));
                        buildReport.Write("Included Tasks");
                        buildReport.LineFeed();
                        foreach (string taskLabel in project.TaskListInfo.Where(t => t.IncludeTask)
                                                                         .Select(t => t.TaskLabel))
                        {
                            buildReport.Write(taskLabel);
                            buildReport.LineFeed();
                        }
                    }
                    else
                    {
                        buildReport.Write("All tasks are included in estimation.");
                        buildReport.LineFeed();
                    }

                    progress?.Report(new ProgressUpdate(0, "Preparing respondent data...", null));

                    // do the estimation...
                    ICBCData conjointData = project.DataInfo;
                    // The data file is opened here and closed in the matching finally, so it is
                    // released even if a respondent check throws or the run is canceled.
                    conjointData.OpenDataFile();
                    try
                    {
                    IDemographicData demographicData = project.DemographicData;
                    // If the demographics file exists, it is read once up front and each
                    // respondent is looked up by ID. Otherwise the demographics stored on the
                    // respondent record are used.
                    bool demoDataExists = File.Exists(demographicData.DemographicsFile);

                    // cache the demographics...
                    if (demoDataExists)
                    {
                        demographicData.ReadDemographicFile(CancellationToken.None);
                    }

                    // Stops at the license limit or when ReadNextRespondent returns null.
                    // Filtered-out respondents still count toward the limit: with a limit of 50
                    // and 80 respondents in the file, only the first 50 are read.
                    for (int currentRespondentIndex = 0; currentRespondentIndex < respondentLimit; currentRespondentIndex++)
                    {
                        CbcRespondent currentRespondent = conjointData.ReadNextRespondent();
                        if (currentRespondent == null)
                        {
                            break;
                        }
                        // A respondent with more tasks than the task list has entries aborts the
                        // whole run.
                        if (currentRespondent.TaskCount > project.TaskListInfo.Count)
                        {
                            throw new Exception("A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");
                        }


                        double[] respondentDemographics = currentRespondent.Demographics;
                        if (demoDataExists)
                        {
                            // When a demographics file is in use, a respondent ID missing from it
                            // aborts the run instead of falling back to the record's demographics.
                            if (!demographicData.GetRespondent(currentRespondent.ID, out respondentDemographics))
                            {
                                throw new Exception($"Respondent {currentRespondent.ID} could not be located in the demographics file.  Please check the file before continuing.");
                            }
                        }

                        // With filters disabled, every respondent read is included.
                        bool includeRespondent = true;
                        if (project.RespondentFilterInfo.Enabled)
                        {
                            includeRespondent = project.RespondentFilterInfo.IsQualified(respondentDemographics);
                        }

                        if (includeRespondent)
                        {
                            // Progress is relative to the license limit, not the file size. Index
                            // 24 with a limit of 50 reports 0.48.
                            progress?.Report(new ProgressUpdate((double)currentRespondentIndex / respondentLimit, $"Building respondent {currentRespondent.ID} ({currentRespondentIndex + 1})...", null));
                            // Unweighted respondents get weight 1; otherwise the weight comes from
                            // the respondent's demographics.
                            double respondentWeight = 1;
                            if (project.RespondentWeightInfo.WeightingVariable != 0)
                            {
                                respondentWeight = project.RespondentWeightInfo.GetRespondentWeight(respondentDemographics);
                            }

                            // A failure to add one respondent is logged to the report, but the
                            // loop goes on with the next respondent.
                            OperationResult addRespondentResult = writer.AddRespondent(currentRespondent, respondentWeight);
                            if (addRespondentResult.Status == OperationResultStatus.Failure)
                            {
                                buildReport.Write(addRespondentResult.Message);
                                buildReport.LineFeed();
                            }
                        }
                        else
                        {
                            buildReport.Write($"**Respondent '{currentRespondent.ID}' was excluded by the respondent filters.");
                            buildReport.LineFeed();
                        }
                        // Checked after each respondent; the exception reaches the outer catch and
                        // becomes a Canceled result.
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    }
                    finally
                    {
                        conjointData.CloseDataFile();
                    }

                    // EndBuild finishes the build file. Cancellation becomes an exception. A
                    // failure is fatal only without user interaction; with it, the failure is
                    // shown in the report dialog and estimation still proceeds unless the user
                    // cancels.
                    OperationResult<CbcBuildFileWriterResultModel> buildResult = writer.EndBuild(true, progress, cancellationToken);
                    if (buildResult.Status == OperationResultStatus.Canceled)
                    {
                        throw new OperationCanceledException();
                    }
                    else if (buildResult.Status == OperationResultStatus.Failure && userInteraction == null)
                    {
                        throw new Exception(buildResult.Message);
                    }

                    // write out the report...
                    buildReport.LineFeed();
                    // The writer's own report is appended after the build finishes, so it reflects
                    // the completed build.
                    writer.GetReport(buildReport);
                    buildReport.FinishedWriting();

                    // The report is shown when the ShowBuildWindow setting is true or the build
                    // ended in failure or warning, but only if there is a user interaction to show
                    // it. The setting is cast directly to bool.
                    if (((bool)applicationSettings.GetSetting("ShowBuildWindow") || buildResult.Status.IsOneOf(OperationResultStatus.Failure, OperationResultStatus.Warning)) && userInteraction != null)
                    {
                        progress?.Report(new ProgressUpdate(0, "Waiting...", null));
                        // Warning maps to a warning icon, Failure to an error icon, and any other
                        // status to no icon.
                        UserInteractionIcon interactionIcon = buildResult.Status == OperationResultStatus.Warning ? UserInteractionIcon.Warning :
                                                              buildResult.Status == OperationResultStatus.Failure ? UserInteractionIcon.Error :
                                                                                                                  UserInteractionIcon.None;
                        // Canceling the report dialog stops the run before estimation and gives a
                        // Canceled result.
                        if (userInteraction.Present("build", buildReport, UserInteractionOption.OK, interactionIcon) == UserInteractionResult.Cancel)
                        {
                            throw new OperationCanceledException();
                        }
                    }

                    // One settings adapter over the project feeds both the build file reader and
                    // the analysis, so both see the same options.
                    ICbcLatentClassSettings settings = new SettingsAdapter(project);
                    using (var buildFile = new CbcLatentClassBuildFileDataProvider(buildFileName, settings))
                    {
                        var analysis = new CbcLatentClass(buildFile, settings);
                        // ConfigureAwait(false) lets the rest of this method, including the output
                        // file writes, continue off the caller's synchronization context.
                        OperationResult<ICbcLatentClassResults> analysisResult = await analysis.Estimate(progress, cancellationToken).ConfigureAwait(false);

                        // Status and message are copied whatever the outcome; the report and model
                        // are attached only on success.
                        estimationResult.Status = analysisResult.Status;
                        estimationResult.Message = analysisResult.Message;
                        if (analysisResult.Status == OperationResultStatus.Success)
                        {
                            // Each optional output is gated separately, and only when the settings
                            // implement IOptionalOutputFiles. Names are built from the project
                            // file name without its extension, so "study.x" yields
                            // "study_solutions.csv".
                            if (applicationSettings is IOptionalOutputFiles optionalOutputFileSettings &&
                                optionalOutputFileSettings.GetFileOption("csv"))
                            {
                                SolutionFileWriter.Write(Path.ChangeExtension(project.GetProjectFileName(), null) + "_solutions.csv",
                                                         project.AttributeInfo,
                                                         project.DataInfo.GetNoneOption(),
                                                         project.EstimateNone,
                                                         analysisResult.Model,
                                                         userInteraction,
                                                         applicationSettings.CurrentCulture);
                            }

                            if (applicationSettings is IOptionalOutputFiles optionalOutputFileSettings2 &&
                                optionalOutputFileSettings2.GetFileOption("prob"))
                            {
                                // Segment membership probabilities go to a separate
                                // "_segment_membership.csv" file next to the project.
                                ProbabilityFileWriter.Write(Path.ChangeExtension(project.GetProjectFileName(), null) + "_segment_membership.csv",
                                                            analysisResult.Model,
                                                            userInteraction,
                                                            applicationSettings.CurrentCulture);
                            }

                            if (applicationSettings is IOptionalOutputFiles optionalOutputFileSettings3 &&
                                optionalOutputFileSettings3.GetFileOption("indv"))
                            {
                                // The utilities writer receives the extension-less project path as
                                // its base name, and the layout file name is derived from it.
                                string logitLayoutFileName = Path.ChangeExtension(project.GetProjectFileName(), null);
                                UtilitiesFileWriter.Write(logitLayoutFileName,
                                                          project.AttributeInfo,
                                                          project.DataInfo.GetNoneOption(),
                                                          project.EstimateNone,
                                                          analysisResult.Model,
                                                          userInteraction,
                                                          applicationSettings.CurrentCulture);

                                // A layout file is written only when both the "indv" and ".lay"
                                // options are on, since it is nested inside the utilities branch.
                                if (applicationSettings is IOptionalOutputFiles optionalOutputFileSettings4 &&
                                    optionalOutputFileSettings4.GetFileOption(".lay"))
                                {
                                    // Field name passed to the layout writer as the respondent
                                    // identifier.
                                    const string RESPONDENT_ID_CHOICE_TASK_FIELD_NAME = "Respondent";
                                    // The final argument matches the None rule used for the
                                    // parameter count: None is included only when it is estimated
                                    // and the data has a None option.
                                    OnlineSimulatorLayoutFileWriter.Create($"{logitLayoutFileName} Utility layout.labels",
                                                                           "Latent Class",
                                                                           Path.GetFileNameWithoutExtension(project.GetProjectFileName()),
                                                                           RESPONDENT_ID_CHOICE_TASK_FIELD_NAME,
                                                                           null,
                                                                           null,
                                                                           project.AttributeInfo,
                                                                           project.EstimateNone && !(project.DataInfo.GetNoneOption() == CbcChoiceTaskNoneOption.NotPresent));
                                }
                            }

                            estimationResult.BuildReport = buildReport;
                            estimationResult.Model = analysisResult.Model;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation, whether from the token, the build or the dialog, reports no
                // message.
                estimationResult.Status = OperationResultStatus.Canceled;
                estimationResult.Message = null;
            }
            catch (Exception ex)
            {
                // Any other exception overwrites whatever status was set earlier and passes its
                // message to the caller.
                estimationResult.Status = OperationResultStatus.Failure;
                estimationResult.Message = ex.Message;
            }
            finally
            {
                // Cleanup always runs; a failed delete is swallowed so it cannot replace the
                // estimation result.
                if (File.Exists(buildFileName))
                {
                    try
                    {
                        File.Delete(buildFileName);
                    }
                    catch { }
                }
            }

            // Exceptions thrown inside the try block have already been turned into a status on
            // this result.
            return estimationResult;
        }
    }
}
