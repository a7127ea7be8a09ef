using BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions;
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Acbc.LatentClass;
using BRASATEC.Analysis.Acbc.LatentClass.Core;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.VariableCoding.Core;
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
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Analysis.Acbc.InteractionSearch.Core;

/// <summary>
/// Main effects and pairwise interactions effects search for ACBC.
/// </summary>
public class AcbcInteractionSearch
{
    private readonly IList<AcbcRespondent> _respondents;
    private readonly IAttributeModel _attributeModel;
    private readonly IList<AcbcOmittedLevelOption> _omittedLevels;
    private readonly int _summedAttribute;
    private readonly IUtilityProvider _utilityProvider;
    private readonly double _confidence;
    private readonly bool _includeScreenerParameter;
    /// <summary>
    /// These three are static, so every instance shares them, and each pair model compares against
    /// whichever baseline ran most recently. The baseline must run before any pair model reads
    /// them.
    /// </summary>
    private static int _numBaselineVariables;
    /// <summary>
    /// This is the main-effects log-likelihood that each pair model is measured against in the
    /// chi-square test.
    /// </summary>
    private static double _baselineLogLikelihood;
    /// <summary>
    /// This is the main-effects percent certainty, and each pair's reported certainty is its own
    /// value minus this one.
    /// </summary>
    private static double _baselinePctCert;

    /// <summary>
    /// Initializes a new instance of the <see cref="AcbcInteractionSearch"/> class.
    /// </summary>
    /// <param name="respondents">Participant level data.</param>
    /// <param name="attributeModel">Attribute coding and interactions specification.</param>
    /// <param name="omittedlevels">Omitted level option by attribute.</param>
    /// <param name="summedAttribute">The index of the summed price attribute, or -1 for none.</param>
    /// <param name="confidence">The percent certainyty threshold for significance (if 0, all interactions are deemed significant)</param>
    /// <param name="utilityProvider">(Optional) Data provider for utilities, needed for Build With Main Effects estimation method.</param>
    public AcbcInteractionSearch(IList<AcbcRespondent> respondents, IAttributeModel attributeModel, IList<AcbcOmittedLevelOption> omittedlevels, int summedAttribute,
        IUtilityProvider utilityProvider, double confidence)
    {
        _respondents = respondents;
        _attributeModel = attributeModel;
        _omittedLevels = omittedlevels;
        _summedAttribute = summedAttribute;
        _utilityProvider = utilityProvider;
        _confidence = confidence;
        // The screener parameter is added for every respondent as soon as any single respondent
        // has a screener task.
        _includeScreenerParameter = _respondents.Any(r => r.Tasks.Any(t => t.Type == AcbcTaskType.Screener));
    }

