/*
 * Keeps an ACBC exercise's attribute and level settings in step with the project lists it names:
 * one attribute list whose members are attributes, and for each attribute a level list whose
 * members are its levels. Attributes, price adjustments, prohibitions and conditional
 * relationships are indexed by list position, so ProcessMessage updates all four together whenever
 * list members are added, deleted or moved or a parent list changes. StudyVerify checks the setup
 * and appends errors and warnings. CreateAttributeManager builds a conjoint attribute and level
 * model from the current lists, and PrepareTestStudy trims the settings and copies simplified
 * lists into a test project. LighthouseProject must be set, through the constructor or
 * UpdateProjectReference, before any member that looks up lists, and Load and Save stream the
 * parts in one fixed order after a version number.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Besides holding the settings, the class is a clonable, persistable study-tree node and a
    /// message listener that reacts to list edits made elsewhere in the project.
    /// </summary>
    public class AcbcAttributeListManager : BRASATEC.Extensions.Core.ICloneable<AcbcAttributeListManager>, ICloneable,
        ILighthouseProjectReference, IMessageEventListener, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save always writes this number first. Load accepts 1 and 2, and a version below this one
        /// is read only when reader.ShouldConvert() agrees; otherwise loading stops with
        /// ProjectConversionCanceledException.
        /// </summary>
        private const int CurrentFileVersion = 2;

        /// <summary>
        /// The listener id is the runtime type name, so a derived type would report its own name
        /// rather than this class's.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Starts with an empty attribute list name and empty collections. The conditional
        /// relationship manager receives a reference to this instance. AlternativeSpecificManager
        /// has no setter, so this constructor is the only place it is assigned; Clone passes in a
        /// clone of it.
        /// </summary>
        public AcbcAttributeListManager(AlternativeSpecificManager alternativeSpecificManager, ILighthouseProject lighthouseProject)
        {
            LighthouseProject = lighthouseProject;
            AlternativeSpecificManager = alternativeSpecificManager;
            AttributeListName = "";
            Attributes = new AcbcAttributeList();
            CondRelManager = new ConditionalRelationshipManager(this);
            SummedPricing = new AcbcSummedPricing();
            Prohibitions = new ProhibitionManager();
            PriceAdjustments = new AcbcPriceAdjustmentList();
            MergedRowManager = new MergedRowGroupList();
        }

        /// <summary>
        /// Name of the attribute list. Lookups through ListManager.FirstOrDefault compare it with
        /// exact case, while the event handlers compare names case-insensitively. An empty name
        /// means no list is assigned, which is the state HandleDeleteLists leaves behind.
        /// </summary>
        public string AttributeListName { get; set; }

        /// <summary>
        /// Entry i belongs to member i of the attribute list's parent list. Each entry has a type
        /// (Normal, SummedPrice or Placeholder), and a Normal entry also carries a level list name
        /// and per-level prices.
        /// </summary>
        public AcbcAttributeList Attributes { get; set; }

        /// <summary>
        /// Indexed by attribute and level like Attributes. It is shifted alongside Attributes on
        /// every insert, remove and move.
        /// </summary>
        public ConditionalRelationshipManager CondRelManager { get; set; }

        /// <summary>
        /// Price adjustments are verified only when a summed price attribute exists, and they are
        /// shifted alongside Attributes on list edits.
        /// </summary>
        public AcbcPriceAdjustmentList PriceAdjustments { get; set; }

        /// <summary>
        /// CreateAttributeManager hands this object to the AttributeManager it builds. List edits
        /// shift it alongside Attributes.
        /// </summary>
        public ProhibitionManager Prohibitions { get; set; }

        /// <summary>
        /// Verified only when some attribute has the SummedPrice type. It is saved and loaded right
        /// after Attributes.
        /// </summary>
        public AcbcSummedPricing SummedPricing { get; set; }

        /// <summary>
        /// Cloned with the rest of the settings. None of the list-edit handlers here update it.
        /// </summary>
        public MergedRowGroupList MergedRowManager { get; set; }

        public AlternativeSpecificManager AlternativeSpecificManager { get; }

        /// <summary>
        /// Returns one LhsConjointAttribute for each member of the attribute list's parent,
        /// labelled with the member's internal label or display text. A Normal attribute gets
        /// levels from its level list's parent. A SummedPrice attribute is added with no levels.
        /// Any other type, such as Placeholder, is added only when bIncludeInvalidListMembers is
        /// true. If the attribute list cannot be resolved, the result has no attributes but still
        /// carries Prohibitions.
        /// </summary>
        public AttributeManager CreateAttributeManager(bool bIncludeInvalidListMembers = false)
        {
            var oAttMan = new AttributeManager();

            var oAttList = LighthouseProject.ListManager.GetParentListByNameOrDefault(AttributeListName);

            if (oAttList != null)
            {
                // The loop runs over the parent list's count but reads Attributes at the same
                // index. This depends on the invariant that ProcessMessage keeps the two the same
                // length and order.
                for (int i = 0; i < oAttList.Count; i++)
                {
                    var oIAtt = Attributes[i];

                    var lhsAtt = new LhsConjointAttribute
                    {
                        DisplayText = oAttList[i].GetInternalLabelOrDisplayText()
                    };

                    switch (oIAtt.AttributeType)
                    {
                        case AcbcAttributeType.Normal:
                            // levelList is the named list itself, which may be constructed, and is
                            // consulted only for its ListType. The members come from oLevList, its
                            // parent.
                            var levelList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == oIAtt.LevelListName);

                            var oLevList = LighthouseProject.ListManager.GetParentListByNameOrDefault(oIAtt.LevelListName);
                            if (oLevList != null)
                            {
                                foreach (ListItem listItem in oLevList)
                                {
                                    // Exclusive members of a constructed level list must sit at
                                    // the end of the parent list, a rule StudyVerify enforces, so
                                    // stopping at the first one keeps exactly the levels before
                                    // it. For example, parent members A, B and an exclusive X give
                                    // levels A and B. A predefined list never takes this break,
                                    // and with bIncludeInvalidListMembers set every member becomes
                                    // a level.
                                    if (!bIncludeInvalidListMembers && levelList.ListType == QListType.Constructed && listItem.IsExclusive)
                                    {
                                        //If we encounter an 'exclusive' flag on a list member, 
                                        //exit the loop, we don't care about the rest.
                                        break;
                                    }

                                    var lev = new LhsConjointLevel
                                    {
                                        DisplayText = listItem.GetInternalLabelOrDisplayText()
                                    };

                                    lhsAtt.Add(lev);
                                }
                            }

                            // The attribute is added even when its level list did not resolve. It
                            // then keeps its position with zero levels, so later attribute indexes
                            // still line up.
                            oAttMan.Add(lhsAtt);
                            break;
                        case AcbcAttributeType.SummedPrice:
                            oAttMan.Add(lhsAtt);
                            break;
                        default:
                            // Placeholder slots are normally omitted, which makes the returned
                            // attributes fewer than the list members. Callers wanting one entry
                            // per member pass true.
                            if (bIncludeInvalidListMembers)
                                oAttMan.Add(lhsAtt);
                            break;
                    }
                }
            }

            // The manager's prohibitions are exactly this object's Prohibitions, assigned after
            // all attributes have been built.
            oAttMan.ProhibitionManager = Prohibitions;

            return oAttMan;
        }

        /// <summary>
        /// Return whether the attribute at this position uses a list or not.
        /// </summary>
        public bool IsAttribute(int lAttListIndex)
        {
            // Normal and SummedPrice both count as attributes here; only a Placeholder, an
            // attribute slot without a list of levels, returns false. The index must be within
            // Attributes.
            return Attributes[lAttListIndex].AttributeType != AcbcAttributeType.Placeholder;
        }

        /// <summary>
        /// Check whether this list is used by some part of this Acbc exercise.
        /// </summary>
        public bool IsListUsed(string listName)
        {
            // The attribute list counts first, as reported by the list manager's
            // IsListOrIsParentList check. After that, the level list named by every attribute is
            // tested, placeholders included, and the first match returns true.
            if (LighthouseProject.ListManager.IsListOrIsParentList(listName, AttributeListName))
                return true;

            for (int i = 0; i < Attributes.Count; i++)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listName, Attributes[i].LevelListName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Check whether this list is the parent of a constructed list used as a list of levels.
        /// </summary>
        public bool IsListParentOfConstructedLevelList(string listName)
        {
            // An attribute is skipped when it has no level list, or when its level list is
            // listName itself (compared case-insensitively). That way only a different list,
            // constructed and related to listName through IsListOrIsParentList, produces true.
            for (int i = 0; i < Attributes.Count; i++)
            {
                string levelListName = Attributes[i].LevelListName;
                if (string.IsNullOrEmpty(levelListName)) continue;
                if (string.Compare(listName, levelListName, StringComparison.OrdinalIgnoreCase) == 0) continue;
                var levelList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == levelListName);
                if (levelList.ListType == QListType.Constructed && LighthouseProject.ListManager.IsListOrIsParentList(listName, levelListName)) return true;
            }
            return false;
        }

        /// <summary>
        /// Appends findings to errorQueryResults, each message prefixed with errorPrefix except the
        /// license message. The checks run in this order: the attribute list exists, attribute
        /// labels are unique, there are enough attributes, the license is not exceeded, list-type
        /// rules, per-level-list rules, label warnings, pricing, and conditional relationships.
        /// When the attribute list or its parent cannot be resolved, everything up to the label
        /// warnings is skipped, but the pricing and conditional relationship checks still run.
        /// </summary>
        public void StudyVerify(AcbcExercise acbcExercise, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            IAcbcAttribute oIAtt;
            AcbcAttribute oAtt;
            PredefinedList parentList = null;
            PredefinedList parentLevelList;

            bool foundAttributeWithNoInternalLabel = false;
            bool foundLevelWithNoInternalLabel = false;

            string strMsg;
            bool canContinueVerifying = true;

            var lighthouseProject = LighthouseProject;
            var predefinedList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == AttributeListName);
            // A named list whose parent cannot be resolved stops the main checks without adding
            // any message. Only a missing attribute list is reported as an error.
            if (predefinedList != null)
            {
                parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(predefinedList.Name);
                if (parentList == null)
                {
                    canContinueVerifying = false;
                }
            }
            else
            {
                canContinueVerifying = false;
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Attributes - A list must be specified."));
            }

            if (canContinueVerifying)
            {
                // Uniqueness checks are skipped in AcbcTestDesign mode. In every other mode, each
                // parent member is checked once.
                if (LighthouseProject.StudyMode != ProjectMode.AcbcTestDesign)
                {
                    var predefinedListItemDisplayTexts = new HashSet<string>();
                    var predefinedListItemInternalLabels = new HashSet<string>();
                    for (int i = 0; i < parentList.Count; i++)
                    {
                        // This only raises a flag. A single combined warning is added near the end
                        // of the method, however many attributes match.
                        if (!foundAttributeWithNoInternalLabel && parentList[i].FriendlyLabel == "" && DisplayTextStringHelpers.ShouldConsiderInternalLabel(parentList[i].DisplayText))
                        {
                            foundAttributeWithNoInternalLabel = true;
                        }

                        bool isInternalLabelDuplicate = false;

                        //Check for duplicate internal labels
                        if (!predefinedListItemInternalLabels.Add(parentList[i].GetInternalLabelOrDisplayText()))
                        {
                            isInternalLabelDuplicate = true;
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + $"The text for attribute {i + 1} is not unique."));
                        }

                        //Check for duplicate display text
                        if (!isInternalLabelDuplicate && !predefinedListItemDisplayTexts.Add(parentList[i].DisplayText))
                        {
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"The display text for attribute {i + 1} is not unique."));
                        }
                    }
                }

                // Every Normal attribute counts, plus exactly one for the summed price however
                // many SummedPrice entries exist. For example, one Normal plus a SummedPrice makes
                // 2 and passes, while one Normal and two Placeholders make 1 and fail.
                int cAttributes = Attributes.Count(x => x.AttributeType == AcbcAttributeType.Normal);
                if (Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
                    cAttributes++;

                if (cAttributes < 2)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Attributes - " + $"The minimum number of attributes is {2}.  A List of Levels must be specified for at least {2} attributes (less the Summed Pricing Attribute if applicable)."));
                }

                // IsLicenseExceeded supplies the complete message through strMsg, which is added
                // as it is without errorPrefix.
                if (acbcExercise.IsLicenseExceeded(out strMsg))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strMsg));
                }


                // Preview mode skips the list-type rules below, for the attribute list here and
                // for the level lists further down.
                if (LighthouseProject.StudyMode != ProjectMode.Preview)
                {
                    // With a predefined attribute list, every Placeholder adds its own copy of the
                    // error, so three placeholders give three identical messages. SummedPrice
                    // entries are not placeholders and pass.
                    if (predefinedList.ListType == QListType.Predefined)
                    {
                        errorQueryResults.AddRange(Attributes.Where(t => t.AttributeType == AcbcAttributeType.Placeholder)
                            .Select(t => new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Attributes - A List of Levels must be specified for all attributes (except the Summed Pricing Attribute if applicable).")));

                        if (parentList.HasExclusiveListItem)
                        {
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Attributes - An Attribute List based on a predefined list may not have any list members marked \"Exclusive\".  This requires using a constructed list for the Attribute List."));
                        }
                    }
                    else //Constructed
                    {
                        // With a constructed attribute list, placeholders may only trail. For
                        // example, Normal, Placeholder, Normal is reported, while Normal, Normal,
                        // Placeholder is accepted. The scan stops at the first violation, so at
                        // most one error is added.
                        bool foundPlaceholder = false;
                        bool foundAttributeAfterPlaceholder = false;
                        for (int i = 0; i <= Attributes.Count - 1; i++)
                        {
                            if (Attributes[i].AttributeType == AcbcAttributeType.Placeholder)
                            {
                                foundPlaceholder = true;
                            }
                            else
                            {
                                if (foundPlaceholder)
                                {
                                    foundAttributeAfterPlaceholder = true;
                                    break;
                                }
                            }
                        }

                        if (foundAttributeAfterPlaceholder)
                        {
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Attributes - With an Attribute List based on a constructed list, attributes without a list of levels defined are only allowed at the end of the attribute list."));
                        }
                    }
                }

                // Level checks apply only to Normal attributes whose level list's parent resolves.
                // Attributes with an unresolved list are passed over without a message.
                for (int att = 0; att < Attributes.Count; att++)
                {
                    oIAtt = Attributes[att];
                    if (oIAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        oAtt = (AcbcAttribute)oIAtt;

                        string strListName = oAtt.LevelListName;
                        var levelList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == strListName);
                        parentLevelList = lighthouseProject.ListManager.GetParentListByNameOrDefault(strListName);

                        if (parentLevelList != null)
                        {
                            if (LighthouseProject.StudyMode != ProjectMode.AcbcTestDesign)
                            {
                                var predefinedListItemDisplayTexts = new HashSet<string>();
                                var predefinedListItemInternalLabels = new HashSet<string>();

                                for (int i = 0; i < parentLevelList.Count; i++)
                                {
                                    if (!foundLevelWithNoInternalLabel && parentLevelList[i].FriendlyLabel == "" && DisplayTextStringHelpers.ShouldConsiderInternalLabel(parentLevelList[i].DisplayText))
                                    {
                                        foundLevelWithNoInternalLabel = true;
                                    }

                                    bool isInternalLabelDuplicate = false;

                                    //Check for duplicate internal labels
                                    if (!predefinedListItemInternalLabels.Add(parentLevelList[i].GetInternalLabelOrDisplayText()))
                                    {
                                        isInternalLabelDuplicate = true;
                                        // Unlike the attribute checks above, a repeated level
                                        // internal label is only a warning. Messages number
                                        // attributes and levels from 1.
                                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"The text for attribute {att + 1} level {i + 1} is not unique."));
                                    }

                                    //Check for duplicate display text
                                    if (!isInternalLabelDuplicate && !predefinedListItemDisplayTexts.Add(parentLevelList[i].DisplayText))
                                    {
                                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"The display text for attribute {att + 1} level {i + 1} is not unique."));
                                    }
                                }
                            }

                            // There must be one level price entry per parent list member. A
                            // mismatch is reported as an internal error naming both counts.
                            if (parentLevelList.Count != oAtt.LevelPrices.Count)
                            {
                                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Pricing - Level Prices - " +
                                              strListName +
                                              " - " +
                                              $"Internal Error #1!  The number of parent list items ({parentLevelList.Count}) of the list of levels does not match the number of levels associated with the level prices ({oAtt.LevelPrices.Count}).  Please email support@vendor.example for assistance."));
                            }

                            //This one really shouldn't ever happen...it would be a Lighthouse bug.
                            if (parentLevelList.Count < 1)
                            {
                                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Levels '" + strListName + "' - " + $"The minimum number of list members allowed for a level list (or parent list) is {1}."));
                            }

                            // The warning about more than 7 levels applies only to predefined
                            // level lists. Constructed lists can bring in a subset of the levels
                            // for each respondent.
                            if (levelList.ListType == QListType.Predefined && parentLevelList.Count > 7)
                            {
                                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + "List of Levels '" + strListName + "' - " + $"Carrying more than about {7} levels of an attribute forward to a respondent's ACBC questionnaire may lead to problems achieving stable utility estimation. Each level may not have enough exposures per respondent to ensure reasonable individual-level estimation. You might consider reducing the number of levels for the attribute, using constructed lists (so that only a subset of relevant levels are brought into each respondent's ACBC questionnaire), and/or increasing the number of product concepts each respondent evaluates."));
                            }

                            // A single level is an error. An empty list was already reported by
                            // the check above.
                            if (parentLevelList.Count == 1)
                            {
                                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Levels '" + strListName + "' - Single level attributes are not allowed."));
                            }

                            // Only runs when an alternative-specific rule exists for this
                            // attribute. For each level, the candidates start as the Normal
                            // attributes included in BYO. Each inverted rule maps an attribute
                            // index to the levels of att it applies to, and an attribute is
                            // dropped when its set lacks the current level. If 2 to MinAttsToVary
                            // attributes remain, a warning is raised. For example, with
                            // MinAttsToVary 3, BYO attributes {0,1,2,4}, and attribute 4's set
                            // lacking level 1, level 1 leaves {0,1,2}, which is 3 and draws a
                            // warning.
                            if (AlternativeSpecificManager.TryGetAttributeRule(att, out var attributeRuleModel))
                            {
                                for (var levelIndex = 0; levelIndex < parentLevelList.Count; levelIndex++)
                                {
                                    // The BYO test and the candidate set are rebuilt for every
                                    // level, so the removals made for one level never carry over
                                    // to the next.
                                    if (Attributes.Any(x => x.AttributeType == AcbcAttributeType.Normal && ((AcbcAttribute) x).IncludeInByo))
                                    {
                                        var includedAttIndexes = new HashSet<int>(Attributes
                                            .Select((x, index) => new {Attribute = x, Index = index})
                                            .Where(a => a.Attribute.AttributeType == AcbcAttributeType.Normal && ((AcbcAttribute) a.Attribute).IncludeInByo)
                                            .Select(a => a.Index));

                                        var invertedLevelRules = AlternativeSpecificManager.GetInvertedLevelRules(att);
                                        foreach (var invertedLevelRule in invertedLevelRules)
                                        {
                                            if (!invertedLevelRule.Value.Contains(levelIndex))
                                            {
                                                includedAttIndexes.Remove(invertedLevelRule.Key);
                                            }
                                        }

                                        if (includedAttIndexes.Count > 1 && includedAttIndexes.Count <= acbcExercise.DesignParams.MinAttsToVary)
                                        {
                                            var warningMessage = $"We recommend you decrease the Minimum Attributes to Vary from BYO Selections.  Currently, if the respondent chooses a \"{parentLevelList[levelIndex].GetInternalLabelOrDisplayText()}\" in the BYO question then no other \"{parentLevelList[levelIndex].GetInternalLabelOrDisplayText()}\" concept can be shown since you are asking ACBC to generate near-neighbor concepts by varying at minimum {acbcExercise.DesignParams.MinAttsToVary} attributes from the BYO-selected concept.";
                                            // When the level has no usable text, the message names
                                            // the level by its 1-based position instead.
                                            if (string.IsNullOrWhiteSpace(parentLevelList[levelIndex].GetInternalLabelOrDisplayText()))
                                            {
                                                warningMessage = $"We recommend you decrease the Minimum Attributes to Vary from BYO Selections.  Currently, if the respondent chooses attribute \"{levelIndex + 1}\" in the BYO question then no other attribute \"{levelIndex + 1}\" concept can be shown since you are asking ACBC to generate near-neighbor concepts by varying at minimum {acbcExercise.DesignParams.MinAttsToVary} attributes from the BYO-selected concept.";
                                            }

                                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, $"{errorPrefix}Minimum Attributes to Vary from BYO Selections - {warningMessage}"));
                                        }
                                    }
                                }
                            }

                            // Exclusive members are rejected outright in predefined level lists.
                            // In constructed level lists they may only appear at the end of the
                            // parent list.
                            if (LighthouseProject.StudyMode != ProjectMode.Preview)
                            {
                                if (levelList.ListType == QListType.Predefined) //Predefined
                                {
                                    if (parentLevelList.HasExclusiveListItem)
                                    {
                                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Levels '" + strListName + "' - A List of Levels based on a predefined list may not have any list members marked \"Exclusive\".  This requires using a constructed list for the List of Levels."));
                                    }
                                }
                                else //Constructed
                                {
                                    // For example, A, X (exclusive), B is reported, while A, B, X
                                    // is accepted. The scan stops at the first non-exclusive
                                    // member that follows an exclusive one.
                                    bool foundExclusive = false;
                                    bool foundAttributeAfterExclusive = false;
                                    foreach (ListItem listItem in parentLevelList)
                                    {
                                        if (listItem.IsExclusive)
                                        {
                                            foundExclusive = true;
                                        }
                                        else
                                        {
                                            if (foundExclusive)
                                            {
                                                foundAttributeAfterExclusive = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (foundAttributeAfterExclusive)
                                    {
                                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "List of Levels '" + strListName + "' - With a List of Levels based on a constructed list, list members marked \"Exclusive\" are only allowed at the end of the parent list.  (These members will not be included in analysis.)"));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Both label warnings are added at most once per call, after all attributes and levels
            // have been scanned.
            if (foundAttributeWithNoInternalLabel)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + "The display text for some attributes is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations."));
            }

            if (foundLevelWithNoInternalLabel)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + "The display text for some levels is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations."));
            }

            // Pricing is verified only when a summed price attribute exists. Each non-empty level
            // price of a Normal attribute must pass VerifyNumericExpression, and empty prices are
            // skipped.
            if (Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
            {
                SummedPricing.StudyVerify(acbcExercise, errorQueryResults, errorPrefix);

                for (int att = 0; att < Attributes.Count; att++)
                {
                    oIAtt = Attributes[att];
                    if (oIAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        oAtt = (AcbcAttribute)oIAtt;

                        for (int lev = 0; lev < oAtt.LevelPrices.Count; lev++)
                        {
                            if (!string.IsNullOrEmpty(oAtt.LevelPrices[lev]))
                            {
                                errorQueryResults.AddRange(
                                    lighthouseProject.VerifyNumericExpression(oAtt.LevelPrices[lev],
                                        errorPrefix + "Pricing - Level Prices - " + oAtt.LevelListName + " - ", true));
                            }
                        }
                    }
                }

                PriceAdjustments.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
            }

            //Check conditional relationships for some error conditions.
            for (int cr = 0; cr < CondRelManager.Count; cr++)
            {
                // Every attribute named by every conditional relationship must be Normal, with a
                // parent level list that resolves and has at least one member. bFound starts true,
                // meaning a problem, and is cleared only when such levels are found.
                // GetAttributeIndex is assumed to return an index within Attributes.
                for (int attInCr = 0; attInCr < CondRelManager[cr].AttributeCount; attInCr++)
                {
                    bool bFound = true;

                    int attIndex = CondRelManager[cr].GetAttributeIndex(attInCr);

                    //Ensure the attribute in the conditional relationship uses levels.
                    oIAtt = Attributes[attIndex];
                    if (oIAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        oAtt = (AcbcAttribute)oIAtt;
                        parentLevelList = lighthouseProject.ListManager.GetParentListByNameOrDefault(oAtt.LevelListName);
                        if (parentLevelList != null && parentLevelList.Count > 0)
                            bFound = false;
                    }

                    if (bFound)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Conditional Relationship " + (cr + 1).ToString() + " - " + $"Attribute {attIndex + 1} may not participate in a conditional relationship unless levels are specified for the attribute."));
                    }
                }
            }
            // The relationship manager's own checks run after the per-attribute level check above.
            CondRelManager.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
        }

        /// <summary>
        /// Edits this instance and then equips oTestStudy with lists. Placeholder attributes are
        /// removed from Attributes only. For the attribute list and each Normal attribute's level
        /// list, a predefined list of that name already in oTestStudy is used as it is. Otherwise
        /// the list is resolved in oOrigStudy, with a constructed list replaced by its parent, and
        /// a blank copy is added to oTestStudy. Throws when the attribute list, a level list or a
        /// parent cannot be resolved.
        /// </summary>
        public void PrepareTestStudy(ILighthouseProject oOrigStudy, ILighthouseProject oTestStudy)
        {
            int i;
            IQList oList;

            //Handle placeholders
            i = 0;
            // The index advances only when nothing was removed, because removal shifts the next
            // attribute into slot i. For example, N, P, P, N becomes N, N.
            while (i < Attributes.Count)
            {
                if (Attributes[i].AttributeType == AcbcAttributeType.Placeholder)
                {
                    Attributes.HandleRemoveAtt(i);
                }
                else
                    i++;
            }

            var attributeList = oTestStudy.ListManager.FirstOrDefault(x => x.Name == AttributeListName) as PredefinedList;
            if (attributeList == null)
            {
                //It must be a constructed list...
                oList = oOrigStudy.ListManager.FirstOrDefault(x => x.Name == AttributeListName);
                if (oList == null)
                    throw new Exception("There is no assigned attribute list.");

                // Only the predefined and constructed list types set attributeList here.
                switch (oList.ListType)
                {
                    case QListType.Predefined:
                        attributeList = (PredefinedList)oList;
                        break;
                    case QListType.Constructed:
                        attributeList = oOrigStudy.ListManager.GetParentListByNameOrDefault((oList as ConstructedList).Parent);
                        if (attributeList == null)
                            throw new Exception("There is no assigned parent list for the attribute list.");
                        break;
                }

                //Copy over list...
                oTestStudy.ListManager.Add(CreateTestList(attributeList));
            }

            // Indexes now refer to the attribute list with its placeholders removed.
            for (i = 0; i < Attributes.Count; i++)
            {
                var attribute = Attributes[i];
                if (attribute.AttributeType == AcbcAttributeType.Normal)
                {
                    var levelListName = attribute.LevelListName;

                    var levelList = oTestStudy.ListManager.FirstOrDefault(x => x.Name == levelListName) as PredefinedList;
                    if (levelList == null)
                    {
                        //It must be a constructed list...
                        oList = oOrigStudy.ListManager.FirstOrDefault(x => x.Name == levelListName);
                        if (oList == null)
                            throw new Exception("There is no assigned level list for attribute " + attributeList[i].GetInternalLabelOrDisplayText() + ".");

                        switch (oList.ListType)
                        {
                            case QListType.Predefined:
                                levelList = (PredefinedList)oList;
                                break;
                            case QListType.Constructed:
                                levelList = oOrigStudy.ListManager.GetParentListByNameOrDefault((oList as ConstructedList).Parent);
                                if (levelList == null)
                                    throw new Exception("There is no assigned parent list for the level list " + oList.Name + ".");

                                // j walks the parent members while lev tracks the matching level
                                // among those remaining. Removing a level shifts later levels
                                // down, so lev stays put after a removal. For example, with parent
                                // A, X (exclusive), B: A moves lev to 1, X removes level 1, and B
                                // moves lev to 2, leaving levels A and B.
                                int j = 0;
                                int lev = 0;
                                while (j < levelList.Count)
                                {
                                    if (levelList[j].IsExclusive)
                                    {
                                        Attributes.HandleRemoveLev(i, lev);
                                    }
                                    else
                                        lev++;
                                    j++;
                                }
                                break;
                        }

                        //Copy over list...
                        oTestStudy.ListManager.Add(CreateTestList(levelList));
                    }
                }
            }
        }

        /// <summary>
        /// The copy shares the same project reference, gets a clone of AlternativeSpecificManager
        /// through the constructor, and replaces each collection that constructor creates with a
        /// clone of this instance's one.
        /// </summary>
        public AcbcAttributeListManager Clone()
        {
            return new AcbcAttributeListManager(AlternativeSpecificManager.Clone(), LighthouseProject)
            {
                AttributeListName = AttributeListName,
                Attributes = Attributes.Clone(),
                CondRelManager = CondRelManager.Clone(),
                SummedPricing = SummedPricing.Clone(),
                Prohibitions = Prohibitions.Clone(),
                PriceAdjustments = PriceAdjustments.Clone(),
                MergedRowManager = MergedRowManager.Clone()
            };
        }

        object ICloneable.Clone() => Clone();

        /// <summary>
        /// Replaced through UpdateProjectReference. Every list lookup in this class goes through
        /// this reference.
        /// </summary>
        public ILighthouseProject LighthouseProject { get; private set; }

        public void UpdateProjectReference(ILighthouseProject lighthouseProject)
        {
            LighthouseProject = lighthouseProject;
        }

        /// <summary>
        /// dependencies must hold an AcbcExercise under "AcbcExercise"; the dictionary indexer
        /// throws when the key is missing. Query events can veto a change by returning a response
        /// whose Success is false. Change events adjust the settings in place, and unrecognized
        /// events fall through to a default response.
        /// </summary>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            var acbcExercise = (AcbcExercise)dependencies["AcbcExercise"];

            MessageEventResponse QueryChangeListItemIsExclusive(ListItemIsExclusiveCanChangeEvent listItemIsExclusiveCanChangeEvent)
            {
                // Only making a member exclusive can be blocked, and only when the list is the
                // parent of a constructed level list used here. Clearing the flag always passes.
                if (listItemIsExclusiveCanChangeEvent.IsExclusive && IsListParentOfConstructedLevelList(listItemIsExclusiveCanChangeEvent.ListName))
                {
                    string childListName = "The ACBC exercise '" + acbcExercise.Name + "' has a List of Levels based on a constructed list using '" + listItemIsExclusiveCanChangeEvent.ListName + "' as the parent list. The 'Exclusive' list member will not be included as a level in analysis. Please ensure the 'Exclusive' list member is at the end of the parent list and is removed (using constructed list instructions) from the constructed list.";

                    ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(childListName, "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Warning);

                    // A warning has already been shown to the user, so the caller just receives a
                    // failed response that stops the change.
                    return new MessageEventResponse("canceled", this, false);
                }

                return new MessageEventResponse();
            }

            // Asks for confirmation only when the new parent list has fewer members than the old
            // one, for the attribute list or for any level list. Cancel vetoes the change, and OK
            // lets HandleChangeParentList trim the settings afterwards. Both parent lookups are
            // cast to PredefinedList.
            MessageEventResponse QueryChangeParentList(ParentListCanChangeEvent parentListCanChangeEvent)
            {
                const string message1 =
                    "The ACBC exercise '{0}' is using the list '{1}'. The new parent list has fewer list members than the old parent list.";
                const string strMessage2 =
                    " The list is used as the list of attributes. The related attribute and level settings of removed list members will be deleted.";
                const string strMessage3 =
                    " The list is used as a list of levels. The related level settings will also be deleted.";
                const string strMessage4 = "\n\nAre you sure you want to delete the specified list members?";

                string strMessage;

                bool bBaseListChanges = false;
                PredefinedList oParentListOld;

                bool bAttrListChanges = false;
                PredefinedList oParentAttrListOld;

                if (string.Compare(parentListCanChangeEvent.ListName, AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Attribute list
                    oParentListOld =
                             (PredefinedList)
                             LighthouseProject.ListManager.FirstOrDefault(
                                 x => x.Name == parentListCanChangeEvent.OldParentListName);
                    // Growing or keeping the same size needs no question, because
                    // HandleChangeParentList only adds entries in that case.
                    if (oParentListOld != null &&
                        ((PredefinedList)
                                   LighthouseProject.ListManager.FirstOrDefault(
                                       x => x.Name == parentListCanChangeEvent.NewParentListName)).Count <
                        oParentListOld.Count)
                    {
                        bBaseListChanges = true;
                    }
                }

                // The scan stops at the first level list that would shrink, since one such case is
                // enough for the message.
                for (var i = 0; i < Attributes.Count; i++)
                {
                    if (string.Compare(parentListCanChangeEvent.ListName, Attributes[i].LevelListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        //Attribute level
                        oParentAttrListOld =
                            (PredefinedList)
                            LighthouseProject.ListManager.FirstOrDefault(
                                x => x.Name == parentListCanChangeEvent.OldParentListName);
                        if (oParentAttrListOld != null)
                        {
                            if (((PredefinedList)
                                                LighthouseProject.ListManager.FirstOrDefault(
                                                    x => x.Name == parentListCanChangeEvent.NewParentListName)).Count <
                                 oParentAttrListOld.Count)
                            {
                                bAttrListChanges = true;
                                break;
                            }
                        }
                    }
                }

                // The message always starts with message1 and ends with strMessage4. Between them,
                // strMessage2 is added for the attribute list, strMessage3 for level lists, or
                // both when both apply.
                if (bBaseListChanges || bAttrListChanges)
                {
                    //Build message
                    strMessage = string.Format(message1,
                        acbcExercise.Name,
                        parentListCanChangeEvent.ListName);
                    if (bBaseListChanges)
                    {
                        strMessage += strMessage2;
                    }
                    if (bAttrListChanges)
                    {
                        strMessage += strMessage3;
                    }
                    strMessage += strMessage4;

                    var result = ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(strMessage, "Lighthouse Studio",
                        UserInteractionOption.OKCancel,
                        UserInteractionIcon.Question);

                    // The response text is the full message shown to the user.
                    if (result == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse(strMessage, this, false);
                    }
                }

                return new MessageEventResponse();
            }

            // Each pass inserts at the same InsertIndex, so earlier insertions are pushed right
            // and the block of InsertCount new entries begins at InsertIndex. All four collections
            // get the same call so their indexes stay aligned.
            void HandleAddListItems(ListItemsAddRequestedEvent listItemsAddRequestedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsAddRequestedEvent.ListName, AttributeListName))
                {
                    for (int i = 0; i < listItemsAddRequestedEvent.InsertCount; i++)
                    {
                        Attributes.HandleInsertAtt(listItemsAddRequestedEvent.InsertIndex);
                        PriceAdjustments.HandleInsertAtt(listItemsAddRequestedEvent.InsertIndex);
                        Prohibitions.HandleInsertAtt(listItemsAddRequestedEvent.InsertIndex);
                        CondRelManager.HandleInsertAtt(listItemsAddRequestedEvent.InsertIndex);
                    }
                }

                // One event can match both the attribute list and several level lists, and each
                // match is handled.
                for (int i = 0; i < Attributes.Count; i++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsAddRequestedEvent.ListName, Attributes[i].LevelListName))
                    {
                        for (int j = 0; j < listItemsAddRequestedEvent.InsertCount; j++)
                        {
                            Attributes.HandleInsertLev(i, listItemsAddRequestedEvent.InsertIndex);
                            PriceAdjustments.HandleInsertLev(i, listItemsAddRequestedEvent.InsertIndex);
                            Prohibitions.HandleInsertLev(i, listItemsAddRequestedEvent.InsertIndex);
                            CondRelManager.HandleInsertLev(i, listItemsAddRequestedEvent.InsertIndex);
                        }
                    }
                }
            }

            void HandleDeleteListItems(ListItemsDeletedEvent listItemsDeletedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsDeletedEvent.ListName, AttributeListName))
                {
                    // Highest index first, so removing one item does not shift lower items that
                    // are still to be removed. For example, for items {1,3}, removing 1 first
                    // would make the second removal hit the item originally at 4.
                    foreach (int item in listItemsDeletedEvent.Items.OrderByDescending(x => x))
                    {
                        Attributes.HandleRemoveAtt(item);
                        PriceAdjustments.HandleRemoveAtt(item);
                        Prohibitions.HandleRemoveAtt(item);
                        CondRelManager.HandleRemoveAtt(item);
                    }
                }

                for (int i = 0; i < Attributes.Count; i++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsDeletedEvent.ListName, Attributes[i].LevelListName))
                    {
                        foreach (int item in listItemsDeletedEvent.Items.OrderByDescending(x => x))
                        {
                            Attributes.HandleRemoveLev(i, item);
                            PriceAdjustments.HandleRemoveLev(i, item);
                            Prohibitions.HandleRemoveLev(i, item);
                            CondRelManager.HandleRemoveLev(i, item);
                        }
                    }
                }
            }

            void HandleMoveListItemsUp(ListItemsMovedEvent listItemsMovedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, AttributeListName))
                {
                    // Items are handled from the lowest index up, the mirror of the highest-first
                    // order used for moves down. This keeps adjacent selected items in their order
                    // as they shift.
                    foreach (int item in listItemsMovedEvent.Items.OrderBy(x => x))
                    {
                        Attributes.HandleMoveAttUp(item);
                        PriceAdjustments.HandleMoveAttUp(item);
                        Prohibitions.HandleMoveAttUp(item);
                        CondRelManager.HandleMoveAttUp(item);
                    }
                }

                for (int i = 0; i < Attributes.Count; i++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, Attributes[i].LevelListName))
                    {
                        foreach (int item in listItemsMovedEvent.Items.OrderBy(x => x))
                        {
                            Attributes.HandleMoveLevUp(i, item);
                            PriceAdjustments.HandleMoveLevUp(i, item);
                            Prohibitions.HandleMoveLevUp(i, item);
                            CondRelManager.HandleMoveLevUp(i, item);
                        }
                    }
                }
            }

            void HandleMoveListItemsDown(ListItemsMovedEvent listItemsMovedEvent)
            {
                if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, AttributeListName))
                {
                    // Highest index first, so an item moving down does not pass a selected
                    // neighbour that has not moved yet.
                    foreach (int item in listItemsMovedEvent.Items.OrderByDescending(x => x))
                    {
                        Attributes.HandleMoveAttDown(item);
                        PriceAdjustments.HandleMoveAttDown(item);
                        Prohibitions.HandleMoveAttDown(item);
                        CondRelManager.HandleMoveAttDown(item);
                    }
                }

                for (int iAtt = 0; iAtt < Attributes.Count; iAtt++)
                {
                    if (LighthouseProject.ListManager.IsListOrIsParentList(listItemsMovedEvent.ListName, Attributes[iAtt].LevelListName))
                    {
                        foreach (int item in listItemsMovedEvent.Items.OrderByDescending(x => x))
                        {
                            Attributes.HandleMoveLevDown(iAtt, item);
                            PriceAdjustments.HandleMoveLevDown(iAtt, item);
                            Prohibitions.HandleMoveLevDown(iAtt, item);
                            CondRelManager.HandleMoveLevDown(iAtt, item);
                        }
                    }
                }
            }

            // If a deleted name matches the attribute list, every collection except SummedPricing
            // and MergedRowManager is cleared, the name is emptied, and the remaining names are
            // not examined. Otherwise each attribute whose level list matches becomes a
            // placeholder at the same position, and only the prohibitions, price adjustments and
            // conditional relationships that involve it are removed.
            void HandleDeleteLists(ListsDeletedEvent listsDeletedEvent)
            {
                foreach (string deletedListName in listsDeletedEvent.Items)
                {
                    //Check if this list (or a child of this list)
                    //is used as the attribute list (the priceadjustments, prohibitions, etc. are 
                    //not used or calculated off the attribute list).

                    if (LighthouseProject.ListManager.IsListOrIsParentListNull(deletedListName, AttributeListName))
                    {
                        AttributeListName = "";
                        Attributes.Clear();
                        Prohibitions.Clear();
                        PriceAdjustments.Clear();
                        CondRelManager.Clear();
                        break;
                    }

                    //Check each attribute...
                    var attInts = new List<int>();

                    for (int i = 0; i < Attributes.Count; i++)
                    {
                        //Check if this list (or a child of this list)
                        //is used as the levels list.

                        if (LighthouseProject.ListManager.IsListOrIsParentListNull(deletedListName, Attributes[i].LevelListName))
                        {
                            attInts.Add(i);
                        }
                    }

                    //Sort from high to low
                    attInts.Sort(new Comparison<int>((x, y) => -x.CompareTo(y)));

                    //Delete all entries for the given atts/levs
                    for (int i = 0; i < attInts.Count; i++)
                    {
                        // The attribute keeps its slot as a placeholder, so the other attribute
                        // indexes do not shift and the positions still match the attribute list.
                        var att = attInts[i];
                        Attributes.SetPlaceholderAtt(att);

                        //These methods will handle the clears for us...
                        PriceAdjustments.RemoveAdjustmentsInvolvingAtt(att);
                        Prohibitions.RemoveProhibitionsInvolvingAttribute(att);
                        CondRelManager.RemoveCondRelsInvolvingAtt(att);
                    }
                }
            }

            // Adjusts the collections to the size difference between the old and new parent lists.
            // A shrink removes trailing entries from the highest index down; for example, old 5
            // and new 3 removes 4, then 3. Growth appends at the new positions; for example, old 3
            // and new 5 inserts at 3, then 4. Nothing changes when the old parent cannot be found
            // or the counts match.
            void HandleChangeParentList(ParentListChangedEvent parentListChangedEvent)
            {
                if (string.Compare(parentListChangedEvent.ListName, AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Attribute list
                    var oParentListOld = (PredefinedList)LighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.OldParentListName);
                    if (oParentListOld != null)
                    {
                        var oParentList = (PredefinedList)LighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.NewParentListName);
                        if (oParentList.Count < oParentListOld.Count)
                        {
                            //Remove unused entries...
                            for (var i = oParentListOld.Count - 1; i >= oParentList.Count; i--)
                            {
                                Attributes.HandleRemoveAtt(i);
                                PriceAdjustments.HandleRemoveAtt(i);
                                Prohibitions.HandleRemoveAtt(i);
                                CondRelManager.HandleRemoveAtt(i);
                            }
                        }
                        else if (oParentList.Count > oParentListOld.Count)
                        {
                            //Insert new entries...
                            for (var i = oParentListOld.Count; i < oParentList.Count; i++)
                            {
                                Attributes.HandleInsertAtt(i);
                                PriceAdjustments.HandleInsertAtt(i);
                                Prohibitions.HandleInsertAtt(i);
                                CondRelManager.HandleInsertAtt(i);
                            }
                        }
                    }
                }

                //Check each attribute...
                for (int iAtt = 0; iAtt < Attributes.Count; iAtt++)
                {
                    //Check if this list is the parent for the levels list on this attribute.
                    if (string.Compare(parentListChangedEvent.ListName, Attributes[iAtt].LevelListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        //Attribute level

                        var oParentLevListOld = (PredefinedList)LighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.OldParentListName);
                        if (oParentLevListOld != null)
                        {
                            var oParentLevList = (PredefinedList)LighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.NewParentListName);
                            if (oParentLevList.Count < oParentLevListOld.Count)
                            {
                                //Remove unused entries...
                                for (var i = oParentLevListOld.Count - 1; i >= oParentLevList.Count; i--)
                                {
                                    Attributes.HandleRemoveLev(iAtt, i);
                                    PriceAdjustments.HandleRemoveLev(iAtt, i);
                                    Prohibitions.HandleRemoveLev(iAtt, i);
                                    CondRelManager.HandleRemoveLev(iAtt, i);
                                }
                            }
                            else if (oParentLevList.Count > oParentLevListOld.Count)
                            {
                                //Insert new entries...
                                for (var i = oParentLevListOld.Count; i < oParentLevList.Count; i++)
                                {
                                    Attributes.HandleInsertLev(iAtt, i);
                                    PriceAdjustments.HandleInsertLev(iAtt, i);
                                    Prohibitions.HandleInsertLev(iAtt, i);
                                    CondRelManager.HandleInsertLev(iAtt, i);
                                }
                            }
                        }
                    }
                }
            }

            // Only the two query events can produce a failed response. The remaining branches
            // always end with the default response.
            if (messageEvent is ListItemIsExclusiveCanChangeEvent listItemIsExclusiveCanChangeEvent)
            {
                var response = QueryChangeListItemIsExclusive(listItemIsExclusiveCanChangeEvent);
                if (!response.Success)
                    return response;
            }
            else if (messageEvent is ListItemsAddRequestedEvent listItemsAddRequestedEvent)
            {
                HandleAddListItems(listItemsAddRequestedEvent);
            }
            else if (messageEvent is ListItemsDeletedEvent listItemsDeletedEvent)
            {
                HandleDeleteListItems(listItemsDeletedEvent);
            }
            else if (messageEvent is ListItemsMovedEvent listItemsMovedEvent)
            {
                // Directions other than Up and Down are ignored.
                if (listItemsMovedEvent.Direction == MoveDirection.Up)
                    HandleMoveListItemsUp(listItemsMovedEvent);
                else if (listItemsMovedEvent.Direction == MoveDirection.Down)
                    HandleMoveListItemsDown(listItemsMovedEvent);
            }
            else if (messageEvent is ListNameChangedEvent listNameChangedEvent)
            {
                // The attribute list name is compared without regard to case. Attributes updates
                // any level list names that match the old name.
                if (string.Compare(listNameChangedEvent.OldListName, AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    AttributeListName = listNameChangedEvent.NewListName;
                }

                Attributes.HandleRenameList(listNameChangedEvent.OldListName, listNameChangedEvent.NewListName);
            }
            else if (messageEvent is ListsDeletedEvent listsDeletedEvent)
            {
                HandleDeleteLists(listsDeletedEvent);
            }
            else if (messageEvent is ParentListCanChangeEvent parentListCanChangeEvent)
            {
                var response = QueryChangeParentList(parentListCanChangeEvent);
                if (!response.Success)
                    return response;
            }
            else if (messageEvent is ParentListChangedEvent parentListChangedEvent)
            {
                HandleChangeParentList(parentListChangedEvent);
            }

            return new MessageEventResponse();
        }

        /// <summary>
        /// Version 1 has no price adjustments or conditional relationships, so those keep their
        /// constructor defaults. Version 2 reads all five parts in the same order Save writes them.
        /// An unknown version throws InvalidFileVersionException naming the reader's line.
        /// LighthouseProject must already be set, because the version 2 path builds an
        /// AttributeManager from the project's lists.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (fileVersion)
            {
                case 1:
                    void Load1()
                    {
                        AttributeListName = reader.ReadLine();
                        Attributes.Load(reader, projectConversion, dependencies);
                        SummedPricing.Load(reader, projectConversion, dependencies);
                        Prohibitions.Load(reader, projectConversion, dependencies);
                    }

                    Load1();
                    break;
                case 2:
                    void Load2()
                    {
                        AttributeListName = reader.ReadLine();
                        Attributes.Load(reader, projectConversion, dependencies);
                        SummedPricing.Load(reader, projectConversion, dependencies);
                        Prohibitions.Load(reader, projectConversion, dependencies);
                        PriceAdjustments.Load(reader, projectConversion, dependencies);
                        // Built only after Attributes and Prohibitions have been read, so the
                        // conditional relationships load against the loaded settings. Both entries
                        // are removed again so they do not leak to later loaders sharing the
                        // dictionary.
                        dependencies["AttributeManager"] = CreateAttributeManager(false);
                        dependencies["AlternativeSpecificManager"] = AlternativeSpecificManager;
                        CondRelManager.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("AttributeManager");
                        dependencies.Remove("AlternativeSpecificManager");
                    }

                    Load2();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Always writes the current version, in the exact order that Load2 reads, so the two must
        /// change together.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(AttributeListName);
            Attributes.Save(writer, dependencies);
            SummedPricing.Save(writer, dependencies);
            Prohibitions.Save(writer, dependencies);
            PriceAdjustments.Save(writer, dependencies);
            CondRelManager.Save(writer, dependencies);
        }

        /// <summary>
        /// Copies only the name and the count of non-exclusive members, as blank ListItems; no
        /// texts are copied. For example, four members with one exclusive give three blank items.
        /// </summary>
        internal static PredefinedList CreateTestList(PredefinedList predefinedList)
        {
            var testList = new PredefinedList(predefinedList.Name);

            foreach (ListItem listItem in predefinedList)
            {
                if (listItem.IsExclusive) continue;
                testList.Add(new ListItem());
            }

            return testList;
        }

        /// <summary>
        /// The study-tree children are the attribute entries themselves.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() => Attributes;

        /// <summary>
        /// Double dispatch: the visitor receives this instance and decides whether to descend into
        /// its children.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);
    }
}
