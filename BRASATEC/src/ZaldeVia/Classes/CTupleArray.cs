using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// <see cref="CTupleArray"/> is a collection of <see cref="CTuple"/> objects
    /// </summary>
    public class CTupleArray : StorableModel<CTupleArray>, IEnumerable<CTuple>
    {
        /// <summary>
        /// Written first by Save and the only version Load accepts; bump it only together with a
        /// new read branch in Load.
        /// </summary>
        private const int CurrentVersion = 1;

        private List<CTuple> m_aoTuples;    // the tuples that make up this tuple array

        /// <summary>
        /// Produces one list entry per tuple, in stored order, so position in the output matches
        /// the tuple index.
        /// </summary>
        public IQstItem GetQstObject()
        {
            QstItemList oQstItemList = new QstItemList(); // data structure to hold array of items to return
            for (int lIdx = 0; lIdx < this.Count; lIdx++)
            {
                oQstItemList.AddItem(((m_aoTuples[lIdx])).GetQstObject());
            }
            return oQstItemList;
        }

        /// <summary>
        /// File layout is the version line, then the tuple count, then each tuple as written by
        /// CTuple.Save. Any other version throws, and this array is left untouched.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] extras)
        {
            int lVersionNumber = studyFile.Stream.ReadLineInt32();
            if (lVersionNumber == 1)
            { // version 1
                ReadStudyFileCurrentVersion(studyFile, projectConversion);
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.",
                    studyFile.Stream.Line));

            }
        }

        public override void Save(StudyFile studyFile, params object[] extras)
        {
            // Order must mirror Load: version, count, then the tuples, or reading the file back
            // desynchronises the stream.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Count);
            for (int lIdx = 0; lIdx < Count; lIdx++)
            {
                m_aoTuples[lIdx].Save(studyFile);
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // read the number of tuples
            int numTuples = oStudyFile.Stream.ReadLineInt32();
            // A fresh list replaces the old one, so loading never appends to tuples that were
            // already held.
            m_aoTuples = new List<CTuple>();    // clear out the m_aoTuples array
            CTuple tuple;
            for (int tupleIdx = 0; tupleIdx < numTuples; tupleIdx++)
            {
                tuple = new CTuple();
                tuple.Load(oStudyFile, projectConversion);
                m_aoTuples.Add(tuple);
            }
        }
        /// <summary>
        /// Copies the tuple values into a jagged array; each row keeps its own tuple's length, e.g.
        /// tuples {1,2} and {3} give [[1,2],[3]].
        /// </summary>
        internal int[][] To2DArray()
        {
            int[][] aTuples = new int[Count][];
            // An empty array returns a zero-length result rather than a null.
            if (Count == 0)
            {
                return new int[0][];
            }
           
            for (int i = 0; i < m_aoTuples.Count; i++)
            {
                var tuple = m_aoTuples[i];
                aTuples[i] = new int[tuple.Count];
                for (int j = 0; j < tuple.Count; j++)
                {
                    aTuples[i][j] = tuple[j];
                }
            }

            return aTuples;
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public CTupleArray()
        {
            m_aoTuples = new List<CTuple>();
        }

        /// <summary>
        /// gets the number of tuples in the array
        /// </summary>
        public int Count
        {
            get
            {
                return m_aoTuples.Count;
            }
        }
        
        /// <summary>
        /// returns the tuple at the index
        /// </summary>
        public CTuple this[int index]
        {
            get
            {
                return m_aoTuples[index];
            }
            set
            {
                m_aoTuples[index] = value;
            }
        }
        
        /// <summary>
        /// adds a tuple to this array
        /// </summary>
        /// <param name="oTuple">the tuple to add</param>
        public void Add(CTuple oTuple)
        {
            m_aoTuples.Add(oTuple);
        }

        /// <summary>
        /// appends a <see cref="CTupleArray"/> onto this tuple array
        /// </summary>
        public void Append(CTupleArray oArray)
        {
            // Adds the same tuple objects, not copies, so later edits through either array are
            // visible in both.
            m_aoTuples.AddRange(oArray);
        }

        /// <summary>
        /// Creates a new <see cref="CTupleArray"/> object that is a deep copy of this <see cref="CTupleArray"/> object
        /// </summary>
        /// <returns>The new <see cref="CTupleArray"/> object</returns>
        public override CTupleArray Clone()
        {
            CTupleArray oTupleArray = new CTupleArray();
            for (int lIdx = 0; lIdx < Count; lIdx++)
            {
                oTupleArray.Add(m_aoTuples[lIdx].Clone());
            }
            return oTupleArray;
        }
        
        /// <summary>
        /// inserts a tuple at the specified index
        /// </summary>
        /// <param name="oTuple">the tuple to insert</param>
        /// <param name="lIndex">the index to insert it at</param>
        public void Insert(CTuple oTuple, int lIndex)
        {
            m_aoTuples.Insert(lIndex, oTuple);
        }
        
        /// <summary>
        /// removes all tuples in this array
        /// </summary>
        public void RemoveAll()
        {
            m_aoTuples.Clear();
        }
        
        /// <summary>
        /// removes a tuple at a specific index
        /// </summary>
        /// <param name="lIndex">the index of the tuple to remove</param>
        public void Remove(int lIndex)
        {
            m_aoTuples.RemoveAt(lIndex);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IEnumerator<CTuple> GetEnumerator() => m_aoTuples.GetEnumerator();


        /// <summary>
        /// Checks to see if the two <see cref="object"/>s are logically equal to each other.
        /// </summary>
        /// <param name="obj"><see cref="object"/> to compare to</param>
        /// <returns>True if logically equivalent, False if not.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as CTupleArray;
            if (other == null)
            {
                return false;
            }
            return m_aoTuples.SequenceEqual(other.m_aoTuples);
        }

        /// <summary>
        /// Gets the <see cref="object.GetHashCode"/> value (useful for distinguising objects in the same collections)
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 71;
                foreach (CTuple tuple in m_aoTuples)
                {
                    hash = hash * 31 + (tuple == null ? 0 : tuple.GetHashCode());
                }
                return hash;
            }
        }
    }
}
