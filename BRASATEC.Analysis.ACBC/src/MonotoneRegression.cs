/*
 * Fits part-worth utilities for each respondent by monotone regression, reading respondents from a
 * build file. For each respondent, several random starting vectors are moved repeatedly against a
 * gradient to lower Theta, the weighted share of concept pairs whose predicted order disagrees
 * with the observed order. Each replication's best vector is weighted by its tau, (good −
 * bad)/(good + bad) over the pairs. The weighted vectors are averaged and expanded from the
 * internal coding (one slope per linear attribute) to one value per reported parameter. The result
 * may get extrapolated values for unshown levels, is rescaled so attribute ranges average 2, and
 * is stored for GetUtilities. Helpers read per-respondent state from fields, so Initialize must
 * run first and _currentRespondent must be loaded before any helper runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Analysis.HB;

namespace BRASATEC.Analysis.ACBC
{
	public class MonotoneRegression : IMonotoneRegressionUtilities
	{
		#region Member variables

		/// <summary>
		/// Theta threshold below which a fit counts as perfect. It ends both the step loop and the
		/// iteration loop early.
		/// </summary>
		private const double GOOD_ENOUGH = 1e-10;

		/// <summary>
		/// Random source for the starting vectors. Initialize seeds it once, so replications and
		/// respondents draw one continuing stream.
		/// </summary>
		private IRandomNumberGenerator _rand = new MTRandomGenerator();
		/// <summary>
		/// Applies the respondent's ordering and sign constraints after every start and every step.
		/// It is built in Initialize with the internal variable count.
		/// </summary>
		private DummyFullConstraintAlgorithm _constraints;
		private ACBCBuildFileReader _provider;
		/// <summary>
		/// Holds one slot per respondent with its fit (average tau) and expanded utilities. It is
		/// sized to _numExpandedVariables in Initialize.
		/// </summary>
		private HB.ICumulativeDraws _utilities;
		private IMonotoneRegressionSettings _settings;
		/// <summary>
		/// Respondent being fitted. GetRandomStart, ComputeTheta, ComputeGradient, the centering
		/// and normalizing helpers, and the expansion helpers all read its tasks and
		/// IncludedLevels.
		/// </summary>
		private BuildRespondent _currentRespondent;
		private int _numComputedRespondents;

		/// <summary>
		/// Respondent index to ID. It is filled both after a normal fit and after the
		/// not-enough-data fallback, so GetUtilities can look up any respondent the loop reached.
		/// </summary>
		private readonly Dictionary<int, string> _respids = new Dictionary<int, string>();
		private IAttributeModel _attributeModel;
		private int _numAttributes;
		/// <summary>
		/// Level count per attribute. It drives the two running offsets the helpers keep: one into
		/// the internal variable vector, and one into IncludedLevels, which has an entry for every
		/// level of every non-ignored attribute.
		/// </summary>
		private int[] _numLevels = null;
		/// <summary>
		/// Internal variable count: each level of an effects-coded attribute, one slope per linear
		/// or log-linear attribute, plus one for the screener parameter.
		/// </summary>
		private int _numVariables = 0;
		/// <summary>
		/// Reported variable count. It is the same as _numVariables except that the summed
		/// attribute contributes one value per level instead of a single slope.
		/// </summary>
		private int _numExpandedVariables = 0;
		/// <summary>
		/// Number of included effects-coded levels for the current respondent. ComputeTheta
		/// requires at least this many non-tied concept pairs.
		/// </summary>
		private int _totalIncludedVariables;
		private bool _screenerParameter = false;

        /// <summary>
        /// One omission option per attribute, read from the project data. LevelsOmitted triggers
        /// extrapolation, and NotAvailableOmitted triggers StuffUnavailableValues.
        /// </summary>
        private List<OmittedLevelOption> _omissions;
		/// <summary>
		/// Index of the linear or log-linear attribute that is expanded to one value per level. The
		/// value -1 matches no attribute index.
		/// </summary>
		private int _summedAttribute = -1;

        // for optimization
        private ComputeGradientHelpers _computeGradientHelpers = new ComputeGradientHelpers();
        /// <summary>
        /// Per-attribute work arrays for ExtrapolateInferiorValues. They are allocated once in
        /// Estimate and reset for each respondent.
        /// </summary>
        private ExtrapolateHelpers _extrapolateHelpers = new ExtrapolateHelpers();
		#endregion

		#region Constructor

		/// <summary>
		/// Only the static Estimate creates instances, so every instance is initialized through
		/// that path.
		/// </summary>
		private MonotoneRegression()
		{
		}

		/// <summary>
		/// Computes utilities via iterative nonlinear optimization.
		/// </summary>
		/// <param name="strBuildFile">The full path to the build file.</param>
		/// <param name="settings">A monotone regression settings object, which provides settings for this estimate.</param>
		/// <param name="progress">A progress indicator that must be passed in.</param>
		/// <param name="utilities">An interface for reading computed utilities.</param>
		/// <param name="strResults">A summary of the iterations.</param>
		/// <returns>An EstimationResult indciating the success or failure of the estimation step.</returns>
		public static EstimationResult
		Estimate(string strBuildFile, IMonotoneRegressionSettings settings, IMonotoneRegressionProgress progress,
			     ref IMonotoneRegressionUtilities utilities, ref string strResults)
		{
			// The new instance is handed to the caller before estimation runs, so the caller holds
			// the reader even when estimation fails or is cancelled.
			MonotoneRegression mono = new MonotoneRegression();
			utilities = mono;
			return mono.Estimate(strBuildFile, settings, progress, ref strResults);
		}

		/// <summary>
		/// Runs the whole estimation and turns every outcome into an EstimationResult: cancellation
		/// becomes Canceled, an EstimationException passes on its own result and message, and any
		/// other exception becomes Failure with its message. The finally block hides progress and
		/// closes the build file reader in every case.
		/// </summary>
		private EstimationResult Estimate(string strBuildFile, IMonotoneRegressionSettings settings, IMonotoneRegressionProgress progress, ref string strResults)
		{
			EstimationResult result = EstimationResult.Success;
			try
			{
				Initialize(strBuildFile, settings);

				StringBuilder overall = new StringBuilder();
				StringBuilder iters = new StringBuilder();
				overall.AppendLine(
					String.Format("ACBC Monotone Regression Estimation ({0} {1})",
					              DateTime.Now.ToLongDateString(),
					              DateTime.Now.ToLongTimeString()));
				overall.AppendLine("=====================================================");
				// These buffers are sized to the internal coding and reused for every respondent
				// and replication. DeltaX is scratch space for ComputeGradient.
				double[] adUtilities = new double[_numVariables];
				double[] best = new double[_numVariables];
                double[] dir = new double[_numVariables];
                _computeGradientHelpers.DeltaX = new double[_numVariables];
                // Holds the average tau of each successfully fitted respondent, in processing
                // order, for the median and mean reported at the end.
                List<double> allTaus = new List<double>();                
				// True when any attribute uses LevelsOmitted. It selects the extrapolating
				// normalization path for every respondent.
				bool bUnavailables = false;
				for (int a = 0; !bUnavailables && a < _numAttributes; a++)
					if (_omissions[a] == OmittedLevelOption.LevelsOmitted)
						bUnavailables = true;

                // Optimization
                _extrapolateHelpers.UnaccExtrap = new double[_numAttributes];
                _extrapolateHelpers.Min = new double[_numAttributes];
                _extrapolateHelpers.Max = new double[_numAttributes];                
                _extrapolateHelpers.MinLevelValues = new double[_numAttributes];
                _extrapolateHelpers.MaxLevelValues = new double[_numAttributes];
                // The minimum and maximum level values per attribute are cached once because
                // ExtrapolateInferiorValues needs them for every respondent.
                for (int attribIndex = 0; attribIndex < _numAttributes; attribIndex++)
                {
                    _extrapolateHelpers.MinLevelValues[attribIndex] = _attributeModel.GetAttributeLevelValues(attribIndex).Min();
                    _extrapolateHelpers.MaxLevelValues[attribIndex] = _attributeModel.GetAttributeLevelValues(attribIndex).Max();
                }
                

                // Shows progress here; the finally block hides it whether the run succeeds, fails
                // or is cancelled.
                progress.ShowProgress();
				for (int respindex = 0; respindex < RespondentCount; respindex++)
				{
                    // Loads respondent data into the reused _currentRespondent instance, which all
                    // later helpers read.
                    _provider.GetRespondent(respindex, ref _currentRespondent);
					progress.AddMessage(
						String.Format("Computing respondent '{0}' ({1} of {2})", _currentRespondent.ID, respindex + 1, RespondentCount),
						               (respindex+1.0)/RespondentCount);
					// Cancellation is checked once per respondent, so a respondent already being
					// fitted runs to completion first.
					if (progress.CheckForCancel()) throw new OperationCanceledException();

					// Counts the included effects-coded levels. par2 moves through IncludedLevels
					// by the full level count of every non-ignored attribute, linear ones
					// included. For example, effects attributes with 4 and 3 levels, 6 of them
					// shown, give 6.
					_totalIncludedVariables = 0;
					int att=0, par=0, par2=0;
					for (att = 0; att < _numAttributes; att++)
					{
						switch (_attributeModel.GetAttributeCodingMethod(att))
						{
							case AttributeCodingMethod.Ignored:
								break;
							case AttributeCodingMethod.Effects:
								for (int v = 0; v < _numLevels[att]; v++)
								{
									if (_currentRespondent.IncludedLevels[par2 + v])
										++_totalIncludedVariables;
								}
								par += _numLevels[att];
								par2 += _numLevels[att];
								break;
							case AttributeCodingMethod.Linear:
							case AttributeCodingMethod.LogLinear:
								++par;
								par2 += _numLevels[att];
								break;
							default:
								// Piecewise and user-specified codings are rejected here before
								// any fitting starts for the respondent.
								throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
						}
					}

					if (this._settings.ReportRespondentInfo)
					{
						iters.AppendLine("Computing for respondent {0}", _currentRespondent.ID);
						iters.AppendLine("Replication  Iteration  Theta");
					}

					// fullSum accumulates tau-weighted best vectors over the replications.
					// numberGoodTogether sums the weights, and dOverallTau sums the squared taus.
					double[] fullSum = new double[_numVariables];
					double numberGoodTogether = 0.0;
					double dOverallTau = 0.0;

					// An EstimationException from ComputeTheta (too few informative pairs) is
					// caught per respondent. That respondent gets zero utilities and the run
					// continues with the next one.
					try
					{
						for (int replication = 0; replication < this._settings.ReplicationCount; ++replication)
						{
							// Each replication starts from a random vector that is centered on the
							// shown levels, scaled to unit length and then constrained, so Theta
							// is compared on a common scale.
							GetRandomStart(ref adUtilities);
							Center_NoMissing(ref adUtilities);
							Normalize_NoMissing(ref adUtilities);
							adUtilities = _constraints.Constrain(_currentRespondent.Constraints, adUtilities);
							// best starts as the constrained start, so it always holds a valid
							// vector even if no step improves Theta.
							adUtilities.CopyTo(best, 0);
							double dCurTheta = ComputeTheta(adUtilities);
							double dLastTheta = dCurTheta;

							bool bSkipOver = false;

							// Optimization loop
							for (int iter = 0; iter < this._settings.MaxIterations; ++iter)
							{
								// Theta enters the gradient as a weight, so the direction is
								// recomputed from the current point at the start of each
								// iteration.
								ComputeGradient(dCurTheta, adUtilities, ref dir);
								// Line search: the same direction is applied repeatedly while
								// Theta keeps falling. The first step that fails to improve ends
								// the search, and the next iteration starts from that last trial
								// point, not from best.
								for (int step = 0; step < _settings.MaxSteps; ++step)
								{
									for (int j = 0; j < _numVariables; ++j)
										adUtilities[j] -= dir[j];
									// After each step the vector is recentered, renormalized and
									// reconstrained, so Theta stays scale-free and constraints
									// always hold.
									Center_NoMissing(ref adUtilities);
									Normalize_NoMissing(ref adUtilities);
									adUtilities = _constraints.Constrain(_currentRespondent.Constraints, adUtilities);
									dCurTheta = ComputeTheta(adUtilities);
									if (dCurTheta < dLastTheta)
									{
										dLastTheta = dCurTheta;
										adUtilities.CopyTo(best, 0);
										if (dCurTheta >= GOOD_ENOUGH) continue;
										break;
									}
									else
									{
										// An unchanged Theta after the first iteration means the
										// point is stuck, and bSkipOver ends this replication's
										// iterations.
										if (iter > 0 && dCurTheta == dLastTheta)
											bSkipOver = true;
										break;
									}
								}

								if (this._settings.ReportRespondentInfo)
									iters.AppendLine("   {0,5}       {1,3}   {2,10:F5}", replication + 1, iter + 1, dLastTheta);

								if (dLastTheta < GOOD_ENOUGH || bSkipOver)
									break;
							}

							double dBestCountGood = 0.0;
							double dBestCountBad = 0.0;
							// Tau is computed from the best vector: good pairs are those with a
							// non-negative product of the observed difference and the predicted
							// difference. For example, 30 good and 10 bad pairs give (30 − 10) /
							// 40 = 0.5.
							ComputeTheta(best, ref dBestCountGood, ref dBestCountBad);
							double dTau = (dBestCountGood - dBestCountBad) / (dBestCountGood + dBestCountBad);
							// A positive tau weights the replication. For example, taus of 0.5 and
							// 0.7 give weights 0.5 and 0.7 and a later average tau of (0.25 +
							// 0.49) / 1.2 ≈ 0.617.
							if (dTau > 0)
							{
								for (int j = 0; j < _numVariables; ++j)
									fullSum[j] += best[j] * dTau;
								numberGoodTogether += dTau;
								dOverallTau += dTau*dTau;
							}
							else
							{ // typically a training respondent who constant-sums incorrectly
								// A replication with tau of zero or less still contributes, with a
								// tiny weight of 0.0001, so numberGoodTogether is never zero when
								// ReplicationCount is positive.
								for (int j = 0; j < _numVariables; ++j)	// then default 0's and expand
									fullSum[j] += best[j] * 0.0001;
								numberGoodTogether += 0.0001;
								dOverallTau += 0.00000001;
							}
							if (this._settings.ReportRespondentInfo) iters.AppendLine("Final Tau = {0}", dTau);
						} // endfor 0-ReplicationCount
					}
					catch (EstimationException)
					{
						overall.AppendLine("**Warning:  There are not enough tasks to compute utilities for respondent {0}.", _currentRespondent.ID);
						// Stores a zero vector with fit 0, so the respondent still has a slot and
						// an ID.
						_utilities.Set(respindex, 0, 0, new double[_numExpandedVariables]);
						_respids[respindex] = _provider.GetRespondentID(respindex);
						continue;
					}
					
					// Summarize and factor in all blocks into final answer.
					double dAvgTau = dOverallTau / numberGoodTogether;
					allTaus.Add(dAvgTau);
					for (int j = 0; j < _numVariables; ++j)
						fullSum[j] /= numberGoodTogether;
					// Expansion turns slopes into reported values, and then attributes with no
					// shown levels are zeroed.
					double[] reconstruct = ZeroMissingAttributes(Expand(fullSum));

					if ( bUnavailables )
					{
						// If there are levels/breakpoints that were not shown for this particular respondent,
						// we will assume that the result should have an approximate pro/con pole
						// (regardless of whether there is any prior).  We also will assume "degenerate"
						// constraints, wherein the partworth assumes the same value as the pole.
						// Thus, the respondent's drivers are known to be:  [Missing][minpole; maxpole]
						ExtrapolateInferiorValues(ref reconstruct);

						// Since these utilities were not calculated explicitly, assume missing respondents to be average.
						// (e.g. - If no breakpoints are shown for [Feature=None] and there are 8 [Feature] levels, assume each is valued at 0).
						reconstruct = NormalizeZCD(reconstruct);
					}
					else
						reconstruct = NormalizeZCD_NoMissing(reconstruct);
                    // Runs after normalization, so unavailable levels get the configured utility
                    // on the final scale and are not rescaled.
                    reconstruct = StuffUnavailableValues(reconstruct);
					// Replication index 0 holds the average tau as the fit together with the final
					// expanded utilities.
					_utilities.Set(respindex, 0, dAvgTau, reconstruct);
					_respids[respindex] = _provider.GetRespondentID(respindex);
					++_numComputedRespondents;
				} // endfor 0-respondents

				// After all respondents' utilities have been computed,
				// compute the average and median tau, sort the resulting taus,
				// and dump everything to their string.
				if (_numComputedRespondents > 0)
				{
					// Sorts the taus in ascending order by exchange so the median can be read by
					// position.
					for (int i = 0; i < _numComputedRespondents - 1; ++i)
						for (int j = i + 1; j < _numComputedRespondents; ++j)
							if (allTaus[j] < allTaus[i])
							{
								double temp = allTaus[j];
								allTaus[j] = allTaus[i];
								allTaus[i] = temp;
							}

					double dMedianTau = 0.0;
					// Odd count: middle element. Even count: mean of the two middle elements, e.g.
					// [0.2, 0.4, 0.6, 0.8] gives (0.4 + 0.6) / 2 = 0.5.
					if (_numComputedRespondents % 2 == 1)	// odd number
						dMedianTau = allTaus[_numComputedRespondents / 2];
					else
						dMedianTau = (allTaus[_numComputedRespondents / 2] + allTaus[(_numComputedRespondents / 2) - 1]) / 2;

					double dAverageTau = 0.0;
					for (int i = 0; i < _numComputedRespondents; ++i)
						dAverageTau += allTaus[i];
					dAverageTau /= _numComputedRespondents;
					overall.AppendLine();
					overall.AppendLine("The average Tau was {0}.", dAverageTau);
					overall.AppendLine("The median Tau was {0}.", dMedianTau);

					// Per-iteration detail is appended only when at least one respondent was
					// fitted, after the summary lines.
					overall.Append(iters.ToString());
				}

				strResults = overall.ToString();
			}
			catch (OperationCanceledException)
			{
				result = EstimationResult.Canceled;
			}
			catch (EstimationException ex)
			{
				strResults = ex.Message;
				result = ex.Result;
			}
			catch (Exception ex)
			{
				strResults = ex.Message;
				result = EstimationResult.Failure;
			}
			finally
			{
				progress.HideProgress();
				if (_provider != null)
				{
					_provider.Close();
					_provider = null;
				}
			}

			return result;
		}
		#endregion

		#region Helper functions

		/// <summary>
		/// Opens the build file, reads the attribute model and project options, and derives the
		/// internal and expanded variable counts. It then seeds the random generator and creates
		/// the constraint algorithm and the result store. Everything later depends on these fields.
		/// </summary>
		private void Initialize(string strBuildFile, IMonotoneRegressionSettings settings)
		{
			_provider = ACBCBuildFileReader.Open(strBuildFile);
			_attributeModel = new AttributeModel();
			_provider.ReadProjectData(ref _attributeModel, ref _omissions, ref _screenerParameter, ref _summedAttribute);

			_numAttributes = _attributeModel.AttributeCount;
			_numLevels = new int[_attributeModel.AttributeCount];
			for (int a = 0; a < _attributeModel.AttributeCount; a++)
				_numLevels[a] = _attributeModel.GetAttributeLevelCount(a);
			this.RespondentCount = _provider.NumRespondents;

			_numVariables = 0;
			_numExpandedVariables = 0;
			for (int a = 0; a < _numAttributes; a++)
			{
				switch (_attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						_numVariables += this._numLevels[a];
						_numExpandedVariables += this._numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						_numVariables++;
						// Only the summed attribute expands to one value per level. For example,
						// an effects attribute with 3 levels, a summed linear attribute with 5
						// levels and a log-linear attribute with 4 levels give 5 internal and 9
						// expanded variables.
						_numExpandedVariables += (a == _summedAttribute) ? this._numLevels[a] : 1;
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
				}
			}
			// The screener parameter is always the last variable in both layouts.
			if (_screenerParameter) { _numVariables++; _numExpandedVariables++; }

			_settings = settings;
			int seed = _settings.RandomSeed;
			// A seed of 0 is replaced with a clock-based seed in the range 1 to 10000, so such
			// runs are not repeatable.
			if (seed == 0)
				seed = (Convert.ToInt32(DateTime.Now.Ticks % 10000)) + 1;
			_rand.Seed(seed);
			_constraints = DummyFullConstraintAlgorithm.CreateConstraintAlgorithm(_attributeModel, this._numVariables);

			_utilities = HB.CumulativeDraws.Create(RespondentCount, 1, _numExpandedVariables);
		}
        
		/// <summary>
		/// Create and initialize a vector of doubles with various distributions.
		/// </summary>
		/// <param name="adUtilities"></param>
		private void GetRandomStart(ref double[] adUtilities)
		{
			// Fills the internal vector with random values for shown effects levels, every linear
			// slope and the screener. Unshown effects levels stay 0 because the array is cleared
			// first. z moves through IncludedLevels while v moves through the variables.
			adUtilities.Initialize(0.0);

            // Traditionally, b[] were initialized to random normal values, truncated,
            // multiplied by an alpha, and shifted according to an adjustment factor.
            // This is no longer true for MR.  This method generates a uniform random vector,
            // since the fitting algorithm would just shift to an equal-part-worth value
            // solution intialized at normal (typically zero) values.

			double alpha = 0.1;// default to 0.1 (based on testing showing that a small value works best, typically)

			int v = 0;
			int z = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						for (int j = 0; j < this._numLevels[a]; j++)
						{
							if (this._currentRespondent.IncludedLevels[z + j])
								adUtilities[v + j] = _rand.NextDouble(alpha);
						}
						v += this._numLevels[a];
						z += this._numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						adUtilities[v++] = _rand.NextDouble(alpha);
						z += this._numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}
			if (this._screenerParameter == true) adUtilities[v++] = _rand.NextDouble(alpha);
		}

		/// <summary>
		/// Convenience overload for the optimization loop. It discards the good and bad pair
		/// counts.
		/// </summary>
		private double ComputeTheta(double[] adUtilities)
		{
			double dCountGood = 0.0;
			double dCountBad = 0.0;
			return this.ComputeTheta(adUtilities, ref dCountGood, ref dCountBad);
		}

		/// <summary>
		/// Returns an index of fit where adUtilities define a line in X'B space,
		/// called Theta here.  The index removes magnitude which accumulates as a
		/// function of replications, and it factors in differences of distances.
		/// Of course a value of 0 for Theta denotes perfect fit.
		/// </summary>
		/// <param name="adUtilities"></param>
		/// <returns></returns>
		private double ComputeTheta(double[] adUtilities, ref double dCountGood, ref double dCountBad)
		{
			dCountGood = 0.0;
			dCountBad = 0.0;

			double numerator = 0.0;
			// Starting at double.Epsilon keeps the division defined when every xBeta is 0.
			double denominator = double.Epsilon;

			foreach (BuildRespondent.Task t in _currentRespondent.Tasks)
			{
				int numConcepts = t.X.RowCount();

				for (int i = 0; i < numConcepts - 1; ++i)
                    for (int k = i + 1; k < numConcepts; ++k)
                    {
                        double dDeltaY = t.Y[i] - t.Y[k];

                        if (dDeltaY != 0.0)
                        {
                            double xBeta = 0.0;
                            for (int j = 0; j < _numVariables; ++j)
                                xBeta += adUtilities[j] * (t.X[i][j] - t.X[k][j]);

							bool bProductNegative = dDeltaY * xBeta < 0.0;
							if (bProductNegative) ++dCountBad;
							else ++dCountGood;

                            if (_settings.UseQuadraticFit)
                            {
                                denominator += xBeta * xBeta;
								if (bProductNegative)
									numerator += xBeta * xBeta;
                            }
                            else
                            {
                                denominator += Math.Abs(xBeta);
								if (bProductNegative)
									numerator += Math.Abs(xBeta);
                            }
                        }
                    }
			}

			// Fewer informative pairs than included levels means too little data. The exception is
			// caught per respondent in Estimate, which stores zero utilities for that respondent.
			if (dCountGood + dCountBad < _totalIncludedVariables)
			{
				throw new EstimationException("There are not enough data to estimate utilities.", EstimationResult.Canceled);
			}

			return numerator / denominator;
		}

        /// <summary>
        /// Holds the DeltaX scratch array so ComputeGradient does not allocate per pair. Estimate
        /// sizes it to _numVariables.
        /// </summary>
        private class ComputeGradientHelpers
        {
            public double[] DeltaX { get; set; }
        }

		/// <summary>
		/// Builds the step direction that Estimate subtracts. Each non-tied pair adds −Theta·s·ΔX,
		/// where s is the predicted difference (quadratic mode) or its sign (absolute mode).
		/// Misordered pairs also add s·ΔX. The sum is divided by the accumulated weight times
		/// GradientScaleFactor, which gives a step size comparable across respondents with
		/// different pair counts.
		/// </summary>
		private void ComputeGradient(double dTheta, double[] adUtilities, ref double[] adGradient)
		{
			adGradient.Initialize(0.0);
            _computeGradientHelpers.DeltaX.Initialize(0.0);

			// By subtracting the gradient we are effectively adding the weighted average X vectors for misordered responses

            double adjustedTotal = 0.0000000001;  // 1e-10

			foreach (BuildRespondent.Task t in _currentRespondent.Tasks)
			{
				int numConcepts = t.X.RowCount();
				for (int i = 0; i < numConcepts - 1; ++i)
					for (int k = i + 1; k < numConcepts; ++k)
					{
						double dDeltaY = t.Y[i] - t.Y[k];

						if (dDeltaY == 0.0)
							continue;

						// The X vectors represent the design, which is an I-coded vector.
						// Effectively we are following the gradient with respect to partworths:
						//    Y(A) - Y(B) = (B,X(A)) - (B,X(B)) = (B,X(A)-X(B))
						//    Hence, d(Y(A)-Y(B))/dB = X(A) - X(B)
						// We cannot descend with respect to _actual_ y utilities since we do not know
						// the distance.  Otherwise, we would be descending the line directly into the 'y' space.
						// We are just adjusting the _direction_ of the line or direction of weights defining
						// the line in X'B space, but the magnitudes may not change significantly.
                        double dotSum = 0.0;
                        for (int j = 0; j < _numVariables; ++j)
                        {
                            _computeGradientHelpers.DeltaX[j] = t.X[i][j] - t.X[k][j];
                            dotSum += adUtilities[j] * _computeGradientHelpers.DeltaX[j];
                        }

						if (this._settings.UseQuadraticFit)
						{
							adjustedTotal += dotSum * dotSum;
						}
						else
						{
							// In absolute mode only the sign of the predicted difference is used,
							// and a zero prediction stays 0, so that pair adds nothing to the
							// gradient.
							if (dotSum < 0.0) dotSum = -1.0;
							else if (dotSum > 0.0) dotSum = 1.0;
							adjustedTotal += 1.0;
						}
						
						for (int j = 0; j < _numVariables; ++j)
							adGradient[j] -= dTheta*dotSum*_computeGradientHelpers.DeltaX[j];

						// Skip X(A)-X(B) contributions for correctly-ordered pairs.
						if (dDeltaY * dotSum >= 0.0)
							continue;

						for (int j = 0; j < _numVariables; ++j)
							adGradient[j] += dotSum * _computeGradientHelpers.DeltaX[j];
					}
			}

			adjustedTotal *= this._settings.GradientScaleFactor;

			for (int j = 0; j < _numVariables; ++j)
				adGradient[j] /= adjustedTotal;
		}

		/// <summary>
		/// Subtracts the mean of all levels from each effects-coded attribute and leaves the slopes
		/// unchanged.
		/// </summary>
		private void Center(ref double[] adUtilities)
		{
			int v = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						double colMean = 0.0;
						for (int j = 0; j < this._numLevels[a]; j++)
							colMean += adUtilities[v + j];
						colMean /= this._numLevels[a];

						for (int j = 0; j < this._numLevels[a]; j++)
							adUtilities[v + j] -= colMean;

						v += this._numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						v++;
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}
		}

		/// <summary>
		/// Like Center but uses only the levels the respondent saw: their mean is subtracted from
		/// them, and unshown levels are left unchanged. With no shown levels the mean stays 0 and
		/// nothing moves.
		/// </summary>
		private void Center_NoMissing(ref double[] adUtilities)
		{
			int v = 0;
			int z = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						int numIncluded = 0;
						double colMean = 0.0;
						for (int j = 0; j < this._numLevels[a]; j++)
						{
							if (this._currentRespondent.IncludedLevels[z + j])
							{
								colMean += adUtilities[v + j];
								++numIncluded;
							}
						}
						if (numIncluded > 0)
							colMean /= (double)numIncluded;

						for (int j = 0; j < this._numLevels[a]; j++)
						{
							if ( this._currentRespondent.IncludedLevels[z + j] )
								adUtilities[v + j] -= colMean;
						}

						v += this._numLevels[a];
						z += this._numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						v++;
						z += this._numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}
		}

		/// <summary>
		/// Divides the whole vector by the Euclidean length of the effects values and the
		/// non-summed slopes. The 1e-10 seed prevents division by zero.
		/// </summary>
		private void Normalize(ref double[] adUtilities)
		{
			double dSSQ= 1e-10;

			int v = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						int j = 0;
						while (j < this._numLevels[a])
						{
							dSSQ += adUtilities[v] * adUtilities[v];
							++j;
							++v;
						}
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						if (a != this._summedAttribute)
							dSSQ += adUtilities[v] * adUtilities[v];
						v++;
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}
			dSSQ = Math.Sqrt(dSSQ);
			for (int j = 0; j < this._numVariables; j++)
				adUtilities[j] /= dSSQ;
		}

		/// <summary>
		/// Scales the whole vector, screener and summed slope included, by the length of the shown
		/// effects levels plus the non-summed slopes. For example, contributing values 3 and 4 give
		/// length 5 and become 0.6 and 0.8.
		/// </summary>
		private void Normalize_NoMissing(ref double[] adUtilities)
		{
			double dSSQ= 1e-10;

			int v = 0;
			int z = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						int j = 0;
						while (j < this._numLevels[a])
						{
							if (this._currentRespondent.IncludedLevels[z])
								dSSQ += adUtilities[v] * adUtilities[v];
							++j;
							++v;
							++z;
						}
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						if (a != this._summedAttribute)
							dSSQ += adUtilities[v] * adUtilities[v];
						v++;
						z += this._numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}
			dSSQ = Math.Sqrt(dSSQ);
			for (int j = 0; j < this._numVariables; j++)
				adUtilities[j] /= dSSQ;
		}

		/// <summary>
		/// Expand utilities must be called before turning utilities into a clogit design,
		/// since clogit users expect part worths to be returned.
		/// </summary>
		/// <param name="adBetas"></param>
		/// <returns></returns>
		private double[] Expand(double[] adBetas)
		{
			double[] expanded = new double[_numExpandedVariables];

			int v1 = 0, v2 = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						for (int j = 0; j < this._numLevels[a]; j++)
							expanded[v2++] = adBetas[v1++];
						break;
					case AttributeCodingMethod.Linear:
						if (a == this._summedAttribute)
						{
							for (int j = 0; j < this._numLevels[a]; j++)
							{
								expanded[v2++] = TransformLinear(a, _attributeModel.GetAttributeLevelValue(a, j)) * adBetas[v1];
							}
							++v1;
						}
						else
						{
							double minLevel = _attributeModel.GetAttributeLevelValues(a).Min();
							double maxLevel = _attributeModel.GetAttributeLevelValues(a).Max();
							double slope = (8.0 / (maxLevel - minLevel));
							expanded[v2++] = adBetas[v1++] * slope;
						}
						break;
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							for (int j = 0; j < this._numLevels[a]; j++)
							{
								expanded[v2++] = TransformLogLinear(a, _attributeModel.GetAttributeLevelValue(a, j)) * adBetas[v1];
							}
							++v1;
						}
						else
						{
							expanded[v2++] = adBetas[v1++];
							// slope doesn't need to be multiplied - the Monotone coding is already a slope.
						}
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}

			if (this._screenerParameter == true)	expanded[v2++] = adBetas[_numVariables-1];

			return expanded;
		}

		/// <summary>
		/// Works on a copy in the expanded layout. An effects attribute, or the summed attribute,
		/// with no shown level has all its values set to 0. Every other attribute is left as
		/// computed.
		/// </summary>
		private double[] ZeroMissingAttributes(double[] adUtilities)
		{
			// Change any attribute that wasn't valued at all to zero.  Note that that means
			// effects with zero values for all levels, however PWLs and Linears with only some values
			// will _not_ zero out.  This special case occurs when the Math.Max. = Math.Min. constraint is in place.
			// Otherwise, 3000-6000 obtains [0:8] on several missing respondents.
			double[] adUtils = (double[]) adUtilities.Clone();
			int v = 0;
			int z = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Effects:
						bool bZero = true;
						for (int j = 0; j < _numLevels[a] && bZero; j++)
							if (this._currentRespondent.IncludedLevels[z+j])
								bZero = false;
						if ( bZero )
							for (int j = 0; j < _numLevels[a]; j++)
								adUtils[v + j] = 0.0;
						v += _numLevels[a];
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							bool bAZero = true;
							for (int j = 0; j < _numLevels[a] && bAZero; j++)
								if (this._currentRespondent.IncludedLevels[z + j])
									bAZero = false;
							if (bAZero)
								for (int j = 0; j < _numLevels[a]; j++)
									adUtils[v + j] = 0d;
							v += _numLevels[a];
							z += _numLevels[a];
						}
						else
						{
							v++;
							z += _numLevels[a];
						}
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
				}
			}
			return adUtils;
		}

        /// <summary>
        /// Scratch per attribute: the shown-value minimum and maximum, the fill value for unshown
        /// levels, and the cached level-value bounds.
        /// </summary>
        private class ExtrapolateHelpers
        {
            public double[] UnaccExtrap { get; set; }
            public double[] Min { get; set; }
            public double[] Max { get; set; }
            public double[] MinLevelValues { get; set; }
            public double[] MaxLevelValues { get; set; }
        }

        /// <summary>
        /// Fills the levels that were not shown to the respondent with an extrapolated
        /// "inferior" value and recenters the affected attributes.
        /// </summary>
        /// <param name="adUtilities">Individual utilities.</param>
		private void ExtrapolateInferiorValues(ref double[] adUtilities)
		{
			// only run if one or more attributes specified levelsomitted in CHO file for the attribute.
			if ( _omissions.Where(o=>o == OmittedLevelOption.LevelsOmitted).Count() == 0)
				return;

            // These arrays are reused across respondents, so they are cleared here. An attribute
            // with no shown levels keeps Min and Max at 0.
            _extrapolateHelpers.UnaccExtrap.Initialize(0.0);
            _extrapolateHelpers.Min.Initialize(0.0);
            _extrapolateHelpers.Max.Initialize(0.0);

            // Compute the pro/con range of the included variables per attribute.
            int v = 0;
            int z = 0;

            for (int a = 0; a < this._numAttributes; a++)
            {
                switch ( _attributeModel.GetAttributeCodingMethod(a) )
                {
					case AttributeCodingMethod.Effects:
						// Min and Max are taken only over shown levels. The first shown level
						// seeds both.
						bool bFirst = false;
						for (int j = 0; j < _numLevels[a]; j++)
						{
							double v1 = adUtilities[v + j];
							if (_currentRespondent.IncludedLevels[z + j])
							{
								if (!bFirst)
								{
									_extrapolateHelpers.Min[a] = _extrapolateHelpers.Max[a] = v1;
									bFirst = true;
								}
								else
								{
									_extrapolateHelpers.Min[a] = Math.Min(_extrapolateHelpers.Min[a], v1);
									_extrapolateHelpers.Max[a] = Math.Max(_extrapolateHelpers.Max[a], v1);
								}
							}
						}
						v += _numLevels[a];
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
						if (a == this._summedAttribute)
						{
							bool bFirst2 = false;
							for (int j = 0; j < _numLevels[a]; j++)
							{
								double v1 = adUtilities[v + j];
								if (_currentRespondent.IncludedLevels[z + j])
								{
									if (!bFirst2)
									{
										_extrapolateHelpers.Min[a] = _extrapolateHelpers.Max[a] = v1;
										bFirst2 = true;
									}
									else
									{
										_extrapolateHelpers.Min[a] = Math.Min(_extrapolateHelpers.Min[a], v1);
										_extrapolateHelpers.Max[a] = Math.Max(_extrapolateHelpers.Max[a], v1);
									}
								}
							}
							v += _numLevels[a];
						}
						else
						{
                            // For a single slope the range runs from the transformed minimum (0)
                            // to the transformed maximum (8) times |slope|.
                            _extrapolateHelpers.Min[a] = TransformLinear(a, _extrapolateHelpers.MinLevelValues[a]) * Math.Abs( adUtilities[v]);
                            _extrapolateHelpers.Max[a] = TransformLinear(a, _extrapolateHelpers.MaxLevelValues[a]) * Math.Abs( adUtilities[v] );
							++v;
						}
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							bool bFirstLog = false;
							for (int j = 0; j < _numLevels[a]; j++)
							{
								double v1 = adUtilities[v + j];
								if (_currentRespondent.IncludedLevels[z + j])
								{
									if (!bFirstLog)
									{
										_extrapolateHelpers.Min[a] = _extrapolateHelpers.Max[a] = v1;
										bFirstLog = true;
									}
									else
									{
										_extrapolateHelpers.Min[a] = Math.Min(_extrapolateHelpers.Min[a], v1);
										_extrapolateHelpers.Max[a] = Math.Max(_extrapolateHelpers.Max[a], v1);
									}
								}
							}
							v += _numLevels[a];
						}
						else
						{
                            _extrapolateHelpers.Min[a] = TransformLogLinear(a, _extrapolateHelpers.MinLevelValues[a]) * Math.Abs(adUtilities[v]);
                            _extrapolateHelpers.Max[a] = TransformLogLinear(a, _extrapolateHelpers.MaxLevelValues[a]) * Math.Abs(adUtilities[v]);
							++v;
						}
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
                }
            }

            // Make first pass to determine level of "unaccounted-for extrapolated value".
            // "Unaccounted-for" attributes/levels are estimated to have a "pro/con" pole below
            // the minimum, offset by a configured fraction of the "pro/con" range observed for "accounted-for" attributes.

            double dAggregateRange = 0.0;
            int dCountNonZeroRanges = 0;
            // The average range counts only attributes whose Min or Max is nonzero, so fully
            // unshown attributes do not pull the average down.
            for (int a = 0; a < this._numAttributes; a++)

			if (this._extrapolateHelpers.Max[a] != 0.0 || this._extrapolateHelpers.Min[a] != 0.0)
			{
				dAggregateRange += this._extrapolateHelpers.Max[a] - this._extrapolateHelpers.Min[a];
				dCountNonZeroRanges ++;
			}
			if (dCountNonZeroRanges > 0)
				dAggregateRange /= dCountNonZeroRanges; // typically a 0-8 range

			// The fill value sits below each attribute's own minimum by InferiorExtrapPct of the
			// average range. For example, a minimum of −1, an average range of 4 and 0.5 give −1 −
			// 2 = −3.
			for (int a = 0; a < this._numAttributes; a++)
                this._extrapolateHelpers.UnaccExtrap[a] = this._extrapolateHelpers.Min[a] - dAggregateRange * this._settings.InferiorExtrapPct;

			// Now that the unaccounted-for extrapolation is known, the levels not shown in an
			// otherwise shown attribute are filled with the extrapolated value.
			v=z=0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Effects:
						bool bIncludedInAttribute = false;
						for (int j = 0; j < _numLevels[a] && !bIncludedInAttribute; j++)
							if (_currentRespondent.IncludedLevels[z + j])
								bIncludedInAttribute = true;

						// Attributes with no shown level are not filled. They stay 0, as set by
						// ZeroMissingAttributes.
						if ( bIncludedInAttribute )
						{
							for (int j = 0; j < _numLevels[a]; j++)
								if (!_currentRespondent.IncludedLevels[z + j])
									adUtilities[v + j] = this._extrapolateHelpers.UnaccExtrap[a];
						}
						v += _numLevels[a];
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							bool bIncludedInSummed = false;
							for (int j = 0; j < _numLevels[a] && !bIncludedInSummed; j++)
								if (_currentRespondent.IncludedLevels[z + j])
									bIncludedInSummed = true;

							if (bIncludedInSummed)
							{
								for (int j = 0; j < _numLevels[a]; j++)
									if (!_currentRespondent.IncludedLevels[z + j])
										adUtilities[v + j] = this._extrapolateHelpers.UnaccExtrap[a];
							}
							v += _numLevels[a];
						}
						else
						{
							++v;
						}
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
				}
			}
			// Recenter effects-coded and summed attributes.
			v=z=0;
            for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						double dColMean = 0.0;
						for (int j = 0; j < this._numLevels[a]; j++)
							dColMean += adUtilities[v + j];
						dColMean /= this._numLevels[a];

                        for (int j = 0; j < this._numLevels[a]; j++)
							adUtilities[v + j] -= dColMean;

						v += this._numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							double colMean = 0.0;
							for (int j = 0; j < this._numLevels[a]; j++)
								colMean += adUtilities[v + j];
							colMean /= this._numLevels[a];

							for (int j = 0; j < this._numLevels[a]; j++)
								adUtilities[v + j] -= colMean;

							v += this._numLevels[a];
						}
						else
						{
							v++;
						}
						break;
					default:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}
		}

        /// <summary>
        /// Rescales a copy so that the value ranges across attributes average 2. It takes each
        /// effects and summed attribute's max − min over all levels and 8·|slope| for the other
        /// slopes, then multiplies every value, screener included, by 2·count/sum. For example, 3
        /// attributes with ranges summing to 12 are scaled by 0.5.
        /// </summary>
        private double[] NormalizeZCD(double[] adUtilities)
		{
			// scale the input utilities so that the ranges average 2 per attribute

			// determine the span pro/con
			double[] adUtils = (double[])adUtilities.Clone();
			double dSum = 0.0;	// amount to adjust by
			int processedAttributesWithData = 0;
			int ndx = 0;

            for (int a = 0; a < this._numAttributes; a++)
			{
				switch (_attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Effects:
						double dColMin = adUtils[ndx];
						double dColMax = adUtils[ndx];
						for (int j = 0; j < _numLevels[a]; j++)
						{
							dColMin = Math.Min(dColMin, adUtils[ndx + j]);
							dColMax = Math.Max(dColMax, adUtils[ndx + j]);
						}
						dSum += dColMax - dColMin;
						++processedAttributesWithData;
						ndx += _numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
						if (a == this._summedAttribute)
						{
							double dSummedMin = adUtils[ndx];
							double dSummedMax = adUtils[ndx];
							for (int j = 0; j < _numLevels[a]; j++)
							{
								dSummedMin = Math.Min(dSummedMin, adUtils[ndx + j]);
								dSummedMax = Math.Max(dSummedMax, adUtils[ndx + j]);
							}
							dSum += dSummedMax-dSummedMin;
							++processedAttributesWithData;
							ndx += _numLevels[a];
						}
						else
						{
							double linMin = TransformLinear(a, _attributeModel.GetAttributeLevelValues(a).Min()) * Math.Abs(adUtils[ndx]);
							double linMax = TransformLinear(a, _attributeModel.GetAttributeLevelValues(a).Max()) * Math.Abs(adUtils[ndx]);
							dSum += (linMax - linMin);
							++processedAttributesWithData;
							++ndx;
						}
						break;
					case AttributeCodingMethod.LogLinear:

						if (a == this._summedAttribute)
						{
							double dSummedMin = adUtils[ndx];
							double dSummedMax = adUtils[ndx];
							for (int j = 0; j < _numLevels[a]; j++)
							{
								dSummedMin = Math.Min(dSummedMin, adUtils[ndx + j]);
								dSummedMax = Math.Max(dSummedMax, adUtils[ndx + j]);
							}
							dSum += dSummedMax - dSummedMin;
							++processedAttributesWithData;
							ndx += _numLevels[a];
						}
						else
						{
							double dLogLinMin = TransformLogLinear(a, _attributeModel.GetAttributeLevelValues(a).Min()) * Math.Abs(adUtils[ndx]);
							double dLogLinMax = TransformLogLinear(a, _attributeModel.GetAttributeLevelValues(a).Max()) * Math.Abs(adUtils[ndx]);
							dSum += (dLogLinMax - dLogLinMin);
							++processedAttributesWithData;
							++ndx;
						}
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}

			// An all-zero range sum leaves the values unscaled and avoids division by zero.
			if (dSum != 0.0)
			{
				for (int j = 0; j < _numExpandedVariables; ++j)
				{
					adUtils[j] *= 2.0 * processedAttributesWithData / dSum;
				}
			}

			return adUtils;
		}

		/// <summary>
		/// Same scaling as NormalizeZCD, but effects and summed ranges use only shown levels. ndx
		/// moves through the expanded values and ndx2 through IncludedLevels.
		/// </summary>
		private double[] NormalizeZCD_NoMissing(double[] adUtilities)
		{
			// determine the span pro/con
			double[] adUtils = (double[])adUtilities.Clone();
			double dSum = 0.0;	// amount to adjust by
			int processedAttributesWithData = 0;
			int ndx2 = 0;
			int ndx = 0;
			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Effects:
						double dColMin = adUtils[ndx];
						double dColMax = adUtils[ndx];
						for (int j = 0; j < this._numLevels[a]; j++)
						{
							if (_currentRespondent.IncludedLevels[ndx2 + j])
							{
								dColMin = Math.Min(dColMin, adUtils[ndx + j]);
								dColMax = Math.Max(dColMax, adUtils[ndx + j]);
							}
						}

						dSum += dColMax - dColMin;
						++processedAttributesWithData;
						ndx += this._numLevels[a];
						ndx2 += this._numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
						if (a == this._summedAttribute)
						{
							double dSummedMin = adUtils[ndx];
							double dSummedMax = adUtils[ndx];
							for (int j = 0; j < _numLevels[a]; j++)
							{
								if (this._currentRespondent.IncludedLevels[ndx2+j])
								{
									dSummedMin = Math.Min(dSummedMin, adUtils[ndx + j]);
									dSummedMax = Math.Max(dSummedMax, adUtils[ndx + j]);
								}
							}
							dSum += dSummedMax - dSummedMin;
							ndx += _numLevels[a];
						}
						else
						{
							double dLinMin = TransformLinear(a, _attributeModel.GetAttributeLevelValues(a).Min()) * Math.Abs(adUtils[ndx]);
							double dLinMax = TransformLinear(a, _attributeModel.GetAttributeLevelValues(a).Max()) * Math.Abs(adUtils[ndx]);
							dSum += dLinMax - dLinMin;
							++ndx;
						}
						++processedAttributesWithData;
						ndx2 += _numLevels[a];
						break;
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							double dSummedMin = adUtils[ndx];
							double dSummedMax = adUtils[ndx];
							for (int j = 0; j < _numLevels[a]; j++)
							{
								if (this._currentRespondent.IncludedLevels[ndx2 + j])
								{
									dSummedMin = Math.Min(dSummedMin, adUtils[ndx + j]);
									dSummedMax = Math.Max(dSummedMax, adUtils[ndx + j]);
								}
							}
							dSum += dSummedMax - dSummedMin;
							ndx += _numLevels[a];
						}
						else
						{
							double dLogLinMin = TransformLogLinear(a, _attributeModel.GetAttributeLevelValues(a).Min()) * Math.Abs(adUtils[ndx]);
							double dLogLinMax = TransformLogLinear(a, _attributeModel.GetAttributeLevelValues(a).Max()) * Math.Abs(adUtils[ndx]);
							dSum += (dLogLinMax - dLogLinMin);
							++ndx;
						}
						++processedAttributesWithData;
						ndx2 += _numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
				}
			}

			if (dSum != 0.0)
			{
				for (int j = 0; j < _numExpandedVariables; j++)
					adUtils[j] *= 2.0 * processedAttributesWithData / dSum;
			}

			return adUtils;
		}

		/// <summary>
		/// Works on a copy and returns it unchanged unless some attribute uses NotAvailableOmitted.
		/// Otherwise unshown levels get UnavailableUtility: for effects attributes only when at
		/// least one level was shown, and for the summed attribute whenever a level was unshown.
		/// </summary>
		private double[] StuffUnavailableValues(double[] adUtilities)
		{
			// Rather than removing the "NOT SHOWN" levels, a constant "inferior" amount is
			// stuffed.  Note this is applied to the expanded design matrix rather
			// than the internal variable list, which has accommodated missing values by default.
			double[] adUtils = (double[])adUtilities.Clone();

			if ( _omissions.Where(o=>o==OmittedLevelOption.NotAvailableOmitted).Count() == 0)
				return adUtils;

			int v = 0;
			int z = 0;

			for (int a = 0; a < this._numAttributes; a++)
			{
				switch (this._attributeModel.GetAttributeCodingMethod(a))
				{
					case AttributeCodingMethod.Effects:
						bool bIncludedInAttribute = false;
						for (int j = 0; j < _numLevels[a] && !bIncludedInAttribute; j++)
							if (_currentRespondent.IncludedLevels[z + j])
								bIncludedInAttribute = true;

						if (bIncludedInAttribute)
						{
							for (int j = 0; j < _numLevels[a]; j++)
								if (!_currentRespondent.IncludedLevels[z + j])
									adUtils[v + j] =_settings.UnavailableUtility;
						}
						v += _numLevels[a];
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.LogLinear:
						if (a == this._summedAttribute)
						{
							for (int j = 0; j < _numLevels[a]; j++)
								if (!_currentRespondent.IncludedLevels[z + j])
									adUtils[v + j] = _settings.UnavailableUtility;
							v += _numLevels[a];
						}
						else
						{
							++v;
						}
						z += _numLevels[a];
						break;
					case AttributeCodingMethod.PiecewiseLinear:
					case AttributeCodingMethod.UserSpecified:
						throw new Exception("This feature is not available.");
				}
			}

			return adUtils;
		}

		/// <summary>
		/// See mono-regression-constraints paper
		/// Transformations for linear variables.
		/// </summary>
		/// <param name="att"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private double TransformLinear(int att, double value)
		{
			double minLevel = _attributeModel.GetAttributeLevelValues(att).Min();
			double maxLevel = _attributeModel.GetAttributeLevelValues(att).Max();
			return 8.0 * (value - minLevel) / (maxLevel - minLevel);
		}

		/// <summary>
		/// See mono-regression-constraints paper
		/// Transformations for log-linear variables.
		/// </summary>
		/// <param name="att"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private double TransformLogLinear(int att, double value)
		{
			double minLevel = _attributeModel.GetAttributeLevelValues(att).Min();
			double maxLevel = _attributeModel.GetAttributeLevelValues(att).Max();
			if (value < minLevel)
				throw new Exception("A value specified for a Math.Log-linear attribute is out of range.");
			
			if (value <= 0 || minLevel < 0 || maxLevel < 0)
				throw new Exception("A value specified for a Math.Log-linear attribute is less than or equal to zero, which cannot be evaluated.");

			return 8.0 * (Math.Log(value) - Math.Log(minLevel)) / (Math.Log(maxLevel) - Math.Log(minLevel));
		}

		#endregion

		#region IMonotoneRegressionUtilities Members

		/// <summary>
		/// Set in Initialize from the build file. It bounds the respondent loop and the valid
		/// GetUtilities indices.
		/// </summary>
		public int RespondentCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns stored respondent utilities and will allocate arrays if not already set.
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="id"></param>
		/// <param name="dFit"></param>
		/// <param name="adUtilities"></param>
		public void GetUtilities(int idx, ref string id, ref double dFit, ref double[] adUtilities)
		{
			if (adUtilities == null)
				adUtilities = new double[this._numExpandedVariables];
			id = _respids[idx];
            _utilities.Get(idx, 0, ref dFit, ref adUtilities);
		}

		#endregion

		/// <summary>
		/// Enforces level-order and zero-sign constraints on a vector. It copies the vector into a
		/// per-attribute nested array, adjusts the values, and copies them back.
		/// </summary>
		private class DummyFullConstraintAlgorithm
		{
			private IAttributeModel _model;
			private int _numAttributes;
			private int[] _numLevels;
			private int _numVariables;
			private const int MAXTRIES = 10000;
			/// <summary>
			/// Nested copy of the vector by attribute and level. It is allocated on first use and
			/// reused on every later call.
			/// </summary>
			private double[][] _respondentPartWorths;

			/// <summary>
			/// Records the model, level counts and internal variable count so Constrain can move
			/// between the flat and nested layouts.
			/// </summary>
			public static DummyFullConstraintAlgorithm CreateConstraintAlgorithm(IAttributeModel model, int iNumVariables)
			{
				DummyFullConstraintAlgorithm algo = new DummyFullConstraintAlgorithm
					                                    {
															_model = model,
															_numAttributes = model.AttributeCount,
					                                    	_numLevels = new int[model.AttributeCount],
					                                    };

				for (int a = 0; a < model.AttributeCount; a++)
					algo._numLevels[a] = model.GetAttributeLevelCount(a);
				algo._numVariables = iNumVariables;
				return algo;
			}

			/// <summary>
			/// Taken from HB.
			/// </summary>
			/// <param name="constraints"></param>
			/// <param name="adUtils"></param>
			/// <returns></returns>
            public double[] Constrain(IEnumerable<Constraint> constraints, double[] adUtils)
            {
                bool bMoveDown = true;

                if (constraints == null || constraints.Count() == 0) return adUtils;
                if (_respondentPartWorths == null)
                {
                    _respondentPartWorths = new double[_numAttributes][];
                    for (int a = 0; a < _numAttributes; a++)
                        _respondentPartWorths[a] = new double[_model.GetCodedParameterCount(a, VariableCodingMethod.DummyFull, false)];
                }

                // Put data into nested representation, heavily commented this one because
                // _respondentPartWorths (array dims [numAttributes][numLevels]) is NOT the same
                // as the gradient/design data in adUtils (array dims [sum of all coded parameters].
                int v = 0;
                for (int a = 0; a < _numAttributes; a++)
                {
                    // Attributes with more than one coded parameter fill one slot per level.
                    // Attributes with exactly one fill slot 0, and attributes with none take no
                    // space in the flat vector.
                    if (_model.GetCodedParameterCount(a, VariableCodingMethod.DummyFull, false) > 1)
                    {
                        for (int b = 0; b < _numLevels[a]; b++)
                        {
                            _respondentPartWorths[a][b] = adUtils[v++];
                        }
                    }
                    else if (_model.GetCodedParameterCount(a, VariableCodingMethod.DummyFull, false) != 0)
                    {
                        _respondentPartWorths[a][0] = adUtils[v++];
                    }
                }

                // Iterate over all utilities until all constraints are satisfied.
                // Also impose the noise parameter constraint in this loop.
                int loops;
                for (loops = 0; loops < MAXTRIES; loops++)
                {
                    bool bSomethingChangedOrNoisy = false;

                    foreach (Constraint constraint in constraints)
                    {
                        switch (constraint.Type)
                        {
                            case ConstraintType.Level:								// utility for level 1 is increased
                                // A violated order is replaced by the pair's midpoint with Level1
                                // just above and Level2 just below. For example, 0.2 and 0.5
                                // become 0.3501 and 0.3499.
                                if (_respondentPartWorths[constraint.Attribute][constraint.Level1] < _respondentPartWorths[constraint.Attribute][constraint.Level2])
                                {
                                    double dMid = (_respondentPartWorths[constraint.Attribute][constraint.Level1] + _respondentPartWorths[constraint.Attribute][constraint.Level2]) / 2.0;
                                    _respondentPartWorths[constraint.Attribute][constraint.Level1] = dMid + 1e-4;
                                    _respondentPartWorths[constraint.Attribute][constraint.Level2] = dMid - 1e-4;
                                    bSomethingChangedOrNoisy |= bMoveDown;
                                }
                                break;
                            case ConstraintType.LinearZero:
                                // A linear sign constraint sets a slope on the wrong side of zero
                                // to exactly 0.
                                if (constraint.Comparator == ConstraintComparator.GreaterThan
                                        && _respondentPartWorths[constraint.Attribute][0] < 0.0)
                                {
                                    _respondentPartWorths[constraint.Attribute][0] = 0; // set utility = 0; still some verification that pship holds
                                    bSomethingChangedOrNoisy |= bMoveDown;
                                }
                                else if (constraint.Comparator == ConstraintComparator.LessThan
                                        && _respondentPartWorths[constraint.Attribute][0] > 0.0)
                                {
                                    _respondentPartWorths[constraint.Attribute][0] = 0;
                                    bSomethingChangedOrNoisy |= bMoveDown;
                                }
                                break;
                        }
                    }

                    // Once constraint checking fails, the system is stable.
                    if (!bSomethingChangedOrNoisy) break;
                }
                if (loops == MAXTRIES)
                    throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");

                // Back copy data to the design representation
                double[] adNewData = (double[])adUtils.Clone();
                v = 0;
                for (int a = 0; a < _numAttributes; a++)
                {
                    if (_model.GetCodedParameterCount(a, VariableCodingMethod.DummyFull, false) > 1)
                    {
                        for (int b = 0; b < _numLevels[a]; b++)
                        {
                            adNewData[v++] = _respondentPartWorths[a][b];
                        }
                    }
                    else if (_model.GetCodedParameterCount(a, VariableCodingMethod.DummyFull, false) == 1)
                    {
                        adNewData[v++] = _respondentPartWorths[a][0];
                    }
                }

                return adNewData;
            }
		}
	}
}
