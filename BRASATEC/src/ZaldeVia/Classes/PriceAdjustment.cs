/*
 * Stores a list of (Att, Lev) index pairs plus one Price expression, and keeps the pair indices in
 * step as the surrounding lists are edited. Pairs are 0-based in memory. GetQstObject and
 * GetPrintToFileText shift both parts to 1-based, while ToListOfInt32s and the study file keep
 * them 0-based. The Handle* methods renumber stored pairs after an insert, remove or move
 * elsewhere, so they must be called with the indices used for that edit. Load, Save and the
 * serialization constructor restore Count and the array together, and Count, not the array length,
 * bounds every loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    [Serializable]
    public class PriceAdjustment : StorableModel<PriceAdjustment>
    {
        /// <summary>
        /// Save writes this value first and Load compares against it, so a study file carrying any
        /// other value is rejected.
        /// </summary>
        private const int CurrentVersion = 1;
        #region Attributes

        // List< <lAtt, lLev> >

        public int Count { get; private set; }
        /// <summary>
        /// Grows by one slot per AddAttLev. Clear and an empty load leave a one-slot array, so its
        /// length can exceed Count.
        /// </summary>
        private SAttLev[] m_aoAttLevs;
        public string Price { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Price starts empty and the pair array stays null until AddAttLev or Clear runs;
        /// Array.Resize in AddAttLev creates the array from null.
        /// </summary>
        public PriceAdjustment()
        {
            this.Price = "";
        }
        #endregion

        /// <summary>
        /// Builds one sublist per pair, holding Att+1 and Lev+1; only the first sublist also
        /// carries Price after ScriptMethods.STEP. For pairs (0, 2) and (1, 0) with Price "5" the
        /// result is [[1, 3, STEP("5")], [2, 1]]; with Count 0 it is an empty list.
        /// </summary>
        public ZaldeVia.Interfaces.IQstItem GetQstObject(SymbolTables oSymbolTables)
        {
            QstItemFactory oFactory = new QstItemFactory();
            QstItemList oTotalList = new QstItemList();

            for (int lIndex = 0; lIndex < this.Count; lIndex++)
            {
                QstItemList oItemList = new QstItemList();
                oItemList.AddItem(oFactory.GetNewLong(this.m_aoAttLevs[lIndex].Att + 1));
                oItemList.AddItem(oFactory.GetNewLong(this.m_aoAttLevs[lIndex].Lev + 1));

                if (lIndex == 0)
                {
                    oItemList.AddItem(oFactory.GetNewString(ScriptMethods.STEP(this.Price, oSymbolTables)));
                }

                oTotalList.AddItem(oItemList);
            }

            return oTotalList;
        }


        #region Editing methods

        /// <param name="lAtt">0-based index</param>
        /// <param name="lLev">0-based index</param>
        public void AddAttLev(int lAtt, int lLev)
        {
            // Count is raised before the resize so that the new last slot, at Count - 1, is the
            // one written.
            this.Count++;
            Array.Resize(ref this.m_aoAttLevs, this.Count);
            this.m_aoAttLevs[this.Count - 1].Att = lAtt;
            this.m_aoAttLevs[this.Count - 1].Lev = lLev;
        }

        /// <summary>
        /// Empties the list by resetting Count, keeping a one-slot array so the array is never null
        /// after a Clear.
        /// </summary>
        public void Clear()
        {
            this.Count = 0;
            this.m_aoAttLevs = new SAttLev[1];
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Rebuilds the pairs through AddAttLev, so the clone gets its own array sized to Count
        /// instead of sharing this one.
        /// </summary>
        public override PriceAdjustment Clone()
        {
            PriceAdjustment oClone = new PriceAdjustment();
            oClone.Price = this.Price;

            for (int i = 0; i < this.Count; i++)
            {
                oClone.AddAttLev(this.m_aoAttLevs[i].Att, this.m_aoAttLevs[i].Lev);
            }
            
            return oClone;
        }

        /// <summary>
        /// lIndex must be below Count; the array is indexed directly with no check against Count.
        /// </summary>
        public void GetAttLev(int lIndex, out int lAtt, out int lLev)
        {
            lAtt = this.m_aoAttLevs[lIndex].Att;
            lLev = this.m_aoAttLevs[lIndex].Lev;
        }

        /// <summary>
        /// Writes the pairs as 1-based tuples separated by single spaces: pairs (0, 2) and (1, 0)
        /// give "(1, 3) (2, 1)", and Count 0 gives an empty string.
        /// </summary>
        public string GetPrintToFileText()
        {
            StringBuilder oBuilder = new StringBuilder();

            for (int lIndex = 0; lIndex < this.Count; lIndex++)
            {
                if (lIndex > 0)
                {
                    oBuilder.Append(" ");
                }

                oBuilder.Append("(" + (this.m_aoAttLevs[lIndex].Att + 1));
                oBuilder.Append(", " + (this.m_aoAttLevs[lIndex].Lev + 1) + ")");
            }

            return oBuilder.ToString();
        }


        /// <summary>
        /// Shifts every Att at or past lIdx up by one. Inserting at 1 turns Att values 0, 1, 3 into
        /// 0, 2, 4.
        /// </summary>
        public void HandleInsertAtt(int lIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att >= lIdx)
                {
                    this.m_aoAttLevs[i].Att++;
                }
            }
        }

        /// <summary>
        /// Touches only pairs whose Att equals lAttIdx, raising their Lev values at or past lLevIdx
        /// by one; Lev values in other Att groups keep their numbers.
        /// </summary>
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lAttIdx && this.m_aoAttLevs[i].Lev >= lLevIdx)
                {
                    this.m_aoAttLevs[i].Lev++;
                }
            }
        }

        /// <summary>
        /// Swaps Att lIdx and lIdx + 1 in one pass: with lIdx 2, Att 2 becomes 3 and Att 3 becomes
        /// 2. The else-if stops an entry that was just set to lIdx + 1 from matching the second
        /// test and reverting.
        /// </summary>
        public void HandleMoveAttDown(int lIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lIdx)
                {
                    // Down
                    this.m_aoAttLevs[i].Att = lIdx + 1;
                }
                else if (this.m_aoAttLevs[i].Att == (lIdx + 1))
                {
                    // Up
                    this.m_aoAttLevs[i].Att = lIdx;
                }
            }
        }

        /// <summary>
        /// Mirrors HandleMoveAttDown: with lIdx 2, Att 2 becomes 1 and Att 1 becomes 2, with the
        /// else-if again stopping a changed entry from being swapped back.
        /// </summary>
        public void HandleMoveAttUp(int lIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lIdx)
                {
                    // Up
                    this.m_aoAttLevs[i].Att = lIdx - 1;
                }
                else if (this.m_aoAttLevs[i].Att == (lIdx - 1))
                {
                    // Down
                    this.m_aoAttLevs[i].Att = lIdx;
                }
            }
        }

        /// <summary>
        /// Swaps Lev lLevIdx and lLevIdx + 1, but only within pairs whose Att equals lAttIdx.
        /// </summary>
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lAttIdx && this.m_aoAttLevs[i].Lev == lLevIdx)
                {
                    // Down
                    this.m_aoAttLevs[i].Lev = lLevIdx + 1;
                }
                else if (this.m_aoAttLevs[i].Att == lAttIdx && this.m_aoAttLevs[i].Lev == (lLevIdx + 1))
                {
                    // Up
                    this.m_aoAttLevs[i].Lev = lLevIdx;
                }
            }
        }

        /// <summary>
        /// Swaps Lev lLevIdx and lLevIdx - 1 inside Att group lAttIdx; for example, lLevIdx 1
        /// exchanges Lev 1 and Lev 0.
        /// </summary>
        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lAttIdx && this.m_aoAttLevs[i].Lev == lLevIdx)
                {
                    // Up
                    this.m_aoAttLevs[i].Lev = lLevIdx - 1;
                }
                else if (this.m_aoAttLevs[i].Att == lAttIdx && this.m_aoAttLevs[i].Lev == (lLevIdx - 1))
                {
                    // Down
                    this.m_aoAttLevs[i].Lev = lLevIdx;
                }
            }
        }

        /// <summary>
        /// Closes the gap after a removal by lowering every Att above lIdx. Pairs whose Att equals
        /// lIdx keep that value, and UsesAtt reports whether any exist.
        /// </summary>
        public void HandleRemoveAtt(int lIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att > lIdx)
                {
                    this.m_aoAttLevs[i].Att--;
                }
            }
        }

        /// <summary>
        /// Lowers Lev values above lLevIdx within Att group lAttIdx only. A pair holding exactly
        /// lLevIdx keeps it, and UsesLev reports whether one exists.
        /// </summary>
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lAttIdx && this.m_aoAttLevs[i].Lev > lLevIdx)
                {
                    this.m_aoAttLevs[i].Lev--;
                }
            }
        }

        

        /// <summary>
        /// Flattens the pairs into Att, Lev, Att, Lev in their 0-based form: pairs (0, 2) and (1,
        /// 0) give [0, 2, 1, 0].
        /// </summary>
        public List<int> ToListOfInt32s()
        {
            List<int> oList = new List<int>();

            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    oList.Add(m_aoAttLevs[i].Att);
                    oList.Add(m_aoAttLevs[i].Lev);
                }
            }

            return oList;
        }

        /// <summary>
        /// Returns true at the first stored pair with Att lAtt, and false when Count is 0.
        /// </summary>
        public bool UsesAtt(int lAtt)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lAtt)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both parts must match on the same pair; an Att match in one pair and a Lev match in
        /// another does not count.
        /// </summary>
        public bool UsesLev(int lAtt, int lLev)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.m_aoAttLevs[i].Att == lAtt && this.m_aoAttLevs[i].Lev == lLev)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Reads the keys GetObjectData writes. The array comes back as stored, including any spare
        /// slot, while Count limits its use.
        /// </summary>
        public PriceAdjustment(SerializationInfo info, StreamingContext context)
        {
            this.Count = info.GetInt32("Count");
            this.Price = info.GetString("Price");
            this.m_aoAttLevs = (SAttLev[])info.GetValue("m_aoAttLevs", typeof(SAttLev[]));
        }

        #region StudyFile

        /// <summary>
        /// Reads the version line, then picks a reader. Only CurrentVersion has one, and any other
        /// value throws with the stream's current line.
        /// </summary>
        public override void Load(StudyFile studyFile)
        {
            int fileVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> loader;
            bool canConvert = true;

            if (fileVersion == CurrentVersion)
            {
                loader = ReadStudyFileCurrentVersion;
                canConvert = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (canConvert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            loader(studyFile);
        }

        /// <summary>
        /// The layout must match ReadStudyFileCurrentVersion after the version line: Price as a
        /// text block, then Count, then Att and Lev on one line each for every pair.
        /// </summary>
        public override void Save(StudyFile studyFile)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteTextBlock(this.Price);

            studyFile.Stream.WriteLine(Count);
            for (int i = 0; i < Count; i++)
            {
                studyFile.Stream.WriteLine(m_aoAttLevs[i].Att);
                studyFile.Stream.WriteLine(m_aoAttLevs[i].Lev);
            }
        }

        #endregion

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Count", this.Count);
            info.AddValue("Price", this.Price);

            info.AddValue("m_aoAttLevs", this.m_aoAttLevs);
        }

        #endregion

        #region ReadStudyFile

        /// <summary>
        /// Load has already consumed the version line. With Count 0 a one-slot array is kept, as in
        /// Clear, and the loop reads no pairs.
        /// </summary>
        void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            this.Price = oStudyFile.Stream.ReadTextBlock();

            this.Count = oStudyFile.Stream.ReadLineInt32();
            if (this.Count > 0)
            {
                this.m_aoAttLevs = new SAttLev[this.Count];
            }
            else
            {
                this.m_aoAttLevs = new SAttLev[1];
            }

            for (int i = 0; i < this.Count; i++)
            {
                this.m_aoAttLevs[i].Att = oStudyFile.Stream.ReadLineInt32();
                this.m_aoAttLevs[i].Lev = oStudyFile.Stream.ReadLineInt32();
            }
        }

        #endregion

        #region Study Verification
        /// <summary>
        /// Checks only Price, as a numeric expression; the pairs are not validated here.
        /// </summary>
        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix)
        {
            ScriptMethods.VerifyNumericExpression(this.Price, oSymbolTables, oResults, strPrefix + @"Price - ");
        }
        #endregion
    }
}
