/*
 * Tests every pair of conjoint attributes for an interaction by comparing aggregate logit fits
 * against a main-effects baseline. Without individual utilities, each scenario rebuilds
 * effects-coded designs from the shared model: first the baseline, then the model with one pair's
 * interaction added. Each pair gets a likelihood-ratio chi-square test, and significant pairs also
 * get a utility chart. With individual utilities, each respondent's main effects are collapsed
 * into one fixed column per alternative, and each pair's fit adds only the interaction product
 * columns. Search sets the static fields that every scenario reads, and the baseline fit must run
 * before the pair fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// All state lives in static fields set by Search, so a second Search call replaces the
    /// settings and the baseline of the first.
    /// </summary>
    public static class InteractionSearch
    {
        /// <summary>
        /// Holds the caller's model object itself. The non-utility scenarios add and remove
        /// interactions on it, at most one at a time, at index 0.
        /// </summary>
        private static IAttributeModel _attributeModel = null;
        /// <summary>
        /// Indexed by attribute position; passed to ToBuildResp and to LogitDataProvider in the
        /// non-utility path.
        /// </summary>
        private static OmittedLevelOption[] _omittedLevels = null;
        /// <summary>
        /// True when any respondent has at least one screener task. In the non-utility path it adds
        /// one variable to each fit; in the utility path the screener utility is folded into the
        /// single fixed column.
        /// </summary>
        private static bool _includeScreenerParameter = false;
        /// <summary>
        /// Index of the summed attribute, or -1 for none. GenerateRespsWithMainEffects handles this
        /// attribute by level lookup, not by a coded column.
        /// </summary>
        private static int _summedAttribute = -1;
        /// <summary>
        /// Snapshot of the respondents taken by Search, so the caller's sequence is enumerated only
        /// once.
        /// </summary>
        private static List<Respondent> _resps = new List<Respondent>();

        /// <summary>
        /// Significance threshold: a pair gets a chart only when its p value is at most this value.
        /// </summary>
        private static double _confidence = 0.05;

        /// <summary>
        /// Variable count of the non-utility baseline fit; a pair's degrees of freedom are its own
        /// variable count minus this.
        /// </summary>
        private static int _numBaselineVariables = 0;
        /// <summary>
        /// Log-likelihood of the baseline fit. Each pair's statistic is 2 × |LL_pair − LL_base|;
        /// for example a base of −1000 and a pair of −990 give 20.
        /// </summary>
        private static double _baselineLogLikelihood = 0.0;
        /// <summary>
        /// PctCert of the baseline fit; each pair reports its own PctCert minus this value.
        /// </summary>
        private static double _baselinePctCert = 0.0;

        /// <summary>
        /// Runs the baseline and then every attribute pair, sending one report per fitted scenario
        /// (and charts for significant pairs) to progress. A non-null utils selects the
        /// fixed-utility path.
        /// </summary>
        public static void Search(
            IEnumerable<Respondent> respondents,
            IAttributeModel model,
            IEnumerable<OmittedLevelOption> omittedlevels,
            int summedattribute,
            IIndividualUtilities utils,
            double confidence,
            IInteractionSearchProgress progress)
        {
            _confidence = confidence;
            _attributeModel = model;
            // Materialized once because scenarios and the data provider read it by attribute index
            // many times.
            _omittedLevels = omittedlevels.ToArray();

            _summedAttribute = summedattribute;
            _resps = respondents.ToList();
            // Decided once for all scenarios, so every fit of one search uses the same parameter
            // layout.
            _includeScreenerParameter = _resps.Any(r => r.Tasks.Any(t => t.Type == TaskType.Screener));

            if (utils == null)
            {
                // The baseline must come first: it sets _baselineLogLikelihood, _baselinePctCert
                // and _numBaselineVariables, which every pair test reads.
                RunScenario(progress);
                // Visits each unordered pair once with c < i. With 4 attributes that is 6 pairs:
                // (0,1), (0,2), (0,3), (1,2), (1,3), (2,3). Cancellation is checked before every
                // pair.
                for (int c = 0; c < model.AttributeCount - 1 && !progress.CheckForCancel(); c++)
                {
                    for (int i = c + 1; i < model.AttributeCount && !progress.CheckForCancel(); i++)
                    {
                        RunScenario(progress, c, i);
                    }
                }
            }
            else
            {
                // Clears an interaction left at index 0 so the main-effects designs built next
                // contain no interaction columns.
                if (_attributeModel.InteractionCount > 0)
                {
                    _attributeModel.RemoveInteraction(0);
                }

                RespondentList<BuildRespondent> lstRespsWithMainEffects = null;
                RespondentList<BuildRespondent> lstSingleEffectResps = null;
                // The first list keeps the full effects-coded designs, which CodeInteraction
                // needs. The second holds the same respondents in the same order, with each task
                // reduced to one column of fixed utilities.
                GenerateRespsWithMainEffects(utils, out lstRespsWithMainEffects, out lstSingleEffectResps);

                // A one-attribute model whose single quantity column is the fixed main-effects
                // utility.
                IAttributeModel modelNoInteractions = GenerateAttributeTable(_attributeModel);

                // No screener parameter, and a new omitted-level array sized to the one-attribute
                // model, because the screener utility is already inside the fixed column.
                LogitDataProvider ds = new LogitDataProvider(lstSingleEffectResps, false, modelNoInteractions, new OmittedLevelOption[modelNoInteractions.AttributeCount]);
                ReportGridData maingrid = new ReportGridData();
                double[] effects = null;
                double[] pctcerts = null;
                Dictionary<string, double> assessments = null;
                string strChildRootLikelihood = string.Empty;

                // Fits the baseline on the one-column data. The effects, certainties and
                // assessments come back through the ref arguments.
                LogitResult code = Logit.Estimate(
                    ds,
                    LogitProgressAdapter.Create(progress),
                    maingrid,
                    ref effects,
                    ref pctcerts,
                    ref assessments,
                    ref strChildRootLikelihood);

                // The baseline fields change only on success. On failure they keep the values they
                // already had, and the pair tests below compare against those.
                if (code == LogitResult.SUCCESS)
                {
                    const string strLabel = "Main Effects";
                    _baselineLogLikelihood = assessments["LogLikelihood"];
                    _baselinePctCert = assessments["PctCert"];
                    // Report arguments are label, variable count, log-likelihood, chi-square, p
                    // value, PctCert change and grid. The baseline row carries zeros for the three
                    // test values.
                    progress.AddReport(strLabel, ds.NumVariables, _baselineLogLikelihood, 0, 0, 0, maingrid);
                }
                else
                {
                    const string strLabel = "Main Effects";
                    progress.AddReport(strLabel, ds.NumVariables, 0, 0, 0, 0, maingrid);
                }

                // Same pair order as the non-utility path, so reports come out in the same
                // sequence in both modes.
                for (int c = 0; c < model.AttributeCount - 1 && !progress.CheckForCancel(); c++)
                {
                    for (int i = c + 1; i < model.AttributeCount && !progress.CheckForCancel(); i++)
                    {
                        // Pairs involving excluded or piecewise-linear attributes are
                        // skipped inside this overload and produce no report.
                        RunScenario(lstRespsWithMainEffects, lstSingleEffectResps, utils, progress, c, i);
                    }
                }

                // Disposed only after the last pair, because every pair scenario reads both lists.
                lstRespsWithMainEffects.Dispose();
                lstSingleEffectResps.Dispose();
            }
        }

        /// <summary>
        /// Fits one scenario by rebuilding designs from the shared model. With both indices at −1
        /// it is the baseline; otherwise the pair (iAtt1, iAtt2) is added as the model's only
        /// interaction.
        /// </summary>
        private static void RunScenario(IInteractionSearchProgress progress, int iAtt1 = -1, int iAtt2 = -1)
        {
            ReportGridData data = new ReportGridData();
            bool bIsBaseScenario = iAtt1 == -1 && iAtt2 == -1;

            // Removes the previous pair's interaction so each fit carries at most one. A skipped
            // pair leaves its interaction on the model until this line runs again.
            if (_attributeModel.InteractionCount > 0)
            {
                _attributeModel.RemoveInteraction(0);
            }

            if (!bIsBaseScenario)
            {
                // The interaction is added before the coding checks, so the model holds this pair
                // even when the scenario returns without fitting.
                _attributeModel.AddInteraction(iAtt1, iAtt2);
                var method1 = _attributeModel.GetAttributeCodingMethod(iAtt1);
                var method2 = _attributeModel.GetAttributeCodingMethod(iAtt2);
                // Pairs with an excluded or piecewise-linear attribute are dropped with no report
                // and no chart.
                if (method1 == AttributeCodingMethod.Excluded || method2 == AttributeCodingMethod.Excluded)
                {
                    return;
                }
                if (method1 == AttributeCodingMethod.PiecewiseLinear || method2 == AttributeCodingMethod.PiecewiseLinear)
                {
                    return;
                }
            }

            // Designs are rebuilt for every scenario because the model's columns change with the
            // interaction being tested.
            using (var resps = new RespondentList<BuildRespondent>())
            {
                using (var writer = resps.GetWriter())
                    foreach (var r in _resps)
                    {
                        string strWarning = string.Empty;
                        // Codes the respondent against the current model, with effects coding for
                        // a logit fit. The interaction columns come from the model itself.
                        var buildr = r.ToBuildResp(
                            _attributeModel,
                            _omittedLevels,
                            VariableCodingMethod.EffectsCoded,
                            _summedAttribute,
                            null,
                            1.0f,
                            _includeScreenerParameter,
                            EstimationMethod.Logit,
                            ref strWarning);
                        // Respondents whose build yields no tasks are left out, so the fit can
                        // cover fewer respondents than _resps.
                        if (buildr.Tasks != null && 0 < buildr.Tasks.Length)
                        {
                            writer.Add(buildr);
                        }
                    }

                // The provider works out NumVariables from the model, which now includes any
                // interaction parameters.
                LogitDataProvider ds = new LogitDataProvider(resps, _includeScreenerParameter, _attributeModel, _omittedLevels);

                if (bIsBaseScenario)
                {
                    // Stored so that later pair fits can subtract it to get their degrees of
                    // freedom.
                    _numBaselineVariables = ds.NumVariables;
                }

                double[] effects = null;
                double[] pctcerts = null;
                Dictionary<string, double> assessments = null;
                string strChildRootLikelihood = string.Empty;

                LogitResult code = Logit.Estimate(
                    ds,
                    LogitProgressAdapter.Create(progress),
                    data,
                    ref effects,
                    ref pctcerts,
                    ref assessments,
                    ref strChildRootLikelihood);

                // On success the row gets real statistics; only a pair can also produce a chart.
                if (code == LogitResult.SUCCESS)
                {
                    string strInteractionName = "Main Effects";
                    if (bIsBaseScenario)
                    {
                        _baselineLogLikelihood = assessments["LogLikelihood"];
                        _baselinePctCert = assessments["PctCert"];
                    }
                    else
                    {
                        // Pair rows are labelled "+ A x B" from the attribute labels; the baseline
                        // keeps "Main Effects".
                        strInteractionName = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));
                    }

                    double p = 0.0;
                    double lhchi = 0.0;
                    double certchi = 0.0;
                    if (!bIsBaseScenario)
                    {
                        // Likelihood-ratio statistic against the baseline; the absolute value
                        // keeps it non-negative.
                        lhchi = Math.Abs(assessments["LogLikelihood"] - _baselineLogLikelihood) * 2.0;
                        // Degrees of freedom are the extra parameters the interaction brings to
                        // this fit, compared with the baseline fit.
                        int df = ds.NumVariables - _numBaselineVariables;
                        p = Statistics.ChiSquaredC(lhchi, df);
                        // A plain difference in PctCert from the baseline, not a test statistic.
                        certchi = assessments["PctCert"] - _baselinePctCert;

                        // The baseline never reaches here, and a pair reaches here only when p is
                        // at or below _confidence.
                        if (p <= _confidence)
                        {
                            InteractionSearchChart chart = new InteractionSearchChart
                            {
                                PValue = p
                            };

                            double[] effects1, effects2, int_effects;
                            // Splits the flat effects vector into both attributes' main effects
                            // and the trailing interaction terms.
                            ParseEffects(effects, iAtt1, iAtt2, out effects1, out effects2, out int_effects);

                            chart.Attribute1 = _attributeModel.GetAttributeLabel(iAtt1);
                            chart.Levels1 = _attributeModel.GetAttributeLevelLabels(iAtt1).ToArray();

                            chart.Attribute2 = _attributeModel.GetAttributeLabel(iAtt2);
                            chart.Levels2 = _attributeModel.GetAttributeLevelLabels(iAtt2).ToArray();

                            AttributeCodingMethod acm1 = _attributeModel.GetAttributeCodingMethod(iAtt1);
                            AttributeCodingMethod acm2 = _attributeModel.GetAttributeCodingMethod(iAtt2);
                            // The grid's layout depends on the two codings. A categorical
                            // attribute contributes one row or column per coded parameter. A
                            // non-categorical attribute contributes one per level, scaled by its
                            // level values.
                            if (acm1 == AttributeCodingMethod.Categorical
                                && acm2 == AttributeCodingMethod.Categorical)
                            {
                                // Each cell is main1 + main2 + interaction. The interaction index
                                // advances row-major, matching CodeInteraction's order. For two
                                // 3-level attributes the 2×2 grid uses int_effects[0..3] for cells
                                // (0,0), (0,1), (1,0), (1,1).
                                chart.Effects = new double[effects1.Length, effects2.Length];
                                int iAtt = 0;
                                int iInteract = 0;
                                for (; iAtt < effects1.Length; iAtt++)
                                {
                                    for (int iLevel2 = 0; iLevel2 < effects2.Length; iLevel2++)
                                    {
                                        chart.Effects[iAtt, iLevel2] = effects1[iAtt] + effects2[iLevel2] + int_effects[iInteract++];
                                    }
                                }
                            }
                            else if (acm1 == AttributeCodingMethod.Categorical)
                            {
                                // Categorical × non-categorical: each row of attribute 1 has its
                                // own slope for attribute 2, that is effects2[0] plus the row's
                                // interaction term. The slope is multiplied by each level value of
                                // attribute 2.
                                chart.Effects = new double[effects1.Length, chart.Levels2.Length];
                                int iInteract = 0;
                                for (int iAtt = 0; iAtt < chart.Effects.RowCount(); iAtt++)
                                {
                                    for (int iAtt3 = 0; iAtt3 < chart.Effects.ColumnCount(); iAtt3++)
                                    {
                                        chart.Effects[iAtt, iAtt3] =
                                            effects1[iAtt] + (effects2[0] + int_effects[iInteract]) * _attributeModel.GetAttributeLevelValue(iAtt2, iAtt3, acm2 == AttributeCodingMethod.LinearValues)
                                            ;
                                    }
                                    // One interaction term per categorical row, so the index
                                    // advances once per row, not per cell.
                                    iInteract++;
                                }
                            }
                            else if (acm2 == AttributeCodingMethod.Categorical)
                            {
                                // Mirror case: the interaction index restarts for every row, so
                                // each column uses its own term as an extra slope on attribute 1's
                                // level value.
                                chart.Effects = new double[chart.Levels1.Length, effects2.Length];
                                for (int iAtt = 0; iAtt < chart.Effects.RowCount(); iAtt++)
                                {
                                    int iInteract = 0;
                                    for (int iAtt3 = 0; iAtt3 < chart.Effects.ColumnCount(); iAtt3++)
                                    {
                                        chart.Effects[iAtt, iAtt3] =
                                            ((effects1[0] + int_effects[iInteract++]) * _attributeModel.GetAttributeLevelValue(iAtt1, iAtt, acm1 == AttributeCodingMethod.LinearValues)) + effects2[iAtt3]
                                            ;
                                    }
                                }
                            }
                            else
                            {
                                // No categorical, interaction. Only one parameter each
                                chart.Effects = new double[chart.Levels1.Length, chart.Levels2.Length];
                                // Each cell is b1·v1 + b2·v2 + b12·v1·v2, with a single
                                // coefficient for each attribute and one for their product.
                                for (int iAtt = 0; iAtt < chart.Effects.RowCount(); iAtt++)
                                {
                                    for (int iAtt3 = 0; iAtt3 < chart.Effects.ColumnCount(); iAtt3++)
                                    {
                                        chart.Effects[iAtt, iAtt3] =
                                            effects1[0] * _attributeModel.GetAttributeLevelValue(iAtt1, iAtt, acm1 == AttributeCodingMethod.LinearValues)
                                            + effects2[0] * _attributeModel.GetAttributeLevelValue(iAtt2, iAtt3, acm2 == AttributeCodingMethod.LinearValues)
                                            + int_effects[0] *
                                            _attributeModel.GetAttributeLevelValue(iAtt1, iAtt, acm1 == AttributeCodingMethod.LinearValues) *
                                            _attributeModel.GetAttributeLevelValue(iAtt2, iAtt3, acm2 == AttributeCodingMethod.LinearValues)
                                            ;
                                    }
                                }
                            }

                            // Only significant pairs send a chart; every successful fit still
                            // sends a report below.
                            progress.AddChart(chart);
                        }
                    }

                    // For the baseline, lhchi, p and certchi are still 0.
                    progress.AddReport(strInteractionName, ds.NumVariables, assessments["LogLikelihood"], lhchi, p, certchi, data);
                }
                else
                {
                    string strInteractionName = "Main Effects";
                    if (bIsBaseScenario)
                    {
                        // An ill-conditioned base fit still returns its statistics; a failed one
                        // returns none and leaves no usable baseline, so pair tests cannot pass.
                        _baselineLogLikelihood = assessments != null ? assessments["LogLikelihood"] : double.NaN;
                        _baselinePctCert = assessments != null ? assessments["PctCert"] : double.NaN;
                    }
                    else
                    {
                        strInteractionName = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));
                    }

                    // A failed fit still gets a row, with zeros for every statistic.
                    progress.AddReport(strInteractionName, ds.NumVariables, 0, 0, 0, 0, data);
                }
            }
        }

        /// <summary>
        /// Fixed-utility variant of a pair fit. It appends this pair's interaction columns to each
        /// respondent's single fixed-utility column and refits. Both lists are read at the same
        /// index, so they must hold the same respondents with the same tasks in the same order, as
        /// GenerateRespsWithMainEffects builds them.
        /// </summary>
        private static void RunScenario(
            RespondentList<BuildRespondent> lstMainEffects,
            RespondentList<BuildRespondent> lstSingleEffect,
            IIndividualUtilities utils,
            IInteractionSearchProgress progress,
            int iAtt1,
            int iAtt2)
        {
            // Same exclusions as the non-utility path; such pairs produce no report.
            var atMethod1 = _attributeModel.GetAttributeCodingMethod(iAtt1);
            var atMethod2 = _attributeModel.GetAttributeCodingMethod(iAtt2);
            if (atMethod1 == AttributeCodingMethod.Excluded || atMethod2 == AttributeCodingMethod.Excluded)
            {
                return;
            }
            if (atMethod1 == AttributeCodingMethod.PiecewiseLinear || atMethod2 == AttributeCodingMethod.PiecewiseLinear)
            {
                return;
            }

            // Column names and count for this fit: "Main Effects" followed by one attribute per
            // interaction product column.
            var modelInteract = GenerateAttributeTable(_attributeModel, iAtt1, iAtt2);
            ReportGridData data = new ReportGridData();
            // Maps an attribute and its parameter number to a column of the effects-coded design,
            // which CodeInteraction uses to find each attribute's first coded column.
            var indexhelper = new EffectsParameterIndexHelper(_attributeModel);

            using (var resps = new RespondentList<BuildRespondent>())
            {
                using (var writer = resps.GetWriter())
                    for (int iResp = 0; iResp < lstSingleEffect.Count; iResp++)
                    {
                        // Each pair starts from the one-column respondent and appends its own
                        // columns to this clone's tasks.
                        var buildr = lstSingleEffect[iResp].Clone();
                        if (buildr.Tasks != null && 0 < buildr.Tasks.Length)
                        {
                            for (int iTask = 0; iTask < buildr.Tasks.Length; iTask++)
                            {
                                // Products come from the full design in lstMainEffects, since the
                                // single-effect tasks no longer hold per-attribute columns.
                                buildr.Tasks[iTask].X = buildr.Tasks[iTask].X.ConcatColumns(
                                    CodeInteraction(indexhelper, lstMainEffects[iResp].Tasks[iTask], iAtt1, iAtt2));
                            }

                            writer.Add(buildr);
                        }
                    }

                // As with the baseline, there is no screener parameter, and the omitted-level
                // array is sized to this fit's model.
                LogitDataProvider ds = new LogitDataProvider(
                    resps,
                    false,
                    modelInteract,
                    new OmittedLevelOption[modelInteract.AttributeCount]);

                double[] effects = null;
                double[] pctcerts = null;
                Dictionary<string, double> assessments = null;
                string strChildRootLikelihood = string.Empty;

                LogitResult code = Logit.Estimate(
                    ds,
                    LogitProgressAdapter.Create(progress),
                    data,
                    ref effects,
                    ref pctcerts,
                    ref assessments,
                    ref strChildRootLikelihood);

                if (code == LogitResult.SUCCESS)
                {
                    string strInteractionName = "Main Effects";
                    strInteractionName = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));

                    double p = 0.0;
                    double lhchi = 0.0;
                    double certchi = 0.0;

                    // Compared with the baseline set in Search's fixed-utility branch.
                    lhchi = Math.Abs(assessments["LogLikelihood"] - _baselineLogLikelihood) * 2.0;
                    // Subtracting 1 takes off the baseline's single Main Effects column, leaving
                    // the interaction columns as the degrees of freedom.
                    int df = ds.NumVariables - 1;
                    p = Statistics.ChiSquaredC(lhchi, df);

                    // No chart is built in this path; the pair gets only its report row.
                    progress.AddReport(
                        strInteractionName,
                        ds.NumVariables,
                        assessments["LogLikelihood"],
                        lhchi,
                        p,
                        assessments["PctCert"] - _baselinePctCert,
                        data);
                }
                else
                {
                    string strInteractionName = "Main Effects";
                    strInteractionName = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));
                    progress.AddReport(strInteractionName, ds.NumVariables, 0, 0, 0, 0, data);
                }
            }
        }

        /// <summary>
        /// Walks the attributes in model order, taking each one's effects-coded parameter count
        /// from the flat vector. It keeps the slices for iAtt1 and iAtt2, and everything after the
        /// main effects is returned as interaction terms. For example, with counts 2, 1, 3 and pair
        /// (0,2) in a 12-long vector: att1 = [0..1], att2 = [3..5], interactions = [6..11].
        /// </summary>
        private static void ParseEffects(
            double[] adUtilities,
            int iAtt1,
            int iAtt2,
            out double[] adAtt1Utils,
            out double[] adAtt2Utils,
            out double[] adInteractions)
        {
            // Baseline indices carry no interaction to split, so the call is rejected.
            if (iAtt1 == -1 && iAtt2 == -1)
            {
                // Throw exception
                throw new Exception();
            }
            else
            {
                var iUtilCount = 0;

                adAtt1Utils = null;
                adAtt2Utils = null;
                for (int iAttr = 0; iAttr < _attributeModel.AttributeCount; iAttr++)
                {
                    if (iAttr == iAtt1)
                    {
                        // The same count function as the skip branch, so the cursor stays aligned
                        // with the estimated parameter order.
                        int iNumUtils = _attributeModel.GetCodedParameterCount(iAttr, VariableCodingMethod.EffectsCoded, true);
                        adAtt1Utils = new double[iNumUtils];

                        for (int iUtil = 0; iUtil < iNumUtils; iUtil++)
                        {
                            adAtt1Utils[iUtil] = adUtilities[iUtilCount++];
                        }
                    }
                    else if (iAttr == iAtt2)
                    {
                        int iNumUtils = _attributeModel.GetCodedParameterCount(iAttr, VariableCodingMethod.EffectsCoded, true);
                        adAtt2Utils = new double[iNumUtils];

                        for (int iUtil = 0; iUtil < iNumUtils; iUtil++)
                        {
                            adAtt2Utils[iUtil] = adUtilities[iUtilCount++];
                        }
                    }
                    else
                    {
                        iUtilCount += _attributeModel.GetCodedParameterCount(iAttr, VariableCodingMethod.EffectsCoded, true);
                    }
                }

                List<double> lstInteractions = new List<double>();
                // Whatever remains after the last attribute's parameters goes to the interaction
                // list.
                while (iUtilCount < adUtilities.Length)
                {
                    lstInteractions.Add(adUtilities[iUtilCount++]);
                }
                adInteractions = lstInteractions.ToArray();
            }
        }

        /// <summary>
        /// Builds the column model for fixed-utility fits: a "Main Effects" quantity attribute,
        /// plus one quantity attribute per interaction column for a pair. A categorical attribute
        /// gives its level labels except the last, matching its coded columns; any other coding
        /// gives one name, the attribute label. For levels A, B, C × "Price" this gives "A x Price"
        /// and "B x Price".
        /// </summary>
        private static IAttributeModel GenerateAttributeTable(IAttributeModel originalmodel, int iAtt1 = -1, int iAtt2 = -1)
        {
            AttributeModel ret = new AttributeModel();
            ret.AddAttribute("Main Effects", VariableDataType.Quantity, AttributeCodingMethod.UserSpecified);

            //don't need to produce and interaction terms for the main effects
            if (iAtt1 != -1 && iAtt2 != -1)
            {
                string[] att1Levels = null;
                if (originalmodel.GetAttributeCodingMethod(iAtt1) == AttributeCodingMethod.Categorical)
                {
                    att1Levels = originalmodel.GetAttributeLevelLabels(iAtt1).Take(originalmodel.GetAttributeLevelCount(iAtt1) - 1).ToArray();
                }
                else
                {
                    att1Levels = new string[] { originalmodel.GetAttributeLabel(iAtt1) };
                }

                string[] att2Levels = null;
                if (originalmodel.GetAttributeCodingMethod(iAtt2) == AttributeCodingMethod.Categorical)
                {
                    att2Levels = originalmodel.GetAttributeLevelLabels(iAtt2).Take(originalmodel.GetAttributeLevelCount(iAtt2) - 1).ToArray();
                }
                else
                {
                    att2Levels = new string[] { originalmodel.GetAttributeLabel(iAtt2) };
                }

                // Attribute 1 is the outer loop, attribute 2 the inner loop, the same order
                // CodeInteraction writes its product columns.
                foreach (string strLevel1 in att1Levels)
                {
                    foreach (string strLevel2 in att2Levels)
                    {
                        ret.AddAttribute(string.Format("{0} x {1}", strLevel1, strLevel2), VariableDataType.Quantity, AttributeCodingMethod.UserSpecified);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds the two aligned respondent lists for the fixed-utility path. The first holds
        /// effects-coded designs from the current model. The second clones each of these, maps the
        /// respondent's individual utilities onto the design columns, and replaces every task's X
        /// with one column of row utilities.
        /// </summary>
        private static void GenerateRespsWithMainEffects(IIndividualUtilities utils, out RespondentList<BuildRespondent> lstMainEffects, out RespondentList<BuildRespondent> lstSingleEffect)
        {
            lstMainEffects = new RespondentList<BuildRespondent>();
            using (var writer = lstMainEffects.GetWriter())
                for (int i = 0; i < _resps.Count; i++)
                {
                    string strWarning = string.Empty;
                    var buildr = _resps[i].ToBuildResp(
                        _attributeModel,
                        _omittedLevels,
                        VariableCodingMethod.EffectsCoded,
                        _summedAttribute,
                        null,
                        1.0f,
                        _includeScreenerParameter,
                        EstimationMethod.Logit,
                        ref strWarning);
                    // Respondents with no tasks are skipped here, so the second list, which is
                    // built from this one, stays aligned with it.
                    if (buildr.Tasks != null && 0 < buildr.Tasks.Length)
                    {
                        writer.Add(buildr);
                    }
                }

            lstSingleEffect = new RespondentList<BuildRespondent>();
            using (var writer = lstSingleEffect.GetWriter())
                for (int iResp = 0; iResp < lstMainEffects.Count; iResp++)
                {
                    var buildr = lstMainEffects[iResp].Clone();
                    // Individual utilities are looked up by respondent ID.
                    var resp = utils.GetRespondent(buildr.ID);
                    // One coefficient per design column; columns not filled below, such as the
                    // summed attribute's, stay 0 and add nothing to X·u.
                    double[] dsingleeffect = new double[buildr.Tasks.First().X.ColumnCount()];

                    //strip out interactions and keep only single effect utilities

                    double[] dSummedAttUtils = null;
                    int iTermIndex = 0;
                    int iEffectIndex = 0;

                    // Two cursors: iParamIdx walks resp.Utilities, which hold one value per level
                    // for categorical, piecewise and summed attributes and one value otherwise.
                    // iCodedIdx walks the design columns, which number L−1 for categorical and
                    // piecewise attributes and 1 for linear or log-linear ones.
                    var iParamIdx = 0;
                    var iCodedIdx = 0;
                    for (int i = 0; i < _attributeModel.AttributeCount; i++)
                    {
                        //also convert this attribute to linear values so we don't have to worry about changing levels during interaction search.
                        if (_summedAttribute == i)
                        {
                            // Records where the summed attribute starts in both layouts; its
                            // per-level utilities are added later by level lookup, not through
                            // coefficients.
                            iTermIndex = iParamIdx;
                            iEffectIndex = iCodedIdx;
                            dSummedAttUtils = resp.Utilities.Subset(iTermIndex, _attributeModel.GetAttributeLevelCount(i));
                            iParamIdx += _attributeModel.GetAttributeLevelCount(i);
                            switch (_attributeModel.GetAttributeCodingMethod(i))
                            {
                                case AttributeCodingMethod.Categorical:
                                case AttributeCodingMethod.PiecewiseLinear:
                                    // Only the design cursor depends on the coding; the utility
                                    // cursor always skips one value per level.
                                    iCodedIdx += _attributeModel.GetAttributeLevelCount(i) - 1;
                                    break;
                                case AttributeCodingMethod.LogLinear:
                                case AttributeCodingMethod.LinearValues:
                                    iCodedIdx++;
                                    break;
                                case AttributeCodingMethod.UserSpecified:
                                    // User-specified coding has no level mapping here, so the
                                    // search stops.
                                    throw new Exception("Summed price cannot use this attribute coding in interaction search.");
                            }
                        }
                        else if (_attributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Categorical)
                        {
                            // Takes the first L−1 level utilities as coefficients; for 4 levels
                            // that is indices p..p+2, and p+3 is skipped next.
                            for (int iLevel = 0; iLevel < _attributeModel.GetAttributeLevelCount(i) - 1; iLevel++)
                            {
                                dsingleeffect[iCodedIdx++] = resp.Utilities[iParamIdx++];
                            }

                            iParamIdx++;
                        }
                        else if (_attributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.PiecewiseLinear)
                        {
                            // Each piecewise column takes the slope between its two breakpoints,
                            // so the columns add up to the level utility.
                            double[] adBreakpoints = _attributeModel.GetAttributeLevelValues(i).Select(v => RescalePiecewiseTerm(i, v)).ToArray();
                            // For levels 10, 20, 30 the breakpoints rescale to −2, 0, 2, so
                            // utilities u0, u1, u2 give the slopes (u1−u0)/2 and (u2−u1)/2.
                            for (int iLevel = 0; iLevel < _attributeModel.GetAttributeLevelCount(i) - 1; iLevel++)
                            {
                                dsingleeffect[iCodedIdx++] = (resp.Utilities[iParamIdx + iLevel + 1] - resp.Utilities[iParamIdx + iLevel]) / (adBreakpoints[iLevel + 1] - adBreakpoints[iLevel]);
                            }

                            iParamIdx += _attributeModel.GetAttributeLevelCount(i);
                        }
                        else if (_attributeModel.GetAttributeCodingMethod(i) != AttributeCodingMethod.Excluded)
                        {
                            // Any other included coding uses one utility as the coefficient of one
                            // column.
                            dsingleeffect[iCodedIdx++] = resp.Utilities[iParamIdx++];
                        }
                    }

                    if (_includeScreenerParameter)
                    {
                        // The screener utility is taken as the last utility and placed in the last
                        // design column.
                        dsingleeffect[dsingleeffect.Length - 1] = resp.Utilities.Last();
                    }

                    for (int iTask = 0; iTask < buildr.Tasks.Length; iTask++)
                    {
                        var t = buildr.Tasks[iTask];
                        // Row-by-row fixed utility of each alternative, before the summed
                        // attribute's part is added.
                        var oPrices = MatrixMath.Multiply(t.X, dsingleeffect);

                        if (_summedAttribute != -1)
                        //if the summed attribute != -1, then we need to sum the prices parameters for that attribute so the interaction search will predict the right price level
                        {
                            switch (_attributeModel.GetAttributeCodingMethod(_summedAttribute))
                            {
                                case AttributeCodingMethod.PiecewiseLinear:
                                    {
                                        // The summed attribute's piecewise columns add up to its
                                        // rescaled value. That value is matched against the
                                        // rescaled level values with ToLevelCode, and ToLevelValue
                                        // then turns the result into a utility from
                                        // dSummedAttUtils.
                                        double[] dEffectValues
                                            = (from double dValue in _attributeModel.GetAttributeLevelValues(_summedAttribute)
                                                        select RescalePiecewiseTerm(_summedAttribute, dValue))
                                                        .ToArray();

                                        for (int iRow = 0; iRow < t.X.RowCount(); iRow++)
                                        {
                                            double dTermSum = t.X[iRow].Subset(iEffectIndex, _attributeModel.GetAttributeLevelCount(_summedAttribute) - 1).Sum();
                                            double dTerm = dTermSum.ToLevelCode(dEffectValues);
                                            oPrices[iRow] += dTerm.ToLevelValue(dSummedAttUtils);
                                        }
                                    }
                                    break;
                                case AttributeCodingMethod.LinearValues:
                                    {
                                        double[] dEffectValues
                                            = (from double dValue in _attributeModel.GetAttributeLevelValues(_summedAttribute)
                                                        select CodeLinearLevel(_summedAttribute, dValue))
                                                        .ToArray();
                                        for (int iRow = 0; iRow < t.X.RowCount(); iRow++)
                                        {
                                            // Same lookup for one linear column: the row's coded
                                            // value is matched against the levels coded by
                                            // CodeLinearLevel.
                                            double dTerm = t.X[iRow][iEffectIndex].ToLevelCode(dEffectValues);
                                            oPrices[iRow] += dTerm.ToLevelValue(dSummedAttUtils);
                                        }
                                    }
                                    break;
                                case AttributeCodingMethod.LogLinear:
                                    {
                                        double[] dEffectValues
                                            = (from double dValue in _attributeModel.GetAttributeLevelValues(_summedAttribute)
                                                        select CodeLogLinearLevel(_summedAttribute, dValue))
                                                        .ToArray();

                                        for (int iRow = 0; iRow < t.X.RowCount(); iRow++)
                                        {
                                            // Same lookup for one log-linear column, with levels
                                            // coded by CodeLogLinearLevel.
                                            double dTerm = t.X[iRow][iEffectIndex].ToLevelCode(dEffectValues);
                                            oPrices[iRow] += dTerm.ToLevelValue(dSummedAttUtils);
                                        }
                                    }
                                    break;
                            }
                        }

                        // Replaces the design with a single column, so the task now matches the
                        // one-attribute "Main Effects" model.
                        t.X = new double[t.X.RowCount()][];
                        for (int iRow = 0; iRow < t.X.RowCount(); iRow++)
                        {
                            t.X[iRow] = new double[1];
                            t.X[iRow][0] = oPrices[iRow];
                        }
                    }

                    writer.Add(buildr);
                }
        }

        /// <summary>
        /// Builds one product column for each pair of coded parameters of the two attributes, row
        /// by row, with attribute 1 in the outer loop. A 3-level categorical × linear pair gives
        /// two columns: x[a]·x[b] and x[a+1]·x[b].
        /// </summary>
        private static double[][] CodeInteraction(EffectsParameterIndexHelper indexhelper, BuildRespondent.Task task, int iAtt1, int iAtt2)
        {
            int att1parameters = 1;
            if (_attributeModel.GetAttributeCodingMethod(iAtt1) == AttributeCodingMethod.Categorical)
            {
                att1parameters = _attributeModel.GetAttributeLevelCount(iAtt1) - 1;
            }
            int att2parameters = 1;
            if (_attributeModel.GetAttributeCodingMethod(iAtt2) == AttributeCodingMethod.Categorical)
            {
                att2parameters = _attributeModel.GetAttributeLevelCount(iAtt2) - 1;
            }

            // The column count equals the number of interaction attributes that
            // GenerateAttributeTable names for the same pair.
            double[][] interaction = MatrixExtensions.AllocateMatrix<double>(task.X.RowCount(), att1parameters * att2parameters);

            // Each attribute's coded columns are contiguous from its first index, which is why
            // offsets are added to them.
            int att1idx = indexhelper[iAtt1, 0];
            int att2idx = indexhelper[iAtt2, 0];

            for (int i = 0; i < interaction.RowCount(); i++)
            {
                int j = 0;

                for (int iparam_att1 = 0; iparam_att1 < att1parameters; iparam_att1++)
                {
                    for (int iparam_att2 = 0; iparam_att2 < att2parameters; iparam_att2++)
                    {
                        interaction[i][j++] = task.X[i][att1idx + iparam_att1] * task.X[i][att2idx + iparam_att2];
                    }
                }
            }

            return interaction;
        }

        /// <summary>
        /// Maps a level value linearly onto [−1, 1] over the attribute's range, so with min 10 and
        /// max 30, 20 becomes 0 and 30 becomes 1. A value of 0 returns 0 before any range check.
        /// </summary>
        private static double CodeLinearLevel(int att, double level)
        {
            if (level == 0)
            {
                return 0;
            }

            double dLevel = level;

            int iLevels = _attributeModel.GetAttributeLevelCount(att);
            double dMin = _attributeModel.GetAttributeLevelValues(att).Min();
            double dMax = _attributeModel.GetAttributeLevelValues(att).Max();

            // Values outside the attribute's range are rejected; the message numbers attributes
            // from 1.
            if (dLevel < dMin || dLevel > dMax)
            {
                throw new Exception(string.Format("There is an extrapolated value of {0} for attribute {1}.", dLevel.ToString("F2"), att + 1));
            }

            dLevel = (2 * (dLevel - dMin) / (dMax - dMin))
                        - 1;
            return dLevel;
        }

        /// <summary>
        /// Codes a level as its log, centred on the midpoint of log(min) and log(max). With min 1
        /// and max 100, 10 codes to 0 and 100 to ln 10 ≈ 2.303. A value of 0 returns 0 before any
        /// check.
        /// </summary>
        private static double CodeLogLinearLevel(int att, double level)
        {
            if (level == 0)
            {
                return 0;
            }

            double dLevel = level;

            int iLevels = _attributeModel.GetAttributeLevelCount(att);
            double dMin = _attributeModel.GetAttributeLevelValues(att).Min();
            double dMax = _attributeModel.GetAttributeLevelValues(att).Max();

            // A log is taken of the level and of both range ends, so all three must be positive.
            if (dLevel <= 0 || dMin <= 0 || dMax <= 0)
            {
                throw new Exception("A value specified for a log-linear attribute is less than or equal to zero, which cannot be evaluated.");
            }

            if (dLevel < dMin || dLevel > dMax)
            {
                throw new Exception(string.Format("There is an extrapolated value of {0} for attribute {1}.", dLevel.ToString("F2"), att + 1));
            }

            dLevel = Math.Log(dLevel) - ((Math.Log(dMax) + Math.Log(dMin)) / 2.0);
            return dLevel;
        }

        /// <summary>
        /// Maps the attribute's range onto [−(L−1), L−1] for L levels, so 3 levels at 10, 20, 30
        /// become −2, 0, 2.
        /// </summary>
        private static double RescalePiecewiseTerm(int att, double value)
        {
            int iLevels = _attributeModel.GetAttributeLevelCount(att) - 1;
            double dMin = _attributeModel.GetAttributeLevelValues(att).Min();
            double dMax = _attributeModel.GetAttributeLevelValues(att).Max();
            return (2.0 * (value - dMin) * iLevels / (dMax - dMin)) - iLevels;
        }

        /// <summary>
        /// Splits a value into L−1 piecewise terms whose sum is its rescaled value. With
        /// breakpoints −2, 0, 2: a value of 1 gives terms 0 and 1, and −1 gives −1 and 0, since the
        /// loop stops once the value falls below a breakpoint.
        /// </summary>
        private static IEnumerable<double> CodePiecewiseTerms(int att, double value)
        {
            int iLevels = _attributeModel.GetAttributeLevelCount(att);

            double[] adLevelValues
                = (from double dValue in _attributeModel.GetAttributeLevelValues(att)
                   select RescalePiecewiseTerm(att, dValue))
                   .ToArray();

            double dLevel = RescalePiecewiseTerm(att, value);

            // Both range checks use rescaled values, but the first message reports the raw value
            // and minimum.
            if (dLevel < adLevelValues.Min())
            {
                throw new Exception(string.Format("A value of {0:F2} was specified for a piecewise attribute.  The minimum value is {1:F2}.", value,
                                                    _attributeModel.GetAttributeLevelValues(att).Min()));
            }

            if (dLevel > adLevelValues.Max())
            {
                throw new Exception(string.Format("There is an extrapolated value of {0} for attribute {1}.", dLevel.ToString("F2"), att + 1));
            }

            int iTerms = iLevels - 1;
            double[] adTerms = new double[iTerms];

            for (int iTerm = 0; iTerm < iTerms; iTerm++)
            {
                if (dLevel < adLevelValues[iTerm])
                {
                    break;
                }

                // The first term is not offset by its lower breakpoint, so values below the middle
                // breakpoint stay negative in term 0.
                adTerms[iTerm] = Math.Min(dLevel, adLevelValues[iTerm + 1]);
                if (iTerm > 0)
                {
                    adTerms[iTerm] -= adLevelValues[iTerm];
                }
            }

            return adTerms;
        }

        /// <summary>
        /// Supplies respondents, variable count and fixed fit settings to Logit.Estimate. It only
        /// references the respondent list; the caller's using block or Dispose call ends that
        /// list's life.
        /// </summary>
        private class LogitDataProvider : ILogitDataProvider, ILogitSettings
        {
            private RespondentList<BuildRespondent> _resps;

            public LogitDataProvider(
                RespondentList<BuildRespondent> resps,
                bool bIncludeScreener,
                IAttributeModel model,
                IEnumerable<OmittedLevelOption> omittedlevels)
            {
                _resps = resps;
                IncludeScreenerParameter = bIncludeScreener;
                AttributeModel = model;
                OmittedLevels = omittedlevels.ToArray();

                // Starts from the model's effects-coded parameter count. The count then gets one
                // extra variable per included attribute ranked least-to-most preferred whose worst
                // level is omitted, and one for the screener. Pair tests use the result as their
                // degrees of freedom.
                var iNumVars = AttributeModel.GetCodedParameterCount(VariableCodingMethod.EffectsCoded, false, false);

                //account for a worst level effect
                for (int i = 0; i < AttributeModel.AttributeCount; i++)
                {
                    if (AttributeModel.GetAttributeCodingMethod(i) != AttributeCodingMethod.Excluded
                        && AttributeModel.GetAttributeRankOrder(i) == AttributeRankOrder.LeastPreferredToMostPreferred
                        && OmittedLevels.ToArray()[i] == OmittedLevelOption.WorstLevelsOmitted)
                    {
                        iNumVars++;
                    }
                }

                if (bIncludeScreener)
                {
                    iNumVars++;
                }

                NumVariables = iNumVars;
            }

            #region ILogitDataProvider Members

            public IAttributeModel AttributeModel { get; }
            public IEnumerable<OmittedLevelOption> OmittedLevels { get; private set; }
            public int NumVariables { get; private set; }
            public bool IncludeScreenerParameter { get; private set; }

            public int SummedAttribute { get; private set; }

            public int NumRespondents
            {
                // Counts only the respondents that were written to the list, not those skipped for
                // lacking tasks.
                get { return _resps.Count; }
            }

            public BuildRespondent GetRespondent(int idx)
            {
                return _resps[idx];
            }

            #endregion ILogitDataProvider Members

            #region ILogitSettings Members

            /// <summary>
            /// Every fit uses the same settings: standard report detail, step 1.0, at most 100
            /// iterations, convergence limit 0.00001, and no constraints.
            /// </summary>
            public LogitReportDetail ReportDetail
            {
                get { return LogitReportDetail.Standard; }
            }

            public double StepValue
            {
                get { return 1.0; }
            }

            public int MaxIterations
            {
                get { return 100; }
            }

            public double ConvergenceLimit
            {
                get { return 0.00001; }
            }

            public IEnumerable<Constraint> Constraints
            {
                get { return null; }
            }

            #endregion ILogitSettings Members
        }

        /// <summary>
        /// Forwards the logit fitter's progress calls to the search's progress sink, so cancelling
        /// the search also stops a running fit.
        /// </summary>
        private class LogitProgressAdapter : ILogitProgress
        {
            private LogitProgressAdapter()
            {
            }

            public static LogitProgressAdapter Create(IInteractionSearchProgress progress)
            {
                // A new adapter wraps the same sink for every fit.
                return new LogitProgressAdapter { _progress = progress };
            }

            public void ShowProgress()
            {
                _progress.ShowProgress();
            }

            public void AddMessage(string strText, double dProgress)
            {
                _progress.AddMessage(strText, dProgress);
            }

            public bool CheckForCancel()
            {
                return _progress.CheckForCancel();
            }

            /// <summary>
            /// Does nothing, so successive fits never hide the search's progress display.
            /// </summary>
            public void HideProgress()
            {
            }

            private IInteractionSearchProgress _progress;
        }
    }
}
