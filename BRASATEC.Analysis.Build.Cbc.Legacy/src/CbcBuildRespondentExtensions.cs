using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.VariableCoding.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
	/// <summary>
	/// Builds per-respondent design matrices (X: one row per alternative) and choice vectors (Y)
	/// from raw choice tasks, with effects coding for part-worth attributes. A single survey task
	/// can yield zero, one or several coded tasks.
	/// </summary>
	public static class CbcBuildRespondentExtensions
	{
		/// <summary>
		/// Task filters, none removal and best/worst removal run in that order per task. A task
		/// that codes to nothing contributes no rows.
		/// </summary>
		public static CbcBuildRespondent ToBuildResp(this CbcRespondent resp, IAttributeModel model, ICbcChoiceTaskListItemList taskFilter = null, CbcChoiceTaskResponseType responseType = CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption noneOption = CbcChoiceTaskNoneOption.NotPresent, CbcBuildRespondentOptions options = CbcBuildRespondentOptions.None)
		{
			var b = new CbcBuildRespondent
			{
				ID = resp.ID
			};
			if (resp.DemographicCount > 0)
				b.Demographics = resp.Demographics;

			var coder = new ConceptCoding(model);
			var tasks = new List<CbcBuildRespondent.Task>();
			for (var i = 0; i < resp.TaskCount; ++i)
			{
				if (taskFilter != null && !taskFilter[i].IncludeTask)
					continue;

				var task = resp.Tasks[i];
				var removeNone = noneOption != CbcChoiceTaskNoneOption.NotPresent && options.HasFlag(CbcBuildRespondentOptions.RemoveNone);
				if (removeNone)
					task = task.CopyWithoutNone();
				if (responseType == CbcChoiceTaskResponseType.BestWorst && options.HasFlag(CbcBuildRespondentOptions.RemoveWorst))
					task = task.CopyWithoutWorst();
				if (responseType == CbcChoiceTaskResponseType.BestWorst && options.HasFlag(CbcBuildRespondentOptions.RemoveBest))
					task = task.CopyWithoutBest();

				// Once the none concept is stripped from the task, it is coded as if there were no
				// none option, or the trailing none column would still be appended.
				var noneop = removeNone ? CbcChoiceTaskNoneOption.NotPresent : noneOption;

				switch (noneop)
				{
					case CbcChoiceTaskNoneOption.NotPresent:
					case CbcChoiceTaskNoneOption.Present:
						AddRange(tasks, CodeTask(task, coder, noneop));
						break;
					case CbcChoiceTaskNoneOption.DualResponse:
						switch (task.DualResponseChoice)
						{
							case CbcDualNoneResponse.Missing:
								AddRange(tasks, CodeTask_DualResponseMissing(task, coder, noneop));
								break;
							case CbcDualNoneResponse.WouldNotChoose:
								AddRange(tasks, CodeTask_DualResponseWouldNotChoose(task, coder, noneop));
								break;
							case CbcDualNoneResponse.WouldChoose:
								AddRange(tasks, CodeTask(task, coder, noneop));
								break;
						}
						break;
				}
			}

			// Dropping best answers leaves only worst-derived tasks, whose attribute columns are
			// negated a second time here; the dual-response none column is the last one and is
			// left unsigned.
			if (tasks.Count > 0 && options.HasFlag(CbcBuildRespondentOptions.RemoveBest))
			{
				var attrcount = tasks[0].X.ColumnCount();
				if (noneOption == CbcChoiceTaskNoneOption.DualResponse && !options.HasFlag(CbcBuildRespondentOptions.RemoveNone))
					attrcount--;

				foreach (var t in tasks)
					foreach (var row in t.X)
						for (var k = 0; k < attrcount; ++k)
							row[k] *= -1;
			}

			b.Tasks = tasks.ToArray();
			return b;
		}

		static void AddRange<T>(List<T> lst, IEnumerable<T> col)
		{
			if (col == null)
				return;
			lst.AddRange(col);
		}

		static CbcBuildRespondent.Task ToTask(IList<double[]> x, IEnumerable<double> y, double sign = 1)
		{
			return new CbcBuildRespondent.Task
			{
				X = x.Select(row => row.Select(v => v * sign).ToArray()).ToArray(),
				Y = y.ToArray()
			};
		}

		static double[] Choice(int count, int chosen)
		{
			var y = new double[count];
			y[chosen] = 1;
			return y;
		}

		//Codes task when no data was missing
		static IEnumerable<CbcBuildRespondent.Task> CodeTask(CbcChoiceTask task, ConceptCoding coder, CbcChoiceTaskNoneOption none)
		{
			if (task.HasBestWorstResponse)
				return CodeBestWorstTasks(task, coder, none);

			if (!task.HasResponse)
				return null;

			// An explicit none concept is taken out of its original position and appended as the
			// last row, so its Y entry also moves to the end.
			var noneindex = none == CbcChoiceTaskNoneOption.Present ? task.NoneConceptIndex : -1;
			var total = task.Responses.Sum();

			var x = new List<double[]>();
			var y = new List<double>();
			for (var l = 0; l < task.NumConcepts; ++l)
			{
				if (noneindex != l)
				{
					x.Add(coder.CodeConcept(task[l], none));
					y.Add(task.Responses[l] / total);
				}
			}

			if (noneindex > -1)
			{
				x.Add(coder.CodeNone());
				y.Add(task.Responses[noneindex] / total);
			}
			// With a dual response that would choose, a none row with Y = 0 records that a product
			// was preferred over none.
			if (none == CbcChoiceTaskNoneOption.DualResponse)
			{
				x.Add(coder.CodeNone());
				y.Add(0);
			}

			return new[] { ToTask(x, y) };
		}

		//Coding of best-worst variant: one task for the best choice, one with negated rows for the worst
		static IEnumerable<CbcBuildRespondent.Task> CodeBestWorstTasks(CbcChoiceTask task, ConceptCoding coder, CbcChoiceTaskNoneOption none)
		{
			var noneIndex = none == CbcChoiceTaskNoneOption.Present ? task.NoneConceptIndex : -1;
			var taskX = new List<double[]>();
			for (var i = 0; i < task.NumConcepts; ++i)
				if (noneIndex != i)
					taskX.Add(coder.CodeConcept(task[i], none));
			if (noneIndex > -1 || none == CbcChoiceTaskNoneOption.DualResponse)
				taskX.Add(coder.CodeNone());

			var best = task.Responses.IndexOf(y => y == 1);
			var worst = task.Responses.IndexOf(y => y == -1);

			var output = new List<CbcBuildRespondent.Task>
			{
				ToTask(taskX, Choice(taskX.Count, best == noneIndex ? taskX.Count - 1 : (noneIndex > -1 && best > noneIndex ? best - 1 : best)))
			};
			// The appended dual-response none row is dropped from the worst task, since none
			// cannot be picked as worst.
			var worstX = none == CbcChoiceTaskNoneOption.DualResponse ? taskX.Take(taskX.Count - 1).ToList() : taskX;
			output.Add(ToTask(worstX, Choice(worstX.Count, worst == noneIndex ? taskX.Count - 1 : (noneIndex > -1 && worst > noneIndex ? worst - 1 : worst)), -1));
			return output;
		}

		//Codes task when the dual response says the respondent would not choose
		static IEnumerable<CbcBuildRespondent.Task> CodeTask_DualResponseWouldNotChoose(CbcChoiceTask task, ConceptCoding coder, CbcChoiceTaskNoneOption none)
		{
			if (task.HasBestWorstResponse)
				return CodeBestWorstTasks_DualResponseWouldNotChoose(task, coder, none);

			var tasks = new List<CbcBuildRespondent.Task>();
			var nConcepts = task.NumConcepts;
			if (task.HasNoneConcept)
				nConcepts--;

			var choicesX = new List<double[]>();
			for (var i = 0; i < nConcepts; ++i)
				choicesX.Add(coder.CodeConcept(task[i], none));

			// A zero sum means no product was picked, so only the none-wins task is emitted. Y here
			// holds raw responses and is not normalised.
			if (task.Responses.Sum() != 0)
				tasks.Add(ToTask(choicesX, task.Responses.Take(nConcepts)));

			// The product rows again, with the none row chosen.
			var noneX = choicesX.ToList();
			noneX.Add(coder.CodeNone());
			tasks.Add(ToTask(noneX, Choice(noneX.Count, noneX.Count - 1)));

			return tasks;
		}

		//Codes task when the dual response says the respondent would not choose, variant with best-worst
		static IEnumerable<CbcBuildRespondent.Task> CodeBestWorstTasks_DualResponseWouldNotChoose(CbcChoiceTask task, ConceptCoding coder, CbcChoiceTaskNoneOption none)
		{
			var tasks = new List<CbcBuildRespondent.Task>();
			var best = task.Responses.IndexOf(y => y == 1);
			var worst = task.Responses.IndexOf(y => y == -1);
			var noneindex = none == CbcChoiceTaskNoneOption.Present ? task.NoneConceptIndex : -1;

			var choiceX = new List<double[]>();
			for (var i = 0; i < task.NumConcepts; ++i)
				if (noneindex != i)
					choiceX.Add(coder.CodeConcept(task[i], none));

			if (best != noneindex && best != -1)
				tasks.Add(ToTask(choiceX, Choice(choiceX.Count, best)));
			if (worst != noneindex && worst != -1)
				tasks.Add(ToTask(choiceX, Choice(choiceX.Count, worst), -1));

			choiceX.Add(coder.CodeNone());
			tasks.Add(ToTask(choiceX, Choice(choiceX.Count, choiceX.Count - 1)));

			return tasks;
		}

		//Codes task when the dual response is missing
		static IEnumerable<CbcBuildRespondent.Task> CodeTask_DualResponseMissing(CbcChoiceTask task, ConceptCoding coder, CbcChoiceTaskNoneOption none)
		{
			if (task.HasBestWorstResponse)
				return CodeBestWorstTasks_DualResponseMissing(task, coder, none);

			var tasks = new List<CbcBuildRespondent.Task>();
			// Tasks where only none was picked contribute nothing.
			if (task.HasResponseExcludingNone)
			{
				var v = task.NumConcepts;
				// This assumes the none concept is the last one and drops it by truncating.
				if (task.HasNoneConcept)
					v--;
				var x = new List<double[]>();
				for (var i = 0; i < v; ++i)
					x.Add(coder.CodeConcept(task[i], none));
				tasks.Add(ToTask(x, task.Responses.Take(v)));
			}
			return tasks;
		}

		//Codes task when the dual response is missing, best-worst variant
		static IEnumerable<CbcBuildRespondent.Task> CodeBestWorstTasks_DualResponseMissing(CbcChoiceTask task, ConceptCoding coder, CbcChoiceTaskNoneOption none)
		{
			var tasks = new List<CbcBuildRespondent.Task>();
			var best = task.Responses.IndexOf(y => y == 1);
			var worst = task.Responses.IndexOf(y => y == -1);
			var noneindex = none == CbcChoiceTaskNoneOption.Present ? task.NoneConceptIndex : -1;

			var x = new List<double[]>();
			for (var i = 0; i < task.NumConcepts; ++i)
				if (noneindex != i)
					x.Add(coder.CodeConcept(task[i], none));

			if (best != noneindex && best != -1)
				tasks.Add(ToTask(x, Choice(x.Count, best)));
			if (worst != noneindex && worst != -1)
				tasks.Add(ToTask(x, Choice(x.Count, worst), -1));
			return tasks;
		}

		/// <summary>
		/// Produces one coded row for a concept: main effects per attribute in model order, then
		/// each interaction as the products of its two attribute codings, then a trailing 0 for
		/// the none column when a none option exists. Level values in concepts are 1-based and 0
		/// means the attribute is absent.
		/// </summary>
		class ConceptCoding
		{
			readonly IAttributeModel _model;
			readonly IVariableCoder[] _coders;
			readonly int _noneWidth;

			public ConceptCoding(IAttributeModel model)
			{
				_model = model;
				_coders = new IVariableCoder[model.Count];
				for (var a = 0; a < model.Count; a++)
				{
					switch (model.AttributeCodingMethods[a])
					{
						case AttributeCodingMethod.PartWorth:
							// Part-worths are coded by level number, 1 to the level count.
							_coders[a] = VariableCoderFactory.That.Create(VariableType.Categorical, VariableCodingMethod.CategoricalEffects,
								Enumerable.Range(1, model[a].Count).Select(l => (double)l).ToArray(), 0);
							break;
						case AttributeCodingMethod.Piecewise:
							_coders[a] = VariableCoderFactory.That.Create(VariableType.Numeric, VariableCodingMethod.ContinuousPiecewise,
								model[a].GetLevelValues(), double.NaN);
							break;
					}
				}
				_noneWidth = model.GetCodedParameterCount(VariableCodingMethod.CategoricalEffects, false, true);
			}

			public double[] CodeNone()
			{
				// The none row is all zeros except its final indicator column.
				var nonex = new double[_noneWidth];
				nonex[nonex.Length - 1] = 1;
				return nonex;
			}

			public double[] CodeConcept(IList<double> concept, CbcChoiceTaskNoneOption none)
			{
				try
				{
					var coded = new List<double>();
					for (var i = 0; i < _model.Count; i++)
					{
						var codes = CodeAttribute(i, concept[i]);
						if (codes != null)
							coded.AddRange(codes);
					}

					foreach (var interaction in _model.Interactions)
					{
						var coda1 = CodeAttribute(interaction.Attribute1, concept[interaction.Attribute1]);
						var coda2 = CodeAttribute(interaction.Attribute2, concept[interaction.Attribute2]);
						if (coda1 == null || coda2 == null)
							continue;
						// Interaction columns are every pairwise product. For example, a 3-column
						// categorical coding times 1 linear column adds 3 columns.
						foreach (var v1 in coda1)
							foreach (var v2 in coda2)
								coded.Add(v1 * v2);
					}

					if (none != CbcChoiceTaskNoneOption.NotPresent)
						coded.Add(0);
					return coded.ToArray();
				}
				catch (Exception e) when (e is ArgumentOutOfRangeException || e is IndexOutOfRangeException || e is ExtrapolationCodingNotSupportedException || e is InterpolationCodingNotSupportedException)
				{
					// An out-of-range level, whether from the level list or from the concept row
					// being shorter than the attribute count, is reported as a data problem.
					throw new Exception("There was a problem coding a concept for a task.  There may be an invalid level or value in the data.");
				}
			}

			/// <summary>
			/// Returns null for an excluded attribute.
			/// </summary>
			IList<double> CodeAttribute(int a, double value)
			{
				var level = Convert.ToInt32(value);
				switch (_model.AttributeCodingMethods[a])
				{
					case AttributeCodingMethod.PartWorth:
						// Level 0 codes as an all-zero block of the attribute's width, so every row
						// keeps the same column count. Subtracting 0.9 before rounding turns a
						// slightly-off stored level such as 1.98 into level 2.
						if (value == 0)
							return new double[_coders[a].CodedParameterCount];
						return _coders[a].CodeValue(Convert.ToInt32(value - 0.9) + 1);
					case AttributeCodingMethod.Piecewise:
						if (value == 0)
							return new double[_coders[a].CodedParameterCount];
						return _coders[a].CodeValue(_model[a][level - 1].Value);
					case AttributeCodingMethod.Linear:
						// Linear coding looks up the level's centered value by 0-based index, so
						// level 3 reads index 2; 0 here means none.
						return new[] { level > 0 ? _model[a].GetLevelValues(true)[level - 1] : 0 };
					case AttributeCodingMethod.LogLinear:
						return new[] { level > 0 ? Math.Log(_model[a][level - 1].Value) : 0 };
					case AttributeCodingMethod.UserSpecified:
						return new[] { value };
					default:
						return null;
				}
			}
		}
	}
}
