using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using Enum = BRASATEC.ZaldeVia.Modules.ESortOrder.Enum;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    
    /// <summary>
    /// <see cref="LongArray"/> is a collection of ints
    /// </summary>
    [System.Obsolete("Do not use.  Only for conversions.")]
    public class LongArray : ICloneable<LongArray>, ICloneable, IPersistProjectData
    {
        /// <summary>
        /// Written first by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentVersion = 1;

        List<int> m_alValues;
        
        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        /// <summary>
        /// File layout is the version line followed by one line holding the whole int array; any
        /// other version throws.
        /// </summary>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] extras)
        {
            int lVersionNumber = studyFile.Stream.ReadLineInt32();
            if (lVersionNumber == 1)
            { // version 1
                ReadStudyFileCurrentVersion(studyFile);
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
        }
        public void Save(StudyFile studyFile, params object[] extras)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLineInt32Array(m_alValues.ToArray());
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            int[] alValues; int lCount;
            // The returned count is not used; the array itself gives the values.
            oStudyFile.Stream.ReadLineInt32Array(out alValues, out lCount);
            // Existing values are dropped first, so loading replaces rather than appends.
            m_alValues.Clear();
			m_alValues.AddRange(alValues);
        }
        /// <summary>
        /// Gets the number of ints in the <see cref="LongArray"/>
        /// </summary>
        public int Count
        {
            get
            {
                return m_alValues.Count;
            }
        }

        /// <summary>
        /// Returns an int from the array at the specified index
        /// </summary>
        /// <param name="lIndex">the index of the value to return</param>
        /// <returns>The value</returns>
        public int this[int lIndex]
        {
            get
            {
                return m_alValues[lIndex];
            }
            set
            {
                m_alValues[lIndex] = value;
            }
        }

        /// <summary>
        /// Creates an empty <see cref="LongArray"/> object
        /// </summary>
        public LongArray()
        {
            m_alValues = new List<int>();
        }

        /// <summary>
        /// Adds an integer value to the <see cref="LongArray"/>
        /// </summary>
        /// <param name="lValue">The value to add</param>
		public void Add(int lValue)            
        {
            m_alValues.Add(lValue);
        }
        
        /// <summary>
        /// Appends another <see cref="LongArray"/> to this one
        /// </summary>
        /// <param name="oArray">the LongArray to add</param>
		public void Append(LongArray oArray)   
        {
            // An empty source is skipped early; AddRange would add nothing anyway.
            if (oArray.Count == 0)
            {
                return;
            }
            m_alValues.AddRange(oArray.m_alValues);
        }

        /// <summary>
        /// Appends a native int[] to the collection
        /// </summary>
        /// <param name="oArray">the int[] to add</param>
		public void Append(int[] oArray)
        {
            if (oArray.Length == 0)
            {
                return;
            }
            m_alValues.AddRange(oArray);
        }

        /// <summary>
        /// Creates a new <see cref="LongArray"/> object that is a deep copy of this object
        /// </summary>
        /// <returns>The new <see cref="LongArray"/> object</returns>
        public LongArray Clone() 
        {
            LongArray cloneArray = new LongArray();
            // ToList gives a separate list, and ints are values, so the clone shares nothing with
            // this array.
            cloneArray.m_alValues = m_alValues.ToList();
            return cloneArray;
        }

		object ICloneable.Clone() => Clone();

		// exists
        public bool Exists(int lValue)
        {
            // Only the first match matters here; duplicates are allowed in the array.
            return m_alValues.Exists(l => l == lValue);
        }

        // find
        public int Find(int lValue)
        {
            // Gives the first matching index, or -1 when the value is absent.
            return m_alValues.FindIndex(l => l == lValue);
        }
        
        /// <summary>
        /// Removes an item from the <see cref="LongArray"/>
        /// </summary>
        /// <param name="lIndex">The index of the value to remove</param>
        public void Remove(int lIndex) 
        {
            m_alValues.RemoveAt(lIndex);
        }

        /// <summary>
        /// Removes all items from the <see cref="LongArray"/>
        /// </summary>
        public void RemoveAll()
        {
            m_alValues.Clear();
        }
        
        // reverse find
        public int ReverseFind(int lValue)
        {
            // Gives the last matching index, or -1 when absent; with duplicates this differs from
            // Find, e.g. {4,7,4} gives 0 from Find and 2 here.
            return m_alValues.FindLastIndex(l => l == lValue);
        }

        /// <summary>
        /// Adjusts the array size to contain the specified number of elements
        /// </summary>
        /// <param name="lSize">The number of elements the array should contain</param>
        /// <remarks>If this reduces the number of elements in the <see cref="LongArray"/> the ending elements are deleted.  If it increases the size
        /// of the array, the new spaces in the array all have a value of zero</remarks>
		public void SetSize(int lSize)         
        {
            //If its zero, clear out the array.
            if (lSize == 0) { RemoveAll(); return; }
            //Add zeros.
            while (m_alValues.Count < lSize) { m_alValues.Add(0); }
            //Remove from the back.
            while (m_alValues.Count > lSize) { m_alValues.RemoveAt(m_alValues.Count - 1); }
        }

        // sort
        public void Sort(Enum enumOrder)
        {
            // Any order other than ascending sorts descending; negating the comparison reverses
            // the default int order.
            if (enumOrder == Enum.ASCENDING)
            {
                m_alValues.Sort();
            }
            else
            {
                m_alValues.Sort((x, y) => -x.CompareTo(y));
            }
        }
        
        // to array
        public int[] ToArray() 
        {
            return m_alValues.ToArray();
        }
        
        // to collection
        public ArrayList ToCollection() 
        {
            ArrayList collection = new ArrayList();
            foreach (int value in m_alValues)
            {
                collection.Add(value);
            }
            return collection;
        }

        /// <summary>
        /// Gets a copy of the values contained in the encapsulating object
        /// </summary>
        public IList<int> ToList()
        {
           // Always returns a separate list, so callers may change it without touching this array.
           return m_alValues == null ? new List<int>() : new List<int>(m_alValues);
        }
    }
}
