/*
 * Computes per-respondent MaxDiff utilities. It first runs a latent class estimation for each
 * configured number of classes. Then, for each respondent and each class solution, it mixes the
 * class utilities by that respondent's membership probabilities into a prior and fits individual
 * utilities toward it. Fits from all solutions are averaged, utilities and log-likelihood alike,
 * and stored one slot per respondent for GetUtilities to read. The individual fit is gradient
 * ascent on choices blended with the prior's predicted shares, with optional constraints reimposed
 * after every step.
 */
using BRASATEC.Analysis.HB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Linq;
using System.Diagnostics;
using BRASATEC.Application;

namespace BRASATEC.Analysis.MaxDiff
{
	/// <summary>
	/// Instances are built only through the static Estimate, which hands one out as the utilities
	/// source only when estimation succeeds.
	/// </summary>
	public class EnsembleEmpiricalBayes : IEmpiricalBayesUtilities
	{
		/// <summary>
		/// Number of utilities per respondent, taken from the length of the first latent class
		/// solution row and used for every store read and write.
		/// </summary>
		private int _utilCount;


        /// <summary>
        /// Holds one record per respondent (draw index 0) of averaged fit and utilities; created
        /// during Estimate, so GetUtilities needs a successful Estimate first.
        /// </summary>
        ICumulativeDraws _utilitiesFile;

		private EnsembleEmpiricalBayes()
		{
		}

		/// <summary>
		/// Releases the draws store if the instance is collected without being disposed elsewhere.
		/// </summary>
		~EnsembleEmpiricalBayes()
		{
			if (_utilitiesFile != null)
			{
				_utilitiesFile.Dispose();
				_utilitiesFile = null;
			}
		}

		/// <summary>
		/// Returns Success with the filled instance in utilities, or Canceled with utilities set to
		/// null; other failures propagate as exceptions.
		/// </summary>
		public static LogitResult Estimate(INewMaxDiffDataProvider provider, IEmpiricalBayesSettings settings, IEmpiricalBayesProgress progress,
															  out IEmpiricalBayesUtilities utilities)
		{
			EnsembleEmpiricalBayes instance = new EnsembleEmpiricalBayes();
			LogitResult result = instance.Estimate(provider, settings, progress);
			if (result == LogitResult.Success)
				utilities = instance;
			else
				utilities = null;
			return result;
		}

