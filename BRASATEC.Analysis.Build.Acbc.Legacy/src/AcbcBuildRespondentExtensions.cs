/*
 * Converts one ACBC respondent record into a build respondent: the kept-level flags, prior
 * constraints, coded tasks as rows of design terms, and any coding warnings. ToBuildResp stores
 * its settings and the respondent in static fields and works out the total parameter count. It
 * then sends each task, by type, to the BYO, screener or standard coder, and all of them read
 * those fields through the shared level-coding helpers. Every coded concept row has the same
 * layout: attribute main-effect terms, interaction products, one slot per attribute needing an
 * extra BYO parameter, then an optional screener slot. Because the state is static, each call
 * replaces the settings and warnings the helpers see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Analysis.Build.Acbc.Legacy
{
	public static class AcbcBuildRespondentExtensions
	{
		#region Fields

		/// <summary>
		/// Settings of the current ToBuildResp call. Every helper below reads these instead of
		/// taking parameters, so they hold meaningful values only after ToBuildResp has assigned
		/// them.
		/// </summary>
		private static IAttributeModel _model = null;
		/// <summary>
		/// Indexed by attribute in RequiresExtraBYOParameter, so it needs an entry for each model
		/// attribute.
		/// </summary>
		private static List<AcbcOmittedLevelOption> _omissions = new List<AcbcOmittedLevelOption>();
		private static VariableCodingMethod _variablePartWorthCoding = VariableCodingMethod.CategoricalEffects;
		private static readonly IVariableCoderFactory _variableCoderFactory = VariableCoderFactory.That;
		/// <summary>
		/// Index of the attribute whose value is the sum of the other attributes' incremental level
		/// values; -1 means there is none.
		/// </summary>
		private static int _summedattribute = -1;
		private static List<int> _byoexcludedattributes = new List<int>();
		/// <summary>
		/// Response weight given to the boundary alternative in the tasks that pair the boundary
		/// with an excluded level.
		/// </summary>
		private static double _byoexcludedleveltaskweight = 1;
		private static bool _includescreener = false;
		private static AcbcEstimationMethod _estimationmethod = default(AcbcEstimationMethod);
		/// <summary>
		/// Length of every coded concept row: the model's coded parameters, plus one per attribute
		/// needing an extra BYO parameter, plus one for the screener when it is included.
		/// </summary>
		private static int _parametercount = 0;
		private static AcbcRespondent _respondent = null;
		/// <summary>
		/// Collects extrapolation messages from the level coders; it is cleared at the start of
		/// each call and returned joined by newlines.
		/// </summary>
		private static readonly List<string> _warnings = new List<string>();

		#endregion

		#region Entry Function

		/// <summary>
		/// Entry point. omissions needs one option per model attribute. A null IncludedLevels
		/// throws. warnings receives newline-separated messages, or an empty string when there are
		/// none.
		/// </summary>
		public static AcbcBuildRespondent ToBuildResp(this AcbcRespondent resp, IAttributeModel modelinfo, IEnumerable<AcbcOmittedLevelOption> omissions, VariableCodingMethod coding, int summedattribute, IEnumerable<int> byoexcludedattributes, double byoexcludedleveltaskweight, bool includescreenerparameter, AcbcEstimationMethod estimationmethod, ref string warnings)
		{
			// Set up the fields
			_model = modelinfo;
			_omissions = omissions.ToList();
			_variablePartWorthCoding = coding;
			_summedattribute = summedattribute;

			// A null exclusion list empties the list left by an earlier call instead of keeping
			// it.
			if (byoexcludedattributes != null)
			{
				_byoexcludedattributes = byoexcludedattributes.ToList();
			}
			else
			{
				_byoexcludedattributes.Clear();
			}

			_byoexcludedleveltaskweight = byoexcludedleveltaskweight;
			_includescreener = includescreenerparameter;
			_estimationmethod = estimationmethod;

			// We are going to use this a great deal, so get the count
			var cnt = _model.GetCodedParameterCount(_variablePartWorthCoding, false, false);

			// Example: 12 coded parameters, two attributes needing an extra BYO parameter and the
			// screener switched on give rows of 15.
			for (var i = 0; i < _model.Count; i++)
			{
				if (RequiresExtraBYOParameter(i))
					cnt++;
			}

			if (_includescreener)
				cnt++;

			_parametercount = cnt;
			// Cleared before any coding so that only this respondent's warnings come back.
			_warnings.Clear();
			_respondent = resp;

			var buildresp = new AcbcBuildRespondent
			{
				ID = resp.ID,
				Weight = resp.Weight
			};

			// Cloned so the build respondent does not share the source array.
			if (resp.Demographics != null)
				buildresp.Demographics = (double[])resp.Demographics.Clone();

			if (resp.IncludedLevels == null)
				throw new Exception("The included levels are null");

			// Take out the placeholders for removed levels if we received an old respondent file code method
			var lstBuildIncluded = new List<bool>();
			// iResponse walks the source flags, which hold one entry per level for each attribute
			// and one for a user-specified attribute; the rebuilt list skips the block of each
			// excluded attribute. Example: attributes with 3, 2 (excluded) and 4 levels give 9
			// source flags and 7 kept ones.
			var iResponse = 0;
			for (var iModel = 0; iModel < _model.Count; iModel++)
			{
				if (_model.AttributeCodingMethods[iModel] == AttributeCodingMethod.UserSpecified)
				{
					lstBuildIncluded.Add(resp.IncludedLevels[iResponse]);
					iResponse++;
				}
				else if (_model.AttributeCodingMethods[iModel] == AttributeCodingMethod.Excluded)
				{
					iResponse += _model[iModel].Count;
				}
				else
				{
					for (var i = 0; i < _model[iModel].Count; i++)
					{
						lstBuildIncluded.Add(resp.IncludedLevels[iResponse]);
						iResponse++;
					}
				}
			}

			buildresp.IncludedLevels = lstBuildIncluded.ToArray();

			// One prior row can yield several constraints; each is coded against the model and the
			// summed attribute.
			if (resp.Priors != null)
			{
				var lstPriorConstraints = new List<AcbcConstraint>();
				for (var r = 0; r < resp.Priors.RowCount(); r++)
					lstPriorConstraints.AddRange(AcbcConstraint.Code(resp.Priors[r], modelinfo, summedattribute));
				buildresp.Constraints = lstPriorConstraints.ToArray();
			}

			var lstTasks = new List<AcbcBuildRespondent.Task>();
			// Task types other than BYO, screener and standard add nothing.
			foreach (var oTask in resp.Tasks)
			{
				switch (oTask.Type)
				{
					case AcbcTaskType.BYO:
						lstTasks.AddRange(CodeBYOTasks(oTask, resp.IncrementalLevelValues));
						break;
					case AcbcTaskType.Screener:
						lstTasks.AddRange(CodeScreenerTasks(oTask));
						break;
					case AcbcTaskType.Standard:
						lstTasks.AddRange(CodeStandardTasks(oTask));
						break;
				}
			}

			// The summed attribute is never BYO-coded, so it is left out of the count that is
			// compared with the exclusion list.
			var intTotalAttributeCount = modelinfo.Count;

			if (_summedattribute != -1)
				intTotalAttributeCount--;

			// With no BYO task, or with every other attribute excluded from BYO coding, the
			// included/excluded boundary tasks are still generated, without a chosen level.
			if (resp.Tasks.Count(t => t.Type == AcbcTaskType.BYO) == 0 || _byoexcludedattributes.Count == intTotalAttributeCount)
			{
				lstTasks.AddRange(CodeMissingLevelTasks());
			}

			// Any null entries are dropped before the array is built.
			buildresp.Tasks = lstTasks.Where(t => t != null).ToArray();

			warnings = string.Join("\n", _warnings.ToArray());
			return buildresp;
		}

		#endregion

		#region Support Functions

		/// <summary>
		/// True when attribute att has no level the respondent kept. Excluded attributes count as
		/// missing and user-specified ones never do. Otherwise the flags are read from the
		/// respondent's raw IncludedLevels, where each earlier attribute takes as many flags as it
		/// has levels; an earlier user-specified attribute makes it throw.
		/// </summary>
		private static bool MissingAllLevels(int att)
		{
			if (_model.AttributeCodingMethods[att] == AttributeCodingMethod.Excluded)
				return true;

			if (_model.AttributeCodingMethods[att] == AttributeCodingMethod.UserSpecified)
				return false;

			// Locate the first parameter and check if all of the levels are excluded
			var start = 0;
			for (var i = 0; i < att; i++)
			{
				switch (_model.AttributeCodingMethods[i])
				{
					case AttributeCodingMethod.PartWorth:
					case AttributeCodingMethod.Piecewise:
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
					case AttributeCodingMethod.Excluded:
						start += _model[i].Count;
						break;
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
				}
			}

			for (var i = 0; i < _model[att].Count; i++)
			{
				if (_respondent.IncludedLevels[start + i])
					return false;
			}

			return true;
		}


		/// <summary>
		/// Level 0 marks an absent level and codes as 0. For ordinary attributes, level is a
		/// 1-based level number mapped to its level value; for the summed attribute it is already
		/// the raw value. Values outside the level range still code, but add a warning.
		/// </summary>
		private static double CodeLinearLevel(int att, double level)
		{
			if (level == 0)
				return 0;

			var value = level;
			if (att != _summedattribute)
				value = _model[att][Convert.ToInt32(level + 0.1) - 1].Value;

			// Determine max and min for range
			var min = _model[att].GetLevelValues(false).Min();
			var max = _model[att].GetLevelValues(false).Max();

			if ((value < min) || (value > max))
				_warnings.Add($"Warning: Respondent '{_respondent.ID}' has an extrapolated value of {value:F2} for attribute {att + 1}.");

			// Example with level values 10, 20, 30: monotone regression maps level 2 (value 20) to
			// 8*(20-10)/20 = 4, giving a 0..8 range. Otherwise a summed value of 25 maps to
			// 2*15/20-1 = 0.5 on -1..1, and non-summed values stay raw.
			if (_estimationmethod == AcbcEstimationMethod.MonotoneRegression)
				value = 8.0 * (value - min) / (max - min);
			else if (att == _summedattribute)
				value = 2.0 * (value - min) / (max - min) - 1.0;

			return value;
		}

		/// <summary>
		/// Same input rules as CodeLinearLevel but on a log scale, so a zero or negative value or
		/// bound throws instead of warning.
		/// </summary>
		private static double CodeLogLinearLevel(int att, double level)
		{
			if (level == 0)
				return 0;

			var value = level;
			if (att != _summedattribute)
				value = _model[att][Convert.ToInt32(level + 0.1) - 1].Value;

			// Determine max and min for range
			var min = _model[att].GetLevelValues(false).Min();
			var max = _model[att].GetLevelValues(false).Max();

			if ((value <= 0) || (min <= 0) || (max <= 0))
				throw new Exception("A value specified for a log-linear attribute is less than or equal to zero, which cannot be evaluated.");

			if ((value < min) || (value > max))
				_warnings.Add($"Warning: Respondent '{_respondent.ID}' has an extrapolated value of {value:F2} for attribute {att + 1}.");

			// Monotone regression spreads the log values over 0..8. Otherwise the log is centred
			// on the midpoint of log min and log max. Example: min 1, max 100, value 10 gives log
			// 10 - log 100 / 2 = 0.
			if (_estimationmethod == AcbcEstimationMethod.MonotoneRegression)
				value = 8.0 * (Math.Log(value) - Math.Log(min)) / (Math.Log(max) - Math.Log(min));
			else
				value = Math.Log(value) - (Math.Log(max) + Math.Log(min)) / 2.0;

			return value;
		}

		/// <summary>
		/// Maps the attribute's value range linearly onto -cnt..cnt, where cnt is the level count
		/// minus one. Example: levels 10, 20, 30 give cnt 2 and map to -2, 0, 2. A range with a
		/// single value codes as 0.
		/// </summary>
		private static double RescalePiecewiseTerm(int att, double value)
		{
			var cnt = (_model[att].Count - 1.0);
			var min = _model[att].GetLevelValues(false).Min();
			var max = _model[att].GetLevelValues(false).Max();

			if (min == max)
				return 0;

			return 2.0 * (value - min) * cnt / (max - min) - cnt;
		}

		/// <summary>
		/// Codes a value as level-count-minus-one terms over the rescaled level positions. The
		/// first term is the position itself, capped at the second breakpoint. Each later term is
		/// how far the value runs past its own breakpoint, capped at the next one, and terms beyond
		/// the value stay 0. Example with positions -2, 0, 2: 25 rescales to 1 and gives [0, 1]; 15
		/// rescales to -1 and gives [-1, 0]. Values below the lowest position throw; values above
		/// the highest warn and are capped there.
		/// </summary>
		private static IEnumerable<double> CodePiecewiseTerms(int att, double value)
		{
			var patt = _model[att];
			var levelcnt = patt.Count;

			// Determine locations of transitions
			var pieceloc = _model[att].GetLevelValues(false).Select(v => RescalePiecewiseTerm(att, v)).ToArray();

			// The rescaled value
			var rvalue = RescalePiecewiseTerm(att, value);

			// Check for min
			if (rvalue < pieceloc.Min())
				throw new Exception($"A value of {value:F2} was specified for a piecewise attribute.  The minimum value is {_model[att].GetLevelValues(false).Min():F2}.");

			if (rvalue > pieceloc.Max())
				_warnings.Add($"Warning: Respondent '{_respondent.ID}' has an extrapolated value of {value:F2} for attribute {att + 1}.");

			// The number of coded parameters
			var codedparametercount = levelcnt - 1;

			// Code the piecewise terms
			var terms = new double[codedparametercount];

			for (var i = 0; i < codedparametercount; i++)
			{
				if (rvalue < pieceloc[i])
					break;

				terms[i] = Math.Min(rvalue, pieceloc[i + 1]);

				if (i > 0)
					terms[i] -= pieceloc[i];
			}

			return terms;
		}

		/// <summary>
		/// An attribute gets an extra BYO parameter only when it is modeled, has no rank order and
		/// its omission option says levels were omitted. Every row appends one slot per such
		/// attribute, in attribute order.
		/// </summary>
		private static bool RequiresExtraBYOParameter(int att)
		{
			return (_model.AttributeCodingMethods[att] != AttributeCodingMethod.Excluded &&
					_model[att].RankOrder == AttributeRankOrder.None &&
					_omissions[att] == AcbcOmittedLevelOption.LevelsOmitted);
		}

		#endregion

		#region BYO

		/// <summary>
		/// The BYO task holds one concept, task[0]. It gives the chosen 1-based level per attribute
		/// (0 for none) and, in the summed attribute's slot, the total. For each codeable attribute
		/// with a chosen level it yields a choice among the respondent's included levels. For
		/// attributes needing an extra parameter it also yields one boundary pair per level.
		/// </summary>
		private static IEnumerable<AcbcBuildRespondent.Task> CodeBYOTasks(AcbcTask task, double[][] aadIncrementalLevelValues)
		{
			var lstTasks = new List<AcbcBuildRespondent.Task>();

			// Keep track of which attributes have available levels
			var lstMissing = new List<double>();
			var lstNotMissing = new List<double>();

			var natt = _model.Count;
			var availableatt = new bool[natt];
			availableatt.Initialize(true);
			// The summed attribute, excluded attributes, attributes with no kept level and those
			// listed for BYO exclusion are all struck out before coding.
			if (_summedattribute != -1)
				availableatt[_summedattribute] = false;

			for (var i = 0; i < natt; i++)
			{
				if (_model.AttributeCodingMethods[i] == AttributeCodingMethod.Excluded)
					availableatt[i] = false;
			}

			// Check for attributes with no levels available
			for (var i = 0; i < natt; i++)
			{
				if (MissingAllLevels(i))
					availableatt[i] = false;
			}

			// Check for a specified set of excluded attributes
			foreach (var a in _byoexcludedattributes)
				availableatt[a] = false;

			for (var i = 0; i < natt; i++)
			{
				// Determine if the level is available to code
				if (availableatt[i] && task[0][i] != 0)
				{
					// Determine the total price for the rest of the attributes
					double totalvalue = 0;
					// totalvalue is the total minus the chosen level's incremental value, so it
					// prices everything else; task[0][i] - 0.9 turns level number 2 into index 1.
					// Example: a total of 500 and a chosen increment of 120 give 380.
					if (_summedattribute >= 0)
						totalvalue = task[0][_summedattribute] - aadIncrementalLevelValues[i][Convert.ToInt32(task[0][i] - 0.9)];

					// Take into account that the terms will be shifted down by the minimum incremental value, so shift everything up
					if (_summedattribute != -1)
					{
						if (_model.AttributeCodingMethods[_summedattribute] == AttributeCodingMethod.LogLinear ||
							_model.AttributeCodingMethods[_summedattribute] == AttributeCodingMethod.Piecewise)
						{
							var dAdjSum = totalvalue;

							var dAdjMinIVL = aadIncrementalLevelValues[i][0];
							for (var k = 1; k < _model[i].Count; k++)
								dAdjMinIVL = Math.Min(aadIncrementalLevelValues[i][k], dAdjMinIVL);

							// For a log-linear or piecewise summed attribute, the rest price is
							// raised so the cheapest level of attribute i lands exactly on the
							// summed attribute's first level value. Example: first value 100, rest
							// 80 and cheapest increment 10 give 90, so 10 is added and totalvalue
							// becomes 90.
							if ((dAdjSum + dAdjMinIVL) < _model[_summedattribute][0].Value)
							{
								totalvalue += _model[_summedattribute][0].Value - (totalvalue + dAdjMinIVL);
							}
						}
					}

					// If the respondent does not use all levels, we need to create special tasks to handle included / excluded levels
					if (RequiresExtraBYOParameter(i))
					{
						// Code the tasks for the level chosen
						GetBYOIncludedLevels(i, ref lstNotMissing, ref lstMissing);

						// One concept per included level, each pricing attribute i at that level.
						// Y is 1 only for the chosen level, compared as a zero-based index.
						var aadConceptX = new List<double[]>();
						var adConceptY = new List<double>();
						foreach (var dLevelLoc in lstNotMissing)
						{
							var iLevelLoc = Convert.ToInt32(dLevelLoc);

							aadConceptX.Add(CodeBYOConcept(i, iLevelLoc, totalvalue, aadIncrementalLevelValues).ToArray());
							adConceptY.Add(task[0][i] - 1.0 == iLevelLoc ? 1 : 0);
						}

						lstTasks.Add(new AcbcBuildRespondent.Task
						{
							Type = task.Type,
							X = aadConceptX.ToArray(),
							Y = adConceptY.ToArray()
						});

						// Excluded levels are treated the same as unmodeled levels
						for (var j = 0; j < lstMissing.Count; j++)
						{
							// Each excluded level becomes a pair of the boundary row against that
							// level's concept, with the boundary chosen at weight
							// _byoexcludedleveltaskweight.
							aadConceptX.Clear();
							aadConceptX.Add(CodeBYOBoundary(i).ToArray());
							aadConceptX.Add(CodeBYOConcept(i, lstMissing[j], totalvalue, aadIncrementalLevelValues).ToArray());

							lstTasks.Add(new AcbcBuildRespondent.Task
							{
								Type = task.Type,
								X = aadConceptX.ToArray(),
								Y = new[] { _byoexcludedleveltaskweight, 0  }
							});
						}

						// Each included level is also paired with the boundary, but here the
						// concept is the chosen alternative.
						for (var j = 0; j < lstNotMissing.Count; j++)
						{
							aadConceptX.Clear();
							aadConceptX.Add(CodeBYOBoundary(i).ToArray());
							aadConceptX.Add(CodeBYOConcept(i, lstNotMissing[j], totalvalue, aadIncrementalLevelValues).ToArray());

							lstTasks.Add(new AcbcBuildRespondent.Task
							{
								Type = task.Type,
								X = aadConceptX.ToArray(),
								Y = new double[] { 0, 1 }
							});
						}
					}
					else
					{
						// Code the tasks for the level chosen
						GetBYOIncludedLevels(i, ref lstNotMissing, ref lstMissing);

						// Without an extra parameter, only the choice among the included levels is
						// coded.
						var aadConceptX = new List<double[]>();
						var adConceptY = new List<double>();
						foreach (var dLevelLoc in lstNotMissing)
						{
							var iLevelLoc = Convert.ToInt32(dLevelLoc);

							aadConceptX.Add(CodeBYOConcept(i, iLevelLoc, totalvalue, aadIncrementalLevelValues).ToArray());
							adConceptY.Add(task[0][i] - 1.0 == iLevelLoc ? 1 : 0);
						}

						lstTasks.Add(new AcbcBuildRespondent.Task
						{
							Type = task.Type,
							X = aadConceptX.ToArray(),
							Y = adConceptY.ToArray()
						});
					}
				}
			}

			return lstTasks;
		}

		/// <summary>
		/// Fills the two lists with the zero-based level indices of att that the respondent kept or
		/// dropped. Both lists are cleared first, so callers can reuse them. The offset into the
		/// raw flags is the sum of the level counts of all earlier attributes, whatever their
		/// coding method.
		/// </summary>
		private static void GetBYOIncludedLevels(int att, ref List<double> lstIncluded, ref List<double> lstExcluded)
		{
			var start = 0;
			for (var i = 0; i < att; i++)
			{
				start += _model[i].Count;
			}

			lstIncluded.Clear();
			lstExcluded.Clear();

			for (var i = 0; i < _model[att].Count; i++)
			{
				if (_respondent.IncludedLevels[start++])
					lstIncluded.Add(i);
				else
					lstExcluded.Add(i);
			}
		}

		/// <summary>
		/// Builds one full row for a concept in which only attribute att is present, at zero-based
		/// level levelcode. The summed attribute is coded at totalvalue plus that level's
		/// incremental value, but only when incremental values are given. Every other attribute
		/// gets zero terms of its usual width. Example: with a linear summed attribute, totalvalue
		/// 380 and increment 120 code the raw value 500.
		/// </summary>
		private static IEnumerable<double> CodeBYOConcept(int att, double levelcode, double totalvalue, double[][] aadIncrementalLevelValues)
		{
			var terms = new List<double>();
			var code = Convert.ToInt32(levelcode + 0.1);

			for (var i = 0; i < _model.Count; i++)
			{
				switch (_model.AttributeCodingMethods[i])
				{
					case AttributeCodingMethod.PartWorth:
						// A nominal coder is built from the attribute's level values; it codes
						// 1-based levels, hence code + 1.
						var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[i].GetLevelValues(false), double.Epsilon);

						if (i == att)
							terms.AddRange(coder.CodeValue(code + 1));
						else if (i == _summedattribute) // Allow the summed attribute to be qualitative, and just set it to all zero.  This is just a necessary nuisance due to the need to specify a reference level at build time.
							throw new Exception("This feature is not available.");
						else
							terms.AddRange(new double[coder.CodedParameterCount]);
						break;
					case AttributeCodingMethod.Linear:
						if (i == att)
							terms.Add(CodeLinearLevel(i, code + 1));
						else if (i == _summedattribute && aadIncrementalLevelValues != null)
						{
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][code];

							terms.Add(CodeLinearLevel(i, sum));
						}
						else
							terms.Add(0);
						break;
					case AttributeCodingMethod.LogLinear:
						if (i == att)
							terms.Add(CodeLogLinearLevel(i, code + 1));
						else if (i == _summedattribute && aadIncrementalLevelValues != null)
						{
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][code];

							terms.Add(CodeLogLinearLevel(i, sum));
						}
						else
							terms.Add(0);
						break;
					case AttributeCodingMethod.Piecewise:
						// Start with the values themselves
						if (i == att)
							terms.AddRange(CodePiecewiseTerms(i, _model[i][Convert.ToInt32(code + 0.1)].Value));
						else if (i == _summedattribute && aadIncrementalLevelValues != null)
						{
							// Add the incremental level values to the total value
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][Convert.ToInt32(code + 0.1)];

							terms.AddRange(CodePiecewiseTerms(i, sum));
						}
						else
							terms.AddRange(new double[_model[i].Count - 1]);
						break;
					case AttributeCodingMethod.UserSpecified:
						// A user-specified attribute receives the concept's level index itself,
						// whichever attribute is being shown.
						terms.Add(code);
						break;
				}
			}

			// Each interaction adds the products of the two attributes' terms, with the first
			// attribute's terms outer. An excluded attribute leaves no terms, so its interaction
			// adds nothing. Example: 2 and 3 terms give 6 products, ordered t1[0]*t2[0],
			// t1[0]*t2[1] and so on.
			for (var i = 0; i < _model.Interactions.Count; i++)
			{
				var inter = _model.Interactions[i];
				var attidx1 = inter.Attribute1;
				var attidx2 = inter.Attribute2;

				var terms1 = new double[0];
				var terms2 = new double[0];

				switch (_model.AttributeCodingMethods[attidx1])
				{
					case AttributeCodingMethod.PartWorth:
						var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[attidx1].GetLevelValues(false), double.Epsilon);

						if (attidx1 == att)
							terms1 = coder.CodeValue(code + 1).ToArray();
						else
						{
							if (attidx1 == _summedattribute) // Allow the summed attribute to be qualitative, and just set it to all zero.  This is just a nuisance due to the need to specify a reference level at build time.
								throw new Exception("This feature is not available.");
							else
								terms1 = new double[coder.CodedParameterCount];
						}
						break;
					case AttributeCodingMethod.Linear:
						if (attidx1 == att)
							terms1 = new[] { CodeLinearLevel(attidx1, code + 1) };
						else if (attidx1 == _summedattribute && aadIncrementalLevelValues != null)
						{
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][Convert.ToInt32(code + 0.1)];

							terms1 = new[] { CodeLinearLevel(attidx1, sum) };
						}
						else
							terms1 = new double[1];
						break;
					case AttributeCodingMethod.LogLinear:
						if (attidx1 == att)
							terms1 = new[] { CodeLogLinearLevel(attidx1, code + 1) };
						else if (attidx1 == _summedattribute && aadIncrementalLevelValues != null)
						{
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][Convert.ToInt32(code + 0.1)];

							terms1 = new[] { CodeLogLinearLevel(attidx1, sum) };
						}
						else
							terms1 = new double[1];
						break;
					case AttributeCodingMethod.Piecewise:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
					case AttributeCodingMethod.Excluded:
						// Intentionally left not implemented.
						break;
				}

				switch (_model.AttributeCodingMethods[attidx2])
				{
					case AttributeCodingMethod.PartWorth:
						var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[attidx2].GetLevelValues(false), double.Epsilon);

						if (attidx2 == att)
							terms2 = coder.CodeValue(code + 1).ToArray();
						else
						{
							if (attidx2 == _summedattribute) // Allow the summed attribute to be qualitative, and just set it to all zero.  This is just a nuisance due to the need to specify a reference level at build time.
								throw new Exception("This feature is not available.");
							else
								terms2 = new double[coder.CodedParameterCount];
						}
						break;
					case AttributeCodingMethod.Linear:
						if (attidx2 == att)
							terms2 = new[] { CodeLinearLevel(attidx2, code + 1) };
						else if (attidx2 == _summedattribute && aadIncrementalLevelValues != null)
						{
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][Convert.ToInt32(code + 0.1)];

							terms2 = new[] { CodeLinearLevel(attidx2, sum) };
						}
						else
							terms2 = new double[1];
						break;
					case AttributeCodingMethod.LogLinear:
						if (attidx2 == att)
							terms2 = new[] { CodeLogLinearLevel(attidx2, code + 1) };
						else if (attidx2 == _summedattribute && aadIncrementalLevelValues != null)
						{
							var sum = totalvalue;
							sum += aadIncrementalLevelValues[att][Convert.ToInt32(code + 0.1)];

							terms2 = new[] { CodeLogLinearLevel(attidx2, sum) };
						}
						else
							terms2 = new double[1];
						break;
					case AttributeCodingMethod.Piecewise:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
					case AttributeCodingMethod.Excluded:
						// Intentionally left not implemented.
						break;
				}

				for (var j = 0; j < terms1.Length; j++)
				{
					for (var k = 0; k < terms2.Length; k++)
						terms.Add(terms1[j] * terms2[k]);
				}
			}

			// The zero-filled extra BYO and screener slots keep the row at _parametercount, so it
			// lines up with CodeBYOBoundary.
			for (var att2 = 0; att2 < _model.Count; att2++)
			{
				if (RequiresExtraBYOParameter(att2))
					terms.Add(0);
			}

			if (_includescreener)
				terms.Add(0);

			return terms;
		}

		/// <summary>
		/// Returns a row of the full parameter length with a single 1 in att's extra BYO slot;
		/// these slots follow all coded parameters in attribute order. Example: with 10 coded
		/// parameters and attributes 0 and 2 needing extras, att 2 gets index 11 in a row of 12 (13
		/// with the screener).
		/// </summary>
		private static IEnumerable<double> CodeBYOBoundary(int att)
		{
			int natt = -1;

			int natttotal = _model.GetCodedParameterCount(_variablePartWorthCoding, false, false);

			for (var i = 0; i < _model.Count; i++)
			{
				if (RequiresExtraBYOParameter(i))
					natttotal++;

				// Callers pass only attributes for which RequiresExtraBYOParameter holds, so natt
				// lands on that attribute's own slot.
				if (i == att)
					natt = natttotal - 1;
			}

			// Check for the screener
			if (_includescreener)
				natttotal++;

			var terms = new double[natttotal];
			terms[natt] = 1;

			return terms;
		}

		#endregion

		#region Missing

		/// <summary>
		/// Fallback for respondents without usable BYO data. For each codeable attribute needing an
		/// extra BYO parameter, it pairs the boundary row with each excluded level (boundary chosen
		/// at the excluded-level weight) and with each included level (concept chosen). No choice
		/// task is made and BYO exclusions are not applied. Concepts get totalvalue 0 and no
		/// incremental values, so the summed attribute codes as zeros.
		/// </summary>
		private static IEnumerable<AcbcBuildRespondent.Task> CodeMissingLevelTasks()
		{
			var lstTasks = new List<AcbcBuildRespondent.Task>();

			// Keep track of which attributes have available levels
			var lstMissing = new List<double>();
			var lstNotMissing = new List<double>();

			var natt = _model.Count;
			var availableatt = new bool[natt];
			availableatt.Initialize(true);
			if (_summedattribute != -1)
				availableatt[_summedattribute] = false;

			for (var i = 0; i < natt; i++)
			{
				if (_model.AttributeCodingMethods[i] == AttributeCodingMethod.Excluded)
					availableatt[i] = false;
			}

			// Check for attributes with no levels available
			for (var i = 0; i < natt; i++)
			{
				if (MissingAllLevels(i))
					availableatt[i] = false;
			}

			for (var i = 0; i < natt; i++)
			{
				// Determine if the level is available to code
				if (availableatt[i])
				{
					// If the respondent does not use all levels, we need to create special tasks to handle included / excluded levels
					if (RequiresExtraBYOParameter(i))
					{
						// Code the tasks for the level chosen
						GetBYOIncludedLevels(i, ref lstNotMissing, ref lstMissing);

						var aadConceptX = new List<double[]>();

						// Excluded levels are treated the same as unmodeled levels
						for (var j = 0; j < lstMissing.Count; j++)
						{
							aadConceptX.Clear();
							aadConceptX.Add(CodeBYOBoundary(i).ToArray());
							aadConceptX.Add(CodeBYOConcept(i, lstMissing[j], 0, null).ToArray());

							lstTasks.Add(new AcbcBuildRespondent.Task
							{
								Type = AcbcTaskType.BYO,
								X = aadConceptX.ToArray(),
								Y = new[] { _byoexcludedleveltaskweight, 0 }
							});
						}

						for (var j = 0; j < lstNotMissing.Count; j++)
						{
							aadConceptX.Clear();
							aadConceptX.Add(CodeBYOBoundary(i).ToArray());
							aadConceptX.Add(CodeBYOConcept(i, lstNotMissing[j], 0, null).ToArray());

							lstTasks.Add(new AcbcBuildRespondent.Task
							{
								Type = AcbcTaskType.BYO,
								X = aadConceptX.ToArray(),
								Y = new double[] { 0, 1 }
							});
						}
					}
				}
			}

			return lstTasks;
		}

		#endregion

		#region Screener

		/// <summary>
		/// Each concept becomes its own two-alternative task of the coded concept against the
		/// screener row. A level of 0 codes as zeros for part-worth attributes and as 0 through the
		/// linear and log-linear coders. Excluded attributes contribute no terms.
		/// </summary>
		private static IEnumerable<AcbcBuildRespondent.Task> CodeScreenerTasks(AcbcTask task)
		{
			var lstTasks = new List<AcbcBuildRespondent.Task>();

			// This has potentially multiple selections (even though the interface does not currently allow it)
			// We will convert this to two concept groups with 1 vs 0 and 0 vs 1 for the accepted vs rejected indicator
			// this way the correct and incorrect responses have the desired weights.
			var screenerparameters = new double[_parametercount];
			// When the screener parameter is included in _parametercount, it is the last slot,
			// matching the trailing placeholder below; otherwise this vector stays all zeros.
			if (_includescreener)
				screenerparameters[_parametercount - 1] = 1;

			// Since the responses are locked, only two combinations are possible; let's just repeat the dumb way
			for (var c = 0; c < task.ConceptCount; c++)
			{
				var x = new List<double>();

				for (var att2 = 0; att2 < _model.Count; att2++)
				{
					switch (_model.AttributeCodingMethods[att2])
					{
						case AttributeCodingMethod.PartWorth:
							var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[att2].GetLevelValues(false), double.Epsilon);

							if (task[c][att2] > 0)
								x.AddRange(coder.CodeValue(task[c][att2]));
							else
								x.AddRange(new double[coder.CodedParameterCount]);
							break;
						case AttributeCodingMethod.Linear:
							x.Add(CodeLinearLevel(att2, task[c][att2]));
							break;
						case AttributeCodingMethod.LogLinear:
							x.Add(CodeLogLinearLevel(att2, task[c][att2]));
							break;
						case AttributeCodingMethod.Piecewise:
							x.AddRange(CodePiecewiseTerms(att2, task[c][att2]));
							break;
						case AttributeCodingMethod.UserSpecified:
							x.Add(task[c][att2]);
							break;
					}
				}

				// For each interaction in the model, determine the terms and the codings
				for (var i = 0; i < _model.Interactions.Count; i++)
				{
					var inter = _model.Interactions[i];
					var attidx1 = inter.Attribute1;
					var attidx2 = inter.Attribute2;

					var terms1 = new double[0];
					var terms2 = new double[0];

					switch (_model.AttributeCodingMethods[attidx1])
					{
						case AttributeCodingMethod.PartWorth:
							var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[attidx1].GetLevelValues(false), double.Epsilon);

							if (task[c][attidx1] > 0)
								terms1 = coder.CodeValue(task[c][attidx1]).ToArray();
							else
								terms1 = new double[coder.CodedParameterCount];
							break;
						case AttributeCodingMethod.Linear:
							terms1 = new[] { CodeLinearLevel(attidx1, task[c][attidx1]) };
							break;
						case AttributeCodingMethod.LogLinear:
							terms1 = new[] { CodeLogLinearLevel(attidx1, task[c][attidx1]) };
							break;
						case AttributeCodingMethod.Piecewise:
						case AttributeCodingMethod.UserSpecified:
							throw new Exception("This feature is not available.");
						case AttributeCodingMethod.Excluded:
							// Intentionally left not implemented.
							break;
					}

					switch (_model.AttributeCodingMethods[attidx2])
					{
						case AttributeCodingMethod.PartWorth:
							var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[attidx2].GetLevelValues(false), double.Epsilon);

							if (task[c][attidx2] > 0)
								terms2 = coder.CodeValue(task[c][attidx2]).ToArray();
							else
								terms2 = new double[coder.CodedParameterCount];
							break;
						case AttributeCodingMethod.Linear:
							terms2 = new[] { CodeLinearLevel(attidx2, task[c][attidx2]) };
							break;
						case AttributeCodingMethod.LogLinear:
							terms2 = new[] { CodeLogLinearLevel(attidx2, task[c][attidx2]) };
							break;
						case AttributeCodingMethod.Piecewise:
						case AttributeCodingMethod.UserSpecified:
							throw new Exception("This feature is not available.");
						case AttributeCodingMethod.Excluded:
							// Intentionally left not implemented.
							break;
					}

					// Create all possible multiplications
					for (var j = 0; j < terms1.Length; j++)
					{
						for (var k = 0; k < terms2.Length; k++)
							x.Add(terms1[j] * terms2[k]);
					}
				}

				// Add terms for the restricted attributes
				for (int att2 = 0; att2 < _model.Count; att2++)
				{
					if (RequiresExtraBYOParameter(att2))
						x.Add(0);
				}

				// Add a placeholder for the screener term
				if (_includescreener)
					x.Add(0);

				// Create the responses
				var y = new double[2];
				// A response of 1 marks the concept as chosen; any other value marks the screener
				// row as chosen.
				if (task.Responses[c] == 1)
					y[0] = 1;
				else
					y[1] = 1;

				lstTasks.Add(new AcbcBuildRespondent.Task
				{
					Type = AcbcTaskType.Screener,
					X = new[] { x.ToArray(), screenerparameters },
					Y = y
				});
			}

			return lstTasks;
		}

		#endregion

		#region Standard

		/// <summary>
		/// Codes all concepts into a single choice task whose Y is a copy of the responses. More
		/// than one response of 1 throws, while a task with no 1 at all passes through.
		/// </summary>
		private static IEnumerable<AcbcBuildRespondent.Task> CodeStandardTasks(AcbcTask task)
		{
			var lstConcepts = new List<double[]>();

			if (task.Responses.Where(r => r == 1).Count() > 1)
				throw new Exception("The task has more than one response.");

			// Code the task as a choice set
			for (var c = 0; c < task.ConceptCount; c++)
			{
				var x = new List<double>();

				for (var att2 = 0; att2 < _model.Count; att2++)
				{
					switch (_model.AttributeCodingMethods[att2])
					{
						case AttributeCodingMethod.PartWorth:
							var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[att2].GetLevelValues(false), double.Epsilon);

							// Level 0 means the attribute is absent from the concept, so it codes
							// as zeros of the coder's width.
							if (task[c][att2] > 0)
								x.AddRange(coder.CodeValue(task[c][att2]));
							else
								x.AddRange(new double[coder.CodedParameterCount]);
							break;
						case AttributeCodingMethod.Linear:
							x.Add(CodeLinearLevel(att2, task[c][att2]));
							break;
						case AttributeCodingMethod.LogLinear:
							x.Add(CodeLogLinearLevel(att2, task[c][att2]));
							break;
						case AttributeCodingMethod.Piecewise:
							x.AddRange(CodePiecewiseTerms(att2, task[c][att2]));
							break;
						case AttributeCodingMethod.UserSpecified:
							x.Add(task[c][att2]);
							break;
					}
				}

				// For each interaction in the model, determine the terms and the codings
				for (var i = 0; i < _model.Interactions.Count; i++)
				{
					var inter = _model.Interactions[i];
					var attidx1 = inter.Attribute1;
					var attidx2 = inter.Attribute2;

					var terms1 = new double[0];
					var terms2 = new double[0];

					switch (_model.AttributeCodingMethods[attidx1])
					{
						case AttributeCodingMethod.PartWorth:
							var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[attidx1].GetLevelValues(false), double.Epsilon);

							if (task[c][attidx1] > 0)
								terms1 = coder.CodeValue(task[c][attidx1]).ToArray();
							else
								terms1 = new double[coder.CodedParameterCount];
							break;
						case AttributeCodingMethod.Linear:
							terms1 = new[] { CodeLinearLevel(attidx1, task[c][attidx1]) };
							break;
						case AttributeCodingMethod.LogLinear:
							terms1 = new[] { CodeLogLinearLevel(attidx1, task[c][attidx1]) };
							break;
						case AttributeCodingMethod.Piecewise:
						case AttributeCodingMethod.UserSpecified:
							throw new Exception("This feature is not available.");
						case AttributeCodingMethod.Excluded:
							// Intentionally left not implemented.
							break;
					}

					switch (_model.AttributeCodingMethods[attidx2])
					{
						case AttributeCodingMethod.PartWorth:
							var coder = _variableCoderFactory.Create(VariableType.Nominal, _variablePartWorthCoding, _model[attidx2].GetLevelValues(false), double.Epsilon);

							if (task[c][attidx2] > 0)
								terms2 = coder.CodeValue(task[c][attidx2]).ToArray();
							else
								terms2 = new double[coder.CodedParameterCount];
							break;
						case AttributeCodingMethod.Linear:
							terms2 = new[] { CodeLinearLevel(attidx2, task[c][attidx2]) };
							break;
						case AttributeCodingMethod.LogLinear:
							terms2 = new[] { CodeLogLinearLevel(attidx2, task[c][attidx2]) };
							break;
						case AttributeCodingMethod.Piecewise:
						case AttributeCodingMethod.UserSpecified:
							throw new Exception("This feature is not available.");
						case AttributeCodingMethod.Excluded:
							// Intentionally left not implemented.
							break;
					}

					// Create all possible multiplications
					for (var j = 0; j < terms1.Length; j++)
					{
						for (var k = 0; k < terms2.Length; k++)
							x.Add(terms1[j] * terms2[k]);
					}
				}

				// Add terms for the restricted attributes
				for (var att2 = 0; att2 < _model.Count; att2++)
				{
					if (RequiresExtraBYOParameter(att2))
						x.Add(0);
				}

				// See if a placeholder is needed for the screener
				if (_includescreener)
					x.Add(0);

				// Add the concept to the list
				lstConcepts.Add(x.ToArray());
			}

			// Return the group of coded tasks
			var lstTasks = new List<AcbcBuildRespondent.Task>();
			// The responses are cloned so the task does not share the source array.
			lstTasks.Add(new AcbcBuildRespondent.Task
			{
				Type = AcbcTaskType.Standard,
				X = lstConcepts.ToArray(),
				Y = (double[])task.Responses.Clone()
			});
			return lstTasks;
		}

		#endregion
	}
}
