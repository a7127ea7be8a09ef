using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A list containing a variable number of <see cref="QuotaCell"/> objects.
    /// </summary>
    public class QuotaCellArray : DataClipboardModel<QuotaCellArray>
    {
        /// <summary>
        /// Written first by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentVersion = 1;    // the current version of this data

        private List<QuotaCell> m_aoQuotaCells;    // the quota cells that this array contains.
        /// <summary>
        /// Version tag for clipboard XML; SetElement ignores XML with any other tag.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "quotaCells";

        public override string ElementName { get { return ClipboardXmlElementName; } }

        public override XElement GetElement()
        {
            var xElement = new XElement(ClipboardXmlElementName,
                                        new XAttribute("version", ClipboardXmlCurrentVersion));
            foreach (var cell in m_aoQuotaCells)
            {
                xElement.Add(cell.GetElement());
            }

            return xElement;
        }

        /// <summary>
        /// Cells are appended to the ones already held, not swapped in. XML with another root name
        /// or version is ignored without error.
        /// </summary>
        public override void SetElement(XElement xml)
        {
            const string expectedVersion = ClipboardXmlCurrentVersion;
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == expectedVersion)
            {
                foreach (var cellXml in xml.Nodes())
                {
                    var cell = new QuotaCell();
                    // Every child node is cast to an element, so the XML must contain only cell
                    // elements.
                    cell.SetElement((XElement)cellXml);
                    Add(cell);
                }
            }
        }

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var oQstItemList = new QstItemList();
            foreach (var cell in m_aoQuotaCells)
            {
                oQstItemList.AddItem(cell.GetQstObject(scriptManager));
            }
            return oQstItemList;
        }

        /// <summary>
        /// File layout is the version line, the cell count, then each cell; any other version
        /// throws.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] extras)
        {
            int lVersionNumber = studyFile.Stream.ReadLineInt32();
            if (lVersionNumber == 1)
            {  // version 1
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
            // ALWAYS write the current version
            studyFile.Stream.WriteLine(CurrentVersion);


            // Order must mirror Load: version, count, then each cell.
            studyFile.Stream.WriteLine((m_aoQuotaCells.Count));
            foreach (var cell in m_aoQuotaCells)
            {
                cell.Save(studyFile, new Dictionary<string, object>());
            }
        }
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            // A fresh list replaces the old cells, so the index of each new cell equals the loop
            // counter.
            m_aoQuotaCells = new List<QuotaCell>();
            int cellCount = oStudyFile.Stream.ReadLineInt32();
            for (int lIdx = 0; lIdx < cellCount; lIdx++)
            {
                m_aoQuotaCells.Add(new QuotaCell());
                m_aoQuotaCells[lIdx].Load(oStudyFile, projectConversion, new Dictionary<string, object>());

            }
        }

        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList oResults, string strPrefix)
        {
            foreach (var cell in m_aoQuotaCells)
            {
                cell.StudyVerify(lighthouseProject, oResults, strPrefix);
            }
        }


        /// <summary>
        /// gets the number of quota cells in this quota cell array
        /// </summary>
        public int Count
        {
            get { return m_aoQuotaCells.Count; }
        }

        /// <summary>
        /// returns the <see cref="QuotaCell"/> at the specified index
        /// </summary>
        /// <param name="lIndex">the index of the quota cell to return</param>
        /// <returns>the quota cell</returns>
        public QuotaCell this[int lIndex]
        {
            get
            {
                return m_aoQuotaCells[lIndex];
            }
            set
            {
                m_aoQuotaCells[lIndex] = value;
            }
        }
        /// <summary>
        /// returns the <see cref="QuotaCell"/> at the specified name
        /// </summary>
        /// <param name="strName">the name of the quota cell to return</param>
        /// <returns>the quota cell</returns>
        public QuotaCell GetQuotaCellByName(string strName)
        {
            // Names match with case; null when no cell has that name, and the first one when
            // several do.
            return m_aoQuotaCells.Find(x => x.Name == strName);
        }

        public int NameToIdx(string strName)
        {
            // Same case-sensitive match; -1 when absent.
            return m_aoQuotaCells.FindIndex(x => x.Name == strName);
        }

        /// <summary>
        /// adds a <see cref="QuotaCell"/> onto this <see cref="QuotaCellArray"/> object
        /// </summary>
        /// <param name="oQuotaCell">the quota cell to add</param>
        public void Add(QuotaCell oQuotaCell)
        {
            m_aoQuotaCells.Add(oQuotaCell);
        }

        /// <summary>
        /// Creates a new <see cref="QuotaCellArray"/> object that is a copy of this <see cref="QuotaCellArray"/> object.
        /// </summary>
        /// <returns>The new <see cref="QuotaCellArray"/> object</returns>
        public override QuotaCellArray Clone()
        {
            var clone = new QuotaCellArray();
            foreach (var cell in m_aoQuotaCells)
            {
                clone.Add(cell.Clone());
            }
            return clone;
        }
        /// <summary>
        /// inserts a <see cref="QuotaCell"/> into this <see cref="QuotaCellArray"/> object
        /// </summary>
        /// <param name="oQuotaCell">the quota cell to insert</param>
        /// <param name="lIndex">the index to insert it at</param>
        public void Insert(QuotaCell oQuotaCell, int lIndex)
        {
            m_aoQuotaCells.Insert(lIndex, oQuotaCell);
        }
        
        /// <summary>
        /// moves the quota cell at the index up one spot
        /// </summary>
        /// <param name="lIndex">the index of the quota cell</param>
        public void MoveUp(int lIndex)  
        {
            m_aoQuotaCells.MoveUp(lIndex);
        }
        
        /// <summary>
        /// moves the quota cell at the index down one spot
        /// </summary>
        /// <param name="lIndex">the index of the quota cell</param>
        public void MoveDown(int lIndex) 
        {
            m_aoQuotaCells.MoveDown(lIndex);
        }
        
        /// <summary>
        /// removes a quota cell from this quota cell array
        /// </summary>
        /// <param name="lIndex">the index to remove a quota cell from</param>
        public void Remove(int lIndex)
        {
            m_aoQuotaCells.RemoveAt(lIndex);
        }

        /// <summary>
        /// removes a quota cell from this quota cell array by name
        /// </summary>
        /// <param name="strName">the name of the quota cell to remove</param>
        public void RemoveByName(string strName)
        {
            m_aoQuotaCells.RemoveAt(NameToIdx(strName));
        }
        /// <summary>
        /// removes all quota cells from this quota cell array
        /// </summary>
        public void RemoveAll()
        {
            m_aoQuotaCells.Clear();
        }
        
        /// <summary>
        /// Creates a new <see cref="QuotaCellArray"/>, initially empty
        /// </summary>
        public QuotaCellArray()
        {
            m_aoQuotaCells = new List<QuotaCell>();
        }
    }
}
