/*
 * Holds the attributes of an exercise as a list of IAttribute. It builds the nested Qst object
 * that describes each ACBC attribute, pulling alternative-specific rules, must-have labels and
 * price scripts from the exercise. Persistence writes a version, a count, then a type tag and the
 * attribute's own data for each entry. Load reads either that layout or an older version 1 layout
 * in which every entry is read as an ACBC attribute, and reads the older layout only after the
 * user agrees to convert. The Handle* methods keep the list, and each ACBC attribute's level
 * prices, in step with insertions, moves and removals of attributes and levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AttributeArray : StorableModel<AttributeArray>, IDisposable, IEnumerable<IAttribute>
    {
        /// <summary>
        /// Version 2 is the tagged layout read by ReadStudyFileCurrentVersion; version 1 is read by
        /// ReadStudyFileVersion1.
        /// </summary>
        private const int CurrentVersion = 2;

        /// <summary>
        /// Only ACBC attributes produce entries, keyed by their 1-based position in the whole list,
        /// so attributes of other types leave gaps in the keys. Example: types [ACBC, PLACEHOLDER,
        /// ACBC] give keys "1" and "3". oExercise is read for every ACBC attribute, for its rule
        /// manager, design parameters and must-have template.
        /// </summary>
        public IQstItem GetQstObject(bool bIncludePrice, WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration, AcbcExercise oExercise)
        {
            var oQstFactory = new QstItemFactory();

            // Keys of the outer object are left readable, since each key is an attribute's
            // position number.
            var oResult = new QstObject { ObfuscateKeys = false };
            for (int i = 0; i < m_aoAttributes.Count; ++i)
            {
                IAttribute oIAttribute = m_aoAttributes[i];

                if (oIAttribute.AttributeType == EAttributeType.Enum.ACBC)
                {
                    var oObj = new QstObject { QstType = "ACBCAtt" };
                    var oItem = (AcbcAttribute)oIAttribute;

                    oObj.AddItem("level_list", oQstFactory.GetNewString(oItem.LevelListName));
                    oObj.AddItem("sequential_order", oQstFactory.GetNewLong((int)oItem.SequenceOrder));
                    oObj.AddItem("preference_order", oQstFactory.GetNewLong(oItem.PreferenceOrder.AttributeRankOrderToLegacyIndex()));
                    // The remove_byo flag is written only when the attribute is left out of BYO;
                    // when the key is absent, the attribute is included.
                    if (!oItem.IncludeInByo)
                    {
                        oObj.AddItem("remove_byo", oQstFactory.GetNewLong(1));
                    }


                    // alternative specific
                    AttributeRuleModel oRule;
                    // conditional_atts is written only when a rule exists for attribute i. Each
                    // inverted level rule key becomes a 1-based key whose value maps each listed
                    // level, also 1-based, to 1.
                    if (oExercise.AlternativeSpecificManager.TryGetAttributeRule(i, out oRule))
                    {
                        var oQstObjectRule = new QstObject() {ObfuscateKeys = false};

                        // for specified levels won't be chosen
                        foreach (KeyValuePair<int, SortedSet<int>> oKey in oExercise.AlternativeSpecificManager.GetInvertedLevelRules(i).ToDictionary(
                                     kvp => kvp.Key, 
                                     kvp => new SortedSet<int>(kvp.Value))
                                )
                        {
                            QstObject oQstObjectLevelRule = new QstObject() { ObfuscateKeys = false };

                            foreach (int lValue in oKey.Value)
                            {
                                // increment to compensate for the place holder attribute
                                oQstObjectLevelRule.AddItem((lValue + 1).ToString(), oQstFactory.GetNewLong(1));
                            }
                            // Example: an inverted rule {0: {2, 4}} yields "1" -> {"3": 1, "5":
                            // 1}.
                            oQstObjectRule.AddItem((oKey.Key + 1).ToString(), oQstObjectLevelRule);
                        }
                        oObj.AddItem("conditional_atts", oQstObjectRule);
                    }



                    // primary atts
                    QstItemList oQstItemPrimaryAtts = new QstItemList();
                    // Collects the 1-based positions of switch or conditional statement attributes
                    // that hold attribute i as a conditional attribute; i itself is skipped.
                    for (int j = 0; j < m_aoAttributes.Count; ++j)
                    {
                        if (j != i)
                        {
                            EAttributeType.Enum oType = m_aoAttributes[j].AttributeType;
                            switch (oType)
                            {
                                case EAttributeType.Enum.SWITCH_STATEMENT:
                                case EAttributeType.Enum.CONDITIONAL_STATEMENT:
                                    if (oExercise.AlternativeSpecificManager.ContainsConditionalAttributeWithinPrimaryAttribute(j,i))
                                    {
                                        oQstItemPrimaryAtts.AddItem(oQstFactory.GetNewLong(j + 1));
                                    }
                                    break;
                            }
                        }
                    }

                    // missing_text and primary_atts are emitted only when at least one primary
                    // attribute was found, and missing_text only when its text is not blank.
                    if(oQstItemPrimaryAtts.Count > 0)
                    {

                        if (!string.IsNullOrWhiteSpace(oItem.MissingLevelText))
                        {
                            oObj.AddItem("missing_text", oQstFactory.GetNewString(
                            ScriptMethods.EmbeddedScriptToEmbeddedPerl(oItem.MissingLevelText, symbolTable, configuration)));
                        }

                        oObj.AddItem("primary_atts", oQstItemPrimaryAtts);
                    }

                    // must haves
                    if (oExercise.DesignParams.NumMustHaves > 0)
                    {
                        var oQstMustHave = new QstObject();
                        // Per-attribute labels are used only when that mode is on and i has a
                        // sequence order. Otherwise the shared labels and location for all
                        // attributes apply.
                        if (oExercise.MustHaveTemplate.LeastMostLabelPerAttributeMode && oExercise.MustHaveTemplate.AttributesWithSequenceOrder.Contains(i))
                        {
                            // The position of i in AttributesWithSequenceOrder indexes the
                            // parallel label and location lists. Example: a list [0, 3] with i = 3
                            // gives sequenceIndex 1, so AtLeastLabels[1], AtMostLabels[1] and
                            // LeastMostLabelLocations[1] are used.
                            int sequenceIndex = oExercise.MustHaveTemplate.AttributesWithSequenceOrder.IndexOf(i);
                            oQstMustHave.AddItem("at_least_text", oQstFactory.GetNewString(
                            ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.MustHaveTemplate.AtLeastLabels[sequenceIndex], symbolTable, configuration)));
                            oQstMustHave.AddItem("at_most_text", oQstFactory.GetNewString(
                            ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.MustHaveTemplate.AtMostLabels[sequenceIndex], symbolTable, configuration)));
                            oQstMustHave.AddItem("position", new QstString
                            {
                                Value = oExercise.MustHaveTemplate.LeastMostLabelLocations[sequenceIndex] == ELeastMostLabelLocation.Enum.LEFT ? "left" : "right"
                            });
                        }
                        else
                        {
                            oQstMustHave.AddItem("at_least_text", oQstFactory.GetNewString(
                                ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.MustHaveTemplate.AtLeastLabelsAllAtts, symbolTable, configuration)));
                            oQstMustHave.AddItem("at_most_text", oQstFactory.GetNewString(
                                ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.MustHaveTemplate.AtMostLabelsAllAtts, symbolTable, configuration)));
                            oQstMustHave.AddItem("position", new QstString
                            {
                                Value = oExercise.MustHaveTemplate.LeastMostLabelLocationAllAtts == ELeastMostLabelLocation.Enum.LEFT ? "left" : "right"
                            });
                        }

                        oObj.AddItem("must_have", oQstMustHave);
                    }

                    // prices
                    if (bIncludePrice)
                    {
                        var oQstPrices = new QstItemList();
                        foreach (string p in oItem.LevelPrices)
                            oQstPrices.AddItem(oQstFactory.GetNewString(ScriptMethods.ScriptToEmbeddedPerl(p, symbolTable, configuration)));
                        oObj.AddItem("prices", oQstPrices);
                    }
                    // remove_rules marks an attribute that is excluded from must-have and
                    // unacceptable rules; the key is absent otherwise.
                    if (!oItem.IncludeInMustHavesUnacceptables)
                    {
                        oObj.AddItem("remove_rules", oQstFactory.GetNewLong(1));
                    }

                    oResult.AddItem((i + 1).ToString(), oObj);
                }
            }

            return oResult;
        }

        /// <summary>
        /// Version 1 sets shouldConvert, so the user is asked before the older reader runs, and a
        /// refusal throws StudyConversionCancelException. Version 2 loads directly, and any other
        /// version throws with the current stream line.
        /// </summary>
        public void Load(StudyFile studyFile, int lExerciseId, IProjectConversion projectConversion)
        {
            int versionNum = studyFile.Stream.ReadLineInt32();

            // We have to do this here because at the invoke, the
            // study crashes. Need to do this to determine if the user
            // cancels or continues after the conversion warning
            bool shouldConvert = true;
            Action<StudyFile, IProjectConversion> loadMethod = null;
            Action<StudyFile, int, IProjectConversion> preversion1LoadMethod = null;

            switch (versionNum)
            {
                case 1:
                    preversion1LoadMethod = ReadStudyFileVersion1;
                    break;
                case 2:
                    loadMethod = ReadStudyFileCurrentVersion;
                    shouldConvert = false;
                    break;
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (shouldConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // Exactly one of the two delegates is set here, chosen by the same switch that set
            // shouldConvert.
            if (shouldConvert)
            {
                preversion1LoadMethod(studyFile, lExerciseId, projectConversion);
            }
            else
            {
                loadMethod(studyFile, projectConversion);
            }
        }

        /// <summary>
        /// This layout is read back by ReadStudyFileCurrentVersion: version, count, then for each
        /// attribute its integer type tag followed by its own data.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(m_aoAttributes.Count);
            foreach (var oAtt in m_aoAttributes)
            {
                studyFile.Stream.WriteLine((int) oAtt.AttributeType);
                oAtt.Save(studyFile);
            }
        }

        /// <summary>
        /// The list is cleared first so that loading replaces the contents rather than appending.
        /// Each tag picks the concrete type to create before that object reads its own data from
        /// the stream.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            int lAttCount = oStudyFile.Stream.ReadLineInt32();

            m_aoAttributes.Clear();

            for (int i = 0; i < lAttCount; i++)
            {
                EAttributeType.Enum oAttType = (EAttributeType.Enum) oStudyFile.Stream.ReadLineInt32();
                switch (oAttType)
                {
                    case EAttributeType.Enum.ACBC:
                        m_aoAttributes.Add(new AcbcAttribute());
                        break;
                    // currently the placeholder/summed price att is stored as a base attribute
                    // technically we don't have to load specifically it but we'll do it anyway in case something changes
                    case EAttributeType.Enum.PLACEHOLDER:
                    // These types are stored as BaseAttribute, so the tag is copied onto the new
                    // object to keep its type after loading.
                    case EAttributeType.Enum.SUMMED_PRICE:
                        m_aoAttributes.Add(new BaseAttribute{ AttributeType = oAttType});
                        break;

                }

                // The newly created attribute at position i reads its data directly after its tag,
                // matching the order in which Save wrote them.
                m_aoAttributes[i].Load(oStudyFile, projectConversion);
            }
        }
        
        /// <summary>
        /// Each feature is read with the older format, which advances lAttIndex. The results
        /// replace the contents of this collection.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, int lExerciseId, IProjectConversion _)
        {
            var lAttIndex = 0;
            int lAttCount = oStudyFile.Stream.ReadLineInt32();

            m_aoAttributes.Clear();

            var oACBCAttList = new Hashtable();
            for (int i = 0; i < lAttCount; i++)
            {
                var oItem = new AcbcAttribute();
                // lAttIndex is passed by reference so the older reader can advance it; after each
                // call it holds the key used for that attribute.
                oItem.ReadStudyFilePriorVersion(oStudyFile, ref lAttIndex);
                // Hashtable.Add throws ArgumentException if two attributes leave lAttIndex at the
                // same value.
                oACBCAttList.Add(lAttIndex, oItem);
                m_aoAttributes.Add(oItem);
            }
        }

        public int Count => m_aoAttributes.Count;

        public IAttribute this[int lIndex]
        {
            get => m_aoAttributes[lIndex];
            set => m_aoAttributes[lIndex] = value;
        }

        public void Add(IAttribute oAttribute)
        {
            m_aoAttributes.Add(oAttribute);
        }

        public bool AttributeTypeExists(EAttributeType.Enum enumType)
        {
            return m_aoAttributes.Exists(a => a.AttributeType == enumType);
        }

        /// <summary>
        /// Each attribute is copied through its own Clone, so the new array shares no IAttribute
        /// instances with this one.
        /// </summary>
        public override AttributeArray Clone()
        {
            return new AttributeArray { m_aoAttributes = m_aoAttributes.Select(a => a.Clone()).ToList() };
        }

        /// <summary>
        /// Returns -1 when no attribute has the type.
        /// </summary>
        public int GetFirstIdxOfType(EAttributeType.Enum enumType)
        {
            return m_aoAttributes.FindIndex(a => a.AttributeType == enumType);
        }

        public int GetNumAttributesOfType(EAttributeType.Enum enumType)
        {
            return m_aoAttributes.Count(a => a.AttributeType == enumType);
        }

        /// <summary>
        /// A newly inserted attribute starts as a PLACEHOLDER base attribute at lIdx. Later
        /// attributes shift by one place, which also shifts their 1-based keys in GetQstObject.
        /// </summary>
        public void HandleInsertAtt(int lIdx)
        {
            var oNewAtt = new BaseAttribute { AttributeType = EAttributeType.Enum.PLACEHOLDER };
            Insert(oNewAtt, lIdx);
        }

        /// <summary>
        /// Only ACBC attributes hold level prices, and other types are left unchanged. A new level
        /// gets an empty price string at lLevIdx so the prices stay aligned with the level list.
        /// </summary>
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            IAttribute oAtt = m_aoAttributes[lAttIdx];
            if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                ((AcbcAttribute) oAtt).LevelPrices.Insert(lLevIdx, "");
        }

        public void HandleMoveAttDown(int lIdx)
        {
            m_aoAttributes.MoveDown(lIdx);
        }

        public void HandleMoveAttUp(int lIdx)
        {
            m_aoAttributes.MoveUp(lIdx);
        }

        /// <summary>
        /// Level moves shift the matching price by the same step, so each price stays with its
        /// level.
        /// </summary>
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            IAttribute oAtt = m_aoAttributes[lAttIdx];
            if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                ((AcbcAttribute) oAtt).LevelPrices.MoveDown(lLevIdx);
        }

        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            IAttribute oAtt = m_aoAttributes[lAttIdx];
            if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                ((AcbcAttribute) oAtt).LevelPrices.MoveUp(lLevIdx);
        }

        public void HandleRemoveAtt(int lIdx)
        {
            Remove(lIdx);
        }

        /// <summary>
        /// Removing the price at lLevIdx keeps the remaining prices aligned with the remaining
        /// levels.
        /// </summary>
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            IAttribute oAtt = m_aoAttributes[lAttIdx];
            if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                ((AcbcAttribute) oAtt).LevelPrices.RemoveAt(lLevIdx);
        }

        /// <summary>
        /// Names are compared ordinally without regard to case, but only ACBC attributes are
        /// renamed; a matching attribute of another type keeps the old name.
        /// </summary>
        public void HandleRenameList(string strOldName, string strNewName)
        {
            foreach (IAttribute oAtt in m_aoAttributes)
            {
                if (string.Compare(strOldName, oAtt.LevelListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                        ((AcbcAttribute) oAtt).LevelListName = strNewName;
                }
            }
        }

        public void Insert(IAttribute oAttribute, int lIndex)
        {
            m_aoAttributes.Insert(lIndex, oAttribute);
        }

        public void Remove(int lIndex)
        {
            m_aoAttributes.RemoveAt(lIndex);
        }

        public void RemoveAll()
        {
            m_aoAttributes.Clear();
        }

        /// <summary>
        /// Replaces the attribute at lIdx in place, unlike HandleInsertAtt, so the count and the
        /// positions of the other attributes stay the same.
        /// </summary>
        public void SetPlaceholderAtt(int lIdx)
        {
            var oNewAtt = new BaseAttribute { AttributeType = EAttributeType.Enum.PLACEHOLDER };
            m_aoAttributes[lIdx] = oNewAtt;
        }

        public AttributeArray()
        {
            m_aoAttributes = new List<IAttribute>();
        }

        /// <summary>
        /// Disposing only empties the list; the removed attributes are not disposed here.
        /// </summary>
        public void Dispose()
        {
            RemoveAll();
        }
        #region enumerable
        public IEnumerator<IAttribute> GetEnumerator()
        {
            return m_aoAttributes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// The position in this list is the attribute index that GetQstObject passes to the
        /// alternative-specific manager and looks up in the must-have template.
        /// </summary>
        private List<IAttribute> m_aoAttributes;
    }
}
