/*
 * Searches for two-way attribute interactions in choice-based conjoint data. It fits a
 * main-effects logit model, then one model per attribute pair with that pair's interaction added,
 * each estimated through CbcLatentClass. Each pair model is compared with the baseline by a
 * likelihood-ratio chi-square, a p-value and the change in percent certainty, and every fit
 * becomes a report item. Without a utility provider, each model recodes the respondents from the
 * shared attribute model, whose interaction list is rewritten per pair, and significant pairs also
 * get a chart. With a provider, each respondent's known utilities are collapsed into one
 * main-effects column and only interaction columns are added. The baseline must run first, because
 * its log-likelihood, percent certainty and parameter count are kept in fields that every pair
 * model reads.
 */
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics.Statistics;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Analysis.Cbc.InteractionSearch
{
    /// <summary>
    /// Holds the inputs and the baseline statistics across one search; the baseline fields are
    /// written by the main-effects run and read by every later pair run, so one instance should not
    /// run two searches at once.
    /// </summary>
    public class CbcInteractionSearch
    {
        /// <summary>
        /// The same model object the caller passed in; in the path without a utility provider its
        /// Interactions list is changed in place on each model run, so the caller's model ends the
        /// search holding the last pair tried.
        /// </summary>
        private readonly IAttributeModel? _attributeModel;
        /// <summary>
        /// Survey respondents, recoded into build respondents for every model; those whose coded
        /// task list is null or empty are left out.
        /// </summary>
        private readonly IList<CbcRespondent> _respondents;
        private readonly CbcChoiceTaskResponseType _responseType;
        /// <summary>
        /// The initializer is always replaced by the constructor's value.
        /// </summary>
        private readonly CbcChoiceTaskNoneOption _noneOption = CbcChoiceTaskNoneOption.NotAvailable;
        /// <summary>
        /// Chooses the search path in SearchAsync: null means full recoding per model, non-null
        /// means utilities are fetched per respondent ID and folded into a single column.
        /// </summary>
        private readonly IUtilityProvider _utilityProvider;

        /// <summary>
        /// Built once in the constructor and shared by every estimation and report generation.
        /// </summary>
        private readonly LCSettings _latentClassSettings;
        /// <summary>
        /// Parameter count of the baseline model in the recoding path; pair models subtract it to
        /// get their degrees of freedom.
        /// </summary>
        private int _numBaselineVariables;
        /// <summary>
        /// Log-likelihood of the main-effects model; each pair's chi-square is measured against it,
        /// so it must be set before any pair runs.
        /// </summary>
        private double _baselineLogLikelihood;
        /// <summary>
        /// Percent certainty of the main-effects model; each pair reports its own value minus this
        /// one.
        /// </summary>
        private double _baselinePctCert;
        /// <summary>
        /// Significance threshold: a pair gets a chart only when its p-value is at or below it; the
        /// constructor overwrites the initializer.
        /// </summary>
        private readonly double _confidence = 0.05;

        /// <summary>
        /// Only stores the arguments and builds the latent-class settings; nothing is validated
        /// here, so a null attribute model fails later inside SearchAsync and is turned into an
        /// Error result there.
        /// </summary>
        public CbcInteractionSearch(IList<CbcRespondent> respondents, CbcChoiceTaskResponseType responseType, CbcChoiceTaskNoneOption noneOption, IAttributeModel? attributeModel, IUtilityProvider? utilityProvider, double confidence, int maxDegreeOfParallelism = -1)
        {
            _attributeModel = attributeModel;
            _respondents = respondents;
            _responseType = responseType;
            _noneOption = noneOption;
            _utilityProvider = utilityProvider;
            _confidence = confidence;
            _latentClassSettings = new LCSettings(1);
        }

        /// <summary>
        /// Runs the baseline, then every attribute pair in order, collecting report items (and
        /// charts, in the recoding path) and reporting progress before each model. Errors become an
        /// Error result carrying the exception message, and an OperationCanceledException becomes
        /// Canceled. A cancellation noticed only by the loop conditions stops the loops and returns
        /// the models finished so far with status Default.
        /// </summary>
        public async Task<OperationResult<CbcInteractionSearchResults>> SearchAsync(IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
        {
            List<CbcInteractionReportItem> reports = new List<CbcInteractionReportItem>();
            List<CbcInteractionSearchChart> charts = new List<CbcInteractionSearchChart>();

            try
            {
                // Total models for progress: one per unordered pair plus the baseline, e.g. 4
                // attributes give 4*3/2 + 1 = 7, so progress before the third pair is 3/7.
                double modelCount = ((_attributeModel.Count * (_attributeModel.Count - 1)) / 2.0) + 1.0;
                int completedModels = 0;

                // No utility provider: each model, baseline included, is built by recoding the
                // respondents against the shared attribute model.
                if (_utilityProvider == null)
                {
                    //build attribute model (main effects model)
                    progress?.Report(new ProgressUpdate((double)completedModels / modelCount, "Running Main Effects model...", null));
                    // add the baseline model.
                    (CbcInteractionReportItem? ri, CbcInteractionSearchChart? si) = await RunScenarioAsync(cancellationToken).ConfigureAwait(false);

                    // The baseline call never hits the pair-only coding checks, so it returns a
                    // report item on both its success and failure paths.
                    if (ri != null)
                    {
                        reports.Add(ri);
                    }

                    if (si != null)
                    {
                        charts.Add(si);
                    }

                    // Counts the finished model so the next progress fraction includes it.
                    Interlocked.Increment(ref completedModels);
                    await Task.Delay(1).ConfigureAwait(false);

                    //get each attribute and run the combinations
                    for (int att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; att1++)
                    {
                        // Visits each unordered pair once with att1 < att2, e.g. 3 attributes give
                        // (0,1), (0,2), (1,2).
                        for (int att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; att2++)
                        {
                            // Progress is reported before the model runs, so the fraction shows
                            // models already completed, not the one now starting.
                            progress?.Report(new ProgressUpdate((double)completedModels / modelCount, "Running model for " + _attributeModel[att1].Label + " x " + _attributeModel[att2].Label + "...", null));
                            (CbcInteractionReportItem? reportItem, CbcInteractionSearchChart? chartItem) = await RunScenarioAsync(cancellationToken, att1, att2).ConfigureAwait(false);

                            // A null item means the pair was skipped because one attribute is
                            // coded NONE or AVERAGE; the progress count still advances for it.
                            if (reportItem != null)
                            {
                                reports.Add(reportItem);
                            }

                            if (chartItem != null)
                            {
                                charts.Add(chartItem);
                            }

                            Interlocked.Increment(ref completedModels);
                            await Task.Delay(1).ConfigureAwait(false);
                        }
                    }
                }
                else
                {
                    // remove existing interactions from the model...
                    if (_attributeModel.Interactions.Count > 0)
                    {
                        // Removes the interaction at index 0 so the main-effects coding built next
                        // does not include it.
                        _attributeModel.Interactions.RemoveAt(0);
                    }

                    (List<CbcBuildRespondent> lstBaselineResps, List<CbcBuildRespondent> lstSingleEffect) = await GenerateRespsWithMainEffectsAsync(cancellationToken).ConfigureAwait(false);

                    // Baseline table: a single linear attribute standing for the whole
                    // main-effects utility column.
                    var attributemodelBaseline = GenerateAttributeTable(-1, -1);
                    // The single-column respondents are estimated without a none option, whatever
                    // the survey setting.
                    LCDataProvider providerBaseline = new LCDataProvider(lstSingleEffect, CbcChoiceTaskNoneOption.NotAvailable, attributemodelBaseline);
                    progress?.Report(new ProgressUpdate((double)completedModels / modelCount, "Running Main Effects model...", null));
                    var maModelResults = await new CbcLatentClass(providerBaseline, _latentClassSettings).Estimate(null, cancellationToken).ConfigureAwait(false);

                    // On success the baseline log-likelihood and percent certainty are stored for
                    // the pair comparisons that follow.
                    if (maModelResults.Status == OperationResultStatus.Default)
                    {
                        // The baseline row has no comparison, so its chi-square, p-value and
                        // percent-certainty fields are set to double.Epsilon, the smallest
                        // positive double.
                        string sTitle = "Main Effects";
                        var maSolutionInfo = maModelResults.Model.GetBestReplication(1);
                        _baselineLogLikelihood = maSolutionInfo.LogLikelihood;
                        _baselinePctCert = maSolutionInfo.PctCert;

                        ReportGridData maReportGrid = new ReportGridData();
                        CbcLatentClassReportGenerator.GenerateLogit(maModelResults.Model, maReportGrid, _latentClassSettings, false, false, true);
                        CbcInteractionReportItem maReportItem = new CbcInteractionReportItem()
                        {
                            Title = sTitle,
                            ParameterCount = providerBaseline.VariableCount,
                            LogLikelihood = _baselineLogLikelihood,
                            ChiSquared = double.Epsilon,
                            PValue = double.Epsilon,
                            PercentCertainty = double.Epsilon,
                            Report = maReportGrid
                        };
                        reports.Add(maReportItem);
                    }
                    else
                    {
                        // On failure the baseline fields keep whatever they held before (zero on a
                        // fresh instance), and the pair models are still compared against those
                        // values.
                        string sTitle = "Main Effects";
                        ReportGridData maReportGrid = new ReportGridData();
                        CbcLatentClassReportGenerator.GenerateLogit(maModelResults.Model, maReportGrid, _latentClassSettings, false, false, true);
                        CbcInteractionReportItem maReportItem = new CbcInteractionReportItem()
                        {
                            Title = sTitle,
                            ParameterCount = providerBaseline.VariableCount,
                            LogLikelihood = double.Epsilon,
                            ChiSquared = double.Epsilon,
                            PValue = double.Epsilon,
                            PercentCertainty = double.Epsilon,
                            Report = maReportGrid
                        };
                        reports.Add(maReportItem);
                    }

                    Interlocked.Increment(ref completedModels);
                    await Task.Delay(1).ConfigureAwait(false);

                    // get each pair of attributes and run the model with their interaction.
                    for (int iAtt1 = 0; iAtt1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; iAtt1++)
                    {
                        // Same pair order as the recoding path, but this path never produces
                        // charts, so the returned chart array stays empty.
                        for (int iAtt2 = iAtt1 + 1; iAtt2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; iAtt2++)
                        {
                            progress?.Report(new ProgressUpdate((double)completedModels / modelCount, "Running model for " + _attributeModel[iAtt1].Label + " x " + _attributeModel[iAtt2].Label + "...", null));
                            // Passes both respondent lists: the single-effect ones get interaction
                            // columns appended, computed from the main-effects design at the same
                            // index.
                            var maReportItem = await RunScenarioAsync(lstBaselineResps, lstSingleEffect, cancellationToken, iAtt1, iAtt2).ConfigureAwait(false);
                            if (maReportItem != null)
                            {
                                reports.Add(maReportItem);
                            }

                            Interlocked.Increment(ref completedModels);
                            await Task.Delay(1).ConfigureAwait(false);
                        }
                    }
                }

                // Lists become arrays in run order: baseline first, then pairs by (first
                // attribute, second attribute).
                var results = new CbcInteractionSearchResults()
                {
                    Reports = reports.ToArray(),
                    Charts = charts.ToArray()
                };

                return new OperationResult<CbcInteractionSearchResults>(OperationResultStatus.Default, null, results);
            }
            catch (OperationCanceledException)
            {
                // Cancellation thrown from an estimation or a utility fetch discards partial
                // results; none are returned.
                return new OperationResult<CbcInteractionSearchResults>(OperationResultStatus.Canceled, null, null);
            }
            catch (Exception e)
            {
                // Any other exception, including one from a null attribute model, is reported as
                // Error with only its message.
                return new OperationResult<CbcInteractionSearchResults>(OperationResultStatus.Error, e.Message, null);
            }
        }

        /// <summary>
        /// Runs one model in the recoding path: the baseline when both indices are -1, otherwise
        /// main effects plus the interaction of the two attributes. On success it builds the
        /// comparison statistics and, for significant pairs, a chart of combined effects. On failed
        /// estimation it still returns a report item, with double.Epsilon in the numeric fields.
        /// </summary>
        private async Task<(CbcInteractionReportItem?, CbcInteractionSearchChart?)> RunScenarioAsync(CancellationToken cancellationToken, int iAtt1 = -1, int iAtt2 = -1)
        {
            bool bBaseline = iAtt1 == -1 && iAtt2 == -1;
            // Clears the previous pair's interaction (index 0) before the new one is added, so
            // each model carries one interaction at most.
            if (_attributeModel.Interactions.Count > 0)
            {
                // remove existing interactions from the model...
                _attributeModel.Interactions.RemoveAt(0);
            }

            if (!bBaseline)
            {
                // The interaction is added before the coding checks below, so a skipped pair
                // leaves it in the model until the next call removes it.
                _attributeModel.Interactions.Add(new AttributeInteraction(iAtt1, iAtt2));

                AttributeCodingMethod eAtt1CodingMethod = _attributeModel.AttributeCodingMethods[iAtt1];
                AttributeCodingMethod eAtt2CodingMethod = _attributeModel.AttributeCodingMethods[iAtt2];

                // Not NONE can't be an attribute for interaction
                if (eAtt1CodingMethod == AttributeCodingMethod.NONE || eAtt2CodingMethod == AttributeCodingMethod.NONE)
                {
                    // A NONE or AVERAGE attribute cannot take part in an interaction; returning
                    // nulls makes SearchAsync add nothing for this pair.
                    return (null, null);
                }

                // Average can't be an attribute for interaction
                if (eAtt1CodingMethod == AttributeCodingMethod.AVERAGE || eAtt2CodingMethod == AttributeCodingMethod.AVERAGE)
                {
                    return (null, null);
                }
            }

            List<CbcBuildRespondent> lstResps = new List<CbcBuildRespondent>();

            // Recodes every respondent against the attribute model as it now stands, so the design
            // includes the interaction columns for this pair.
            for (int iResp = 0; iResp < _respondents.Count; iResp++)
            {
                CbcBuildRespondent bresp = _respondents[iResp].ToBuildResp(_attributeModel, null, _responseType, _noneOption);

                if (bresp.Tasks != null && bresp.Tasks.Length > 0)
                {
                    lstResps.Add(bresp);
                }
            }

            LCDataProvider provider = new LCDataProvider(lstResps, _noneOption, _attributeModel);

            if (bBaseline)
            {
                // Recorded only on the baseline run, which SearchAsync makes first, so pair runs
                // can subtract it.
                _numBaselineVariables = provider.VariableCount;
            }

            CbcLatentClass optimizer = new CbcLatentClass(provider, _latentClassSettings);
            var result = await optimizer.Estimate(null, cancellationToken).ConfigureAwait(false);

            if (result.Status == OperationResultStatus.Default)
            {
                // The best replication's solution feeds the log-likelihood, percent certainty and,
                // for charts, the parameter vector.
                var solInfo = result.Model.GetBestReplication(1);

                string sTitle = "Main Effects";
                if (bBaseline)
                {
                    _baselineLogLikelihood = solInfo.LogLikelihood;
                    _baselinePctCert = solInfo.PctCert;
                }
                else
                {
                    sTitle = string.Format("+ {0} x {1}", _attributeModel[iAtt1].Label, _attributeModel[iAtt2].Label);
                }

                CbcInteractionSearchChart? chart = null;
                // Baseline rows keep double.Epsilon in these three fields, since they are not
                // compared with anything.
                double pValue = double.Epsilon;
                double chiSquared = double.Epsilon;
                double pctCert = double.Epsilon;

                if (!bBaseline)
                {
                    // chi-square
                    chiSquared = Math.Abs(solInfo.LogLikelihood - _baselineLogLikelihood) * 2;
                    // The statistic above is twice the absolute log-likelihood gap, e.g. baseline
                    // -1000 and pair -990 give 20; the degrees of freedom are the parameters the
                    // interaction adds, e.g. 18 variables against a baseline of 12 give 6.
                    int iDof = provider.VariableCount - _numBaselineVariables;
                    pValue = StatisticalFunctions.ChiSquaredC(chiSquared, iDof);

                    // pct cert
                    pctCert = solInfo.PctCert - _baselinePctCert;

                    // make a chart if it's significant
                    if (pValue <= _confidence)
                    {
                        // Only significant pairs get a chart; others return a null chart beside
                        // their report item.
                        chart = new CbcInteractionSearchChart();
                        chart.PValue = pValue;

                        double[]? adAtt1Utils = null;
                        double[]? adAtt2Utils = null;
                        double[]? adInteractions = null;
                        // Splits the first solution vector into this pair's main-effect parameters
                        // and the trailing interaction parameters.
                        ParseEffects(solInfo.Solutions[0], iAtt1, iAtt2, ref adAtt1Utils, ref adAtt2Utils, ref adInteractions);

                        chart.Attribute1 = _attributeModel[iAtt1].Label;
                        chart.Levels1 = _attributeModel[iAtt1].GetLevelLabels().ToArray();

                        chart.Attribute2 = _attributeModel[iAtt2].Label;
                        chart.Levels2 = _attributeModel[iAtt2].GetLevelLabels().ToArray();

                        AttributeCodingMethod eAtt1CodingMethod = _attributeModel.AttributeCodingMethods[iAtt1];
                        AttributeCodingMethod eAtt2CodingMethod = _attributeModel.AttributeCodingMethods[iAtt2];
                        // Both attributes part-worth coded: each cell sums the two level utilities
                        // and one interaction term, with the interaction index running row by row.
                        if (eAtt1CodingMethod == AttributeCodingMethod.NORMAL && eAtt2CodingMethod == AttributeCodingMethod.NORMAL)
                        {
                            // both have utilities
                            chart.Effects = new double[adAtt1Utils!.Length, adAtt2Utils!.Length];
                            for (int j = 0, i = 0; j < adAtt1Utils.Length; j++)
                            {
                                for (int k = 0; k < adAtt2Utils.Length; k++)
                                {
                                    // Example: with 3 and 2 utilities, cell (1,0) uses interaction
                                    // index 2 and cell (2,1) uses index 5.
                                    chart.Effects[j, k] = adAtt1Utils[j] + adAtt2Utils[k] + adInteractions![i++];
                                }
                            }
                        }
                        else if (eAtt1CodingMethod == AttributeCodingMethod.NORMAL)
                        {
                            // att1 has utils, att2 doesn't
                            chart.Effects = new double[adAtt1Utils!.Length, chart.Levels2.Length];
                            // Only the first attribute is part-worth coded: each of its rows has
                            // one interaction term, which scales the second attribute's level
                            // value together with its single slope.
                            for (int j = 0, i = 0; j < chart.Effects.RowCount(); j++, i++)
                            {
                                for (int k = 0; k < chart.Effects.ColumnCount(); k++)
                                {
                                    // Example: row j=1 and column k=2 give u1[1] + (u2[0] +
                                    // inter[1]) * value of level 2; the level value is requested
                                    // in orthogonal form when the attribute is coded
                                    // ORTHOGONAL_NUMERIC.
                                    chart.Effects[j, k] = adAtt1Utils[j] + (adAtt2Utils![0] + adInteractions![i]) * _attributeModel[iAtt2].GetLevelValue(k, eAtt2CodingMethod == AttributeCodingMethod.ORTHOGONAL_NUMERIC);
                                }
                            }
                        }
                        else if (eAtt2CodingMethod == AttributeCodingMethod.NORMAL)
                        {
                            // Mirror of the case above: each column of the second attribute has
                            // one interaction term, which scales the first attribute's level value
                            // together with its slope.
                            chart.Effects = new double[chart.Levels1.Length, adAtt2Utils!.Length];
                            for (int j = 0; j < chart.Effects.RowCount(); j++)
                            {
                                for (int k = 0, i = 0; k < chart.Effects.ColumnCount(); k++, i++)
                                {
                                    chart.Effects[j, k] = (adAtt1Utils![0] + adInteractions![i]) * _attributeModel[iAtt1].GetLevelValue(j, eAtt1CodingMethod == AttributeCodingMethod.ORTHOGONAL_NUMERIC) + adAtt2Utils![k];
                                }
                            }
                        }
                        else
                        {
                            //neither have utilities
                            chart.Effects = new double[chart.Levels1.Length, chart.Levels2.Length];
                            // Both attributes use a single parameter: the effect is slope1*v1 +
                            // slope2*v2 + interaction*v1*v2, using each attribute's level values.
                            for (int j = 0; j < chart.Effects.RowCount(); j++)
                            {
                                for (int k = 0; k < chart.Effects.ColumnCount(); k++)
                                {
                                    chart.Effects[j, k] = (adAtt1Utils![0] * _attributeModel[iAtt1].GetLevelValue(j, eAtt1CodingMethod == AttributeCodingMethod.ORTHOGONAL_NUMERIC))
                                                    + (adAtt2Utils![0] * _attributeModel[iAtt2].GetLevelValue(k, eAtt2CodingMethod == AttributeCodingMethod.ORTHOGONAL_NUMERIC))
                                                    + (adInteractions![0] * _attributeModel[iAtt1].GetLevelValue(j, eAtt1CodingMethod == AttributeCodingMethod.ORTHOGONAL_NUMERIC) * _attributeModel[iAtt2].GetLevelValue(k, eAtt2CodingMethod == AttributeCodingMethod.ORTHOGONAL_NUMERIC));
                                }
                            }
                        }
                    }
                }

                ReportGridData reportGrid = new ReportGridData();
                // The report grid is generated from the fitted model for both baseline and pair
                // rows.
                CbcLatentClassReportGenerator.GenerateLogit(result.Model, reportGrid, _latentClassSettings, false, false, true);

                return (new CbcInteractionReportItem()
                {
                    Title = sTitle,
                    ParameterCount = provider.VariableCount,
                    LogLikelihood = solInfo.LogLikelihood,
                    ChiSquared = chiSquared,
                    PValue = pValue,
                    PercentCertainty = pctCert,
                    Report = reportGrid
                }, chart);
            }

            // Failed estimation: the best replication is still read, and on the baseline it still
            // overwrites the baseline log-likelihood and percent certainty.
            var solInfo0 = result.Model.GetBestReplication(1);

            string sTitle0 = "Main Effects";
            if (bBaseline)
            {
                _baselineLogLikelihood = solInfo0.LogLikelihood;
                _baselinePctCert = solInfo0.PctCert;
            }
            else
            {
                sTitle0 = string.Format("+ {0} x {1}", _attributeModel[iAtt1].Label, _attributeModel[iAtt2].Label);
            }
            ReportGridData reportGrid0 = new ReportGridData();
            CbcLatentClassReportGenerator.GenerateLogit(result.Model, reportGrid0, _latentClassSettings, false, false, true);
            // The failed row keeps its title and parameter count, but every numeric statistic is
            // double.Epsilon and no chart is produced.
            CbcInteractionReportItem reportItem0 = new CbcInteractionReportItem()
            {
                Title = sTitle0,
                ParameterCount = provider.VariableCount,
                LogLikelihood = double.Epsilon,
                ChiSquared = double.Epsilon,
                PValue = double.Epsilon,
                PercentCertainty = double.Epsilon,
                Report = reportGrid0
            };
            return (reportItem0, null);
        }

        /// <summary>
        /// Runs one pair in the utility-provider path: clones the single-column respondents and
        /// appends interaction columns coded from the matching main-effects design. The model is
        /// then estimated and compared with the stored baseline. Returns null for NONE or AVERAGE
        /// attributes, and a report item with double.Epsilon statistics when estimation fails.
        /// </summary>
        private async Task<CbcInteractionReportItem?> RunScenarioAsync(List<CbcBuildRespondent> lstMainEffects, List<CbcBuildRespondent> lstSingleEffect, CancellationToken cancellationToken, int iAtt1, int iAtt2)
        {

            // Not NONE can't be an attribute for interaction
            AttributeCodingMethod eAtt1CodingMethod = _attributeModel.AttributeCodingMethods[iAtt1];
            AttributeCodingMethod eAtt2CodingMethod = _attributeModel.AttributeCodingMethods[iAtt2];
            // Both rejected codings are checked before any data is built, so a skipped pair costs
            // no estimation.
            if (eAtt1CodingMethod == AttributeCodingMethod.NONE || eAtt2CodingMethod == AttributeCodingMethod.NONE
                || eAtt1CodingMethod == AttributeCodingMethod.AVERAGE || eAtt2CodingMethod == AttributeCodingMethod.AVERAGE)
            {
                return null;
            }

            // Builds a table whose column order matches what CodeInteraction appends: the
            // main-effects column first, then one linear column per interaction product.
            var attributemodel = GenerateAttributeTable(iAtt1, iAtt2);

            // Locates each attribute's first parameter column in the main-effects design, which
            // CodeInteraction uses as column offsets.
            EffectsParameterIndexHelper indexhelper = new EffectsParameterIndexHelper(_attributeModel);

            List<CbcBuildRespondent> lstNewResps = new List<CbcBuildRespondent>();
            // Indexes both lists with the same iResp; they line up because
            // GenerateRespsWithMainEffectsAsync builds the single-effect list from the
            // main-effects list in order.
            for (int iResp = 0; iResp < lstSingleEffect.Count; iResp++)
            {
                CbcBuildRespondent bresp = lstSingleEffect[iResp].Clone();

                if (bresp.Tasks != null && bresp.Tasks.Length > 0)
                {
                    for (int iTask = 0; iTask < bresp.Tasks.Length; iTask++)
                    {
                        // Each task gains the interaction columns beside its single utility
                        // column; the rows stay the task's alternatives.
                        bresp.Tasks[iTask].X = bresp.Tasks[iTask].X
                                                       .ConcatColumns(CodeInteraction(indexhelper, lstMainEffects[iResp].Tasks[iTask], iAtt1, iAtt2));
                    }

                    lstNewResps.Add(bresp);
                }
            }

            // Estimated without a none option, matching the baseline built in SearchAsync.
            LCDataProvider provider = new LCDataProvider(lstNewResps, CbcChoiceTaskNoneOption.NotAvailable, attributemodel);

            CbcLatentClass optimizer = new CbcLatentClass(provider, _latentClassSettings);
            var result = await optimizer.Estimate(null, cancellationToken).ConfigureAwait(false);

            if (result.Status == OperationResultStatus.Default)
            {

                var solInfo = result.Model.GetBestReplication(1);

                string sTitle = "Main Effects + " + _attributeModel[iAtt1].Label + " x " + _attributeModel[iAtt2].Label;

                // Twice the absolute log-likelihood gap from the stored baseline, e.g. -1000
                // against -994 gives 12.
                double chiSquared = Math.Abs(solInfo.LogLikelihood - _baselineLogLikelihood) * 2;
                // The baseline holds one variable, the main-effects column, so subtracting one
                // leaves the interaction columns; e.g. 3 interaction columns give 3 degrees of
                // freedom.
                int iDof = provider.VariableCount - 1;
                double pValue = StatisticalFunctions.ChiSquaredC(chiSquared, iDof);
                ReportGridData reportGrid = new ReportGridData();
                CbcLatentClassReportGenerator.GenerateLogit(result.Model, reportGrid, _latentClassSettings, false, false, true);

                return new CbcInteractionReportItem()
                {
                    Title = sTitle,
                    ParameterCount = provider.VariableCount,
                    LogLikelihood = solInfo.LogLikelihood,
                    ChiSquared = chiSquared,
                    PValue = pValue,
                    PercentCertainty = solInfo.PctCert - _baselinePctCert,
                    Report = reportGrid
                };
            }

            // Failure path: same title as the success path, with double.Epsilon in every
            // statistic.
            string sTitle0 = "Main Effects + " + _attributeModel[iAtt1].Label + " x " + _attributeModel[iAtt2].Label;
            ReportGridData reportGrid0 = new ReportGridData();
            CbcLatentClassReportGenerator.GenerateLogit(result.Model, reportGrid0, _latentClassSettings, false, false, true);
            CbcInteractionReportItem reportItem0 = new CbcInteractionReportItem()
            {
                Title = sTitle0,
                ParameterCount = provider.VariableCount,
                LogLikelihood = double.Epsilon,
                ChiSquared = double.Epsilon,
                PValue = double.Epsilon,
                PercentCertainty = double.Epsilon,
                Report = reportGrid0
            };
            return reportItem0;
        }

        /// <summary>
        /// Walks the attributes in model order, consuming each attribute's coded parameter count
        /// from the solution vector. The two requested attributes' slices are copied out, and every
        /// entry after the main effects becomes the interaction array. Example: counts 3, 2, 4 with
        /// the pair (0,2) give att1 = entries 0–2, skip 3–4, att2 = entries 5–8, and the rest are
        /// interactions. It throws a bare Exception when called for the baseline.
        /// </summary>
        private void ParseEffects(double[] adUtilities, int iAtt1, int iAtt2, ref double[]? adAtt1Utils, ref double[]? adAtt2Utils, ref double[]? adInteractions)
        {
            if (iAtt1 == -1 && iAtt2 == -1)
            {
                throw new Exception();
            }

            int iUtilityIndex = 0;

            for (int iAtt = 0; iAtt < _attributeModel.Count; iAtt++)
            {
                if (iAtt == iAtt1)
                {

                    adAtt1Utils = new double[_attributeModel.GetCodedParameterCount(iAtt)];
                    for (int i = 0; i < adAtt1Utils.Length; i++)
                    {
                        adAtt1Utils[i] = adUtilities[iUtilityIndex++];
                    }
                }
                else if (iAtt == iAtt2)
                {
                    adAtt2Utils = new double[_attributeModel.GetCodedParameterCount(iAtt)];
                    for (int i = 0; i < adAtt2Utils.Length; i++)
                    {
                        adAtt2Utils[i] = adUtilities[iUtilityIndex++];
                    }
                }
                else
                {
                    // Attributes outside the pair are skipped, but their parameters still advance
                    // the index so later slices line up.
                    iUtilityIndex += _attributeModel.GetCodedParameterCount(iAtt);
                }
            }

            // Every entry left after the main effects goes into the interaction array, in the
            // order the estimation produced them.
            List<double> adInter = new List<double>();
            while (iUtilityIndex < adUtilities.Length)
            {
                adInter.Add(adUtilities[iUtilityIndex++]);
            }

            adInteractions = adInter.ToArray();
        }

        /// <summary>
        /// Builds a new attribute model for the utility-provider path: one linear "Main Effects"
        /// attribute and, when a pair is given, one linear attribute per interaction column. A
        /// part-worth (NORMAL) attribute contributes all but its last level label, and any other
        /// coding contributes its own label. Example: 4 levels crossed with a linear attribute give
        /// 3 columns named "level x label".
        /// </summary>
        private IAttributeModel GenerateAttributeTable(int iAtt1 = -1, int iAtt2 = -1)
        {
            var attributemodel = new AttributeModel()
                                    {
                                        new Attribute("Main Effects", AttributeRankOrder.Prefers_Low_to_High, false, BRASATEC.Data.Abstractions.VariableType.Independent_Scalar)
                                    };

            // Every attribute in this table is linear, so each maps to exactly one column of the
            // coded data.
            attributemodel.AttributeCodingMethods[attributemodel.Count - 1] = AttributeCodingMethod.LINEAR;

            if (iAtt1 != -1 && iAtt2 != -1)
            {
                string[] adAtt1;
                if (_attributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.NORMAL)
                {
                    // Count - 1 labels match the Count - 1 columns CodeInteraction uses for a
                    // NORMAL attribute.
                    adAtt1 = _attributeModel[iAtt1].GetLevelLabels().Take(_attributeModel[iAtt1].Count - 1).ToArray();
                }
                else
                {
                    adAtt1 = new string[] { _attributeModel[iAtt1].Label };
                }

                string[] adAtt2;
                if (_attributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.NORMAL)
                {
                    adAtt2 = _attributeModel[iAtt2].GetLevelLabels().Take(_attributeModel[iAtt2].Count - 1).ToArray();
                }
                else
                {
                    adAtt2 = new string[] { _attributeModel[iAtt2].Label };
                }

                // The first attribute is the outer loop and the second the inner, the same order
                // CodeInteraction fills its columns.
                foreach (string att1 in adAtt1)
                {
                    foreach (string att2 in adAtt2)
                    {
                        attributemodel.Add(new Attribute(string.Format("{0} x {1}", att1, att2), AttributeRankOrder.Prefers_Low_to_High, false, BRASATEC.Data.Abstractions.VariableType.Independent_Scalar));
                        attributemodel.AttributeCodingMethods[attributemodel.Count - 1] = AttributeCodingMethod.LINEAR;
                    }
                }
            }

            return attributemodel;
        }

        /// <summary>
        /// Returns two lists with the same respondents at the same indices. The first holds full
        /// main-effects designs coded from the attribute model. The second holds clones whose task
        /// designs are replaced by one column of total utility per alternative, computed from each
        /// respondent's utilities fetched by ID.
        /// </summary>
        private async Task<(List<CbcBuildRespondent> lstMainEffects, List<CbcBuildRespondent> lstSingleEffect)> GenerateRespsWithMainEffectsAsync(CancellationToken cancellationToken)
        {
            // A none parameter is kept in the compressed utilities whenever the survey offers a
            // none option.
            bool bIncludeNone = _noneOption != CbcChoiceTaskNoneOption.NotAvailable;

            List<CbcBuildRespondent> lstMainEffects = new List<CbcBuildRespondent>();
            for (int iResp = 0; iResp < _respondents.Count; iResp++)
            {
                // Respondents with no coded tasks are dropped here, so both returned lists hold
                // only respondents that have tasks.
                CbcBuildRespondent bresp = _respondents[iResp].ToBuildResp(_attributeModel, null, _responseType, _noneOption);

                if (bresp.Tasks != null && bresp.Tasks.Length > 0)
                {
                    lstMainEffects.Add(bresp);
                }
            }

            List<CbcBuildRespondent> lstSingleEffect = new List<CbcBuildRespondent>();

            for (int iResp = 0; iResp < lstMainEffects.Count; iResp++)
            {
                CbcBuildRespondent bresp = lstMainEffects[iResp].Clone();

                // Fetches this respondent's utilities by ID and compresses them to the coding of
                // the attribute model so they can multiply the design directly.
                var adCompressed = EffectsCodingHelpers.Compress((await _utilityProvider.GetUtilitiesAsync(bresp.ID, cancellationToken).ConfigureAwait(false)).Utilities, _attributeModel, bIncludeNone);

                for (int iTask = 0; iTask < bresp.Tasks.Length; iTask++)
                {
                    var tsk = bresp.Tasks[iTask];

                    // Design times utilities gives one total utility per alternative row, e.g.
                    // rows [1,0,-1] and [0,1,1] with utilities [0.5,0.2,0.1] give 0.4 and 0.3.
                    var utilities = tsk.X.Multiply(adCompressed);
                    // Replaces the design with a rows-by-1 matrix, which the loop below fills with
                    // the row totals.
                    tsk.X = tsk.X.RowCount().AllocateMatrix<double>(1);
                    for (int iRow = 0; iRow < tsk.X.RowCount(); iRow++)
                    {
                        tsk.X[iRow][0] = utilities[iRow];
                    }

                }

                lstSingleEffect.Add(bresp);
            }

            return (lstMainEffects, lstSingleEffect);
        }

        /// <summary>
        /// Builds the interaction columns for one task from its main-effects design: one column per
        /// product of a parameter of the first attribute and a parameter of the second. A NORMAL
        /// attribute supplies Count - 1 parameters and any other coding supplies one, e.g. 4 levels
        /// and a linear attribute give 3 columns. The result has one row per alternative.
        /// </summary>
        private double[][] CodeInteraction(EffectsParameterIndexHelper indexhelper, CbcBuildRespondent.Task task, int iAtt1, int iAtt2)
        {
            int iLevels1 = 1;
            if (_attributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.NORMAL)
            {
                iLevels1 = _attributeModel[iAtt1].Count - 1;
            }

            int iLevels2 = 1;
            if (_attributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.NORMAL)
            {
                iLevels2 = _attributeModel[iAtt2].Count - 1;
            }

            // Rows match the task's alternatives, and columns are the product of the two parameter
            // counts.
            double[][] dblInteraction = task.X.RowCount().AllocateMatrix<double>(iLevels1 * iLevels2);

            // Column offsets of each attribute's first parameter in the main-effects design; the
            // attributes' own parameters follow from there.
            int iAtt1LevelOffset = indexhelper[iAtt1, 0];
            int iAtt2LevelOffset = indexhelper[iAtt2, 0];
            for (int j = 0; j < dblInteraction.RowCount(); j++)
            {
                for (int iAtt1Level = 0, i = 0; iAtt1Level < iLevels1; iAtt1Level++)
                {
                    for (int iAtt2Level = 0; iAtt2Level < iLevels2; iAtt2Level++, i++)
                    {
                        // Each entry multiplies the two coded values in the same row, e.g. 1 * -1
                        // gives -1; the column index i runs through the second attribute's
                        // parameters within each parameter of the first.
                        dblInteraction[j][i] = task.X[j][iAtt1LevelOffset + iAtt1Level] * task.X[j][iAtt2LevelOffset + iAtt2Level];
                    }
                }
            }

            return dblInteraction;
        }
    }
}
