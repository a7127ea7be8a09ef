/*
 * Keeps one ACBC exercise's attribute setup in step with the project's lists. This setup covers
 * the name of the attribute list, the per-attribute settings, summed pricing, prohibitions, price
 * adjustments, conditional relationships and merged rows. StudyVerify walks the attribute list and
 * each attribute's list of levels and appends errors and warnings to a result list. Save writes a
 * version number and then the parts in a fixed order, which Load reads back through a version
 * switch. As an event listener, the query handlers can ask the user through a dialog and return a
 * cancel flag. The action handlers insert, remove, move or blank attribute and level slots in the
 * attribute array, price adjustments, prohibitions and conditional relationships, always in that
 * order, so positions keep matching across these parts. The list manager is fetched from the event
 * manager by name on each use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LighthouseStudio.Core.Classes;
using CalvaVel.Tools.Evaluator;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Verifier;
using CalvaVel.Tools.Visitors;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Studio.Infrastructure.Models;
using static BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ProjectUtilityAbstractions;
using BRASATEC.ZaldeVia.Utilities;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Owns one exercise's attribute settings and the parts indexed by attribute and level
    /// position. The constructor creates every part, so none of these properties start out null.
    /// </summary>
    public class AttributeListManager : StorableModel<AttributeListManager>, IStudyNode, IEventListener
    {
        /// <summary>
        /// Supplies the list manager through GetListener("ListManager"). It is also handed to the
        /// conditional relationship manager, the merged row manager, and every AttributeManager and
        /// AttributeBase built here.
        /// </summary>
        private readonly IEventManager _eventManager;
        /// <summary>
        /// Shows the confirmation and information dialogs in the query handlers. It is also passed
        /// to the conditional relationship manager and to each AttributeManager built by
        /// CreateAttributeManager.
        /// </summary>
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Written as the first line by Save. Load reads version 2 directly, reads version 1
        /// through conversion, and rejects any other value.
        /// </summary>
        private const int CurrentVersion = 2;

        #region Public Verification Methods

        /// <summary>
        /// Appends errors and warnings to oResults and never stops at the first problem. strPrefix
        /// is put in front of every message except the license one. The order is: attribute list
        /// checks, per-attribute level checks, internal-label warnings, pricing checks, then
        /// conditional relationships. Test mode skips the text uniqueness and internal-label scans.
        /// Preview mode skips the rules that depend on whether a list is predefined or constructed.
        /// </summary>
        public void StudyVerify(
            ILighthouseProject oStudy,
            AcbcExercise oExercise,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration,
            ErrorQueryList oResults,
            String strPrefix)
        {
            IAttribute oAtt;
            AcbcAttribute acbcAtt;
            // Stays null when the attribute list can't be resolved; bContinue is then false, so
            // the loops below never read it.
            PredefinedList parentAttList = null;
            PredefinedList parentLevelsList;
            // Each flag is set by the first item that lacks an internal label. It is reported
            // once, after all other checks, rather than once per item.
            bool bMissingCleanDisplayText = false;
            bool bMissingCleanListItemText = false;

            String strMessage = "";

            // Gates only the attribute and level checks; the summed pricing and conditional
            // relationship checks further down run even when it is false.
            bool bContinue = true;
            var listManager = oStudy.ListManager;

            // Verify Our Attribute List
            IList attList = listManager.GetListByName(AttributeListName);
            if (attList != null)
            {
                // The checks below read the items of this parent PredefinedList, not of attList
                // itself.
                parentAttList = listManager.GetParentListByNameOrDefault(attList.Name);

                // A missing parent ends the attribute checks without adding a message of its own.
                if (parentAttList == null)
                {
                    bContinue = false;
                }
            }
            else
            {
                bContinue = false;

                oResults.Add(new ErrorQueryInfo(ErrorQueryType.Error,
                    strPrefix + "List of Attributes - A list must be specified."));
            }

            if (bContinue)
            {
                //Check for duplicate attribute names

                int i;

                // Uniqueness and internal-label scans of the attribute list happen only outside
                // Test mode.
                if (oStudy.StudyMode != StudyMode.Test)
                {
                    HashSet<string> setWrittenDisplayText = new HashSet<string>();
                    HashSet<string> setWrittenListItemText = new HashSet<string>();

                    for (i = 0; i < parentAttList.Count; i++)
                    {
                        // The flag needs an item with an empty friendly label whose display text
                        // StringHelpers.ShouldConsiderInternalLabel flags. Once set, later items
                        // aren't tested for it.
                        if (bMissingCleanDisplayText == false &&
                            parentAttList[i].FriendlyLabel == "" &&
                            StringHelpers.ShouldConsiderInternalLabel(parentAttList[i].DisplayText)) {
                            bMissingCleanDisplayText = true;
                        }

                        // A repeated label is an error, while a repeated display text is only a
                        // warning. Example: two items with display text "Red" and no labels both
                        // yield "Red" as label, so the second fails the label set and gives the
                        // error. Two items "Red" labelled "R1" and "R2" pass the label set but
                        // clash on display text and give the warning.
                        var bDuplicateText = false;
                        if (!setWrittenListItemText.Add(parentAttList[i].FriendlyLabelOrDisplayTextIfNone))
                        {
                            bDuplicateText = true;

                            oResults.Add(new ErrorQueryInfo(ErrorQueryType.Error,
                                strPrefix + $"The text for attribute {i + 1} is not unique."));
                        }

                        // The display text check runs only when the label was unique, so one item
                        // never yields both messages.
                        if (!bDuplicateText && !setWrittenDisplayText.Add(parentAttList[i].DisplayText))
                        {
                            var eqiError = new ErrorQueryInfo(ErrorQueryType.Warning,
                                strPrefix + $"The display text for attribute {i + 1} is not unique.");

                            oResults.Add(eqiError);
                        }
                    }
                }

                //Check if the minimum number of attributes is defined
                var attributesOfTypeAcbcCount = Attributes.GetNumAttributesOfType(EAttributeType.Enum.ACBC);
                // A summed price attribute counts toward the minimum. One ACBC attribute plus a
                // summed price gives 2 and passes; one ACBC attribute alone gives 1 and fails.
                if (Attributes.AttributeTypeExists(EAttributeType.Enum.SUMMED_PRICE))
                {
                    attributesOfTypeAcbcCount++;
                }

                // The threshold appears as a literal 2 both here and in the message text, so the
                // two have to change together.
                if (attributesOfTypeAcbcCount < 2)
                {
                    ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Error,
                        strPrefix +
                        "List of Attributes - " +
                        $"The minimum number of attributes is {2}.  " +
                        "A List of Levels must be specified for at least " + 2
                                                                          + " attributes (less the Summed Pricing Attribute if applicable).");

                    oResults.Add(eqiError);
                }

                //License Key Check
                if (oExercise.IsLicenseExceeded(out strMessage))
                {
                    ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Error,
                        strMessage);

                    oResults.Add(eqiError);
                }

                // Preview studies skip the checks that depend on the attribute list being
                // predefined or constructed.
                if (oStudy.StudyMode != StudyMode.Preview)
                {
                    if (attList.ListType == EListType.Enum.PREDEFINED)
                    {
                        // Adds one identical error per placeholder attribute, so three
                        // placeholders give three copies of the message.
                        oResults.AddRange(
                            Attributes
                                .Where(t => t.AttributeType == EAttributeType.Enum.PLACEHOLDER)
                                .Select(t => new ErrorQueryInfo(ErrorQueryType.Error,
                                    strPrefix + "List of Attributes - "
                                              + "A List of Levels must be specified for all attributes " +
                                              "(except the Summed Pricing Attribute if applicable).")));

                        // Exclusive members are rejected outright when the attribute list is
                        // predefined.
                        if (parentAttList.HasExclusiveListItem())
                        {
                            ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Error,
                                strPrefix + "List of Attributes - "
                                          +
                                          "An Attribute List based on a predefined list may not have any list members marked \"Exclusive\".  "
                                          +
                                          "This requires using a constructed list for the Attribute List.");

                            oResults.Add(eqiError);
                        }
                    }
                    else
                    {
                        // With a constructed list, placeholders may only trail. Example: types
                        // [ACBC, PLACEHOLDER, ACBC] set bAttFound at position 1 and raise the
                        // error at position 2. [ACBC, PLACEHOLDER, PLACEHOLDER] passes.
                        bool bAttFound = false;
                        bool bConstrListError = false;

                        for (int t = 0; t <= Attributes.Count - 1; t++)
                        {
                            if (Attributes[t].AttributeType == EAttributeType.Enum.PLACEHOLDER)
                            {
                                bAttFound = true;
                            }
                            else if (bAttFound)
                            {
                                bConstrListError = true;
                                break;
                            }
                        }

                        if (bConstrListError)
                        {
                            ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Error,
                                strPrefix + "List of Attributes - "
                                          +
                                          "With an Attribute List based on a constructed list, attributes without a list of levels defined " +
                                          "are only allowed at the end of the attribute list.");

                            oResults.Add(eqiError);
                        }
                    }
                }

                // Checks each ACBC attribute's list of levels and skips placeholder and summed
                // price attributes. m is the attribute's position, shown in messages as m + 1.
                for (int m = 0; m < Attributes.Count; m++)
                {
                    oAtt = Attributes[m];
                    if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                    {
                        acbcAtt = (AcbcAttribute)oAtt;

                        String strLevelListName = acbcAtt.LevelListName;
                        IList levelList = listManager.GetListByName(strLevelListName);

                        // When the parent of the level list can't be resolved, every level check
                        // for this attribute is skipped. The conditional relationship check below
                        // still reports the attribute if it takes part in a relationship.
                        parentLevelsList = listManager.GetParentListByNameOrDefault(strLevelListName);

                        if (parentLevelsList != null)
                        {
                            if (oStudy.StudyMode != StudyMode.Test)
                            {
                                //Check if all displaytext is unique for this list of levels
                                var setWrittenDisplayText = new HashSet<string>();
                                var setWrittenListItemText = new HashSet<string>();

                                // The sets are rebuilt for each attribute, so the same text in two
                                // different attributes' level lists is not a duplicate.
                                for (i = 0; i < parentLevelsList.Count; i++)
                                {
                                    #region Track clean display strings accross list element display text

                                    if (!bMissingCleanListItemText &&
                                        parentLevelsList[i].FriendlyLabel == "" &&
                                        StringHelpers.ShouldConsiderInternalLabel(parentLevelsList[i].DisplayText)) {
                                        bMissingCleanListItemText = true;
                                    }

                                    bool bDuplicateText = false;
                                    // Unlike in the attribute list, a repeated level label is only
                                    // a warning.
                                    if (!setWrittenListItemText.Add(
                                        parentLevelsList[i].FriendlyLabelOrDisplayTextIfNone))
                                    {
                                        bDuplicateText = true;
                                        ErrorQueryInfo eqiError =
                                            new ErrorQueryInfo(ErrorQueryType.Warning,
                                                strPrefix + $"The text for attribute {m + 1} level {i + 1} is not unique.");

                                        oResults.Add(eqiError);
                                    }

                                    if (!bDuplicateText && !setWrittenDisplayText.Add(parentLevelsList[i].DisplayText))
                                    {
                                        ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Warning,
                                            strPrefix +
                                            $"The display text for attribute {m + 1} level {i + 1} is not unique.");

                                        oResults.Add(eqiError);
                                    }

                                    #endregion Track clean display strings accross list element display text
                                }
                            }

                            // Level prices are kept one per parent list item, so the two counts
                            // must match. A mismatch means the price slots fell out of step with
                            // the list.
                            if (parentLevelsList.Count != acbcAtt.LevelPrices.Count)
                            {
                                oResults.Add(new ErrorQueryInfo(ErrorQueryType.Error,
                                    strPrefix + "Pricing - Level Prices - " + strLevelListName + " - " +
                                    $"Internal Error #1!  The number of parent list items ({parentLevelsList.Count}) of the list of levels does not match " +
                                    $"the number of levels associated with the level prices ({acbcAtt.LevelPrices.Count}).  Please contact Contoso Analytics."));
                            }

                            // An empty parent list gets this error only, and a list with exactly
                            // one item fails the single-level check below instead. So 0 items give
                            // one error, 1 item gives the other, and 2 or more pass both.
                            if (parentLevelsList.Count < 1)
                            {
                                ErrorQueryInfo eqiError =
                                    new ErrorQueryInfo(ErrorQueryType.Error,
                                        strPrefix + "List of Levels '" + strLevelListName + "' - " +
                                        $"The minimum number of list members allowed for a level list (or parent list) is {1}.");

                                oResults.Add(eqiError);
                            }

                            // The size warning covers predefined level lists only: 8 items trigger
                            // it, 7 don't.
                            if (levelList.ListType == EListType.Enum.PREDEFINED &&
                                parentLevelsList.Count > 7)
                            {
                                ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Warning,
                                    strPrefix + "List of Levels '" + strLevelListName + "' - " +
                                    $"Carrying more than about {7} levels of an attribute forward to " +
                                    "a respondent's ACBC questionnaire may lead to problems achieving stable utility " +
                                    "estimation. Each level may not have enough exposures per respondent to ensure " +
                                    "reasonable individual-level estimation. You might consider reducing the number " +
                                    "of levels for the attribute, using constructed lists (so that only a subset of " +
                                    "relevant levels are brought into each respondent's ACBC questionnaire), and/or " +
                                    "increasing the number of product concepts each respondent evaluates.");

                                oResults.Add(eqiError);
                            }

                            if (parentLevelsList.Count == 1)
                            {
                                ErrorQueryInfo eqiError =
                                    new ErrorQueryInfo(ErrorQueryType.Error,
                                        strPrefix + "List of Levels '" + strLevelListName + "' - " +
                                        "Single level attributes are not allowed.");

                                oResults.Add(eqiError);
                            }

                            // The BYO check runs only when the alternative-specific manager holds
                            // a rule for attribute m, and then once for each level n of its parent
                            // list.
                            if (AlternativeSpecificManager.TryGetAttributeRule(m, out var attributeRuleModel))
                            {
                                for (int n = 0; n < parentLevelsList.Count; n++)
                                {
                                    if (Attributes.Any(att =>
                                        att.AttributeType == EAttributeType.Enum.ACBC &&
                                        ((AcbcAttribute)att).IncludeInByo))
                                    {
                                        // Starts from the positions of all ACBC attributes marked
                                        // IncludeInByo, for example {0, 2, 4, 5}.
                                        var attsCanBringUp = new HashSet<int>(
                                            Attributes
                                                .Select((att, index) => new { Attribute = att, Index = index })
                                                .Where(a => a.Attribute.AttributeType == EAttributeType.Enum.ACBC &&
                                                            ((AcbcAttribute)a.Attribute).IncludeInByo)
                                                .Select(a => a.Index));
                                        // Drops each attribute whose entry in the inverted rules
                                        // for m doesn't contain level n. BYO attributes with no
                                        // entry stay in the set.
                                        foreach (KeyValuePair<int, List<int>> levelRule in AlternativeSpecificManager.GetInvertedLevelRules(m))
                                        {
                                            if (!levelRule.Value.Contains(n))
                                            {
                                                attsCanBringUp.Remove(levelRule.Key);
                                            }
                                        }

                                        // Example with MinAttsToVary 3: a set {0, 2, 4} (count 3)
                                        // triggers the warning, {0, 2, 4, 5} (count 4) does not,
                                        // and a single remaining attribute never does.
                                        if (attsCanBringUp.Count > 1 && attsCanBringUp.Count <= oExercise.DesignParams.MinAttsToVary)
                                        {
                                            string attributeDisplayText =
                                                "We recommend you decrease the Minimum Attributes to Vary from BYO Selections.  " +
                                                $"Currently, if the respondent chooses a \"{parentLevelsList[n].FriendlyLabelOrDisplayTextIfNone}\" in the BYO question then no other \"{parentLevelsList[n].FriendlyLabelOrDisplayTextIfNone}\" concept can be shown " +
                                                $"since you are asking ACBC to generate near-neighbor concepts by varying at minimum {oExercise.DesignParams.MinAttsToVary} attributes from the BYO-selected concept.";
                                            // When the level's label and display text are blank or
                                            // whitespace, the message names it by its 1-based
                                            // position n + 1 instead.
                                            if (string.IsNullOrWhiteSpace(parentLevelsList[n].FriendlyLabelOrDisplayTextIfNone))
                                            {
                                                attributeDisplayText =
                                                    "We recommend you decrease the Minimum Attributes to Vary from BYO Selections.  " +
                                                    $"Currently, if the respondent chooses attribute \"{n + 1}\" in the BYO question then no other attribute \"{n + 1}\" concept can be shown " +
                                                    $"since you are asking ACBC to generate near-neighbor concepts by varying at minimum {oExercise.DesignParams.MinAttsToVary} attributes from the BYO-selected concept.";
                                            }
                                            
                                            ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Warning,
                                                strPrefix + "Minimum Attributes to Vary from BYO Selections - " +
                                                attributeDisplayText);
                                            oResults.Add(eqiError);
                                        }
                                    }
                                }
                            }

                            if (oStudy.StudyMode != StudyMode.Preview)
                            {
                                // Same rules as for the attribute list, but applied to the
                                // members' Exclusive flag instead of to placeholder attributes.
                                if (levelList.ListType == EListType.Enum.PREDEFINED)
                                {
                                    if (parentLevelsList.HasExclusiveListItem())
                                    {
                                        ErrorQueryInfo eqiError =
                                            new ErrorQueryInfo(ErrorQueryType.Error,
                                                strPrefix + "List of Levels '" + strLevelListName + "' - " +
                                                "A List of Levels based on a predefined list may not have any list members marked " +
                                                "\"Exclusive\".  This requires using a constructed list for the List of Levels.");

                                        oResults.Add(eqiError);
                                    }
                                }
                                else
                                {
                                    bool bItemFound = false;
                                    bool bConstrListError = false;

                                    // With a constructed list, exclusive members may only trail.
                                    // Example: parent [A, X(exclusive), B] gives the error when B
                                    // follows X; [A, B, X(exclusive)] passes.
                                    foreach (ListItem item in parentLevelsList)
                                    {
                                        if (item.Exclusive)
                                        {
                                            bItemFound = true;
                                        }
                                        else if (bItemFound)
                                        {
                                            bConstrListError = true;
                                            break;
                                        }
                                    }

                                    if (bConstrListError)
                                    {
                                        ErrorQueryInfo eqiError = new ErrorQueryInfo(ErrorQueryType.Error,
                                            strPrefix + "List of Levels '" + strLevelListName + "' - " +
                                            "With a List of Levels based on a constructed list, list members marked " +
                                            "\"Exclusive\" are only allowed at the end of the parent list.  (These members " +
                                            "will not be included in analysis.)");

                                        oResults.Add(eqiError);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Added once, after all per-item messages, however many items lack an internal label.
            if (bMissingCleanDisplayText)
            {
                ErrorQueryInfo eqiError =
                    new ErrorQueryInfo(ErrorQueryType.Warning,
                        strPrefix +
                        "The display text for some attributes is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations.");

                oResults.Add(eqiError);
            }

            if (bMissingCleanListItemText)
            {
                ErrorQueryInfo eqiError =
                    new ErrorQueryInfo(ErrorQueryType.Warning,
                        strPrefix +
                        "The display text for some levels is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations.");

                oResults.Add(eqiError);
            }

            // Verify summed pricing
            if (Attributes.AttributeTypeExists(EAttributeType.Enum.SUMMED_PRICE))
            {
                SummedPricing.StudyVerify(
                    oExercise,
                    symbolTable,
                    configuration,
                    oResults,
                    strPrefix);

                for (int i = 0; i < Attributes.Count; i++)
                {
                    oAtt = Attributes[i];
                    if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                    {
                        acbcAtt = (AcbcAttribute)oAtt;
                        // Each level price is an expression string. Empty entries are skipped; the
                        // others are checked as numeric expressions against the symbol table.
                        for (int j = 0; j < acbcAtt.LevelPrices.Count; j++)
                        {
                            if (acbcAtt.LevelPrices[j] != "")
                            {
                                ScriptMethods.VerifyNumericExpression(
                                    acbcAtt.LevelPrices[j],
                                    symbolTable,
                                    configuration,
                                    oResults,
                                    strPrefix + "Pricing - Level Prices - " + acbcAtt.LevelListName + " - ");
                            }
                        }
                    }
                }

                PriceAdjustments.StudyVerify(symbolTable, configuration, oResults, strPrefix);
            }

            // Check each attribute's predefined list in each CR
            for (int iCondRelIdx = 0; iCondRelIdx < CondRelManager.Count; iCondRelIdx++)
            {
                for (int iAttIdx = 0; iAttIdx < CondRelManager[iCondRelIdx].AttributeCount; iAttIdx++)
                {
                    bool bError = true;
                    // GetAttributeIndex maps the relationship's own position to a position in
                    // Attributes; the message shows that position plus one.
                    var attIndex = CondRelManager[iCondRelIdx].GetAttributeIndex(iAttIdx);
                    oAtt = Attributes[attIndex];
                    
                    if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                    {
                        acbcAtt = (AcbcAttribute)oAtt;
                        parentLevelsList = listManager.GetParentListByNameOrDefault(acbcAtt.LevelListName);
                        if (parentLevelsList != null && parentLevelsList.Count > 0)
                        {
                            bError = false;
                        }
                    }

                    if (bError)
                    {
                        oResults.Add(new ErrorQueryInfo(ErrorQueryType.Error, strPrefix +
                                                                              $"Conditional Relationship {(iCondRelIdx + 1).ToString()} - " +
                                                                              $"Attribute {attIndex + 1} may not participate in a conditional relationship unless levels are specified for the attribute.")
                        );
                    }
                }
            }

            // The relationships' own rules are checked last, after the per-attribute check above.
            CondRelManager.StudyVerify(symbolTable, configuration, oResults, strPrefix);
        }

        #endregion Public Verification Methods

        #region Public Save / Load

        /// <summary>
        /// Reads the version line first and picks a reader. Version 1 needs the user's consent
        /// through ShouldConvert before anything more is read, and a refusal throws
        /// StudyConversionCancelException. An unknown version throws with the stream's current line
        /// in the message.
        /// </summary>
        public void Load(StudyFile studyFile, int lExerciseId, IProjectConversion projectConversion)
        {
            int lVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile, int, IProjectConversion> action;
            bool shouldConvert = true;
            switch (lVersion)
            {
                case 1:
                    action = ReadStudyFileVersion1;
                    break;
                
                case 2:
                    action = ReadStudyFileCurrentVersion;
                    shouldConvert = false;
                    break;
                
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }
            
            // Only older versions ask; version 2 sets shouldConvert to false and skips the
            // question.
            if (shouldConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            action(studyFile, lExerciseId, projectConversion);
        }

        /// <summary>
        /// This overload has no exercise id for Attributes and SummedPricing, so it always throws.
        /// Callers use Load(StudyFile, int, IProjectConversion).
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params Object[] a)
        {
            throw new NotImplementedException("Please use Load(CStudyFile oStudyFile, int lExerciseId)");
        }

        /// <summary>
        /// Writes the version, the list name and then the parts. ReadStudyFileCurrentVersion reads
        /// them in exactly this order, so both must change together. MergedRowManager and
        /// AlternativeSpecificManager are not written here.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(AttributeListName);
            Attributes.Save(studyFile);
            SummedPricing.Save(studyFile);
            Prohibitions.Save(studyFile);
            PriceAdjustments.Save(studyFile);
            CondRelManager.Save(studyFile);
        }

        #endregion Public Save / Load

        #region Private Save / Load

        /// <summary>
        /// CondRelManager.Load gets an AttributeManager built from the list name and attributes
        /// read just above, so those two must be loaded first.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, int lExerciseId, IProjectConversion projectConversion)
        {
            AttributeListName = oStudyFile.Stream.ReadLine();
            Attributes.Load(oStudyFile, lExerciseId, projectConversion);
            SummedPricing.Load(oStudyFile, lExerciseId, projectConversion);
            Prohibitions.Load(oStudyFile, projectConversion);
            PriceAdjustments.Load(oStudyFile, projectConversion);
            CondRelManager.Load(
                oStudyFile,
                CreateAttributeManager(null, false),
                AlternativeSpecificManager,
                projectConversion);
        }

        /// <summary>
        /// Version 1 files end after prohibitions; price adjustments and conditional relationships
        /// keep whatever this instance already holds.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, int lExerciseId, IProjectConversion projectConversion)
        {
            AttributeListName = oStudyFile.Stream.ReadLine();
            Attributes.Load(oStudyFile, lExerciseId, projectConversion);
            SummedPricing.Load(oStudyFile, lExerciseId, projectConversion);
            Prohibitions.Load(oStudyFile, projectConversion);
        }

        #endregion Private Save / Load

        /// <summary>
        /// Empty when no attribute list is assigned. Cleared when that list is deleted and updated
        /// when it is renamed.
        /// </summary>
        public string AttributeListName { get; set; }
        /// <summary>
        /// Holds one slot per attribute list position; the list event handlers insert, remove and
        /// move slots as the list changes.
        /// </summary>
        public AttributeArray Attributes { get; set; }
        public ConditionalRelationshipManager CondRelManager { get; set; }
        public PriceAdjustmentArray PriceAdjustments { get; set; }
        public ProhibitionManager Prohibitions { get; set; }
        public AcbcSummedPricing SummedPricing { get; set; }
        /// <summary>
        /// Copied by Clone but not saved or loaded with the other parts.
        /// </summary>
        public MergedRowManager MergedRowManager { get; set; }

        /// <summary>
        /// Supplies the BYO rules read in StudyVerify and is passed to CondRelManager.Load. Set
        /// from the constructor argument.
        /// </summary>
        public AlternativeSpecificManager AlternativeSpecificManager { get; set; }

        /// <summary>
        /// Starts with an empty attribute list name and fresh, empty parts. The conditional
        /// relationship manager is given a reference to this instance.
        /// </summary>
        public AttributeListManager(AlternativeSpecificManager alternativeSpecificManager, IEventManager eventManager, IDialogService dialogService)
        {
            _eventManager = eventManager;
            _dialogService = dialogService;
            AlternativeSpecificManager = alternativeSpecificManager;
            AttributeListName = "";
            Attributes = new AttributeArray();
            CondRelManager = new ConditionalRelationshipManager(_dialogService, _eventManager, this);
            SummedPricing = new AcbcSummedPricing();
            Prohibitions = new ProhibitionManager();
            PriceAdjustments = new PriceAdjustmentArray();
            MergedRowManager = new MergedRowManager(_eventManager);
        }

        /// <summary>
        /// Builds a new instance through the constructor, then replaces each part with that part's
        /// own Clone. The event and dialog services are shared with the original.
        /// </summary>
        public override AttributeListManager Clone()
        {
            return new AttributeListManager(AlternativeSpecificManager.Clone(), _eventManager, _dialogService)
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

        /// <summary>
        /// Builds a plain AttributeManager from the current lists. It holds one attribute per
        /// attribute list position, named by label or display text, with levels taken from the
        /// parent of each ACBC attribute's level list. bIncludeInvalidListMembers decides whether
        /// placeholder attributes and trailing exclusive members of constructed level lists are
        /// kept. CondRelManager.Load uses it with false.
        /// </summary>
        public AttributeManager CreateAttributeManager(IListManager oListMgr, bool bIncludeInvalidListMembers)
        {
            if (oListMgr == null)
            {
                // A null argument means the project's list manager, fetched from the event manager
                // by name.
                oListMgr = (ListManager)_eventManager.GetListener("ListManager");
            }

            AttributeManager oManager = new AttributeManager(_eventManager, _dialogService);

            // Get the List of Attributes
            PredefinedList oPredefinedList = oListMgr.GetParentListByNameOrDefault(AttributeListName);
            // If the attribute list can't be resolved, the result holds no attributes, only the
            // prohibitions.
            if (oPredefinedList != null)
            {
                for (int i = 0; i < oPredefinedList.Count; i++)
                {
                    // Reads Attributes by parent list position, so Attributes needs an entry for
                    // each parent list item.
                    IAttribute oAtt = Attributes[i];

                    AttributeBase attNew = new AttributeBase(_eventManager);
                    attNew.DisplayText = oPredefinedList[i].FriendlyLabelOrDisplayTextIfNone;

                    switch (oAtt.AttributeType)
                    {
                        case EAttributeType.Enum.ACBC:
                            IList list = oListMgr.GetListByName(oAtt.LevelListName);
                            PredefinedList oPredefinedList2 = oListMgr.GetParentListByNameOrDefault(oAtt.LevelListName);
                            if (oPredefinedList2 != null)
                            {
                                foreach (ListItem item in oPredefinedList2)
                                {
                                    // When invalid members are excluded, a constructed level list
                                    // stops at its first exclusive parent member, and every later
                                    // member is dropped too. StudyVerify's rule that exclusive
                                    // members sit at the end makes this cut only the exclusive
                                    // tail. Example: parent [A, B, X(exclusive)] gives levels A
                                    // and B.
                                    if (!bIncludeInvalidListMembers && list.ListType == EListType.Enum.CONSTRUCTED && item.Exclusive)
                                    {
                                        break;
                                    }

                                    Level lvlNew = new Level();
                                    lvlNew.DisplayText = item.FriendlyLabelOrDisplayTextIfNone;
                                    attNew.AddLevel(lvlNew);
                                }
                            }

                            oManager.Add(attNew);
                            break;
                        // Summed price attributes are added with no levels.
                        case EAttributeType.Enum.SUMMED_PRICE:
                            oManager.Add(attNew);
                            break;
                        // Placeholders are added only when invalid members are wanted; leaving one
                        // out shifts every later attribute down by one position in the result.
                        default:
                            if (bIncludeInvalidListMembers)
                            {
                                oManager.Add(attNew);
                            }
                            break;
                    }
                }
            }

            // The same ProhibitionManager instance is handed over, not a copy.
            oManager.ProhibitionManager = Prohibitions;
            return oManager;
        }

        #region IEventListener Members

        /// <summary>
        /// Tells the event manager whether a list event touches a list this exercise uses. Item
        /// events carry the list name in varArgs[1], DELETE_LISTS carries a list of names in
        /// varArgs[0], and the exclusive and parent list events carry a list name in varArgs[0].
        /// RENAME_LIST and every other message return false.
        /// </summary>
        public bool DoesMessageInvalidate(EEventMessage.Enum enumMsg, Object[] varArgs)
        {
            bool bInvalidate;

            switch (enumMsg)
            {
                case EEventMessage.Enum.ADD_LIST_ITEMS:
                    bInvalidate = IsListUsed(Convert.ToString(varArgs[1]));
                    break;
                case EEventMessage.Enum.DELETE_LIST_ITEMS:
                    bInvalidate = IsListUsed(Convert.ToString(varArgs[1]));
                    break;
                case EEventMessage.Enum.DELETE_LISTS:
                    // True as soon as any one of the deleted names is in use.
                    bInvalidate = ((IList<string>)varArgs[0]).Any(IsListUsed);
                    break;
                case EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN:
                    bInvalidate = IsListUsed(Convert.ToString(varArgs[1]));
                    break;
                case EEventMessage.Enum.MOVE_LIST_ITEMS_UP:
                    bInvalidate = IsListUsed(Convert.ToString(varArgs[1]));
                    break;
                case EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE:
                    bInvalidate = IsListParentOfConstructedLevelList(Convert.ToString(varArgs[0]));
                    break;
                case EEventMessage.Enum.CHANGE_PARENT_LIST:
                    bInvalidate = IsListUsed(Convert.ToString(varArgs[0]));
                    break;
                default:
                    bInvalidate = false;
                    break;
            }

            return bInvalidate;
        }

        /// <summary>
        /// Routes each list event to its handler, which changes the parts so attribute and level
        /// positions keep matching the lists. Everything runs synchronously and a completed task is
        /// returned.
        /// </summary>
        public Task ActionMessageAsync(EEventMessage.Enum enumMsg, Object[] varArgs)
        {
            bool bChangesAnalysis = false;

            //Make sure I don't squash an existing request
            if (varArgs.Length > 0)
            {
                // The last argument must be a bool, or the cast throws; the handlers only ever set
                // the flag to true.
                bChangesAnalysis = (bool)varArgs[varArgs.Length - 1];
            }

            switch (enumMsg)
            {
                case EEventMessage.Enum.DELETE_LISTS:
                    HandleDeleteLists((IList<string>)varArgs[0], ref bChangesAnalysis);
                    break;
                case EEventMessage.Enum.RENAME_LIST:
                    HandleRenameList(Convert.ToString(varArgs[0]), Convert.ToString(varArgs[1]));
                    break;
                case EEventMessage.Enum.ADD_LIST_ITEMS:
                    // varArgs[2] is the insert position and varArgs[3] the number of inserted
                    // items.
                    HandleAddListItems(
                        Convert.ToString(varArgs[1]),
                        Convert.ToInt32(varArgs[2]),
                        Convert.ToInt32(varArgs[3]),
                        ref bChangesAnalysis);
                    break;
                case EEventMessage.Enum.DELETE_LIST_ITEMS:
                    HandleDeleteListItems(ref bChangesAnalysis, varArgs);
                    break;
                case EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN:
                    HandleMoveListItemsDown(ref bChangesAnalysis, varArgs);
                    break;
                case EEventMessage.Enum.MOVE_LIST_ITEMS_UP:
                    HandleMoveListItemsUp(ref bChangesAnalysis, varArgs);
                    break;
                case EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE:
                    HandleChangeListItemExclusive(Convert.ToString(varArgs[0]), ref bChangesAnalysis);
                    break;
                case EEventMessage.Enum.CHANGE_PARENT_LIST:
                    // varArgs[0], varArgs[1] and varArgs[2] are the constructed list, its old
                    // parent and its new parent.
                    HandleChangeParentList(
                        Convert.ToString(varArgs[0]),
                        Convert.ToString(varArgs[1]),
                        Convert.ToString(varArgs[2]),
                        ref bChangesAnalysis);
                    break;
                default:
                    break;
            }
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lets this exercise veto a list change. The last argument, when it is a string, names the
        /// exercise in the dialog texts; otherwise strExercise stays null. Messages without a
        /// handler return a default QueryMessageResult.
        /// </summary>
        public Task<QueryMessageResult> QueryMessageAsync(EEventMessage.Enum enumMessage, Object[] varArgs)
        {
            var qmrResult = new QueryMessageResult();
            
            string strExercise = null;
            if (varArgs.Length > 0)
            {
                strExercise = varArgs[varArgs.Length - 1] as String;
            }

            switch (enumMessage)
            {
                case EEventMessage.Enum.DELETE_LISTS:
                    qmrResult = HandleQueryDeleteLists(strExercise, (IList<string>)varArgs[0]);
                    break;
                case EEventMessage.Enum.DELETE_LIST_ITEMS:
                    qmrResult = HandleQueryDeleteListItems(strExercise, varArgs);
                    break;
                case EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE:
                    qmrResult = HandleQueryChangeListItemExclusive(strExercise, varArgs);
                    break;
                case EEventMessage.Enum.CHANGE_PARENT_LIST:
                    qmrResult = HandleQueryChangeParentList(strExercise, varArgs);
                    break;
                default:
                    break;
            }

            return Task.FromResult(qmrResult);
        }

        public void Register()
        {
            throw new NotImplementedException();
        }

        public void Unregister()
        {
            throw new NotImplementedException();
        }

        #endregion IEventListener Members

        /// <summary>
        /// True for every attribute type except PLACEHOLDER, so summed price attributes count.
        /// </summary>
        public bool IsAttribute(int lAttListIndex)
        {
            return Attributes[lAttListIndex].AttributeType != EAttributeType.Enum.PLACEHOLDER;
        }

        #region Handle Study Preparation Methods

        /// <summary>
        /// Copies into the preview study the attribute list and each ACBC attribute's level list.
        /// Any list the preview already has, or the original lacks, is skipped. The token is
        /// checked before the attribute list and before each attribute, and throws
        /// OperationCanceledException once cancelled.
        /// </summary>
        public void PreparePreviewStudy(ILighthouseProject oOrigStudy, ILighthouseProject oPreviewStudy, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Get List of Attributes for Preview Study
            if (oPreviewStudy.ListManager.GetListByName(AttributeListName) == null)
            {
                IList oList = oOrigStudy.ListManager.GetListByName(AttributeListName);
                if (oList != null)
                {
                    oPreviewStudy.ListManager.Add(oList.Clone());
                }
            }

            for (int i = 0; i < Attributes.Count; i++)
            {
                // Cancel if the cancellation token is cancelled
                // Typically,the token will be cancelled if there is a problem with generating the preview study
                // and we want to preempt processing
                cancellationToken.ThrowIfCancellationRequested();
                IAttribute oAtt = Attributes[i];

                // Get Level List for Preview Study
                if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                {
                    String strLevelListName = oAtt.LevelListName;
                    if (oPreviewStudy.ListManager.GetListByName(strLevelListName) == null)
                    {
                        IList oList = oOrigStudy.ListManager.GetListByName(strLevelListName);
                        if (oList != null)
                        {
                            oPreviewStudy.ListManager.Add(oList.Clone());
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Reduces this instance for a test study. Placeholder attributes are removed, then the
        /// attribute list and each ACBC level list are added to the test study as lists made by
        /// ListManager.CreateTestList from their predefined parents. A missing list or parent
        /// throws.
        /// </summary>
        public void PrepareTestStudy(ILighthouseProject oOrigStudy, ILighthouseProject oTestStudy)
        {

            int i = 0;
            // Advances i only when nothing was removed, so the attribute that slides into position
            // i is checked too. Example: [P, P, A] removes at 0 twice, then steps past A. Only the
            // attribute array is changed here.
            while (i < Attributes.Count)
            {
                // Remove all attributes of type PLACEHOLDER
                if (Attributes[i].AttributeType == EAttributeType.Enum.PLACEHOLDER)
                {
                    Attributes.HandleRemoveAtt(i);
                }
                else
                {
                    i = i + 1;
                }
            }

            // Get and reduce List of Attributes for Test Study
            PredefinedList oAttList;
            // When the test study already holds the attribute list as a PredefinedList, that list
            // is used as is and nothing is added.
            oAttList = oTestStudy.ListManager.GetListByName(AttributeListName) as PredefinedList;
            if (oAttList == null)
            {
                IList oList = oOrigStudy.ListManager.GetListByName(AttributeListName);
                if (oList == null)
                {
                    throw new Exception("There is no assigned attribute list.");
                }

                switch (oList.ListType)
                {
                    case EListType.Enum.PREDEFINED:
                        oAttList = (PredefinedList)oList;
                        break;
                    case EListType.Enum.CONSTRUCTED:
                        // A constructed list is replaced by its parent, so the test list is built
                        // from the parent's members.
                        oAttList = oOrigStudy.ListManager.GetParentListByNameOrDefault(((ConstructedList)oList).Parent);
                        if (oAttList == null)
                        {
                            throw new Exception("There is no assigned parent list for the attribute list.");
                        }
                        break;
                }

                oTestStudy.ListManager.Add(ListManager.CreateTestList(oAttList));
            }

            for (i = 0; i < Attributes.Count; i++)
            {
                IAttribute oAtt = Attributes[i];

                // Get and reduce Level List for Test Study
                if (oAtt.AttributeType == EAttributeType.Enum.ACBC)
                {
                    string strLevelListName = oAtt.LevelListName;
                    PredefinedList oLevelList;
                    oLevelList = oTestStudy.ListManager.GetListByName(strLevelListName) as PredefinedList;
                    if (oLevelList == null)
                    {
                        IList oList = oOrigStudy.ListManager.GetListByName(strLevelListName);
                        if (oList == null)
                        {
                            throw new Exception("There is no assigned level list for attribute " + oAttList[i].FriendlyLabelOrDisplayTextIfNone + ".");
                        }

                        switch (oList.ListType)
                        {
                            case EListType.Enum.PREDEFINED:
                                oLevelList = (PredefinedList)oList;
                                break;
                            case EListType.Enum.CONSTRUCTED:
                                oLevelList = oOrigStudy.ListManager.GetParentListByNameOrDefault(((ConstructedList)oList).Parent);
                                if (oLevelList == null)
                                {
                                    throw new Exception($"There is no assigned parent list for the level list {oList.Name}.");
                                }

                                //Remove items marked exclusive
                                int m = 0;
                                // Walks the parent's members with m and the attribute's level
                                // slots with j, skipping j forward only for kept members. Example:
                                // parent [A, X(exclusive), B]: A moves j to 1, X removes level 1
                                // and leaves j at 1, and B moves j to 2. B's slot has slid into
                                // position 1.
                                int j = 0;
                                for (; m < oLevelList.Count; m++)
                                {
                                    if (oLevelList[m].Exclusive)
                                    {
                                        Attributes.HandleRemoveLev(i, j);
                                    }
                                    else
                                    {
                                        //Don't increment index if we removed the item
                                        j += 1;
                                    }
                                }

                                break;
                        }

                        // Added only when the test study lacked this level list.
                        oTestStudy.ListManager.Add(ListManager.CreateTestList(oLevelList));
                    }
                }
            }
        }

        #endregion Handle Study Preparation Methods

        #region Implement IStudyNode

        /// <summary>
        /// Yields the attributes one by one, lazily; the other parts are not returned as children.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (var att in Attributes)
            {
                yield return att;
            }
        }

        /// <summary>
        /// Hands only this node to the visitor; this method doesn't visit the attributes.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion Implement IStudyNode

        #region Private Event Handler Methods

        /// <summary>
        /// One list can be both the attribute list and a level list, so both checks run
        /// independently and can each raise the analysis flag.
        /// </summary>
        void HandleAddListItems(string strListName, int lInsertIdx, int lNumItems, ref bool bChangesAnalysis)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            // Check Att List
            if (oListMgr.IsListOrIsParentList(strListName, AttributeListName))
            {
                bChangesAnalysis = true;

                // Inserting at the same position lNumItems times builds a block of new slots
                // there. Example: 2 items at position 1 in [a, b, c] give [a, _, b, c] and then
                // [a, _, _, b, c].
                for (int i = 0; i < lNumItems; i++)
                {
                    Attributes.HandleInsertAtt(lInsertIdx);
                    PriceAdjustments.HandleInsertAtt(lInsertIdx);
                    Prohibitions.HandleInsertAtt(lInsertIdx);
                    CondRelManager.HandleInsertAtt(lInsertIdx);
                }
            }

            // Check Level Lists
            for (int i = 0; i < Attributes.Count; i++)
            {
                if (oListMgr.IsListOrIsParentList(strListName, Attributes[i].LevelListName))
                {
                    bChangesAnalysis = true;

                    for (int j = 0; j < lNumItems; j++)
                    {
                        Attributes.HandleInsertLev(i, lInsertIdx);
                        PriceAdjustments.HandleInsertLev(i, lInsertIdx);
                        Prohibitions.HandleInsertLev(i, lInsertIdx);
                        CondRelManager.HandleInsertLev(i, lInsertIdx);
                    }
                }
            }
        }

        /// <summary>
        /// No positions change here. The flag is raised only when the list is the parent of a
        /// constructed level list.
        /// </summary>
        void HandleChangeListItemExclusive(string strListName, ref bool bChangesAnalysis)
        {
            if (IsListParentOfConstructedLevelList(strListName))
            {
                bChangesAnalysis = true;
            }
        }

        /// <summary>
        /// Matches the constructed list exactly, not through its parent, because the event concerns
        /// the list whose parent changed. Slots are trimmed from or added at the end to fit the new
        /// parent's size. Existing slots keep their positions, not their items.
        /// </summary>
        void HandleChangeParentList(string strCListName, string strOldPListName, string strNewPListName, ref bool bChangesAnalysis)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            // Check Attribute list if it used the constructed list
            if (oListMgr.IsSameList(strCListName, AttributeListName))
            {
                bChangesAnalysis = true;

                PredefinedList oOldPList = (PredefinedList)oListMgr.GetListByName(strOldPListName);
                if (oOldPList != null)
                {
                    PredefinedList oNewPList = (PredefinedList)oListMgr.GetListByName(strNewPListName);

                    // Do we have less attribute
                    int m;
                    if (oNewPList.Count < oOldPList.Count)
                    {
                        // Removes from the highest position down. Example: old parent 5 items, new
                        // 3: removes slot 4, then slot 3.
                        for (m = oOldPList.Count - 1; m >= oNewPList.Count; m--)
                        {
                            Attributes.HandleRemoveAtt(m);
                            PriceAdjustments.HandleRemoveAtt(m);
                            Prohibitions.HandleRemoveAtt(m);
                            CondRelManager.HandleRemoveAtt(m);
                        }
                    }
                    // Or more
                    else if (oNewPList.Count > oOldPList.Count)
                    {
                        // Example: old parent 3 items, new 5: inserts slots 3 and 4 at the end.
                        for (m = oOldPList.Count; m < oNewPList.Count; m++)
                        {
                            Attributes.HandleInsertAtt(m);
                            PriceAdjustments.HandleInsertAtt(m);
                            Prohibitions.HandleInsertAtt(m);
                            CondRelManager.HandleInsertAtt(m);
                        }
                    }
                }
            }

            // Check Level list 
            for (int i = 0; i < Attributes.Count; i++)
            {
                if (oListMgr.IsSameList(strCListName, Attributes[i].LevelListName))
                {
                    bChangesAnalysis = true;

                    PredefinedList oOldPList = (PredefinedList)oListMgr.GetListByName(strOldPListName);
                    if (oOldPList != null)
                    {
                        PredefinedList oNewPList = (PredefinedList)oListMgr.GetListByName(strNewPListName);

                        // Do we have less attribute
                        int m;
                        if (oNewPList.Count < oOldPList.Count)
                        {
                            for (m = oOldPList.Count - 1; m >= oNewPList.Count; m--)
                            {
                                Attributes.HandleRemoveLev(i, m);
                                PriceAdjustments.HandleRemoveLev(i, m);
                                Prohibitions.HandleRemoveLev(i, m);
                                CondRelManager.HandleRemoveLev(i, m);
                            }
                        }
                        // Or more
                        else if (oNewPList.Count > oOldPList.Count)
                        {
                            for (m = oOldPList.Count; m < oNewPList.Count; m++)
                            {
                                Attributes.HandleInsertLev(i, m);
                                PriceAdjustments.HandleInsertLev(i, m);
                                Prohibitions.HandleInsertLev(i, m);
                                CondRelManager.HandleInsertLev(i, m);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// varArgs[1] is the list name and varArgs[2] the positions of the removed items.
        /// </summary>
        void HandleDeleteListItems(ref bool bChangesAnalysis, object[] varArgs)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");
            string strListName = Convert.ToString(varArgs[1]);
            IList<int> oRemIdxCol = (IList<int>)varArgs[2];

            if (oListMgr.IsListOrIsParentList(strListName, AttributeListName))
            {
                bChangesAnalysis = true;

                // Walks the positions from last to first, so with ascending positions an earlier
                // removal never shifts a later one. Example: removing [1, 3] from [a, b, c, d]
                // removes 3 first to give [a, b, c], then 1 to give [a, c]. Forward order would
                // look for position 3 in a three-slot list.
                for (int i = oRemIdxCol.Count - 1; i >= 0; i--)
                {
                    int lListIdx = oRemIdxCol[i];

                    Attributes.HandleRemoveAtt(lListIdx);
                    PriceAdjustments.HandleRemoveAtt(lListIdx);
                    Prohibitions.HandleRemoveAtt(lListIdx);
                    CondRelManager.HandleRemoveAtt(lListIdx);
                }
            }

            for (int i = 0; i < Attributes.Count; i++)
            {
                if (oListMgr.IsListOrIsParentList(strListName, Attributes[i].LevelListName))
                {
                    bChangesAnalysis = true;

                    for (int j = oRemIdxCol.Count - 1; j >= 0; j--)
                    {
                        int lLevel = oRemIdxCol[j];

                        Attributes.HandleRemoveLev(i, lLevel);
                        PriceAdjustments.HandleRemoveLev(i, lLevel);
                        Prohibitions.HandleRemoveLev(i, lLevel);
                        CondRelManager.HandleRemoveLev(i, lLevel);
                    }
                }
            }
        }

        /// <summary>
        /// A deleted attribute list clears the attribute, prohibition, price adjustment and
        /// conditional relationship parts. A deleted level list turns each attribute using it into
        /// a placeholder and removes what refers to that attribute.
        /// </summary>
        void HandleDeleteLists(IEnumerable<string> oListNames, ref bool bChangesAnalysis)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            foreach (string strList in oListNames)
            {
                //Att List
                if (oListMgr.IsListOrIsParentListNull(strList, AttributeListName))
                {
                    bChangesAnalysis = true;

                    AttributeListName = "";
                    Attributes.RemoveAll();
                    Prohibitions.RemoveAll();
                    PriceAdjustments.RemoveAll();
                    CondRelManager.RemoveAll();

                    // Returns right away, so any later names in oListNames are not looked at.
                    return;
                }

                //Level Lists
                List<int> oRemIdxCol = new List<int>();
                for (int i = 0; i < Attributes.Count; i++)
                {
                    if (oListMgr.IsListOrIsParentListNull(strList, Attributes[i].LevelListName))
                    {
                        bChangesAnalysis = true;
                        oRemIdxCol.Add(i);
                    }
                }

                // Sorts the positions from highest to lowest; for example [1, 4, 2] becomes [4, 2,
                // 1].
                oRemIdxCol.Sort(
                    delegate(int x, int y)
                    {
                        return -x.CompareTo(y);
                    });

                for (int i = 0; i < oRemIdxCol.Count; i++)
                {
                    int lAttListIdx = oRemIdxCol[i];

                    // The slot becomes a placeholder instead of being removed, so other attributes
                    // keep positions matching the attribute list. Only the entries in the other
                    // parts that refer to the attribute are dropped.
                    Attributes.SetPlaceholderAtt(lAttListIdx);
                    PriceAdjustments.RemoveAdjustmentsInvolvingAtt(lAttListIdx);
                    Prohibitions.RemoveProhibsInvolvingAtt(lAttListIdx);
                    CondRelManager.RemoveCondRelsInvolvingAtt(lAttListIdx);
                }
            }
        }

        /// <summary>
        /// Moves each listed item one slot down, walking from last to first so a block moves
        /// intact. Example: moving [1, 2] in [a, b, c, d] first moves 2 to give [a, b, d, c], then
        /// 1 to give [a, d, b, c]. Forward order would push b into c's new place.
        /// </summary>
        void HandleMoveListItemsDown(ref bool bChangesAnalysis, object[] varArgs)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");
            string strListName = (string)Convert.ToString(varArgs[1]);

            if (oListMgr.IsListOrIsParentList(strListName, AttributeListName))
            {
                bChangesAnalysis = true;

                IList<int> oMoveIdxCol = (IList<int>)varArgs[2];
                for (int i = oMoveIdxCol.Count - 1; i >= 0; i--)
                {
                    int lItemIdx = oMoveIdxCol[i];

                    Attributes.HandleMoveAttDown(lItemIdx);
                    PriceAdjustments.HandleMoveAttDown(lItemIdx);
                    Prohibitions.HandleMoveAttDown(lItemIdx);
                    CondRelManager.HandleMoveAttDown(lItemIdx);
                }
            }

            for (int i = 0; i < Attributes.Count; i++)
            {
                if (oListMgr.IsListOrIsParentList(strListName, Attributes[i].LevelListName))
                {
                    bChangesAnalysis = true;

                    // This branch casts varArgs[2] to List<int>, so the payload must be a
                    // List<int>, not just any IList<int>.
                    List<int> oMoveIdxCol = (List<int>)varArgs[2];
                    for (int j = oMoveIdxCol.Count - 1; j >= 0; j--)
                    {

                        int lItemIdx = oMoveIdxCol[j];

                        Attributes.HandleMoveLevDown(i, lItemIdx);
                        PriceAdjustments.HandleMoveLevDown(i, lItemIdx);
                        Prohibitions.HandleMoveLevDown(i, lItemIdx);
                        CondRelManager.HandleMoveLevDown(i, lItemIdx);
                    }
                }
            }
        }

        /// <summary>
        /// Moves each listed item one slot up, walking from first to last. Example: moving [1, 2]
        /// in [a, b, c, d] first gives [b, a, c, d], then [b, c, a, d].
        /// </summary>
        void HandleMoveListItemsUp(ref bool bChangesAnalysis, object[] varArgs)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");
            string strListName = Convert.ToString(varArgs[1]);

            if (oListMgr.IsListOrIsParentList(strListName, AttributeListName))
            {
                bChangesAnalysis = true;

                IList<int> oMoveIdxCol = (IList<int>)varArgs[2];
                foreach (int lItemIdx in oMoveIdxCol)
                {
                    Attributes.HandleMoveAttUp(lItemIdx);
                    PriceAdjustments.HandleMoveAttUp(lItemIdx);
                    Prohibitions.HandleMoveAttUp(lItemIdx);
                    CondRelManager.HandleMoveAttUp(lItemIdx);
                }
            }

            for (int i = 0; i < Attributes.Count; i++)
            {
                if (oListMgr.IsListOrIsParentList(strListName, Attributes[i].LevelListName))
                {
                    bChangesAnalysis = true;

                    IList<int> oMoveIdxCol = (IList<int>)varArgs[2];
                    foreach (int lItemIdx in oMoveIdxCol)
                    {
                        Attributes.HandleMoveLevUp(i, lItemIdx);
                        PriceAdjustments.HandleMoveLevUp(i, lItemIdx);
                        Prohibitions.HandleMoveLevUp(i, lItemIdx);
                        CondRelManager.HandleMoveLevUp(i, lItemIdx);
                    }
                }
            }
        }

        /// <summary>
        /// Informs but never cancels. When varArgs[2] is true and the list is the parent of a
        /// constructed level list, it shows an OK dialog, then returns a new default result either
        /// way.
        /// </summary>
        private QueryMessageResult HandleQueryChangeListItemExclusive(string strExercise, object[] varArgs)
        {
            // We need to check constructed level lists for this attribute list
            if (Convert.ToBoolean(varArgs[2]))
            {
                var strListName = Convert.ToString(varArgs[0]);
                if (IsListParentOfConstructedLevelList(strListName))
                {
                    String strMessage = "The ACBC exercise '" + strExercise + "' has a List of Levels based on a " +
                                        "constructed list using '" + strListName + "' as the " +
                                        "parent list." +
                                        Environment.NewLine + Environment.NewLine;
                    strMessage += "The \"Exclusive\" list member will not be included as a level in analysis.  " +
                                  "Please ensure the \"Exclusive\" list member is at the end of the parent list and is removed (using constructed list instructions) " +
                                  "from the constructed list.";
                    
                    _dialogService.Present(strMessage, "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Information);
                }
            }

            return new QueryMessageResult();
        }

        /// <summary>
        /// Asks for confirmation only when the new parent is shorter than the old one, since only
        /// then are slots removed. A longer or equal parent passes silently. Answering No sets
        /// Cancel.
        /// </summary>
        private QueryMessageResult HandleQueryChangeParentList(string strExercise, object[] varArgs)
        {
            bool bCancel = false;

            PredefinedList oOldPList;
            bool bATT = false;
            bool bLEV = false;

            string strCListName = Convert.ToString(varArgs[0]);
            string strOldPListName = Convert.ToString(varArgs[1]);
            string strNewPListName = Convert.ToString(varArgs[2]);

            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            // Check Att List
            if (oListMgr.IsSameList(strCListName, AttributeListName))
            {
                oOldPList = (PredefinedList)oListMgr.GetListByName(strOldPListName);
                if (oOldPList != null)
                {
                    PredefinedList oNewPList = (PredefinedList)oListMgr.GetListByName(strNewPListName);
                    if (oNewPList.Count < oOldPList.Count)
                    {
                        bATT = true;
                    }
                }
            }

            // Check Level Lists
            for (int i = 0; i < Attributes.Count; i++)
            {
                // Stops at the first level list that would shrink; one is enough for the message.
                if (oListMgr.IsSameList(strCListName, Attributes[i].LevelListName))
                {
                    oOldPList = (PredefinedList)oListMgr.GetListByName(strOldPListName);
                    if (oOldPList != null)
                    {
                        PredefinedList oNewPList = (PredefinedList)oListMgr.GetListByName(strNewPListName);
                        if (oNewPList.Count < oOldPList.Count)
                        {
                            bLEV = true;
                            break;
                        }
                    }
                }
            }

            if (bATT || bLEV)
            {
                String strMessage = "The ACBC exercise '" + strExercise + "' is using the list '" + strCListName + "'.  The new parent list has fewer list members than the old parent list.";
                if (bATT)
                {
                    strMessage += Environment.NewLine + "The list is used as the List of Attributes.  The related attribute and level settings of removed list members will be deleted.";
                }

                if (bLEV)
                {
                    strMessage += Environment.NewLine + "The list is used as a List of Levels.  The related level settings will also be deleted.";
                }
                strMessage += "\n\nAre you sure you want to delete the specified list members?";
                
                UserInteractionResult result = _dialogService.Present(strMessage, "Lighthouse Studio",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question);
                
                if (result == UserInteractionResult.No)
                {
                    bCancel = true;
                }
            }

            return new QueryMessageResult { Cancel = bCancel, };
        }

        /// <summary>
        /// Asks whenever the changed list matches the attribute list or any level list through
        /// IsListOrIsParentList, whatever items are being deleted. Answering No sets Cancel.
        /// </summary>
        private QueryMessageResult HandleQueryDeleteListItems(string strExercise, object[] varArgs)
        {
            bool bCancel = false;

            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");
            bool bATT = false;
            bool bLEV = false;

            string strListName = Convert.ToString(varArgs[1]);

            if (oListMgr.IsListOrIsParentList(strListName, AttributeListName))
            {
                bATT = true;
            }
            
            // Level Lists
            for (int i = 0; i < Attributes.Count; i++)
            {
                if (oListMgr.IsListOrIsParentList(strListName, Attributes[i].LevelListName))
                {
                    bLEV = true;
                }
            }

            if (bATT || bLEV)
            {
                string strMessage = "The ACBC exercise '" + strExercise + "' is using the list '" + strListName + "'.";

                if (bATT)
                {
                    strMessage += Environment.NewLine + "The related attribute settings will be deleted.";
                }

                if (bLEV)
                {
                    strMessage += Environment.NewLine + "The related level settings will be deleted.";
                }
                strMessage += "\n\nAre you sure you want to delete the specified list members?";
                
                UserInteractionResult result = _dialogService.Present(strMessage, "Lighthouse Studio",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question);
                
                if (result == UserInteractionResult.No)
                {
                    bCancel = true;
                }
            }

            return new QueryMessageResult { Cancel = bCancel };
        }

        /// <summary>
        /// The attribute list question comes first. If it is confirmed, a separate question follows
        /// for each attribute whose level list matches a deleted list, so a list shared by three
        /// attributes can ask three times. After a No, the attribute loop stops for that list name.
        /// </summary>
        private QueryMessageResult HandleQueryDeleteLists(string strExercise, IList<string> oListNames)
        {
            bool bCancel = false;
            ListManager oListManager = (ListManager)_eventManager.GetListener("ListManager");

            //Att List
            if (oListNames.Any(t => oListManager.IsListOrIsParentList(t, AttributeListName)))
            {
                string strMessage = "The ACBC exercise '" + strExercise + "' is using the list '" + AttributeListName+"' as the List of Attributes." + Environment.NewLine;
                strMessage += "The related attribute and level settings will also be deleted.\n\nAre you sure you want to delete the specified lists?";
                
                UserInteractionResult result = _dialogService.Present(strMessage, "Lighthouse Studio",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question);
                
                if (result == UserInteractionResult.No)
                {
                    bCancel = true;
                }
            }

            //Level Lists
            if (!bCancel)
            {
                foreach (string strList in oListNames)
                {
                    for (int i = 0; i < Attributes.Count; i++)
                    {
                        if (oListManager.IsListOrIsParentList(strList, Attributes[i].LevelListName))
                        {
                            string strMessage = "The ACBC exercise '" + strExercise + "' is using the list '" + strList+"' as a List of Levels." + Environment.NewLine;
                            strMessage += "The related level settings will also be deleted.\n\nAre you sure you want to delete the specified lists?";
                            
                            UserInteractionResult result = _dialogService.Present(strMessage, "Lighthouse Studio",
                                UserInteractionOption.YesNo, UserInteractionIcon.Question);
                            
                            if (result == UserInteractionResult.No)
                            {
                                bCancel = true;
                                break;
                            }
                        }                        
                    }
                }
            }
            
            return new QueryMessageResult { Cancel = bCancel, };
        }

        /// <summary>
        /// Renames the attribute list reference only on an exact match; level list names are left
        /// to Attributes.HandleRenameList. The analysis flag is not touched.
        /// </summary>
        void HandleRenameList(string strOldName, string strNewName)
        {
            // Check Att List
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            if (oListMgr.IsSameList(strOldName, AttributeListName))
            {
                AttributeListName = strNewName;
            }

            Attributes.HandleRenameList(strOldName, strNewName);
        }

        /// <summary>
        /// True when strListName matches, through IsListOrIsParentList, some constructed level list
        /// other than itself. Example: level list "Colors" is constructed from parent "AllColors".
        /// "AllColors" returns true, while "Colors" is skipped by the IsSameList test. Attributes
        /// with an empty level list name are skipped.
        /// </summary>
        bool IsListParentOfConstructedLevelList(string strListName)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            for (int i = 0; i < Attributes.Count; i++)
            {
                string strLevelListName = Attributes[i].LevelListName;
                if (strLevelListName != "" && !oListMgr.IsSameList(strListName, strLevelListName))
                {
                    oListMgr = (ListManager)_eventManager.GetListener("ListManager");

                    if (oListMgr.GetListByName(strLevelListName).ListType == EListType.Enum.CONSTRUCTED)
                    {
                        if (oListMgr.IsListOrIsParentList(strListName, strLevelListName))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when strListName matches the attribute list or any attribute's level list through
        /// ListManager.IsListOrIsParentList; otherwise false.
        /// </summary>
        bool IsListUsed(string strListName)
        {
            ListManager oListMgr = (ListManager)_eventManager.GetListener("ListManager");

            //Handle att list
            if (oListMgr.IsListOrIsParentList(strListName, AttributeListName))
            {
                return true;
            }


            // Check Level List
            for (int i = 0; i < Attributes.Count; i++)
            {
                string strLevelListName = Attributes[i].LevelListName;
                if (oListMgr.IsListOrIsParentList(strListName, strLevelListName))
                {
                    return true;
                }

            }
            return false;
        }

        #endregion Private Event Handler Methods
    }
}
