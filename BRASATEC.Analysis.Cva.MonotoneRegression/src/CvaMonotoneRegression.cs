using BRASATEC.Analysis.Build.Cva.Legacy;
using BRASATEC.Analysis.Cva.Constraints;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.SpecializedCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Cva.MonotoneRegression
{
    /// <summary>
    /// This class implements the utilities derivation algorithm based on monotone regression
    /// </summary>
    public class CvaMonotoneRegression : IConjointUtilityProvider
    {
        /// <summary>
        /// The build file containing the data for analysis
        /// </summary>
        private readonly string _buildFile;

        /// <summary>
        /// The settings controlling the computations
        /// </summary>
        private readonly ICvaMonotoneRegressionSettings _settings;


        /// <summary>
        /// Maps an attribute level index 'i' and level index 'j' to a utility index
        /// </summary>
        private MultiKeyDictionary<int, int> _attributeLevelIndices;

        /// <summary>
        /// The utilities container
        /// </summary>
        private IRespondentUtilities _utilities;

        /// <summary>
        /// The constraint algorithm object
        /// </summary>
        private ICvaConstraintAlgorithm _constraintAlgorithm;

        /// <summary>
        /// Maps a respondent ID to a respondent index
        /// </summary>
        private readonly Dictionary<string, int> _respIdToIndex = new Dictionary<string, int>();

        /// <summary>
        /// Creates a new CvaMonotoneRegression object
        /// </summary>
        /// <param name="buildFile">The build file containing the data for analysis</param>
        /// <param name="settings">The settings controlling the computations</param>
        public CvaMonotoneRegression(string buildFile, ICvaMonotoneRegressionSettings settings)
        {
            _buildFile = buildFile;
            _settings = settings;
        }

        /// <summary>
        /// Performs the estimation of the utilities
        /// </summary>
        /// <param name="progress">The progress reporter</param>
        /// <param name="cancellationToken">The cancellation signal object</param>
        /// <returns>An operation result containing the outcome of the computation</returns>
        public OperationResult<CvaMonotoneRegressionResult> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                using (CvaBuildFileReader buildFile = new CvaBuildFileReader(_buildFile))
                {
                    // Copy attribute model from build file
                    Model = buildFile.AttributeModel;

                    // Compute utility count
                    UtilityCount = buildFile.AttributeModel.Sum(x => x.Count);

                    // Compute the index for each attribute level
                    _attributeLevelIndices = new MultiKeyDictionary<int, int>();
                    int attrIndex, levelIndex;
                    // Levels are numbered contiguously across attributes in model order. With
                    // attributes of 3 and 2 levels, (1,0) maps to 3. RemoveMean relies on the same
                    // layout.
                    for (attrIndex = levelIndex = 0; attrIndex < Model.Count; attrIndex++)
                    {
                        for (int lvlIndex = 0; lvlIndex < Model[attrIndex].Count; lvlIndex++)
                        {
                            // The flat index matches the order used for UtilityCount, so every
                            // index is below UtilityCount.
                            _attributeLevelIndices[attrIndex, lvlIndex] = levelIndex;
                            levelIndex++;
                        }
                    }

                    // Get the random seed value to be used, DateTime is used when the seed is 0
                    int seed = _settings.RandomSeed;
                    if (seed == 0)
                    {
                        // Ticks is cast to int before the modulo, so the truncated value can be
                        // negative and the seed falls in -9999..9999. A result of 0 stays 0 and is
                        // used as the seed as is. The seed actually used is returned in
                        // RandomSeedUsed so a run can be repeated.
                        seed = (int)DateTime.Now.Ticks % 10000;
                    }
                    Random rnd = new Random(seed);

                    // Create the utilities container
                    _utilities = RespondentUtilitiesFactory.Create(buildFile.RespondentCount, UtilityCount);

                    // Create the constraint algorithm object
                    _constraintAlgorithm = CvaConstraintAlgorithmFactory.Create(buildFile.AttributeModel, UtilityCount, _settings.Constraints, false);

                    // Keep track of respondent errors to report as warnings
                    List<string> warnings = new List<string>();

                    // Update the progress
                    progress?.Report(new ProgressUpdate(0, "Estimating, please wait..."));

                    // Iterate through the respondents in the respondent file
                    for (int respIndex = 0; respIndex < buildFile.RespondentCount; respIndex++)
                    {

                        // Get the respondent
                        CvaBuildRespondent respondent = buildFile.GetRespondent(respIndex);

                        // Keep track of the respondent ID to respondent index
                        _respIdToIndex[respondent.ID] = respIndex;

                        // Update the progress
                        progress?.Report(new ProgressUpdate(respIndex + 1, 0, buildFile.RespondentCount, $"Computing respondent '{respondent.ID}' ({respIndex + 1} of {buildFile.RespondentCount})"));

                        // Check for cancellation
                        cancellationToken.ThrowIfCancellationRequested();

                        // Check if every rating is the same
                        if (respondent.Tasks.Select(x => x.Y).Distinct().Count() == 1)
                        {
                            // With all ratings equal, every pair is a tie and theta has nothing to
                            // measure, so the respondent is skipped. An empty task list gives a
                            // distinct count of 0 and is not caught here.
                            warnings.Add($"Respondent '{respondent.ID}' has no variation in the responses.");
                            continue;
                        }

                        // Run the utility derivation algorithm for the respondent
                        try
                        {
                            // Get the X vectors for the respondent
                            double[][] x = respondent.Tasks.Select(t => GetRespondentX(t)).ToArray();

                            // Get the Y utility values
                            double[] y = respondent.Tasks.Select(t => t.Y).ToArray();

                            // Intrinsic utilities
                            double[] intrinsicUtilities = new double[UtilityCount];

                            // Weight for intrinsic utilities
                            double intrinsicUtilitiesWeight = 0.0;

                            // Variance for intrinsic utilities
                            double intrinsicUtilitiesWeightedVariance = 0.0;

                            // A ReplicationCount of 0 leaves the weight sum at 0, and the division
                            // below then stores NaN utilities.
                            for (int r = 0; r < _settings.ReplicationCount; r++)
                            {
                                // Set initial utilities to random values
                                double[] currentUtilities = new double[UtilityCount];
                                for (int i = 0; i < UtilityCount; i++)
                                {
                                    // Start values are small and positive, in [0, 0.1). Each
                                    // replication draws from the one shared Random, so results
                                    // depend on the order of respondents.
                                    currentUtilities[i] = rnd.NextDouble() * 0.1;
                                }
                                // Constrain the values
                                _constraintAlgorithm.Constrain(ref currentUtilities);

                                // Compute the initial value of the error
                                double outfit, infit;
                                double currentError = ComputeThetaErrors(currentUtilities, x, y, out outfit, out infit);

                                // A copy is needed because currentUtilities is changed in place by
                                // later steps.
                                double[] bestUtilities = currentUtilities.Copy();
                                double bestError = currentError;
                                bool replicationIsUseless = false;
                                for (int i = 0; i < _settings.IterationCount; i++)
                                {
                                    // Compute the gradient
                                    double[] gradient = ComputeGradient(currentError, currentUtilities, x, y);

                                    // Each accepted step continues from currentUtilities. A
                                    // rejected step leaves currentUtilities at the worse point,
                                    // not at bestUtilities.
                                    for (int it = 0; it < _settings.StepCount; it++)
                                    {
                                        // Compute step
                                        for (int j = 0; j < UtilityCount; j++)
                                        {
                                            // The whole gradient is taken as the step size.
                                            // Repeating the step moves further along the same
                                            // gradient until the error stops improving.
                                            currentUtilities[j] -= gradient[j];
                                        }

                                        // Constrain the utilities
                                        _constraintAlgorithm.Constrain(ref currentUtilities);

                                        // Make sum of utilities zero
                                        RemoveMean(ref currentUtilities);

                                        // Make length one
                                        NormalizeLength(ref currentUtilities);

                                        // Compute error of proposed step
                                        currentError = ComputeThetaErrors(currentUtilities, x, y, out outfit, out infit);

                                        // Test the step
                                        if (currentError < bestError)
                                        {
                                            // Update best values
                                            bestError = currentError;
                                            // A copy is taken here too, so later steps do not
                                            // overwrite the stored best.
                                            bestUtilities = currentUtilities.Copy();

                                            // If this is better than 1.0E-10, then stop stepping
                                            if (currentError < 1.0E-10)
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // This step didn't improve the error, so stop stepping
                                            if (i > 0 && currentError == bestError)
                                            {
                                                replicationIsUseless = true;
                                            }

                                            break;
                                        }
                                    }

                                    // Check for completion
                                    if (bestError < 1.0E-10 || replicationIsUseless)
                                    {
                                        break;
                                    }
                                }

                                // Compute the outfit and infit for the best error
                                ComputeThetaErrors(bestUtilities, x, y, out outfit, out infit);

                                // Compute the weight for this set of utilities
                                double weight = Math.Max((outfit - infit) / (outfit + infit), 0.0001);
                                for (int i = 0; i < UtilityCount; i++)
                                {
                                    intrinsicUtilities[i] += bestUtilities[i] * weight;
                                }
                                intrinsicUtilitiesWeight += weight;
                                intrinsicUtilitiesWeightedVariance += (weight * weight);
                            }

                            // Normalize final intrinsic utilities
                            for (int i = 0; i < UtilityCount; i++)
                            {
                                intrinsicUtilities[i] /= intrinsicUtilitiesWeight;
                            }

                            // Store the utilities
                            _utilities.Set(respIndex, intrinsicUtilitiesWeightedVariance / intrinsicUtilitiesWeight, intrinsicUtilities);
                        }
                        catch (CvaNotEnoughDataException)
                        {
                            warnings.Add($"There are not enough data to compute utilities for respondent '{respondent.ID}'.");
                        }
                    }

                    // Return the result of the estimation
                    CvaMonotoneRegressionResult result = new CvaMonotoneRegressionResult
                    {
                        Utilities = this,
                        Warnings = warnings,
                        RandomSeedUsed = seed
                    };
                    return new OperationResult<CvaMonotoneRegressionResult>(OperationResultStatus.Success, null, result);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation returns a status rather than throwing. Results already computed are
                // dropped along with the rest.
                return new OperationResult<CvaMonotoneRegressionResult>(OperationResultStatus.Canceled, null, null);
            }
            catch (OperationResultException orex)
            {
                return new OperationResult<CvaMonotoneRegressionResult>(orex.Result, orex.Message, null);
            }
            catch (Exception ex)
            {
                return new OperationResult<CvaMonotoneRegressionResult>(OperationResultStatus.Failure, ex.Message, null);
            }
        }

        #region Implementation of IConjointUtilityProvider
        /// <summary>
        /// Gets the type of utilities available through this provider
        /// </summary>
        public UtilityType UtilityType => UtilityType.Individual;

        /// <summary>
        /// Gets the number of respondents
        /// </summary>
        public int RespondentCount => _respIdToIndex.Count;

        /// <summary>
        /// Gets the number of utility values per respondent
        /// </summary>
        public int UtilityCount { get; private set; }

        /// <summary>
        /// Gets the respondent IDs in the order in which they appear in the data file
        /// </summary>
        public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult((IEnumerable<string>)_respIdToIndex.Keys);
        }

        /// <summary>
        /// Gets the utilities for a given respondent
        /// </summary>
        /// <param name="id">The respondent ID</param>
        /// <param name="cancellationToken">The cancellation signal</param>
        /// <returns>A utilities record for the respondent</returns>
        public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken)
        {
            // Get the utilities record
            double fit = 0.0;
            double[] utilities = new double[UtilityCount];
            // An unknown id throws KeyNotFoundException. A respondent skipped with a warning still
            // has an index and returns whatever the container held for it.
            _utilities.Get(_respIdToIndex[id], ref fit, ref utilities);

            UtilityRecord record = new UtilityRecord
            {
                ID = id,
                Fit = fit,
                Utilities = utilities
            };

            return Task.FromResult(record);
        }
        #endregion


        #region Implementation of IAttributeModelProvider
        public IAttributeModel Model { get; private set; }

        /// <summary>
        /// Whether or not the utilities contain a none parameter
        /// </summary>
        public bool ContainsNoneParameter => false;
        #endregion


        #region Private methods
        /// <summary>
        /// Computes the design coding portion of the X vector
        /// </summary>
        /// <returns>The design coding</returns>
        internal static double[] GetRespondentX(CvaBuildRespondent.Task task)
        {
            var x = new List<double>();
            for (var rowIndex = 0; rowIndex < task.X.RowCount(); rowIndex++)
            {
                for (var colIndex = 0; colIndex < task.X.ColumnCount(); colIndex++)
                {
                    // Rows are flattened row-major into one vector per task. ComputeUtilities
                    // indexes this by attribute, and then by attribute count plus attribute for
                    // pairs.
                    x.Add(task.X[rowIndex][colIndex]);
                }
            }

            return x.ToArray();
        }

        /// <summary>
        /// Computes the composition utilities for the profiles for one respondent
        /// </summary>
        /// <returns>The composition utilities</returns>
        private double[] ComputeUtilities(double[] utilities, double[][] x, double[] y)
        {
            // Compute number of attributes
            var attributeCount = Model.Count;

            // Get the number of profiles
            var count = x.RowCount();

            // Allocate space for the predicted untities to return and initialize it to 0.0
            var u = new double[count];

            // Find out if it's a top design
            var topDesign = (x.ColumnCount() / attributeCount) == 1;

            // Compute predicted utilities
            int row, attr;

            // Handle top design
            if (topDesign)
            {
                // Visit the profiles
                for (row = 0; row < count; row++)
                {
                    // Visit the attributes
                    for (attr = 0; attr < attributeCount; attr++)
                    {
                        u[row] += utilities[_attributeLevelIndices[attr, (int)x[row][attr]]];
                    }
                }
            }
            // Handle pairs design
            else
            {
                // Start by computing the predicted utilities for the top profile (this is done by subtracting the parameter utilities)
                for (row = 0; row < count; row++)
                {
                    // Visit the attributes
                    for (attr = 0; attr < attributeCount; attr++)
                    {
                        u[row] -= utilities[_attributeLevelIndices[attr, (int)x[row][attr]]];
                    }
                }

                // Now add the utilities for the bottom profiles
                for (row = 0; row < count; row++)
                {
                    // Visit the attributes
                    for (attr = 0; attr < attributeCount; attr++)
                    {
                        u[row] += utilities[_attributeLevelIndices[attr, (int)x[row][attributeCount + attr]]];
                    }
                }
            }

            return u;
        }

        /// <summary>
        /// Computes theta, which is used to measure the quality of the fit
        /// </summary>
        /// <param name="utilities">The parameter utilities</param>
        /// <param name="goodCount">The number of good predictions (output)</param>
        /// <param name="badCount">The number of bad predictions (output)</param>
        /// <param name="x">The x for all profiles and the respondent</param>
        /// <returns>Theta, the share of the predicted differences whose sign is flipped, where zero indicates a perfect fit</returns>
        private double ComputeThetaErrors(double[] utilities, double[][] x, double[] y, out double goodCount, out double badCount)
        {
            // Set outputs to zero
            goodCount = badCount = 0.0;

            // Numerator of theta
            var top = 0.0;

            // Denominator of theta
            var bottom = double.Epsilon;

            // Compute predicted utilities
            var p = ComputeUtilities(utilities, x, y);

            // Get number of profiles
            var count = x.RowCount();

            // Loop through the profiles
            for (var i = 0; i < count - 1; i++)
            {
                for (var j = i + 1; j < count; j++)
                {
                    // Compute actual difference
                    var d = y[i] - y[j];

                    // When there are ties ignore a pair
                    if (d != 0.0)
                    {
                        // Compute predicted difference
                        var w = p[i] - p[j];

                        // Was the sign of the difference flipped?
                        var bad = (d * w) < 0.0;
                        if (bad)
                        {
                            badCount++;
                        }
                        else
                        {
                            goodCount++;
                        }

                        // Compute sum of squared differences
                        if (_settings.UseQuadraticFit)
                        {
                            bottom += (w * w);
                            if (bad)
                            {
                                top += (w * w);
                            }
                        }
                        else
                        {
                            bottom += Math.Abs(w);
                            if (bad)
                            {
                                top += Math.Abs(w);
                            }
                        }
                    }
                }
            }

            // See if any data is missing.  For the design matrix constrained with main effects, the matrix is the know to be singular
            if (goodCount + badCount < UtilityCount)
            {
                throw new CvaNotEnoughDataException("Not enough data for theta");
            }

            return top / bottom;
        }

        /// <summary>
        /// Computes the gradient
        /// </summary>
        /// <param name="theta">The current error</param>
        /// <param name="x">The x for all profiles and the respondent</param>
        /// <returns>The gradient</returns>
        private double[] ComputeGradient(double theta, double[] utilities, double[][] x, double[] y)
        {
            // Compute number of attributes
            var a = Model.Count;

            // Get number of profiles
            var m = x.RowCount();

            // Compute number of parameters per attribute
            var limit = x.ColumnCount() / a;

            // Allocate space for returned values, initialize stuff to zero
            var result = new double[UtilityCount];
            var goodPart = new double[UtilityCount];
            var badPart = new double[UtilityCount];
            var differential = new double[UtilityCount];
            var denominator = new double[UtilityCount];

            // Compute predicted utilities
            var u = ComputeUtilities(utilities, x, y);

            // Find the pair differences
            for (var i = 0; i < m - 1; i++)
            {
                for (var j = i + 1; j < m; j++)
                {
                    // Observed difference (don't use ties)
                    var yy = y[i] - y[j];
                    if (yy == 0.0)
                    {
                        continue;
                    }

                    // Predicted difference
                    var xx = u[i] - u[j];

                    // Initialize the differentials
                    differential.Initialize(0.0);

                    // Compute the differentials d[f(x)]/db = df/dy dy/dx dx/db where y is the observed difference,and x is the predicted difference

                    // For top design
                    if (limit == 1)
                    {
                        // Visit the attributes
                        for (var k = 0; k < a; k++)
                        {
                            // For the top utilities
                            differential[_attributeLevelIndices[k, (int)x[i][k]]] += xx;
                            differential[_attributeLevelIndices[k, (int)x[j][k]]] -= xx;
                        }
                    }
                    else
                    {
                        // Visit the attributes
                        for (var k = 0; k < a; k++)
                        {
                            // For the top utilities
                            differential[_attributeLevelIndices[k, (int)x[i][k]]] -= xx;
                            differential[_attributeLevelIndices[k, (int)x[j][k]]] += xx;
                        }

                        // Visit the attributes
                        for (var k = 0; k < a; k++)
                        {
                            // For the bottom utilities
                            differential[_attributeLevelIndices[k, (int)x[i][a + k]]] += xx;
                            differential[_attributeLevelIndices[k, (int)x[j][a + k]]] -= xx;
                        }
                    }

                    // Add to the denominator
                    for (var j1 = 0; j1 < UtilityCount; j1++)
                    {
                        denominator[j1] += (differential[j1] * differential[j1]);
                    }

                    // Add correct or incorrect part to appropriate part of gradient
                    if ((xx >= 0.0 && yy > 0.0) || (xx <= 0.0 && yy < 0.0))
                    {
                        // Given the sign of the observed difference, they weren't flipped, so add it to the correct part
                        for (var j1 = 0; j1 < UtilityCount; j1++)
                        {
                            goodPart[j1] += differential[j1];
                        }
                    }
                    else
                    {
                        // The order wasn't preserved, so add it to the incorrect part
                        for (var j1 = 0; j1 < UtilityCount; j1++)
                        {
                            badPart[j1] += differential[j1];
                        }
                    }
                }
            }

            // Compute the gradient
            for (var i = 0; i < UtilityCount; i++)
            {
                // Subtract to make a positive increment
                result[i] = badPart[i] - theta * (goodPart[i] + badPart[i]);

                // Normalize it by univariate second derivative
                result[i] /= denominator[i];
            }

            // Return the computed gradient
            return result;
        }

        /// <summary>
        /// Subtract attribute level averages from each attribute level so that the average in each attribute is 0.0
        /// </summary>
        private void RemoveMean(ref double[] utilities)
        {
            // Visit the attributes
            var index = 0;
            for (var i = 0; i < Model.Count; i++)
            {
                // Compute average
                var mean = 0.0;
                for (var j = 0; j < Model[i].Count; j++)
                {
                    // Index walks the same contiguous per-attribute blocks built in Estimate, so
                    // each mean covers only one attribute's levels.
                    mean += utilities[index + j];
                }
                mean /= Model[i].Count;

                // Subtract average from attribute
                for (var j = 0; j < Model[i].Count; j++)
                {
                    utilities[index + j] -= mean;
                }
                index += Model[i].Count;
            }
        }

        /// <summary>
        /// Normalize so that sum of squares is 1.0
        /// </summary>
        private void NormalizeLength(ref double[] adUtilities)
        {
            // If all utilities are zero, sum is 0 and the division fills the vector with NaN.
            var sum = Math.Sqrt(adUtilities.Select(x => x * x).Sum());
            for (var i = 0; i < UtilityCount; i++)
            {
                adUtilities[i] /= sum;
            }
        }
        #endregion
    }
}
