/*
 * Estimates a utility vector per respondent by blending prior utilities with a least-squares fit
 * to that respondent's pair-task answers, then moving unacceptable levels below the rest. Estimate
 * opens the build file and sizes a shared utility store from the attribute model. For each
 * respondent it codes the pair tasks, rescales the priors, runs one recursive least-squares update
 * per pair, merges pairs with priors and adjusts unacceptables before storing the vector. Levels
 * live in one flat array in attribute order, so every helper walks the attributes while advancing
 * a running offset by each attribute's level count. RespondentCount, GetUtilities and the ID map
 * they read are filled only by Estimate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BRASATEC.Analysis.Build.Aca.Legacy;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Aca.Ols
{
    public class AcaOls : IAcaOlsUtilities
    {
        #region Members
        
        /// <summary>
        /// Path of the build file; it is opened only inside Estimate.
        /// </summary>
        private readonly string             _buildFile;
        private readonly IAcaOlsSettings    _settings;

        /// <summary>
        /// Replaced on every Estimate call, sized by respondent count and total level count.
        /// </summary>
        private IRespondentUtilities        _utilities;
        /// <summary>
        /// Maps a respondent's position in the build file to its ID text; GetUtilities reads it
        /// back.
        /// </summary>
        private readonly Dictionary<int,string>
                                            _respids = new Dictionary<int,string>();
        /// <summary>
        /// Total number of levels over all attributes, so the length of every utility, level flag
        /// and coded-pair array.
        /// </summary>
        private int                         _numVariables;

        #endregion

        public AcaOls(string buildFile, IAcaOlsSettings settings)
        {
            _buildFile  = buildFile;
            _settings   = settings;
        }

        #region Implementation of IAcaOlsUtilities

        public OperationResult<AcaOlsResult> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                // The reader is disposed when this block ends, so all per-respondent work has to
                // finish inside it.
                var acaBf           = new AcaBuildFileReader(_buildFile);
                using (acaBf)
                {
                    RespondentCount         = acaBf.RespondentCount;
                    var numAttributes       = acaBf.AttributeModel.Count;
                    // Example: attributes with 3 and 4 levels give 7 variables, and flat indices
                    // 0–2 belong to the first attribute and 3–6 to the second.
                    _numVariables           = acaBf.AttributeModel.Sum(x => x.Count);
                    _utilities              = RespondentUtilitiesFactory.Create(RespondentCount, _numVariables);

                    var sb = new StringBuilder();
                    // The results text only ever holds this header and underline; no
                    // per-respondent lines are added.
                    sb.AppendLine("ACA Ordinary Least Squares Estimation ({0} {1})", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
                    sb.AppendLine("=====================================================");

                    //
                    // Loop through respondents and perform estimation
                    progress?.Report(new ProgressUpdate(0, "Estimating, please wait..."));

                    // The cancellation check runs after each progress report, so a cancel stops
                    // the loop before the next respondent is estimated and returns Canceled.
                    for (var sidx = 0; sidx < RespondentCount; sidx++)
                    {
                        var respb = acaBf.GetRespondent(sidx);
                        _respids[sidx] = respb.ID.ToString();

                        progress?.Report(new ProgressUpdate(sidx + 1, 0, RespondentCount, $"Computing respondent '{respb.ID}' ({sidx + 1} of {RespondentCount})"));

                        //
                        // Check for cancellation
                        cancellationToken.ThrowIfCancellationRequested();

                        //
                        // Set up arguments to OlsEstimation
                        var attInPairs          = new bool[numAttributes];
                        // Indexed by a level's 1-based build index minus one, so it marks exactly
                        // the levels that appeared in some pair.
                        var levInPairs          = new bool[_numVariables];
                        // One row per pair task. Left levels are stored negated from column 0, and
                        // right levels follow straight after the left concept's length. Unused
                        // columns stay 0 and are skipped when the pair is coded.
                        var pairDesigns         = new int[respb.PairTasks.Length,numAttributes*2]; 
                        var pairResponses       = new double[respb.PairTasks.Length];
                        var numLevelsInPairs    = 0;

                        // The right concept is read with the left concept's indices, so it must be
                        // at least as long as the left.
                        for (var i = 0; i < respb.PairTasks.Length; ++i)
                        {
                            for (var j = 0; j < respb.PairTasks[i].LeftConcept.Length; ++j )
                            {
                                attInPairs[GetAttIndex(respb.PairTasks[i].LeftConcept[j], ref acaBf)]                = true;
                                attInPairs[GetAttIndex(respb.PairTasks[i].RightConcept[j], ref acaBf)]               = true;
                                levInPairs[respb.PairTasks[i].LeftConcept[j] - 1]                                   = true;
                                levInPairs[respb.PairTasks[i].RightConcept[j] - 1]                                  = true;
                                // The cell starts at 0, so subtracting stores the negative of the
                                // left level's build index and marks it as the left side.
                                pairDesigns[i,j]                                                                   -= respb.PairTasks[i].LeftConcept[j];
                                pairDesigns[i,j + respb.PairTasks[i].LeftConcept.Length]                            = respb.PairTasks[i].RightConcept[j];
                            }

                            pairResponses[i]                                                                        = respb.PairTasks[i].Y;
                        }

                        //
                        // Determine scale factor
                        var scaleFactor         = DeterminePriorScaleFactor(attInPairs, respb.PriorUtilities, ref acaBf);

                        // 
                        // Perform the estimation
                        var pairsUtilities      = new double[_numVariables];
                        // With no pair tasks the pair utilities stay all zero and nothing is
                        // flagged as shown. ProcessResults then keeps the priors.
                        if (respb.PairTasks.Length > 0)
                        {
                            EstimateFromRespondentPairs(pairDesigns, pairResponses, scaleFactor, attInPairs, ref pairsUtilities, ref acaBf);
                        }
                        
                        //
                        // Analyze the results
                        numLevelsInPairs        = 0;
                        
                        // Counts every level of an attribute that appeared in any pair, not only
                        // the levels actually shown. Example: with level counts 3 and 4 and only
                        // the first attribute in pairs, the count is 3. This count is the prior
                        // weight in the blend.
                        for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
                        {
                            if (attInPairs[i])
                            {
                                numLevelsInPairs   += acaBf.AttributeModel[i].Count;
                            }
                        }

                        var finalUtilities      = new double[_numVariables];

                        ProcessResults(respb.Priors, respb.PriorUtilities, pairsUtilities, respb.PairTasks.Length,
                        numLevelsInPairs, attInPairs, levInPairs, ref finalUtilities, ref acaBf);
                        ProcessUnacceptables(respb.UnacceptableLevels, ref finalUtilities, ref acaBf);

                        // Fit is stored as -1 because this estimation computes no fit.
                        _utilities.Set(sidx, -1, finalUtilities);
                    }

                    var result = new AcaOlsResult
                    {
                        Utilities   = this,
                        Results     = sb.ToString()
                    };

                    // The returned result points back at this instance, so its utilities can be
                    // read through GetUtilities.
                    return new OperationResult<AcaOlsResult>(OperationResultStatus.Success, null, result);
                }
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<AcaOlsResult>(OperationResultStatus.Canceled, null, null);
            }
            catch (OperationResultException e)
            {
                // An OperationResultException carries its own status, which is passed through with
                // its message. Any other exception becomes Failure with the exception message.
                return new OperationResult<AcaOlsResult>(e.Result, e.Message, null);
            }
            catch (Exception e)
            {
                return new OperationResult<AcaOlsResult>(OperationResultStatus.Failure, e.Message, null);
            }
        }

        public int RespondentCount { get; private set; }

        /// <summary>
        /// Valid only after Estimate has run. An index that was never estimated is missing from the
        /// dictionary, so the lookup throws.
        /// </summary>
        public void GetUtilities(int idx, out string id, out double fit, out double[] utilities)
        {
            id              = _respids[idx];
            fit             = -1;
            utilities       = new double[_numVariables];
            // Fit starts at -1 and is passed by reference, so it stays -1 unless the store writes
            // it.
            _utilities.Get(idx, ref fit, ref utilities);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Maps a 1-based flat level index to its 0-based attribute by subtracting each attribute's
        /// level count in turn. Example with counts 3 and 4: index 3 gives 0, and index 5 leaves 2
        /// after the first attribute and gives 1. An index past the last level returns -1.
        /// </summary>
        private static int GetAttIndex(int buildIndex, ref AcaBuildFileReader acaBf)
        {
            var rem = buildIndex;
            for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
            {
                if (rem > acaBf.AttributeModel[i].Count)
                {
                    rem -= acaBf.AttributeModel[i].Count;
                }
                else
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Centres each attribute's priors on their mean and sums the resulting ranges. It then
        /// scales all priors so the average attribute range is 100.
        /// </summary>
        private double DeterminePriorScaleFactor(bool[] attInPairs, double[] priorUtilities, ref AcaBuildFileReader acaBf)
        {
            var priorRange          = 0d;
            var levelPaths          = 0;
            for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
            {
                var ave                 = 0d;
                for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                {
                    ave                    += priorUtilities[j+levelPaths];
                }
                ave                    /= acaBf.AttributeModel[i].Count;
                for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                {
                    priorUtilities[j+levelPaths] -= ave;
                }
                var lowest              = priorUtilities[levelPaths];
                var highest             = priorUtilities[levelPaths];
                            
                for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                {
                    lowest                  = Math.Min(lowest, priorUtilities[j+levelPaths]);
                    highest                 = Math.Max(highest, priorUtilities[j+levelPaths]);
                }
                priorRange             += highest - lowest;

                levelPaths             += acaBf.AttributeModel[i].Count;
            }
            if (priorRange != 0)
            {
                // Example: two attributes with ranges 1 and 3 give priorRange 4 and scl = 100*2/4
                // = 50, so the ranges become 50 and 150. If every range is zero, no scaling
                // happens.
                var scl                 = 100.0 * acaBf.AttributeModel.Count / priorRange;
                for (var i = 0; i < _numVariables; ++i)
                {
                    priorUtilities[i]      *= scl;
                }
            }

            var lowVar              = 0d;

            levelPaths              = 0;
                                
            // The second pass measures ranges after scaling, and only for attributes shown in
            // pairs. In the example above, with only the first attribute in pairs, it returns 50.
            for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
            {
                if (attInPairs[i])
                {
                    var lowest              = priorUtilities[levelPaths];
                    var highest             = priorUtilities[levelPaths];
                                
                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        lowest                  = Math.Min(lowest, priorUtilities[j+levelPaths]);
                        highest                 = Math.Max(highest, priorUtilities[j+levelPaths]);
                    }
                    lowVar                 += highest - lowest;
                }

                levelPaths             += acaBf.AttributeModel[i].Count;
            }

            return lowVar;
        }

        /// <summary>
        /// Runs the pair tasks through a recursive least-squares fit that starts from zero
        /// utilities and an identity covariance. It then centres each paired attribute and rescales
        /// all utilities so the paired attributes' ranges add up to scaleFactor.
        /// </summary>
        private void EstimateFromRespondentPairs(int[,] pairDesigns, double[] pairResponses, double scaleFactor, bool[] attInPairs, ref double[] pairsUtilities, ref AcaBuildFileReader acaBf)
        {
            //
            // Set up the covariances
            var covariances         = new double[_numVariables * (_numVariables + 1) / 2];            
            // The covariance is stored as the upper triangle, row by row, in n(n+1)/2 slots. Only
            // diagonal slots start at 1, which gives an identity matrix.
            var lowTriag            = 0;
            for (var i = 0; i < _numVariables; ++i)
            {
                for (var j = i; j < _numVariables; ++j)
                {
                    if (i == j)
                    {
                        covariances[lowTriag]   = 1;
                    }

                    ++lowTriag;
                }
            }

            //
            // Now tweak. Foreach pair task...
            var numPairs            = pairDesigns.RowCount();
            var numPairConcepts     = pairDesigns.ColumnCount();
            var codedPair           = new int[_numVariables];

            for (var i = 0; i < numPairs; ++i)
            {
                //
                // Setup code
                codedPair.Initialize(0);

                // Builds the design row for one pair: -1 for left levels and +1 for right levels.
                // Right columns come later, so a level on both sides ends up +1.
                for (var j = 0; j < numPairConcepts; ++j)
                {
                    var index               = pairDesigns[i, j];
                    if (index < 0)
                    {
                        codedPair[Math.Abs(index) - 1]  = -1;
                    }
                    else if (index > 0)
                    {
                        codedPair[index - 1]            = 1;
                    }
                }

                OlsEstimation(pairResponses[i], codedPair, pairsUtilities, ref covariances);
            }

            //
            // Determine the scale factor
            var pairRange           = 0d;
            var levelPaths          = 0;

            // Centring uses only the attributes in pairs. Levels of other attributes keep whatever
            // the fit gave them, and the final scaling still applies to them.
            for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
            {
                if (attInPairs[i])
                {
                    var ave                 = 0d;
                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        ave                    += pairsUtilities[j+levelPaths];
                    }
                    ave                    /= acaBf.AttributeModel[i].Count;
                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        pairsUtilities[j+levelPaths] -= ave;
                    }
                    var lowest              = pairsUtilities[levelPaths];
                    var highest             = pairsUtilities[levelPaths];
                                
                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        lowest                  = Math.Min(lowest, pairsUtilities[j+levelPaths]);
                        highest                 = Math.Max(highest, pairsUtilities[j+levelPaths]);
                    }
                    pairRange              += highest - lowest;
                }

                levelPaths             += acaBf.AttributeModel[i].Count;
            }
                            
            if (pairRange != 0)
            {
                // Example: scaleFactor 200 and a summed pair range of 50 multiply every utility by
                // 4. A zero range leaves the utilities as they are.
                var scl                 = scaleFactor / pairRange;
                for (var i = 0; i < _numVariables; ++i)
                {
                    pairsUtilities[i]      *= scl;
                }
            }
        }

        /// <summary>
        /// Performs one recursive least-squares step. With x the coded pair and P the covariance,
        /// it computes Px, the gain 1/(x'Px+1) and the residual y - x'b. It then applies b +=
        /// gain·Px·residual and P -= gain·Px·(Px)'. Both the utilities and the packed covariance
        /// are changed in place.
        /// </summary>
        private void OlsEstimation(double response, int[] codedPair, double[] pairsUtilities, ref double[] covariances)
        {
            //
            // Compute row vector of covariances times the coded design vector
            var covTerm             = new double[_numVariables];

            for (var i = 0; i < _numVariables; ++i)
            {
                // Start of row i in the packed triangle. Example for 3 variables: slots 0–2 hold
                // row 0, slots 3–4 hold row 1 and slot 5 holds row 2, so element (1,2) is at 3 - 1
                // + 2 = 4.
                var offset              = i * _numVariables - i * (i + 1)/2;

                for (var j = 0; j < _numVariables; ++j)
                {
                    var cval                = codedPair[j];
                    if (cval != 0)
                    {
                        var ci                  = 0;
                        if (i <= j)
                        {
                            ci                      = offset + j;
                        }
                        else
                        {
                            // When i > j the matrix is symmetric, so the value is read from (j,i)
                            // in row j.
                            ci                      = j * _numVariables - j * (j + 1)/2 + i;
                        }
                        // Entries are only ±1, so adding or subtracting the covariance is the same
                        // as multiplying by them.
                        if (cval > 0)
                        {
                            covTerm[i]             += covariances[ci];
                        }
                        else
                        {
                            covTerm[i]             -= covariances[ci];
                        }
                    }
                }
            }

            //
            // Compute denominator and predicted response
            var sumdUtils           = 0d;
            var predicted           = 0d;
            
            for (var i = 0; i < _numVariables; ++i)
            {
                if (codedPair[i] != 0)
                {
                    var b                   = codedPair[i] * pairsUtilities[i];

                    sumdUtils              += codedPair[i] * covTerm[i];
                    predicted              += b;
                }
            }
            // Turns x'Px into the gain; the +1 keeps the denominator positive while P stays
            // positive definite.
            sumdUtils               =  1 / (sumdUtils + 1);
            var rest                = response - predicted;


            //
            // Update utilities and covariances
            var lowTriag            = 0;
            for (var i = 0; i < _numVariables; ++i)
            {
                var payOn               = covTerm[i] * sumdUtils;
                pairsUtilities[i]      += payOn * rest;
                
                for (var j = i; j < _numVariables; ++j)
                {
                    // Only the upper triangle is updated, in the same row order it was built.
                    covariances[lowTriag]  -= payOn * covTerm[j];
                    ++lowTriag;
                }
            }
        }

        /// <summary>
        /// Blends pair and prior utilities for levels that were shown and keeps the priors for
        /// levels that were not. Attributes never shown in pairs are then rescaled against the
        /// shown ones.
        /// </summary>
        private static void ProcessResults(AcaBuildRespondent.BuildPriorInformation[] priors, double[] priorUtilities, double[] pairsUtilities,
            int numPairs, int numLevsInPairs, bool[] attInPairs, bool[] levInPairs, ref double[] finalUtilities, ref AcaBuildFileReader acaBf)
        {
            var noExternals         = false;
            // double.Epsilon marks "not yet set", so pairRange ends as the smallest PriorRange
            // among attributes in pairs.
            var pairRange           = double.Epsilon;

            for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
            {
                if (attInPairs[i])
                {
                    if (pairRange == double.Epsilon)
                    {
                        pairRange           = priors[i].PriorRange;
                    }
                    else
                    {
                        pairRange           = Math.Min(pairRange, priors[i].PriorRange);
                    }
                }
                else
                {
                    // Set as soon as any attribute is missing from the pairs; the rescaling below
                    // runs only when it is true.
                    noExternals         = true;
                }
            }
            
            // 
            // Make adjustment for prior levels
            var numAttStudied       = 0;
            var sumRangeStudied     = 0d;
                            
            var levelPaths          = 0;
            double lowest, highest;
            for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
            {
                // Starting at the int extremes means only blended levels set the range.
                lowest                     = int.MaxValue;
                highest                    = int.MinValue;

                for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                {
                    if (attInPairs[i] && levInPairs[levelPaths+j])
                    {
                        // A weighted mean: pairs weigh by the number of pair tasks and priors by
                        // the count of levels in pairs. Example: 10 pairs, 8 levels, pair value 30
                        // and prior value 12 give (300 + 96)/18 = 22.
                        finalUtilities[levelPaths+j]  = (pairsUtilities[levelPaths+j] * numPairs + priorUtilities[levelPaths+j] * numLevsInPairs) / (numPairs + numLevsInPairs);
                        lowest                          = Math.Min(lowest, finalUtilities[levelPaths+j]);
                        highest                         = Math.Max(highest, finalUtilities[levelPaths+j]);
                    }
                    else
                    {
                        finalUtilities[levelPaths+j]  = priorUtilities[levelPaths+j];
                    }
                }
                if (attInPairs[i])
                {
                    if (noExternals)
                    {
                        // Only attributes whose prior range equals the smallest one found above
                        // add to the reference range that unseen attributes are scaled to.
                        if (priors[i].PriorRange == pairRange)
                        {
                            sumRangeStudied   += highest - lowest;
                            ++numAttStudied;
                        }
                    }
                }
                            
                levelPaths             += acaBf.AttributeModel[i].Count;
            }

            if (numLevsInPairs > 0 && noExternals)
            {
                if (numAttStudied > 0)
                {
                    sumRangeStudied        /= numAttStudied;
                }

                levelPaths              = 0;
                                
                for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
                {
                    if (!attInPairs[i])
                    {
                        lowest                  = finalUtilities[levelPaths];
                        highest                 = finalUtilities[levelPaths];

                        for (var j = 0; j < acaBf.AttributeModel[i].Count;  ++j)
                        {
                            lowest                  = Math.Min(lowest, finalUtilities[levelPaths+j]);
                            highest                 = Math.Max(highest, finalUtilities[levelPaths+j]);
                        }
                        
                        var attScal             = 1.0;
                        if (highest != lowest)
                        {
                            if (pairRange == 0.0)
                            {
                                attScal         = sumRangeStudied / (highest - lowest);
                            }
                            else
                            {
                                // Example: average studied range 60, this attribute's PriorRange
                                // 3, smallest range 2 and current range 30 give 60*3/2/30 = 3, so
                                // the range becomes 90. A flat attribute keeps a scale of 1.
                                attScal         = sumRangeStudied * priors[i].PriorRange / pairRange / (highest - lowest);
                            }
                        }

                        for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                        {
                            finalUtilities[levelPaths+j]   *= attScal;
                        }
                    }
                    levelPaths             += acaBf.AttributeModel[i].Count;
                }
            }
        }

        /// <summary>
        /// Indices here are 0-based flat level positions, unlike the 1-based build indices in pair
        /// tasks. A null or empty list leaves the utilities unchanged.
        /// </summary>
        private void ProcessUnacceptables(int[] unacceptables, ref double[] utilities, ref AcaBuildFileReader acaBf)
        {
            if (unacceptables != null && unacceptables.Any())
            {
                //
                // Is level set to unacceptable?
                var unaccepts                   = new bool[_numVariables];
                for (var i = 0; i < unacceptables.Length; ++i)
                {
                    unaccepts[unacceptables[i]] = true;
                }

                var levelPaths                  = 0;
                // Becomes the mean over attributes of the range of each attribute's acceptable
                // levels.
                var utilityRange                = 0.0;
                                
                for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
                {
                    // Starting at the int extremes means unacceptable levels never set the range.
                    double lowest                   = Int32.MaxValue;
                    double highest                  = Int32.MinValue;

                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        if (!unaccepts[levelPaths+j])
                        {
                            lowest                          = Math.Min(lowest, utilities[levelPaths+j]);
                            highest                         = Math.Max(highest, utilities[levelPaths+j]);
                        }
                    }

                    utilityRange                   += highest - lowest;
                    levelPaths                     += acaBf.AttributeModel[i].Count;
                }

                utilityRange            /= acaBf.AttributeModel.Count;

                //
                // Adjust unacceptable levels
                levelPaths          = 0;
                for (var i = 0; i < acaBf.AttributeModel.Count; ++i)
                {
                    double lowest           = Int32.MaxValue;
                                    
                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        if (!unaccepts[levelPaths+j])
                        {
                            lowest                  = Math.Min(lowest, utilities[levelPaths+j]);
                                        
                        }
                    }

                    for (var j = 0; j < acaBf.AttributeModel[i].Count; ++j)
                    {
                        if (unaccepts[levelPaths+j])
                        {
                            // Example: acceptable minimum -20, average range 40 and an
                            // extrapolation of 1.5 give -20 - 60 = -80. Every unacceptable level
                            // of an attribute gets the same value.
                            utilities[levelPaths+j]    = lowest - utilityRange * _settings.UnacceptableExtrapolation;
                        }
                    }

                    levelPaths         += acaBf.AttributeModel[i].Count;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Returned by Estimate. Utilities is the estimator itself, and Results is the header text.
    /// </summary>
    public class AcaOlsResult
    {
        public IAcaOlsUtilities Utilities   { get; set; }

        public string           Results     { get; set; }
    }
}
