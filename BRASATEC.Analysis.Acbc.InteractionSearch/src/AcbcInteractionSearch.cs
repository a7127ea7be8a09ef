/*
 * Tests each pair of attributes to see whether adding their interaction improves a logit fit over
 * a main-effects baseline, and reports a likelihood-ratio result per pair. When no utility
 * provider is given, every model is refit from scratch. The attribute model's Interactions list is
 * changed in place to hold the current pair, and significant pairs also get a chart grid of
 * combined effects. When a provider is given, each respondent's known utilities collapse each task
 * into one summed-utility column. Each pair model then fits that column plus the pair's product
 * columns. In both paths the main-effects run sets the baseline fields, and every pair comparison
 * reads them, so it must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Acbc.LatentClass;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Utilities.Abstractions;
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
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Analysis.Acbc.InteractionSearch
{
	/// <summary>
	/// Holds the inputs and the baseline statistics shared across the successive model fits of one
	/// search.
	/// </summary>
	public class AcbcInteractionSearch
	{
		#region Fields

		/// <summary>
		/// Source respondents. Each scenario codes them again into build respondents against the
		/// current attribute model.
		/// </summary>
		private readonly IList<AcbcRespondent> _respondents;
		private readonly IAttributeModel _attributeModel;
		/// <summary>
		/// Passed unchanged to ToBuildResp and LogitDataProvider in the path without a provider.
		/// </summary>
		private readonly IList<AcbcOmittedLevelOption> _omittedLevels;
		/// <summary>
		/// Index of the attribute treated as summed. -1 means none, because the code checks for
		/// that value before adding a summed contribution and no attribute index equals it.
		/// </summary>
		private readonly int _summedAttribute;
		/// <summary>
		/// Null selects the full-refit path in SearchAsync. Otherwise it supplies per-respondent
		/// utilities, which are used to build the single summed column.
		/// </summary>
		private readonly IUtilityProvider _utilityProvider;
		/// <summary>
		/// Threshold for the p-value: a pair gets a chart only when its p-value is at or below this
		/// value.
		/// </summary>
		private readonly double _confidence;

		/// <summary>
		/// True when any respondent has a screener task. It controls the screener parameter in
		/// ToBuildResp and LogitDataProvider, and whether the last utility slot is filled in
		/// GenerateRespsWithMainEffectsAsync.
		/// </summary>
		private readonly bool _includeScreenerParameter;

		/// <summary>
		/// The number of variables in the baseline model without potential interactions;
		/// </summary>
		private int _numBaselineVariables;

		/// <summary>
		/// Log likelihood for the baseline model.
		/// </summary>
		private double _baselineLogLikelihood;

		/// <summary>
		/// Percent Certainty for the baseline model.
		/// </summary>
		private double _baselinePctCert;

		#endregion

		#region Constructors

		public AcbcInteractionSearch(IList<AcbcRespondent> respondents, IAttributeModel attributeModel, IList<AcbcOmittedLevelOption> omittedLevels, int summedAttribute, IUtilityProvider utilityProvider, double confidence)
		{
			_respondents = respondents;
			_attributeModel = attributeModel;
			_omittedLevels = omittedLevels;
			_summedAttribute = summedAttribute;
			_utilityProvider = utilityProvider;
			_confidence = confidence;

			_includeScreenerParameter = _respondents.Any(r => r.Tasks.Any(t => t.Type == AcbcTaskType.Screener));
		}

		#endregion

		#region Methods

		/// <summary>
		/// Perform an interaction search
		/// </summary>
		public async Task<OperationResult<AcbcInteractionSearchResults>> SearchAsync(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
		{
			var reports = new List<AcbcInteractionReportItem>();
			var charts = new List<AcbcInteractionSearchChart>();

			// A cancellation exception becomes a Cancelled result and any other exception becomes
			// Fail with its message, so the method never throws to its caller.
			try
			{
				// Calculate percent progress
				var modelCount = _attributeModel.Count * (_attributeModel.Count - 1) / 2d + 1; // .5 * n(n-1) + 1 = number of models +1, +1 for main effects only
				// modelCount is one per unordered pair plus one for main effects. For example, 4
				// attributes give 4*3/2+1 = 7 models, and progress goes 0/7, 1/7, and so on. It is
				// a double, so the reported fraction is not truncated.
				var completedModels = 0;

				// Without a provider, each model is a full refit of the coded respondents. With a
				// provider, models fit the collapsed summed-utility column instead.
				if (_utilityProvider == null)
				{
					progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running Main Effects model...", null));

					// Main effects model
					var scenarioResults = RunScenario(cancellationToken);
					// Null items come from pairs skipped for their coding. The chart item is also
					// null for pairs that are not significant and for the main-effects run.
					if (scenarioResults.reportitem != null)
						reports.Add(scenarioResults.reportitem);
					if (scenarioResults.chartitem != null)
						charts.Add(scenarioResults.chartitem);

					Interlocked.Increment(ref completedModels);

					// Yielding between models lets the first await return control to the caller,
					// and the remaining models continue asynchronously after each yield.
					await Task.Yield();

					// Interaction models
					for (int att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; att1++)
					{
						// att2 always starts above att1, so each unordered pair is fitted once. A
						// cancel request just ends the loops, and the method returns Success with
						// the rows gathered so far unless the estimator throws first.
						for (int att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; att2++)
						{
							progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running model for " + _attributeModel[att1].Label + " x " + _attributeModel[att2].Label + "...", null));

							// This call rewrites _attributeModel.Interactions to hold only this
							// pair's interaction before coding respondents.
							scenarioResults = RunScenario(cancellationToken, att1, att2);
							if (scenarioResults.reportitem != null)
								reports.Add(scenarioResults.reportitem);
							if (scenarioResults.chartitem != null)
								charts.Add(scenarioResults.chartitem);

							Interlocked.Increment(ref completedModels);

							await Task.Yield();
						}
					}
				}
				else
				{
					// Drops the entry a previous RunScenario call leaves at index 0, so the
					// baseline respondents are coded from main effects only.
					if (_attributeModel.Interactions.Count > 0)
						_attributeModel.Interactions.RemoveAt(0);

					// Returns the fully coded respondents, which are needed for interaction
					// products, and clones of them reduced to one summed-utility column per task.
					var (lstBaselineResps, lstSingleEffect) = await GenerateRespsWithMainEffectsAsync(_utilityProvider, cancellationToken).ConfigureAwait(false);

					// The baseline table has a single Flag attribute for the summed column. The
					// omitted-level array has one default entry per attribute in that table.
					var attributeTableBaseline = GenerateAttributeTable(_attributeModel);
					var logitDataProviderBaseline = new LogitDataProvider(lstSingleEffect, false, attributeTableBaseline, new AcbcOmittedLevelOption[attributeTableBaseline.Count]);

					progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running Main Effects model...", null));

					var reportGrid = new ReportGridData();

					// With one design column, this estimate fits a single coefficient that scales
					// each alternative's summed utility.
					var mainEffects = new AcbcLogit(logitDataProviderBaseline).Estimate(null, cancellationToken, reportGrid);

					// Only a successful fit stores the baseline log likelihood and percent
					// certainty. On failure they keep their earlier values, which are zero on a
					// new instance.
					if (mainEffects.Status == OperationResultStatus.Success)
					{
						var title = "Main Effects";
						_baselineLogLikelihood = mainEffects.Model.LogLikelihood;

						_baselinePctCert = mainEffects.Model.PercentCertainty;
						var report = new AcbcInteractionReportItem
						{
							Title = title,
							ParameterCount = logitDataProviderBaseline.NumVariables,
							LogLikelihood = _baselineLogLikelihood,
							ChiSquared = double.Epsilon,
							PValue = double.Epsilon,
							PercentCertainty = double.Epsilon,
							Report = reportGrid
						};

						reports.Add(report);
					}
					else
					{
						var title = "Main Effects";
						var report = new AcbcInteractionReportItem
						{
							Title = title,
							ParameterCount = logitDataProviderBaseline.NumVariables,
							LogLikelihood = double.Epsilon,
							ChiSquared = double.Epsilon,
							PValue = double.Epsilon,
							PercentCertainty = double.Epsilon,
							Report = reportGrid
						};

						reports.Add(report);
					}

					Interlocked.Increment(ref completedModels);

					await Task.Yield();

					// Interaction models
					for (int att1 = 0; att1 < _attributeModel.Count - 1 && !cancellationToken.IsCancellationRequested; att1++)
					{
						for (int att2 = att1 + 1; att2 < _attributeModel.Count && !cancellationToken.IsCancellationRequested; att2++)
						{
							progress?.Report(new ProgressUpdate(completedModels / modelCount, "Running model for " + _attributeModel[att1].Label + " x " + _attributeModel[att2].Label + "...", null));

							// This path returns only a report row and never a chart. It reuses
							// both respondent lists for every pair.
							var reportitem = RunScenario(lstBaselineResps, lstSingleEffect, cancellationToken, att1, att2);
							if (reportitem != null)
								reports.Add(reportitem);

							Interlocked.Increment(ref completedModels);

							await Task.Yield();
						}
					}
				}

				var results = new AcbcInteractionSearchResults
				{
					Reports = reports.ToArray(),
					Charts = charts.ToArray()
				};

				return new OperationResult<AcbcInteractionSearchResults>(OperationResultStatus.Success, null, results);
			}

			catch (OperationCanceledException)
			{
				return new OperationResult<AcbcInteractionSearchResults>(OperationResultStatus.Cancelled, null, null);
			}

			catch (Exception ex)
			{
				return new OperationResult<AcbcInteractionSearchResults>(OperationResultStatus.Fail, ex.Message, null);
			}
		}



/// <summary>
/// Fits one logit model. Both indices at -1 means the main-effects baseline; otherwise the model is
/// the baseline plus the interaction of the two attributes. Returns a report row, plus a chart when
/// the pair's p-value is at or below _confidence.
/// </summary>
private (AcbcInteractionReportItem reportitem, AcbcInteractionSearchChart chartitem) RunScenario(CancellationToken cancellationToken, int iAtt1 = -1, int iAtt2 = -1)
{
	var reportGrid = new ReportGridData();
	var isMainEffects = iAtt1 == -1 && iAtt2 == -1;

	// At most the first entry is removed, which is where the previous call left its pair, so
	// normally only the current pair is present.
	if (_attributeModel.Interactions.Count > 0)
		_attributeModel.Interactions.RemoveAt(0);

	if (!isMainEffects)
	{
		// The pair is added before the coding checks, so a skipped pair stays in the model until
		// the next call removes it.
		_attributeModel.Interactions.Add(new AttributeInteraction(iAtt1, iAtt2));

		var att1Coding = _attributeModel.AttributeCodingMethods[iAtt1];
		var att2Coding = _attributeModel.AttributeCodingMethods[iAtt2];

		// Pairs where either attribute is coded None or Piecewise are not fitted and yield no
		// report or chart.
		if (att1Coding == AttributeCodingMethod.None || att2Coding == AttributeCodingMethod.None)
		{
			return ((AcbcInteractionReportItem)null, (AcbcInteractionSearchChart)null);
		}

		if (att1Coding == AttributeCodingMethod.Piecewise || att2Coding == AttributeCodingMethod.Piecewise)
		{
			return ((AcbcInteractionReportItem)null, (AcbcInteractionSearchChart)null);
		}
	}

	// Construct respondents
	var lstResponses = new List<AcbcBuildRespondent>();

	// Respondents are coded again for every scenario because their design columns depend on the
	// interaction now in the attribute model. Respondents without tasks are left out.
	for (var r = 0; r < _respondents.Count; r++)
	{
		var foo = string.Empty;
		var resp = _respondents[r].ToBuildResp(_attributeModel, _omittedLevels, VariableCodingMethod.Linear, _summedAttribute, null, 1, _includeScreenerParameter, AcbcEstimationMethod.InformativePriors, ref foo);

		if (resp.Tasks == null || resp.Tasks.Length == 0)
			continue;

		lstResponses.Add(resp);
	}

	var logitDataProvider = new LogitDataProvider(lstResponses, _includeScreenerParameter, _attributeModel, _omittedLevels);

	// The baseline variable count is recorded here, and pair runs subtract it to get degrees of
	// freedom. The main-effects call must therefore run before any pair.
	if (isMainEffects)
	{
		_numBaselineVariables = logitDataProvider.NumVariables;
	}

	// The estimator writes its detailed output into reportGrid, which is attached to the row
	// whether or not the fit succeeds.
	var results = new AcbcLogit(logitDataProvider).Estimate(null, cancellationToken, reportGrid);

	if (results.Status == OperationResultStatus.Success)
	{
		var title = "Main Effects";
		if (isMainEffects)
		{
			_baselineLogLikelihood = results.Model.LogLikelihood;
			_baselinePctCert = results.Model.PercentCertainty;
		}
		else
		{
			title = string.Format("+ {0} x {1}", _attributeModel[iAtt1].Label, _attributeModel[iAtt2].Label);
		}

		AcbcInteractionSearchChart chartItem = null;
		var pVal = double.Epsilon;
		var diff = double.Epsilon;
		var pctCert = double.Epsilon;
		if (!isMainEffects)
		{
			// Likelihood-ratio statistic, twice the absolute log-likelihood gap. For example,
			// baseline -1200 and pair -1190 give 20. With 46 versus 42 variables, d is 4, and
			// ChiSquaredC(20, 4) is stored as the p-value.
			diff = Math.Abs(results.Model.LogLikelihood - _baselineLogLikelihood) * 2;
			var d = logitDataProvider.NumVariables - _numBaselineVariables;
			pVal = StatisticalFunctions.ChiSquaredC(diff, d);
			// Reported as the gain in percent certainty over the baseline, so positive values mean
			// the pair model fits better.
			pctCert = results.Model.PercentCertainty - _baselinePctCert;
			if (pVal <= _confidence)
			{
				chartItem = new AcbcInteractionSearchChart { PValue = pVal };
				double[] attrib1Utilities = null, attrib2Utilities = null, interactionUtilities = null;
				// Splits the fitted utilities into the first attribute's block, the second
				// attribute's block, and the trailing interaction terms.
				ParseEffects(results.Model.Utilities,
					iAtt1, iAtt2,
					ref attrib1Utilities, ref attrib2Utilities, ref interactionUtilities
				);

				chartItem.Attribute1 = _attributeModel[iAtt1].Label;
				chartItem.Levels1 = _attributeModel[iAtt1].GetLevelLabels().ToArray();
				chartItem.Attribute2 = _attributeModel[iAtt2].Label;
				chartItem.Levels2 = _attributeModel[iAtt2].GetLevelLabels().ToArray();

				var att1Coding = _attributeModel.AttributeCodingMethods[iAtt1];
				var att2Coding = _attributeModel.AttributeCodingMethods[iAtt2];

				// Both attributes use part-worths. k runs row by row, so cell (i, j) uses
				// interaction index i*len2+j, which matches the j1-outer, j2-inner column order of
				// the coded interaction. With len2 = 2, cell (1,0) uses index 2.
				if (att1Coding == AttributeCodingMethod.AttributeLevels && att2Coding == AttributeCodingMethod.AttributeLevels)
				{
					chartItem.Effects = new double[attrib1Utilities.Length, attrib2Utilities.Length];

					var k = 0;
					for (var i = 0; i < attrib1Utilities.Length; i++)
					{
						for (var j = 0; j < attrib2Utilities.Length; j++)
						{
							chartItem.Effects[i, j] = attrib1Utilities[i] + attrib2Utilities[j] + interactionUtilities[k++];
						}
					}
				}
				else if (att1Coding == AttributeCodingMethod.AttributeLevels)
				{
					// The first attribute uses part-worths and the second has one coefficient, so
					// its slope varies with row i. For example, u1[i]=0.5, u2[0]=-0.1,
					// inter[i]=0.02 and level value 10 give 0.5 + (-0.08)*10 = -0.3.
					chartItem.Effects = new double[attrib1Utilities.Length, chartItem.Levels2.Length];

					for (var i = 0; i < chartItem.Effects.RowCount(); i++)
					{
						for (var j = 0; j < chartItem.Effects.ColumnCount(); j++)
						{
							chartItem.Effects[i, j] = attrib1Utilities[i] + (attrib2Utilities[0] + interactionUtilities[i]) * _attributeModel[iAtt2].GetLevelValue(j, att2Coding == AttributeCodingMethod.Linear);
						}
					}
				}
				else if (att2Coding == AttributeCodingMethod.AttributeLevels)
				{
					// Mirror of the previous case. k restarts on each row, so the interaction term
					// added to the first attribute's slope is indexed by column j.
					chartItem.Effects = new double[chartItem.Levels1.Length, attrib2Utilities.Length];

					for (var i = 0; i < chartItem.Effects.RowCount(); i++)
					{
						var k = 0;
						for (var j = 0; j < chartItem.Effects.ColumnCount(); j++)
						{
							chartItem.Effects[i, j] = (attrib1Utilities[0] + interactionUtilities[k++]) * _attributeModel[iAtt1].GetLevelValue(i, att1Coding == AttributeCodingMethod.Linear) + attrib2Utilities[j];
						}
					}
				}
				else
				{
					// Both attributes have one coefficient each. The cell is u1*v1 + u2*v2 +
					// inter*v1*v2, where v1 and v2 are the level values from GetLevelValue.
					chartItem.Effects = new double[chartItem.Levels1.Length, chartItem.Levels2.Length];

					for (var i = 0; i < chartItem.Effects.RowCount(); i++)
					{
						for (var j = 0; j < chartItem.Effects.ColumnCount(); j++)
						{
							chartItem.Effects[i, j] = attrib1Utilities[0] * _attributeModel[iAtt1].GetLevelValue(i, att1Coding == AttributeCodingMethod.Linear) +
							                          attrib2Utilities[0] * _attributeModel[iAtt2].GetLevelValue(j, att2Coding == AttributeCodingMethod.Linear) +
							                          interactionUtilities[0] * _attributeModel[iAtt1].GetLevelValue(i, att1Coding == AttributeCodingMethod.Linear) * _attributeModel[iAtt2].GetLevelValue(j, att2Coding == AttributeCodingMethod.Linear);
						}
					}
				}
			}
		}

		var report = new AcbcInteractionReportItem
		{
			Title = title,
			ParameterCount = logitDataProvider.NumVariables,
			LogLikelihood = results.Model.LogLikelihood,
			ChiSquared = diff,
			PValue = pVal,
			PercentCertainty = pctCert,
			Report = reportGrid
		};

		return (report, chartItem);
	}

	// On a failed fit the row keeps its title and parameter count but carries double.Epsilon in
	// every statistic column.
	var failtitle = "Main Effects";
	if (isMainEffects)
	{
		_baselineLogLikelihood = results.Model.LogLikelihood;
		_baselinePctCert = results.Model.PercentCertainty;
	}
	else
	{
		failtitle = string.Format("+ {0} x {1}", _attributeModel[iAtt1].Label, _attributeModel[iAtt2].Label);
	}

	var failreport = new AcbcInteractionReportItem
	{
		Title = failtitle,
		ParameterCount = logitDataProvider.NumVariables,
		LogLikelihood = double.Epsilon,
		ChiSquared = double.Epsilon,
		PValue = double.Epsilon,
		PercentCertainty = double.Epsilon,
		Report = reportGrid
	};

	return (failreport, null);
}

		/// <summary>
		/// Pair model for the provider path: the collapsed summed-utility column plus the pair's
		/// product columns. The products come from the fully coded task at the same respondent and
		/// task index. The two lists line up index for index because one list is built by cloning
		/// the other in order.
		/// </summary>
		private AcbcInteractionReportItem RunScenario(List<AcbcBuildRespondent> lstMainEffects, List<AcbcBuildRespondent> lstSingleEffect, CancellationToken cancellationToken, int iAtt1, int iAtt2)
		{
			var att1Coding = _attributeModel.AttributeCodingMethods[iAtt1];
			var att2Coding = _attributeModel.AttributeCodingMethods[iAtt2];

			if (att1Coding == AttributeCodingMethod.None || att2Coding == AttributeCodingMethod.None)
			{
				return null;
			}

			if (att1Coding == AttributeCodingMethod.Piecewise || att2Coding == AttributeCodingMethod.Piecewise)
			{
				return null;
			}

			// Construct attribute model
			var attributeTable = GenerateAttributeTable(_attributeModel, iAtt1, iAtt2);

			var reportGrid = new ReportGridData();

			// Construct coding helper
			var indexhelper = new EffectsParameterIndexHelper(_attributeModel);

			// Construct respondents
			var lstResponses = new List<AcbcBuildRespondent>();

			for (var r = 0; r < lstSingleEffect.Count; r++)
			{
				var resp = lstSingleEffect[r].Clone();

				if (resp.Tasks == null || resp.Tasks.Length == 0)
					continue;

				for (int i = 0; i < resp.Tasks.Length; i++)
				{
					// Appends the product columns to the right of the single summed column,
					// matching the table's order of attributes.
					resp.Tasks[i].X = resp.Tasks[i].X.ConcatColumns(CodeInteraction(indexhelper, lstMainEffects[r].Tasks[i], iAtt1, iAtt2));
				}
				lstResponses.Add(resp);

			}

			// The screener flag is false because the screener utility already sits in the last
			// slot of the collapsed column's weights.
			var logitDataProvider = new LogitDataProvider(lstResponses, false, attributeTable, new AcbcOmittedLevelOption[attributeTable.Count]);

			var results = new AcbcLogit(logitDataProvider).Estimate(null, cancellationToken, reportGrid);

			if (results.Status == OperationResultStatus.Success)
			{
				var title = "Main Effects";
				title += string.Format("+ {0} x {1}", _attributeModel[iAtt1].Label, _attributeModel[iAtt2].Label);

				var diff = Math.Abs(results.Model.LogLikelihood - _baselineLogLikelihood) * 2;
				// The baseline in this path has one Flag attribute for the summed column, so
				// subtracting 1 leaves the count contributed by the pair.
				var d = logitDataProvider.NumVariables - 1;
				var pVal = StatisticalFunctions.ChiSquaredC(diff, d);

				var report = new AcbcInteractionReportItem
				{
					Title = title,
					ParameterCount = logitDataProvider.NumVariables,
					LogLikelihood = results.Model.LogLikelihood,
					ChiSquared = diff,
					PValue = pVal,
					PercentCertainty = results.Model.PercentCertainty - _baselinePctCert,
					Report = reportGrid
				};

				return report;
			}

			var failtitle = "Main Effects";
			failtitle += string.Format("+ {0} x {1}", _attributeModel[iAtt1].Label, _attributeModel[iAtt2].Label);

			var failreport = new AcbcInteractionReportItem
			{
				Title = failtitle,
				ParameterCount = logitDataProvider.NumVariables,
				LogLikelihood = double.Epsilon,
				ChiSquared = double.Epsilon,
				PValue = double.Epsilon,
				PercentCertainty = double.Epsilon,
				Report = reportGrid
			};

			return failreport;
		}

		/// <summary>
		/// Parse resulting effects into proper groups
		/// </summary>
		/// <param name="adUtilities">Array of estimate utilities</param>
		/// <param name="iAtt1">First main effect attribute</param>
		/// <param name="iAtt2">Second main effect attribute</param>
		/// <param name="adAtt1Utils">Output attribute 1 utilities</param>
		/// <param name="adAtt2Utils">Output attribute 2 utilities</param>
		/// <param name="adInteractions">Output interaction utilities</param>
		private void ParseEffects(double[] adUtilities, int iAtt1, int iAtt2,
			ref double[] adAtt1Utils, ref double[] adAtt2Utils, ref double[] adInteractions)
		{
			// Only valid for a pair, because a main-effects model has no interaction block to
			// split off.
			if (iAtt1 == -1 && iAtt2 == -1)
				throw new Exception();

			var iCurVar = 0;
			// Walks the attributes in order, stepping through the utilities by each attribute's
			// coded parameter count under Linear coding. It copies the two pair blocks and skips
			// the others. For example, counts 2, 3, 1 with pair (0,2) give att1 = u[0..1], skip
			// u[2..4], and att2 = u[5].
			for (int i = 0; i < _attributeModel.Count; i++)
			{
				if (i == iAtt1)
				{
					adAtt1Utils = new double[_attributeModel.GetCodedParameterCount(i, VariableCodingMethod.Linear, true)];
					for (int j = 0; j < adAtt1Utils.Length; j++)
						adAtt1Utils[j] = adUtilities[iCurVar++];
					continue;
				}

				if (i == iAtt2)
				{
					adAtt2Utils = new double[_attributeModel.GetCodedParameterCount(i, VariableCodingMethod.Linear, true)];
					for (int j = 0; j < adAtt2Utils.Length; j++)
						adAtt2Utils[j] = adUtilities[iCurVar++];
					continue;
				}

				iCurVar += _attributeModel.GetCodedParameterCount(i, VariableCodingMethod.Linear, true);
			}

			var lstInteractions = new List<double>();
			// Every entry after the last attribute block goes into the interaction array, in
			// estimator order.
			while (iCurVar < adUtilities.Length)
			{
				lstInteractions.Add(adUtilities[iCurVar++]);
			}
			adInteractions = lstInteractions.ToArray();
		}

		/// <summary>
		/// Generate the attribute model to be used
		/// </summary>
		/// <param name="originalmodel">the original attribute model</param>
		/// <param name="iAtt1">The first attribute of interest</param>
		/// <param name="iAtt2">The second attribute of interest</param>
		/// <returns>The new attribute model</returns>
		private IAttributeModel GenerateAttributeTable(IAttributeModel originalmodel, int iAtt1 = -1, int iAtt2 = -1)
		{
			// The first attribute stands for the single summed-utility column. Without a pair, the
			// table contains only this attribute.
			var attributeTable = new AttributeModel { new Attribute("Main Effects", AttributeRankOrder.Ascending) };
			attributeTable.AttributeCodingMethods[attributeTable.Count - 1] = AttributeCodingMethod.Flag;

			if (iAtt1 != -1 && iAtt2 != -1)
			{
				// Determine attribute 1 levels
				string[] att1Levels;
				// Part-worth attributes contribute one label per level except the last, matching
				// their Count-1 coded columns. For example, 3 levels crossed with a linear
				// attribute give "L1 x Price" and "L2 x Price".
				if (originalmodel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.AttributeLevels)
				{
					var allLevels = originalmodel[iAtt1].GetLevelLabels();
					att1Levels = allLevels.Take(originalmodel[iAtt1].Count - 1).ToArray();
				}
				else
				{
					att1Levels = new[] { originalmodel[iAtt1].Label };
				}

				// Determine attribute 2 levels
				string[] att2Levels;
				if (originalmodel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.AttributeLevels)
				{
					var allLevels = originalmodel[iAtt2].GetLevelLabels();
					att2Levels = allLevels.Take(originalmodel[iAtt2].Count - 1).ToArray();
				}
				else
				{
					att2Levels = new[] { originalmodel[iAtt2].Label };
				}

				foreach (var att1Level in att1Levels)
				{
					foreach (var att2Level in att2Levels)
					{
						attributeTable.Add(new Attribute(string.Format("{0} x {1}", att1Level, att2Level), AttributeRankOrder.Ascending));
						attributeTable.AttributeCodingMethods[attributeTable.Count - 1] = AttributeCodingMethod.Flag;
					}
				}
			}

			return attributeTable;
		}

		/// <summary>
		/// First codes every respondent with tasks against the current model. For each one, it then
		/// maps the provider's utilities onto the design columns and multiplies each task's rows by
		/// them. The summed attribute's contribution is added separately, and each task matrix is
		/// then replaced by a single column of totals.
		/// </summary>
		private async Task<(List<AcbcBuildRespondent> lstBaselineResps, List<AcbcBuildRespondent> lstSingleEffect)> GenerateRespsWithMainEffectsAsync(IUtilityProvider utils, CancellationToken cancellationToken)
		{
			var lstBaselineResps = new List<AcbcBuildRespondent>();

			for (var r = 0; r < _respondents.Count; r++)
			{
				var foo = string.Empty;
				var resp = _respondents[r].ToBuildResp(_attributeModel, _omittedLevels, VariableCodingMethod.Linear, _summedAttribute, null, 1, _includeScreenerParameter, AcbcEstimationMethod.InformativePriors, ref foo);

				if (resp.Tasks == null || resp.Tasks.Length == 0)
					continue;

				lstBaselineResps.Add(resp);
			}

			var lstSingleEffect = new List<AcbcBuildRespondent>();

			for (var r = 0; r < lstBaselineResps.Count; r++)
			{
				var resp = lstBaselineResps[r].Clone();

				var utilities = await utils.GetUtilitiesAsync(resp.ID, cancellationToken).ConfigureAwait(false);
				// The weight vector is sized from the first task, which exists because respondents
				// without tasks were filtered out above. iCurParam walks the provider's utilities
				// and iUtils walks the design columns.
				var originalUtilities = new double[resp.Tasks.First().X.ColumnCount()];
				double[] mainUtilities = null;
				var start = 0;
				var aUtils = 0;
				var iUtils = 0;
				var iCurParam = 0;

				for (var i = 0; i < _attributeModel.Count; i++)
				{
					// The summed attribute's level utilities are set aside in mainUtilities, and
					// its design columns keep zero weight. aUtils records its first column for the
					// later summed-contribution step.
					if (_summedAttribute == i)
					{
						start = iCurParam;
						aUtils = iUtils;
						mainUtilities = utilities.Utilities.Subset(start, _attributeModel[i].Count);
						iCurParam += _attributeModel[i].Count;

						switch (_attributeModel.AttributeCodingMethods[i])
						{
							case AttributeCodingMethod.AttributeLevels:
							case AttributeCodingMethod.Piecewise:
								iUtils += _attributeModel[i].Count - 1;
								break;
							case AttributeCodingMethod.Linear:
							case AttributeCodingMethod.LogLinear:
								iUtils++;
								break;
							case AttributeCodingMethod.Flag:
								throw new Exception(@"Summed price cannot use this attribute coding in interaction search.");
						}
						continue;
					}

					// Part-worths: the first Count-1 level utilities go to the columns, and the
					// last level is skipped. For example, 4 levels u0..u3 fill three columns with
					// u0, u1, u2 and advance iCurParam by 4.
					if (_attributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.AttributeLevels)
					{
						for (var j = 0; j < _attributeModel[i].Count - 1; j++)
						{
							originalUtilities[iUtils++] = utilities.Utilities[iCurParam++];
						}
						iCurParam++;
					}
					else if (_attributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.Piecewise)
					{
						// Each piecewise column takes the slope between its two breakpoints, so the
						// columns add up to the level utility.
						var breakpoints = _attributeModel[i].GetLevelValues(false).Select(v => RescalePiecewiseTerm(i, v)).ToArray();
						// With levels 10, 20 and 30, the rescaled breakpoints are -2, 0 and 2.
						// Each column weight is then the level-utility difference divided by 2.
						for (var j = 0; j < _attributeModel[i].Count - 1; j++)
						{
							originalUtilities[iUtils++] = (utilities.Utilities[iCurParam + j + 1] - utilities.Utilities[iCurParam + j]) / (breakpoints[j + 1] - breakpoints[j]);
						}
						iCurParam += _attributeModel[i].Count;
					}
					else if (_attributeModel.AttributeCodingMethods[i] != AttributeCodingMethod.None)
					{
						// Any other coding except None takes one coefficient from the provider for
						// its one column.
						originalUtilities[iUtils++] = utilities.Utilities[iCurParam++];
					}
				}

				if (_includeScreenerParameter)
				{
					// The screener weight goes in the last design column and is taken from the
					// provider's last utility.
					originalUtilities[originalUtilities.Length - 1] = utilities.Utilities.Last();
				}

				for (var t = 0; t < resp.Tasks.Length; t++)
				{
					var task = resp.Tasks[t];

					// xu holds one summed utility per alternative row of the task, computed from
					// the columns weighted above.
					var xu = task.X.Multiply(originalUtilities);

					// The summed attribute is added from its own level utilities. Its coded column
					// value is mapped with ToCode against the coded level values, and ToValue
					// reads the result against mainUtilities.
					if (_summedAttribute != -1)
					{
						switch (_attributeModel.AttributeCodingMethods[_summedAttribute])
						{
							case AttributeCodingMethod.AttributeLevels:
								for (var j = 0; j < task.X.RowCount(); j++)
								{
									for (var k = 0; k < _attributeModel[_summedAttribute].Count - 1; k++)
									{
										xu[j] += task.X[j][aUtils + k] * mainUtilities[k];
									}
								}
								break;
							case AttributeCodingMethod.Piecewise:
								var cbppLevelValues = _attributeModel[_summedAttribute].GetLevelValues(false).Select(v => RescalePiecewiseTerm(_summedAttribute, v)).ToArray();
								for (var j = 0; j < task.X.RowCount(); j++)
								{
									var value = task.X[j].Subset(aUtils, _attributeModel[_summedAttribute].Count - 1).Sum().ToCode(cbppLevelValues);
									xu[j] += value.ToValue(mainUtilities);
								}
								break;
							case AttributeCodingMethod.Linear:
								// Linear codes for levels 100, 200 and 300 are -1, 0 and 1, so a
								// coded column value is compared against that scale.
								var linmodelValues = _attributeModel[_summedAttribute].GetLevelValues(false).Select(v => CodeLinearLevel(_summedAttribute, v)).ToArray();
								for (var j = 0; j < task.X.RowCount(); j++)
								{
									var value = task.X[j][aUtils].ToCode(linmodelValues);
									xu[j] += value.ToValue(mainUtilities);
								}
								break;
							case AttributeCodingMethod.LogLinear:
								var loglinmodelValues = _attributeModel[_summedAttribute].GetLevelValues(false).Select(v => CodeLogLinearLevel(_summedAttribute, v)).ToArray();
								for (var j = 0; j < task.X.RowCount(); j++)
								{
									var value = task.X[j][aUtils].ToCode(loglinmodelValues);
									xu[j] += value.ToValue(mainUtilities);
								}
								break;
						}
					}

					// The new matrix has the same number of rows as the old one, each holding a
					// single column with that row's total.
					task.X = new double[task.X.RowCount()][];
					for (var j = 0; j < task.X.RowCount(); j++)
					{
						task.X[j] = new[] { xu[j] };
					}
				}

				lstSingleEffect.Add(resp);
			}
			return (lstBaselineResps, lstSingleEffect);
		}

		/// <summary>
		/// Builds the interaction columns as products of the pair's design columns. Part-worth
		/// attributes supply Count-1 columns and other codings supply one. Column k equals
		/// j1*att2Y+j2; for example, a 3-level attribute crossed with a linear one gives two
		/// columns, x1a*x2 and x1b*x2.
		/// </summary>
		private double[][] CodeInteraction(EffectsParameterIndexHelper indexhelper, AcbcBuildRespondent.Task task, int iAtt1, int iAtt2)
		{
			var att1Y = 1;
			if (_attributeModel.AttributeCodingMethods[iAtt1] == AttributeCodingMethod.AttributeLevels)
				att1Y = _attributeModel[iAtt1].Count - 1;

			var att2Y = 1;
			if (_attributeModel.AttributeCodingMethods[iAtt2] == AttributeCodingMethod.AttributeLevels)
				att2Y = _attributeModel[iAtt2].Count - 1;

			var codedmatrix = MatrixExtensions.AllocateMatrix<double>(task.X.RowCount(), att1Y * att2Y);
			var att1Col = indexhelper[iAtt1, 0];
			var att2Col = indexhelper[iAtt2, 0];

			for (int i = 0; i < codedmatrix.RowCount(); i++)
			{
				var k = 0;
				for (int j1 = 0; j1 < att1Y; j1++)
				{
					for (int j2 = 0; j2 < att2Y; j2++)
					{
						codedmatrix[i][k] = task.X[i][att1Col + j1] * task.X[i][att2Col + j2];
						k++;
					}
				}
			}

			return codedmatrix;
		}

		private double CodeLinearLevel(int att, double level)
		{
			// A level of exactly 0 returns 0 without a range check.
			if (level == 0)
				return 0;

			var code = level;
			var levelMin = _attributeModel[att].GetLevelValues(false).Min();
			var levelMax = _attributeModel[att].GetLevelValues(false).Max();

			if (code < levelMin || code > levelMax)
				throw new Exception(string.Format("There is an extrapolated value of {0} for attribute {1}.", code.ToString("F2"), att + 1));

			// Maps [min, max] onto [-1, 1]. For example, with min 100 and max 300, level 200 gives
			// 2*100/200-1 = 0.
			code = 2 * (code - levelMin) / (levelMax - levelMin) - 1;

			return code;
		}

		private double CodeLogLinearLevel(int att, double level)
		{
			if (level == 0)
				return 0;

			var code = level;
			var levelMin = _attributeModel[att].GetLevelValues(false).Min();
			var levelMax = _attributeModel[att].GetLevelValues(false).Max();

			if (code <= 0 || levelMin <= 0 || levelMax <= 0)
				throw new Exception("A value specified for a log-linear attribute is less than or equal to zero, which cannot be evaluated.");

			if (code < levelMin || code > levelMax)
				throw new Exception(string.Format("There is an extrapolated value of {0} for attribute {1}.", code.ToString("F2"), att + 1));

			// Centres the log of the level on the midpoint of the log range. For example, with min
			// 10 and max 1000, level 100 gives log(100) - (log(1000)+log(10))/2 = 0.
			code = Math.Log(code) - (Math.Log(levelMax) + Math.Log(levelMin)) / 2;

			return code;
		}

		private double RescalePiecewiseTerm(int att, double value)
		{
			var n = _attributeModel[att].Count - 1.0;
			var levelMin = _attributeModel[att].GetLevelValues(false).Min();
			var levelMax = _attributeModel[att].GetLevelValues(false).Max();

			// Maps [min, max] onto [-n, n], where n is Count-1. For example, levels 10, 20 and 30
			// give n = 2 and values -2, 0 and 2.
			return 2 * (value - levelMin) * n / (levelMax - levelMin) - n;
		}

		#endregion
	}
}
