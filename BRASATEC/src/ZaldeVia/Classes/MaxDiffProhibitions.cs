using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Stores a list of prohibitions for a MAXDIFF question.
    /// </summary>
    [Serializable]
    public class MaxDiffProhibitions : StorableModel<MaxDiffProhibitions>, IEquatable<MaxDiffProhibitions>
    {
        private const int CurrentVersion = 1;

        /// <summary>
        /// Row 0 holds the smaller item and row 1 the larger of each pair, and Add keeps the pairs
        /// sorted by that order; only the first Count columns are in use, and the rest is spare
        /// capacity.
        /// </summary>
        private int[,] m_aalPairs;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffProhibitions"/> class.
        /// </summary>
        public MaxDiffProhibitions()
        {
            // Starts with no pairs and a one-column array, so Add can read the array's upper bound
            // without a null check.
            RemoveAll();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffProhibitions"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public MaxDiffProhibitions(SerializationInfo info, StreamingContext context)
        {
            // The array read back may be longer than Count, because Add can double its size.
            Count = info.GetInt32("Count");
            m_aalPairs = (int[,])info.GetValue("m_aalPairs", typeof(int[,]));
        }

        /// <summary>
        /// Loads the specified study file.
        /// </summary>
        /// <param name="studyFile">The study file.</param>
        /// <exception cref="System.Exception">Invalid study file version on line {line}.
        /// or
        /// Invalid MaxDiff prohibition on line {line}</exception>
        public override void Load(StudyFile studyFile)
        {
            int version = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> action;
            // Only CurrentVersion is accepted and it clears this flag, so the conversion prompt
            // below is reached only once a case for an older version is added.
            bool converting = true;
            switch (version)
            {
                case CurrentVersion:
                    action = ReadStudyFileCurrentVersion;
                    converting = false;
                    break;
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (converting)
            {
                if (!studyFile.ShouldConvert())
                {
                    throw new StudyConversionCancelException("The study load has been canceled.");
                }
            }
            action(studyFile);
        }

        /// <summary>
        /// Saves the specified study file.
        /// </summary>
        /// <param name="studyFile">The study file.</param>
        public override void Save(StudyFile studyFile)
        {
            // One two-element buffer is reused, so each pair is written as a line of two integers,
            // which is the form ReadStudyFileCurrentVersion checks for.
            int[] aalPair = new int[2];

            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Count);
            for (int i = 0; i < Count; i++)
            {
                aalPair[0] = m_aalPairs[0, i];
                aalPair[1] = m_aalPairs[1, i];
                studyFile.Stream.WriteLineInt32Array(aalPair);
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            int lCount = oStudyFile.Stream.ReadLineInt32();
            // Sizing first avoids repeated doubling during Add; Count stays zero because SetSize
            // does not change it.
            SetSize(lCount);
            for (int i = 0; i < lCount; i++)
            {
                int[] aalPair;
                int lPairs;

                oStudyFile.Stream.ReadLineInt32Array(out aalPair, out lPairs);
                if (lPairs != 2)
                {
                    throw new Exception("Invalid MaxDiff prohibition on line " + oStudyFile.Stream.Line);
                }
                // Adding through Add sorts the pairs and drops duplicates, so a file holding the
                // same pair twice loads with a smaller Count.
                Add(aalPair[0], aalPair[1]);
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; private set; }

        /// <summary>
        /// Adds the specified l item1.
        /// </summary>
        /// <param name="lItem1">The l item1.</param>
        /// <param name="lItem2">The l item2.</param>
        /// <param name="bDuplicate">if set to <c>true</c> [b duplicate].</param>
        public void Add(int lItem1, int lItem2, out bool bDuplicate)
        {
            int lItemA;
            int lItemB;
            int lInsertIdx;
            int lX;
    
            bDuplicate = false;
    
            // Storing the pair in order makes (3,1) and (1,3) the same prohibition, so duplicate
            // detection and Equals work on stored values alone.
            if (lItem1 < lItem2)
            {
                lItemA = lItem1;
                lItemB = lItem2;
            }
            else
            {
                lItemA = lItem2;
                lItemB = lItem1;
            }
    
            // When no larger pair is found, the new pair goes at the end; for example, adding
            // (2,5) to [(1,4),(2,7)] stops at index 1 and gives [(1,4),(2,5),(2,7)].
            lInsertIdx = Count;
            for (lX = 0; lX < Count; lX++)
            {
                if (m_aalPairs[0, lX] == lItemA)
                {
                    if (m_aalPairs[1, lX] == lItemB)
                    {
                        bDuplicate = true;
                        return;
                    }
                    else if (m_aalPairs[1, lX] > lItemB)
                    {
                        lInsertIdx = lX;
                        break;
                    }
                    continue;
                }
                else if (m_aalPairs[0, lX] > lItemA)
                {
                    lInsertIdx = lX;
                    break;
                }
            }
    
            Count++;
            // Count has already been increased, so the new last index is Count-1; when it passes
            // the last column, the capacity doubles, for example from 4 to 10 when Count reaches
            // 5.
            if (Count - 1 > m_aalPairs.GetUpperBound(1))
            {
                SetSize(Count * 2);
            }
    
            // Pairs shift right from the end back to the insert point so that none is overwritten
            // before it has been moved.
            for (lX = Count - 1; lX >= lInsertIdx + 1; lX--)
            {
                m_aalPairs[0, lX] = m_aalPairs[0, lX - 1];
                m_aalPairs[1, lX] = m_aalPairs[1, lX - 1];
            }
            m_aalPairs[0, lInsertIdx] = lItemA;
            m_aalPairs[1, lInsertIdx] = lItemB;
        }

        /// <summary>
        /// Adds the specified l item1.
        /// </summary>
        /// <param name="lItem1">The l item1.</param>
        /// <param name="lItem2">The l item2.</param>
        public void Add(int lItem1, int lItem2)
        {
            bool oDuplicate;
            Add(lItem1, lItem2, out oDuplicate);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override MaxDiffProhibitions Clone()
        {
            MaxDiffProhibitions oNew = new MaxDiffProhibitions();

            oNew.SetSize(Count);
            for (int i = 0; i < Count; i++)
            {
                // Pairs are copied through Add, which keeps the same sorted order, so the copy
                // compares equal under Equals.
                oNew.Add(m_aalPairs[0, i], m_aalPairs[1, i]);
            }
            return oNew;
        }

        /// <summary>
        /// Equals (IEquatable member)
        /// </summary>
        /// <param name="oProhibitions">the prohibitions being compared to this instance</param>
        /// <returns></returns>
        public bool Equals(MaxDiffProhibitions oProhibitions)
        {
            int lItem1;
            int lItem2;

            // The comparison is by position, which is correct only because both lists keep pairs
            // in sorted order; a null argument throws here.
            if (oProhibitions.Count != Count)
            {
                return false;
            }

            for (int i = 0; i < Count; i++)
            {
                oProhibitions.GetProhibition(i, out lItem1, out lItem2);
                if (lItem1 != m_aalPairs[0, i])
                {
                    return false;
                }
                if (lItem2 != m_aalPairs[1, i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the items prohibited with.
        /// </summary>
        /// <param name="iItem">The i item.</param>
        /// <returns></returns>
        public IEnumerable<int> GetItemsProhibitedWith(int iItem)
        {
            List<int> prohibitedWith = new List<int>();

            for (int i = 0; i < Count; i++)
            {
                if (m_aalPairs[0, i] == iItem)
                {
                    prohibitedWith.Add(m_aalPairs[1,i]);
                }
                else if (m_aalPairs[1, i] == iItem)
                {
                    prohibitedWith.Add(m_aalPairs[0,i]);
                }
            }

            return prohibitedWith;
        }

        /// <summary>
        /// Gets the prohibition.
        /// </summary>
        /// <param name="lIndex">The l index.</param>
        /// <param name="lItem1">The l item1.</param>
        /// <param name="lItem2">The l item2.</param>
        /// <returns></returns>
        public object[] GetProhibition(int lIndex, out int lItem1, out int lItem2)
        {
            lItem1 = m_aalPairs[0,lIndex];
            lItem2 = m_aalPairs[1,lIndex];
            // The items are returned only through the out parameters, and the return value is
            // always null.
            return null;
        }

        /// <summary>
        /// Handles the add items.
        /// </summary>
        /// <param name="lInsertIdx">Index of the l insert.</param>
        /// <param name="lNumItems">The l number items.</param>
        public void HandleAddItems(int lInsertIdx, int lNumItems)
        {
            for(int i=0; i<Count; i++)
            {
                // Each item index at or after the insert point moves up by lNumItems; for example,
                // inserting 2 items at index 3 turns pair (1,4) into (1,6). Order stays sorted
                // because both items in a pair shift by the same amount or only the larger one
                // does.
                if (m_aalPairs[0, i] >= lInsertIdx)
                {
                    m_aalPairs[0, i] += lNumItems;
                }
                if (m_aalPairs[1, i] >= lInsertIdx)
                {
                    m_aalPairs[1, i] += lNumItems;
                }
            }
        }

        /// <summary>
        /// Handles the delete item.
        /// </summary>
        /// <param name="lItem">The l item.</param>
        public void HandleDeleteItem(int lItem)
        {
            // This walks backwards because Remove moves later pairs left, so going forward would
            // skip the pair shifted into position i.
            for(int i=(Count - 1); i >= 0; i--)
            {
                bool bRemoved = false;

                // Because the first item is always the smaller one, a second item that equals
                // lItem can only be reached once the first item is below it, and indexes above it
                // are lowered to close the gap.
                if (m_aalPairs[0, i] > lItem)
                {
                    m_aalPairs[0, i]--;
                }
                else if (m_aalPairs[0, i] == lItem)
                {
                    // Remove searches by value, and this pair has not yet been renumbered, so it
                    // is found at index i.
                    Remove(m_aalPairs[0, i], m_aalPairs[1, i]);
                    bRemoved = true;
                }
                if (!bRemoved)
                {
                    if (m_aalPairs[1, i] > lItem)
                    {
                        m_aalPairs[1, i]--;
                    }
                    else if (m_aalPairs[1, i] == lItem)
                    {
                        Remove(m_aalPairs[0, i], m_aalPairs[1, i]);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the move item down.
        /// </summary>
        /// <param name="lItem">The l item.</param>
        public void HandleMoveItemDown(int lItem)
        {
            // This swaps the item's index with its neighbour in every pair.
            Flip(lItem, lItem + 1);
        }

        /// <summary>
        /// Handles the move item up.
        /// </summary>
        /// <param name="lItem">The l item.</param>
        public void HandleMoveItemUp(int lItem)
        {
            Flip(lItem, lItem - 1);
        }

        /// <summary>
        /// Determines whether [has prohibited items] [the specified l item].
        /// </summary>
        /// <param name="lItem">The l item.</param>
        /// <returns>
        ///   <c>true</c> if [has prohibited items] [the specified l item]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasProhibitedItems(int lItem)
        {
            bool bFound = false;
            for (int i = 0; i < Count; i++)
            {
                if (m_aalPairs[0, i] == lItem)
                {
                    bFound = true;
                    break;
                }
                if (m_aalPairs[1, i] == lItem)
                {
                    bFound = true;
                    break;
                }
            }

            return bFound;
        }

        /// <summary>
        /// Removes the specified l item1.
        /// </summary>
        /// <param name="lItem1">The l item1.</param>
        /// <param name="lItem2">The l item2.</param>
        public void Remove(int lItem1, int lItem2)
        {
            for(int i = 0; i < Count; i++)
            {
                if ((m_aalPairs[0, i] == lItem1 && m_aalPairs[1, i] == lItem2) ||
                    (m_aalPairs[0, i] == lItem2 && m_aalPairs[1, i] == lItem1))
                {
                    for (int j = i + 1; j < Count; j++)
                    {
                        m_aalPairs[0, j-1] = m_aalPairs[0, j];
                        m_aalPairs[1, j-1] = m_aalPairs[1, j];
                    }
                    Count--;
                    return;
                }
            }
        }

        /// <summary>
        /// Removes all.
        /// </summary>
        public void RemoveAll()
        {
            Count = 0;
            // Capacity is set back to one column, not zero, so SetSize and Add always have a valid
            // upper bound to work with.
            m_aalPairs = new int[2,1];
        }

        /// <summary>
        /// Sets the size.
        /// </summary>
        /// <param name="lSize">The l size.</param>
        public void SetSize(int lSize)
        {
            int i;
            int j;
            int[,] aalPairs;
    
            // The old contents are copied into the new array by their full bounds, so lSize must
            // be at least the current array length; a smaller size would cause the copy to index
            // out of range.
            if (lSize > 0)
            {
                aalPairs = new int[2,lSize];
                for (i = 0; i <= m_aalPairs.GetUpperBound(0); i++)
                {
                    for (j = 0; j <= m_aalPairs.GetUpperBound(1); j++)
                    {
                        aalPairs[i,j] = m_aalPairs[i,j];
                    }
                }
                m_aalPairs = aalPairs;
            }
            else
            {
                // A size of zero or below clears every pair as well as resetting capacity.
                RemoveAll();
            }
        }

        /// <summary>
        /// called by Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Count", Count);
            info.AddValue("m_aalPairs", m_aalPairs);
        }

        /// <summary>
        /// This swaps two item indexes in every pair. A pair can then have its smaller item in row
        /// 1, or fall out of order in the list, so it is rebuilt below.
        /// </summary>
        private void Flip(int lItem1, int lItem2)
        {
            bool bChanged = false;

            for (int i = 0; i < Count; i++)
            {
                if (m_aalPairs[0, i] == lItem1)
                {
                    m_aalPairs[0, i] = lItem2;
                    bChanged = true;
                }
                else if (m_aalPairs[0, i] == lItem2)
                {
                    m_aalPairs[0, i] = lItem1;
                    bChanged = true;
                }

                if (m_aalPairs[1, i] == lItem1)
                {
                    m_aalPairs[1, i] = lItem2;
                    bChanged = true;
                }
                else if (m_aalPairs[1, i] == lItem2)
                {
                    m_aalPairs[1, i] = lItem1;
                    bChanged = true;
                }
            }

            if (bChanged)
            {
                // The pairs are re-added from a copy through Add, which re-orders each pair and
                // re-sorts the list so that later Add, Equals and Save calls stay consistent.
                MaxDiffProhibitions oCopy = Clone();
                RemoveAll();
                for (int i = 0; i < oCopy.Count; i++)
                {
                    oCopy.GetProhibition(i, out lItem1, out lItem2);
                    Add(lItem1, lItem2);
                }
            }
        }
    }
}
