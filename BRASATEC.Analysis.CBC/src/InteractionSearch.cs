/*
 * Tests each pair of attributes for a two-way interaction by refitting a multinomial logit with
 * that interaction added and comparing its log-likelihood with a main-effects baseline. Search
 * loads every respondent into the static fields and then takes one of two paths. Without
 * individual utilities, the full model is recoded and refitted for each pair. With them, each
 * respondent's main effects are collapsed into one predicted-utility column, and that column plus
 * the pair's interaction columns are fitted. The baseline fit runs first because every pair run
 * reads the baseline fields it leaves behind. Report rows and charts go to the progress object,
 * which also supplies cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
	public static class InteractionSearch
	{
		private static IAttributeModel _attributeModel = null;
		private static ChoiceTaskResponseType _responseType = ChoiceTaskResponseType.Discrete;
		private static ChoiceTaskNoneOption _noneOption = ChoiceTaskNoneOption.None;
		/// <summary>
		/// Holds every respondent read by the latest Search; the list is cleared at the start of
		/// each call, and both RunScenario overloads read it.
		/// </summary>
		private static List<CBCRespondent> _resps = new List<CBCRespondent>();
		/// <summary>
		/// P-value cutoff: a pair whose chi-squared probability is at or below it gets a chart, but
		/// only in the path without individual utilities.
		/// </summary>
		private static double _confidence = .05;
		/// <summary>
		/// Parameter count of the main-effects model, subtracted from each pair model's count to
		/// give degrees of freedom.
		/// </summary>
		private static int _numBaselineVariables = 0;
		/// <summary>
		/// Written by the baseline fit and read by every later pair run, so the baseline must be
		/// estimated before any pair.
		/// </summary>
		private static double _baselineLogLikelihood = 0.0;
		private static double _baselinePctCert = 0.0;

		public static void Search
		(
			ICBCData data,
			IAttributeModel model,
			IIndividualUtilities utils,
			double confidence,
			IInteractionSearchProgress progress
		)
		{
			_confidence = confidence;

			_attributeModel = model;
			_responseType = data.GetResponseType();
			_noneOption = data.GetNoneOption();
			data.OpenDataFile();
			_resps.Clear();
			CBCRespondent resp = null;
			// ReadNextRespondent gives a new respondent each time, so every respondent read is kept in
			// memory for the many re-estimations below.
			while (data.ReadNextRespondent(out resp))
			{
				_resps.Add(resp);
			}
			data.CloseDataFile();

			// A null utils selects full-model refits; otherwise the pre-computed individual
			// utilities are used.
			if (utils == null)
			{
				// Baseline fit with no interaction, which sets the baseline fields that the pair
				// runs below compare against.
				RunScenario(progress);

				// Visits each unordered pair once with iAtt1 < iAtt2; 4 attributes give 6 pairs,
				// (0,1) (0,2) (0,3) (1,2) (1,3) (2,3). Cancel is checked before each pair, so a
				// cancel takes effect after the current estimate ends.
				for (int iAtt1 = 0; iAtt1 < _attributeModel.AttributeCount - 1 && !progress.CheckForCancel(); iAtt1++)
				{
					for (int iAtt2 = iAtt1 + 1; iAtt2 < _attributeModel.AttributeCount && !progress.CheckForCancel(); iAtt2++)
					{
						RunScenario(progress, iAtt1, iAtt2);
					}
				}
			}
			else
			{
				if (_attributeModel.InteractionCount > 0)
				{
					// Only the interaction at index 0 is removed, so main-effects coding below
					// sees one interaction fewer.
					_attributeModel.RemoveInteraction(0);
				}

				// Step 1: Generate array for while most attributes are main effects
				RespondentList<BuildRespondent> lstMainEffects = null;
				RespondentList<BuildRespondent> lstSingleEffect = null;
				// lstMainEffects keeps each task's full effects-coded X, while lstSingleEffect
				// holds the same respondents with X reduced to one predicted-utility column.
				GenerateRespsWithMainEffects(utils, ref lstMainEffects, ref lstSingleEffect);

				// Step 2: Hold all variables constant except for this attribute combination
				var holdconstanttable = GenerateAttributeTable(_attributeModel);

				// Step 3: Run MNL
				LogitDataProvider logitData = new LogitDataProvider(lstSingleEffect, ChoiceTaskNoneOption.None, holdconstanttable);
				ReportGridData gridPreview = new ReportGridData();
				double[] adUtilities = null;
				double[] adStdErrors = null;
				var fitStatistics = new Dictionary<string, double>();
				string strWarning = string.Empty;
				// This baseline has a single variable, the collapsed utility, which is why the
				// pair runs in this path use NumVariables - 1 as degrees of freedom.
				if (Logit.Estimate(logitData, LogitProgressAdapter.Create(progress), gridPreview, ref adUtilities, ref adStdErrors, ref fitStatistics, ref strWarning) == LogitResult.Success)
				{
					string strEffect = "Main Effects";
					_baselineLogLikelihood = fitStatistics["LogLikelihood"];
					_baselinePctCert = fitStatistics["PctCert"];
					// double.Epsilon fills the chi-squared, probability and PctCert-change slots
					// of the baseline row, where no comparison applies.
					progress.AddReport(strEffect, logitData.NumVariables, _baselineLogLikelihood, double.Epsilon, double.Epsilon, double.Epsilon, gridPreview);
				}
				else
				{
					string strEffect = "Main Effects";
					// The baseline fields are not updated on failure, so pair runs compare against
					// whatever values they already held.
					progress.AddReport(strEffect, logitData.NumVariables, double.Epsilon, double.Epsilon, double.Epsilon, double.Epsilon, gridPreview);
				}

				for (int iAtt1 = 0; iAtt1 < _attributeModel.AttributeCount - 1 && !progress.CheckForCancel(); iAtt1++)
				{
					for (int iAtt2 = iAtt1 + 1; iAtt2 < _attributeModel.AttributeCount && !progress.CheckForCancel(); iAtt2++)
					{
						RunScenario(lstMainEffects, lstSingleEffect, utils, progress, iAtt1, iAtt2);
					}
				}

				// Disposed only after every pair has run, because each pair run reads both lists.
				lstMainEffects.Dispose();
				lstSingleEffect.Dispose();
			}
		}

		/// <summary>
		/// Fits one full model on recoded respondents: main effects only when both indices are -1,
		/// otherwise main effects plus the iAtt1 x iAtt2 interaction. It reports the fit and, for
		/// pairs within the confidence limit, adds a chart of combined utilities.
		/// </summary>
		private static void RunScenario
		(
			IInteractionSearchProgress progress,
			int iAtt1 = -1,
			int iAtt2 = -1
		)
		{
			ReportGridData gridPreview = new ReportGridData();

			bool baseline = iAtt1 == -1 && iAtt2 == -1;

			// An early return below leaves the added interaction in the model; this removal at the
			// next call clears it, so each fit holds at most the one interaction it adds.
			if (_attributeModel.InteractionCount > 0)
			{
				_attributeModel.RemoveInteraction(0);
			}
			if (!baseline)
			{
				_attributeModel.AddInteraction(iAtt1, iAtt2);

				var codingMethod1 = _attributeModel.GetAttributeCodingMethod(iAtt1);
				var codingMethod2 = _attributeModel.GetAttributeCodingMethod(iAtt2);

				// weighted attributes can never be interaction attributes
				if (codingMethod1 == AttributeCodingMethod.Weighted || codingMethod2 == AttributeCodingMethod.Weighted)
				{
					// Skipped pairs produce no report row and no chart.
					return;
				}

				// user defined scenario in which the user has chosen not to search the space
				if (codingMethod1 == AttributeCodingMethod.UserDefined || codingMethod2 == AttributeCodingMethod.UserDefined)
				{
					return;
				}
			}

			using (var resps = new RespondentList<BuildRespondent>())
			{
				using (var writer = resps.GetWriter())
				{
					for (int i = 0; i < _resps.Count; i++)
					{
						// Recodes each stored respondent against the current model, so X gains
						// interaction columns when a pair was added; respondents with no tasks are
						// left out.
						var buildResp = _resps[i].ToBuildResp(_attributeModel, null, _responseType, _noneOption, VariableCodingMethod.Effects, BuildRespondentOptions.Reserved);
						if (buildResp.Tasks != null && buildResp.Tasks.Length > 0)
						{
							writer.Add(buildResp);
						}
					}
				}

				LogitDataProvider data = new LogitDataProvider(resps, _noneOption, _attributeModel);
				if (baseline)
				{
					// Only the baseline call records this count, so later pairs rely on it having
					// run first.
					_numBaselineVariables = data.NumVariables;
				}
				double[] adUtilities = null;
				double[] adStdErrors = null;
				var fitStatistics = new Dictionary<string, double>();
				string strWarning = string.Empty;
				if (Logit.Estimate(data, LogitProgressAdapter.Create(progress), gridPreview, ref adUtilities, ref adStdErrors, ref fitStatistics, ref strWarning) == LogitResult.Success)
				{
					string strEffect = "Main Effects";
					if (!baseline)
					{
						strEffect = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));
					}
					else
					{
						_baselineLogLikelihood = fitStatistics["LogLikelihood"];
						_baselinePctCert = fitStatistics["PctCert"];
					}

					double llChiSq = double.Epsilon;
					double prob = double.Epsilon;
					double deltaPctCert = double.Epsilon;
					if (!baseline)
					{
						// Likelihood-ratio statistic 2·|LL_pair - LL_base|: a baseline of -1200.0
						// and a pair of -1190.5 give 19.0, which is tested against the pair's
						// extra parameter count as df.
						llChiSq = Math.Abs(fitStatistics["LogLikelihood"] - _baselineLogLikelihood) * 2.0;
						int df = data.NumVariables - _numBaselineVariables;
						prob = Statistics.ChiSquaredC(llChiSq, df);
						// A positive value means the interaction raised PctCert above the
						// baseline.
						deltaPctCert = fitStatistics["PctCert"] - _baselinePctCert;

						// is the chi-squared probability within the confidence limit?
						if (prob <= _confidence)
						{
							var info = new InteractionSearchChart();
							info.PValue = prob;

							double[] adAtt1Utils = null;
							double[] adAtt2Utils = null;
							double[] adInteractions = null;
							// Splits the estimated vector into the two attributes' main-effect
							// blocks and the trailing interaction parameters.
							ParseEffects(adUtilities, iAtt1, iAtt2, out adAtt1Utils, out adAtt2Utils, out adInteractions);

							info.Attribute1 = _attributeModel.GetAttributeLabel(iAtt1);
							info.Levels1 = _attributeModel.GetAttributeLevelLabels(iAtt1).ToArray();

							info.Attribute2 = _attributeModel.GetAttributeLabel(iAtt2);
							info.Levels2 = _attributeModel.GetAttributeLevelLabels(iAtt2).ToArray();

							var codingMethod1 = _attributeModel.GetAttributeCodingMethod(iAtt1);
							var codingMethod2 = _attributeModel.GetAttributeCodingMethod(iAtt2);
							// Both effects-coded: each cell sums the two main-effect parameters
							// and one interaction parameter, read row-major. With 3 columns, cell
							// (1,2) uses adInteractions[5].
							if (codingMethod1 == AttributeCodingMethod.Effects && codingMethod2 == AttributeCodingMethod.Effects)
							{
								info.Effects = new double[adAtt1Utils.Length, adAtt2Utils.Length];
								for (int iRow = 0, iVar = 0; iRow < adAtt1Utils.Length; iRow++)
								{
									for (int iCol = 0; iCol < adAtt2Utils.Length; iCol++)
									{
										info.Effects[iRow, iCol] = adAtt1Utils[iRow] + adAtt2Utils[iCol] + adInteractions[iVar++];
									}
								}
							}
							else if (codingMethod1 == AttributeCodingMethod.Effects)
							{
								info.Effects = new double[adAtt1Utils.Length, info.Levels2.Length];
								// Attribute 2 is not effects-coded, so it has one slope. Columns
								// are its levels, and each cell adds att1's parameter to (slope +
								// that row's interaction term) × att2's level value. iVar advances
								// once per row.
								for (int iRow = 0, iVar = 0; iRow < info.Effects.RowCount(); iRow++)
								{
									for (int iCol = 0; iCol < info.Effects.ColumnCount(); iCol++)
									{
										info.Effects[iRow, iCol] = adAtt1Utils[iRow] +
											((adAtt2Utils[0] + adInteractions[iVar]) * _attributeModel.GetAttributeLevelValue(iAtt2, iCol, codingMethod2 == AttributeCodingMethod.Linear));
									}
									iVar++;
								}
							}
							else if (codingMethod2 == AttributeCodingMethod.Effects)
							{
								info.Effects = new double[info.Levels1.Length, adAtt2Utils.Length];
								for (int iRow = 0; iRow < info.Effects.RowCount(); iRow++)
								{
									// iVar restarts in each row, so the interaction term follows
									// the column. Each cell is (att1 slope + column's interaction
									// term) × att1's level value + att2's parameter.
									for (int iCol = 0, iVar = 0; iCol < info.Effects.ColumnCount(); iCol++)
									{
										info.Effects[iRow, iCol] =
											((adAtt1Utils[0] + adInteractions[iVar++]) * _attributeModel.GetAttributeLevelValue(iAtt1, iRow, codingMethod1 == AttributeCodingMethod.Linear)) +
											adAtt2Utils[iCol];
									}
								}
							}
							else
							{
								info.Effects = new double[info.Levels1.Length, info.Levels2.Length];
								// Neither attribute is effects-coded: b1·v1 + b2·v2 + b12·v1·v2.
								// For example, b1 = 0.5, v1 = 2, b2 = -1, v2 = 3, b12 = 0.1 gives
								// 1 - 3 + 0.6 = -1.4.
								for (int iRow = 0; iRow < info.Effects.RowCount(); iRow++)
								{
									for (int iCol = 0; iCol < info.Effects.ColumnCount(); iCol++)
									{
										info.Effects[iRow, iCol] =
											(adAtt1Utils[0] * _attributeModel.GetAttributeLevelValue(iAtt1, iRow, codingMethod1 == AttributeCodingMethod.Linear)) +
											(adAtt2Utils[0] * _attributeModel.GetAttributeLevelValue(iAtt2, iCol, codingMethod2 == AttributeCodingMethod.Linear)) +
											((adInteractions[0] * _attributeModel.GetAttributeLevelValue(iAtt1, iRow, codingMethod1 == AttributeCodingMethod.Linear)) *
											(_attributeModel.GetAttributeLevelValue(iAtt2, iCol, codingMethod2 == AttributeCodingMethod.Linear)));
									}
								}
							}

							progress.AddChart(info);
						}
					}
					// Written for the baseline and pairs alike; the baseline row carries the
					// Epsilon placeholders set above.
					progress.AddReport(strEffect, data.NumVariables, fitStatistics["LogLikelihood"], llChiSq, prob, deltaPctCert, gridPreview);
				}
				else
				{
					string strEffect = "Main Effects";
					if (!baseline)
					{
						strEffect = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));
					}
					else
					{
						// On a failed estimate the fit statistics come from Estimate's out
						// parameter; a canceled one returns none, leaving no usable baseline.
						_baselineLogLikelihood = fitStatistics.ContainsKey("LogLikelihood") ? fitStatistics["LogLikelihood"] : double.NaN;
						_baselinePctCert = fitStatistics.ContainsKey("PctCert") ? fitStatistics["PctCert"] : double.NaN;
					}
					// Epsilon in every statistic slot marks a failed or canceled fit in the
					// report.
					progress.AddReport(strEffect, data.NumVariables, double.Epsilon, double.Epsilon, double.Epsilon, double.Epsilon, gridPreview);
				}
			}
		}

		/// <summary>
		/// Pair fit for the individual-utility path. X is the respondent's single collapsed-utility
		/// column followed by interaction columns built from the full effects-coded X. Unlike the
		/// other overload, UserDefined attributes are not skipped and no chart is produced.
		/// </summary>
		private static void RunScenario
		(
			RespondentList<BuildRespondent> lstMainEffects,
			RespondentList<BuildRespondent> lstSingleEffect,
			IIndividualUtilities utils,
			IInteractionSearchProgress progress,
			int iAtt1,
			int iAtt2
		)
		{
			var codingMethod1 = _attributeModel.GetAttributeCodingMethod(iAtt1);
			var codingMethod2 = _attributeModel.GetAttributeCodingMethod(iAtt2);
			// weighted attributes can never be interaction attributes
			if (codingMethod1 == AttributeCodingMethod.Weighted || codingMethod2 == AttributeCodingMethod.Weighted)
			{
				return;
			}

			// Step 2: Generate attribute table that generates interaction between attributes index and attribute index2
			var interactiontable = GenerateAttributeTable(_attributeModel, iAtt1, iAtt2);

			// Step 4: Run MNL
			ReportGridData gridPreview = new ReportGridData();

			// Maps an attribute and its parameter position to a column of the effects-coded X used
			// by CodeInteraction.
			var effectsIndexHelper = EffectsParameterIndexHelper.Create(_attributeModel);

			using (var resps = new RespondentList<BuildRespondent>())
			{
				using (var writer = resps.GetWriter())
				{
					// Respondent i of lstSingleEffect is paired with respondent i of
					// lstMainEffects. This holds because lstSingleEffect was built one-for-one, in
					// order, from lstMainEffects.
					for (int i = 0; i < lstSingleEffect.Count; i++)
					{
						var buildResp = lstSingleEffect[i].Clone();
						if (buildResp.Tasks != null && buildResp.Tasks.Length > 0)
						{
							for (int iTask = 0; iTask < buildResp.Tasks.Length; iTask++)
							{
								// Appends the pair's interaction columns to the right of the
								// utility column, in the same order as the labels in
								// interactiontable.
								buildResp.Tasks[iTask].X = buildResp.Tasks[iTask].X.ConcatColumns(CodeInteraction(effectsIndexHelper, lstMainEffects[i].Tasks[iTask], iAtt1, iAtt2));
							}
							writer.Add(buildResp);
						}
					}
				}

				LogitDataProvider data = new LogitDataProvider(resps, ChoiceTaskNoneOption.None, interactiontable);
				double[] adUtilities = null;
				double[] adStdErrors = null;
				var fitStatistics = new Dictionary<string, double>();
				string strWarning = string.Empty;
				if (Logit.Estimate(data, LogitProgressAdapter.Create(progress), gridPreview, ref adUtilities, ref adStdErrors, ref fitStatistics, ref strWarning) == LogitResult.Success)
				{
					string strEffect = "Main Effects";
					strEffect = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));

					double llChiSq = 0.0;
					double prob = 0.0;

					// A baseline of -850.0 and a pair of -842.0 give 16.0.
					llChiSq = Math.Abs(fitStatistics["LogLikelihood"] - _baselineLogLikelihood) * 2.0;

					int df = data.NumVariables - 1; // baseline variables will always be 1
					prob = Statistics.ChiSquaredC(llChiSq, df);

					// PctCert change is reported against the baseline from the single-column fit.
					progress.AddReport(strEffect, data.NumVariables, fitStatistics["LogLikelihood"], llChiSq, prob, fitStatistics["PctCert"] - _baselinePctCert, gridPreview);
				}
				else
				{
					string strEffect = "Main Effects";
					strEffect = string.Format("+ {0} x {1}", _attributeModel.GetAttributeLabel(iAtt1), _attributeModel.GetAttributeLabel(iAtt2));
					progress.AddReport(strEffect, data.NumVariables, double.Epsilon, double.Epsilon, double.Epsilon, double.Epsilon, gridPreview);
				}
			}
		}

		/// <summary>
		/// Walks the utility vector in attribute order, copying the blocks of iAtt1 and iAtt2 and
		/// skipping every other block. Whatever remains after the last attribute block becomes
		/// adInteractions, so the layout must be main-effect blocks first and extra terms after.
		/// </summary>
		private static void ParseEffects
		(
			double[] adUtilities,
			int iAtt1,
			int iAtt2,
			out double[] adAtt1Utils,
			out double[] adAtt2Utils,
			out double[] adInteractions
		)
		{
			if (iAtt1 == -1 && iAtt2 == -1)
			{
				// Baseline indices have no interaction to split out.
				throw new Exception();
			}

			int idx = 0;
			adAtt1Utils = null;
			adAtt2Utils = null;
			for (int i = 0; i < _attributeModel.AttributeCount; i++)
			{
				// We treat our two combined attributes as baseline variables so that the
				// utility values trickle into the combined attributes.
				if (i == iAtt1)
				{
					adAtt1Utils = new double[_attributeModel.GetCodedParameterCount(i, VariableCodingMethod.Effects, true)];
					for (int iUtil = 0; iUtil < adAtt1Utils.Length; iUtil++)
					{
						adAtt1Utils[iUtil] = adUtilities[idx++];
					}
				}
				else if (i == iAtt2)
				{
					adAtt2Utils = new double[_attributeModel.GetCodedParameterCount(i, VariableCodingMethod.Effects, true)];
					for (int iUtil = 0; iUtil < adAtt2Utils.Length; iUtil++)
					{
						adAtt2Utils[iUtil] = adUtilities[idx++];
					}
				}
				else
				{
					idx += _attributeModel.GetCodedParameterCount(i, VariableCodingMethod.Effects, true);
				}
			}

			var interactionUtilities = new List<double>();

			while (idx < adUtilities.Length)
			{
				interactionUtilities.Add(adUtilities[idx++]);
			}

			adInteractions = interactionUtilities.ToArray();
		}

		/// <summary>
		/// Creates table with one main effects attribute,
		/// plus one attribute per interaction term when two attributes are given
		/// </summary>
		/// <param name="originaltable"></param>
		/// <param name="iAtt1"></param>
		/// <param name="iAtt2"></param>
		private static IAttributeModel GenerateAttributeTable
		(
			IAttributeModel originaltable,
			int iAtt1 = -1,
			int iAtt2 = -1
		)
		{
			var attModel = new AttributeModel();
			var related = (iAtt1 != -1 && iAtt2 != -1);

			// Every table starts with one attribute standing for the collapsed-utility column.
			attModel.AddAttribute("Main Effects", VariableDataType.Discrete, AttributeCodingMethod.Log, AttributeRankOrder.Unranked, false);
			if (related)
			{
				string[] att1 = null;
				switch (originaltable.GetAttributeCodingMethod(iAtt1))
				{
					case AttributeCodingMethod.Effects:
						// An effects-coded attribute contributes its first levels-1 labels, and
						// any other coding contributes its own label. Levels A, B, C crossed with
						// a linear Price give "A x Price" and "B x Price", matching the columns
						// CodeInteraction builds.
						att1 = originaltable.GetAttributeLevelLabels(iAtt1).Take(originaltable.GetAttributeLevelCount(iAtt1) - 1).ToArray();
						break;

					default:
						att1 = new string[] { originaltable.GetAttributeLabel(iAtt1) };
						break;
				}

				string[] att2 = null;
				switch (originaltable.GetAttributeCodingMethod(iAtt2))
				{
					case AttributeCodingMethod.Effects:
						att2 = originaltable.GetAttributeLevelLabels(iAtt2).Take(originaltable.GetAttributeLevelCount(iAtt2) - 1).ToArray();
						break;

					default:
						att2 = new string[] { originaltable.GetAttributeLabel(iAtt2) };
						break;
				}

				// Attribute 1 is the outer loop, matching the att1-major column order of
				// CodeInteraction.
				foreach (var label1 in att1)
				{
					foreach (var label2 in att2)
					{
						attModel.AddAttribute(string.Format("{0} x {1}", label1, label2), VariableDataType.Discrete, AttributeCodingMethod.Log, AttributeRankOrder.Unranked, false);
					}
				}
			}
			return attModel;
		}

		/// <summary>
		/// Generate an array where all attributes are coded as Main Effects
		/// </summary>
		/// <param name="utils"></param>
		/// <param name="lstMainEffects"></param>
		/// <param name="lstSingleEffect"></param>
		private static void GenerateRespsWithMainEffects
		(
			IIndividualUtilities utils,
			ref RespondentList<BuildRespondent> lstMainEffects,
			ref RespondentList<BuildRespondent> lstSingleEffect
		)
		{
			// '/ Step 1: Create an MNL Data Set of MainEffects 
			bool hasNoneOption = (_noneOption != ChoiceTaskNoneOption.None);
			var totalParameters = _attributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, false, hasNoneOption);

			lstMainEffects = new RespondentList<BuildRespondent>();

			using (var writer = lstMainEffects.GetWriter())
			{
				for (int i = 0; i < _resps.Count; i++)
				{
					// Same recoding as the baseline fit, with no interaction in the model because
					// it was removed before this call.
					var buildResp = _resps[i].ToBuildResp(_attributeModel, null, _responseType, _noneOption, VariableCodingMethod.Effects, BuildRespondentOptions.Reserved);
					if (buildResp.Tasks != null && buildResp.Tasks.Length > 0)
					{
						writer.Add(buildResp);
					}
				}
			}

			lstSingleEffect = new RespondentList<BuildRespondent>();
			using (var writer = lstSingleEffect.GetWriter())
			{
				for (int i = 0; i < lstMainEffects.Count; i++)
				{
					var resp = lstMainEffects[i].Clone();
					// Looks up utilities by respondent ID, so every kept respondent needs an entry
					// in utils.
					var utilities = utils.GetRespondent(resp.ID).Utilities.Compress(_attributeModel, hasNoneOption);
					for (int taskIndex = 0; taskIndex < resp.Tasks.Length; taskIndex++)
					{
						var task = resp.Tasks[taskIndex];
						// Each row of X times the utility vector gives that alternative's total
						// utility; a row [1, -1] with utilities [0.4, 0.2] gives 0.2.
						var rates = MatrixMath.Multiply(task.X, utilities);
						// X is replaced by a single column holding those totals.
						task.X = new double[task.X.RowCount(), 1];
						for (int row = 0; row < task.X.RowCount(); row++)
						{
							task.X[row, 0] = rates[row];
						}
					}
					writer.Add(resp);
				}
			}
		}

		/// <summary>
		/// Builds interaction columns as products of the two attributes' coded columns in task.X,
		/// row by row. An effects-coded attribute contributes levels-1 columns and any other coding
		/// one, so 3 levels by a linear attribute gives 2 columns. Output column index is
		/// index1·numAtt2Levels + index2.
		/// </summary>
		private static double[,] CodeInteraction
		(
			EffectsParameterIndexHelper indexhelper,
			BuildRespondent.Task task,
			int iAtt1,
			int iAtt2
		)
		{
			int numAtt1Levels = 1;
			if (_attributeModel.GetAttributeCodingMethod(iAtt1) == AttributeCodingMethod.Effects)
			{
				numAtt1Levels = _attributeModel.GetAttributeLevelCount(iAtt1) - 1;
			}
			int numAtt2Levels = 1;
			if (_attributeModel.GetAttributeCodingMethod(iAtt2) == AttributeCodingMethod.Effects)
			{
				numAtt2Levels = _attributeModel.GetAttributeLevelCount(iAtt2) - 1;
			}

			var adInteraction = new double[task.X.RowCount(), numAtt1Levels * numAtt2Levels];
			// Column of each attribute's first coded parameter; its remaining parameters follow in
			// consecutive columns.
			int iAtt1Index = indexhelper.GetIndex(iAtt1, 0);
			int iAtt2Index = indexhelper.GetIndex(iAtt2, 0);

			for (int iResp = 0; iResp < adInteraction.RowCount(); iResp++)
			{
				for (int index1 = 0, index = 0, att1Index = iAtt1Index; index1 < numAtt1Levels; index1++, att1Index++)
				{
					// Restarts at attribute 2's first column for each attribute-1 column.
					int att2Index = iAtt2Index;
					for (int index2 = 0; index2 < numAtt2Levels; index2++, index++, att2Index++)
					{
						adInteraction[iResp, index] = task.X[iResp, att1Index] * task.X[iResp, att2Index];
					}
				}
			}

			return adInteraction;
		}

		/// <summary>
		/// Feeds respondents to the logit estimator with fixed settings: a 0.00001 convergence
		/// limit, 100 iterations, no constraints and no respondent weights.
		/// </summary>
		private class LogitDataProvider : ILogitDataProvider, ILogitSettings
		{
			public LogitDataProvider(RespondentList<BuildRespondent> resps, ChoiceTaskNoneOption enumNone, IAttributeModel model)
			{
				_resps = resps;
				NoneOption = enumNone;
				AttributeModel = model;

				// Labels and NumVariables come from the model passed in, not from X, so that model
				// must describe the columns actually present in X.
				VariableLabels = AttributeModel.GetExpandedVariableLabels(enumNone != ChoiceTaskNoneOption.None, true);
				NumVariables = AttributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, false, enumNone != ChoiceTaskNoneOption.None);
			}

			public IAttributeModel AttributeModel { get; }
			public ChoiceTaskNoneOption NoneOption { get; private set; }
			public IEnumerable<string> VariableLabels { get; private set; }
			public int NumVariables { get; private set; }

			public int NumRespondents => _resps.Count;
			public BuildRespondent GetRespondent(int idx) => _resps[idx];

			public IEnumerable<Constraint> Constraints => null;
			public double ConvergenceLimit => 0.00001;
			public bool EstimateNoneIfPresent => true;
			public BestWorstBuildOptions BestWorstTaskType => BestWorstBuildOptions.BestAndWorst;
			public int MaxIterations => 100;
			public LogitReportDetail ReportDetail => LogitReportDetail.Standard;
			public bool SilentMode => false;
			public double StepValue => 1.0;
			public string Title => "Logit";
			public bool UseRespondentWeights => false;

			private RespondentList<BuildRespondent> _resps;
		}

		/// <summary>
		/// Forwards the estimator's progress, message and cancel calls to the search's progress
		/// object.
		/// </summary>
		private class LogitProgressAdapter : ILogitProgress
		{
			private IInteractionSearchProgress _progress;

			private LogitProgressAdapter()
			{ }

			public static LogitProgressAdapter Create(IInteractionSearchProgress progress)
			{
				return new LogitProgressAdapter
				{
					_progress = progress
				};
			}

			public void ShowProgress() => _progress.ShowProgress();
			public void AddMessage(string strText, double dProgress) => _progress.AddMessage(strText, dProgress);
			public bool CheckForCancel() => _progress.CheckForCancel();
		}
	}
}
