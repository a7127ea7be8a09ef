/*
 * Stores an ordered list of CAttListMemberAna entries and finds them by their AttributeListIndex
 * rather than by position. Save writes a version line, the count and then each entry's own data.
 * Load accepts only the current version and replaces the list with freshly read entries. Clone
 * copies each entry through its own Clone, and Equals compares two arrays entry by entry in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CAttListMemberAnaArray : StorableModel<CAttListMemberAnaArray>, IDisposable, IEnumerable<CAttListMemberAna>
    {
        /// <summary>
        /// Written by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// Any version other than CurrentVersion throws with the stream line, so the conversion
        /// prompt below is never reached for this type.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            int versionNum = studyFile.Stream.ReadLineInt32();

            // We have to do this here because at the invoke, the
            // study crashes. Need to do this to determine if the user
            // cancels or continues after the conversion warning
            bool shouldConvert = true;
            Action<StudyFile,IProjectConversion> loadMethod;
            if (versionNum == CurrentVersion)
            {
                loadMethod = ReadStudyFileCurrentVersion;
                shouldConvert = false;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (shouldConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            loadMethod(studyFile, projectConversion);
        }

        /// <summary>
        /// Must stay in step with ReadStudyFileCurrentVersion: version, count, then each entry in
        /// list order.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(m_aoAttListMemberAnas.Count);
            foreach (CAttListMemberAna oMemberAna in m_aoAttListMemberAnas)
                oMemberAna.Save(studyFile);
        }

        /// <summary>
        /// Clearing first makes the load replace existing entries. Each new entry is added before
        /// it reads, so index i addresses that entry.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile,IProjectConversion projectConversion)
        {
            int lMemberCount = oStudyFile.Stream.ReadLineInt32();

            m_aoAttListMemberAnas.Clear();

            for (int i = 0; i < lMemberCount; i++)
            {
                m_aoAttListMemberAnas.Add(new CAttListMemberAna());
                m_aoAttListMemberAnas[i].Load(oStudyFile,projectConversion);
            }
        }

        public int Count => m_aoAttListMemberAnas.Count;

        public CAttListMemberAna this[int lIndex]
        {
            get => m_aoAttListMemberAnas[lIndex];
            set => m_aoAttListMemberAnas[lIndex] = value;
        }

        public void Add(CAttListMemberAna oAttListMemberAna)
        { m_aoAttListMemberAnas.Add(oAttListMemberAna); }

        /// <summary>
        /// Returns the position of the first entry with the given AttributeListIndex, or -1 when no
        /// entry has it.
        /// </summary>
        public int AttributeListIndexToIdx(int lAttributeListIndex)
        {
            return m_aoAttListMemberAnas.FindIndex(i => i.AttributeListIndex == lAttributeListIndex);
        }

        /// <summary>
        /// Entries are cloned one by one, so the copy shares no entry objects with this array.
        /// </summary>
        public override CAttListMemberAnaArray Clone()
        {
            return new CAttListMemberAnaArray
            {
                m_aoAttListMemberAnas = m_aoAttListMemberAnas.Select(a => a.Clone()).ToList()
            };
        }

        /// <summary>
        /// Returns the first matching entry, or null when none matches.
        /// </summary>
        public CAttListMemberAna GetByAttributeListIndex(int lAttributeListIndex)
        {
            return m_aoAttListMemberAnas.Find(a => a.AttributeListIndex == lAttributeListIndex);
        }

        public void Insert(CAttListMemberAna oAttListMemberAna, int lIndex)
        { m_aoAttListMemberAnas.Insert(lIndex, oAttListMemberAna); }

        public void Remove(int lIndex)
        { m_aoAttListMemberAnas.RemoveAt(lIndex); }

        public void RemoveAll()
        { m_aoAttListMemberAnas.Clear(); }

        /// <summary>
        /// A missing index is ignored rather than raising an error, because the -1 from the lookup
        /// is checked before removing.
        /// </summary>
        public void RemoveByAttributeListIndex(int lAttributeListIndex)
        {
            int lIdx = AttributeListIndexToIdx(lAttributeListIndex);

            if (lIdx >= 0)
                m_aoAttListMemberAnas.RemoveAt(lIdx);
        }

        public CAttListMemberAnaArray()
        { m_aoAttListMemberAnas = new List<CAttListMemberAna>(); }

        /// <summary>
        /// Dispose only clears the list.
        /// </summary>
        public void Dispose()
        { RemoveAll(); }
        #region enumerable
        public IEnumerator<CAttListMemberAna> GetEnumerator()
        {
            return m_aoAttListMemberAnas.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion enumerable

        /// <summary>
        /// Order matters: arrays with the same entries in a different order are not equal, and
        /// elements are compared with their own Equals. Any object that is not a
        /// CAttListMemberAnaArray, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CAttListMemberAnaArray;
            return other != null && m_aoAttListMemberAnas.SequenceEqual(other.m_aoAttListMemberAnas);
        }

        public override int GetHashCode()
        {
            return m_aoAttListMemberAnas.GetHashCode();
        }

        private List<CAttListMemberAna> m_aoAttListMemberAnas;
    }
}