		/// <summary>
		/// Progress is shown here and hidden in finally, so the adapter passed to LatentClass
		/// leaves Show and Hide as no-ops.
		/// </summary>
		private LogitResult Estimate(INewMaxDiffDataProvider provider, IEmpiricalBayesSettings settings,
																 IEmpiricalBayesProgress progress)
		{
			if (progress != null) progress.ShowProgress();

			LogitResult result = LogitResult.Success;
			try
			{
				ILatentClassResults lcresult = null;
				// The adapters present the empirical Bayes settings and progress as latent class
				// ones, so one estimation covers every group size in SolutionGroupSizes.
				LatentClassResult error = LatentClass.Estimate(provider, new AggregateSettingsAdapter(settings), new AggregateProgressAdapter(progress),
					  ref lcresult);

				if (error.Status == LatentClassResultStatus.Failure)
					throw new InvalidOperationException("An error occurred computing the latent class solutions: " + error.Error);

				if (error.Status == LatentClassResultStatus.Canceled)
					throw new OperationCanceledException();

				// Keeps only the best replication per group size; with sizes {2,3} every
				// respondent is fitted twice and the two results are averaged.
				List<LatentClassSolutionInfo> lcsolutions = new List<LatentClassSolutionInfo>();
				foreach (int lcsize in lcresult.SolutionGroupSizes)
					lcsolutions.Add(lcresult.GetBestReplication(lcsize));

				RespondentCount = provider.RespondentCount;
				// Indexes the first solution, so at least one solution group size is required.
				_utilCount = lcsolutions[0].Solutions[0].Length;

				_utilitiesFile = CumulativeDraws.Create(provider.RespondentCount, 1, _utilCount);

                DateTime start = System.DateTime.Now;

                if (progress != null) progress.AddMessage("Estimating individual utilities...", 0);

				// One Individual is reused for all respondents; its coded-item caches depend only
				// on item numbers, not on the respondent.
				var indiv = Individual.Create(provider, settings);
				for (int i = 0; i < provider.RespondentCount; i++)
				{

					if (progress != null) progress.AddMessage(string.Format("Estimating respondent {0} of {1}...", i + 1, provider.RespondentCount),
																										(double)i / provider.RespondentCount);

					double[] utilities = new double[_utilCount];
					double fit = 0;
					foreach (LatentClassSolutionInfo info in lcsolutions)
					{
						// Multiplies row i of the class probabilities by the class solutions. With
						// probabilities [0.7, 0.3] and an item at 2 and -1 in the two classes, the
						// prior for that item is 0.7*2 + 0.3*(-1) = 1.1.
						double[] aggregateutilities = MatrixMath.Multiply(info.Probabilities[i], info.Solutions);
						var individualFit = indiv.Estimate(provider.GetRespondent(i),
																								 aggregateutilities, progress);

                        double ll = individualFit.logLikelihood;
                        double[] estimate = individualFit.estimate;

						for (int j = 0; j < _utilCount; j++)
							utilities[j] += estimate[j];

						fit += ll;
					}

					// Dividing by the solution count turns the sums into plain means, so every
					// solution group size carries equal weight.
					for (int j = 0; j < _utilCount; j++)
						utilities[j] /= lcsolutions.Count();

                    // The stored fit is likewise the mean log-likelihood across solutions.
                    _utilitiesFile.Set(i, 0, fit/ (double)lcsolutions.Count(), utilities);

					// Cancel is checked once per respondent, and also inside each individual fit
					// after every accepted iteration.
					if (progress != null && progress.CheckForCancel()) throw new OperationCanceledException();
				}

			}
			catch (OperationCanceledException)
			{
				// Cancellation is reported as a result rather than thrown; all other exceptions
				// reach the caller after progress is hidden.
				result = LogitResult.Canceled;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (progress != null) progress.HideProgress();
			}

			return result;
		}



		/// <summary>
		/// Fits one respondent's utilities toward a supplied prior by gradient ascent, using the
		/// provider's item layout and the shared settings.
		/// </summary>
		class Individual
		{
			INewMaxDiffDataProvider _provider;
			IEmpiricalBayesSettings _settings;

			int _varcount;

			/// <summary>
			/// Caches map an item number to its coded row; returned arrays are shared between
			/// tasks, so they must not be modified.
			/// </summary>
			Dictionary<int, double[]> _bestcodeditems =
						new Dictionary<int, double[]>();
			Dictionary<int, double[]> _worstcodeditems =
						new Dictionary<int, double[]>();

			private Individual()
			{
			}

			public static Individual Create(INewMaxDiffDataProvider provider, IEmpiricalBayesSettings settings)
			{
				var result = new Individual { _provider = provider, _settings = settings };

				// One item normally serves as the zero reference, giving ItemCount - 1 parameters;
				// with an anchor method one more parameter is estimated.
				result._varcount = result._provider.ItemCount - 1;
				if (result._provider.AnchorMethod != AnchorMethod.None)
					result._varcount++;

				return result;
			}

