/*
 * Searches for two-attribute interactions in choice-based conjoint data. It fits one latent class
 * logit model with no interactions, then one model per attribute pair with that pair's interaction
 * added, and compares each pair model against the baseline with a likelihood-ratio chi-squared
 * test. SearchAsync picks one of two paths. Without a utility provider, the first RunScenarioAsync
 * rewrites the shared attribute model's interaction list and rebuilds every respondent's full
 * design from it. With a provider, GenerateRespsWithMainEffectsAsync collapses main effects into
 * one column per alternative, and the second RunScenarioAsync appends interaction columns from
 * CodeInteraction, named by GenerateAttributeTable. The baseline must run first, because it stores
 * the log-likelihood, percent certainty and (first path only) variable count that every pair is
 * measured against.
 */
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.InteractionSearch.Abstractions;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Cbc.LatentClass.Core;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Cbc.InteractionSearch.Core
{
    /// <summary>
    /// Holds one search's inputs plus the baseline statistics that the first model writes and every
    /// later model reads. The attribute model passed in is edited in place: its interaction list is
    /// cleared and refilled as pairs are run.
    /// </summary>
    public class CbcInteractionSearch
    {
        /// <summary>
        /// Stores the inputs as given. The confidence passed here replaces the field's 0.05
        /// initializer, because constructor assignments run after field initializers.
        /// </summary>
        public CbcInteractionSearch(IList<CbcRespondent> respondents,
                                    CbcChoiceTaskResponseType responseType,
                                    CbcChoiceTaskNoneOption noneOption,
                                    IAttributeModel attributeModel,
                                    IUtilityProvider utilityProvider,
                                    double confidence,
                                    int maxDegreeOfParallelism = -1)
        {
            _attributeModel = attributeModel;
            _respondents = respondents;
            _responseType = responseType;
            _noneOption = noneOption;
            _utilityProvider = utilityProvider;
            _confidence = confidence;
            // One settings object is built here and shared by every estimation in both paths, so
            // the baseline and pair models are fit under the same settings.
            _latentClassSettings = new LCSettings(1);
        }

        // Perform a search for up to two factor interactions (i.e., three factor interactions are NOT attempted).  The scenarios evaluated are those with a single interaction, and the scenario in which no interactions are
        // included.
        public async Task<OperationResult<CbcInteractionSearchResults>> SearchAsync(IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
        {
            var reports = new List<CbcInteractionReportItem>();
            var charts = new List<CbcInteractionSearchChart>();

            try
            {
                // Estimates the number of models required to be estimated, although this number may be later reduced
                double modelCount = _attributeModel.Count * (_attributeModel.Count - 1) / 2 + 1;
                int completedModels = 0;

                // Without a utility provider, each scenario is estimated from the full design.
                // With a utility provider, the main effects are collapsed into a single effect column per respondent
                if (_utilityProvider == null)
                {
                    // Dividing by the double modelCount makes each reported fraction a real value
                    // between 0 and 1 rather than an integer quotient.
                    progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running Main Effects model..."));
                    // The baseline must run before any pair. It fills _baselineLogLikelihood,
                    // _baselinePctCert and _numBaselineVariables, which RunScenarioAsync reads to
                    // compute each pair's chi-squared, degrees of freedom and certainty change.
                    var baseLineTask = await RunScenarioAsync(cancellationToken).ConfigureAwait(false);
                    if (baseLineTask.report is not null) reports.Add(baseLineTask.report);
                    if (baseLineTask.chart is not null) charts.Add(baseLineTask.chart);
                    Interlocked.Increment(ref completedModels);
                    // A one-millisecond asynchronous delay follows each model. Because
                    // ConfigureAwait(false) is used, the rest of the search may continue on a
                    // thread-pool thread.
                    await Task.Delay(1).ConfigureAwait(false);

                    // Each unordered pair is visited once with att1 < att2; for 4 attributes the
                    // order is (0,1), (0,2), (0,3), (1,2), (1,3), (2,3). When the loop conditions
                    // see cancellation, the loops simply end and the reports gathered so far are
                    // returned with Success status. The Canceled result comes only from an
                    // OperationCanceledException thrown by an awaited call.
                    for (int att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; ++att1)
                    {
                        for (int att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; ++att2)
                        {
                            progress?.Report(new ProgressUpdate(completedModels / modelCount,
                                                                $"Running model for {_attributeModel[att1].Label} x {_attributeModel[att2].Label}..."));

                            // A null report means the pair was skipped for its coding. A null
                            // chart also occurs when the pair was not significant or its estimate
                            // did not succeed.
                            var modelTask = await RunScenarioAsync(cancellationToken, att1, att2).ConfigureAwait(false);
                            var interactionReport = modelTask.report;
                            var interactionChart = modelTask.chart;
                            if (interactionReport is not null) reports.Add(interactionReport);
                            if (interactionChart is not null) charts.Add(interactionChart);

                            Interlocked.Increment(ref completedModels);
                            await Task.Delay(1).ConfigureAwait(false);
                        }
                    }
                }
                else
                {
                    while (_attributeModel.Interactions.Count > 0) _attributeModel.Interactions.RemoveAt(0);

                    // Generate respondent tasks and estimate a baseline Main Effects model.  Use the utility
                    // estimates of the main effects to calculate
                    var (lstBaselineResps, lstSingleEffect) = await GenerateRespsWithMainEffectsAsync(cancellationToken).ConfigureAwait(false);

                    // The interaction list was emptied just above, so
                    // GenerateRespsWithMainEffectsAsync builds main-effects designs. The table
                    // built here describes a single user-specified column named Main Effects,
                    // matching each collapsed respondent's one-column design.
                    var attModel = GenerateAttributeTable();
                    // NotPresent is passed whatever _noneOption is, because
                    // GenerateRespsWithMainEffectsAsync already handed the none option to Compress
                    // when it built the collapsed column.
                    var providerBaseline = new LCDataProvider(lstSingleEffect, CbcChoiceTaskNoneOption.NotPresent, attModel);

                    progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running Main Effects model..."));

                    // Estimate receives null as its first argument here and in every other call in
                    // the class.
                    var resultBaseline = await new CbcLatentClass(providerBaseline, _latentClassSettings).Estimate(null, cancellationToken).ConfigureAwait(false);
                    if (resultBaseline.Status == OperationResultStatus.Success)
                    {
                        string caption = "Main Effects";

                        // Get the best replication from the best number of classes
                        var info = resultBaseline.Model.GetBestReplication(1);

                        // Unlike the other path, _numBaselineVariables is not set here. Pair
                        // models in this path take their degrees of freedom as VariableCount minus
                        // 1, the one collapsed column.
                        _baselineLogLikelihood = info.LogLikelihood;
                        _baselinePctCert = info.PctCert;

                        var report = new ReportGridData();
                        CbcLatentClassReportGenerator.GenerateLogit(resultBaseline.Model, report, _latentClassSettings, useRespondentWeighting: false, reportCovariances: false);

                        // Statistics that do not apply to the baseline row are set to
                        // double.Epsilon, the smallest positive double, rather than zero.
                        var item = new CbcInteractionReportItem
                        {
                            Title = caption,
                            ParameterCount = providerBaseline.VariableCount,
                            LogLikelihood = _baselineLogLikelihood,
                            ChiSquared = double.Epsilon,
                            PValue = double.Epsilon,
                            PercentCertainty = double.Epsilon,
                            Report = report
                        };
                        reports.Add(item);
                    }
                    else
                    {
                        // When the baseline estimate does not succeed, the baseline fields keep
                        // their previous values, so later pairs in this path are compared against
                        // those (zero in a fresh instance).
                        string caption = "Main Effects";

                        var report = new ReportGridData();

                        // The report is still generated from the returned model, so an
                        // unsuccessful baseline still appears in the results under its Main
                        // Effects caption.
                        CbcLatentClassReportGenerator.GenerateLogit(resultBaseline.Model, report, _latentClassSettings, useRespondentWeighting: false, reportCovariances: false);

                        var item = new CbcInteractionReportItem
                        {
                            Title = caption,
                            ParameterCount = providerBaseline.VariableCount,
                            LogLikelihood = double.Epsilon,
                            ChiSquared = double.Epsilon,
                            PValue = double.Epsilon,
                            PercentCertainty = double.Epsilon,
                            Report = report
                        };
                        reports.Add(item);
                    }

                    Interlocked.Increment(ref completedModels);
                    await Task.Delay(1).ConfigureAwait(false);

                    // Pairs run in the same order as in the first path. Each call receives the
                    // same two lists built once above, so full designs and provider utilities are
                    // not fetched again for each pair.
                    for (int att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; ++att1)
                    {
                        for (int att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; ++att2)
                        {
                            progress?.Report(new ProgressUpdate(completedModels / modelCount,
                                                                $"Running model for {_attributeModel[att1].Label} x {_attributeModel[att2].Label}..."));

                            // Create tasks and resps, adding an interaction term and buiding a design which includes the interaction term
                            var interactionReport = await RunScenarioAsync(lstBaselineResps, lstSingleEffect, cancellationToken, att1, att2).ConfigureAwait(false);
                            // This path returns only a report for each pair; it produces no
                            // charts.
                            if (interactionReport is not null) reports.Add(interactionReport);
                            Interlocked.Increment(ref completedModels);
                            await Task.Delay(1).ConfigureAwait(false);
                        }
                    }
                }

                // The arrays keep the order in which the models ran: baseline first, then pairs in
                // loop order, minus skipped pairs.
                var results = new CbcInteractionSearchResults
                {
                    Reports = reports.ToArray(),
                    Charts = charts.ToArray()
                };

                return new OperationResult<CbcInteractionSearchResults>(OperationResultStatus.Success, null, results);
            }
            catch (OperationCanceledException)
            {
                // Canceled carries neither a message nor results, so reports gathered before the
                // exception are dropped.
                return new OperationResult<CbcInteractionSearchResults>(OperationResultStatus.Canceled, null, null);
            }
            catch (Exception ex)
            {
                // Any other exception, including one raised while running a single pair, ends the
                // whole search and returns only its message.
                return new OperationResult<CbcInteractionSearchResults>(OperationResultStatus.Failure, ex.Message, null);
            }
        }

        /// <summary>
        /// Leaving both indices at their default of -1 selects the baseline. With a pair, the
        /// interaction is added to the shared attribute model and each respondent's design is
        /// rebuilt from it.
        /// </summary>
        private async Task<(CbcInteractionReportItem? report, CbcInteractionSearchChart? chart)> RunScenarioAsync(CancellationToken cancellationToken, int iAtt1 = -1, int iAtt2 = -1)
        {
            // No interactions to process
            bool bBaseline = iAtt1 == -1 && iAtt2 == -1;

            // First clear the existing interaction that was used to analyze the attribute
            while (_attributeModel.Interactions.Count > 0) _attributeModel.Interactions.RemoveAt(0);

            // The pair is added before the coding checks, so a skipped pair leaves its interaction
            // in the model until the next call clears the list.
            if (!bBaseline)
            {
                // Add an interaction term to the attribute model
                _attributeModel.Interactions.Add(new AttributeInteraction(iAtt1, iAtt2));

                // Determine coding for these two attributes
                var att1Coding = _attributeModel.AttributeCodingMethods[iAtt1];
                var att2Coding = _attributeModel.AttributeCodingMethods[iAtt2];

                // For any interaction involving a continuous variable, don't perform an analysis
                if (att1Coding == AttributeCodingMethod.UserSpecified || att2Coding == AttributeCodingMethod.UserSpecified) return (null, null);

                // Don't process interactions involving a linear coded attribute
                if ((att1Coding == AttributeCodingMethod.Linear || att2Coding == AttributeCodingMethod.Linear)) return (null, null);
            }

            var lstResps = new List<CbcBuildRespondent>();

            for (int iResp = 0; iResp < _respondents.Count; iResp++)
            {
                // ToBuildResp receives the attribute model just edited, so for a pair it sees
                // exactly one interaction and for the baseline none.
                var respTask = _respondents[iResp].ToBuildResp(_attributeModel, responseType: _responseType, noneOption: _noneOption);
                // Respondents with null or empty tasks are left out, so the provider may hold
                // fewer respondents than _respondents.
                if (respTask.Tasks is not null && respTask.Tasks.Length > 0) lstResps.Add(respTask);
            }

            var provider = new LCDataProvider(lstResps, _noneOption, _attributeModel);

            // Stored only on the baseline run. Each pair's degrees of freedom are its
            // VariableCount minus this number; for example, 14 variables against a baseline of 8
            // gives df 6.
            if (bBaseline) _numBaselineVariables = provider.VariableCount;

            var result = await new CbcLatentClass(provider, _latentClassSettings).Estimate(null, cancellationToken).ConfigureAwait(false);

            if (result.Status == OperationResultStatus.Success)
            {
                // Get the best replication from the best number of classes
                var info = result.Model.GetBestReplication(1);

                // The caption stays Main Effects only for the baseline; pair captions start with a
                // plus sign.
                string caption = "Main Effects";

                if (bBaseline)
                {
                    _baselineLogLikelihood = info.LogLikelihood;
                    _baselinePctCert = info.PctCert;
                }
                else
                    caption = $"+ {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";

                CbcInteractionSearchChart? chart = null;

                // These stay at double.Epsilon for the baseline, which has no model to be compared
                // with.
                double pvalue = double.Epsilon, chiSq = double.Epsilon, deltaPctCert = double.Epsilon;

                if (!bBaseline)
                {
                    // Likelihood-ratio statistic, twice the absolute gap in log-likelihood: -1000
                    // against a baseline of -1012 gives 24. The absolute value keeps it
                    // non-negative even if the pair model fits worse.
                    chiSq = Math.Abs(info.LogLikelihood - _baselineLogLikelihood) * 2;
                    int df = provider.VariableCount - _numBaselineVariables;
                    // The result of ChiSquaredC, from the statistics library, is used as the
                    // p-value and compared against _confidence below.
                    pvalue = StatisticalFunctions.ChiSquaredC(chiSq, df);
                    // Positive when the pair model raises percent certainty above the baseline.
                    deltaPctCert = info.PctCert - _baselinePctCert;

                    // Charts are built only for pairs whose p-value is at or below _confidence.
                    // With 0.05, a p-value of 0.05 qualifies and 0.051 does not.
                    if (pvalue <= _confidence)
                    {
                        // For each chart, store the x, y, and interaction values to be used for plotting
                        chart = new CbcInteractionSearchChart { PValue = pvalue };

                        // Parse the interaction utilities into their respective attribute main effects and interaction terms
                        double[]? att1Utils = null, att2Utils = null, interactions = null;
                        // ParseEffects reads the first solution and fills all three arrays. The
                        // null-forgiving reads below depend on both indices being within the
                        // model, because each attribute array is assigned only when the walk
                        // reaches its index.
                        ParseEffects(info.Solutions[0], iAtt1, iAtt2, ref att1Utils, ref att2Utils, ref interactions);

                        var att1Utilities = att1Utils!;
                        var att2Utilities = att2Utils!;
                        var interactionValues = interactions!;

                        chart.Attribute1 = _attributeModel[iAtt1].Label;
                        chart.Levels1 = _attributeModel[iAtt1].GetLevelLabels().ToArray();

                        chart.Attribute2 = _attributeModel[iAtt2].Label;
                        chart.Levels2 = _attributeModel[iAtt2].GetLevelLabels().ToArray();

                        var codingMethod1 = _attributeModel.AttributeCodingMethods[iAtt1];
                        var codingMethod2 = _attributeModel.AttributeCodingMethods[iAtt2];

                        // Both part-worth: interaction values are read in row-major order, one per
                        // (att1, att2) cell, so interactionValues must hold att1Utilities.Length
                        // times att2Utilities.Length entries. With three att2 columns, cell [1,2]
                        // uses index 1 * 3 + 2 = 5.
                        if (codingMethod1 == AttributeCodingMethod.PartWorth && codingMethod2 == AttributeCodingMethod.PartWorth)
                        {
                            // Evaluate all attribute 1 x attribute 2 combinations
                            chart.Effects = new double[att1Utilities.Length, att2Utilities.Length];

                            for (int i = 0, n = 0; i < att1Utilities.Length; i++)
                            {
                                for (int j = 0; j < att2Utilities.Length; j++)
                                {
                                    chart.Effects[i, j] = att1Utilities[i] + att2Utilities[j] + interactionValues[n++];
                                }
                            }
                        }
                        else if (codingMethod1 == AttributeCodingMethod.PartWorth) // and codingMethod2 != Categorical
                        {
                            // For each of the levels of the Att1 Level, with fixed level of Att2's utility
                            chart.Effects = new double[att1Utilities.Length, chart.Levels2.Length];

                            for (int i = 0, n = 0; i < chart.Effects.RowCount(); i++)
                            {
                                for (int j = 0; j < chart.Effects.ColumnCount(); j++)
                                {
                                    // GetLevelValue is asked for the log-scaled value when att2 is
                                    // log-linear coded.
                                    chart.Effects[i, j] = att1Utilities[i] + (att2Utilities[0] + interactionValues[n]) * _attributeModel[iAtt2].GetLevelValue(j, codingMethod2 == AttributeCodingMethod.LogLinear);
                                }
                                n++;
                            }
                        }
                        else if (codingMethod2 == AttributeCodingMethod.PartWorth)
                        {
                            // For each of the levels of the Att2 Level, with fixed level of Att1's utility
                            chart.Effects = new double[chart.Levels1.Length, att2Utilities.Length];

                            for (int i = 0; i < chart.Effects.RowCount(); i++)
                            {
                                for (int j = 0, n = 0; j < chart.Effects.ColumnCount(); j++)
                                {
                                    chart.Effects[i, j] = (att1Utilities[0] + interactionValues[n++]) * _attributeModel[iAtt1].GetLevelValue(i, codingMethod1 == AttributeCodingMethod.LogLinear) + att2Utilities[j];
                                }
                            }
                        }
                        else
                        {
                            // Neither attribute is categorically coded
                            chart.Effects = new double[chart.Levels1.Length, chart.Levels2.Length];

                            // Both numeric: each attribute has one coefficient, plus one
                            // interaction coefficient on the product of the two level values. For
                            // example, 0.2 * 2 + 0.1 * 3 + 0.05 * 2 * 3 = 1.0.
                            for (int i = 0; i < chart.Effects.RowCount(); i++)
                            {
                                for (int j = 0; j < chart.Effects.ColumnCount(); j++)
                                {
                                    chart.Effects[i, j] =
                                        att1Utilities[0] * _attributeModel[iAtt1].GetLevelValue(i, codingMethod1 == AttributeCodingMethod.LogLinear) +
                                        att2Utilities[0] * _attributeModel[iAtt2].GetLevelValue(j, codingMethod2 == AttributeCodingMethod.LogLinear) +
                                        (interactionValues[0] * _attributeModel[iAtt1].GetLevelValue(i, codingMethod1 == AttributeCodingMethod.LogLinear)) *
                                        _attributeModel[iAtt2].GetLevelValue(j, codingMethod2 == AttributeCodingMethod.LogLinear);
                                }
                            }
                        }
                    }
                }

                // A report grid is generated from the estimated model for the baseline and for
                // each pair, and it travels inside the report item.
                var report = new ReportGridData();
                CbcLatentClassReportGenerator.GenerateLogit(result.Model, report, _latentClassSettings, useRespondentWeighting: false, reportCovariances: false);

                var item = new CbcInteractionReportItem
                {
                    Title = caption,
                    ParameterCount = provider.VariableCount,
                    LogLikelihood = info.LogLikelihood,
                    ChiSquared = chiSq,
                    PValue = pvalue,
                    PercentCertainty = deltaPctCert,
                    Report = report
                };

                return (item, chart);
            }
            else
            {
                // Fetch the percent certainty for the best replication with the specified number of classes.  This allows us to show
                // the PctCert for this solution even though the model was non-convergent.
                var info = result.Model.GetBestReplication(1);

                string caption = "Main Effects";

                // Unlike the provider path, an unsuccessful baseline here still writes its
                // log-likelihood and percent certainty, and later pairs are measured against them.
                if (bBaseline)
                {
                    _baselineLogLikelihood = info.LogLikelihood;
                    _baselinePctCert = info.PctCert;
                }
                else
                    caption = $"+ {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";

                var report = new ReportGridData();

                CbcLatentClassReportGenerator.GenerateLogit(result.Model, report, _latentClassSettings, useRespondentWeighting: false, reportCovariances: false);

                // This branch never returns a chart, and every statistic in the item is
                // double.Epsilon.
                var item = new CbcInteractionReportItem
                {
                    Title = caption,
                    ParameterCount = provider.VariableCount,
                    LogLikelihood = double.Epsilon,
                    ChiSquared = double.Epsilon,
                    PValue = double.Epsilon,
                    PercentCertainty = double.Epsilon,
                    Report = report
                };

                return (item, null);
            }
        }

        /// <summary>
        /// Provider path for one pair: each respondent's collapsed main-effects column is joined
        /// with the pair's interaction columns. The model then estimates one main-effects
        /// coefficient plus the interaction terms.
        /// </summary>
        private async Task<CbcInteractionReportItem?> RunScenarioAsync(List<CbcBuildRespondent> lstMainEffects, List<CbcBuildRespondent> lstSingleEffect, CancellationToken cancellationToken, int iAtt1, int iAtt2)
        {
            var att1Coding = _attributeModel.AttributeCodingMethods[iAtt1];
            var att2Coding = _attributeModel.AttributeCodingMethods[iAtt2];

            // For any interaction involving a continuous variable, don't perform an analysis
            if (att1Coding == AttributeCodingMethod.UserSpecified || att2Coding == AttributeCodingMethod.UserSpecified) return null;

            // Unlike the other path, Linear attributes are not skipped here.
            var attributeModel = GenerateAttributeTable(iAtt1, iAtt2);
            // The index helper is built on the full attribute model, whose interaction list
            // SearchAsync emptied, so its offsets point into the main-effects designs held in
            // lstMainEffects.
            var indexHelper = new EffectsParameterIndexHelper(_attributeModel);
            var lstSingleEffectResps = new List<CbcBuildRespondent>();

            // Combine the baseline design with an additional column on the design for this particular interaction combination
            for (int iResp = 0; iResp < lstSingleEffect.Count(); iResp++)
            {
                // lstSingleEffect[iResp] and lstMainEffects[iResp] describe the same respondent,
                // because GenerateRespsWithMainEffectsAsync builds the second list from the first
                // in the same order. Interaction columns are computed from the full design and
                // appended after the single column.
                var resp = lstSingleEffect[iResp].Clone();

                if (resp.Tasks != null && resp.Tasks.Length > 0)
                {
                    for (int iTask = 0; iTask < resp.Tasks.Length; iTask++)
                    {
                        // The ConcatColumns result is assigned to the clone's task, so each row
                        // reads [main-effects utility, interaction columns...], the same order
                        // GenerateAttributeTable names.
                        resp.Tasks[iTask].X = resp.Tasks[iTask].X.ConcatColumns(CodeInteraction(indexHelper, lstMainEffects[iResp].Tasks[iTask], iAtt1, iAtt2));
                    }

                    lstSingleEffectResps.Add(resp);
                }
            }

            // NotPresent for the same reason as the baseline: any none option was already
            // accounted for when the single column was built.
            var provider = new LCDataProvider(lstSingleEffectResps, CbcChoiceTaskNoneOption.NotPresent, attributeModel);

            var result = await new CbcLatentClass(provider, _latentClassSettings).Estimate(null, cancellationToken).ConfigureAwait(false);

            if (result.Status == OperationResultStatus.Success)
            {
                // Get the best replication from the best number of classes
                var info = result.Model.GetBestReplication(1);
                string caption = $"Main Effects + {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";

                double chiSq = Math.Abs(info.LogLikelihood - _baselineLogLikelihood) * 2;
                // Degrees of freedom are the variable count less the single collapsed column. A
                // 3-level by 4-level part-worth pair has 6 interaction columns, so a provider
                // count of 7 variables gives df 6.
                int df = provider.VariableCount - 1;
                double pvalue = StatisticalFunctions.ChiSquaredC(chiSq, df);

                var report_th = new ReportGridData();
                CbcLatentClassReportGenerator.GenerateLogit(result.Model, report_th, _latentClassSettings, useRespondentWeighting: false, reportCovariances: false);

                // PercentCertainty holds the change from the baseline, as in the other path.
                return new CbcInteractionReportItem
                {
                    Title = caption,
                    ParameterCount = provider.VariableCount,
                    LogLikelihood = info.LogLikelihood,
                    ChiSquared = chiSq,
                    PValue = pvalue,
                    PercentCertainty = info.PctCert - _baselinePctCert,
                    Report = report_th
                };
            }
            else
            {
                // An unsuccessful pair still produces a report row with the Main Effects + caption
                // and double.Epsilon statistics.
                string caption = $"Main Effects + {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";

                var report_th = new ReportGridData();
                CbcLatentClassReportGenerator.GenerateLogit(result.Model, report_th, _latentClassSettings, useRespondentWeighting: false, reportCovariances: false);

                return new CbcInteractionReportItem
                {
                    Title = caption,
                    ParameterCount = provider.VariableCount,
                    LogLikelihood = double.Epsilon,
                    ChiSquared = double.Epsilon,
                    PValue = double.Epsilon,
                    PercentCertainty = double.Epsilon,
                    Report = report_th
                };
            }
        }

        /// <summary>
        /// Separates the interaction utilities into their respective attribute main effects and interaction terms.
        /// </summary>
        /// <param name="adUtilities">The array of total utilities from the model.</param>
        /// <param name="iAtt1">The index of the first attribute that's been evaluated.</param>
        /// <param name="iAtt2">The index of the second attribute that's been evaluated.</param>
        /// <param name="adAtt1Utils">The individual effects of the first attribute.</param>
        /// <param name="adAtt2Utils">The individual effects of the second attribute.</param>
        /// <param name="adInteractions">The interactions utilities.</param>
        private void ParseEffects(double[] adUtilities, int iAtt1, int iAtt2, ref double[] adAtt1Utils, ref double[] adAtt2Utils, ref double[] adInteractions)
        {
            // Both indices at -1 means the baseline, which has no interaction to separate.
            if (iAtt1 == -1 && iAtt2 == -1) throw new Exception();

            // iParam walks the solution vector in attribute order. Attributes outside the pair are
            // skipped by their coded parameter count, so the vector is read as main effects
            // attribute by attribute, followed by interaction terms.
            int iParam = 0;

            // Break the model out into the attribute-specific effects 
            for (int iAtt = 0; iAtt < _attributeModel.Count; ++iAtt)
            {
                if (iAtt == iAtt1)
                {
                    // Every attribute's count uses CategoricalEffects with the true flag, so one
                    // counting rule places all the offsets.
                    adAtt1Utils = new double[_attributeModel.GetCodedParameterCount(iAtt, VariableCodingMethod.CategoricalEffects, true)];

                    for (int iLevel = 0; iLevel < adAtt1Utils.Length; ++iLevel)
                        adAtt1Utils[iLevel] = adUtilities[iParam++];
                }
                else if (iAtt == iAtt2)
                {
                    adAtt2Utils = new double[_attributeModel.GetCodedParameterCount(iAtt, VariableCodingMethod.CategoricalEffects, true)];

                    for (int iLevel = 0; iLevel < adAtt2Utils.Length; ++iLevel)
                        adAtt2Utils[iLevel] = adUtilities[iParam++];
                }
                else
                    iParam += _attributeModel.GetCodedParameterCount(iAtt, VariableCodingMethod.CategoricalEffects, true);
            }

            // The remainder of the utilities are attributed to experimental variables representing the interactions for the evaluted attributes
            var lstInteractions = new List<double>();

            // Everything after the last main effect goes into adInteractions; for example, 20
            // parameters with 14 main effects leave 6 interaction values.
            while (iParam < adUtilities.Length)
                lstInteractions.Add(adUtilities[iParam++]);

            adInteractions = lstInteractions.ToArray();
        }

        // For the specific two attributes indicated, compute their interaction effects.
        private double[][] CodeInteraction(EffectsParameterIndexHelper indexhelper, CbcBuildRespondent.Task task, int iAtt1, int iAtt2)
        {
            // A part-worth attribute with n levels contributes n - 1 columns; any other coding
            // contributes one. The product of the two counts is the column total: 3 and 4 levels
            // give 2 * 3 = 6.
            int iNumCols1 = _attributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.PartWorth ? _attributeModel[iAtt1].Count - 1 : 1;
            int iNumCols2 = _attributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.PartWorth ? _attributeModel[iAtt2].Count - 1 : 1;

            double[][] adX = MatrixExtensions.AllocateMatrix<double>(task.X.RowCount(), iNumCols1 * iNumCols2);

            // These are each attribute's first column within the task's full design, looked up
            // through the helper built on the full model.
            int iParam1 = indexhelper[iAtt1, 0];
            int iParam2 = indexhelper[iAtt2, 0];

            for (int iRow = 0; iRow < adX.RowCount(); ++iRow)
            {
                // Columns are filled with att1 outer and att2 inner, the order
                // GenerateAttributeTable uses to name them. With offsets 4 and 7 and 2 by 3
                // columns, column 1 is X[4] * X[8] and column 3 is X[5] * X[7].
                for (int iLevel1 = 0, iInteraction = 0; iLevel1 < iNumCols1; ++iLevel1)
                {
                    for (int iLevel2 = 0; iLevel2 < iNumCols2; ++iLevel2, ++iInteraction)
                    {
                        // Each interaction value is the product of the two main-effect design
                        // values in that alternative's row.
                        adX[iRow][iInteraction] = task.X[iRow][iParam1 + iLevel1] * task.X[iRow][iParam2 + iLevel2];
                    }
                }
            }

            // The row count matches the task, so the result can be joined column-wise to the
            // task's collapsed design.
            return adX;
        }

        // Generate a table indicating the attribute ordering and coding method used.
        private IAttributeModel GenerateAttributeTable(int iAtt1 = -1, int iAtt2 = -1)
        {
            // With no pair (both -1), the table holds only the Main Effects entry; a pair adds one
            // entry per interaction column.
            var attModel = new AttributeModel();
            attModel.Add(new Data.Conjoint.Attributes.Abstractions.Attribute("Main Effects", AttributeRankOrder.None, false));
            // Every entry gets UserSpecified coding, matching the precomputed numeric columns this
            // path builds.
            attModel.AttributeCodingMethods[attModel.Count - 1] = AttributeCodingMethod.UserSpecified;

            if (iAtt1 != -1 && iAtt2 != -1)
            {
                // Add a column for corresponding to this particular interaction term

                // If the attribute is categorical, then @n - 1 parameters are estimated for @n levels of the attribute,
                // otherwise one parameter is estimated which corresponds to the attribute's value
                string[] att1Levels = _attributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.PartWorth ? _attributeModel[iAtt1].GetLevelLabels().Take(_attributeModel[iAtt1].Count - 1).ToArray() : [_attributeModel[iAtt1].Label];

                // For part-worth attributes the last level's label is dropped, in line with
                // CodeInteraction's n - 1 columns; a 3-level attribute labelled A, B, C yields A
                // and B.
                string[] att2Levels = _attributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.PartWorth ? _attributeModel[iAtt2].GetLevelLabels().Take(_attributeModel[iAtt2].Count - 1).ToArray() : [_attributeModel[iAtt2].Label];

                foreach (string att1Name in att1Levels)
                    foreach (string att2Name in att2Levels)
                    {
                        // Names follow the nested loop order, for example A x Low, A x High, B x
                        // Low, B x High, matching CodeInteraction's column order.
                        attModel.Add(new Data.Conjoint.Attributes.Abstractions.Attribute($"{att1Name} x {att2Name}", AttributeRankOrder.None, false));
                        attModel.AttributeCodingMethods[attModel.Count - 1] = AttributeCodingMethod.UserSpecified;
                    }
            }

            return attModel;
        }

        /// <summary>
        /// Returns two parallel lists: respondents with full main-effects designs, and clones of
        /// the same respondents whose designs are collapsed to one column of provider-based utility
        /// per alternative.
        /// </summary>
        private async Task<(List<CbcBuildRespondent> lstBaselineResps, List<CbcBuildRespondent> lstSingleEffect)> GenerateRespsWithMainEffectsAsync(CancellationToken cancellationToken)
        {
            // Passed to Compress so the utilities are reduced with the none option taken into
            // account when it is present.
            bool bIncludeNone = _noneOption != CbcChoiceTaskNoneOption.NotPresent;
            var lstMainEffects = new List<CbcBuildRespondent>();

            // Generate the baseline respondents/tasks
            for (int iResp = 0; iResp < _respondents.Count; iResp++)
            {
                // Built from the attribute model as it stands; SearchAsync empties its
                // interactions beforehand, so these are main-effects designs.
                var respTask = _respondents[iResp].ToBuildResp(_attributeModel, responseType: _responseType, noneOption: _noneOption);

                if (respTask.Tasks is not null && respTask.Tasks.Length > 0)
                    lstMainEffects.Add(respTask);
            }

            // Build the respondent/task representing the baseline model.  This creates a single effects column with which every interaction
            // effect column will be concatenated
            var lstSingleEffect = new List<CbcBuildRespondent>();

            for (int i = 0; i < lstMainEffects.Count; i++)
            {
                var bresp = lstMainEffects[i].Clone();

                // Fetch the main effects model parameters for each respondent
                double[] effects = EffectsCodingHelpers.Compress((await _utilityProvider.GetUtilitiesAsync(bresp.ID, cancellationToken).ConfigureAwait(false)).Utilities, _attributeModel, bIncludeNone);

                // Create new single-effects coded X matrix
                for (int iTask = 0; iTask < bresp.Tasks.Length; iTask++)
                {
                    var btask = bresp.Tasks[iTask];
                    // X times effects gives each alternative's total utility; a row [1, 0, -1]
                    // with effects [0.4, -0.2, 0.3] yields 0.1.
                    double[] adSingleEffects = LinearAlgebra.Multiply(btask.X, effects);
                    // The clone's task design is replaced with an n by 1 matrix, and the loop
                    // below fills it with those totals.
                    btask.X = MatrixExtensions.AllocateMatrix<double>(btask.X.RowCount(), 1);

                    for (int iAlt = 0; iAlt < btask.X.RowCount(); ++iAlt)
                        btask.X[iAlt][0] = adSingleEffects[iAlt];
                }

                // Add the respondent with the collapsed single effect
                lstSingleEffect.Add(bresp);
            }

            return (lstMainEffects, lstSingleEffect);
        }

        #region Member Data

        private readonly IAttributeModel _attributeModel;
        /// <summary>
        /// The constructor always overwrites this initializer.
        /// </summary>
        private readonly double _confidence = 0.05;
        private readonly IList<CbcRespondent> _respondents;
        private readonly CbcChoiceTaskResponseType _responseType;
        private readonly CbcChoiceTaskNoneOption _noneOption;
        private readonly IUtilityProvider _utilityProvider;
        private readonly LCSettings _latentClassSettings;

        // Member data that should be evaluated upon a successful evaluation of the baseline Main Effects model that includes
        // no interactions
        private int _numBaselineVariables;
        /// <summary>
        /// The baseline fields are written by whichever path runs the baseline and read by every
        /// later pair. They persist between SearchAsync calls on the same instance.
        /// </summary>
        private double _baselineLogLikelihood;
        private double _baselinePctCert;

        #endregion

    }
}
