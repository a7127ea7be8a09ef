/*
 * Keeps strings keyed by integer positions in ascending key order and renumbers the keys when
 * positions are inserted, deleted or swapped, so each string stays with its item. SaveAsTextBlocks
 * writes a StudyFile stream as a count followed by key and text-block pairs, and LoadAsTextBlocks
 * reads that same layout back. GetNext walks a key snapshot taken by InitializeIterator, separate
 * from the live dictionary.
 */
using BRASATEC.ZaldeVia.Modules;

using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class IndexStringDictionary
    {
        private SortedDictionary<int, string> m_dict;

        /// <summary>
        /// Null until InitializeIterator runs, so GetNext needs that call first. Later changes to
        /// the dictionary do not update the snapshot, and a key removed since then makes GetNext
        /// throw.
        /// </summary>
        private int[] m_indicesIterator = null;
        private int m_iterator = 0;

        public int Count => m_dict.Count;

        // Index HAS to be unique
        public void Add(int lIndexKey, string strData) { m_dict.Add(lIndexKey, strData); }

        /// <summary>
        /// Copies every pair into a fresh instance; the iterator snapshot and position are not
        /// copied.
        /// </summary>
        public IndexStringDictionary Clone()
        {
            var clone = new IndexStringDictionary();

            foreach (var pair in this.m_dict)
            {
                clone.m_dict.Add(pair.Key, pair.Value);
            }

            return clone;
        }

        public bool Exists(int lIndex) { return m_dict.ContainsKey(lIndex); }
        /// <summary>
        /// Returns false once the snapshot is used up; otherwise it outputs the next key with its
        /// current text and advances.
        /// </summary>
        public bool GetNext(ref int lIndex, ref string strData)
        {
            if (m_iterator >= m_indicesIterator.Length)
                return false;

            lIndex = m_indicesIterator[m_iterator];
            strData = m_dict[m_indicesIterator[m_iterator]];
            m_iterator++;
            return true;
        }

        /// <summary>
        /// Keys at or above lInsertIndex move up by lNumIndices, highest key first. For example,
        /// keys 1, 3, 4 with 2 indices inserted at 3: 4 becomes 6, then 3 becomes 5, giving 1, 5,
        /// 6.
        /// </summary>
        public void HandleAddIndices(int lInsertIndex, int lNumIndices)
        {
            // Must be in reverse order so that shifted keys do not collide
            int[] indices = new int[m_dict.Count];
            m_dict.Keys.CopyTo(indices, 0);

            for (int i = indices.Length - 1; i >= 0; i--)
            {
                int lKeyIndex = indices[i];
                if (lKeyIndex >= lInsertIndex)
                {
                    setKey(lKeyIndex, lKeyIndex + lNumIndices);
                }
            }
        }

        /// <summary>
        /// Expects oIndices ascending and distinct. It removes those keys, then, for each deleted
        /// index from the largest down, moves every higher key down by one. For keys 0 to 4 with 1
        /// and 3 deleted, this gives 0,2,4, then 0,2,3, then 0,1,2.
        /// </summary>
        public void HandleDeleteIndices(IList<int> oIndices)
        {
            foreach (var oIndex in oIndices)
            {
                m_dict.Remove(oIndex);
            }

            // Reorganize indices
            for (int i = oIndices.Count - 1; i >= 0; i--)
            {
                int lAfterDeleteIndex = oIndices[i];

                var newDictionary = new SortedDictionary<int, string>();
                foreach (var oPair in this.m_dict)
                {
                    if (oPair.Key > lAfterDeleteIndex)
                    {
                        newDictionary.Add(oPair.Key - 1, oPair.Value);
                    }
                    else
                    {
                        newDictionary.Add(oPair.Key, oPair.Value);
                    }
                }

                this.m_dict = newDictionary;
            }
        }

        /// <summary>
        /// Moves each listed key to key + 1 and swaps with any occupant, working from the end of
        /// the list so an ascending block keeps its order. For example, 2:A, 3:B, 4:C with [2, 3]
        /// becomes 2:C, 3:A, 4:B.
        /// </summary>
        public void HandleMoveIndicesDown(IList<int> oIndices)
        {
            for (int i = oIndices.Count - 1; i >= 0; i--)
            {
                int lKeyIndex = oIndices[i];
                HandleMoveIndices(lKeyIndex, lKeyIndex + 1);
            }
        }

        /// <summary>
        /// Moves each listed key to key - 1 from the start of the list; [3, 4] applied to 2:C, 3:A,
        /// 4:B gives back 2:A, 3:B, 4:C.
        /// </summary>
        public void HandleMoveIndicesUp(IList<int> oIndices)
        {
            for (int i = 0; i < oIndices.Count; i++)
            {
                int lKeyIndex = oIndices[i];
                HandleMoveIndices(lKeyIndex, lKeyIndex - 1);
            }
        }

        /// <summary>
        /// Does nothing if lKeyIndex is absent and simply renames it if lNewIndex is free.
        /// Otherwise it swaps the two texts through int.MinValue as a temporary key, so that value
        /// must never be a real key.
        /// </summary>
        private void HandleMoveIndices(int lKeyIndex, int lNewIndex)
        {
            if (m_dict.ContainsKey(lKeyIndex))
            {
                if (m_dict.ContainsKey(lNewIndex))
                {
                    setKey(lKeyIndex, int.MinValue);
                    if (m_dict.ContainsKey(lNewIndex))
                    {
                        setKey(lNewIndex, lKeyIndex);
                    }

                    setKey(int.MinValue, lNewIndex);
                }
                else
                {
                    setKey(lKeyIndex, lNewIndex);
                }
            }
        }

        /// <summary>
        /// Both branches snapshot the keys and reset the position; any order other than ASCENDING
        /// yields descending keys by negating the comparison.
        /// </summary>
        public void InitializeIterator(ESortOrder.Enum enumSortOrder)
        {
            if (enumSortOrder == ESortOrder.Enum.ASCENDING)
            {
                this.m_indicesIterator = new int[m_dict.Count];
                m_dict.Keys.CopyTo(this.m_indicesIterator, 0);

                m_iterator = 0;
            }
            else
            {
                this.m_indicesIterator = new int[m_dict.Count];
                m_dict.Keys.CopyTo(this.m_indicesIterator, 0);

                m_iterator = 0;

                // Sort this array by descending order
                System.Array.Sort(this.m_indicesIterator, delegate (int x, int y) {
                    return -x.CompareTo(y);
                });
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an absent index.
        /// </summary>
        public string this[int lIndex] => m_dict[lIndex];

        /// <summary>
        /// Clears the contents, then reads count entries, each a key line followed by a text block.
        /// A duplicate key throws, and a count of 0 or less reads nothing. The iterator snapshot is
        /// not reset.
        /// </summary>
        public void LoadAsTextBlocks(StudyFile oStudyFile)
        {
            int lKeyIndex = 0;
            m_dict.Clear();

            int count = oStudyFile.Stream.ReadLineInt32();
            for (int i = 0; i <= count - 1; i++)
            {
                lKeyIndex = oStudyFile.Stream.ReadLineInt32();
                m_dict.Add(lKeyIndex, oStudyFile.Stream.ReadTextBlock());
            }
        }

        public void RemoveAll()
        {
            m_dict.Clear();
        }

        /// <summary>
        /// Writes the layout LoadAsTextBlocks reads, with entries in ascending key order.
        /// </summary>
        public void SaveAsTextBlocks(StudyFile oStudyFile)
        {
            oStudyFile.Stream.WriteLine(m_dict.Count);
            foreach (var oPair in this.m_dict)
            {
                oStudyFile.Stream.WriteLine(oPair.Key);
                oStudyFile.Stream.WriteTextBlock(oPair.Value);
            }
        }

        /// <summary>
        /// oldKey must exist and NewKey must be free, or the dictionary calls throw.
        /// </summary>
        private void setKey(int oldKey, int NewKey)
        {
            string strData = m_dict[oldKey];
            m_dict.Remove(oldKey);
            m_dict.Add(NewKey, strData);
        }


        public IndexStringDictionary() : base()
        {
            m_dict = new SortedDictionary<int, string>();
        }
    }


}
