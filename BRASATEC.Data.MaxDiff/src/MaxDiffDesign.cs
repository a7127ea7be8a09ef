#pragma warning disable RCS1090 // Add call to 'ConfigureAwait'.
#pragma warning disable CA1303 // Do not pass literals as localized parameters

using BRASATEC.Extensions.Core;

using BRASATEC.Analysis.Mathematics.Core.Linear.Extensions;

using BRASATEC.Shared.Progress.Abstractions;

using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading;

namespace BRASATEC.Data.MaxDiff
{
    /// <summary>
    /// Describes a MaxDiff design
    /// </summary>
    internal class MaxDiffDesign : AbstractMaxDiffDesign, IMaxDiffDesigner
    {
        private MaxDiffDesign() { }

        /// <summary>
        /// Any of the collection's pairs may be listed; a null prohibitions argument stays null,
        /// and every prohibition check then reports no violation.
        /// </summary>
        internal MaxDiffDesign(int itemcount, int setcount, int itemsperset, int versioncount,
             int iterationcount, bool permitindeterminant, int randomseed, IEnumerable<Prohibition> prohibitions)
        {
            ItemCount = itemcount;
            SetCount = setcount;
            ItemsPerSet = itemsperset;
            VersionCount = versioncount;
            _iterationcount = iterationcount;
            _permitindeterminant = permitindeterminant;
            _randomseed = randomseed;
            // The prohibitions are copied into a list here so later changes to the caller's
            // sequence do not alter the design, and the checks can index them repeatedly.
            _prohibitions = prohibitions is not null ? prohibitions.ToList() : null;
        }

        /// <summary>
        /// Creates the design.
        /// </summary>
        /// <param name="progress">Receives progress updates</param>
        /// <param name="cancellationToken">Cancels the design generation</param>
        /// <param name="maxdegreeofparallelism">Maximum degree of parallelism to use</param>
        /// <returns>The results of the design generation</returns>
        public override string CreateDesign(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, int maxdegreeofparallelism = -1)
        {
            // Every set must hold distinct items, so a set larger than the item pool could never
            // be filled and the selection loop would spin until it hit its restart limit.
            if (ItemsPerSet > ItemCount)
            {
                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.RequestedItemsPerSetGreaterThanItemsCount, string.Format("The requested number of items per set ({0}) is greater than the number of items ({1}).", ItemsPerSet, ItemCount));
            }

            #region Prohibition compliance

            // Retry limits scale with the iteration count but never drop below 1000; the
            // second-level limits are a tenth of that, so 5000 iterations give 5000 and 500.
            _MAXPROHIBATTEMPTS = Math.Max(_iterationcount, 1000);
            _MAXPROHIBATTEMPTS2 = _MAXPROHIBATTEMPTS / 10;
            _MAXDUPATTEMPTS = Math.Max(_iterationcount, 1000);
            _MAXDUPATTEMPTS2 = _MAXDUPATTEMPTS / 10;

            #endregion

            #region Calculate the theoretical best              

            // Theoretical best is the standard deviation of one-way counts
            // that are maximally balanced, with an offset that's adjusted to
            // compensate for any excess selections.

            var vOneWayModel = new int[ItemCount];
            // The best achievable spread is when every item is used either floor or ceiling of the
            // average; for 10 items, 4 per set and 12 sets that is 48 selections, average 4.8, so
            // eight items at 5 and two at 4.
            var iSelectedTotal = ItemsPerSet * SetCount;         // total number of selections in entire design
            double dAvgSelected = (double)iSelectedTotal / ItemCount;
            var iLo = (int)Math.Floor(dAvgSelected);
            vOneWayModel.Fill((int)Math.Ceiling(dAvgSelected));

            // Start with every item at the ceiling, then lower items one at a time to the floor
            // until the total matches the selections actually made; in the example 50 drops to 48
            // after two swaps.
            double dOffset = vOneWayModel.Sum();
            for (int iSwaps = 0; iSwaps < vOneWayModel.Length && dOffset > iSelectedTotal; dOffset--, iSwaps++)
            {
                vOneWayModel[iSwaps] = iLo;
            }
            // Rounding to five places matches the rounding SwapLeastWithMost applies, so its
            // comparison against this lower bound is not upset by floating-point noise.
            _theoreticalbest = Math.Round(vOneWayModel.StdDev(), 5);

            #endregion

            // The base class drives the iterations and calls ComputeVersions, so the limits and
            // lower bound must be set before this call.
            return base.CreateDesign(progress, cancellationToken, maxdegreeofparallelism);

        }

