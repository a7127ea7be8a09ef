/*
 * Holds one price expression together with a growable array of zero-based attribute/level index
 * pairs, of which only the first Count slots are meaningful. The Handle* methods renumber the
 * stored indices in place when attributes or levels are inserted, removed or swapped, so existing
 * pairs keep pointing at the same items; they never drop pairs themselves. Pairs leave the class
 * one-based, as print text or as a nested Qst list that carries the converted price. The whole
 * record is saved and loaded as versioned, line-oriented text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcPriceAdjustment : ICloneable<AcbcPriceAdjustment>, ICloneable, IPersistProjectData
    {
        /// <summary>
        /// Backing store for the pairs. It may be null until the first AddAttLev, Clear or Load,
        /// and after Clear or an empty Load it holds one unused slot, so its Length is not the pair
        /// count.
        /// </summary>
        private AttributeLevelPair[] _attributeLevelPairs;

        public AcbcPriceAdjustment()
        {
            Price = string.Empty;
        }

        /// <summary>
        /// Number of valid pairs. Only AddAttLev, Clear and Load change it, and every loop over the
        /// array stops here rather than at the array's Length.
        /// </summary>
        public int Count { get; private set; }

        public string Price { get; set; }

        private const int CurrentFileVersion = 1;

        /// <summary>
        /// Appends a pair by growing the array by exactly one slot per call, so adding n pairs
        /// costs n copies; Array.Resize also creates the array when it is still null. Duplicate
        /// pairs are not checked.
        /// </summary>
        public void AddAttLev(int lAtt, int lLev)
        {
            Count++;
            Array.Resize(ref _attributeLevelPairs, Count);
            _attributeLevelPairs[Count - 1].Att = lAtt;
            _attributeLevelPairs[Count - 1].Lev = lLev;
        }

        /// <summary>
        /// lIndex is not checked against Count, so callers loop from 0 to Count - 1.
        /// </summary>
        public void GetAttLev(int lIndex, out int lAtt, out int lLev)
        {
            lAtt = _attributeLevelPairs[lIndex].Att;
            lLev = _attributeLevelPairs[lIndex].Lev;
        }

        /// <summary>
        /// Shifts up by one every pair whose attribute is at or after the insertion point. For
        /// example, inserting at 2 turns Att 2 into 3 and leaves Att 1 as 1.
        /// </summary>
        public void HandleInsertAtt(int lIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att >= lIdx)
                {
                    _attributeLevelPairs[a].Att++;
                }
            }
        }

        /// <summary>
        /// Same shift for levels, limited to pairs of attribute lAttIdx; levels of other attributes
        /// are untouched.
        /// </summary>
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lAttIdx &&
                    _attributeLevelPairs[a].Lev >= lLevIdx)
                {
                    _attributeLevelPairs[a].Lev++;
                }
            }
        }

        /// <summary>
        /// Swaps attributes lIdx and lIdx + 1. The if/else if changes each pair at most once, so a
        /// pair just moved to lIdx + 1 is not moved back in the same pass. Example: Att 2 becomes 3
        /// and Att 3 becomes 2.
        /// </summary>
        public void HandleMoveAttDown(int lIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lIdx)
                {
                    _attributeLevelPairs[a].Att = lIdx + 1;
                }
                else if (_attributeLevelPairs[a].Att == lIdx + 1)
                {
                    _attributeLevelPairs[a].Att = lIdx;
                }
            }
        }

        /// <summary>
        /// Mirror of HandleMoveAttDown, swapping lIdx with lIdx - 1.
        /// </summary>
        public void HandleMoveAttUp(int lIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lIdx)
                {
                    _attributeLevelPairs[a].Att = lIdx - 1;
                }
                else if (_attributeLevelPairs[a].Att == lIdx - 1)
                {
                    _attributeLevelPairs[a].Att = lIdx;
                }
            }
        }

        /// <summary>
        /// Swaps levels lLevIdx and lLevIdx + 1, only within attribute lAttIdx; the up variant
        /// below swaps with lLevIdx - 1.
        /// </summary>
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lAttIdx &&
                    _attributeLevelPairs[a].Lev == lLevIdx)
                {
                    _attributeLevelPairs[a].Lev = lLevIdx + 1;
                }
                else if (_attributeLevelPairs[a].Att == lAttIdx &&
                         _attributeLevelPairs[a].Lev == lLevIdx + 1)
                {
                    _attributeLevelPairs[a].Lev = lLevIdx;
                }
            }
        }

        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lAttIdx &&
                    _attributeLevelPairs[a].Lev == lLevIdx)
                {
                    _attributeLevelPairs[a].Lev = lLevIdx - 1;
                }
                else if (_attributeLevelPairs[a].Att == lAttIdx &&
                         _attributeLevelPairs[a].Lev == lLevIdx - 1)
                {
                    _attributeLevelPairs[a].Lev = lLevIdx;
                }
            }
        }

        /// <summary>
        /// Closes the gap left by a removed attribute by moving later attributes down one. Pairs
        /// that use lIdx itself stay as they are, so the caller must discard those first, as
        /// AcbcPriceAdjustmentList.HandleRemoveAtt does.
        /// </summary>
        public void HandleRemoveAtt(int lIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att > lIdx)
                {
                    _attributeLevelPairs[a].Att--;
                }
            }
        }

        /// <summary>
        /// Level counterpart of HandleRemoveAtt within attribute lAttIdx; pairs at lLevIdx itself
        /// likewise stay.
        /// </summary>
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lAttIdx &&
                    _attributeLevelPairs[a].Lev > lLevIdx)
                {
                    _attributeLevelPairs[a].Lev--;
                }
            }
        }

        /// <summary>
        /// Flattens the pairs into Att, Lev, Att, Lev in stored zero-based form. For example, pairs
        /// (0,1),(2,0) give [0,1,2,0]; the list is empty when Count is 0.
        /// </summary>
        public List<int> ToListOfInt32s()
        {
            List<int> l32 = new List<int>();

            if (Count > 0)
            {
                for (int a = 0; a < Count; a++)
                {
                    l32.Add(_attributeLevelPairs[a].Att);
                    l32.Add(_attributeLevelPairs[a].Lev);
                }
            }

            return l32;
        }

        /// <summary>
        /// Linear scans over the first Count pairs; the list uses them to decide which adjustments
        /// to drop.
        /// </summary>
        public bool UsesAtt(int lAtt)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lAtt)
                {
                    return true;
                }
            }
            return false;
        }

        public bool UsesLev(int lAtt, int lLev)
        {
            for (int a = 0; a < Count; a++)
            {
                if (_attributeLevelPairs[a].Att == lAtt &&
                    _attributeLevelPairs[a].Lev == lLev)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Resets to no pairs but keeps a one-slot array, matching what Load builds for a zero
        /// count.
        /// </summary>
        public void Clear()
        {
            Count = 0;
            _attributeLevelPairs = new AttributeLevelPair[1];
        }

        /// <summary>
        /// Builds one-based text with pairs separated by single spaces: stored (0,1),(2,0) prints
        /// "(1, 2) (3, 1)". The result is an empty string when Count is 0.
        /// </summary>
        public string GetPrintToFileText()
        {
            StringBuilder sb = new StringBuilder();
            for (int a = 0; a < Count; a++)
            {
                if (a > 0)
                {
                    sb.Append(" ");
                }
                sb.Append("(" + (_attributeLevelPairs[a].Att + 1) + ", " +
                          (_attributeLevelPairs[a].Lev + 1) + ")");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only the price is checked, as a numeric expression, with errors labelled errorPrefix +
        /// "Price - ". The pairs themselves are not validated here.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults,
            string errorPrefix)
        {
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(Price,
                errorPrefix + "Price - ", true));
        }

        /// <summary>
        /// Builds one sub-list per pair holding the one-based attribute and level. The price,
        /// converted by ScriptToEmbeddedPerl, is appended only to the first sub-list. With Count 0
        /// the result is an empty list and the price is not emitted at all.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            QstItemList qstAttLevPair = new QstItemList();

            for (int a = 0; a < Count; a++)
            {
                var oStructure = new BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemList
                {
                    new QstInteger(_attributeLevelPairs[a].Att + 1),
                    new QstInteger(_attributeLevelPairs[a].Lev + 1)
                };

                if (a == 0)
                {
                    oStructure.Add(
                        new QstString(ScriptMethods.ScriptToEmbeddedPerl(Price, scriptManager.AuthoringSymbolTable,
                            scriptManager.AuthoringConfiguration)));
                }

                qstAttLevPair.Add(oStructure);
            }

            return qstAttLevPair;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies the price reference, which is safe to share because strings are immutable, and
        /// re-adds each pair through AddAttLev. The clone therefore owns a separate array sized
        /// exactly to Count.
        /// </summary>
        public AcbcPriceAdjustment Clone()
        {
            AcbcPriceAdjustment oClone = new AcbcPriceAdjustment
            {
                Price = Price
            };

            for (int a = 0; a < Count; a++)
            {
                oClone.AddAttLev(_attributeLevelPairs[a].Att, _attributeLevelPairs[a].Lev);
            }

            return oClone;
        }

        /// <summary>
        /// Reads the version line first; a version below 1 asks ShouldConvert and throws
        /// ProjectConversionCanceledException when it is declined. Only version 1 has a reader, and
        /// any other version ends in InvalidFileVersionException carrying reader.Line.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            int ver = reader.ReadLineInt32();
            if (ver < 1)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch (ver)
            {
                case 1:
                {
                    // Field order must match Save: the price text block, then the count, then Att
                    // and Lev on one line each for every pair.
                    Price = reader.ReadTextBlock();
                    Count = reader.ReadLineInt32();
                    if (Count > 0)
                    {
                        _attributeLevelPairs = new AttributeLevelPair[Count];
                    }
                    else
                    {
                        // A zero or negative count still allocates one slot, as Clear does, and
                        // the loop below then reads no pairs.
                        _attributeLevelPairs = new AttributeLevelPair[1];
                    }

                    for (int a = 0; a < Count; a++)
                    {
                        _attributeLevelPairs[a].Att = reader.ReadLineInt32();
                        _attributeLevelPairs[a].Lev = reader.ReadLineInt32();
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
        /// Writes the record that Load reads back, in the same order, with indices zero-based as
        /// stored.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            writer.WriteTextBlock(Price);

            writer.WriteLine(Count);
            for (int a = 0; a < Count; a++)
            {
                writer.WriteLine(_attributeLevelPairs[a].Att);
                writer.WriteLine(_attributeLevelPairs[a].Lev);
            }
        }

    }
}
