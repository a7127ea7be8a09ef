using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// <see cref="PriceAdjustmentArray"/> is a collection of <see cref="AcbcPriceAdjustment"/> objects
    /// </summary>
    public class PriceAdjustmentArray : StorableModel<PriceAdjustmentArray>, IDisposable
    {
        /// <summary>
        /// Written first by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentVersion = 1;  // the current version of this data structure
        
        private List<AcbcPriceAdjustment> m_aoPriceAdjustments;  // the price adjustments stored in this container
        
        /// <summary>
        /// All adjustments are wrapped in one ConditionalPrice object under "relationships", in
        /// stored order.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var oQstItemList = new QstItemList();
            foreach (var adjustment in m_aoPriceAdjustments)
            {
                IQstItem oQstItem = adjustment.GetQstObject(scriptManager);
                oQstItemList.AddItem(oQstItem);
            }
            var oQstObject = new QstObject { QstType = "ConditionalPrice" };
            oQstObject.AddItem("relationships", oQstItemList);
            return oQstObject;
        }

        /// <summary>
        /// File layout is the version line, the adjustment count, then each adjustment; any other
        /// version throws.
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
            // Order must mirror Load: version, count, then each adjustment.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(m_aoPriceAdjustments.Count);
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.Save(studyFile, new Dictionary<string, object>());
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            int lPriceAdjCount = oStudyFile.Stream.ReadLineInt32();
            // Old adjustments are dropped first, so the index of each new entry equals the loop
            // counter used just below.
            m_aoPriceAdjustments.Clear();
            for (int lIdx = 0; lIdx < lPriceAdjCount; lIdx++)
            { // read in a given price adjustment
                m_aoPriceAdjustments.Add(new AcbcPriceAdjustment());
                m_aoPriceAdjustments[lIdx].Load(oStudyFile, projectConversion, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Prints nothing, not even the header, when there are no adjustments.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            if (m_aoPriceAdjustments.Count > 0)
            {
                oFile.Header3("Price Adjustments");
                StringBuilder sb = new StringBuilder();
                foreach (AcbcPriceAdjustment acbcPriceAdjustment in m_aoPriceAdjustments)
                {
                    sb.Append("Add " + acbcPriceAdjustment.Price);
                    for (int lIdx = 0; lIdx < acbcPriceAdjustment.Count; lIdx++)
                    {
                        int lAtt, lLev;
                        acbcPriceAdjustment.GetAttLev(lIdx, out lAtt, out lLev);
                        // Indices are stored zero-based but printed one-based: attribute 0, level
                        // 2 prints as (1,3).
                        lAtt++; lLev++;
                        // The first pair names the priced level; later pairs are the conditions,
                        // e.g. "Add 5 to the price of (1,3) when (2,1) occurs".
                        if (lIdx == 0)
                        {
                            sb.Append(" to the price of (" +
                                      lAtt + "," + lLev + ") when");
                        }
                        else
                        {
                            sb.Append(" (" + lAtt + "," + lLev + ")");    
                        }
                    }
                    sb.Append(" occurs");
                    oFile.WriteLine(sb.ToString());
                    // A fresh builder per adjustment keeps each line from carrying the previous
                    // text.
                    sb = new StringBuilder();
                }
            }
        }

        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList oResults, string strPrefix)
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.StudyVerify(lighthouseProject, oResults, strPrefix);
            }
        }

        /// <summary>
        /// Gets the number of price adjustments in the array
        /// </summary>
        public int Count
        {
            get { return m_aoPriceAdjustments.Count; }
        }
        
        /// <summary>
        /// Returns the price adjustment object at the specified index
        /// </summary>
        /// <param name="lIndex">The index of the price adjustment object to return</param>
        /// <returns>The price adjustment</returns>
        public AcbcPriceAdjustment this[int lIndex]
        {
            get { return m_aoPriceAdjustments[lIndex]; }
            set { m_aoPriceAdjustments[lIndex] = value; }
        }
        
        /// <summary>
        /// Adds a <see cref="AcbcPriceAdjustment"/> to the end of this array
        /// </summary>
        /// <param name="oPriceAdjustment">the <see cref="AcbcPriceAdjustment"/> to add</param>
        public void Add(AcbcPriceAdjustment oPriceAdjustment)
        {
            m_aoPriceAdjustments.Add(oPriceAdjustment);
        }
        
        /// <summary>
        /// Creates a new <see cref="PriceAdjustmentArray"/> that is a deep copy of this <see cref="PriceAdjustmentArray"/> object
        /// </summary>
        /// <returns>The new <see cref="PriceAdjustmentArray"/> object</returns>
        public override PriceAdjustmentArray Clone()
        {
            return new PriceAdjustmentArray
            {
                m_aoPriceAdjustments = m_aoPriceAdjustments.Select(p => p.Clone()).ToList()
            };
        }
        
        /// <summary>
        /// Handles an insert attribute event.  Will update price adjustments involving attributes appropriately.
        /// </summary>
        /// <param name="lIdx">The index of the attribute that was inserted.</param>
        public void HandleInsertAtt(int lIdx)
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleInsertAtt(lIdx);
            }
        }

        /// <summary>
        /// Handles an insert level event.  Will update price adjustments involving attributes appropriately.
        /// </summary>
        /// <param name="lAttIdx">attribute index of level that was inserted.</param>
        /// <param name="lLevIdx">level index of new level that was inserted.</param>
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleInsertLev(lAttIdx, lLevIdx);
            }
        }
        
        /// <summary>
        /// Handles the move attribute down event.  Will update price adjustments involving attributes appropriately.
        /// </summary>
        public void HandleMoveAttDown(int lIdx)    
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleMoveAttDown(lIdx);
            }
        }

        /// <summary>
        /// Handles the move attribute up event.  Will update price adjustments involving attributes appropriately.
        /// </summary>
        public void HandleMoveAttUp(int lIdx)      
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleMoveAttUp(lIdx);
            }
        }
        
        /// <summary>
        /// Handles the move level down event.  Will update price adjustments involving attributes appropriately.
        /// </summary>
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx) 
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleMoveLevDown(lAttIdx, lLevIdx);
            }
        }
        
        /// <summary>
        /// Handles the move level up event.  Will update price adjustments involving attributes appropriately.
        /// </summary>
        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)   
        {
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleMoveLevUp(lAttIdx, lLevIdx);
            }
        }

        /// <summary>
        /// Handles a remove attribute event.  Will remove any price adjustments that uses the removed attribute.
        /// </summary>
        /// <param name="lIdx">The index of the attribute that was removed.</param>
        public void HandleRemoveAtt(int lIdx)  
        {
            // Walks backwards so removing an entry never shifts one that has not been checked yet.
            for (int lAdjustIdx = m_aoPriceAdjustments.Count - 1; lAdjustIdx >= 0; lAdjustIdx--)
            {
                if (m_aoPriceAdjustments[lAdjustIdx].UsesAtt(lIdx))
                {
                    Remove(lAdjustIdx);
                }
            }
            // Adjustments using the removed attribute go first; only the survivors then have their
            // indices adjusted.
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleRemoveAtt(lIdx);
            }
        }
        
        /// <summary>
        /// Handles a remove level event.  Will remove any price adjustments that uses the removed level.
        /// </summary>
        /// <param name="lAttIdx">attribute index of level that was removed.</param>
        /// <param name="lLevIdx">level index of level that was removed.</param>
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)   
        {
            // Same order as for attributes: remove users of the level, walking backwards, then
            // adjust the rest.
            for (int lAdjustIdx = m_aoPriceAdjustments.Count - 1; lAdjustIdx >= 0; lAdjustIdx--)
            {
                if (m_aoPriceAdjustments[lAdjustIdx].UsesLev(lAttIdx, lLevIdx))
                {
                    Remove(lAdjustIdx);
                }
            }
            foreach (AcbcPriceAdjustment priceAdjustment in m_aoPriceAdjustments)
            {
                priceAdjustment.HandleRemoveLev(lAttIdx, lLevIdx);
            }
        }
        
        /// <summary>
        /// Inserts a <see cref="AcbcPriceAdjustment"/> at a specified index in the array
        /// </summary>
        /// <param name="oPriceAdjustment">The <see cref="AcbcPriceAdjustment"/> to insert</param>
        /// <param name="lIndex">the index to insert it at</param>
        public void Insert(AcbcPriceAdjustment oPriceAdjustment, int lIndex)
        {
            m_aoPriceAdjustments.Insert(lIndex, oPriceAdjustment);
        }
        
        /// <summary>
        /// Removes the <see cref="AcbcPriceAdjustment"/> at the specified index of the array
        /// </summary>
        public void Remove(int lIndex)    
        {
            m_aoPriceAdjustments.RemoveAt(lIndex);
        }

        /// <summary>
        /// Removes price adjustments with values that use the specified attribute at any level
        /// </summary>
        public void RemoveAdjustmentsInvolvingAtt(int lAtt) 
        {
            // Backwards so removals do not skip the entry that slides into a removed slot.
            for (int lIdx = m_aoPriceAdjustments.Count - 1; lIdx >= 0; lIdx--)
            {
                if (m_aoPriceAdjustments[lIdx].UsesAtt(lAtt))
                {
                    this.Remove(lIdx);
                }
            }
        }

        /// <summary>
        /// Removes all <see cref="AcbcPriceAdjustment"/>s from the array
        /// </summary>
        public void RemoveAll()
        {
            m_aoPriceAdjustments.Clear();
        }
        
        /// <summary>
        /// returns whether any conditions in this array use the specified attribute
        /// </summary>
        public bool UsesAtt(int lAtt)
        {
            return m_aoPriceAdjustments.Any(t => t.UsesAtt(lAtt));
        }

        /// <summary>
        /// Creates a <see cref="PriceAdjustmentArray"/> with no <see cref="AcbcPriceAdjustment"/>s in it
        /// </summary>
        public PriceAdjustmentArray()
        {
            m_aoPriceAdjustments = new List<AcbcPriceAdjustment>();
        }

		/// <summary>
		/// Disposing only empties the list; the array can be filled again afterwards.
		/// </summary>
		public void Dispose() => RemoveAll();

	}
}
