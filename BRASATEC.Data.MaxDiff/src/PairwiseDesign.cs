/*
 * Generates pairwise MaxDiff designs, in which each set holds exactly two items, on top of
 * AbstractMaxDiffDesign. ComputeVersions and WriteVersions run the same per-version steps: reset
 * the design, reseed the random generator from the seed, version and attempt numbers, build pairs
 * in TwoWayComparisons, optionally reject and retry unconnected versions, then shuffle the set
 * order and balance positions. TwoWayComparisons first links items into a cycle ordered by how
 * rarely each has been used, then adds pairs at index intervals chosen with
 * GetOrthogonalIntervalOrder and GetOrthogonalOrder. WriteVersions repeats this with _bestseed and
 * writes each version into the memory-mapped file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.MemoryMappedFiles;
using System.Threading;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.MaxDiff
{
  internal class PairwiseDesign : AbstractMaxDiffDesign, IMaxDiffDesigner
  {
    private PairwiseDesign() { }
    /// <summary>
    /// The prohibitions are materialized into a list; a null sequence stays null.
    /// </summary>
    internal PairwiseDesign(int itemcount, int setcount, int itemsperset, int versioncount, int iterationcount, bool permitindeterminant, int randomseed, IEnumerable<Prohibition> prohibitions)
    {
      ItemCount = itemcount;
      SetCount = setcount;
      ItemsPerSet = itemsperset;
      VersionCount = versioncount;
      _iterationcount = iterationcount;
      _permitindeterminant = permitindeterminant;
      _randomseed = randomseed;
      _prohibitions = prohibitions != null ? prohibitions.ToList() : null;
    }
    /// <summary>
    /// Builds VersionCount versions for iteration iIter and adds each one to the totals through
    /// AddOneWayAndJointToTotal; nothing is written to the file here. Progress and cancellation are
    /// checked only when VersionCount is at least 500.
    /// </summary>
    protected override void ComputeVersions(MaxDiffDesignData oDesignData, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, int iIter)
    {
      int iIndeterminateCount = 0;
      for (int v = 0; v < VersionCount; v++)
      {
        if (VersionCount >= 500 && progress != null)
        {
          progress.Report(new ProgressUpdate((double)iIter / _iterationcount, string.Format("Running iteration {0} of {1}, Version {2} of {3}...", iIter + 1, _iterationcount, v + 1, VersionCount)));
        }
        oDesignData.Design.Fill2D(-1);
        // The seed depends on the version, the iteration and the failed-attempt count, so a retry
        // of the same version draws differently: randomseed 1, version 0, iteration 2 and no
        // failures give 1 + 0 + 24077 + 26 + 0 = 24104, and each failure adds 131.
        oDesignData.Random.Seed(_randomseed + v + 24077 + iIter * 13 + iIndeterminateCount * 131);

        TwoWayComparisons(oDesignData);

        if (!_permitindeterminant)
        {
          string strResults = "";
          // Passing -1 suppresses the warning text, so only the pass/fail result is used.
          if (!CheckConnectivity(oDesignData, -1, ref strResults))
          {
            // A failed version is retried through --v with a new seed. The count resets after any
            // success, so the exception fires only after more than _MAXINDETATTEMPTS consecutive
            // failures. Once the count reaches _MAXINDETATTEMPTS2, SubtractDesign is no longer
            // called before a retry.
            iIndeterminateCount++;
            if (iIndeterminateCount > _MAXINDETATTEMPTS)
            {
              throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.CouldOnlyFindIndeterminateDesigns, "The designer could only find mostly indeterminate designs.\n\nTry:\n\n1) Increasing the number of sets per respondent\n2) Increasing the number of items per set\n3) Decreasing the number of prohibitions\n4) Or checking 'Allow Individual Designs Lacking Connectivity' if you are certain that your analysis plan does not require connectivity within each respondent and (if applicable) that your prohibitions are not excessive");
            }
            --v;
            if (iIndeterminateCount >= _MAXINDETATTEMPTS2) continue;
            SubtractDesign(oDesignData);
            continue;
          }
          iIndeterminateCount = 0;
        }
        //randomize order of sets and positions within a set
        oDesignData.Key1.Range();
        oDesignData.Key1.Shuffle(oDesignData.Random);

        // Key1 maps each output slot to a built set. Each set's positions are balanced after a
        // fresh Key2 shuffle, and the items then in positions 0 and 1 are counted in
        // PositionFrequencies.
        for (int iTemp2 = 0; iTemp2 < SetCount; iTemp2++)
        {
          oDesignData.Key2.Range();
          oDesignData.Key2.Shuffle(oDesignData.Random);
          BalancePositionally(oDesignData, oDesignData.Key1[iTemp2]);
          oDesignData.PositionFrequencies[oDesignData.Design[oDesignData.Key1[iTemp2]][0]][0]++;
          oDesignData.PositionFrequencies[oDesignData.Design[oDesignData.Key1[iTemp2]][1]][1]++;
        }

        AddOneWayAndJointToTotal(oDesignData);

        if (VersionCount >= 500) cancellationToken.ThrowIfCancellationRequested();
      }
    }
    /// <summary>
    /// Regenerates each version using the same seed formula as ComputeVersions, with _bestseed in
    /// place of the iteration number, and writes it at offset lVersionSize*v. The record is all
    /// 32-bit values: seed+v, ItemCount, SetCount, items per set (2) and _bestseed, then the
    /// SetCount pairs in Key1 order at 8 bytes each. With 10 sets a record needs 20 + 80 = 100
    /// bytes.
    /// </summary>
    protected override void WriteVersions(MaxDiffDesignData oDesignData, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, long lVersionSize, ref string strResults)
    {
      int iIndeterminateCount = 0;
      for (int v = 0; v < VersionCount; v++)
      {
        if (VersionCount >= 500 && progress != null)
        {
          progress.Report(new ProgressUpdate(1, string.Format("Saving best iteration, Version {0} of {1}...", v + 1, VersionCount)));
        }
        oDesignData.Design.Fill2D(-1);
        oDesignData.Random.Seed(_randomseed + v + 24077 + _bestseed * 13 + iIndeterminateCount * 131);

        TwoWayComparisons(oDesignData);

        string strConnectivityResults;
        if (!_permitindeterminant)
        {
          strConnectivityResults = "";
          if (!CheckConnectivity(oDesignData, -1, ref strConnectivityResults))
          {
            iIndeterminateCount++;
            if (iIndeterminateCount > _MAXINDETATTEMPTS)
            {
              throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.CouldOnlyFindIndeterminateDesigns, "The designer could only find mostly indeterminate designs.\n\nTry:\n\n1) Increasing the number of sets per respondent\n2) Increasing the number of items per set\n3) Decreasing the number of prohibitions\n4) Or checking 'Allow Individual Designs Lacking Connectivity' if you are certain that your analysis plan does not require connectivity within each respondent and (if applicable) that your prohibitions are not excessive");
            }
            --v;
            if (iIndeterminateCount >= _MAXINDETATTEMPTS2) continue;
            SubtractDesign(oDesignData);
            continue;
          }
          iIndeterminateCount = 0;
        }
        //randomize order of sets and positions within a set
        oDesignData.Key1.Range();
        oDesignData.Key1.Shuffle(oDesignData.Random);
        for (int iTemp2 = 0; iTemp2 < SetCount; iTemp2++)
        {
          oDesignData.Key2.Range();
          oDesignData.Key2.Shuffle(oDesignData.Random);
          BalancePositionally(oDesignData, oDesignData.Key1[iTemp2]);
          oDesignData.PositionFrequencies[oDesignData.Design[oDesignData.Key1[iTemp2]][0]][0]++;
          oDesignData.PositionFrequencies[oDesignData.Design[oDesignData.Key1[iTemp2]][1]][1]++;
        }
        AddOneWayAndJointToTotal(oDesignData);

        long offset = lVersionSize * v;
        using (var accessor = _mmf.CreateViewAccessor(offset, lVersionSize, MemoryMappedFileAccess.Write))
        {
          accessor.Write(0, _randomseed + v);
          accessor.Write(4, ItemCount);
          accessor.Write(8, SetCount);
          accessor.Write(12, 2);
          accessor.Write(16, _bestseed);
          long pos = 20;
          for (int iTemp2 = 0; iTemp2 < SetCount; ++iTemp2)
          {
            accessor.Write(pos, oDesignData.Design[oDesignData.Key1[iTemp2]][0]);
            accessor.Write(pos + 4, oDesignData.Design[oDesignData.Key1[iTemp2]][1]);
            pos += 8;
          }
        }

        strConnectivityResults = "";
        // Unlike the earlier check, this one passes the version index, so a warning text is
        // produced and collected into strResults. It runs even when indeterminate designs are
        // permitted.
        if (!CheckConnectivity(oDesignData, v, ref strConnectivityResults))
        {
          strResults += strConnectivityResults;
        }

        if (VersionCount >= 500) cancellationToken.ThrowIfCancellationRequested();
      }
    }

    /// <summary>
    /// Fills Design with SetCount pairs in two steps. First, all items are ordered into
    /// SelectedItems and neighbours are linked into a cycle. Then index intervals are swept,
    /// pairing each position with the one an interval further on, until SetCount pairs exist or the
    /// intervals run out. Each pair increments both items in IndividualOneWay and is recorded
    /// through UpdateTwoWay.
    /// </summary>
    private void TwoWayComparisons(MaxDiffDesignData oDesignData)
    {
      oDesignData.SelectedItems.Clear();
      int iSet, iJ;
      //build initial two-way comparisons-every item appears first and second at least once
      if (SetCount >= ItemCount)
      {
        //special case where we can make each item appear in both the first and second position at least once in each version

        int iCount = 0;
        // Orders items by ascending IndividualOneWay: each pass finds the smallest count above the
        // previous level and places its ties at the next free slots. For counts [2,1,1,3], items 1
        // and 2 take slots 0 and 1 in random order, item 0 takes slot 2 and item 3 takes slot 3.
        int iMinNumber = Int32.MaxValue, iMaxNumValue = -1, iMatchCount = 0;
        while (iCount < ItemCount)
        {
          iMatchCount = 0;
          iJ = 0;
          for (int iTemp = 0; iTemp < ItemCount; iTemp++)
          {
            if (oDesignData.IndividualOneWay[iTemp] < iMinNumber && oDesignData.IndividualOneWay[iTemp] > iMaxNumValue)
            {
              iMinNumber = oDesignData.IndividualOneWay[iTemp];
              iMatchCount = 1;
              iJ = iTemp;
            }
            else if (oDesignData.IndividualOneWay[iTemp] == iMinNumber)
              iMatchCount++;
          }
          // Tied items are shuffled into consecutive slots, then SetKeyForImprovedTwoWay reorders
          // them toward neighbours rarely paired so far.
          if (iMatchCount > 1)
          {
            int[] iTemp2 = new int[iMatchCount];
            iTemp2.Range();
            iTemp2.Shuffle(oDesignData.Random);
            iMatchCount = 0;
            for (int iTemp = 0; iTemp < ItemCount; iTemp++)
            {
              if (oDesignData.IndividualOneWay[iTemp] == iMinNumber)
                oDesignData.SelectedItems[iTemp2[iMatchCount++] + iCount] = iTemp;
            }
            SetKeyForImprovedTwoWay(oDesignData, iMatchCount, iCount);
          }
          else if (iMatchCount == 1)
            oDesignData.SelectedItems[iCount] = iJ;
          iCount += iMatchCount;
          iMaxNumValue = iMinNumber;
          iMinNumber = Int32.MaxValue;
        }
      }
      else
      {
        // With fewer sets than items, a random permutation is stored inverted, which still leaves
        // SelectedItems a permutation of all items.
        int[] iTemp = new int[ItemCount];
        int iTemp2;
        iTemp.Range();
        iTemp.Shuffle(oDesignData.Random);
        for (iTemp2 = 0; iTemp2 < ItemCount; iTemp2++)
        {
          oDesignData.SelectedItems[iTemp[iTemp2]] = iTemp2;
        }
      }

      // Pairs each slot with the next, wrapping the last slot to the first: the order a,b,c,d
      // gives ab, bc, cd, da, so each item appears once first and once second when SetCount
      // allows. The first ItemCount - 1 of these pairs already connect every item.
      for (iSet = iJ = 0; iJ < ItemCount && iSet < SetCount; ++iSet, ++iJ)
      {
        int iTemp = iJ + 1;
        if (iTemp == ItemCount) iTemp = 0;
        oDesignData.IndividualOneWay[oDesignData.SelectedItems[iJ]]++;
        oDesignData.IndividualOneWay[oDesignData.SelectedItems[iTemp]]++;
        oDesignData.Design[iSet][0] = oDesignData.SelectedItems[iJ];
        oDesignData.Design[iSet][1] = oDesignData.SelectedItems[iTemp];
        UpdateTwoWay(oDesignData,2,oDesignData.IndividualTwoWay, oDesignData.SelectedItems[iJ], oDesignData.SelectedItems[iTemp]);
      }

      // Holds (ItemCount-1)/2 interval lengths; interval 1, the cycle just built, is not among
      // them.
      int[] iIntervalOrder = new int[(ItemCount - 1) >> 1];			//interval order
      GetOrthogonalIntervalOrder(iIntervalOrder);
      int[] iOrthoOrder = new int[ItemCount];				//sequence factor
      GetOrthogonalOrder(iOrthoOrder);

      int iJ2 = 0;
      bool bFirstLoop = true;
      // When SetCount is an even multiple of ItemCount, the first interval of each sweep is
      // skipped.
      bool bOddSetAndItems = (SetCount % ItemCount == 0) && IsNumberEven(SetCount);
      while (iSet < SetCount)
      {
        iJ = 0;
        for (; iJ < ((ItemCount - 1) >> 1) && iSet < SetCount; iJ++)
        {
          if ((iJ == 0) && bOddSetAndItems)
          {
            continue;
          }
          int iIntervalOrderValue = iIntervalOrder[iJ];
          oDesignData.Selected.Clear();
          for (int iJ1 = 0; iJ1 < ItemCount && iSet < SetCount; iJ1++)
          {
            int iJTMP;
            if (iJ2 != 0 && iSet >= iJ2)
            {
              //make sure we haven't already created an individual h/b pair
              iJTMP = -1;
              int loc1 = iJ1;
              int half = ItemCount >> 1;
              if (loc1 >= half)
              {
                loc1 -= half;
              }
              for (int iLags1 = 0; iLags1 < half; iLags1++)
              {
                int loc2 = iOrthoOrder[iJ1 + iLags1] + iIntervalOrderValue;
                if (loc2 >= ItemCount)
                {
                  loc2 -= ItemCount;
                }

                if (iOrthoOrder[iJ1 + iLags1] == loc1 || loc2 == loc1)
                {
                  iJTMP = iLags1;
                  break;
                }
              }
              if (iJTMP == -1)
              {
                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, "Internal wck error - jtmp = -1");
              }
            }
            else
            {
              iJTMP = 0;
            }
            // Pairs the item at position p, taken from the orthogonal order, with the item at (p +
            // interval) mod ItemCount; with 5 items, p 4 and interval 3 wrap to position 2.
            int iTemp = oDesignData.SelectedItems[iOrthoOrder[iJ1 + iJTMP]];

            int iTMP2 = iOrthoOrder[iJ1 + iJTMP] + iIntervalOrderValue;
            if (iTMP2 >= ItemCount)
            {
              iTMP2 -= ItemCount;
            }
            int iItem2 = oDesignData.SelectedItems[iTMP2];

            // In the first sweep only, the first interval skips a pair if either item was already
            // used in that interval; later sweeps accept every pair.
            if (!((iJ == 0 && (oDesignData.Selected[iTemp] || oDesignData.Selected[iItem2])) && bFirstLoop))
            {
              oDesignData.Selected[iTemp] = true;
              oDesignData.Selected[iItem2] = true;

              oDesignData.IndividualOneWay[iTemp]++;
              oDesignData.IndividualOneWay[iItem2]++;

              oDesignData.Design[iSet][0] = iTemp;
              oDesignData.Design[iSet][1] = iItem2;

              UpdateTwoWay(oDesignData,2,oDesignData.IndividualTwoWay, iTemp, iItem2);
              ++iSet;
            }
          }
        }
        // All intervals are used but sets are still missing. An odd ItemCount may sweep the
        // intervals once more without the first-loop restriction; otherwise too many pairs were
        // requested. With ItemCount 2 there are no intervals, so asking for more than two sets
        // ends here.
        if (iJ == ((ItemCount - 1) >> 1) && iSet < SetCount)
        {
          if ((IsNumberEven(ItemCount) == false) && bFirstLoop)
          {
            bFirstLoop = false;
          }
          else
          {
            throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.RequestedPairsGreaterThanPossibilities, "Number of Pairs requested is greater than the number of possibilities!");
          }
        }
      }
      return;

    }

    /// <summary>
    /// produces a values for an interval ordering
    /// </summary>
    /// <param name="aiIntervalOrder">the output array that will contain the order of values</param>
    private void GetOrthogonalIntervalOrder(int[] aiIntervalOrder)
    {
      int[] iOrthoOrder = new int[ItemCount - 1];
      int iTemp2 = 0;

      GetOrthogonalOrder(iOrthoOrder);
      // Skips index 0 (value 0), keeps values below (ItemCount+1)/2 and shifts them up by one into
      // interval lengths of 2 and above. For 5 items the order is [0,2,1,3] and the result is
      // [3,2].
      for (int i = 1; i < ItemCount - 2; i++)
      {
        if (iOrthoOrder[i] < ((ItemCount + 1) >> 1))
          aiIntervalOrder[iTemp2++] = iOrthoOrder[i] + 1;
      }
      // Three items yield no value from the loop, so interval 2 is added directly.
      if (ItemCount == 3)
        aiIntervalOrder[iTemp2++] = 2;
      if (iTemp2 != ((ItemCount - 1) >> 1))
      {
        throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, "Internal error in GetOrthogonalIntervalOrder() wck 1");
      }

    }
    /// <summary>
    /// generates an ordering (permutation) of a series of numbers that are as orthogonal as possible
    /// </summary>
    /// <param name="aiOrder">the output array that will become "orthogonal" (max ((2^k) - n) magnitude for all k)</param>
    private void GetOrthogonalOrder(int[] aiOrder)
    {
      bool[] used = new bool[aiOrder.Length];
      int val = aiOrder.Length;
      int forExit = 1;

      // forExit becomes floor(log2(length)) + 1 rounds; for length 4 it is 3.
      while (val >> 1 > 0)
      {
        val >>= 1;
        forExit++;
      }
      int i = 0;
      aiOrder[i++] = 0;
      used[0] = true;
      int pow = 2;
      // Round k visits the odd multiples j of length/2^(k+1), computed as (j*length) >> (k+1)
      // because + binds tighter than >>, and adds each unused value. Length 4 gives 0, then 2,
      // then 1 and 3, so [0,2,1,3].
      for (int k = 0; k < forExit; ++k)
      {
        for (int j = 1; j < pow; j += 2)
        {
          int val2 = j * aiOrder.Length >> k + 1;
          if (!used[val2])
          {
            aiOrder[i++] = val2;
            used[val2] = true;
          }
        }
        pow <<= 1;
      }

      if (i != aiOrder.Length)
      {
        throw new MaxDiffDesignerException(MaxDiffDesignerExceptionDescription.GeneralError, "Internal error in GetOrthogonalOrder() wck 1");
      }
    }

    /// <summary>
    /// Greedily reorders the tie group of iTmpCnt slots starting at iCnt. For each slot, any later
    /// item whose AggregateTwoWay count with the current item is below the running minimum is
    /// swapped into the next slot, so consecutive items, which become cycle pairs, tend to be
    /// rarely paired ones. A group not at the start is widened one slot back so the item before it
    /// acts as a fixed anchor; swaps never touch that slot.
    /// </summary>
    private void SetKeyForImprovedTwoWay(MaxDiffDesignData oDesignData, int iTmpCnt, int iCnt)
    {
      if (iCnt != 0)
      {
        iCnt--;
        iTmpCnt++;
      }
      for (int i = 0; i < iTmpCnt - 1; i++)
      {
        int iJ1 = oDesignData.SelectedItems[i + iCnt];
        int iJ2 = oDesignData.SelectedItems[i + iCnt + 1];
        int iMinVal = oDesignData.AggregateTwoWay[iJ1][iJ2];
        for (int j = i + 2; j < iTmpCnt; j++)
        {
          iJ1 = oDesignData.SelectedItems[i + iCnt];
          iJ2 = oDesignData.SelectedItems[j + iCnt];
          int iTemp = oDesignData.AggregateTwoWay[iJ1][iJ2];
          if (iTemp < iMinVal)
          {
            iMinVal = iTemp;
            oDesignData.SelectedItems.Swap(i + iCnt + 1, j + iCnt);
          }
        }
      }
    }
  }
}
