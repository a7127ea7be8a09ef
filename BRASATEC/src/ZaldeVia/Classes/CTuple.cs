/*
 * Holds a list of integers backed by an array plus a separate Count, and writes it to a study file
 * as a version line, the count, then one value per line. Load reads it back only when that version
 * is 1. Initialize or a load sets both the array and Count. Until one of them runs the array is
 * null, so the indexer, Clone and Equals need it called first. Clone, Equals, GetHashCode and
 * GetQstObject all work from that array and Count.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A fixed list of integers that is saved as its count followed by one value per line.
    /// </summary>
    public class CTuple : IPersistProjectData, ICloneable<CTuple>
    {
        #region Constants

        /// <summary>
        /// Save writes this value on the first line, and Load accepts no other.
        /// </summary>
        private const int CurrentVersion = 1;

        #endregion

        #region Methods

        #region Object Methods

        /// <summary>
        /// Builds a question item list with one long value per index, in order.
        /// </summary>
        public IQstItem GetQstObject()
        {
            var objQstItem = new QstItemList();
            var objQstItemFactory = new QstItemFactory();
            // The loop is bounded by Count, not by the array length, so the extra slot of an empty
            // loaded tuple adds no item. For example, Count 3 gives three long items in index
            // order.
            for (int j = 0; j < Count; j++)
            {
                objQstItem.AddItem(objQstItemFactory.GetNewLong(m_alIndices[j]));
            }
            return objQstItem;
        }

        #endregion
        #region Persistable

        /// <summary>
        /// The dictionary reaches the public overload as the single element of its params array,
        /// and that overload never reads it.
        /// </summary>
        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var iVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> load;
            var verify = true;

            // The matching version clears verify so that no conversion prompt is shown. Any other
            // version throws and reports the stream's current line.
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

        public void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Count);
            for (int i = 0; i < Count; i++)
            {
                studyFile.Stream.WriteLine(m_alIndices[i]);
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            // Count is read before the array is sized, because the values that follow are read by
            // it.
            Count = oStudyFile.Stream.ReadLineInt32();
            // A count of zero still allocates one slot, so the array length can exceed Count and
            // only the first Count values are used.
            m_alIndices = Count > 0 ? new int[Count] : new int[1];
            for (var i = 0; i < Count; ++i)
            {
                m_alIndices[i] = oStudyFile.Stream.ReadLineInt32();
            }
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Only Initialize and a load change this.
        /// </summary>
        public int Count { get; private set; }

        public int this[int lIndex]
        {
            get => m_alIndices[lIndex];
            set => m_alIndices[lIndex] = value;
        }

        #endregion

        #region Methods

        #region Object Methods

        /// <summary>
        /// This replaces any earlier array with a zero-filled one, so old values are lost. A
        /// negative lSize makes the array allocation throw.
        /// </summary>
        public void Initialize(int lSize)
        {
            m_alIndices = new int[lSize];
            Count = lSize;
        }

        public CTuple Clone()
        {
            var oClone = new CTuple();
            oClone.Initialize(Count);
            // Only the first Count values are copied, leaving out the extra slot of an empty
            // tuple.
            Array.Copy(m_alIndices, oClone.m_alIndices, Count);
            return oClone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            var pOther = (CTuple)obj;
            // The arrays are compared over their full length, extra slot included.
            return m_alIndices.SequenceEqual(pOther.m_alIndices) && Count == pOther.Count;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each value folds in with a factor of 31 and unchecked lets large sums wrap. For
                // example, Count 2 with {4, 7} gives 142, then 142*31+4 = 4406, then 4406*31+7 =
                // 136593.
                var iHash = 71 * Count.GetHashCode();
                for (var i = 0; i < Count; i++)
                {
                    iHash = iHash * 31 + m_alIndices[i].GetHashCode();
                }
                return iHash;
            }
        }

        #endregion

        #region Members

        private int[] m_alIndices;

        #endregion
    }
}
