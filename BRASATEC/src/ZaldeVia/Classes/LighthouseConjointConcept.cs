/*
 * Holds one conjoint concept as a list of integers, one per attribute position, where a
 * non-negative entry is the shown level's index, -1 marks the attribute hidden and -2 marks it
 * uninitialized. The Handle methods keep those indexes pointing at the same levels when the
 * design's attributes or levels are inserted, removed or reordered. Persistence writes a version
 * line followed by one integer-array line.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LighthouseConjointConcept : List<int>, ICloneable<LighthouseConjointConcept>, ICloneable, IEquatable<LighthouseConjointConcept>, IPersistProjectData
    {
        private const int Hidden = -1;
        private const int Uninitialized = -2;
        private const int CurrentFileVersion = 1;

        public LighthouseConjointConcept()
        {
        }

        public void HandleInsertAtt(int lAttIndex)
        {
            // We want to place Uninitialized, rather than Hidden, so truly parallel designs (e.g. paired comparison) are generated correctly
            // if a new attribute is added to the list.
            Insert(lAttIndex, Uninitialized);
        }

        /// <summary>
        /// Levels at or after the inserted index shift up by one. With entry 2 and an insert at 1,
        /// the entry becomes 3. Entry 0 and the negative markers are unchanged.
        /// </summary>
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            if (this[lAttIdx] >= lLevIdx)
                this[lAttIdx]++;
        }
        public void HandleRemoveAtt(int lAttIndex)
        {
            RemoveAt(lAttIndex);
        }

        /// <summary>
        /// Removing the shown level leaves the attribute uninitialized, and higher levels shift
        /// down. With entry 3 and removal of level 1, the entry becomes 2.
        /// </summary>
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            if (this[lAttIdx] == lLevIdx)
                this[lAttIdx] = Uninitialized;
            else if (this[lAttIdx] > lLevIdx)
                this[lAttIdx]--;
        }

        public void HandleMoveAttDown(int lAttIdx)
        {
            this.MoveDown(lAttIdx);
        }

        public void HandleMoveAttUp(int lAttIdx)
        {
            this.MoveUp(lAttIdx);
        }

        /// <summary>
        /// The entry follows whichever level moved. With lLevIdx 2, entry 2 becomes 3 and entry 3
        /// becomes 2; other entries are unchanged.
        /// </summary>
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            if (this[lAttIdx] == lLevIdx)
                this[lAttIdx] = lLevIdx + 1;
            else if (this[lAttIdx] == lLevIdx + 1)
                this[lAttIdx] = lLevIdx;
        }

        /// <summary>
        /// Mirror of HandleMoveLevDown: with lLevIdx 2, entry 2 becomes 1 and entry 1 becomes 2.
        /// </summary>
        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            if (this[lAttIdx] == lLevIdx)
                this[lAttIdx] = lLevIdx - 1;
            else if (this[lAttIdx] == lLevIdx - 1)
                this[lAttIdx] = lLevIdx;
        }

        public void HideAttribute(int lAttIndex)
        {
            this[lAttIndex] = Hidden; // -1 = Hidden
        }
        /// <summary>
        /// Stops at the first uninitialized entry; an empty concept gives false.
        /// </summary>
        public bool HasUninitializedAttributes()
        {
            bool lbResult = false;
            for (int lnA = 0; lnA < Count; lnA++)
            {
                if (IsUninitializedAttribute(lnA))
                {
                    lbResult = true;
                    break;
                }
            }
            return lbResult;
        }

        /// <summary>
        /// An empty concept gives true. Any hidden or level entry makes the result false.
        /// </summary>
        public bool IsCompletelyUninitialized()
        {
            bool lbResult = true;
            for (int lnA = 0; lnA < Count; lnA++)
            {
                if (IsUninitializedAttribute(lnA) == false)
                {
                    lbResult = false;
                    break;
                }
            }
            return lbResult;
        }
        public bool IsHiddenAttribute(int lAttIndex)
        {
            return this[lAttIndex] == Hidden;
        }

        public bool IsUninitializedAttribute(int lAttIndex)
        {
            return this[lAttIndex] == Uninitialized; // -2 = Uninitialized
        }

        public bool IsLevelUsed(int lAttIdx, int lLevIdx)
        {
            return this[lAttIdx] == lLevIdx;
        }

        public void UninitializeHiddenAttributes()
        {
            for (int j = 0; j < Count; j++)
                if (IsHiddenAttribute(j))
                    this[j] = Uninitialized; // -2 = Uninitialized
        }

        /// <summary>
        /// Grows by appending uninitialized entries, or shrinks by dropping entries from the end;
        /// entries within the new count keep their values.
        /// </summary>
        public void SetNumAttributes(int lNumIndices)
        {
            while (Count < lNumIndices)
                Add(Uninitialized);

            while (Count > lNumIndices)
                RemoveAt(Count - 1);
        }

        public void UninitializeAttribute(int lAttIndex)
        {
            this[lAttIndex] = Uninitialized;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies the integers into a new list, so later edits to either concept don't affect the
        /// other.
        /// </summary>
        public LighthouseConjointConcept Clone()
        {
            LighthouseConjointConcept lConcept = new LighthouseConjointConcept();
            lConcept.AddRange(this);
            return lConcept;
        }

        /// <summary>
        /// Equal only when both count and every entry match in the same order.
        /// </summary>
        public bool Equals(LighthouseConjointConcept concept)
        {
            bool result = true;
            if (Count != concept.Count)
                result = false;
            else
                for (int j = 0; j < Count; j++)
                    if (this[j] != concept[j])
                    {
                        result = false;
                        break;
                    }
            return result;
        }

        /// <summary>
        /// Reads the version, then appends the stored array to whatever the list already holds;
        /// LighthouseConjointTask.Load passes a fresh instance each time.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int lVersion = reader.ReadLineInt32();
            if (lVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (lVersion)
            {
                case CurrentFileVersion: /* Version 1 */
                    // No conversion
                    Action loadCurrentVersion = () =>
                    {
                        AddRange(reader.ReadLineInt32Array());
                    };
                    loadCurrentVersion();
                    break;

                default:
                    // Any version other than 1, including a newer one, is rejected.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the same two lines that Load reads back.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLineInt32Array(this.ToArray());
        }
    }
}
