/*
 * Builds MaxDiff designs, in which each version lists SetCount sets of ItemsPerSet item indices.
 * CreateDesign checks that the request is possible and allocates one memory-mapped block per
 * version. It then runs randomized iterations in parallel through the subclass's ComputeVersions
 * and keeps the iteration whose one-way, two-way and positional frequencies are most even.
 * WriteVersions is then given a fresh design and the per-version byte size, and GetVersion reads a
 * version back from the mapped block as a set-by-position grid. The protected helpers update
 * frequency counts in MaxDiffDesignData, reorder a set for positional balance, test whether all
 * items are linked, and format the report.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Data.MaxDiff {
    /// <summary>
    /// Subclasses supply the generation steps and set the protected fields and properties that
    /// CreateDesign and the helpers read.
    /// </summary>
    internal abstract class AbstractMaxDiffDesign : IDisposable {
        /// <summary>
        /// Created by CreateDesign with one fixed-size block per version: 5 header ints followed by
        /// SetCount*ItemsPerSet item ints. Null before CreateDesign and after Dispose, and
        /// GetVersion returns null in both cases.
        /// </summary>
        protected MemoryMappedFile _mmf;
        protected int _iterationcount;
        protected bool _permitindeterminant;
        /// <summary>
        /// Zero means CreateDesign picks a seed from the clock. The final value is printed in the
        /// report.
        /// </summary>
        protected int _randomseed;
        protected List<Prohibition> _prohibitions;
        /// <summary>
        /// Counter value of the winning iteration, the same number that was passed as iIter to
        /// ComputeVersions, or 1 when at most one iteration was requested.
        /// </summary>
        protected int _bestseed;
        protected double _theoreticalbest;
        /// <summary>
        /// Of these attempt limits, only the two INDET ones are assigned in this class.
        /// </summary>
        protected int _MAXPROHIBATTEMPTS;
        protected int _MAXPROHIBATTEMPTS2;
        protected int _MAXDUPATTEMPTS;
        protected int _MAXDUPATTEMPTS2;
        protected int _MAXINDETATTEMPTS;
        protected int _MAXINDETATTEMPTS2;
        private bool _isdisposed = false;

        public int ItemCount { get; protected set; }
        public int SetCount { get; protected set; }
        public int ItemsPerSet { get; protected set; }
        public int VersionCount { get; protected set; }
        public string Report { get; protected set; }

        /// <summary>
        /// Called once per iteration on its own fresh MaxDiffDesignData, which must hold the
        /// aggregate and positional frequencies used to score that iteration. iIter runs from 1 to
        /// the iteration count.
        /// </summary>
        protected abstract void ComputeVersions(MaxDiffDesignData oDesignData, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, int iIter);
        /// <summary>
        /// Called once after the best iteration is chosen. It receives the byte size of one version
        /// block, and its text output reaches strResults through ref before the summary is
        /// appended.
        /// </summary>
        protected abstract void WriteVersions(MaxDiffDesignData oDesignData, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, long lVersionSize, ref string strResults);

        public virtual string CreateDesign(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, int maxdegreeofparallelism = -1)
        {
            string strResults = String.Empty;
            try {
                // Fewer items than slots per set would force repeated items inside a set.
                if (ItemsPerSet > ItemCount) {
                    throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.RequestedItemsPerSetGreaterThanItemsCount, $"The requested number of items per set ({ItemsPerSet}) is greater than the number of items ({ItemCount}).");
                }
                // Example: 6 items in sets of 3 allow C(6,3) = 20 distinct sets, so a request for
                // 21 sets is rejected.
                var totalSets = BinomialCoefficient(ItemCount, ItemsPerSet);
                if (SetCount > totalSets) {
                    throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.RequestedSetsGreaterThanPossibleUniqeSets, $"The requested number of sets ({SetCount}) is greater than the possible number of unique sets ({totalSets}).") { MaxPossibleSets = totalSets };
                }
                // Example: 3 sets of 4 items give 12 + 5 = 17 ints, so designBytes is 68 and
                // version 2 starts at byte 136.
                var rowLength = SetCount * ItemsPerSet + 5; //  + 5 is for the header values
                var designBytes = rowLength * sizeof(int);
                long versionSize = designBytes;
                var mmfSize = versionSize * VersionCount;
                // A fresh GUID name keeps each design's map from colliding with any other mapping.
                _mmf = MemoryMappedFile.CreateNew(Guid.NewGuid().ToString(), mmfSize);
                // Example: 200 iterations give limits of 1000 and 500, and 5000 iterations give
                // 5000 and 2500.
                _MAXINDETATTEMPTS = Math.Max(_iterationcount, 1000);
                _MAXINDETATTEMPTS2 = _MAXINDETATTEMPTS >> 1;
                if (_randomseed == 0) {
                    // Ticks modulo 10000 plus 1 lies in 1..10000, so the seed can never be zero
                    // again.
                    _randomseed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;
                }

                progress?.Report(new ProgressUpdate(0, "Creating Experiment"));
                _bestseed = 0;
                if (_iterationcount > 1) {
                    int iProgress = 0;
                    // The starting entry has no iteration (-1) and maximal scores, so the first
                    // real iteration always replaces it.
                    Tuple<int, double, double, double> oMin = Tuple.Create(-1, double.MaxValue, double.MaxValue, double.MaxValue);
                    var sync = new object();

                    Parallel.For(0, _iterationcount, 
                        new ParallelOptions {
                            MaxDegreeOfParallelism = maxdegreeofparallelism
                        },
                        () => oMin, 
                        (iIter, loopState, localState) => {
                            // The shared counter gives each iteration a unique 1-based number
                            // independent of the loop index iIter. That number is passed to
                            // ComputeVersions and recorded as the winner.
                            var progressCount = Interlocked.Increment(ref iProgress);
                            progress?.Report(new ProgressUpdate(progressCount / (double)_iterationcount * 100, $"Running iteration {progressCount} of {_iterationcount}..."));
                            // Stopping the loop and throwing makes Parallel.For surface an
                            // AggregateException holding OperationCanceledException, which the
                            // catch below turns back into a plain cancellation.
                            if (cancellationToken.IsCancellationRequested) {
                                loopState.Stop();
                                throw new OperationCanceledException();
                            }
                            // Each iteration gets its own design data, so threads share no counts.
                            var iterDesignData = MaxDiffDesignData.Create(ItemCount, SetCount, ItemsPerSet);
                            try {
                                ComputeVersions(iterDesignData, progress, cancellationToken, progressCount);
                            } catch (Exception)
                            {
                                loopState.Stop();
                                throw;
                            }
                            double currentStdDev = iterDesignData.AggregateOneWay.StdDev();
                            double currentStdDev2 = iterDesignData.AggregateTwoWay.StdDevMatrix();
                            double currentStdDev3 = iterDesignData.PositionFrequencies.StdDev2D();

                            // Scores compare in order: one-way spread first, then two-way spread,
                            // then positional spread. Only a strictly smaller score replaces the
                            // kept one, so ties keep whichever was seen first on that thread.
                            if (currentStdDev < localState.Item2 ||
                                (currentStdDev == localState.Item2 && currentStdDev2 < localState.Item3) ||
                                (currentStdDev == localState.Item2 && currentStdDev2 == localState.Item3 && currentStdDev3 < localState.Item4)) {
                                return Tuple.Create(progressCount, currentStdDev, currentStdDev2, currentStdDev3);
                            }
                            return localState;
                        },
                        (localState) => {
                            // A cancelled run discards thread-local winners, since the loop result
                            // will not be used.
                            if (cancellationToken.IsCancellationRequested) {
                                return;
                            }
                            // Merging thread winners under a lock applies the same three-level
                            // comparison. When two threads hold exact ties, thread scheduling
                            // decides which one survives.
                            lock (sync) {
                                if (localState.Item2 < oMin.Item2 ||
                                    (localState.Item2 == oMin.Item2 && localState.Item3 < oMin.Item3) ||
                                    (localState.Item2 == oMin.Item2 && localState.Item3 == oMin.Item3 && localState.Item4 < oMin.Item4)) {
                                    oMin = localState;
                                }
                            }
                        }
                        );
                    _bestseed = oMin.Item1;
                } else {
                    // With one iteration or none, nothing is searched and iteration 1 is recorded.
                    _bestseed = 1;
                }

                // WriteVersions starts from empty counts, separate from any iteration's data.
                var designdata = MaxDiffDesignData.Create(ItemCount, SetCount, ItemsPerSet);
                WriteVersions(designdata, progress, cancellationToken, versionSize, ref strResults);

                // The summary reads the counts that WriteVersions left in designdata.
                strResults += SummarizeTotalOneWayAndJoint(designdata);
                Report = strResults;
                return strResults;
            } catch (AggregateException aex) {
                // Cancellation wins over any other inner failure once the token is set.
                if (cancellationToken.IsCancellationRequested && aex.InnerExceptions.Any(e => e is OperationCanceledException)) {
                    throw new OperationCanceledException(cancellationToken);
                }
                // If every inner exception is a designer exception with the same Description, that
                // single error is rethrown unchanged instead of a general one.
                var mdexs = aex.InnerExceptions.OfType<MaxDiffDesignerException>();
                if (mdexs.Count() == aex.InnerExceptions.Count) {
                    var firstDescription = mdexs.First().Description;
                    if (mdexs.All(e => e.Description == firstDescription)) {
                        throw mdexs.First();
                    }
                }
                // Otherwise, distinct messages are joined with CRLF in first-seen order, and
                // duplicate messages from different threads appear once.
                var strErrorMessage = "";
                var AlreadyThere = new HashSet<string>();
                var strSeparator = "";
                foreach (var ex in aex.InnerExceptions) {
                    if (AlreadyThere.Add(ex.Message)) {
                        strErrorMessage += strSeparator + ex.Message;
                        strSeparator = "\r\n";
                    }
                }
                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, strErrorMessage);
            } catch (Exception ex) when (!(ex is MaxDiffDesignerException) && !(ex is OperationCanceledException)) {
                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns version iVersion (0-based) as [set, position] item indices read from the block
        /// that begins at iVersion * (SetCount*ItemsPerSet + 5) * 4 bytes.
        /// </summary>
        public int[,] GetVersion(int iVersion) {
            if (_mmf == null)
                return null;

            var numcols = SetCount * ItemsPerSet;
            int structuresize = numcols + 5; // 5 header values + all data
            long sizeofunit = structuresize * sizeof(int);
            var pos = sizeofunit * iVersion;

            // Example: with 4 versions of 68 bytes, version 3 ends at byte 272, which fits, while
            // version 4 would end at byte 340 and throws.
            if (sizeofunit * VersionCount < pos + sizeofunit) {
                throw new Exception("Invalid version number");
            }
            var design = new int[SetCount, ItemsPerSet];
            var cells = new int[numcols];
            using (var accessor = _mmf.CreateViewAccessor(pos, sizeofunit, MemoryMappedFileAccess.Read)) {
#pragma warning disable IDE0059 // Unnecessary assignment of a value
                var version = accessor.ReadInt32(0 * sizeof(int));
                var sets = accessor.ReadInt32(1 * sizeof(int));
                var items = accessor.ReadInt32(2 * sizeof(int));
                var itemsper = accessor.ReadInt32(3 * sizeof(int));
                var cols = accessor.ReadInt32(4 * sizeof(int));
#pragma warning restore IDE0059 // Unnecessary assignment of a value
                // Item data starts after the 20-byte header and is stored row-major, so cell index
                // s*ItemsPerSet + p becomes design[s, p].
                accessor.ReadArray(5 * sizeof(int), cells, 0, numcols);
                var index = 0;
                for(var i = 0; i < SetCount; i++) {
                    for(var j = 0; j < ItemsPerSet; j++) {
                        design[i, j] = cells[index++];
                    }
                }
            }
            return design;
        }

        /// <summary>
        /// Rewrites the positions of set iKey so that items are placed where they have appeared
        /// least. Items are taken in the order given by Key2, and the most positionally unbalanced
        /// items get the first choice of position. PositionFrequencies is read but not updated
        /// here.
        /// </summary>
        protected void BalancePositionally(MaxDiffDesignData oDesignData, int iKey) {
            var sTmp = new int[ItemsPerSet];
            for (int i = 0; i < ItemsPerSet; i++) {
                sTmp[i] = oDesignData.Design[iKey][oDesignData.Key2[i]];
            }
            // Each item's imbalance is the spread between its most-used and least-used position.
            // Example: frequencies [3,1,2] give 2.
            var std = new int[ItemsPerSet];
            for (int i = 0; i < ItemsPerSet; i++) {
                var iIt = sTmp[i];
                int iMin = oDesignData.PositionFrequencies[iIt][0];
                int iMax = oDesignData.PositionFrequencies[iIt][0];
                for (int j = 1; j < ItemsPerSet; j++) {
                    iMin = Math.Min(iMin, oDesignData.PositionFrequencies[iIt][j]);
                    iMax = Math.Max(iMax, oDesignData.PositionFrequencies[iIt][j]);
                }
                std[i] = iMax - iMin;
            }
            // Selection sort by spread in descending order. The chosen item is moved by shifting
            // the others right, so items with equal spread keep their relative order. Example:
            // spreads [1,3,0] for items a,b,c become [3,1,0] with order b,a,c.
            for (int i = 0; i < ItemsPerSet - 1; i++) {
                var iMax = std[i];
                var imx = i;
                for (int j = i + 1; j < ItemsPerSet; j++) {
                    if (std[j] > iMax) {
                        iMax = std[j];
                        imx = j;
                    }
                }
                if (imx > i) {
                    var iTmp = sTmp[imx];
                    for (int j = imx; j > i; j--) {
                        std[j] = std[j - 1];
                        sTmp[j] = sTmp[j - 1];
                    }
                    std[i] = iMax;
                    sTmp[i] = iTmp;
                }
            }
            // Items are placed greedily, all but the last choosing its own free position with the
            // lowest frequency for that item. Exactly one position is then left for the last item,
            // which also covers ItemsPerSet of 1.
            var bAssigned = new bool[ItemsPerSet];
            for (int i = 0; i < ItemsPerSet - 1; i++) {
                var iIt = sTmp[i];
                int iImx, iMax;
                // The item's own index i is the default when free, so it keeps i unless another
                // free position is strictly less used. If i is taken, the least-used free position
                // wins, with the lowest index winning ties.
                if (bAssigned[i]) {
                    iImx = 0;
                    iMax = int.MaxValue;
                } else {
                    iImx = i;
                    iMax = oDesignData.PositionFrequencies[iIt][i];
                }
                for (int j = 0; j < ItemsPerSet; j++) {
                    if (oDesignData.PositionFrequencies[iIt][j] < iMax && bAssigned[j] == false) {
                        iMax = oDesignData.PositionFrequencies[iIt][j];
                        iImx = j;
                    }
                }
                oDesignData.Design[iKey][iImx] = iIt;
                bAssigned[iImx] = true;
            }
            // Only one position can still be unassigned here, so the loop fills it and stops.
            for (int j = 0; j < ItemsPerSet; j++) {
                if (bAssigned[j] == false) {
                    oDesignData.Design[iKey][j] = sTmp[ItemsPerSet - 1];
                    return;
                }
            }
        }

        /// <summary>
        /// Breadth-first search over items: two items are linked when they share a set. Starting
        /// from the first item of set 0, every set containing a queued item adds its members to the
        /// queue. Returns true only when all ItemCount items are reached. Item values must be valid
        /// indices below ItemCount.
        /// </summary>
        protected bool CheckConnectivity(MaxDiffDesignData oDesignData, int iVersion, ref string strResults) {
            var iQueue = new int[ItemCount];
            var bFound = new bool[ItemCount];
            int iQueued = 0;
            // iQueue doubles as the visited list, and iQueued both marks the end of the queue and
            // counts the items found.
            iQueue[iQueued++] = oDesignData.Design[0][0];
            bFound[oDesignData.Design[0][0]] = true;
            for (int i = 0; i < iQueued; i++) {
                for (int j = 0; j < SetCount; j++) {
                    for (int k = 0; k < ItemsPerSet; k++) {
                        if (iQueue[i] == oDesignData.Design[j][k]) {
                            for (int l = 0; l < ItemsPerSet; l++) {
                                int iIt = oDesignData.Design[j][l];
                                if (bFound[iIt] == false) {
                                    bFound[iIt] = true;
                                    iQueue[iQueued++] = iIt;
                                }
                                // These breaks exit each nested loop as soon as every item has
                                // been found.
                                if (iQueued == ItemCount) {
                                    break;
                                }
                            }
                        }
                        if (iQueued == ItemCount) {
                            break;
                        }
                    }
                    if (iQueued == ItemCount) {
                        break;
                    }
                }
                if (iQueued == ItemCount) {
                    break;
                }
            }
            if (iQueued != ItemCount) {
                // A negative iVersion suppresses the message and only returns the result. A
                // non-negative one sets strResults to a warning naming version iVersion + 1.
                if (iVersion >= 0) {
                    strResults = string.Format(
                        "WARNING:  Sets in design #{0} lack " +
                        "connectivity of items.  Items are not all directly or indirectly compared.  " +
                        "This may be due to too few sets per respondent, too many items, or too many level prohibitions.  " +
                        "Data at the individual level are indeterminate and do not support stable individual-level estimation of item scores.\n\n", iVersion + 1);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// True for an item paired with itself or for any pair that matches a prohibition. The
        /// report uses it to leave the diagonal and prohibited cells out of its two-way statistics.
        /// </summary>
        protected bool ProhibitedPair(int iItem1, int iItem2) {
            if (iItem1 == iItem2) {
                return true;
            } else if (_prohibitions != null && _prohibitions.Exists(p => p.IsMatch(iItem1, iItem2))) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Removes every set of a design from the individual counts, undoing their one-way and
        /// two-way tallies.
        /// </summary>
        protected void SubtractDesign(MaxDiffDesignData oDesignData) {
            for (int i = 0; i < SetCount; i++) {
                SubtractTwoWay(oDesignData, oDesignData.Design[i], ItemsPerSet);
                SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.Design[i], ItemsPerSet);
            }
        }
        /// <summary>
        /// The one-way counts are decremented without a floor.
        /// </summary>
        protected void SubtractOneWay(int[] aiOneWay, int[] aiSelect, int iNumberOfItemsFound) {
            for (int i = 0; i < iNumberOfItemsFound; i++) {
                aiOneWay[aiSelect[i]] -= 1;
            }
        }
        protected void SubtractTwoWay(MaxDiffDesignData oDesignData, int[] aiSelect, int iNumberOfItemsFound) {
            for (int i = 0; i < iNumberOfItemsFound; i++) {
                for (int j = 0; j < iNumberOfItemsFound; j++) {
                    // Two-way counts, including the diagonal, stop at zero rather than going
                    // negative.
                    if (oDesignData.IndividualTwoWay[aiSelect[i]][aiSelect[j]] > 0) {
                        oDesignData.IndividualTwoWay[aiSelect[i]][aiSelect[j]] -= 1;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs the last of the first iNumberOfItemsFound selected items with each of them, in
        /// both directions. If it is called once after each item is appended to a set, each pair of
        /// distinct items is counted once per direction, and the item's diagonal cell gains 2.
        /// </summary>
        protected void UpdateTwoWay(MaxDiffDesignData oDesignData, int iNumberOfItemsFound, int[][] aaiTwoWay, params int[] aiSelect) {
            for (int i = 0; i < iNumberOfItemsFound; i++) {
                aaiTwoWay[aiSelect[iNumberOfItemsFound - 1]][aiSelect[i]] += 1;
                // Only the first of the two increments is checked against int.MaxValue - 1.
                if (aaiTwoWay[aiSelect[iNumberOfItemsFound - 1]][aiSelect[i]] >= 2147483646) {
                    throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.ProblemMayBeTooComplex, "The one-way frequency array cannot handle items occurring more than approximately 2 billion times.  The problem may be too complex.");
                }
                aaiTwoWay[aiSelect[i]][aiSelect[iNumberOfItemsFound - 1]] += 1;
            }
        }

        /// <summary>
        /// Builds the text report: the design parameters, then one-way, two-way and positional
        /// frequency tables, each followed by its mean and population standard deviation.
        /// </summary>
        protected string SummarizeTotalOneWayAndJoint(MaxDiffDesignData oDesignData) {
            var sbResults = new StringBuilder();
            double dMean = 0, dStdDev = 0, dTemp = 0;
            sbResults.AppendFormat("Number of Items (Attributes): {0}\r\n", ItemCount);
            sbResults.AppendFormat("Number of Items per Set: {0}\r\n", ItemsPerSet);
            sbResults.AppendFormat("Number of Sets per Respondent: {0}\r\n", SetCount);
            sbResults.AppendFormat("Number of Versions: {0}\r\n", VersionCount);
            sbResults.AppendFormat("Number of Iterations: {0}\r\n", _iterationcount);
            sbResults.AppendFormat("Random Number Seed: {0}\r\n", _randomseed);
            if (_permitindeterminant) {
                sbResults.Append("'Allow Individual Designs Lacking Connectivity' selected\r\n");
            }
            if ((_prohibitions != null) && (_prohibitions.Any())) {
                sbResults.AppendFormat("Number of Prohibitions: {0}\r\n", _prohibitions.Count());
            }
            sbResults.AppendFormat("Iteration {0} was chosen\r\n", _bestseed);
            sbResults.Append("\r\n\r\nOne Way Frequencies:\r\n Item  Times Used\r\n-----------------\r\n");
            var nFreqs = 0;
            for (int i = 0; i < ItemCount; i++) {
                sbResults.AppendFormat("{0,5}{1,8}\r\n", i + 1, oDesignData.AggregateOneWay[i]);
                dMean += oDesignData.AggregateOneWay[i];
                dTemp += oDesignData.AggregateOneWay[i] * oDesignData.AggregateOneWay[i];
            }
            if (ItemCount > 0) {
                // Population standard deviation sqrt((Σx² − (Σx)²/n)/n). Example: counts [2,4]
                // give (20 − 36/2)/2 = 1, so the SD is 1 and the mean is 3.
                dStdDev = Math.Sqrt((dTemp - dMean * dMean / ItemCount) / ItemCount);
                dMean /= ItemCount;
            }
            sbResults.AppendFormat("\r\nMean = {0}\r\nStd Dev. = {1}\r\n", Math.Round(dMean, 5), Math.Round(dStdDev, 5));
            dMean = 0;
            dTemp = 0;
            sbResults.Append("\r\n\r\nTwo Way Frequencies:\r\n Item|");
            for (int j = 0; j < ItemCount; j++) {
                sbResults.AppendFormat("{0,8}", j + 1);
            }
            sbResults.Append("\r\n-----+");
            for (int j = 0; j < ItemCount; j++) {
                sbResults.Append("--------");
            }
            sbResults.Append("\r\n");
            for (int j = 0; j < ItemCount; j++) {
                sbResults.AppendFormat("{0,5}|", j + 1);
                for (int k = 0; k < ItemCount; k++) {
                    sbResults.AppendFormat("{0,8}", oDesignData.AggregateTwoWay[j][k]);
                    // Two-way statistics cover both triangles of the matrix but skip the diagonal
                    // and prohibited pairs. nFreqs counts the cells included.
                    if (!ProhibitedPair(j, k)) {
                        dMean += oDesignData.AggregateTwoWay[j][k];
                        dTemp += oDesignData.AggregateTwoWay[j][k] * oDesignData.AggregateTwoWay[j][k];
                        nFreqs++;
                    }
                }
                sbResults.Append("\r\n");
            }
            if (nFreqs > 0) {
                dStdDev = Math.Sqrt((dTemp - dMean * dMean / nFreqs) / nFreqs);
                dMean /= nFreqs;
            }
            sbResults.AppendFormat("\r\nOff Diagonal Non-prohibited Elements\r\nMean = {0}\r\nStd Dev. = {1}\r\n", Math.Round(dMean, 5), Math.Round(dStdDev, 5));
            dMean = 0;
            dTemp = 0;
            sbResults.Append("\r\n\r\nPositional Frequencies:\r\n          | Pos.");
            for (int j = 0; j < ItemsPerSet; j++) {
                sbResults.AppendFormat("{0,8}", j + 1);
            }
            sbResults.Append("\r\n----------+-----");
            for (int j = 0; j < ItemsPerSet; j++) {
                sbResults.Append("--------");
            }
            sbResults.Append("\r\nItem ");
            // Positional statistics include every item-by-position cell.
            nFreqs = ItemCount * ItemsPerSet;
            for (int j = 0; j < ItemCount; j++) {
                if (j > 0) {
                    sbResults.Append("     ");
                }
                sbResults.AppendFormat("{0,5}|     ", j + 1);
                for (int k = 0; k < ItemsPerSet; k++) {
                    sbResults.AppendFormat("{0,8}", oDesignData.PositionFrequencies[j][k]);
                    dMean += oDesignData.PositionFrequencies[j][k];
                    dTemp += oDesignData.PositionFrequencies[j][k] * oDesignData.PositionFrequencies[j][k];
                }
                sbResults.Append("\r\n");
            }
            if (nFreqs > 0) {
                dStdDev = Math.Sqrt((dTemp - dMean * dMean / nFreqs) / nFreqs);
                dMean /= nFreqs;
            }
            sbResults.AppendFormat("\r\nMean = {0}\r\nStd Dev. = {1}\r\n", Math.Round(dMean, 5), Math.Round(dStdDev, 5));

            return sbResults.ToString();
        }


        // define a function to compute the binomial coefficient c = n!/(k!(n-k)!)
        protected static long BinomialCoefficient(int iNumItems, int iItemsPerSet) {
            // Builds one row of Pascal's triangle in place. Going from right to left lets ip[j-1]
            // still hold the previous row's value when it is added. Requires iItemsPerSet <=
            // iNumItems. Example: for n = 4 the row becomes [1,4,6,4,1], so C(4,2) = 6.
            var ip = new long[iNumItems + 1];
            ip[0] = 1;
            for (int i = 1; i <= iNumItems; i++) {
                ip[i] = 1;
                for (int j = i - 1; j > 0; j--) {
                    ip[j] += ip[j - 1];
                    // Adding two positive longs wraps to a negative value on overflow, and that
                    // case is reported as long.MaxValue.
                    if (ip[j] < 0) {
                        return long.MaxValue;
                    }
                }
            }
            return ip[iItemsPerSet];
        }


        // define a function to test for odd/even
        protected static bool IsNumberEven(int i) {
            return (i & 1) == 0;
        }

        /// <summary>
        /// Adds every set of the design into the aggregate counts. The two-way count covers both
        /// ordered pairs and the diagonal, so the diagonal cell grows by one per set containing the
        /// item, exactly as the one-way count does.
        /// </summary>
        protected void AddOneWayAndJointToTotal(MaxDiffDesignData oDesignData) {
            for (int i = 0; i < SetCount; i++) {
                for (int j = 0; j < ItemsPerSet; j++) {
                    for (int k = 0; k < ItemsPerSet; k++) {
                        oDesignData.AggregateTwoWay[oDesignData.Design[i][j]][oDesignData.Design[i][k]] += 1;
                    }
                    oDesignData.AggregateOneWay[oDesignData.Design[i][j]] += 1;
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (_isdisposed) return;
            // The flag makes repeated Dispose calls do nothing. Setting _mmf to null makes
            // GetVersion return null afterwards.
            _isdisposed = true;
            if (disposing) {
                _mmf?.Dispose();
                _mmf = null;
            }
        }
    }
}
