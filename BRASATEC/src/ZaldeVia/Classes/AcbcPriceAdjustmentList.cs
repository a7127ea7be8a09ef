/*
 * Keeps the ordered collection of price adjustments and fans each operation out to its items.
 * Structural edits to attributes or levels reach every adjustment through the Handle* methods. For
 * removals, adjustments that reference the removed item are dropped first, and only then are the
 * survivors renumbered. The list also emits the whole set as a "ConditionalPrice" Qst dictionary
 * and writes a readable summary. It persists as a version line and a count, followed by each
 * item's own record.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ICalvaVelManager = BRASATEC.Desktop.Data.Lighthouse.Scripting.ICalvaVelManager;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcPriceAdjustmentList : List<AcbcPriceAdjustment>, IPersistProjectData
    {
        public AcbcPriceAdjustmentList()
            : base()
        {
        }

        /// <summary>
        /// Deep copy: each adjustment is cloned, so edits on the copy do not touch the original's
        /// pairs.
        /// </summary>
        public AcbcPriceAdjustmentList Clone()
        {
            AcbcPriceAdjustmentList oClone = new AcbcPriceAdjustmentList();
            oClone.AddRange(this.Select(x => x.Clone()));

            return oClone;
        }

        /// <summary>
        /// Wraps each adjustment's pair list under the "relationships" key, in list order.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            QstItemList qstAtts = new QstItemList();

            foreach (AcbcPriceAdjustment oAtt in this)
            {
                qstAtts.Add(oAtt.GetQstObject(scriptManager));
            }

            return new QstItemDictionary("ConditionalPrice", true)
            {
                {"relationships", qstAtts}
            };
        }

        /// <summary>
        /// Writes nothing, not even the header, when the list is empty. Each adjustment becomes one
        /// line with one-based indices: price 5 with pairs (0,1),(2,0) gives "Add 5 to the
        /// priceAdjustment of (1,2) when (3,1) occurs", and with no pairs it reads "Add 5 occurs".
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            if (Count > 0)
            {
                oFile.Header3("Price Adjustments");

                StringBuilder sb = new StringBuilder();

                foreach (AcbcPriceAdjustment priceAdjustment in this)
                {
                    sb.Append("Add " + priceAdjustment.Price);

                    for (int pair = 0; pair < priceAdjustment.Count; pair++)
                    {
                        priceAdjustment.GetAttLev(pair, out int att, out int lev);

                        att += 1;
                        lev += 1;

                        if (pair == 0)
                        {
                            sb.Append(" to the priceAdjustment of (" + att + "," + lev +
                                      ") when");

                        }
                        else
                        {
                            sb.Append(" (" + att + "," + lev + ")");
                        }
                    }

                    sb.Append(" occurs");

                    oFile.WriteLine(sb.ToString());

                    // A fresh builder for each adjustment keeps the lines from running together.
                    sb = new StringBuilder();
                }

            }
        }
        /// <summary>
        /// Every adjustment gets the same errorPrefix, so the messages do not say which adjustment
        /// failed.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults,
            string errorPrefix)
        {
            foreach (AcbcPriceAdjustment oRule in this)
            {
                oRule.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift an unvisited item into the current index
        /// and skip it.
        /// </summary>
        public void RemoveAdjustmentsInvolvingAtt(int att)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].UsesAtt(att))
                {
                    RemoveAt(i);
                }
            }
        }

        public bool UsesAtt(int att)
        {
            return this.Any(t => t.UsesAtt(att));
        }


        public void HandleInsertAtt(int att)
        {
            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleInsertAtt(att);
            }
        }

        /// <summary>
        /// Order matters here. Dropping adjustments that use att must come before renumbering,
        /// because the shift turns att + 1 into att and those adjustments would then be wrongly
        /// removed. Example: removing attribute 2 drops any adjustment with Att 2, then Att 3
        /// becomes 2.
        /// </summary>
        public void HandleRemoveAtt(int att)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].UsesAtt(att))
                {
                    RemoveAt(i);
                }
            }

            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleRemoveAtt(att);
            }
        }

        public void HandleInsertLev(int att, int lev)
        {
            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleInsertLev(att, lev);
            }
        }

        /// <summary>
        /// Same two steps for a level: drop adjustments that use (att, lev), then shift the higher
        /// levels of att down.
        /// </summary>
        public void HandleRemoveLev(int att, int lev)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].UsesLev(att, lev))
                {
                    RemoveAt(i);
                }
            }

            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleRemoveLev(att, lev);
            }
        }

        /// <summary>
        /// Move operations only renumber; they never remove an adjustment.
        /// </summary>
        public void HandleMoveAttUp(int att)
        {
            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleMoveAttUp(att);
            }
        }

        public void HandleMoveAttDown(int att)
        {
            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleMoveAttDown(att);
            }
        }

        public void HandleMoveLevUp(int att, int lev)
        {
            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleMoveLevUp(att, lev);
            }
        }

        public void HandleMoveLevDown(int att, int lev)
        {
            foreach (AcbcPriceAdjustment t in this)
            {
                t.HandleMoveLevDown(att, lev);
            }
        }

        private const int CurrentFileVersion = 1;
        /// <summary>
        /// Version handling mirrors AcbcPriceAdjustment.Load. Existing items are cleared before
        /// reading, so loading replaces the list rather than appending to it. Each item's record
        /// follows immediately on the same reader.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int ver = reader.ReadLineInt32();
            if(ver < 1)
            {
                if(!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch(ver)
            {
            case 1:
                {
                    Clear();
                    int count = reader.ReadLineInt32();

                    for(int a = 0; a < count; a++)
                    {
                        AcbcPriceAdjustment item = new AcbcPriceAdjustment();
                        item.Load(reader, projectConversion, dependencies);
                        Add(item);
                    }
                    break;
                }
            default:
                {
                    throw new InvalidFileVersionException(reader.Line);
                }
            }
        }

        /// <summary>
        /// Writes the version and count, then each item's full record in list order, which is the
        /// layout Load expects.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            foreach(var item in this)
            {
                item.Save(writer, dependencies);
            }
        }

    }
}