        /// <summary>
        /// Computes all sets/versions of a non-pairwise MaxDiff design
        /// </summary>
        /// <param name="oDesignData">Working data of the design</param>
        /// <param name="progress">Receives progress updates</param>
        /// <param name="cancellationToken">Cancels the design generation</param>
        /// <param name="iIter">Current iteration</param>
        protected override void ComputeVersions(MaxDiffDesignData oDesignData, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, int iIter)
        {
            // These retry counters deliberately live outside the version loop so that consecutive
            // failures across retried versions add up toward the limits.
            int iSetsizecount = 0;                  // number of consecutive times we've attempted to create design with correct sets/respondent                
            int iTriplesizecount = 0;               // number of consecutive times we've reset to 1st item in design (size==1) because of duplication
            int iTriplecount = 0;                    // number of consecutive times we've reset to 1st item in design (size==1) because a triple was found
            int iTriplecount2 = 0;                  // number of consecutive times we've had to restart because we've selected a prohibited pair
            // The connectivity retry count also feeds the seed, so a retried version is built from
            // a different random stream instead of repeating the same failure.
            int iConnectivityTries = 0;             // number of consecutive attempts at a perfect level of connectivity
            for (int iVersion = 0; iVersion < VersionCount; iVersion++)     // compute each version of the design
            {
                oDesignData.IndividualOneWay.Clear();                   // reinitialize individual, one way counts                
                oDesignData.Design.Fill2D(-1);

                // The seed depends only on the base seed, version, iteration and connectivity
                // retries, which lets WriteVersions rebuild the same version later by reusing the
                // winning iteration as _bestseed.
                oDesignData.Random.Seed(_randomseed + iVersion + 24077 + (iIter * 13) + (iConnectivityTries * 131));

                int iSizeInDesign = 0;                                   // number of items in design for current set being computed
                int iTotalItemTestsInDesign = 1;                                 // total number of items (selected or not) selected in design for current version, but tested to ensure no conflicts, so we know when to stop

                for (int iDesign = 0; iDesign < SetCount; iDesign++) // for each set in this version
                {
                    oDesignData.Selected.Clear();                                    // initialize available items to true, i.e. never yet selected for this set

                    // At the start of a set at most one item can carry over, from the
                    // duplicate-set back-off below, which leaves exactly the first item in place.
                    if (iSizeInDesign > 1)                                // shouldn't be more than one item in our temp array for current set being computed
                    {
                        throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, "An internal programming error has occurred.  Please report this to Northwind Analytics. (WCK8)");
                    }

                    if (iSizeInDesign == 1)                    // but there may be the result of the "last" recursion from the previous design -
                    {
                        // The carried-over item is already counted in the one-way tally and sits
                        // in SelectedItems[0], so only the availability flag needs restoring.
                        oDesignData.Selected[oDesignData.SelectedItems[0]] = true; // reuse it; initialize available items that recursion with "last" found item was false
                    }

                    // Deal with any potential prohibition, so we don't get caught.  We run into problems 
                    // if we're generating an ItemsPerSet == 1 design because there is no 2-way information to use.
                    // To avoid some silliness for Prohibitions with ItemsPerSet == 1, we will assume that any
                    // design of ItemsPerSet==1 will not attempt to compensate for prohibitions.

                    int iRestarts = 0;                          // number of times we start over building a set from scratch because of prohibited items piss off the designer

                    bool bHold;

                    while (iSizeInDesign < ItemsPerSet)                 // until we get the right number of items per set in our temp design
                    {
                        // The first item of a set balances one-way usage across all versions;
                        // later items balance pair counts against the items already chosen.
                        int iSel = iSizeInDesign < 1 ? FindLeastUsedOneWayIndex(oDesignData) : FindLeastUsedTwoWayIndex(oDesignData, iSizeInDesign); // find least used item

                        // This is the part responsible for us getting all the selections we want and resetting everything
                        // when necessary.
                        if (iSel == -1)                                           // no item found that satisfied the criteria
                        {
                            // A -1 means every remaining candidate is taken or forms a prohibited
                            // pair with the partial set.
                            if (iRestarts >= _MAXPROHIBATTEMPTS)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.MayBeTooManyProhibitions, "The designer could not find enough valid sets for the current version.  There may be too many prohibitions.");
                            }

                            iRestarts++;                                   // we're using one of our attempts to restart
                            SubtractTwoWay(oDesignData, oDesignData.SelectedItems, iSizeInDesign);           // pull off any pairwise counts of the partial set
                            SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.SelectedItems, iSizeInDesign); // pull off any one way counts of the partial set
                            iSizeInDesign = 0;                               // start over with size = 0;

                            // For the last tenth of the restart budget the availability flags are
                            // kept, so the items already tried stay excluded and the search is
                            // forced onto other first items.
                            if (iRestarts < _MAXPROHIBATTEMPTS - _MAXPROHIBATTEMPTS2)
                            {
                                oDesignData.Selected.Clear();                            // re-initialize available items - we're going to need them all back
                            }
                        }
                        else
                        {
                            oDesignData.IndividualOneWay[iSel]++;                 // we found an item, record it, increase player one total

                            // The count stays two below int.MaxValue so it can still be compared
                            // with the maximum without wrapping negative.
                            if (!CheckOneWay(oDesignData.IndividualOneWay[iSel]))
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.ProblemMayBeTooComplex, "The one-way frequency array cannot handle items occurring more than approximately 2 billion times.  The problem may be too complex.");
                            }

                            oDesignData.Selected[iSel] = true;                           // stop considering this item - it's going in our design!
                            oDesignData.SelectedItems[iSizeInDesign++] = iSel;                // throw it in our design
                            // Pair counts are updated as each item arrives, so the next call to
                            // FindLeastUsedTwoWayIndex sees the pairs formed with this item.
                            UpdateTwoWay(oDesignData, iSizeInDesign, oDesignData.IndividualTwoWay, oDesignData.SelectedItems); // update global two-way counts, we may need them

                        }
                    }

                    bHold = false;                               // default to not found

                    // A set is a duplicate when every item of an earlier set is flagged as
                    // selected now; because both have ItemsPerSet distinct items, that means the
                    // same item set in any order.
                    for (int iSetsCtr = 0; iSetsCtr < iDesign && !bHold; iSetsCtr++)     // compare our results to prior sets to see if this generated set is a replicate
                    {
                        bHold = true;
                        for (int iM = 0; iM < ItemsPerSet & bHold; iM++)
                        {
                            bHold &= oDesignData.Selected[oDesignData.Design[iSetsCtr][iM]];
                        }
                    }

                    // If we found a dupe, we start back at the beginning.
                    if (bHold)
                    {
                        // ah, we didn't find a unique set.  How many times have we tried to find one?  If too many, see if generating it is prohib
                        // If too many times and it's not prohib, bail.
                        iSetsizecount++;                                          // increment count of number of times trying to get unique set
                        // After too many duplicates in a row the whole set is abandoned instead of
                        // backing off one step; if that also keeps failing, the design cannot be
                        // built.
                        if (iSetsizecount > _MAXDUPATTEMPTS)          // if we've tried too many times, have to either bail or see if prohibition causing problem
                        {
                            if (iTriplesizecount > _MAXDUPATTEMPTS2)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.MayBeAskingForTooManySetsOrProhibitions, "The designer could not find enough unique sets for the current version.  You may be asking for too many sets relative to the number of items in your exercise, or there may be too many prohibitions.");
                            }

                            // ok, the gods are angry, prohibition might be to blame
                            iSetsizecount = 0;
                            iTriplesizecount++;
                            iSizeInDesign = 0;
                        }
                        else
                        {                // not too many times, pull off last item, update arrays, go back one step
                            // Backing off removes every count this set added, then puts back the
                            // first item's one-way count so the set resumes with that item already
                            // chosen.
                            SubtractTwoWay(oDesignData, oDesignData.SelectedItems, iSizeInDesign);           // pull off any pairwise counts
                            SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.SelectedItems, iSizeInDesign); // pull off any one way counts

                            oDesignData.IndividualOneWay[oDesignData.SelectedItems[0]]++;                  // except don't pull that first one off, start on it again

                            if (!CheckOneWay(oDesignData.IndividualOneWay[oDesignData.SelectedItems[0]]))
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.ProblemMayBeTooComplex, "The one-way frequency array cannot handle items occurring more than approximately 2 billion times.  The problem may be too complex.");
                            }

                            iSizeInDesign = 1;                    // to start back where we were
                        }

                        // Decrementing the loop index makes the for loop rebuild the same set
                        // slot.
                        iDesign--;                          // take a step back
                        iTotalItemTestsInDesign++;
                    }
                    else
                    {                       // ok, we've computed a new set, now see if there are any prohibitions to deal with
                        iSetsizecount = 0;                    // and initialize these
                        iTriplesizecount = 0;
                        iTotalItemTestsInDesign = 1;

                        // A finished set is checked for prohibited pairs as a whole, since
                        // prohibitions are only screened item by item during selection.
                        if (FoundProhibPairs(oDesignData, iSizeInDesign))
                        {
                            // We found a prohib, so let's forget this attempt and try again.
                            // Keep track of how many times we've had to attempt correcting for each problem...
                            iTriplecount++;
                            // Normally the set's counts are removed before retrying; once the
                            // attempts run out, the counts are left in place and only the outer
                            // counter advances toward failure.
                            if (iTriplecount < _MAXPROHIBATTEMPTS)
                            {
                                SubtractTwoWay(oDesignData, oDesignData.SelectedItems, iSizeInDesign);
                                SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.SelectedItems, iSizeInDesign);
                            }
                            else
                            {
                                iTriplecount = 0;
                                iTriplecount2++;
                            }

                            iSizeInDesign = 0;
                            if (iTriplecount2 > _MAXPROHIBATTEMPTS2)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.MayBeTooManyProhibitions, "The designer could not find enough valid sets for the current version.  There may be too many prohibitions.");
                            }

                            iDesign--;
                            iTotalItemTestsInDesign++;
                        }
                        else                             // we're good!  we made a unique design and stored it in our local temp array.  save it globally
                        {
                            iTriplecount = 0;
                            iTriplecount2 = 0;
                            iTotalItemTestsInDesign = 1;

                            // Only here does a set become part of the version; until then it
                            // exists only in SelectedItems.
                            for (int iTempItem = 0; iTempItem < iSizeInDesign; iTempItem++)       // for each item in our local temp storage for new design
                            {
                                oDesignData.Design[iDesign][iTempItem] = oDesignData.SelectedItems[iTempItem];      // copy it over to our global set storage
                            }

                            iSizeInDesign = 0;                                            // re-initialize set size count

                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                }  // done with design for this version 

                // See if we can swap the least used item in and the most used item out
                // to reduce the SD.
                SwapLeastWithMost(oDesignData);

                // Now determine if we want to permit indeterminant designs
                if (!_permitindeterminant)
                {
                    // Connectivity is judged on the whole version, so a failed version is
                    // discarded and rebuilt from its first set.
                    var strResult = "";                                     // Calculate the pairwise connectivity of each individual design, making sure that they're connected.                
                    {
                        if (!CheckConnectivity(oDesignData, -1, ref strResult))        // if we made a bad one (no messages for publically requested designs)
                        {
                            iConnectivityTries++;
                            // Past the limit the designer gives up; below the second limit the
                            // version's counts are also removed from the totals before the retry.
                            if (iConnectivityTries > _MAXINDETATTEMPTS)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.CouldOnlyFindIndeterminateDesigns, "The designer could only find mostly indeterminate designs.\n\nTry:\n\n1) Increasing the number of sets per respondent\n2) Increasing the number of items per set\n3) Decreasing the number of prohibitions\n4) Or checking 'Allow Individual Designs Lacking Connectivity' if you are certain that your analysis plan does not require connectivity within each respondent and (if applicable) that your prohibitions are not excessive");
                            }

                            // Stepping back the version index and continuing rebuilds this version
                            // with a new seed based on the connectivity retry count.
                            iVersion--;

                            if (iConnectivityTries < _MAXINDETATTEMPTS2)                 // remove counts from global one-way and two-way counts so we can start back on this version
                            {
                                SubtractDesign(oDesignData);
                            }

                            continue;
                        }
                        else
                        {
                            iConnectivityTries = 0;
                        }
                    }
                }

                // Now balance the order of the items within the sets
                // We do this after we've checked for connectivity because
                // the order, as we present the items will impact the connectivity.                

                oDesignData.Key1.Range();
                // Key1 is a random order in which the sets are shown; position balancing and the
                // position tallies both use this shuffled order.
                oDesignData.Key1.Shuffle(oDesignData.Random);

                for (int iSet = 0; iSet < SetCount; iSet++)
                {
                    oDesignData.Key2.Range();
                    oDesignData.Key2.Shuffle(oDesignData.Random);

                    // Each set is reordered before its positions are tallied, so the tally
                    // reflects the order actually presented.
                    BalancePositionally(oDesignData, oDesignData.Key1[iSet]);

                    for (int jtem = 0; jtem < ItemsPerSet; jtem++)
                    {
                        oDesignData.PositionFrequencies[oDesignData.Design[oDesignData.Key1[iSet]][jtem]][jtem]++;
                    }
                }

                // Now all the items are selected and two-way frequencies
                // are computed for this version, add this to the total.
                AddOneWayAndJointToTotal(oDesignData);

                // Cancellation is checked once per finished version, so a version is never left
                // half-added to the totals.
                cancellationToken.ThrowIfCancellationRequested();
            }  // next design version
        }

        /// <summary>
        /// Regenerates every version from the winning iteration's seed, repeating ComputeVersions
        /// step for step, and writes each version to the memory-mapped file; any change to the
        /// selection logic must be made in both methods or the saved design will differ from the
        /// scored one.
        /// </summary>
        protected override void WriteVersions(MaxDiffDesignData oDesignData, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, long lVersionSize, ref string strResults)
        {
            int iSetsizecount = 0;                  // number of consecutive times we've attempted to create design with correct sets/respondent                
            int iTriplesizecount = 0;               // number of consecutive times we've reset to 1st item in design (size==1) because of duplication
            int iTriplecount = 0;                    // number of consecutive times we've reset to 1st item in design (size==1) because a triple was found
            int iTriplecount2 = 0;                  // number of consecutive times we've had to restart because we've selected a prohibited pair
            int iConnectivityTries = 0;             // number of consecutive attempts at a perfect level of connectivity
            for (int iVersion = 0; iVersion < VersionCount; iVersion++)     // compute each version of the design
            {
                if (progress is not null)
                {
                    progress.Report(new ProgressUpdate(1, string.Format("Saving best iteration, Version {0} of {1}...", iVersion + 1, VersionCount)));
                }

                oDesignData.IndividualOneWay.Clear();                   // reinitialize individual, one way counts
                oDesignData.Design.Fill2D(-1);
                // _bestseed replaces the iteration number here; that reproduces the scored design
                // only when it holds the winning iteration.
                oDesignData.Random.Seed(_randomseed + iVersion + 24077 + (_bestseed * 13) + (iConnectivityTries * 131));

                int iSizeInDesign = 0;                                   // number of items in design for current set being computed
                int iTotalItemTestsInDesign = 1;                                 // total number of items (selected or not) selected in design for current version, but tested to ensure no conflicts, so we know when to stop

                for (int iDesign = 0; iDesign < SetCount; iDesign++) // for each set in this version
                {
                    oDesignData.Selected.Clear();                                    // initialize available items to true, i.e. never yet selected for this set

                    if (iSizeInDesign > 1)                                // shouldn't be more than one item in our temp array for current set being computed
                    {
                        throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, "An internal programming error has occurred.  Please report this to Northwind Analytics. (WCK8)");
                    }

                    if (iSizeInDesign == 1)                    // but there may be the result of the "last" recursion from the previous design -
                    {
                        oDesignData.Selected[oDesignData.SelectedItems[0]] = true; // reuse it; initialize available items that recursion with "last" found item was false
                    }

                    // Deal with any potential prohibition, so we don't get caught.  We run into problems 
                    // if we're generating an ItemsPerSet == 1 design because there is no 2-way information to use.
                    // To avoid some silliness for Prohibitions with ItemsPerSet == 1, we will assume that any
                    // design of ItemsPerSet==1 will not attempt to compensate for prohibitions.

                    int iRestarts = 0;                          // number of times we start over building a set from scratch because of prohibited items piss off the designer

                    while (iSizeInDesign < ItemsPerSet)                 // until we get the right number of items per set in our temp design
                    {
                        int iSel = iSizeInDesign < 1 ? FindLeastUsedOneWayIndex(oDesignData) : FindLeastUsedTwoWayIndex(oDesignData, iSizeInDesign); // find least used item

                        // This is the part responsible for us getting all the selections we want and resetting everything
                        // when necessary.
                        if (iSel == -1)                                           // no item found that satisfied the criteria
                        {
                            if (iRestarts >= _MAXPROHIBATTEMPTS)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.MayBeTooManyProhibitions, "The designer could not find enough valid sets for the current version.  There may be too many prohibitions.");
                            }

                            iRestarts++;                                   // we're using one of our attempts to restart
                            SubtractTwoWay(oDesignData, oDesignData.SelectedItems, iSizeInDesign);           // pull off any pairwise counts of the partial set
                            SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.SelectedItems, iSizeInDesign); // pull off any one way counts of the partial set
                            iSizeInDesign = 0;                               // start over with size = 0;

                            if (iRestarts < _MAXPROHIBATTEMPTS - _MAXPROHIBATTEMPTS2)
                            {
                                oDesignData.Selected.Clear();                            // re-initialize available items - we're going to need them all back
                            }
                        }
                        else
                        {
                            oDesignData.IndividualOneWay[iSel]++;                 // we found an item, record it, increase player one total

                            if (!CheckOneWay(oDesignData.IndividualOneWay[iSel]))
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.ProblemMayBeTooComplex, "The one-way frequency array cannot handle items occurring more than approximately 2 billion times.  The problem may be too complex.");
                            }

                            oDesignData.Selected[iSel] = true;                           // stop considering this item - it's going in our design!
                            oDesignData.SelectedItems[iSizeInDesign++] = iSel;                // throw it in our design
                            UpdateTwoWay(oDesignData, iSizeInDesign, oDesignData.IndividualTwoWay, oDesignData.SelectedItems); // update global two-way counts, we may need them
                        }
                    }

                    // Same duplicate test as in ComputeVersions: every item of an earlier set is
                    // flagged as selected now.
                    bool bHold = false;                               // default to not found

                    for (int iSetsCtr = 0; iSetsCtr < iDesign && !bHold; iSetsCtr++)     // compare our results to prior sets to see if this generated set is a replicate
                    {
                        bHold = true;
                        for (int iM = 0; iM < ItemsPerSet & bHold; iM++)
                        {
                            bHold &= oDesignData.Selected[oDesignData.Design[iSetsCtr][iM]];
                        }
                    }

                    // If we found a dupe, we start back at the beginning.
                    if (bHold)
                    {
                        // ah, we didn't find a unique set.  How many times have we tried to find one?  If too many, see if generating it is prohib
                        // If too many times and it's not prohib, bail.
                        iSetsizecount++;                                          // increment count of number of times trying to get unique set
                        if (iSetsizecount > _MAXDUPATTEMPTS)          // if we've tried too many times, have to either bail or see if prohibition causing problem
                        {
                            if (iTriplesizecount > _MAXDUPATTEMPTS2)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.MayBeAskingForTooManySetsOrProhibitions, "The designer could not find enough unique sets for the current version.  You may be asking for too many sets relative to the number of items in your exercise, or there may be too many prohibitions.");
                            }

                            // ok, the gods are angry, prohibition might be to blame
                            iSetsizecount = 0;
                            iTriplesizecount++;
                            iSizeInDesign = 0;
                        }
                        else
                        {                // not too many times, pull off last item, update arrays, go back one step
                            SubtractTwoWay(oDesignData, oDesignData.SelectedItems, iSizeInDesign);           // pull off any pairwise counts
                            SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.SelectedItems, iSizeInDesign); // pull off any one way counts

                            oDesignData.IndividualOneWay[oDesignData.SelectedItems[0]]++;                  // except don't pull that first one off, start on it again

                            if (!CheckOneWay(oDesignData.IndividualOneWay[oDesignData.SelectedItems[0]]))
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.ProblemMayBeTooComplex, "The one-way frequency array cannot handle items occurring more than approximately 2 billion times.  The problem may be too complex.");
                            }

                            iSizeInDesign = 1;                    // to start back where we were
                        }

                        iDesign--;                          // take a step back
                        iTotalItemTestsInDesign++;
                    }
                    else
                    {                       // ok, we've computed a new set, now see if there are any prohibitions to deal with
                        iSetsizecount = 0;                    // and initialize these
                        iTriplesizecount = 0;
                        iTotalItemTestsInDesign = 1;

                        if (FoundProhibPairs(oDesignData, iSizeInDesign))
                        {
                            // We found a prohib, so let's forget this attempt and try again.
                            // Keep track of how many times we've had to attempt correcting for each problem...
                            iTriplecount++;
                            if (iTriplecount < _MAXPROHIBATTEMPTS)
                            {
                                SubtractTwoWay(oDesignData, oDesignData.SelectedItems, iSizeInDesign);
                                SubtractOneWay(oDesignData.IndividualOneWay, oDesignData.SelectedItems, iSizeInDesign);
                            }
                            else
                            {
                                iTriplecount = 0;
                                iTriplecount2++;
                            }

                            iSizeInDesign = 0;
                            if (iTriplecount2 > _MAXPROHIBATTEMPTS2)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.MayBeTooManyProhibitions, "The designer could not find enough valid sets for the current version.  There may be too many prohibitions.");
                            }

                            iDesign--;
                            iTotalItemTestsInDesign++;
                        }
                        else                             // we're good!  we made a unique design and stored it in our local temp array.  save it globally
                        {
                            iTriplecount = 0;
                            iTriplecount2 = 0;
                            iTotalItemTestsInDesign = 1;

                            for (int iTempItem = 0; iTempItem < iSizeInDesign; iTempItem++)       // for each item in our local temp storage for new design
                            {
                                oDesignData.Design[iDesign][iTempItem] = oDesignData.SelectedItems[iTempItem];      // copy it over to our global set storage
                            }

                            iSizeInDesign = 0;                                            // re-initialize set size count
                        }
                    }
                }  // done with design for this version 

                // See if we can swap the least used item in and the most used item out
                // to reduce the SD.
                SwapLeastWithMost(oDesignData);

                // Now determine if we want to permit indeterminant designs
                if (!_permitindeterminant)
                {                                      // Calculate the pairwise connectivity of each individual design, making sure that they're connected.       
                    var strResult = "";
                    {
                        if (!CheckConnectivity(oDesignData, -1, ref strResult))        // if we made a bad one (no messages for publically requested designs)
                        {
                            iConnectivityTries++;
                            if (iConnectivityTries > _MAXINDETATTEMPTS)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.CouldOnlyFindIndeterminateDesigns, "The designer could only find mostly indeterminate designs.\n\nTry:\n\n1) Increasing the number of sets per respondent\n2) Increasing the number of items per set\n3) Decreasing the number of prohibitions\n4) Or checking 'Allow Individual Designs Lacking Connectivity' if you are certain that your analysis plan does not require connectivity within each respondent and (if applicable) that your prohibitions are not excessive");
                            }

                            iVersion--;

                            if (iConnectivityTries < _MAXINDETATTEMPTS2)                 // remove counts from global one-way and two-way counts so we can start back on this version
                            {
                                SubtractDesign(oDesignData);
                            }

                            continue;
                        }
                        else
                        {
                            iConnectivityTries = 0;
                        }
                    }
                }

                // Now balance the order of the items within the sets
                // We do this after we've checked for connectivity because
                // the order, as we present the items will impact the connectivity.                

                oDesignData.Key1.Range();
                oDesignData.Key1.Shuffle(oDesignData.Random);

                for (int iSet = 0; iSet < SetCount; iSet++)
                {
                    oDesignData.Key2.Range();
                    oDesignData.Key2.Shuffle(oDesignData.Random);

                    BalancePositionally(oDesignData, oDesignData.Key1[iSet]);

                    for (int jtem = 0; jtem < ItemsPerSet; jtem++)
                    {
                        oDesignData.PositionFrequencies[oDesignData.Design[oDesignData.Key1[iSet]][jtem]][jtem]++;
                    }
                }

                // Now all the items are selected and two-way frequencies
                // are computed for this version, add this to the total.
                AddOneWayAndJointToTotal(oDesignData);

                // Write to the file.
                var lFilePosition = lVersionSize * iVersion;

                // Each version occupies a fixed block of lVersionSize bytes at offset version ×
                // size, which must be at least 20 + 4 × SetCount × ItemsPerSet; for 12 sets of 4
                // that is 212 bytes.
                using (var oView = _mmf.CreateViewAccessor(lFilePosition, lVersionSize, MemoryMappedFileAccess.Write))
                {
                    // Header is 20 bytes
                    // Random seed (always 4 bytes)
                    oView.Write(0L, _randomseed + iVersion);
                    // Item Count (always 4 bytes)
                    oView.Write(4L, ItemCount);
                    // Set Count (always 4 bytes)
                    oView.Write(8L, SetCount);
                    // Items Per Set (always 4 bytes)
                    oView.Write(12L, ItemsPerSet);
                    // Block Seed (always 4 bytes)
                    oView.Write(16L, _bestseed);

                    long lPos = 20;

                    for (int iSet = 0; iSet < SetCount; iSet++)
                    {
                        for (int jtem = 0; jtem < ItemsPerSet; jtem++)
                        {
                            // Sets are written in the shuffled Key1 order, the same order used for
                            // the position tallies.
                            oView.Write(lPos, oDesignData.Design[oDesignData.Key1[iSet]][jtem]); // 4 bytes
                            lPos += 4;
                        }
                    }
                }

                {
                    var strResult = "";
                    // Calculate the pairwise connectivity of each individual design, making sure that they're connected.       
                    if (!CheckConnectivity(oDesignData, iVersion, ref strResult))        // if we made a bad one, record the details in the results
                    {
                        strResults += strResult;
                    }
                }
            }  // next design version
        }

        /// <summary>
        /// Finds the next used index for non-pairwise (ItemsPerSet > 2) designs given the items thus far in the design
        /// </summary>
        /// <param name="oDesignData">piece of source data</param>
        /// <param name="iNumItemsSelected"></param>
        /// <returns>index of least used item</returns>
        private int FindLeastUsedTwoWayIndex(MaxDiffDesignData oDesignData, int iNumItemsSelected)
        {
            // Candidates are ranked by the pair count with the most recently added item, then by
            // one-way count, then by the summed pair count with the whole partial set; items tied
            // on all three are collected and one is drawn at random.
            int iLeastUsedOneWay = int.MaxValue;
            int iLeastUsedTwoWay = int.MaxValue;
            int iLeastTotalOtherInDesign = int.MaxValue;

            var indexes = new List<int>();

            for (int i = 0; i < ItemCount; i++)    // look through all the items
            {
                // Already chosen items and items that would form a prohibited pair with the
                // partial set are never candidates; if none are left the result is -1.
                if (!oDesignData.Selected[i] && !ExistsProhibViolation(oDesignData.SelectedItems, iNumItemsSelected, i))
                {
                    // We'll select this item as a candidate if the item combination is balanced, using two-way counts
                    if (oDesignData.IndividualTwoWay[oDesignData.SelectedItems[iNumItemsSelected - 1]][i] < iLeastUsedTwoWay)
                    {
                        // We'll choose the item that is most determined if there's a tie.
                        iLeastUsedTwoWay = oDesignData.IndividualTwoWay[oDesignData.SelectedItems[iNumItemsSelected - 1]][i];
                        indexes.Clear();
                        indexes.Add(i);

                        iLeastUsedOneWay = oDesignData.IndividualOneWay[i];
                        iLeastTotalOtherInDesign = ComputeSumJointOther(oDesignData, iNumItemsSelected, i);
                    }
                    else if (oDesignData.IndividualTwoWay[oDesignData.SelectedItems[iNumItemsSelected - 1]][i] == iLeastUsedTwoWay)
                    {
                        // If two-way count is the same, we'll only choose this item as candidate
                        // if this item is least used.
                        if (oDesignData.IndividualOneWay[i] < iLeastUsedOneWay)
                        {
                            // We'll choose the item that is most determined if there's a tie.
                            indexes.Clear();
                            indexes.Add(i);

                            iLeastUsedOneWay = oDesignData.IndividualOneWay[i];
                            iLeastTotalOtherInDesign = ComputeSumJointOther(oDesignData, iNumItemsSelected, i);
                        }
                        else if (oDesignData.IndividualOneWay[i] == iLeastUsedOneWay)
                        {
                            // Compute these for the step below
                            var sumtwoway = ComputeSumJointOther(oDesignData, iNumItemsSelected, i);

                            // We'll compare the total frequency among all the items that are already in the
                            // design to see which one is balanced.
                            if (sumtwoway < iLeastTotalOtherInDesign)
                            {
                                // Favor the item with the lowest count when combined with the items in the design already.
                                indexes.Clear();
                                indexes.Add(i);

                                iLeastUsedOneWay = oDesignData.IndividualOneWay[i];
                                iLeastTotalOtherInDesign = ComputeSumJointOther(oDesignData, iNumItemsSelected, i);
                            }
                            else if (sumtwoway == iLeastTotalOtherInDesign)
                            {
                                indexes.Add(i);
                            }
                        }
                    }
                }
            }

            int iChosenIdx = -1;

            // If multiple items turned out to be equal in frequency, choose randomly
            if (indexes.Count > 1)
            {
                iChosenIdx = indexes[oDesignData.Random.NextInt32(indexes.Count)];
            }
            else if (indexes.Count == 1)
            {
                iChosenIdx = indexes[0];
            }

            return iChosenIdx;
        }

        /// <summary>
        /// Finds the least used item, taking into account the aggregate and individual one-way counts
        /// </summary>
        /// <param name="oDesignData">piece of source data</param>
        /// <returns>index of least used item</returns>
        private int FindLeastUsedOneWayIndex(MaxDiffDesignData oDesignData)
        {
            // Ranks items by total use, earlier versions plus this one, so balance carries across
            // versions; ties are broken at random. The result is -1 only when ItemCount is zero.
            int iLeastUsedOverall = int.MaxValue;

            var aindexesWithMinimumOneWay = new List<int>();

            for (int i = 0; i < ItemCount; i++)    // look through all the items
            {
                if ((oDesignData.AggregateOneWay[i] + oDesignData.IndividualOneWay[i]) < iLeastUsedOverall)
                {
                    iLeastUsedOverall = oDesignData.AggregateOneWay[i] + oDesignData.IndividualOneWay[i];
                    aindexesWithMinimumOneWay.Clear();
                    aindexesWithMinimumOneWay.Add(i);
                }
                else if ((oDesignData.AggregateOneWay[i] + oDesignData.IndividualOneWay[i]) == iLeastUsedOverall)
                {
                    aindexesWithMinimumOneWay.Add(i);
                }
            }

            int iChosenIdx = -1;

            // If multiple items turned out to be equal in frequency, choose randomly
            if (aindexesWithMinimumOneWay.Count > 1)
            {
                iChosenIdx = aindexesWithMinimumOneWay[oDesignData.Random.NextInt32(aindexesWithMinimumOneWay.Count)];
            }
            else if (aindexesWithMinimumOneWay.Count == 1)
            {
                iChosenIdx = aindexesWithMinimumOneWay[0];
            }

            return iChosenIdx;
        }

        /// <summary>
        /// Collects every item tied for lowest and for highest use within the current version, then
        /// shuffles both lists so swap attempts do not favor low item numbers.
        /// </summary>
        private void GetMinMaxUsedOneWayItems(MaxDiffDesignData oDesignData, List<int> oMinItems, List<int> oMaxItems)
        {
            int iLeastUsed = int.MaxValue;
            int iMostUsed = int.MinValue;

            oMinItems.Clear();
            oMaxItems.Clear();

            for (int i = 0; i < ItemCount; i++)    // look through all the items
            {
                if (oDesignData.IndividualOneWay[i] < iLeastUsed)
                {
                    iLeastUsed = oDesignData.IndividualOneWay[i];
                    oMinItems.Clear();
                    oMinItems.Add(i);
                }
                else if (oDesignData.IndividualOneWay[i] == iLeastUsed)
                {
                    oMinItems.Add(i);
                }

                if (oDesignData.IndividualOneWay[i] > iMostUsed)
                {
                    iMostUsed = oDesignData.IndividualOneWay[i];
                    oMaxItems.Clear();
                    oMaxItems.Add(i);
                }
                else if (oDesignData.IndividualOneWay[i] == iMostUsed)
                {
                    oMaxItems.Add(i);
                }
            }

            oMinItems.Shuffle(oDesignData.Random);
            oMaxItems.Shuffle(oDesignData.Random);
        }

        /// <summary>
        /// Tests to make sure that the total counts for the item are not negative
        /// </summary>
        /// <param name="iSize">Total count for the item</param>
        /// <returns>TRUE if it passes the test</returns>
        private bool CheckOneWay(int iSize)        // if one-way array accidentally gets passed in here, triple won't become so large that it cycles through negative numbers
        {   // so we make sure the count of, say, 21474 is 2 below max (that way we can still easily compare against max)
            // The limit is two below int.MaxValue so the count can still be compared with the
            // maximum without wrapping negative.
            return iSize < (int)int.MaxValue - 1;
        }

        /// <summary>
        /// Adds to the total two-way counts with the new found items
        /// </summary>
        /// <param name="aiSelect">Source array of selected items</param>
        /// <param name="iNumberOfItemsFound">Number of items found in the current selection</param>
        private void AddTwoWay(MaxDiffDesignData oDesignData, int[] aiSelect, int iNumberOfItemsFound)     // called by 3+ design and pairwise Reset Function
        {
            // Both orders of each pair are counted, and each item's diagonal cell too, so the
            // matrix stays symmetric; SubtractTwoWay must undo exactly this.
            for (int iRow = 0; iRow < iNumberOfItemsFound; iRow++)
            {
                for (int iCol = 0; iCol < iNumberOfItemsFound; iCol++)
                {
                    oDesignData.IndividualTwoWay[aiSelect[iRow]][aiSelect[iCol]]++;
                }
            }
        }

        /// <summary>
        /// Computes the sum of the joint frequencies of the item with the items already in the
        /// design set
        /// </summary>
        /// <param name="iNumItemsSelected">Current number of items in the set</param>
        /// <param name="iCandidate">Item being tested</param>
        /// <returns>Sum of the joint frequencies.</returns>
        private int ComputeSumJointOther(MaxDiffDesignData oDesignData, int iNumItemsSelected, int iCandidate)
        {
            int iSum = 0;

            // With one item chosen the sum is zero, so the tie-break only applies once the set
            // holds two or more items.
            if (iNumItemsSelected >= 2)
            {
                for (int item = 0; item < iNumItemsSelected; item++)
                {
                    iSum += oDesignData.IndividualTwoWay[oDesignData.SelectedItems[item]][iCandidate];
                }
            }

            return iSum;
        }

        /// <summary>
        /// Tests that the item does not form a prohibited pair with any of the items already in the
        /// design set
        /// </summary>
        /// <param name="aiSelect">List of the items selected</param>
        /// <param name="iNumItemsSelected">Current number of items in the set</param>
        /// <param name="iCheck">Item being tested</param>
        /// <returns>TRUE if it violates a prohibition</returns>
        private bool ExistsProhibViolation(int[] aiSelect, int iNumItemsSelected, int iCheck)
        {
            if (_prohibitions is not null)
            {
                foreach (Prohibition oItem in _prohibitions)
                {
                    // The candidate may itself be either end of the prohibition; the loop then
                    // looks for the other end among the chosen items and stops early once both are
                    // found.
                    bool bFoundFirst = oItem.Item1 == iCheck;
                    bool bFoundSecond = oItem.Item2 == iCheck;


                    for (int iNumFound = 0; iNumFound < iNumItemsSelected & !(bFoundFirst & bFoundSecond); iNumFound++)
                    {
                        if (oItem.Item1 == aiSelect[iNumFound])
                        {
                            bFoundFirst = true;
                        }

                        if (oItem.Item2 == aiSelect[iNumFound])
                        {
                            bFoundSecond = true;
                        }
                    }

                    if (bFoundFirst & bFoundSecond) // prohibition
                    {
                        // We're screwed out of this combination.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests to see if a prohibition was violated during set creation 
        /// </summary>
        /// <param name="designdata">source data</param>
        /// <param name="numitemsfound">Current number of items selected in the design set</param>
        /// <returns>TRUE if it found a prohibition.</returns>
        private bool FoundProhibPairs(MaxDiffDesignData designdata, int numitemsfound)
        {
            if (_prohibitions is not null)
            {
                // Stops at the first prohibited pair found in the set.
                for (int i = 0, n = _prohibitions.Count; i < n; i++)
                {
                    bool bFoundFirst = false;
                    bool bFoundSecond = false;
                    for (int iNumFound = 0; iNumFound < numitemsfound && !(bFoundFirst & bFoundSecond); iNumFound++) // see if any of those matches found items
                    {
                        if (_prohibitions[i].Item1 == designdata.SelectedItems[iNumFound])
                        {
                            bFoundFirst = true;
                        }

                        if (_prohibitions[i].Item2 == designdata.SelectedItems[iNumFound])
                        {
                            bFoundSecond = true;
                        }
                    }

                    if (bFoundFirst & bFoundSecond) // prohibition
                    {
                        // ugly hack to record that we found this prohib pair (don't want to re-autovivif other items to push up their loading, but we want to count this item's triples)
                        // this slight dip in overall utility might suggest to the user that we didn't find a solution, so hopefully the past dozen hacks are enough to cover the problems we're finding
                        designdata.IndividualTwoWay[_prohibitions[i].Item1][_prohibitions[i].Item2]++;
                        // The prohibited pair is counted in both orders, adding to the set counts
                        // that ComputeVersions has not yet removed at this point.
                        designdata.IndividualTwoWay[_prohibitions[i].Item2][_prohibitions[i].Item1]++;

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the two best items to swap in the design to make it
        /// a little more optimal.
        /// </summary>
        /// <param name="oDesignData">Source data with the one-way and two-way frequencies</param>
        private void SwapLeastWithMost(MaxDiffDesignData oDesignData)
        {
            // Figure out how much error in the design set
            double dSwappedSD;
            // Greedy local search: each round it tries every swap of a least-used item into a set
            // that holds a most-used item and keeps the single best swap; it stops at the lower
            // bound or when no swap improves.
            double dOverallSDOneWay = Math.Round(oDesignData.IndividualOneWay.StdDev(), 5);
            double dSwappedOverallSD;
            double dSwappedPairwiseSD;

            var minimums = new List<int>();
            var maximums = new List<int>();

            // While we're above a minimum standard of error, and while we're not moving in the wrong direction,
            //  and while we haven't exhausted our search for every design set and item (for maximum restraint),...
            bool bContinue = true;

            while (dOverallSDOneWay > _theoreticalbest && bContinue)      // while error hasn't reached lower bound; this can go forever because upper bound can decrease, so here we're off looking for new least used each time   
            {
                var dPreviousSD = dOverallSDOneWay;
                // A swap is better if it lowers this version's one-way spread; ties go to the
                // lower spread across all versions, then to the lower spread of pair counts.
                var dPreviousSwappedSD = Math.Round(oDesignData.AggregateOneWay.Select((v, i) => v + oDesignData.IndividualOneWay[i]).ToArray().StdDev(), 5);
                var dPreviousPairwiseSD = Math.Round(oDesignData.IndividualTwoWay.StdDevMatrix(), 5);

                int iTempLeastUsedIndex = -1;
                int iTempMostUsedIndex = -1;
                int iTempDesignIndex = -1;
                int[] aiTempDesign = null;

                GetMinMaxUsedOneWayItems(oDesignData, minimums, maximums);

                if (minimums.Count == 0 || maximums.Count == 0)
                {
                    return;
                }

                bContinue = false; // Have to see if we can swap these two items.

                foreach (var iLeastUsedIndex in minimums)
                {
                    foreach (var iMostUsedIndex in maximums)
                    {
                        // We have to go through every design set to see if the least used or most used items appear.
                        // If the least used item appears, then we can try to swap it with the most used.
                        // If the most used item appears, then we can try to swap it with the least used to see if we improve things.
                        for (var iCurrentDesign = 0; iCurrentDesign < SetCount; iCurrentDesign++)
                        {
                            var aiTestDesign = oDesignData.Design[iCurrentDesign];

                            // A swap is skipped if the least-used item would form a prohibited
                            // pair with the set; the check includes the item being replaced, which
                            // is stricter than needed.
                            if (ExistsProhibViolation(aiTestDesign, ItemsPerSet, iLeastUsedIndex))
                            {
                                continue;
                            }

                            bool bFoundMax = false;
                            int iTempWorstItem = -1;
                            for (int iCurrentDesignItem = 0; iCurrentDesignItem < ItemsPerSet & !bFoundMax; iCurrentDesignItem++)
                            {
                                // A set already holding the least-used item is skipped, since
                                // swapping it in would repeat an item within the set.
                                bFoundMax |= aiTestDesign[iCurrentDesignItem] == iLeastUsedIndex;

                                if (aiTestDesign[iCurrentDesignItem] == iMostUsedIndex)
                                {
                                    iTempWorstItem = iCurrentDesignItem;
                                }
                            }

                            // Once we find the most used to swap with the least used,
                            // we need to see if it's better.
                            if (!bFoundMax && iTempWorstItem != -1)
                            {
                                // Swap the items, compute the new overall SD
                                SwapDesignItems(oDesignData, aiTestDesign, iTempWorstItem, iLeastUsedIndex, iMostUsedIndex);

                                dSwappedSD = Math.Round(oDesignData.IndividualOneWay.StdDev(), 5);
                                dSwappedOverallSD = Math.Round(oDesignData.AggregateOneWay.Select((v, i) => v + oDesignData.IndividualOneWay[i]).ToArray().StdDev(), 5);

                                dSwappedPairwiseSD = Math.Round(oDesignData.IndividualTwoWay.StdDevMatrix(), 5);

                                if (dSwappedSD < dPreviousSD
                                    ||
                                   ((dSwappedSD == dPreviousSD) && (dSwappedOverallSD < dPreviousSwappedSD))
                                    ||
                                   ((dSwappedSD == dPreviousSD) && (dSwappedOverallSD == dPreviousSwappedSD) && (dSwappedPairwiseSD < dPreviousPairwiseSD)))
                                {
                                    // Keep track so we can swap it after this is all over
                                    iTempLeastUsedIndex = iLeastUsedIndex;
                                    iTempMostUsedIndex = iMostUsedIndex;
                                    iTempDesignIndex = iTempWorstItem;
                                    aiTempDesign = aiTestDesign;

                                    dPreviousSD = dSwappedSD;
                                    dPreviousSwappedSD = dSwappedOverallSD;
                                    dPreviousPairwiseSD = dSwappedPairwiseSD;
                                }

                                // Swap back
                                SwapDesignItems(oDesignData, aiTestDesign, iTempWorstItem, iMostUsedIndex, iLeastUsedIndex);
                            }
                        }
                    }
                }

                if (iTempLeastUsedIndex != -1 && iTempMostUsedIndex != -1)
                {
                    SwapDesignItems(oDesignData, aiTempDesign, iTempDesignIndex, iTempLeastUsedIndex, iTempMostUsedIndex);
                    // The accepted round lowers the reference spread, so every round must improve
                    // and the loop ends.
                    dOverallSDOneWay = dPreviousSD;
                    bContinue = true;
                }
            }
        }

        private void SwapDesignItems(MaxDiffDesignData oDesignData, int[] aiDesign, int iDesignIdx, int iItem1, int iItem2)
        {
            // Pair counts for the whole set are removed before the item changes and added back
            // after, keeping the matrix consistent with the set's contents.
            SubtractTwoWay(oDesignData, aiDesign, ItemsPerSet);
            oDesignData.IndividualOneWay[iItem2]--;
            oDesignData.IndividualOneWay[iItem1]++;
            aiDesign[iDesignIdx] = iItem1;
            AddTwoWay(oDesignData, aiDesign, ItemsPerSet);
        }
    }

}