            /// <summary>
            /// Returns the log-likelihood of the last accepted step, the first _varcount utilities
            /// and a flag raised when the information matrix is near singular.
            /// </summary>
            public (double logLikelihood, double[] estimate, bool ill) Estimate(
                NewBuildRespondent respondent, 
              double[] aggregateutilities, IEmpiricalBayesProgress progress)
            {
                double[] finalutilities = null;
                double fit = 0;
                bool illconditioned = false;

				try
				{
					var tasks = CodeWeightedTasks(respondent, aggregateutilities);
					double[][][] codedmatrix = tasks.Item1;
					double[][] weighteddesignmatrix = tasks.Item2;

					// Starts from all zeros with one extra trailing slot. Constrain runs first so
					// the starting point already meets any constraints.
					double[] utilities = new double[_varcount + 1];
					Constrain(ref utilities);
					finalutilities = utilities.Copy();
					double fit1 = ComputeLogLikelihood(codedmatrix, weighteddesignmatrix, utilities);

					// Takes full gradient steps with no step size. A step is kept only while it
					// raises the log-likelihood by more than ConvergenceLimit; the first step that
					// does not is dropped and the loop ends.
					for (int it = 0; it < _settings.MaxIterations; it++)
					{
						double[] gradient = ComputeGradient(codedmatrix, weighteddesignmatrix, utilities);
						for (int i = 0; i < _varcount; i++) utilities[i] += gradient[i];
						Constrain(ref utilities);
						double fit2 = ComputeLogLikelihood(codedmatrix, weighteddesignmatrix, utilities);
						double gain = fit2 - fit1;
						Trace.WriteLine(string.Format("Iteration:{0} LL:{1} Gain:{2}", it + 1, fit2, gain));
						if (gain > _settings.ConvergenceLimit)
						{
							fit1 = fit2;
							finalutilities = utilities.Copy();
							if (progress != null && progress.CheckForCancel()) throw new OperationCanceledException();
						}
						else
							break;
					}

					fit = fit1;

					// Only the ill-conditioning flag from this call is used in the result.
					ComputeCovariances(finalutilities, ref illconditioned);
                }
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					throw;
				}

                return (fit, finalutilities.Take(_varcount).ToArray(), illconditioned);

			}

			/// <summary>
			/// Builds one coded matrix and one target share vector per best or worst answer; best
			/// and worst of a task become two separate observations.
			/// </summary>
			private (double[][][], double[][] ) CodeWeightedTasks(NewBuildRespondent resp,
				double[] externalutilities)
			{
				List<double[][]> observations = new List<double[][]>();
				List<double[]> weightedexps = new List<double[]>();

				foreach (NewBuildRespondent.Task task in resp.Tasks)
				{
					if (task.Best >= 0)
					{
						double[][] matrix = new double[task.Items.Count()][];
						for (int i = 0; i < task.Items.Count(); i++)
							matrix[i] = BestCodeItem(task.Items[i]);
						observations.Add(matrix);

						// Prior shares are a softmax of the coded prior utilities. Very large
						// utilities make Exp overflow to infinity, and infinity divided by
						// infinity gives NaN, which the check below catches.
						double[] yhat = MatrixMath.Multiply(matrix, externalutilities).
													Select(d => Math.Exp(d)).ToArray();
						double sum = yhat.Sum();
						yhat = yhat.Select(d => d / sum).ToArray();
						if (yhat.Any(s => double.IsNaN(s)))
						{
							Trace.WriteLine("shares: " + yhat.FormatString());
							throw new Exception("An error has occurred in computing the shares.  The absolute magnitude of the product utilities is outside the capability of this estimation method.  Please contact Fabrikam Research for more information.");
						}
						// Target = chosen-item indicator + Lambda * prior shares, then normalised.
						// With shares [0.5, 0.3, 0.2], the second item chosen and Lambda 1: [0.5,
						// 1.3, 0.2] / 2 = [0.25, 0.65, 0.1].
						double[] y = new double[task.Items.Count()];
						y[task.Items.IndexOf(i => i == task.Best)] = 1;

						for (int i = 0; i < y.Length; i++)
							y[i] = y[i] + _settings.Lambda * yhat[i];

						sum = y.Sum();
						weightedexps.Add(y.Select(v => v / sum).ToArray());
					}

					if (task.Worst >= 0)
					{
						// Worst answers use rows coded -1, so the worst choice is modelled as a
						// choice on negated utilities.
						double[][] matrix = new double[task.Items.Count()][];
						for (int i = 0; i < task.Items.Count(); i++)
							matrix[i] = WorstCodeItem(task.Items[i]);
						observations.Add(matrix);

						double[] yhat = MatrixMath.Multiply(matrix, externalutilities).
													Select(d => Math.Exp(d)).ToArray();
						double sum = yhat.Sum();
						yhat = yhat.Select(d => d / sum).ToArray();
						if (yhat.Any(s => double.IsNaN(s)))
						{
							Trace.WriteLine("shares: " + yhat.FormatString());
							throw new Exception("An error has occurred in computing the shares.  The absolute magnitude of the product utilities is outside the capability of this estimation method.  Please contact Fabrikam Research for more information.");
						}
						double[] y = new double[task.Items.Count()];
						y[task.Items.IndexOf(i => i == task.Worst)] = 1;

						for (int i = 0; i < y.Length; i++)
							y[i] = y[i] + _settings.Lambda * yhat[i];

						sum = y.Sum();
						weightedexps.Add(y.Select(v => v / sum).ToArray());
					}
				}

				return (observations.ToArray(), weightedexps.ToArray());
			}

