/*
 * Estimates individual part-worth utilities for each respondent in a CVA build file by ordinary
 * least squares, then serves them through IConjointUtilityProvider. Estimate must run first: it
 * reads the attribute model, fits each respondent's tasks, applies the configured constraints,
 * scores the fit as R², expands the coefficients to one value per level and stores them by row
 * index. A dictionary from respondent ID to that row backs the later counts and lookups.
 * Respondents with flat responses, too few tasks or too little data are skipped with a warning,
 * and Estimate reports exceptions as an OperationResult status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Analysis.Build.Cva.Legacy;
using BRASATEC.Analysis.Cva.Constraints;
using BRASATEC.Analysis.Cva.Ols.Abstractions;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cva.Ols.Core
{
	/// <summary>
	/// This library can be used to perform data analysis on CVA (legacy) data.
	/// </summary>
	public class CvaOls : IConjointUtilityProvider
	{
		private readonly string _buildFile;
		private readonly ICvaOlsSettings _settings;
		/// <summary>
		/// Filled only during Estimate, so RespondentCount, the ID list and lookups are empty until
		/// it has run.
		/// </summary>
		private readonly Dictionary<string, int> _respIdToIndex = new Dictionary<string, int>();
		private IRespondentUtilities _utilities;
		/// <summary>
		/// Design columns per task: levels minus one for every attribute, plus one final column
		/// whose coefficient CopyUtils spreads over the levels.
		/// </summary>
		private int _numVariables;
		private ICvaConstraintAlgorithm _constraintAlgorithm;

		/// <summary>
		/// The <see cref="CvaOls"/> constructor.
		/// </summary>
		public CvaOls(string buildFile, ICvaOlsSettings settings)
		{
			_buildFile = buildFile;
			_settings = settings;
		}

		/// <summary>
		/// Estimates the utilities.
		/// </summary>
		/// <param name="progress">The <see cref="IProgress{ProgressUpdate}"/>.</param>
		public OperationResult<CvaOlsResult> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
		{
			try
			{
				using (var buildFileReader = new CvaBuildFileReader(_buildFile))
				{
					var respCount = buildFileReader.RespondentCount;

					Model = buildFileReader.AttributeModel;
					// Example: attributes with 3 and 2 levels give 2 + 1 + 1 = 4 variables and a
					// UtilityCount of 5.
					_numVariables = buildFileReader.AttributeModel.Sum(x => x.Count - 1) + 1;
					UtilityCount = buildFileReader.AttributeModel.Sum(x => x.Count);
					_utilities = RespondentUtilitiesFactory.Create(respCount, UtilityCount);
					_constraintAlgorithm = CvaConstraintAlgorithmFactory.Create(buildFileReader.AttributeModel, _numVariables, _settings.Constraints, true);

					var rescaleFactor = 1.0;

					// Rating scales are brought to a span of 6: a 1–9 scale gives minMax 8 and a
					// factor of 0.75, and dividing by it in CopyUtils scales utilities by 8/6.
					// Rank coding or a zero span keeps 1.0.
					if (buildFileReader.ResponseCoding != CvaResponseCoding.Rank)
					{
						var minMax = Math.Abs(buildFileReader.ScaleMaximum - buildFileReader.ScaleMinimum);

						if (minMax != 0)
						{
							rescaleFactor = 6.0 / minMax;
						}
					}

					var warnings = new List<string>();

					if (progress != null)
					{
						progress.Report(new ProgressUpdate(0.0, "Estimating, please wait...", null));
					}

					CvaBuildRespondent resp;

					for (var j = 0; j < respCount; j++)
					{
						resp = buildFileReader.GetRespondent(j);

						// The ID is recorded before the skip checks, so skipped respondents still
						// count in RespondentCount, and a repeated ID keeps only its last index.
						_respIdToIndex[resp.ID] = j;

						if (progress != null)
						{
							progress.Report(new ProgressUpdate(j + 1, 0.0, respCount, $"Computing respondent '{resp.ID}' ({j + 1} of {respCount})", null));
						}

						// Checked once per respondent; the exception becomes a Canceled result
						// below.
						cancellationToken.ThrowIfCancellationRequested();

						// Identical responses would make the total sum of squares in ComputeFit
						// zero.
						if (resp.Tasks.Select(x => x.Y).Distinct().Count() == 1)
						{
							warnings.Add($"Respondent '{resp.ID}' has no variation in the responses.");
							continue;
						}
						// Equal counts are allowed; this also catches an empty task list, whose
						// distinct count of 0 passes the check above.
						if (resp.Tasks.Length - _numVariables < 0)
						{
							warnings.Add($"There are not enough tasks to compute utilities for respondent '{resp.ID}'.");
							continue;
						}

						try
						{
							// Only the first design row of each task is used.
							var X = resp.Tasks.Select(t => t.X[0]).ToArray();
							var Y = resp.Tasks.Select(t => t.Y).ToArray();
							var utils = Estimate(X, Y);
							var fit = ComputeFit(X, Y, utils);

							_utilities.Set(j, fit, CopyUtils(utils, buildFileReader, ref rescaleFactor));
						}
						catch (CvaNotEnoughDataException)
						{
							warnings.Add($"There are not enough data to compute utilities for respondent '{resp.ID}'.");
						}
					}

					return new OperationResult<CvaOlsResult>(OperationResultStatus.Success, null, new CvaOlsResult
					{
						Utilities = this,
						Warnings = warnings
					});
				}
			}
			catch (OperationCanceledException)
			{
				return new OperationResult<CvaOlsResult>(OperationResultStatus.Canceled, null, null);
			}
			catch (OperationResultException ex)
			{
				// Keeps the status carried by the exception instead of forcing Failure.
				return new OperationResult<CvaOlsResult>(ex.Result, ex.Message, null);
			}
			catch (Exception ex)
			{
				return new OperationResult<CvaOlsResult>(OperationResultStatus.Failure, ex.Message, null);
			}
		}

		/// <summary>
		/// A <see cref="UtilityType"/> representing the type of utility.
		/// </summary>
		public UtilityType UtilityType => UtilityType.Individual;

		/// <summary>
		/// The number of respondents.
		/// </summary>
		public int RespondentCount => _respIdToIndex.Count;

		/// <summary>
		/// The number of part-worth utilities.
		/// </summary>
		public int UtilityCount { get; private set; }

		/// <summary>
		/// Gets the list of respondent IDs.
		/// </summary>
		public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken)
		{
			return Task.FromResult(_respIdToIndex.Keys.AsEnumerable());
		}

		/// <summary>
		/// Gets the set of utilities for the specified respondent id.
		/// </summary>
		/// <param name="id">The respondent id.</param>
		public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken)
		{
			var fit = 0.0;
			var utils = new double[UtilityCount];

			// An unknown ID, or any call before Estimate, makes the dictionary lookup throw
			// KeyNotFoundException.
			_utilities.Get(_respIdToIndex[id], ref fit, ref utils);

			return Task.FromResult(new UtilityRecord
			{
				ID = id,
				Fit = fit,
				Utilities = utils
			});
		}

		/// <summary>
		/// The attribute model.
		/// </summary>
		public IAttributeModel Model { get; private set; }

		/// <summary>
		/// Not used for CVA.
		/// </summary>
		public bool ContainsNoneParameter => false;

		/// <summary>
		/// Solves the normal equations b = (X'X)^-1 X'y, then lets the constraint algorithm adjust
		/// b in place, so the fit is scored on the constrained values.
		/// </summary>
		private double[] Estimate(double[][] x, double[] y)
		{
			var xT = LinearAlgebra.Transpose(x);
			var mat1 = LinearAlgebra.Inverse(LinearAlgebra.Multiply(xT, x));
			var mat2 = LinearAlgebra.Multiply(xT, y);
			var utils = LinearAlgebra.Multiply(mat1, mat2);
			_constraintAlgorithm.Constrain(ref utils);
			return utils;
		}

		/// <summary>
		/// Returns R² = 1 - SSE/SST, using only the first _numVariables columns of each row for the
		/// predictions.
		/// </summary>
		private double ComputeFit(double[][] x, double[] y, double[] utils)
		{
			var totSumOfSquares1 = 0.0;

			for (var i = 0; i < x.RowCount(); i++)
			{
				var check1 = 0.0;

				for (var j = 0; j < _numVariables; j++)
				{
					check1 += x[i][j] * utils[j];
				}

				check1 -= y[i];
				totSumOfSquares1 += check1 * check1;
			}

			var transposedY = LinearAlgebra.Transpose(y);
			// Total sum of squares as y·y - n·mean²; for y = [1, 2, 3] that is 14 - 3·4 = 2.
			var totSumOfSquares2 = LinearAlgebra.Multiply(y, transposedY)[0] - y.Length * Math.Pow(y.Average(), 2);

			return 1.0 - totSumOfSquares1 / totSumOfSquares2;
		}

		private double[] CopyUtils(double[] utilities, CvaBuildFileReader buildFileReader, ref double rescaleFactor)
		{
			var parms = new double[UtilityCount];

			// The last coefficient, divided by the number of attributes, is passed to Initialize
			// as the starting value for parms.
			parms.Initialize(utilities[_numVariables - 1] / buildFileReader.AttributeModel.Count);

			var counter1 = 0;
			var counter2 = 0;
			var counter3 = 0;

			// The first level of each attribute gets no coefficient: with levels 3 and 2,
			// coefficients 0 and 1 go to slots 1 and 2, coefficient 2 goes to slot 4, and slots 0
			// and 3 are skipped.
			while (counter1 < buildFileReader.AttributeModel.Count)
			{
				counter3++;
				var counter4 = 1;

				while (counter4 < buildFileReader.AttributeModel[counter1].Count)
				{
					parms[counter3] += utilities[counter2];
					counter4++;
					counter2++;
					counter3++;
				}

				counter1++;
			}
			// Undoes the scale span through the factor from Estimate; rank data keeps 1.0 and is
			// left unchanged.
			for (var counter5 = 0; counter5 < UtilityCount; counter5++)
			{
				parms[counter5] /= rescaleFactor;
			}
			return parms;
		}
	}
}
