using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds the project's prohibitions in list order, plus the null-level settings; attribute and
    /// level indices inside each prohibition are zero-based and are shifted to one-based only for
    /// printing and QST output.
    /// </summary>
    public class ProhibitionManager : List<Prohibition>, ICloneable<ProhibitionManager>, IPersistProjectData
    {
        #region Class Variables
        /// <summary>
        /// Save always writes this version; Load still reads version 1 files, which stop after the
        /// prohibition list and leave print and null-level settings at their constructor defaults.
        /// </summary>
        private const int CurrentFileVersion = 2;
        #endregion

        #region Constructors
        public ProhibitionManager()
        {
            ProhibitionsPS = new PrintSettings();
            UseNullLevels = false;
            MinNullLevels = 0;
            MaxNullLevels = 0;
            NullLevelsAlignCommonAttribs = true;
            QstOffset = 0;
        }
        #endregion

        #region Properties
        public PrintSettings ProhibitionsPS { get; set; }
        public bool UseNullLevels { get; set; }
        public int MinNullLevels { get; set; }
        public int MaxNullLevels { get; set; }
        public bool NullLevelsAlignCommonAttribs { get; set; }
        #endregion

        #region Public Functions
        public void HandleInsertAtt(int att)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleInsertAtt(att);
            }
        }
        public void HandleRemoveAtt(int att)
        {
            // Walks backwards so RemoveAt does not shift entries that have not been checked yet;
            // going forwards would skip the item after each removal.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].Any(x => x.Item1 == att))
                {
                    RemoveAt(i);
                }
            }

            // Runs only after the removal pass, so the remaining prohibitions, none of which use
            // att any more, can renumber their attribute indices past the removed one.
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleRemoveAtt(att);
            }
        }
        public void HandleMoveAttUp(int att)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleMoveAttUp(att);
            }
        }
        public void HandleMoveAttDown(int att)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleMoveAttDown(att);
            }
        }
        public void HandleInsertLev(int att, int lev)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleInsertLev(att, lev);
            }
        }
        public void HandleRemoveLev(int att, int lev)
        {
            // Same reverse walk as attribute removal: only prohibitions naming this exact
            // attribute and level are dropped, and the rest are renumbered afterwards.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].Any(x => x.Item1 == att && x.Item2 == lev))
                {
                    RemoveAt(i);
                }
            }

            for (var i = 0; i < Count; i++)
            {
                this[i].HandleRemoveLev(att, lev);
            }
        }
        public void HandleMoveLevUp(int att, int lev)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleMoveLevUp(att, lev);
            }
        }
        public void HandleMoveLevDown(int att, int lev)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].HandleMoveLevDown(att, lev);
            }
        }

        /// <summary>
        /// Returns true only when the user answers No; Yes and Cancel both return false, so the
        /// caller goes ahead with the delete unless No was chosen.
        /// </summary>
        public bool QueryCancelDeleteAttributes(IList<int> attributeIndices)
        { 
            //when deleting an attribute, if it has any prohibitions we need to ask the user

            var anyToChange = false;
            for (var i = 0; i <= attributeIndices.Count - 1; i++)
            {
                if (this.Any(p => p.Any(x => x.Item1 == attributeIndices[i])))
                {
                    anyToChange = true;
                    break;
                }
            }

            if (anyToChange)
            {
                var strMessage = "One or more prohibitions use one or more of the attributes that are about to be deleted.  If these attributes are deleted then the prohibitions containing them will be deleted as well.\n\n";
                strMessage += "Would you like to continue and delete the selected attributes and the prohibitions that use them?";

                var suiResult =
                    Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
                // Only No cancels here; any other dialog result falls through to false.
                if (suiResult == BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.No)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same rule as QueryCancelDeleteAttributes: true means cancel, and it is returned only for
        /// a No answer when some prohibition uses one of the listed levels of attributeIndex.
        /// </summary>
        public bool QueryCancelDeleteLevels(int attributeIndex, IList<int> levelIndices)
        {
            var levelIndex = 0;
            bool anyToChange = false;
            
            for (var i = 0; i <= levelIndices.Count - 1; i++)
            {
                levelIndex = levelIndices[i];
                if (this.Any(p => p.Any(x => x.Item1 == attributeIndex && x.Item2 == levelIndex)))
                {
                    anyToChange = true;
                    break;
                }
            }

            if (anyToChange)
            {
                var strMessage = "One or more prohibitions use one or more of the levels that are about to be deleted.  If you delete these levels then the prohibitions containing them will also be deleted.\n\n";
                strMessage += "Would you like to delete the selected levels and the prohibitions that use them?";

                var suiResult =
                    Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
                if (suiResult == BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.No)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Header sizes other than 1, 2 or 3 print no header; the null-level section is printed
        /// whenever UseNullLevels is set, even when the list is empty.
        /// </summary>
        public void PrintToFile(IPrintToFile printToFile, Hashtable dictSettings, bool a)
        {
            switch (Convert.ToInt32(dictSettings[Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE]))
            {
                case 1:
                    printToFile.Header1("Prohibitions");
                    break;
                case 2:
                    printToFile.Header2("Prohibitions");
                    break;
                case 3:
                    printToFile.Header3("Prohibitions");
                    break;
            }

            if (Count > 0)
            {
                printToFile.WriteLine("Prohibitions are shown using (Attribute, Level) notation.");
                printToFile.WriteLine("Level 0 indicates \"All Levels\"");

                if (this.AnyNonPairwiseProhibitions())
                {
                    printToFile.WriteLine("Between-concept prohibitions show a '/' between concepts.");
                }
                
                var prohibitionTexts = new List<string>();
                for (var p = 0; p < Count; p++)
                {
                    prohibitionTexts.Add(this[p].ToString());
                }

                printToFile.NumberedList(prohibitionTexts);
                printToFile.WriteLine();
            }

            if (UseNullLevels)
            {
                printToFile.Label2("Minimum Null Levels Per Concept");
                printToFile.WriteLine(MinNullLevels.ToString());
                printToFile.Label2("Maximum Null Levels Per Concept");
                printToFile.WriteLine(MaxNullLevels.ToString());
                if (NullLevelsAlignCommonAttribs)
                {
                    printToFile.WriteLine("Align Common Attributes on the Same Row");
                }

                // dictSettings must hold an AttributeManager under this key whenever UseNullLevels
                // is true, or the cast result is null and the next line throws.
                var oAttMgr = ((AttributeManager)dictSettings[Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER]);

                if (oAttMgr.GetAttributesWithNullLevelsCount() > 0)
                {
                    var attLev = oAttMgr.GetAttributeNullLevelPairs().ToList();

                    if (attLev.Count > 0)
                    {
                        for (var i = 0; i < attLev.Count; i++)
                        {
                            // Indices are zero-based in storage, so attribute 0 with null level 2
                            // prints as "Attribute 1 Null Level 3".
                            printToFile.WriteLine($"Attribute {attLev[i].Item1 + 1} Null Level {attLev[i].Item2 + 1}");
                        }
                    }
                }
            }
        }

        public void StudyVerify(AttributeManager oAttMgr, BRASATEC.Desktop.Application.Abstractions.ErrorQueryResultList oResults, string strPrefix)
        {
            strPrefix += "Prohibitions - ";
            VerifyNoAlternativeSpecificRules(oAttMgr, oResults, strPrefix);


            // MaxNullLevels may not exceed the number of attributes that have a null level; with
            // three such attributes, a maximum of 4 is reported as an error.
            if (UseNullLevels && MaxNullLevels > oAttMgr.GetAttributesWithNullLevelsCount())
            {
                oResults.Add(new BRASATEC.Desktop.Application.Abstractions.ErrorQueryResult(BRASATEC.Desktop.Application.Abstractions.ErrorQueryResultType.Error, strPrefix + $"The value for \"Maximum Null Levels Per Concept\" on the \"Null Levels\" tab in the \"Prohibitions\" dialog must be less than or equal to {oAttMgr.GetAttributesWithNullLevelsCount()} (the number of attributes with a null level)."));
            }
        }

        /// <summary>
        /// Reports at most one alternative-specific pattern, the first one
        /// FindAlternativeSpecificAttribute returns.
        /// </summary>
        private void VerifyNoAlternativeSpecificRules(AttributeManager attributeManager,
            BRASATEC.Desktop.Application.Abstractions.ErrorQueryResultList results, string prefix)
        {
            if (this is null)
            {
                return;
            }

            var mappedProhibitions = MapProhibitions();

            if (FindAlternativeSpecificAttribute(attributeManager, mappedProhibitions, out var alternativeSpecificAttribute,
                out var attributesInvolvedInAlternativeSpecific))
            {
                // Shifted to one-based so the message matches the attribute numbers the user sees.
                alternativeSpecificAttribute++;
                attributesInvolvedInAlternativeSpecific =
                    attributesInvolvedInAlternativeSpecific.Select(a => a + 1).ToList();

                string attributesString;

                // Two attributes read "1 and 2"; any other count reads as a list such as "1, 2,
                // and 3".
                if (attributesInvolvedInAlternativeSpecific.Count == 2)
                {
                    attributesString = $"{attributesInvolvedInAlternativeSpecific[0]} and {attributesInvolvedInAlternativeSpecific[1]}";
                }
                else
                {
                    attributesString =
                        $"{string.Join(", ", attributesInvolvedInAlternativeSpecific.Take(attributesInvolvedInAlternativeSpecific.Count - 1))}, and {attributesInvolvedInAlternativeSpecific[attributesInvolvedInAlternativeSpecific.Count - 1]}";
                }

                results.Add(new BRASATEC.Desktop.Application.Abstractions.ErrorQueryResult(BRASATEC.Desktop.Application.Abstractions.ErrorQueryResultType.Error, prefix + $"A collection of prohibitions involving attributes {attributesString} prohibits all levels of attribute {alternativeSpecificAttribute}.  Please remove these prohibitions and specify Alternative Specific rules instead."));
            }
        }

        /// <summary>
        /// Constructs a dictionary of every prohibition, mapped by: their attribute count, each prohibition's attribute,
        /// and that attribute's levels present on the prohibition.
        /// </summary>
        /// <returns>The dictionary described in the function summary.</returns>
        private IDictionary<int, IDictionary<int, IDictionary<int, IList<IList<AttributeLevelPair>>>>> MapProhibitions()
        {
            //Dictionary<attribute count, Dictionary<attribute, Dictionary<level, List<every prohibition on this number of attributes containing the attribute/level combo>>>>
            var dictProhibitions = new Dictionary<int, IDictionary<int, IDictionary<int, IList<IList<AttributeLevelPair>>>>>();

            //fill dictProhibitions
            foreach (var prohibition in this.Where(p => p is not null))
            {
                //grab the current prohibition's attributes
                var prohib = new List<AttributeLevelPair>();
                // Each tuple is read as (attribute, level); the pairs keep the prohibition's own
                // order, which the hash below depends on.
                foreach (var tuple in prohibition)
                {
                    var att = tuple.Item1;
                    var lev = tuple.Item2;
                    prohib.Add(new AttributeLevelPair()
                    {
                        Att = att,
                        Lev = lev
                    });
                }

                //The the number of attributes in the prohibition
                var numAtts = prohib.Count;
                // Prohibitions are grouped by size first, so only prohibitions with the same
                // number of pairs are ever compared with each other.
                if (!dictProhibitions.ContainsKey(numAtts))
                {
                    //New numeric prohibition - add the new dictionary
                    dictProhibitions.Add(numAtts,
                        new Dictionary<int, IDictionary<int, IList<IList<AttributeLevelPair>>>>());
                }

                //go through all the attributes
                foreach (var attLev in prohib)
                {
                    // A prohibition lands once under every attribute/level it contains, so the
                    // same list object is shared by several buckets.
                    if (!dictProhibitions[numAtts].ContainsKey(attLev.Att))
                    {
                        //New attribute in prohibition - add the dictionary
                        dictProhibitions[numAtts].Add(attLev.Att, new Dictionary<int, IList<IList<AttributeLevelPair>>>());
                    }

                    //then add the list
                    if (!dictProhibitions[numAtts][attLev.Att].ContainsKey(attLev.Lev))
                    {
                        //New level in attribute - add the list
                        dictProhibitions[numAtts][attLev.Att].Add(attLev.Lev, new List<IList<AttributeLevelPair>>());
                    }

                    //now that the dictionary structure is set, add the prohibition
                    dictProhibitions[numAtts][attLev.Att][attLev.Lev].Add(prohib);
                }
            }

            // Outer key is pair count, then attribute, then level; each leaf holds every
            // prohibition of that size containing that attribute/level.
            return dictProhibitions;
        }

        /// <summary>
        /// Creates a hash code for a prohibition from its attribute and level pairs.
        /// </summary>
        /// <param name="prohibition">A requested attribute's level prohibition that we'll be hashing.</param>
        /// <param name="skipAttLev">This only skips one attribute and level combo when creating the hash code, thus
        /// producing a hash code for a prohibition as if that referenced attribute/level combo did not exist in the
        /// prohibition list.</param>
        /// <returns>A hash code for the prohibition.</returns>
        internal static int CreateProhibitionHashCode(IList<AttributeLevelPair> prohibition, AttributeLevelPair skipAttLev)
        {
            //the count is part of the hash code
            var hash = prohibition.Count;

            // Order-sensitive: the same pairs in another order hash differently, and the same pair
            // listed twice is skipped both times. Equal hashes are taken as a match with no
            // further check, so a collision would be read as a match.
            for (var i = 0; i < prohibition.Count; i++)
            {
                var item = prohibition[i];
                // A pair is skipped only when both Att and Lev match skipAttLev.
                if (item.Att != skipAttLev.Att || item.Lev != skipAttLev.Lev)
                {
                    //these two formulas are arbitrary
                    hash = (hash * 17) + item.Att;
                    // Worked example: pairs (0,1),(2,3) with (0,1) skipped start at hash 2, then
                    // 2*17+2=36, then 36*31+3=1119.
                    hash = (hash * 31) + item.Lev;
                }
            }

            return hash;
        }

        /// <summary>
        /// Given a data structure containing a map of prohibitions, found via
        /// <see cref="ProhibitionManager.MapProhibitions"/>, search the collection for any alternative-specific behavior
        /// as a result of the current set of prohibitions.
        /// An alternative-specific condition is defined as: an attribute containing all of its possible levels as
        /// prohibited combinations with other attributes and levels.
        /// </summary>
        /// <param name="attributeManager">The attribute manager containing all of the possible attributes as
        /// specified by the study.</param>
        /// <param name="mappedProhibitions">The mapped prohibitions, found via
        /// <see cref="ProhibitionManager.MapProhibitions"/>.</param>
        /// <param name="alternativeSpecificAttribute">Set to the reference attribute the alternative-specific rule
        /// is specified over, or <c>0</c> if the function returns false.</param>
        /// <param name="attributesInvolvedInAlternativeSpecific">Set to a list of all the attributes involved in the
        /// alternative-specific behavior, or an empty list if the function returns false. These indices are zero-based.</param>
        /// <returns><c>true</c> if an alternative-specific condition is detected, <c>false</c> otherwise.</returns>
        internal static bool FindAlternativeSpecificAttribute(AttributeManager attributeManager,
            IDictionary<int, IDictionary<int, IDictionary<int, IList<IList<AttributeLevelPair>>>>> mappedProhibitions,
            out int alternativeSpecificAttribute, out IList<int> attributesInvolvedInAlternativeSpecific)
        {
            alternativeSpecificAttribute = 0;
            attributesInvolvedInAlternativeSpecific = new List<int>();
            foreach (var kvp in mappedProhibitions)
            {
                foreach (var kvpatt in kvp.Value)
                {
                    // attOne is the candidate attribute whose every level might be prohibited
                    // against the same remaining pairs.
                    var attOne = kvpatt.Key;

                    //this is a dictionary mapping the key of the level of the above
                    //attribute that is prohibited, to a list of all prohibitions containing it
                    var attLevPerLev = kvpatt.Value;

                    //first: if there aren't the same amount of prohibition keys for attOne as attOne has levels,
                    //no AS condition
                    if (attLevPerLev.Count != attributeManager.GetLevelCounts()[attOne] ||
                        Enumerable.Range(0, attLevPerLev.Count).Any(l => !attLevPerLev.ContainsKey(l)))
                    {
                        // Needs a bucket for every level of attOne, keyed 0 through count-1,
                        // because level 0 and the indices below are looked up by number.
                        continue;
                    }

                    //second: iterate over the prohibitions containing level 0 of attOne
                    foreach (var arbitraryAttLevPair in attLevPerLev[0])
                    {
                        // Only a two-pair prohibition whose two pairs are equal is skipped; in
                        // longer prohibitions repeated pairs are left as they are.
                        if (arbitraryAttLevPair.Count == 2)
                        {
                            //skip a pair whose two elements are the same
                            if (arbitraryAttLevPair[0].Equals(arbitraryAttLevPair[1]))
                            {
                                continue;
                            }
                        }

                        //get the hash for "this" prohibition - all of it minus the current attribute and level
                        //we're iterating over. Then we can compare these hash codes to the prohibitions of the
                        //other levels of the attribute

                        //attOne and level 0 is the reference (non-arbitrary) att+lev pair
                        var hashProhibitionToMatch = CreateProhibitionHashCode(arbitraryAttLevPair,
                                new AttributeLevelPair {Att = attOne, Lev = 0});
                        // Level 0 is the reference: each other level must have some prohibition
                        // whose remaining pairs hash the same as this one's.
                        var satisfiesAsCondition = true;

                        //start at 1 because level 0 was used above
                        for (var attLevel = 1; attLevel < attLevPerLev.Count && satisfiesAsCondition; attLevel++)
                        {
                            var attributeMatchOccurred = false;

                            //search the list of possible level prohibitions to find
                            //a prohibition matching on the other items in our list of prohibitions
                            for (var attProhibitionLevelIndex = 0;
                                attProhibitionLevelIndex < attLevPerLev[attLevel].Count && !attributeMatchOccurred;
                                attProhibitionLevelIndex++)
                            {
                                var attributeLevelCollection = attLevPerLev[attLevel][attProhibitionLevelIndex];
                                var attematchingHashProhibitionToMatch = CreateProhibitionHashCode(attributeLevelCollection,
                                        new AttributeLevelPair {Att = attOne, Lev = attLevel});
                                // With levels 0..2 of attOne, (attOne,0)+(3,1), (attOne,1)+(3,1)
                                // and (attOne,2)+(3,1) all reduce to the hash of (3,1), so attOne
                                // is fully prohibited beside (3,1).
                                if (hashProhibitionToMatch == attematchingHashProhibitionToMatch)
                                {
                                    attributeMatchOccurred = true;
                                }
                            }

                            //if we made it here, we did not find a matching prohibition for the current attribute we're
                            //looking at, so we did not find the AS condition
                            if (!attributeMatchOccurred)
                            {
                                satisfiesAsCondition = false;
                            }
                        }

                        if (satisfiesAsCondition)
                        {
                            //if we made it here, we have found alternative-specific behavior
                            //set up the accessors
                            alternativeSpecificAttribute = attOne;
                            // The list holds every attribute in the level-0 prohibition, attOne
                            // included, still zero-based.
                            attributesInvolvedInAlternativeSpecific = arbitraryAttLevPair.Select(attLev => attLev.Att).ToList();
                            return satisfiesAsCondition;
                        }

                    }
                }
            }

            return false;
        }

        public int QstOffset { get; set; }

        public Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetAcaQstObject()
        {
            var qstItemList = new Desktop.Data.Lighthouse.QstItem.Core.QstItemList();
            for (var j = 0; j < Count; j++)
            {
                for (var k = 0; k < this[j].Count; k++)
                {
                    this[j].GetAttributeLevelPair(k, out var item, out var item2);
                    qstItemList.Add(new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(item + 1));
                    // -1 is passed through unchanged rather than shifted; every other level index
                    // goes out one-based.
                    if (item2 == -1)
                    {
                        qstItemList.Add(new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(item2));
                    }
                    else
                    {
                        qstItemList.Add(new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(item2 + 1));
                    }
                }
            }

            return qstItemList;
        }

        /// <summary>
        /// Same values as GetAcaQstObject but nested: one list per prohibition, and inside it one
        /// two-item list per pair instead of a flat sequence.
        /// </summary>
        public Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetAcbcQstObject()
        {
            var qstItemList = new Desktop.Data.Lighthouse.QstItem.Core.QstItemList();
            for (var j = 0; j < Count; j++)
            {
                var qstItemList2 = new Desktop.Data.Lighthouse.QstItem.Core.QstItemList();
                for (var k = 0; k < this[j].Count; k++)
                {
                    var qstItemList3 = new Desktop.Data.Lighthouse.QstItem.Core.QstItemList();
                    this[j].GetAttributeLevelPair(k, out var item, out var item2);
                    qstItemList3.Add(new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(item + 1));
                    if (item2 == -1)
                    {
                        qstItemList3.Add(new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(item2));
                    }
                    else
                    {
                        qstItemList3.Add(new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(item2 + 1));
                    }

                    qstItemList2.Add(qstItemList3);
                }

                qstItemList.Add(qstItemList2);
            }

            return qstItemList;
        }

        object ICloneable.Clone() => Clone();
        /// <summary>
        /// QstOffset is not copied, so the clone always starts with QstOffset 0.
        /// </summary>
        public ProhibitionManager Clone()
        {
            var newPMan = new ProhibitionManager();

            newPMan.AddRange(this.Select(x => x.Clone()));
            newPMan.ProhibitionsPS = ProhibitionsPS.Clone();
            newPMan.UseNullLevels = UseNullLevels;
            newPMan.MinNullLevels = MinNullLevels;
            newPMan.MaxNullLevels = MaxNullLevels;
            newPMan.NullLevelsAlignCommonAttribs = NullLevelsAlignCommonAttribs;

            return newPMan;
        }

        
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();
            // An older file is loaded only when the reader agrees to convert; otherwise loading
            // stops with a cancellation, not a version error.
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 1:
                    LoadV1(reader, projectConversion, dependencies);
                    break;
                case 2:
                    LoadV2(reader, projectConversion, dependencies);
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        private void LoadV1(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Clear();
            var count = reader.ReadLineInt32();
            for (var j = 0; j < count; j++)
            {
                var prohibition = new Prohibition();
                prohibition.Load(reader, projectConversion, dependencies);
                Add(prohibition);
            }
        }

        private void LoadV2(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Field order here must match Save exactly, as the stream has no field names.
            Clear();
            var count = reader.ReadLineInt32();
            for (var j = 0; j < count; j++)
            {
                var prohibition = new Prohibition();
                prohibition.Load(reader, projectConversion, dependencies);
                Add(prohibition);
            }
            ProhibitionsPS.Load(reader, projectConversion, dependencies);
            UseNullLevels = reader.ReadLineBoolean();
            MinNullLevels = reader.ReadLineInt32();
            MaxNullLevels = reader.ReadLineInt32();
            NullLevelsAlignCommonAttribs = reader.ReadLineBoolean();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            for (var j = 0; j < Count; j++)
            {
                this[j].Save(writer, dependencies);
            }
            ProhibitionsPS.Save(writer, dependencies);
            writer.WriteLine(UseNullLevels);
            writer.WriteLine(MinNullLevels);
            writer.WriteLine(MaxNullLevels);
            writer.WriteLine(NullLevelsAlignCommonAttribs);
        }
        #endregion

        /// <summary>
        /// The number of attribute/level pairs in the longest prohibition; 0 with none.
        /// </summary>
        public int GetLongestProhibLength() => Count == 0 ? 0 : this.Max(p => p.Count);
    }

    internal static class ProhibitionManagerExtensions
    {
        /// <summary>
        /// Compares prohibitions by position, so the same rules in a different order count as a
        /// change. Min and max null levels matter only while null levels are on, and the print
        /// settings and alignment flag are never compared.
        /// </summary>
        public static bool ChangesConjointDesign(this ProhibitionManager prohibitionManager, ProhibitionManager compareToManager)
        {
            if (compareToManager.Count != prohibitionManager.Count)
            {
                return true;
            }

            for (var i = 0; i < prohibitionManager.Count; i++)
            {
                if (!(prohibitionManager[i].Equals(compareToManager[i])))
                {
                    return true;
                }
            }

            if (compareToManager.UseNullLevels != prohibitionManager.UseNullLevels)
            {
                return true;
            }

            if (compareToManager.UseNullLevels)
            {
                if (compareToManager.MinNullLevels != prohibitionManager.MinNullLevels)
                {
                    return true;
                }

                if (compareToManager.MaxNullLevels != prohibitionManager.MaxNullLevels)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool AnyNonPairwiseProhibitions(this ProhibitionManager prohibitionManager)
        {
            return prohibitionManager.Any(x => !x.IsPair());
        }

        public static void RemoveProhibitionsInvolvingAttribute(this ProhibitionManager prohibitionManager, int att)
        {
            //when deleting an attribute, if it has any prohibitions they have to be removed
            for (var j = prohibitionManager.Count - 1; j >= 0; j--)
            {
                if (prohibitionManager[j].Any(x => x.Item1 == att))
                {
                    prohibitionManager.RemoveAt(j);
                }
            }
        }
        
        public static void RemovePairsInvolvingAttributes(this ProhibitionManager prohibitionManager, int att1, int att2)
        {
            // Backwards for the same index-shift reason as the removal loops above; only two-pair
            // prohibitions are tested, and the two attributes may match in either order.
            for (var i = prohibitionManager.Count - 1; i >= 0; i--)
            {
                if (prohibitionManager[i].IsPair())
                {
                    prohibitionManager[i].GetAttributeLevelPair(0, out var att, out _);
                    prohibitionManager[i].GetAttributeLevelPair(1, out var ashAtt, out _);
                    if (((att1 == att) && (att2 == ashAtt)) ||
                        ((att1 == ashAtt) && (att2 == att)))
                    {
                        prohibitionManager.RemoveAt(i);
                    }
                }
            }
        }
    }
}
