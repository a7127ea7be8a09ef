using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Encapsulated storage of pairs of attribute indexes describing two-way effects.
    /// </summary>
    [Serializable]
    public class CEffects : StorableModel<CEffects>, IEquatable<CEffects>, IEnumerable<KeyValuePair<int, int>>
    {
        // Version number of disk file to be read
        private const int CurrentVersion = 1;

        /// <summary>
        /// For iterating through the Effects.
        /// </summary>
        private IEnumerator<SEffect> m_oIterator;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CEffects()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CEffects"/> class
        /// used for serializing this class.
        /// </summary>
        public CEffects(
            SerializationInfo info,
            StreamingContext context)
        {
            m_aoEffects = (List<SEffect>)info.GetValue("m_aoEffects", typeof(List<SEffect>));

            // The iterator is serialized along with the list. GetObjectData stores whatever
            // iterator is current, which may be null.
            m_oIterator = (IEnumerator<SEffect>)info.GetValue("m_oIterator", typeof(IEnumerator<SEffect>));
        }

        /// <summary>
        /// Struct for defining a two-way effect linking two attributes by index.
        /// </summary>
        [Serializable]
        private struct SEffect
        {
            public int Att1;
            public int Att2;
        }

        /// <summary>
        /// List of the currently defined two-way effects in this study
        /// </summary>
        private readonly List<SEffect> m_aoEffects = new List<SEffect>();

        /// <summary>
        /// Count of total number of effects defined in this study.
        /// </summary>
        public int Count
        {
            get { return m_aoEffects.Count; }
        }

        /// <summary>
        /// Define a two-way effect linking the attributes specified via their
        /// indexes if the effect does not already exist in the study.
        /// </summary>
        /// <param name="lAtt1">Effect first attributes' index.</param>
        /// <param name="lAtt2">Effect second attributes' index.</param>
        public void AddEffect(int lAtt1, int lAtt2)
        {
            // Pairs are unordered: (2,5) and (5,2) count as the same effect, so only the first
            // orientation is stored.
            if (!EffectExists(lAtt1, lAtt2))
            {
                var oEffect = new SEffect
                                  {
                                      Att1 = lAtt1,
                                      Att2 = lAtt2
                                  };

                m_aoEffects.Add(oEffect);
            }
        }

        /// <summary>
        /// Clear all two-way effect information from memory.
        /// </summary>
        public void Clear()
        {
            m_aoEffects.Clear();
        }

        /// <summary>
        /// Scan the currently defined two-way efects and return the index of the effect
        /// if it exists otherwise -1.
        /// </summary>
        /// <param name="lAtt1">Effect first attribute's index</param>
        /// <param name="lAtt2">Effect second attribute's index</param>
        /// <returns> Index of effect if it exists in the current study or -1 if it doesn't.</returns>
        public int Find(int lAtt1, int lAtt2)
        {
            // Matches either orientation of the pair.
            return m_aoEffects.FindIndex(x =>
                                         x.Att1 == lAtt1 && x.Att2 == lAtt2 || x.Att1 == lAtt2 && x.Att2 == lAtt1);
        }

        /// <summary>
        /// Retrieve the attribute indexes associated with the two-way effect associated with the nominated index.
        /// Both current attribute indexes are copied to the passed parameters.
        /// </summary>
        /// <param name="lIndex">Index of the effect in the two-way effects collection.</param>
        /// <param name="lAtt1">Returned index of the first attribute in the two-way effects collection..</param>
        /// <param name="lAtt2">Returned index of the second attribute in the two-way effects collection..</param>
        public void GetEffect(int lIndex, out int lAtt1, out int lAtt2)
        {
            lAtt1 = m_aoEffects[lIndex].Att1;
            lAtt2 = m_aoEffects[lIndex].Att2;
        }

        /// <summary>
        /// Iterate through the two-way effect collection and copy the 
        /// attribute indexes for the effect to the returned parameters.
        /// </summary>
        /// <param name="lAtt1">Returned index of the first attribute in the two-way effects collection.</param>
        /// <param name="lAtt2">Returned index of the second attribute in the two-way effects collection.</param>
        /// <returns>False if the end of the collection was met.</returns>
        public bool GetNext(ref int lAtt1, ref int lAtt2)
        {
            // InitializeIterator must be called first, or the iterator is null and this throws. If
            // the list is modified after InitializeIterator, MoveNext throws.
            if (m_oIterator.MoveNext())
            {
                lAtt1 = m_oIterator.Current.Att1;
                lAtt2 = m_oIterator.Current.Att2;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle registering the addition of an additional attribute immediately prior to the targetted index.
        /// </summary>
        public void HandleInsertAtt(int lIdx)
        {
            // Every index at or after the inserted position shifts up by one. For example, with
            // lIdx=2, (1,3) becomes (1,4).
            for (int i = 0; i < m_aoEffects.Count; i++)
            {
                if (m_aoEffects[i].Att1 >= lIdx)
                {
                    SEffect iTempEffect = m_aoEffects[i];
                    iTempEffect.Att1++;
                    m_aoEffects[i] = iTempEffect;
                }
                if (m_aoEffects[i].Att2 >= lIdx)
                {
                    SEffect iTempEffect = m_aoEffects[i];
                    iTempEffect.Att2++;
                    m_aoEffects[i] = iTempEffect;
                }
            }

            // When any effects exist, a self-pair (lIdx,lIdx) is added for the new attribute.
            if (m_aoEffects.Count > 0)
            {
                AddEffect(lIdx, lIdx);
            }
        }

        /// <summary>
        /// Handle update effects array when an attribute is moved down in the array.
        /// </summary>
        public void HandleMoveAttDown(int lIdx)
        {
            for (int ii = 0; ii < m_aoEffects.Count; ii++)
            {
                // Swaps lIdx and lIdx+1. The else-if stops a value that was just changed from
                // being swapped back in the same pass.
                if (m_aoEffects[ii].Att1 == lIdx)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att1 = lIdx + 1;
                    m_aoEffects[ii] = iTempEffect;
                }
                else if (m_aoEffects[ii].Att1 == lIdx + 1)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att1 = lIdx;
                    m_aoEffects[ii] = iTempEffect;
                }

                if (m_aoEffects[ii].Att2 == lIdx)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att2 = lIdx + 1;
                    m_aoEffects[ii] = iTempEffect;
                }
                else if (m_aoEffects[ii].Att2 == lIdx + 1)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att2 = lIdx;
                    m_aoEffects[ii] = iTempEffect;
                }
            }
        }

        /// <summary>
        /// Handle update effects array when an attribute is moved up in the array.
        /// </summary>
        public void HandleMoveAttUp(int lIdx)
        {
            for (int ii = 0; ii < m_aoEffects.Count; ii++)
            {
                // Swaps lIdx and lIdx-1, using the same else-if guard as HandleMoveAttDown.
                if (m_aoEffects[ii].Att1 == lIdx)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att1 = lIdx - 1;
                    m_aoEffects[ii] = iTempEffect;
                }
                else if (m_aoEffects[ii].Att1 == lIdx - 1)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att1 = lIdx;
                    m_aoEffects[ii] = iTempEffect;
                }

                if (m_aoEffects[ii].Att2 == lIdx)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att2 = lIdx - 1;
                    m_aoEffects[ii] = iTempEffect;
                }
                else if (m_aoEffects[ii].Att2 == lIdx - 1)
                {
                    SEffect iTempEffect = m_aoEffects[ii];
                    iTempEffect.Att2 = lIdx;
                    m_aoEffects[ii] = iTempEffect;
                }
            }
        }

        /// <summary>
        /// Handle update effects array when an attribute is removed.
        /// </summary>
        public void HandleRemoveAtt(int lIdx)
        {
            // Walks backwards so that RemoveAt does not skip the entry after one that was removed.
            for (int ii = m_aoEffects.Count - 1; ii >= 0; ii--)
            {
                if (m_aoEffects[ii].Att1 == lIdx || m_aoEffects[ii].Att2 == lIdx)
                {
                    RemoveEffectByIdx(ii);
                }
                else
                {
                    // Effects that remain get indexes above the removed one decremented. For
                    // example, with lIdx=2, (1,4) becomes (1,3).
                    if (m_aoEffects[ii].Att1 > lIdx)
                    {
                        SEffect iTempEffect = m_aoEffects[ii];
                        iTempEffect.Att1--;
                        m_aoEffects[ii] = iTempEffect;
                    }
                    if (m_aoEffects[ii].Att2 > lIdx)
                    {
                        SEffect iTempEffect = m_aoEffects[ii];
                        iTempEffect.Att2--;
                        m_aoEffects[ii] = iTempEffect;
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the iterator for traversing an effects collection.
        /// </summary>
        public void InitializeIterator()
        {
            m_oIterator = m_aoEffects.GetEnumerator();
        }

        /// <summary>
        /// Find the effect containing the passed attribute indexes and if it exists,
        /// remove it from the effects collection.
        /// </summary>
        /// <param name="lAtt1">Index of first attribute</param>
        /// <param name="lAtt2">Index of second attribute</param>
        public void RemoveEffect(int lAtt1, int lAtt2)
        {
            int lRemoveIdx = Find(lAtt1, lAtt2);
            if (lRemoveIdx >= 0)
            {
                RemoveEffectByIdx(lRemoveIdx);
            }
        }

        /// <summary>
        /// Remove the two-way effect at the passed index from the effects collection.
        /// </summary>
        /// <param name="lRemoveIdx">The index of the effect to be removed.</param>
        public void RemoveEffectByIdx(int lRemoveIdx)
        {
            m_aoEffects.RemoveAt(lRemoveIdx);
        }

        /// <summary>
        /// Checks whether any effect refers to the attribute, in either position.
        /// </summary>
        public bool UsesAtt(int lAtt)
        {
            return m_aoEffects.Exists(x =>
                x.Att1 == lAtt || x.Att2 == lAtt);
        }

        /// <summary>
        /// Reads project file header information and calls the subroutine to
        /// handle reading the information from the current project file version number.
        /// </summary>
        public override void Load(StudyFile studyFile)
        {
            int lVersion = studyFile.Stream.ReadLineInt32();

            // Only the current version is accepted. Any other version throws before the conversion
            // prompt is reached.
            var iVersion = lVersion;

            System.Action<StudyFile> loadMethod;
            bool requireConvert = true;

            if (iVersion == CurrentVersion)
            {
                loadMethod = ReadStudyFileCurrentVersion;
                requireConvert = false;
            }
            else
            {
                throw new System.Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (requireConvert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            loadMethod(studyFile);
        }

        public override void Save(StudyFile studyFile)
        {
            // Layout: the version line, the count line, then Att1 and Att2 on one line each per
            // effect. ReadStudyFileCurrentVersion reads them back in this same order.
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(m_aoEffects.Count);

            foreach (SEffect oEffect in m_aoEffects)
            {

                studyFile.Stream.WriteLine(oEffect.Att1); // write upper triangle
                studyFile.Stream.WriteLine(oEffect.Att2);
            }

        }

        /// <summary>
        /// Required method in order to implement the <see cref="ISerializable"/> interface
        /// </summary>
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue("m_aoEffects", m_aoEffects);

            info.AddValue("m_oIterator", m_oIterator);
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            // Pairs are loaded as stored, without the duplicate check that AddEffect performs.
            int lCount = oStudyFile.Stream.ReadLineInt32();

            m_aoEffects.Clear();

            for (int i = 0; i < lCount; i++)
            {
                var oEffect = new SEffect
                                  {
                                      Att1 = oStudyFile.Stream.ReadLineInt32(), // Upper triangle
                                      Att2 = oStudyFile.Stream.ReadLineInt32()
                                  };

                m_aoEffects.Add(oEffect);
            }
        }

        public override CEffects Clone()
        {
            var clone = new CEffects();

            foreach (SEffect oEffect in m_aoEffects)
            {
                // AddEffect drops reversed duplicates, so a clone can have a smaller Count than
                // the source if the source was loaded with such duplicates.
                clone.AddEffect(oEffect.Att1, oEffect.Att2);
            }

            return clone;
        }

        public bool Equals(CEffects oValue)
        {
            if (ReferenceEquals(oValue, null))
            {
                return false;
            }

            var equal = oValue.Count == m_aoEffects.Count;
            // The comparison depends on order: the same pairs in a different order, or in reversed
            // orientation, count as not equal.
            for (int ii = 0; ii < m_aoEffects.Count && equal; ++ii)
            {
                equal &= m_aoEffects[ii].Equals(oValue.m_aoEffects[ii]);
            }

            return equal;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> 
        /// that can be used to iterate through the collection.</returns>
        public IEnumerator<KeyValuePair<int, int>> GetEnumerator()
        {
            return m_aoEffects.Select(effect => new KeyValuePair<int, int>(effect.Att1, effect.Att2)).GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"></see> 
        /// object that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Determine if a two-way effect between the two specified attributes currently exists.
        /// </summary>
        /// <param name="lAtt1">Index of first attribute in effect</param>
        /// <param name="lAtt2">Index of second attribute in effect</param>
        /// <returns>True if exists</returns>
        private bool EffectExists(int lAtt1, int lAtt2)
        {
            return Find(lAtt1, lAtt2) != -1;
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The CEffects instance to compare with the current CEffects.</param>
        /// <returns>True if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as CEffects);
        }

        /// <summary>Serves as a hash function for a particular type.</summary> 
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash is the list's reference hash, so two CEffects that are Equal usually
                // have different hash codes.
                return (m_aoEffects != null ? m_aoEffects.GetHashCode() : 0);
            }
        }
    }
}
