/*
 * Holds one conjoint concept as a list with one entry per attribute. Each entry is either the
 * level index chosen for that attribute or one of two negative markers: -1 for hidden and -2 for
 * uninitialized. Save writes a version line followed by the entry array, and Load reads the same
 * layout back. The Handle methods shift or reset entries so they keep pointing at the same
 * attributes and levels after attributes or levels are inserted, removed or reordered.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A representation of a concept in conjuncation with a <see cref="CBCAttributes"/> object.
    /// The underlying data is simply a list of integers representing which level has been
    /// turned on for the attribute at that level's index. I.E.
    /// 
    /// Concept: brand{1} price{3} color{2} warranty{4} 
    /// 
    /// </summary>
    public class ConjointConcept : StorableModel<ConjointConcept>, IEquatable<ConjointConcept>
    {
        #region Constants

        private const int CurrentVersion = 1;

        /// <summary>
        /// Negative markers stored in place of a level index; Equals, Clone and the Handle methods
        /// tell them apart from levels by value.
        /// </summary>
        private const int Hidden = -1;
        private const int Uninitialized = -2;

        #endregion

        #region Constructors

        public ConjointConcept()
        {
            m_alLevelIndices = new List<int>();
        }

        #endregion

        #region Methods

        #region Persistent

        /// <summary>
        /// Reads the version line first. Version 1 is read directly with no conversion prompt, and
        /// any other version throws with the stream's current line number.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var iVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> load;

            var verify = true;

            if (iVersion == CurrentVersion)
            {
                load = ReadStudyFileCurrentVersion;
                verify = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (verify && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            load(studyFile);
        }

        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLineInt32Array(m_alLevelIndices.ToArray());
        }

        /// <summary>
        /// Appends the stored array to the current entries rather than replacing them, so loading
        /// into a new instance gives exactly the saved list.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            oStudyFile.Stream.ReadLineInt32Array(out var iIndices, out _);
            m_alLevelIndices.AddRange(iIndices);
        }

        #endregion

        #region Object Methods

        /// <summary>
        /// Gets or sets the raw entry, including the -1 and -2 markers; the index must be below
        /// Count.
        /// </summary>
        public int this[int lAttIndex]
        {
            get => m_alLevelIndices[lAttIndex];
            set => m_alLevelIndices[lAttIndex] = value;
        }

        public int Count => m_alLevelIndices.Count;

        /// <summary>
        /// The clone is first padded to Count uninitialized entries, so skipped uninitialized
        /// entries stay uninitialized in the copy. Hidden entries go through HideAttribute, and all
        /// others are copied by value.
        /// </summary>
        public override ConjointConcept Clone()
        {
            var oClone = new ConjointConcept();
            oClone.SetNumAttributes(Count);
            for (int i = 0; i < Count; i++)
            {
                if (IsUninitializedAttribute(i))
                {
                    continue;
                }
                if (IsHiddenAttribute(i))
                {
                    oClone.HideAttribute(i);
                }
                else
                {
                    oClone[i] = m_alLevelIndices[i];
                }
            }
            return oClone;
        }

        /// <summary>
        /// Concepts match when Count is equal and, for each attribute, both agree on being
        /// uninitialized, on being hidden and, if visible, on the level index. Because the markers
        /// are distinct values, this gives the same outcome as comparing entries one by one.
        /// </summary>
        public bool Equals(ConjointConcept oConcept)
        {
            if (Count != oConcept.Count)
            {
                return false;
            }

            for (int iAttribute = 0; iAttribute < Count; ++iAttribute)
            {
                if (IsUninitializedAttribute(iAttribute) != oConcept.IsUninitializedAttribute(iAttribute))
                {
                    return false;
                }

                if (IsUninitializedAttribute(iAttribute))
                {
                    continue;
                }

                if (IsHiddenAttribute(iAttribute) != oConcept.IsHiddenAttribute(iAttribute))
                {
                    return false;
                }

                if (!IsHiddenAttribute(iAttribute) &&
                    m_alLevelIndices[iAttribute] != oConcept[iAttribute])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The new attribute gets an uninitialized entry, and every later entry moves up one index.
        /// </summary>
        public void HandleInsertAtt(int lAttIndex)
        {
            m_alLevelIndices.Insert(lAttIndex, Uninitialized);
        }

        /// <summary>
        /// Shifts the selected level when a level is inserted at or below it. For example, selected
        /// 2 becomes 3 for an insert at 2 or at 0, but stays 2 for an insert at 3. A non-negative
        /// insert index leaves the -1 and -2 markers unchanged.
        /// </summary>
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            if (m_alLevelIndices[lAttIdx] >= lLevIdx)
            {
                m_alLevelIndices[lAttIdx] = m_alLevelIndices[lAttIdx] + 1;
            }
        }

        public void HandleRemoveAtt(int lAttIndex)
        {
            m_alLevelIndices.RemoveAt(lAttIndex);
        }

        /// <summary>
        /// If the removed level was the selected one, the attribute becomes uninitialized; a higher
        /// selection moves down one. For example, selected 3 with level 1 removed becomes 2.
        /// </summary>
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            if (m_alLevelIndices[lAttIdx] == lLevIdx)
            {
                m_alLevelIndices[lAttIdx] = Uninitialized;
            }
            else if (m_alLevelIndices[lAttIdx] > lLevIdx)
            {
                m_alLevelIndices[lAttIdx] = m_alLevelIndices[lAttIdx] - 1;
            }
        }

        /// <summary>
        /// Delegates to the list's MoveDown extension so the entry follows its attribute.
        /// </summary>
        public void HandleMoveAttDown(int lAttIdx)
        {
            m_alLevelIndices.MoveDown(lAttIdx);
        }

        public void HandleMoveAttUp(int lAttIdx)
        {
            m_alLevelIndices.MoveUp(lAttIdx);
        }

        /// <summary>
        /// Levels lLevIdx and lLevIdx + 1 trade places, so a selection on either follows it. With
        /// lLevIdx 1, selected 1 becomes 2 and selected 2 becomes 1; other values stay as they are.
        /// </summary>
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            if (m_alLevelIndices[lAttIdx] == lLevIdx)
            {
                m_alLevelIndices[lAttIdx] = lLevIdx + 1;
            }
            else if (m_alLevelIndices[lAttIdx] == lLevIdx + 1)
            {
                m_alLevelIndices[lAttIdx] = lLevIdx;
            }
        }

        /// <summary>
        /// Mirror of HandleMoveLevDown for lLevIdx and lLevIdx - 1. With lLevIdx 3, selected 3
        /// becomes 2 and selected 2 becomes 3.
        /// </summary>
        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            if (m_alLevelIndices[lAttIdx] == lLevIdx)
            {
                m_alLevelIndices[lAttIdx] = lLevIdx - 1;
            }
            else if (m_alLevelIndices[lAttIdx] == lLevIdx - 1)
            {
                m_alLevelIndices[lAttIdx] = lLevIdx;
            }
        }

        public void HideAttribute(int lAttIndex)
        {
            m_alLevelIndices[lAttIndex] = Hidden;
        }

        /// <summary>
        /// Stops at the first uninitialized entry; an empty concept returns false.
        /// </summary>
        public bool HasUninitializedAttributes()
        {
            bool hasUninitialized = false;
            for (int i = 0; i < m_alLevelIndices.Count; i++)
            {
                if (IsUninitializedAttribute(i))
                {
                    hasUninitialized = true;
                    break;
                }
            }
            return hasUninitialized;
        }

        /// <summary>
        /// An empty concept returns true, since no entry clears the flag.
        /// </summary>
        public bool IsCompletelyUninitialized()
        {
            bool allUninitialized = true;
            for (int i = 0; i < m_alLevelIndices.Count; i++)
            {
                if (!IsUninitializedAttribute(i))
                {
                    allUninitialized = false;
                    break;
                }
            }
            return allUninitialized;
        }

        public bool IsHiddenAttribute(int lAttIndex)
        {
            return m_alLevelIndices[lAttIndex] == Hidden;
        }

        public bool IsUninitializedAttribute(int lAttIndex)
        {
            return m_alLevelIndices[lAttIndex] == Uninitialized;
        }

        /// <summary>
        /// Compares the raw entry, so passing -1 or -2 as the level tests for the hidden or
        /// uninitialized marker.
        /// </summary>
        public bool IsLevelUsed(int lAttIdx, int lLevIdx)
        {
            return m_alLevelIndices[lAttIdx] == lLevIdx;
        }

        /// <summary>
        /// Uninitializes all hidden attributes.
        /// </summary>
        public void UninitializeHiddenAttributes()
        {
            for (int i = 0; i < m_alLevelIndices.Count; i++)
            {
                if (IsHiddenAttribute(i))
                {
                    m_alLevelIndices[i] = Uninitialized;
                }
            }
        }

        /// <summary>
        /// Pads with uninitialized entries or trims from the end, leaving entries at lower indices
        /// unchanged.
        /// </summary>
        public void SetNumAttributes(int lNumIndices)
        {
            while (m_alLevelIndices.Count < lNumIndices)
            {
                m_alLevelIndices.Add(Uninitialized);
            }
            while (m_alLevelIndices.Count > lNumIndices)
            {
                m_alLevelIndices.RemoveAt(m_alLevelIndices.Count - 1);
            }
        }

        public void UninitializeAttribute(int lAttIndex)
        {
            m_alLevelIndices[lAttIndex] = Uninitialized;
        }

        #endregion
        #endregion

        #region Members

        /// <summary>
        /// One entry per attribute position; every member reads or writes the concept through this
        /// list.
        /// </summary>
        private readonly List<int> m_alLevelIndices;

        #endregion
    }
}