			private double[] BestCodeItem(int item)
			{
				if (_bestcodeditems.ContainsKey(item))
					return _bestcodeditems[item];

				double[] matrix = new double[_varcount];
				// An item number at or beyond _varcount gets an all-zero row, fixing its utility
				// at zero as the reference.
				if (item < _varcount) matrix[item] = 1;

				_bestcodeditems[item] = matrix;
				return matrix;
			}

			private double[] WorstCodeItem(int item)
			{
				if (_worstcodeditems.ContainsKey(item))
					return _worstcodeditems[item];

				double[] matrix = new double[_varcount];
				if (item < _varcount) matrix[item] = -1;

				_worstcodeditems[item] = matrix;
				return matrix;
			}

			/// <summary>
			/// For each observation it adds X'w - X'exp(Xb)/sum(exp(Xb)), the target shares minus
			/// the model shares mapped onto the parameters; this is the derivative of
			/// ComputeLogLikelihood.
			/// </summary>
			private double[] ComputeGradient(double[][][] x, double[][] y, double[] utilities)
			{
				int count = x.Length;
				// Sized by ItemCount, but only the first _varcount entries are filled and read.
				double[] gradient = new double[_provider.ItemCount];
				for (int i = 0; i < count; i++)
				{
					double[][] xmatrix = x[i];
					double[] wdesignmatrix = y[i];

					double[] derivs1 = new double[_varcount];
					double[] derivs2 = new double[_varcount];

                    double[] exputilities = MatrixMath.Multiply(xmatrix, 
															utilities.Take(_varcount).ToArray()).
												Select(xb => Math.Exp(xb)).ToArray();

					for (int j = 0; j < wdesignmatrix.Length; j++)
					{
						double[] matrixrow = xmatrix[j];
						for (int x2 = 0; x2 < _varcount; x2++)
						{
							derivs1[x2] = derivs1[x2] + matrixrow[x2] * wdesignmatrix[j];
							derivs2[x2] = derivs2[x2] + matrixrow[x2] * exputilities[j];
						}
					}
					double sum = exputilities.Sum();
					for (int k = 0; k < _varcount; k++)
						gradient[k] += derivs1[k] - (derivs2[k] / sum);
				}

				return gradient;
			}

			/// <summary>
			/// Each observation adds sum(w_j * xb_j) - log(sum(exp(xb_j))). Because the targets w
			/// sum to 1, this is the expected log choice probability under the blended targets.
			/// </summary>
			private double ComputeLogLikelihood(double[][][] x, double[][] y, double[] utilities)
			{
				double fit = 0;
				for (int i = 0; i < x.Length; i++)
				{
					double[][] xmatrix = x[i];
					double[] weighteddesignmatrix = y[i];

                    double[] xb = MatrixMath.Multiply(xmatrix, utilities.Take(_varcount).ToArray());

					double p1 = 1;
					double p2 = 0;
					for (int j = 0; j < xb.Length; j++)
					{
						p1 *= Math.Exp(xb[j] * weighteddesignmatrix[j]);
						p2 += Math.Exp(xb[j]);
					}
					fit += Math.Log(p1 / p2);
				}

				return fit;
			}