    /// <summary>
    /// Performs the Main Effects and Interactions Search method for Choice-Based Conjoint (asynchronous).
    /// </summary>
    /// <param name="progress">A callback function to report progress</param>
    /// <param name="cancellationToken">Optional. A cancellation token for this method to check</param>
    /// <returns>The results</returns>
    public async Task<OperationResult<AcbcInteractionSearchResults>> SearchAsync(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
    {
        //Create a vehicle for each report table and chart that will be returned
        var reports = new List<AcbcInteractionReportItem>();
        var charts = new List<AcbcInteractionSearchChart>();

        try
        {
            //Calculate how many models to run
            double modelCount = _attributeModel.Count * (_attributeModel.Count - 1) / 2 + 1;
            // The progress fraction is computed as completedModels / modelCount. Because
            // modelCount is a double, this never truncates to 0.
            int completedModels = 0;

            //This model is used in all other methods that do not use utilities; skip if using utils.
            if (_utilityProvider == null)
            {
                //Run the main effects model with no interaction
                progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running Main Effects model...", null));

                // The baseline has to run first, because it sets the static baseline
                // log-likelihood, certainty and variable count that every pair model uses.
                var (report, chart) = RunScenario(cancellationToken);

                //If the results has a value, add the report to the list
                if (report != null) reports.Add(report);
                //If the results has a chart, add the chart to the list
                if (chart != null) charts.Add(chart);

                // Cancellation only stops the loops below. A cancelled search that throws nothing
                // still returns Success with the reports gathered so far.
                Interlocked.Increment(ref completedModels);

                //yield temporarily to allow UI to update, otherwise the progress status will hang until completed for the first model
                await Task.Delay(1).ConfigureAwait(false);
                // For every unique pair of attributes
                for (var att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; att1++)
                {
                    // att2 always starts above att1, so each unordered pair runs exactly once and
                    // no attribute is ever paired with itself.
                    for (var att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; att2++)
                    {
                        progress?.Report(new ProgressUpdate(completedModels / modelCount,
                            $"Running model for {_attributeModel[att1].Label} x {_attributeModel[att2].Label}...", null));

                        (report, chart) = RunScenario(cancellationToken, att1, att2);
                        if (report != null)
                            reports.Add(report);
                        if (chart != null)
                            charts.Add(chart);

                        Interlocked.Increment(ref completedModels);

                        //yield temporarily to allow UI to update, otherwise the progress status will hang until completed for the first model
                        await Task.Delay(1).ConfigureAwait(false);
                    }
                }
            }
            else //use preference share utilities
            {
                //Main Effects is the first row in the output table
                //If interactions are already specified, we'll need to exclude those from the baseline model
                while (_attributeModel.Interactions.Count > 0)
                    _attributeModel.Interactions.RemoveAt(0);


                // The first list holds the fully coded respondents. The second holds the same
                // respondents with X collapsed to one predicted-utility column. Both lists are in
                // the same order, and the pair models index them together by position.
                var (lstBaselineResps, lstSingleEffect) = await GenerateRespsWithMainEffectsAsync(_utilityProvider, cancellationToken)
                    .ConfigureAwait(false);

                //Generate the attribute table
                var attributeTable = GenerateAttributeTable(_attributeModel);
                // The omitted-level array is left at default values, one entry per attribute in
                // the collapsed table.
                var lstDp = new LogitDataProvider(lstSingleEffect, false, attributeTable, new AcbcOmittedLevelOption[attributeTable.Count]);

                //Run the main effects model with no interaction
                progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running Main Effects model...", null));

                var rgrid = new ReportGridData();

                // In this path the baseline is a single-column model, so its parameter count is 1,
                // or the number of columns produced by GenerateAttributeTable.
                OperationResult<AcbcLogitResults> results = new AcbcLogit(lstDp).Estimate(null, cancellationToken, rgrid);

                //Check status
                if (results.Status == OperationResultStatus.Success)
                {
                    //Format title
                    var title = $"Main Effects";
                    _baselineLogLikelihood = results.Model.LogLikelihood;
                    _baselinePctCert = results.Model.PercentCertainty;

                    var rpt = new AcbcInteractionReportItem()
                    {
                        Title = title,
                        ParameterCount = lstDp.NumVariables,
                        LogLikelihood = _baselineLogLikelihood,
                        ChiSquared = double.Epsilon,
                        PValue = double.Epsilon,
                        PercentCertainty = double.Epsilon,
                        Report = rgrid
                    };

                    //Assign the report and chart to the return object
                    reports.Add(rpt);
                }
                else
                {
                    var title = $"Main Effects";

                    var rpt = new AcbcInteractionReportItem()
                    {
                        Title = title,
                        ParameterCount = lstDp.NumVariables,
                        LogLikelihood = double.Epsilon,
                        ChiSquared = double.Epsilon,
                        PValue = double.Epsilon,
                        PercentCertainty = double.Epsilon,
                        Report = rgrid
                    };

                    reports.Add(rpt);
                }

                Interlocked.Increment(ref completedModels);

                //yield temporarily to allow UI to update, otherwise the progress status will hang until completed for the first model
                await Task.Delay(1).ConfigureAwait(false);
                // For every unique pair of attributes
                for (var att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; att1++)
                {
                    for (var att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; att2++)
                    {
                        progress?.Report(new ProgressUpdate(completedModels / modelCount,
                            $"Running model for {_attributeModel[att1].Label} x {_attributeModel[att2].Label}...", null));

                        // Pairs that are skipped return null and add no row, so the report count
                        // can be smaller than the model count.
                        var result = RunScenario(lstBaselineResps, lstSingleEffect, cancellationToken, att1, att2);

                        //Assign the report and chart to the return object
                        if (result != null)
                            reports.Add(result);

                        Interlocked.Increment(ref completedModels);

                        //yield temporarily to allow UI to update, otherwise the progress status will hang until completed for the first model
                        await Task.Delay(1).ConfigureAwait(false);
                    }
                }
            }

            var output = new AcbcInteractionSearchResults { Reports = reports.ToArray(), Charts = charts.ToArray() };

            return new OperationResult<AcbcInteractionSearchResults>(OperationResultStatus.Success, null, output);
        }
        catch (OperationCanceledException)
        {
            // OperationCanceledException is a realistic use case of task cancellation.
            return new OperationResult<AcbcInteractionSearchResults>(OperationResultStatus.Canceled, null, null);
        }
        catch (Exception ex)
        {
            return new OperationResult<AcbcInteractionSearchResults>(OperationResultStatus.Failure, ex.Message, null);
        }
    }

    private (AcbcInteractionReportItem, AcbcInteractionSearchChart) RunScenario(CancellationToken cancellationToken, int iAtt1 = -1, int iAtt2 = -1)
    {
        var rgrid = new ReportGridData();

        //Define if this is the baseline model to produce
        var isBaseline = iAtt1 == -1 && iAtt2 == -1;

        //Main Effects is the first row in the output table
        //If interactions are already specified, we'll need to exclude those from the main effects model
        while (_attributeModel.Interactions.Count > 0)
            _attributeModel.Interactions.RemoveAt(0);

        if (!isBaseline)
        {
            //Add in the additional interaction term
            _attributeModel.Interactions.Add(new AttributeInteraction(iAtt1, iAtt2));

            var att1CMethod = _attributeModel.AttributeCodingMethods[iAtt1];
            var att2CMethod = _attributeModel.AttributeCodingMethods[iAtt2];

            //Skip attributes without coding
            if (att1CMethod == AttributeCodingMethod.Excluded || att2CMethod == AttributeCodingMethod.Excluded)
            {
                //Don't want to run these models so return null
                return (null, null);
            }

            //Skip piecewise vs diff coded
            if (att1CMethod == AttributeCodingMethod.Piecewise || att2CMethod == AttributeCodingMethod.Piecewise)
            {
                //Don't want to run these models so return null
                return (null, null);
            }
        }

        var lstResps = new List<AcbcBuildRespondent>();
        for (var r = 0; r < _respondents.Count; r++)
        {
            // ToBuildResp takes this argument by ref, so a fresh local is needed for each
            // respondent.
            var includePriorSurveyData = string.Empty;
            var buildResp = _respondents[r].ToBuildResp(
                _attributeModel, _omittedLevels, VariableCodingMethod.CategoricalDummyLastOmitted, _summedAttribute,
                null, 1.0, _includeScreenerParameter, AcbcEstimationMethod.Logit, ref includePriorSurveyData);

            //Skip respondent if the resp has no data
            if (buildResp.Tasks == null || buildResp.Tasks.Length == 0)
                continue;

            lstResps.Add(buildResp);
        }

        var parentProvider = new LogitDataProvider(lstResps, _includeScreenerParameter, _attributeModel, _omittedLevels);

        if (isBaseline)
        {
            // This count is the degrees-of-freedom reference, and each pair's df is its own count
            // minus this one.
            _numBaselineVariables = parentProvider.NumVariables;
        }

        OperationResult<AcbcLogitResults> results = new AcbcLogit(parentProvider).Estimate(null, cancellationToken, rgrid);

        //Check status
        if (results.Status == OperationResultStatus.Success)
        {
            //Format title
            var title = $"Main Effects";

            if (isBaseline)
            {
                _baselineLogLikelihood = results.Model.LogLikelihood;
                _baselinePctCert = results.Model.PercentCertainty;
            }
            else
            {
                title = $"+ {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";
            }

            //create chart result, if available
            AcbcInteractionSearchChart chart = null;

            var dChi = double.Epsilon;
            var dDeltaLL = double.Epsilon;
            var deltaCert = double.Epsilon;

            if (!isBaseline)
            {
                // This is the likelihood-ratio statistic, 2*|LLpair - LLbase|. For example, a
                // baseline of -1000 and a pair of -990 give 20.
                dDeltaLL = Math.Abs(results.Model.LogLikelihood - _baselineLogLikelihood) * 2;
                // The df equals the number of added interaction columns. For example, a 3-level
                // dummy crossed with a 4-level dummy adds 2*3 = 6, and a linear attribute crossed
                // with a linear attribute adds 1.
                var chiDf = parentProvider.NumVariables - _numBaselineVariables;
                dChi = StatisticalFunctions.ChiSquaredC(dDeltaLL, chiDf);

                deltaCert = results.Model.PercentCertainty - _baselinePctCert;

                // A pair is charted only when its value from ChiSquaredC is at or below
                // _confidence. If _confidence is 0, every pair is charted.
                if (_confidence == 0 || dChi <= _confidence)
                {
                    chart = new AcbcInteractionSearchChart { PValue = dChi };

                    double[] att1Utils = null;
                    double[] att2Utils = null;
                    double[] interactionUtils = null;

                    // The utilities follow attribute order, and the interaction terms come last.
                    // ParseEffects depends on this layout.
                    ParseEffects(results.Model.Utilities, iAtt1, iAtt2, ref att1Utils, ref att2Utils, ref interactionUtils);

                    chart.Attribute1 = _attributeModel[iAtt1].Label;
                    chart.Levels1 = _attributeModel[iAtt1].GetLevelLabels().ToArray();

                    chart.Attribute2 = _attributeModel[iAtt2].Label;
                    chart.Levels2 = _attributeModel[iAtt2].GetLevelLabels().ToArray();

                    var att1_CMethod = _attributeModel.AttributeCodingMethods[iAtt1];
                    var att2_CMethod = _attributeModel.AttributeCodingMethods[iAtt2];

                    if (att1_CMethod == AttributeCodingMethod.PartWorth && att2_CMethod == AttributeCodingMethod.PartWorth)
                    {
                        chart.Effects = new double[att1Utils.Length, att2Utils.Length];

                        for (var i = 0; i < att1Utils.Length; i++)
                        {
                            for (var j = 0; j < att2Utils.Length; j++)
                            {
                                // The interaction index i*len2+j matches CodeInteraction's column
                                // order, which has att1 levels outer and att2 levels inner. For
                                // example, with 2 and 3 coded levels, (1,2) maps to column 5.
                                chart.Effects[i, j] = att1Utils[i] + att2Utils[j] + interactionUtils[i * att2Utils.Length + j];
                            }
                        }
                    }
                    // reference coding - linear
                    else if (att1_CMethod == AttributeCodingMethod.PartWorth)
                    {
                        // The columns cover all attribute-2 levels, because a linear term is
                        // evaluated at every level value, not just the coded ones.
                        chart.Effects = new double[att1Utils.Length, chart.Levels2.Length];

                        for (var i = 0; i < chart.Effects.RowCount(); i++)
                        {
                            for (var j = 0; j < chart.Effects.ColumnCount(); j++)
                            {
                                // The linear slope of attribute 2 is shifted per attribute-1 level
                                // by that level's interaction term, then multiplied by attribute
                                // 2's level value.
                                chart.Effects[i, j] = att1Utils[i] + (att2Utils[0] + interactionUtils[i]) * _attributeModel[iAtt2].GetLevelValue(j, att2_CMethod == AttributeCodingMethod.Linear);
                            }
                        }
                    }
                    // linear - reference
                    else if (att2_CMethod == AttributeCodingMethod.PartWorth)
                    {
                        chart.Effects = new double[chart.Levels1.Length, att2Utils.Length];

                        for (var i = 0; i < chart.Effects.RowCount(); i++)
                        {
                            var counter = 0;
                            for (var j = 0; j < chart.Effects.ColumnCount(); j++)
                            {
                                chart.Effects[i, j] = (att1Utils[0] + interactionUtils[counter++]) *
                                    _attributeModel[iAtt1].GetLevelValue(i, att1_CMethod == AttributeCodingMethod.Linear) + att2Utils[j];
                            }
                        }
                    }
                    //simply linear linear
                    else
                    {
                        // With two linear attributes there is one main slope each plus a single
                        // product term, so only index 0 of each array is used.
                        chart.Effects = new double[chart.Levels1.Length, chart.Levels2.Length];

                        for (var i = 0; i < chart.Effects.RowCount(); i++)
                        {
                            for (var j = 0; j < chart.Effects.ColumnCount(); j++)
                            {
                                chart.Effects[i, j] = att1Utils[0] * _attributeModel[iAtt1].GetLevelValue(i, att1_CMethod == AttributeCodingMethod.Linear) +
                                                      att2Utils[0] * _attributeModel[iAtt2].GetLevelValue(j, att2_CMethod == AttributeCodingMethod.Linear) +
                                                      interactionUtils[0] * _attributeModel[iAtt1].GetLevelValue(i, att1_CMethod == AttributeCodingMethod.Linear) *
                                                      _attributeModel[iAtt2].GetLevelValue(j, att2_CMethod == AttributeCodingMethod.Linear);
                            }
                        }
                    }
                }
            }

            return (new AcbcInteractionReportItem()
            {
                Title = title,
                ParameterCount = parentProvider.NumVariables,
                LogLikelihood = results.Model.LogLikelihood,
                ChiSquared = dDeltaLL,
                PValue = dChi,
                PercentCertainty = deltaCert,
                Report = rgrid
            }, chart);
        }

        //Format title
        var failedTitle = "Main Effects";

        if (isBaseline)
        {
            _baselineLogLikelihood = results.Model?.LogLikelihood ?? double.Epsilon;
            _baselinePctCert = results.Model?.PercentCertainty ?? double.Epsilon;
        }
        else
        {
            failedTitle = $"+ {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";
        }

        return (new AcbcInteractionReportItem()
        {
            Title = failedTitle,
            ParameterCount = parentProvider.NumVariables,
            LogLikelihood = double.Epsilon,
            ChiSquared = double.Epsilon,
            PValue = double.Epsilon,
            PercentCertainty = double.Epsilon,
            Report = rgrid
        }, null);
    }

    private AcbcInteractionReportItem RunScenario(List<AcbcBuildRespondent> lstMainEffects, List<AcbcBuildRespondent> lstSingleEffect, CancellationToken cancellationToken, int iAtt1, int iAtt2)
    {

        var att1CMethod = _attributeModel.AttributeCodingMethods[iAtt1];
        var att2CMethod = _attributeModel.AttributeCodingMethods[iAtt2];

        //Skip attributes without coding
        if (att1CMethod == AttributeCodingMethod.Excluded || att2CMethod == AttributeCodingMethod.Excluded)
        {
            //Don't want to run these models so return null
            return null;
        }

        //Skip piecewise vs diff coded
        if (att1CMethod == AttributeCodingMethod.Piecewise || att2CMethod == AttributeCodingMethod.Piecewise)
        {
            //Don't want to run these models so return null
            return null;
        }

        //Generate the attribute table
        var attributeTable = GenerateAttributeTable(_attributeModel, iAtt1, iAtt2);
        var rgrid = new ReportGridData();
        var indexHelper = new EffectsParameterIndexHelper(_attributeModel);

        //Update the cases with the tasks coded for interaction
        var lstNewResp = new List<AcbcBuildRespondent>();
        for (var r = 0; r < lstSingleEffect.Count; r++)
        {
            // The respondent is cloned so that appending interaction columns does not change the
            // shared single-effect list used by later pairs.
            var newResp = lstSingleEffect[r].Clone();

            //Skip respondent if the resp has no data
            if (newResp.Tasks == null || newResp.Tasks.Length == 0)
                continue;

            for (var t = 0; t < newResp.Tasks.Length; t++)
            {
                // X becomes the predicted-utility column followed by the interaction columns. The
                // interaction codes are taken from the fully coded task at the same index, because
                // CodeInteraction needs the original attribute columns.
                newResp.Tasks[t].X = newResp.Tasks[t].X.ConcatColumns(CodeInteraction(indexHelper, lstMainEffects[r].Tasks[t], iAtt1, iAtt2));
            }

            lstNewResp.Add(newResp);
        }

        // The table has one "Main Effects" column plus one column per interaction column, so it
        // matches the widths built by CodeInteraction.
        var lstDp = new LogitDataProvider(lstNewResp, false, attributeTable, new AcbcOmittedLevelOption[attributeTable.Count]);

        OperationResult<AcbcLogitResults> resultsSingle = new AcbcLogit(lstDp).Estimate(null, cancellationToken, rgrid);

        //Check status
        if (resultsSingle.Status == OperationResultStatus.Success)
        {
            //Format title
            var title = $"Main Effects";
            title += $"+ {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";

            var dLikeli = Math.Abs(resultsSingle.Model.LogLikelihood - _baselineLogLikelihood) * 2;
            // The df is the column count minus the single main-effects column. For example, 1 + 6
            // interaction columns give df 6.
            var chiDF = lstDp.NumVariables - 1;
            var dPVal = StatisticalFunctions.ChiSquaredC(dLikeli, chiDF);

            return new AcbcInteractionReportItem()
            {
                Title = title,
                ParameterCount = lstDp.NumVariables,
                LogLikelihood = resultsSingle.Model.LogLikelihood,
                ChiSquared = dLikeli,
                PValue = dPVal,
                PercentCertainty = resultsSingle.Model.PercentCertainty - _baselinePctCert,
                Report = rgrid
            };
        }

        //Format title
        var failedTitle = $"Main Effects";
        failedTitle += $"+ {_attributeModel[iAtt1].Label} x {_attributeModel[iAtt2].Label}";

        return new AcbcInteractionReportItem()
        {
            Title = failedTitle,
            ParameterCount = lstDp.NumVariables,
            LogLikelihood = double.Epsilon,
            ChiSquared = double.Epsilon,
            PValue = double.Epsilon,
            PercentCertainty = double.Epsilon,
            Report = rgrid
        };
    }

    private void ParseEffects(double[] adUtilities, int iAtt1, int iAtt2, ref double[] adAtt1Utils, ref double[] adAtt2Utils, ref double[] adInteractions)
    {
        if (iAtt1 == -1 && iAtt2 == -1)
        {
            // This method should only be called from runScenario with valid attributes specified; as part of debugging
            // put this exception here just in case we call this with wrong attributes.
            throw new Exception();
        }

        // The utilities are read in attribute order, with each attribute's coded parameters in a
        // contiguous block. Whatever remains after the last attribute is treated as interaction
        // terms.
        var iCounter = 0; //start at index 0, since the base model does not have summed price

        for (var i = 0; i < _attributeModel.Count; i++)
        {
            if (i == iAtt1)
            {
                adAtt1Utils = new double[_attributeModel.GetCodedParameterCount(i, VariableCodingMethod.CategoricalDummyLastOmitted, true)];
                for (var j = 0; j < adAtt1Utils.Length; j++)
                {
                    adAtt1Utils[j] = adUtilities[iCounter++];
                }
            }
            else if (i == iAtt2)
            {
                adAtt2Utils = new double[_attributeModel.GetCodedParameterCount(i, VariableCodingMethod.CategoricalDummyLastOmitted, true)];
                for (var j = 0; j < adAtt2Utils.Length; j++)
                {
                    adAtt2Utils[j] = adUtilities[iCounter++];
                }
            }
            else
            {
                // Attributes that are not in the pair are skipped by their coded width, which
                // keeps iCounter aligned with the next block.
                iCounter += _attributeModel.GetCodedParameterCount(i, VariableCodingMethod.CategoricalDummyLastOmitted, true);
            }
        }

        var lstInteractions = new List<double>();
        while (iCounter < adUtilities.Length)
            lstInteractions.Add(adUtilities[iCounter++]);
        adInteractions = lstInteractions.ToArray();
    }

    /// <summary>
    /// This builds a factor-only table for the collapsed estimation. It starts with one "Main
    /// Effects" column and, when a pair is given, adds one label per interaction column.
    /// </summary>
    private IAttributeModel GenerateAttributeTable(IAttributeModel originalmodel, int iAtt1 = -1, int iAtt2 = -1)
    {
        //Make a copy of the attribute table from the task set since it is by reference
        var attributeTable = new AttributeModel
        {
            new(label: "Main Effects", rankOrder: AttributeRankOrder.None, isPrice: false, variableDataType: VariableType.Nominal)
        };

        //Of type factor
        attributeTable.AttributeCodingMethods[attributeTable.Count - 1] = AttributeCodingMethod.UserSpecified;

        if (iAtt1 != -1 && iAtt2 != -1)
        {
            string[] iAtt1_levels;
            //Override the attribute in indexed location with new model with a null level
            if (originalmodel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.PartWorth)
                iAtt1_levels = originalmodel[iAtt1].GetLevelLabels().Take(originalmodel[iAtt1].Count - 1).ToArray();
            else
                iAtt1_levels = [originalmodel[iAtt1].Label];

            string[] iAtt2_levels;
            //Override the attribute in indexed location with new model with a null level
            if (originalmodel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.PartWorth)
                iAtt2_levels = originalmodel[iAtt2].GetLevelLabels().Take(originalmodel[iAtt2].Count - 1).ToArray();
            else
                iAtt2_levels = [originalmodel[iAtt2].Label];

            foreach (string att1Level in iAtt1_levels)
            {
                foreach (string att2Level in iAtt2_levels)
                {
                    attributeTable.Add(new Attribute(
                        label: $"{att1Level} x {att2Level}",
                        rankOrder: AttributeRankOrder.None,
                        isPrice: false,
                        variableDataType: VariableType.Nominal)
                    );

                    attributeTable.AttributeCodingMethods[attributeTable.Count - 1] = AttributeCodingMethod.UserSpecified;
                }
            }
        }

        return attributeTable;
    }

    /// <summary>
    /// This returns the coded respondents and a parallel list in which each task's X is reduced to
    /// one column holding the utility predicted from the supplied utilities.
    /// </summary>
    private async Task<(List<AcbcBuildRespondent>, List<AcbcBuildRespondent>)> GenerateRespsWithMainEffectsAsync(IUtilityProvider utils, CancellationToken cancellationToken)
    {
        var resps_w_maineffects = new List<AcbcBuildRespondent>();
        for (var r = 0; r < _respondents.Count; r++)
        {
            var includePriorSurveyData = string.Empty;
            var buildResp = _respondents[r].ToBuildResp(
                _attributeModel, _omittedLevels, VariableCodingMethod.CategoricalDummyLastOmitted, _summedAttribute,
                null, 1.0, _includeScreenerParameter, AcbcEstimationMethod.Logit, ref includePriorSurveyData);
            
            //Skip respondent if the resp has no data
            if (buildResp.Tasks == null || buildResp.Tasks.Length == 0)
                continue;

            resps_w_maineffects.Add(buildResp);
        }

        var lstFirstPassResps = new List<AcbcBuildRespondent>();

        foreach (var resp in resps_w_maineffects)
        {
            // The respondent is cloned because X is replaced below, and the unmodified coded
            // respondent must stay in the first list.
            var currentTask = resp.Clone();

            //Get the preference share utilities
            var prefShareUtils = await utils.GetUtilitiesAsync(currentTask.ID, cancellationToken).ConfigureAwait(false);

            //Create an array to mapping
            var dUtility = new double[currentTask.Tasks.First().X.ColumnCount()];
            double[] summedPriceValues = null;

            //Pull out indexes since some attribute coding methods have multiple different index versus by attribute
            var colIndex = 0;
            var summedPriceValuesIndex = 0;
            // valueIndex walks the coded columns of X. valueIndex2 walks the supplied utilities,
            // which hold one value per level. For example, a 4-level dummy uses 3 columns but 4
            // utilities.
            var valueIndex = 0;
            var valueIndex2 = 0;

            for (var a = 0; a < _attributeModel.Count; a++)
            {
                //This if/else only fills dUtility, which is the array of coded values
                //There is a later if/else that will do the underlying estimation
                if (_summedAttribute == a)
                {
                    colIndex = valueIndex2;
                    // The summed price slice is taken per level and is added separately below
                    // through the level-value mapping, not through dUtility.
                    summedPriceValuesIndex = valueIndex;

                    //asymmetrical coding so copy over the slice
                    summedPriceValues = prefShareUtils.Utilities.Subset(colIndex, _attributeModel[a].Count);

                    //Update for both array indexes
                    valueIndex2 += _attributeModel[a].Count;

                    switch (_attributeModel.AttributeCodingMethods[a])
                    {
                        case AttributeCodingMethod.PartWorth:
                        case AttributeCodingMethod.Piecewise:
                            valueIndex += _attributeModel[a].Count-1; //Coded levels are count minus 1; using index 1 here because we just want the number of coded values (A->B is 0->1 but 2 levels or count = 2)
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.LogLinear:
                            valueIndex++;
                            break;
                        // A None coding has no case here, so it advances neither index.
                        case AttributeCodingMethod.UserSpecified: //This should never happen
                            throw new Exception("Summed price cannot use this attribute coding in interaction search.");
                    }
                }
                else //Not a summed price attribute
                {
                    if (_attributeModel.AttributeCodingMethods[a] == AttributeCodingMethod.PartWorth)
                    {
                        for (var level = 0; level < _attributeModel[a].Count - 1; level++) //-1 because it's coded
                        {
                            dUtility[valueIndex++] = prefShareUtils.Utilities[valueIndex2++];
                        }

                        valueIndex2++; //Skip over the dummy coded 0
                    }
                    else if (_attributeModel.AttributeCodingMethods[a] == AttributeCodingMethod.Piecewise)
                    {
                        // Each piecewise column takes the slope between its two breakpoints, so
                        // the columns add up to the level utility.
                        var breakpoints = _attributeModel[a].GetLevelValues().Select(v => RescalePiecewiseTerm(a, v)).ToArray();
                        for (var level = 0; level < _attributeModel[a].Count - 1; level++)
                        {
                            dUtility[valueIndex++] = (prefShareUtils.Utilities[valueIndex2 + level + 1] - prefShareUtils.Utilities[valueIndex2 + level]) / (breakpoints[level + 1] - breakpoints[level]);
                        }

                        valueIndex2 += _attributeModel[a].Count;
                    }
                    else if (_attributeModel.AttributeCodingMethods[a] != AttributeCodingMethod.Excluded)
                    {
                        // Linear-type codings have one column and one supplied utility.
                        dUtility[valueIndex++] = prefShareUtils.Utilities[valueIndex2++];
                    }
                }
            }

            //Concatenate the screener parameter if needed
            if (_includeScreenerParameter)
                dUtility[dUtility.Length - 1] = prefShareUtils.Utilities.Last();

            // Should not encounter the case where this is false since we raise an error in 
            // the Analysis Mgr if _summedAttribute not equal -1 and the attribute toggled is not 
            // found in the set of attributes...leave the test since there is so much recoding here
            // and copying of order specified in the SummedCols array.  It would be a source of error to
            // attempt to make structural changes here, so resist the temptation...

            //Allocate the estimated value
            for (var t = 0; t < currentTask.Tasks.Length; t++)
            {
                // X times dUtility gives one predicted utility per row, which is one per
                // alternative.
                var dEstimated = LinearAlgebra.Multiply(currentTask.Tasks[t].X, dUtility);

                if (_summedAttribute != -1)
                {
                    switch (_attributeModel.AttributeCodingMethods[_summedAttribute])
                    {
                        case AttributeCodingMethod.Piecewise:
                            // Piecewise columns are summed to recover a single position on the
                            // rescaled level axis, which is then mapped back to a level utility.
                            var summedPriceValuesPiecewized = _attributeModel[_summedAttribute].GetLevelValues().Select(v => RescalePiecewiseTerm(_summedAttribute, v)).ToArray();
                            for (var i = 0; i < currentTask.Tasks[t].X.RowCount(); i++)
                            {
                                //Cumulative the codes
                                var dPWCode = ValueCodeMapping.ToCode(
                                    currentTask.Tasks[t].X[i].Subset(summedPriceValuesIndex, _attributeModel[_summedAttribute].Count - 1).Sum(),
                                    summedPriceValuesPiecewized);

                                dEstimated[i] += ValueCodeMapping.ToValue(dPWCode, summedPriceValues);
                            }

                            break;
                        case AttributeCodingMethod.Linear:
                            var summedPriceValuesLinear = _attributeModel[_summedAttribute].GetLevelValues().Select(v => CodeLinearLevel(_summedAttribute, v)).ToArray();
                            for (var i = 0; i < currentTask.Tasks[t].X.RowCount(); i++)
                            {
                                var dLinCode = ValueCodeMapping.ToCode(currentTask.Tasks[t].X[i][summedPriceValuesIndex], summedPriceValuesLinear);
                                dEstimated[i] += ValueCodeMapping.ToValue(dLinCode, summedPriceValues);
                            }

                            break;
                        case AttributeCodingMethod.LogLinear:
                            var summedPriceValuesLogLinear = _attributeModel[_summedAttribute].GetLevelValues().Select(v => CodeLogLinearLevel(_summedAttribute, v)).ToArray();
                            for (var i = 0; i < currentTask.Tasks[t].X.RowCount(); i++)
                            {
                                var dLogLinCode = ValueCodeMapping.ToCode(currentTask.Tasks[t].X[i][summedPriceValuesIndex], summedPriceValuesLogLinear);
                                dEstimated[i] += ValueCodeMapping.ToValue(dLogLinCode, summedPriceValues);
                            }

                            break;
                    }
                }
                //Update the task with the estimated value
                currentTask.Tasks[t].X = MatrixExtensions.AllocateMatrix<double>(currentTask.Tasks[t].X.RowCount(), 1);

                for (var r = 0; r < currentTask.Tasks[t].X.RowCount(); r++)
                {
                    currentTask.Tasks[t].X[r][0] = dEstimated[r];
                }
            }

            //Keep the respondent with the utility estimated from the preference share utilities so the
            //main effects may be evaluated
            lstFirstPassResps.Add(currentTask);
        }

        return (resps_w_maineffects, lstFirstPassResps);
    }

    private double[][] CodeInteraction(EffectsParameterIndexHelper indexhelper, AcbcBuildRespondent.Task task, int iAtt1, int iAtt2)
    {
        var iAtt1levels = 1;
        var iAtt2levels = 1;
        // Use dummy coding for the interaction
        if (_attributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.PartWorth)
            iAtt1levels = _attributeModel[iAtt1].Count - 1;

        if (_attributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.PartWorth)
            iAtt2levels = _attributeModel[iAtt2].Count - 1;

        // The width is the product of the coded widths, with 1 for any non-dummy attribute. For
        // example, a 3-level dummy crossed with a 4-level dummy gives 2*3 = 6 columns.
        double[][] dTaskX = MatrixExtensions.AllocateMatrix<double>(task.X.RowCount(), iAtt1levels * iAtt2levels);

        var iFirstAtt1ParamIndx0 = indexhelper[iAtt1, 0];
        var iFirstAtt2ParamIndx0 = indexhelper[iAtt2, 0];
        for (var attRow = 0; attRow < dTaskX.RowCount(); attRow++)
        {
            var addcol = 0;
            for (var i = 0; i < iAtt1levels; i++)
            {
                for (var j = 0; j < iAtt2levels; j++)
                {
                    // Each column is the elementwise product of one attribute-1 column and one
                    // attribute-2 column in the same row.
                    dTaskX[attRow][addcol] = task.X[attRow][iFirstAtt1ParamIndx0 + i] *
                                                task.X[attRow][iFirstAtt2ParamIndx0 + j];
                    addcol++;
                }
            }
        }

        return dTaskX;
    }

    private double CodeLinearLevel(int att, double level)
    {
        //Handle the case where attribute value is zero
        if (level == 0) return 0;

        var value = level;
        var realMin = _attributeModel[att].GetLevelValues().Min();
        var realMax = _attributeModel[att].GetLevelValues().Max();

        if (value < realMin || value > realMax)
            throw new Exception($"There is an extrapolated value of {value:F2} for attribute {att + 1}.");

        // This maps [min,max] onto [-1,1]. For example, with levels from 10 to 30, a value of 20
        // gives 0 and 30 gives 1. If min equals max, the division is by zero.
        value = (2.0 * (value - realMin) / (realMax - realMin)) - 1.0;
        return value;
    }

    private double CodeLogLinearLevel(int att, double level)
    {
        //Handle the case where attribute value is zero
        if (level == 0) return 0;

        var value = level;
        var realMin = _attributeModel[att].GetLevelValues().Min();
        var realMax = _attributeModel[att].GetLevelValues().Max();
        // Logarithms need every value to be positive, and this check runs only after the zero
        // shortcut above.
        if (value <= 0 || realMin <= 0 || realMax <= 0)
            throw new Exception("A value specified for a log-linear attribute is less than or equal to zero, which cannot be evaluated.");

        if (value < realMin || value > realMax)
            throw new Exception($"There is an extrapolated value of {value:F2} for attribute {att + 1}.");

        // This centers on the log midpoint. For example, with min 10 and max 1000, a value of 100
        // gives log100 - (log1000+log10)/2 = 0.
        value = Math.Log(value) - (Math.Log(realMax) + Math.Log(realMin)) / 2.0;
        return value;
    }

    private double RescalePiecewiseTerm(int att, double value)
    {
        var k = _attributeModel[att].Count - 1.0;
        var realMin = _attributeModel[att].GetLevelValues().Min();
        var realMax = _attributeModel[att].GetLevelValues().Max();

        // This maps [min,max] onto [-k,k], where k = Count-1. For example, with 4 levels from 0 to
        // 30, a value of 10 gives 2*10*3/30 - 3 = -1.
        value = 2.0 * (value - realMin) * k / (realMax - realMin) - k;
        return value;
    }
}
