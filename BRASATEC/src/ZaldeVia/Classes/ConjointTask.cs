/*
 * Holds the ordered concepts of one conjoint task and passes each attribute or level edit on to
 * every concept in turn. Load reads a version number first, then the concept count and each
 * concept's own data in that version's layout. Save writes only the current layout, so a version 1
 * study is stored as version 2 once it is saved. Clone, Equals and the query methods all work
 * concept by concept in list order. The concept list is created once in the constructor, and after
 * that only its contents change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// An abstract representation of a conjoint task.
    /// </summary>
    public class ConjointTask : StorableModel<ConjointTask>, IEquatable<ConjointTask>
    {
        #region Constants

        /// <summary>
        /// Save writes this number first; Load throws for any value other than 1 or this one.
        /// </summary>
        private const int CurrentVersion = 2;

        #endregion

        #region Constructors

        public ConjointTask()
        {
            m_aoConjointConcepts = new List<ConjointConcept>();
        }

        #endregion

        #region Methods

        #region Persistable

        /// <summary>
        /// Only version 1 needs conversion. If the study file declines it,
        /// StudyConversionCancelException is thrown before any concept is read, so the task keeps
        /// its current concepts.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var iVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile, IProjectConversion> load = null;

            var verify = true;

            if (iVersion == CurrentVersion)
            {
                load = ReadStudyFileCurrentVersion;
                verify = false;
            }
            else if (iVersion == 1)
            {
                // The lambda drops the concept string that ReadStudyFileVersion1 returns, because
                // an Action has no result.
                load = (sf, pc) => ReadStudyFileVersion1(sf, pc);
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (verify && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // A version 2 file reaches this point without ShouldConvert being asked, because
            // verify was cleared above.
            load(studyFile, projectConversion);
        }

        /// <summary>
        /// The layout is a version line, then a concept count line, then each concept's own data;
        /// ReadStudyFileCurrentVersion reads them back in that order.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(m_aoConjointConcepts.Count);
            foreach (var concept in m_aoConjointConcepts)
            {
                concept.Save(studyFile);
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            var iNumConjointConcepts = oStudyFile.Stream.ReadLineInt32();
            // Clearing first makes the list match the file exactly. For example, a task holding 4
            // concepts that loads a file with 2 ends with 2.
            m_aoConjointConcepts.Clear();
            for (var i = 0; i < iNumConjointConcepts; ++i)
            {
                m_aoConjointConcepts.Add(new ConjointConcept());
                m_aoConjointConcepts[i].Load(oStudyFile, projectConversion);
            }
        }

        #endregion

        #region Object Methods

        public ConjointConcept this[int lIndex]
        {
            get => m_aoConjointConcepts[lIndex];
            set => m_aoConjointConcepts[lIndex] = value;
        }

        /// <summary>
        /// SetNumConjointConcepts first fills the clone with Count placeholder concepts of zero
        /// attributes. Each placeholder is then replaced by a clone of the concept at the same
        /// index, so the copy keeps the count and order.
        /// </summary>
        public override ConjointTask Clone()
        {
            var oClone = new ConjointTask();
            oClone.SetNumConjointConcepts(Count, 0);
            for (var i = 0; i < Count; i++)
            {
                oClone[i] = m_aoConjointConcepts[i].Clone();
            }
            return oClone;
        }

        /// <summary>
        /// Two tasks are equal only when they have the same number of concepts and the concepts at
        /// each index are equal. The loop stops at the first mismatch, and two empty tasks compare
        /// equal.
        /// </summary>
        public bool Equals(ConjointTask oTask)
        {
            if (Count != oTask.Count)
            {
                return false;
            }

            var bEverythingMatched = true;
            for (var i = 0; i < Count && bEverythingMatched; ++i)
            {
                bEverythingMatched = m_aoConjointConcepts[i].Equals(oTask[i]);
            }

            return bEverythingMatched;
        }

        public int Count => m_aoConjointConcepts.Count;

        /// <summary>
        /// Each Handle method passes the same attribute and level indexes to every concept, which
        /// keeps all concepts in step with one shared attribute layout.
        /// </summary>
        public void HandleInsertAtt(int lAttIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleInsertAtt(lAttIdx);
            }
        }

        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleInsertLev(lAttIdx, lLevIdx);
            }
        }

        public void HandleRemoveAtt(int lAttIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleRemoveAtt(lAttIdx);
            }
        }

        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleRemoveLev(lAttIdx, lLevIdx);
            }
        }

        public void HandleMoveAttDown(int lAttIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleMoveAttDown(lAttIdx);
            }
        }

        public void HandleMoveAttUp(int lAttIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleMoveAttUp(lAttIdx);
            }
        }

        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleMoveLevDown(lAttIdx, lLevIdx);
            }
        }

        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            for (var i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].HandleMoveLevUp(lAttIdx, lLevIdx);
            }
        }

        /// <summary>
        /// Returns true if any attribute has a hidden attribute across at least at least one concept
        /// along with a shown attribute across another concept.
        /// </summary>
        /// <returns>True if there are any attributes with partially hidden values.</returns>
        public bool HasPartiallyHiddenAttributesAcrossConcepts()
        {
            // Every concept is taken to have as many attributes as the first one.
            if (Count > 0)
            {
                var iNumAttributes = m_aoConjointConcepts[0].Count;

                for (int i = 0; i < iNumAttributes; ++i)
                {
                    var isHidden = false;
                    // Uninitialized counts as not hidden, so only one concept hiding an attribute
                    // that another shows or leaves empty returns true.
                    if (!m_aoConjointConcepts[0].IsUninitializedAttribute(i))
                    {
                        isHidden = m_aoConjointConcepts[0].IsHiddenAttribute(i);
                    }

                    // Each later concept is compared with the first. For example, an attribute
                    // hidden in concept 0 but not in concept 2 returns true at once; when every
                    // concept matches the first, the check moves on to the next attribute.
                    for (var j = 1; j < Count; j++)
                    {
                        var isShownInOtherConcept = false;
                        if (!m_aoConjointConcepts[j].IsUninitializedAttribute(i))
                        {
                            isShownInOtherConcept = m_aoConjointConcepts[j].IsHiddenAttribute(i);
                        }

                        if (isHidden != isShownInOtherConcept)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool HasUninitializedAttributes()
        {
            // Stops at the first concept that reports an uninitialized attribute; an empty task
            // gives false.
            return m_aoConjointConcepts.Any(c => c.HasUninitializedAttributes());
        }

        public bool IsCompletelyUninitialized()
        {
            // All returns true for an empty list, so a task with no concepts counts as completely
            // uninitialized.
            return m_aoConjointConcepts.All(c => c.IsCompletelyUninitialized());
        }

        public bool IsLevelUsed(int lAttIdx, int lLevIdx)
        {
            // A level counts as used when at least one concept uses it; an empty task gives false.
            return m_aoConjointConcepts.Any(c => c.IsLevelUsed(lAttIdx, lLevIdx));
        }

        /// <summary>
        /// The leading number is read and discarded, and the concept string that follows is
        /// returned to the caller; the concept count and concepts come next.
        /// </summary>
        public string ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            oStudyFile.Stream.ReadLineInt32(); // Unused
            var strConcepts = oStudyFile.Stream.ReadLine();
            var iNumConjointConcepts = oStudyFile.Stream.ReadLineInt32();
            m_aoConjointConcepts.Clear();
            for (var i = 0; i < iNumConjointConcepts; ++i)
            {
                m_aoConjointConcepts.Add(new ConjointConcept());
                m_aoConjointConcepts[i].Load(oStudyFile, projectConversion);
            }

            return strConcepts;
        }

        /// <summary>
        /// Uninitializes all valeus set to hidden across all concepts.
        /// </summary>
        public void UninitializeHiddenAttributes()
        {
            for (int i = 0; i < Count; i++)
            {
                m_aoConjointConcepts[i].UninitializeHiddenAttributes();
            }
        }

        /// <summary>
        /// Concepts that are kept are not resized; only newly added ones get lNumAtts uninitialized
        /// attributes.
        /// </summary>
        public void SetNumConjointConcepts(int lNumConjointConcepts, int lNumAtts)
        {
            var iCurrentSize = m_aoConjointConcepts.Count;
            // Extra concepts are removed from the end, so the first ones keep their data. For
            // example, 5 concepts set to 3 drops indexes 4 and then 3.
            while (iCurrentSize > lNumConjointConcepts)
            {
                m_aoConjointConcepts.RemoveAt(iCurrentSize - 1);
                --iCurrentSize;
            }
            while (iCurrentSize < lNumConjointConcepts)
            {
                m_aoConjointConcepts.Add(new ConjointConcept());
                m_aoConjointConcepts.Last().SetNumAttributes(lNumAtts);
                ++iCurrentSize;
            }
        }

        #endregion
        #endregion

        #region Members

        /// <summary>
        /// The concepts in task order; the indexer and Count read this list directly.
        /// </summary>
        private readonly List<ConjointConcept> m_aoConjointConcepts;

        #endregion
    }
}