			/// <summary>
			/// Works on the array in place. Each constraint pair [first, second] requires
			/// utilities[first] &gt;= utilities[second], unless second is int.MaxValue (first must
			/// be non-negative) or int.MinValue (first must be non-positive).
			/// </summary>
			private void Constrain(ref double[] utilities)
			{
				if (_settings.Constraints == null || _settings.Constraints.Count() == 0)
					return;

				// Repairs push values just past the bound by this margin. For example, 1 and 2
				// have midpoint 1.5 and become 1.5001 and 1.4999.
				double constraint = 0.0001;
				int splits = 0;
				// Repairing one pair can break another, so full passes repeat until a pass changes
				// nothing, up to 10000 passes.
				for (splits = 0; splits < 10000; splits++)
				{
					bool broken = false;
					for (int i = 0; i < _settings.Constraints.Length; i++)
					{
						int first = _settings.Constraints[i][0];
						int second = _settings.Constraints[i][1];

						if (second == int.MaxValue)
						{
							if (utilities[first] < 0)
							{
								utilities[first] = constraint;
								broken = true;
							}
						}
						else if (second == int.MinValue)
						{
							if (utilities[first] > 0)
							{
								utilities[first] = -1 * constraint;
								broken = true;
							}
						}
						else if (utilities[first] < utilities[second])
						{
							broken = true;
							double midpoint = (utilities[first] + utilities[second]) / 2;
							utilities[first] = midpoint + constraint;
							utilities[second] = midpoint - constraint;
						}
					}

					if (!broken)
						break;
				}

				// Reaching 10000 means the last pass still changed something, so the constraints
				// are treated as unsatisfiable.
				if (splits == 10000)
					throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
			}

			/// <summary>
			/// Builds an information matrix over every respondent in the provider from logit shares
			/// at the given utilities, flags it when its determinant is below 1e-10, and returns
			/// its inverse.
			/// </summary>
			private double[][] ComputeCovariances(double[] utilities, ref bool illconditioned)
			{
				double[][] matrix = CollectionExtensions.AllocateMatrix<double>(_varcount);

				double[] exponentiatedutilities = utilities.Copy();
				double[] invexponentiatedutilities = utilities.Copy();

				// Worst answers use shares from 1/exp(u), matching the negated coding used when
				// fitting.
				for (int i = 0; i < utilities.Count(); i++)
				{
					exponentiatedutilities[i] = Math.Exp(exponentiatedutilities[i]);
					invexponentiatedutilities[i] = 1 / Math.Exp(invexponentiatedutilities[i]);
				}


				using (new TraceTimer("ComputeCovariances"))
				{
					for (int respnum = 0; respnum < _provider.RespondentCount; respnum++)
					{
						NewBuildRespondent resp = _provider.GetRespondent(respnum);
						foreach (NewBuildRespondent.Task task in resp.Tasks)
						{
							int numitems = task.Items.Length;
							if (task.Best >= 0)
							{
								double[] yhat = task.Items.Select(i => exponentiatedutilities[i]).ToArray();
								yhat = yhat.Select(x => x / yhat.Sum()).ToArray();
								double[][] matrix2 = CollectionExtensions.AllocateMatrix<double>(numitems, _varcount + 1);
								for (int i = 0; i < numitems; i++)
									matrix2[i][task.Items[i]] = 1;

								// mhat is the share-weighted mean indicator row. Each centred row,
								// scaled by share times respondent weight, adds its outer product
								// over the first _varcount columns.
								double[] mhat = MatrixMath.Multiply(yhat, matrix2);
								for (int i = 0; i < numitems; i++)
								{
									double[] ds = matrix2[i];
									for (int j = 0; j < _varcount + 1; j++)
										ds[j] -= mhat[j];
								}

								for (int i = 0; i < task.Items.Length; i++)
								{
									double p = yhat[i] * resp.Weight;
									for (int r = 0; r < _varcount; r++)
										for (int c = 0; c < _varcount; c++)
											matrix[r][c] += matrix2[i][r] * p * matrix2[i][c];
								}
							}

							if (task.Worst >= 0)
							{
								double[] yhat = task.Items.Select(i => invexponentiatedutilities[i]).ToArray();
								yhat = yhat.Select(x => x / yhat.Sum()).ToArray();
								double[][] matrix2 = CollectionExtensions.AllocateMatrix<double>(numitems, _varcount + 1);
								for (int i = 0; i < numitems; i++)
									matrix2[i][task.Items[i]] = 1;

								double[] mhat = MatrixMath.Multiply(yhat, matrix2);
								for (int i = 0; i < numitems; i++)
								{
									double[] ds = matrix2[i];
									for (int j = 0; j < _varcount + 1; j++)
										ds[j] -= mhat[j];
								}

								for (int i = 0; i < task.Items.Length; i++)
								{
									double p = yhat[i] * resp.Weight;
									for (int r = 0; r < _varcount; r++)
										for (int c = 0; c < _varcount; c++)
											matrix[r][c] += matrix2[i][r] * p * matrix2[i][c];
								}
							}
						}
					}

					illconditioned = illconditioned | (MatrixMath.Determinant(matrix) < 0.0000000001);
					matrix = MatrixMath.Inverse(matrix);
				}

				return matrix;
			}
		}

		/// <summary>
		/// Sets a single replication, no scale constraints and a fixed seed of 1, so the latent
		/// class step is repeatable for the same settings.
		/// </summary>
		class AggregateSettingsAdapter : ILatentClassSettings
		{
			IEmpiricalBayesSettings _ebsettings;

			public AggregateSettingsAdapter(IEmpiricalBayesSettings ebsettings)
			{
				_ebsettings = ebsettings;
			}

			public int MaxDegreeOfParallelism { get { return _ebsettings.MaxDegreeOfParallelism; } }

			public int[] SolutionGroupSizes { get { return _ebsettings.SolutionGroupSizes; } }

			public int ReplicationCount { get { return 1; } }

			public int MaxIterations { get { return _ebsettings.MaxIterations; } }

			public double ConvergenceLimit { get { return _ebsettings.ConvergenceLimit; } }

			public int[][] Constraints { get { return _ebsettings.Constraints; } }

			public bool UseScaleConstraints { get { return false; } }

			public int RandomSeed { get { return 1; } }
		}

		/// <summary>
		/// Forwards messages and cancel checks to the outer progress when one is given; without
		/// one, cancel is never requested.
		/// </summary>
		class AggregateProgressAdapter : ILatentClassProgress
		{
			IEmpiricalBayesProgress _ebprogress;

			public AggregateProgressAdapter(IEmpiricalBayesProgress ebprogress)
			{
				_ebprogress = ebprogress;
			}

			public void ShowProgress() {}

			public void AddMessage(string strText, double dProgress) { if (_ebprogress != null) _ebprogress.AddMessage(strText, dProgress); }

			public bool CheckForCancel() { return _ebprogress != null && _ebprogress.CheckForCancel(); }

			public void HideProgress() {}
		}



		public int RespondentCount { get; private set; }

		/// <summary>
		/// Allocates the output array when null. Otherwise the caller's array is passed on to the
		/// store to be filled with respondent idx's fit and utilities.
		/// </summary>
		public void GetUtilities(int idx, ref double dFit, ref double[] adUtilities)
		{
			if (adUtilities == null) adUtilities = new double[_utilCount];

			_utilitiesFile.Get(idx, 0, ref dFit, ref adUtilities);
		}
	}
}
