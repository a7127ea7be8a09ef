/*
 * Turns the editable texts of an ACBC exercise into id-keyed ProjectTextNode records, and writes
 * edited texts back into the same exercise objects. GetStudyTexts walks the exercise lazily in a
 * fixed section order: attribute pricing, conditional relationships, merged rows, BYO, then
 * screener, must-have, unacceptable, tournament and calibration. Each node id is built by
 * AcbcNodeIds or ExerciseNodeIds from the exercise plus a question type or list position.
 * SetStudyTexts takes a dictionary keyed by those same ids, copies each matching string (Item2)
 * into the field it came from, and removes the consumed key. An edit lands only when the getter
 * and setter for a field compute identical ids. The setters never consult the DesignParams counts
 * or pricing flags that gate the getters.
 */
using System;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Every member is static and works only on the exercise and dictionary passed in, so calls share
/// no state between them.
/// </summary>
public static class AcbcStudyTextHelpers
{
    /// <summary>
    /// This is an iterator, so nothing is read from the exercise until the caller enumerates. Each
    /// section helper is also lazy, so an exception from a section, such as the must-have label
    /// count check, surfaces mid-enumeration after earlier nodes were already produced. Attributes,
    /// conditional relationships, merged rows and BYO are always emitted; the last five sections
    /// appear only when their DesignParams value is above zero.
    /// </summary>
    public static IEnumerable<ProjectTextNode> GetStudyTexts(AcbcExercise acbcExercise)
    {
        // Attributes
        foreach (var attributeText in GetAcbcAttributesStudyTexts(acbcExercise))
        {
            // Attribute and pricing nodes come first, so a consumer that stops early still sees
            // them before any question page text.
            yield return attributeText;
        }

        // Conditional Relationships
        foreach (var tournamentText in ExerciseStudyTextHelpers.GetConditionalRelationshipStudyTexts(acbcExercise, acbcExercise.AttributeListManager.CondRelManager, acbcExercise.GetLevelCounts()))
        {
            // The relationship manager and the per-attribute level counts from GetLevelCounts go
            // to the shared helper; SetGeneralAcbcStudyTexts passes the same pair, so both sides
            // derive ids from identical inputs.
            yield return tournamentText;
        }

        // Merged rows (one-to-may)
        foreach (var tournamentText in ExerciseStudyTextHelpers.GetMergedRowManagerStudyTexts(acbcExercise, acbcExercise.MergedRowManager))
        {
            // These texts come from the shared helper, but SetGeneralAcbcStudyTexts reads merged
            // row labels back itself, index by index, through ExerciseNodeIds.GetMergedRowLabelId.
            // The helper's ids have to follow that per-index scheme for edited labels to be found.
            yield return tournamentText;
        }

        // BYO
        foreach (var byoText in GetAcbcByoStudyTexts(acbcExercise))
        {
            // The BYO section has no DesignParams gate, unlike the five sections below it.
            yield return byoText;
        }

        // Screener
        if (acbcExercise.DesignParams.NumScreeners > 0)
        {
            // A screener count of zero or less skips these texts entirely;
            // SetAcbcScreenerStudyTexts still applies any screener ids that appear in its input.
            foreach (var screenerText in GetAcbcScreenerStudyTexts(acbcExercise))
            {
                yield return screenerText;
            }
        }

        // MustHave
        if (acbcExercise.DesignParams.NumMustHaves > 0)
        {
            // Per-attribute must-have labels can throw from inside this enumeration when the two
            // label lists differ in length.
            foreach (var mustHaveText in GetAcbcMustHaveStudyTexts(acbcExercise))
            {
                yield return mustHaveText;
            }
        }

        // Unacceptable
        if (acbcExercise.DesignParams.NumUnacceptables > 0)
        {
            // The unacceptable section is gated on its own count, independent of the must-have
            // count above, so either can appear without the other.
            foreach (var unacceptableText in GetAcbcUnacceptableStudyTexts(acbcExercise))
            {
                yield return unacceptableText;
            }
        }

        // Tournament
        if (acbcExercise.DesignParams.MaxProdsIntoChoiceSets > 0)
        { 
            // The tournament section is gated on MaxProdsIntoChoiceSets rather than on a count of
            // its own; a value of 0 suppresses it.
            foreach (var tournamentText in GetAcbcTournamentStudyTexts(acbcExercise))
            {
                yield return tournamentText;
            }
        }

        // Calibration
        if (acbcExercise.DesignParams.NumCalibs > 0)
        { 
            // Calibration is last, so its nodes always follow every other section's nodes in the
            // output order.
            foreach (var calibrationText in GetAcbcCalibrationStudyTexts(acbcExercise))
            {
                yield return calibrationText;
            }
        }
    }

    /// <summary>
    /// Emits pricing texts only when at least one attribute uses summed pricing, then always emits
    /// one missing-level text per AcbcAttribute. Ids carry the attribute's position in the full
    /// Attributes list, not a count of AcbcAttribute instances, so positions held by other element
    /// types leave gaps in the numbering.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcAttributesStudyTexts(AcbcExercise acbcExercise)
    {
        // Set by a linear scan that stops at the first SummedPrice attribute; an empty attribute
        // list leaves it false, and then no pricing nodes are emitted at all.
        bool anySummedPriceAttributes = false;
        var attributeManager = acbcExercise.AttributeListManager;

        foreach (var attribute in attributeManager.Attributes)
        {
            if (attribute.AttributeType == AcbcAttributeType.SummedPrice)
            {
                anySummedPriceAttributes = true;
                break;
            }
        }

        if (anySummedPriceAttributes)
        {
            // Example: Attributes = [A with 3 level prices, X which is not an AcbcAttribute, C
            // with 2] yields component price ids for (0,0), (0,1), (0,2), (2,0) and (2,1).
            // Position 1 produces nothing but is still counted.
            for (int attPos = 0; attPos < attributeManager.Attributes.Count; attPos++)
            {
                // The type pattern also fails for a null element, so a null entry is skipped here
                // rather than dereferenced.
                if (attributeManager.Attributes[attPos] is AcbcAttribute attribute)
                {
                    for (int levPos = 0; levPos < attribute.LevelPrices.Count; levPos++)
                    {
                        string levPrice = attribute.LevelPrices[levPos];

                        // Level prices are emitted with false and SyntaxLanguage.None, unlike the
                        // Html label nodes further down.
                        yield return new ProjectTextNode(
                            AcbcNodeIds.GetComponentPriceId(acbcExercise, attPos, levPos),
                            levPrice,
                            false,
                            SyntaxLanguage.None);
                    }
                }
            }

            // Price adjustments are emitted by their own list position; attPos here indexes
            // PriceAdjustments, not Attributes.
            for (int attPos = 0; attPos < acbcExercise.AttributeListManager.PriceAdjustments.Count; attPos++)
            {
                string adjBy = acbcExercise.AttributeListManager.PriceAdjustments[attPos].Price;

                yield return new ProjectTextNode(
                    AcbcNodeIds.GetPriceAdjustmentId(acbcExercise, attPos),
                    adjBy,
                    false,
                    SyntaxLanguage.None);
            }

            // Seven summed-pricing nodes are always emitted from here on. ShowDecimals adds two
            // and UsePriceInUnacceptables adds one, so this block yields between 7 and 10 nodes.
            var summedPricing = acbcExercise.AttributeListManager.SummedPricing;
            yield return new ProjectTextNode(
                AcbcNodeIds.GetBasePriceId(acbcExercise),
                summedPricing.BasePrice,
                false,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                AcbcNodeIds.GetVaryPricesFromId(acbcExercise),
                summedPricing.PriceVariationBelow,
                false,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                AcbcNodeIds.GetVaryPricesToId(acbcExercise),
                summedPricing.PriceVariationAbove,
                false,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                AcbcNodeIds.GetRoundToNearestId(acbcExercise),
                summedPricing.PriceRounding,
                false,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                AcbcNodeIds.GetAddToPriceId(acbcExercise),
                summedPricing.AddToRounded,
                false,
                SyntaxLanguage.Html);

            // The currency symbol, thousands separator, decimal separator and unacceptable price
            // label are the only pricing nodes passed true as the third argument; the numeric
            // settings all pass false.
            yield return new ProjectTextNode(
                AcbcNodeIds.GetCurrencySymbolId(acbcExercise),
                summedPricing.CurrencySymbol,
                true,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                AcbcNodeIds.GetThousandsSeparatorId(acbcExercise),
                summedPricing.ThousandsSeparator,
                true,
                SyntaxLanguage.Html);

            // The decimal separator and decimal count are offered only when decimals are shown,
            // although SetGeneralAcbcStudyTexts assigns them whenever their ids are present.
            if (summedPricing.ShowDecimals)
            {
                yield return new ProjectTextNode(
                    AcbcNodeIds.GetDecimalSeparatorId(acbcExercise),
                    summedPricing.DecimalSeparator,
                    true,
                    SyntaxLanguage.Html);

                yield return new ProjectTextNode(
                    AcbcNodeIds.GetNumberOfDecimalsId(acbcExercise),
                    summedPricing.NumDecimals,
                    false,
                    SyntaxLanguage.Html);
            }

            // The unacceptable price label is emitted only when prices are used in unacceptables;
            // its setter has no such condition.
            if (summedPricing.UsePriceInUnacceptables)
            {
                yield return new ProjectTextNode(
                    AcbcNodeIds.GetUnacceptablePriceLabelId(acbcExercise),
                    summedPricing.PriceUnacceptableLabel,
                    true,
                    SyntaxLanguage.Html);
            }
        }

        // Missing-level texts sit outside the summed-pricing branch, so every AcbcAttribute gets
        // one, whatever its pricing type and whether or not any attribute is SummedPrice.
        for (int attPos = 0; attPos < attributeManager.Attributes.Count; attPos++)
        {
            if (attributeManager.Attributes[attPos] is AcbcAttribute attribute)
            {
                yield return new ProjectTextNode(
                    AcbcNodeIds.GetMissingLevelTextId(acbcExercise, attPos),
                    attribute.MissingLevelText,
                    true,
                    SyntaxLanguage.Html);
            }
        }
    }

    /// <summary>
    /// Emits the BYO page texts in a fixed order: shared header 1, header 2 and footer, thirteen
    /// BYO-specific labels, widths and panel texts, then the shared error node. That is seventeen
    /// nodes in total, with no conditions.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcByoStudyTexts(AcbcExercise acbcExercise)
    {
        var byoSettings = acbcExercise.ByoSettings;

        // Header, footer and error nodes are built by the shared helper from the settings objects
        // and QuestionType.AcbcByo; SetAcbcByoStudyTexts rebuilds the same ids through
        // ExerciseNodeIds with that question type.
        yield return ExerciseStudyTextHelpers.GetHeader1(acbcExercise, QuestionType.AcbcByo, byoSettings.Header1Text);
        yield return ExerciseStudyTextHelpers.GetHeader2(acbcExercise, QuestionType.AcbcByo, byoSettings.Header2Text);
        yield return ExerciseStudyTextHelpers.GetFooter(acbcExercise, QuestionType.AcbcByo, byoSettings.FooterText);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetAttributeHeaderLabelId(acbcExercise),
            byoSettings.AttColLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetLevelHeaderLabelId(acbcExercise),
            byoSettings.LevColLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetOptionDefaultTextId(acbcExercise),
            byoSettings.LevDefaultText,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetPriceHeaderLabelId(acbcExercise),
            byoSettings.PriceColLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetPositivePriceHeaderLabelId(acbcExercise),
            byoSettings.PositivePrice,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetNegativePriceHeaderLabelId(acbcExercise),
            byoSettings.NegativePrice,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetNeutralPriceHeaderLabelId(acbcExercise),
            byoSettings.NeutralPrice,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetTotalLabelId(acbcExercise),
            byoSettings.TotalLabel,
            true, 
            SyntaxLanguage.Html);

        // Price box width is the only BYO node passed false with SyntaxLanguage.None; every other
        // BYO label passes true with Html.
        yield return new ProjectTextNode(
            AcbcNodeIds.GetPriceBoxWidthId(acbcExercise),
            byoSettings.PriceBoxWidth,
            false,
            SyntaxLanguage.None);

        // The four panel nodes read the Text property of each panel object, and the setter writes
        // back into that same property rather than replacing the panel.
        yield return new ProjectTextNode(
            AcbcNodeIds.GetTopPanelTextId(acbcExercise),
            byoSettings.TopPanel.Text,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetBottomPanelTextId(acbcExercise),
            byoSettings.BottomPanel.Text,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetLeftPanelTextId(acbcExercise),
            byoSettings.LeftPanel.Text,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetRightPanelTextId(acbcExercise),
            byoSettings.RightPanel.Text,
            true, 
            SyntaxLanguage.Html);

        // The error node is built from the plain ErrorText value, whereas the headers and footer
        // pass their text objects.
        yield return ExerciseStudyTextHelpers.GetError(acbcExercise, QuestionType.AcbcByo, byoSettings.ErrorText);
    }

    /// <summary>
    /// Yields six nodes, all scoped by QuestionType.AcbcScreening: header 1, header 2 and footer,
    /// the acceptance and rejection labels, then the error text.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcScreenerStudyTexts(AcbcExercise acbcExercise)
    {
        var screenerSettings = acbcExercise.ScreenerSettings;

        yield return ExerciseStudyTextHelpers.GetHeader1(acbcExercise, QuestionType.AcbcScreening, screenerSettings.Header1Text);
        yield return ExerciseStudyTextHelpers.GetHeader2(acbcExercise, QuestionType.AcbcScreening, screenerSettings.Header2Text);
        yield return ExerciseStudyTextHelpers.GetFooter(acbcExercise, QuestionType.AcbcScreening, screenerSettings.FooterText);

        // The acceptance and rejection label ids take only the exercise, so there is exactly one
        // pair per exercise.
        yield return new ProjectTextNode(
            AcbcNodeIds.GetConceptAcceptanceLabelId(acbcExercise),
            screenerSettings.AcceptanceLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetConceptRejectionLabelId(acbcExercise),
            screenerSettings.RejectionLabel,
            true, 
            SyntaxLanguage.Html);

        yield return ExerciseStudyTextHelpers.GetError(acbcExercise, QuestionType.AcbcScreening, screenerSettings.ErrorText);
    }

    /// <summary>
    /// Yields the must-have page texts. The at-least and at-most labels come either as one pair
    /// covering all attributes or as one pair per index, chosen by LeastMostLabelPerAttributeMode.
    /// The setter applies both forms whenever their ids are present.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcMustHaveStudyTexts(AcbcExercise acbcExercise)
    {
        var mustHaveSettings = acbcExercise.MustHaveSettings;

        yield return ExerciseStudyTextHelpers.GetHeader1(acbcExercise, QuestionType.AcbcMustHave, mustHaveSettings.Header1Text);
        yield return ExerciseStudyTextHelpers.GetHeader2(acbcExercise, QuestionType.AcbcMustHave, mustHaveSettings.Header2Text);
        yield return ExerciseStudyTextHelpers.GetFooter(acbcExercise, QuestionType.AcbcMustHave, mustHaveSettings.FooterText);

        // Side panel, body, rule-state, separator and none-of-the-above ids take a QuestionType.
        // This keeps them distinct from the unacceptable section's nodes, which come from the same
        // AcbcNodeIds methods.
        yield return new ProjectTextNode(
            AcbcNodeIds.GetSidePanelTextId(acbcExercise, QuestionType.AcbcMustHave),
            mustHaveSettings.SidePanel,
            true, 
            SyntaxLanguage.Html);

        // BodyText is an object whose Text property holds the string, while SidePanel is used
        // directly as a string.
        yield return new ProjectTextNode(
            AcbcNodeIds.GetBodyTextId(acbcExercise, QuestionType.AcbcMustHave),
            mustHaveSettings.BodyText.Text,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetNoRulesExistLabelId(acbcExercise, QuestionType.AcbcMustHave),
            mustHaveSettings.NoRulesExistLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetRulesExistLabelId(acbcExercise, QuestionType.AcbcMustHave),
            mustHaveSettings.RulesExistLabel,
            true, 
            SyntaxLanguage.Html);

        if (!mustHaveSettings.LeastMostLabelPerAttributeMode)
        {
            // The all-attributes pair is emitted only in shared-label mode; the per-attribute
            // lists are then ignored here.
            yield return new ProjectTextNode(
                AcbcNodeIds.GetAllAttributesAtLeastLabelId(acbcExercise),
                mustHaveSettings.AtLeastLabelsAllAtts,
                true, 
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                AcbcNodeIds.GetAllAttributesAtMostLabelId(acbcExercise),
                mustHaveSettings.AtMostLabelsAllAtts,
                true, 
                SyntaxLanguage.Html);
        }
        else
        {
            // The check runs only when enumeration reaches this point. Callers therefore see the
            // exception after the header, footer, panel and rule-state nodes were already yielded,
            // and no per-attribute label is emitted on a mismatch. Example: 3 at-least labels and
            // 2 at-most labels throw; 3 and 3 do not.
            if (mustHaveSettings.AtLeastLabels.Count != mustHaveSettings.AtMostLabels.Count)
            {
                throw new ArgumentException("\"At least\" labels count and \"At most\" labels count did not match.");
            }

            // Labels are interleaved per index: with two pairs the order is at-least 0, at-most 0,
            // at-least 1, at-most 1. Empty lists yield no label nodes and do not throw.
            for (int i = 0; i < mustHaveSettings.AtLeastLabels.Count; i++)
            {
                yield return new ProjectTextNode(
                    AcbcNodeIds.GetPerAttributeAtLeastLabelId(acbcExercise, i),
                    mustHaveSettings.AtLeastLabels[i],
                    true, 
                    SyntaxLanguage.Html);

                yield return new ProjectTextNode(
                    AcbcNodeIds.GetPerAttributeAtMostLabelId(acbcExercise, i),
                    mustHaveSettings.AtMostLabels[i],
                    true, 
                    SyntaxLanguage.Html);
            }
        }

        // The separator and none-of-the-above nodes follow the labels in both modes, so their
        // position in the output shifts with the number of label pairs.
        yield return new ProjectTextNode(
            AcbcNodeIds.GetLabelSeparatorId(acbcExercise, QuestionType.AcbcMustHave),
            mustHaveSettings.LabelSeparator,
            true,
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetNoneOfTheAboveLabelId(acbcExercise, QuestionType.AcbcMustHave),
            mustHaveSettings.NoneOfTheAbove,
            true, 
            SyntaxLanguage.Html);

        yield return ExerciseStudyTextHelpers.GetError(acbcExercise, QuestionType.AcbcMustHave, mustHaveSettings.ErrorText);
    }

    /// <summary>
    /// Follows the must-have layout without any at-least or at-most labels. It yields ten nodes
    /// under QuestionType.AcbcUnacceptable: header 1, header 2, footer, side panel, body, two
    /// rule-state labels, separator, none-of-the-above and error.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcUnacceptableStudyTexts(AcbcExercise acbcExercise)
    {
        var unacceptableSettings = acbcExercise.UnacceptableSettings;

        yield return ExerciseStudyTextHelpers.GetHeader1(acbcExercise, QuestionType.AcbcUnacceptable, unacceptableSettings.Header1Text);
        yield return ExerciseStudyTextHelpers.GetHeader2(acbcExercise, QuestionType.AcbcUnacceptable, unacceptableSettings.Header2Text);
        yield return ExerciseStudyTextHelpers.GetFooter(acbcExercise, QuestionType.AcbcUnacceptable, unacceptableSettings.FooterText);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetSidePanelTextId(acbcExercise, QuestionType.AcbcUnacceptable),
            unacceptableSettings.SidePanel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetBodyTextId(acbcExercise, QuestionType.AcbcUnacceptable),
            unacceptableSettings.BodyText.Text,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetNoRulesExistLabelId(acbcExercise, QuestionType.AcbcUnacceptable),
            unacceptableSettings.NoRulesExistLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetRulesExistLabelId(acbcExercise, QuestionType.AcbcUnacceptable),
            unacceptableSettings.RulesExistLabel,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetLabelSeparatorId(acbcExercise, QuestionType.AcbcUnacceptable),
            unacceptableSettings.LabelSeparator,
            true,
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetNoneOfTheAboveLabelId(acbcExercise, QuestionType.AcbcUnacceptable),
            unacceptableSettings.NoneOfTheAbove,
            true, 
            SyntaxLanguage.Html);

        yield return ExerciseStudyTextHelpers.GetError(acbcExercise, QuestionType.AcbcUnacceptable, unacceptableSettings.ErrorText);
    }

    /// <summary>
    /// Only the four shared texts exist for this section, scoped by QuestionType.AcbcChoice;
    /// SetAcbcTournamentStudyTexts uses that same question type to find them.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcTournamentStudyTexts(AcbcExercise acbcExercise)
    {
        var tournamentSettings = acbcExercise.TournamentSettings;

        yield return ExerciseStudyTextHelpers.GetHeader1(acbcExercise, QuestionType.AcbcChoice, tournamentSettings.Header1Text);
        yield return ExerciseStudyTextHelpers.GetHeader2(acbcExercise, QuestionType.AcbcChoice, tournamentSettings.Header2Text);
        yield return ExerciseStudyTextHelpers.GetFooter(acbcExercise, QuestionType.AcbcChoice, tournamentSettings.FooterText);
        yield return ExerciseStudyTextHelpers.GetError(acbcExercise, QuestionType.AcbcChoice, tournamentSettings.ErrorText);
    }

    /// <summary>
    /// Emits the shared header and footer, the BYO and best concept texts, one anchor per ScaleText
    /// entry, and finally the shared error text.
    /// </summary>
    private static IEnumerable<ProjectTextNode> GetAcbcCalibrationStudyTexts(AcbcExercise acbcExercise)
    {
        var calibrationSettings = acbcExercise.CalibrationSettings;

        yield return ExerciseStudyTextHelpers.GetHeader1(acbcExercise, QuestionType.AcbcCalibration, calibrationSettings.Header1Text);
        yield return ExerciseStudyTextHelpers.GetHeader2(acbcExercise, QuestionType.AcbcCalibration, calibrationSettings.Header2Text);
        yield return ExerciseStudyTextHelpers.GetFooter(acbcExercise, QuestionType.AcbcCalibration, calibrationSettings.FooterText);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetByoConceptTextId(acbcExercise),
            calibrationSettings.ByoConceptText,
            true, 
            SyntaxLanguage.Html);

        yield return new ProjectTextNode(
            AcbcNodeIds.GetBestConceptTextId(acbcExercise),
            calibrationSettings.BestConceptText,
            true, 
            SyntaxLanguage.Html);

        // Anchor ids are numbered by list position: five scale texts give anchors 0 to 4, and an
        // empty list gives none.
        for (int i = 0; i < calibrationSettings.ScaleText.Count; i++)
        {
            yield return new ProjectTextNode(
                AcbcNodeIds.GetAnchorId(acbcExercise, i),
                calibrationSettings.ScaleText[i],
                true, 
                SyntaxLanguage.Html);
        }

        yield return ExerciseStudyTextHelpers.GetError(acbcExercise, QuestionType.AcbcCalibration, calibrationSettings.ErrorText);
    }

    /// <summary>
    /// Writes edited texts back by id and removes each id it consumes from the caller's dictionary,
    /// so the dictionary must be mutable; Item1 of each value is never read. Ids absent from the
    /// dictionary leave the current value untouched, so a partial dictionary updates only the
    /// fields it names. Every section setter runs regardless of DesignParams, so texts for a
    /// section the getter would skip are still applied.
    /// </summary>
    public static void SetStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        // Because each consumed key is removed, a key is applied at most once. If two fields ever
        // produced the same id, the setter called first in this sequence would take the value.
        SetGeneralAcbcStudyTexts(acbcExercise, studyTexts);
        SetAcbcByoStudyTexts(acbcExercise, studyTexts);
        SetAcbcScreenerStudyTexts(acbcExercise, studyTexts);

        // The must-have and unacceptable setters both call the same AcbcNodeIds methods and differ
        // only by QuestionType, which keeps their keys apart.
        SetAcbcMustHaveStudyTexts(acbcExercise, studyTexts);
        SetAcbcUnacceptableStudyTexts(acbcExercise, studyTexts);

        SetAcbcTournamentStudyTexts(acbcExercise, studyTexts);
        SetAcbcCalibrationStudyTexts(acbcExercise, studyTexts);
    }

    /// <summary>
    /// Applies attribute pricing, missing-level, conditional relationship and merged row texts.
    /// Unlike GetAcbcAttributesStudyTexts, it does not test for SummedPrice attributes,
    /// ShowDecimals or UsePriceInUnacceptables, so any pricing id present is written back.
    /// </summary>
    private static void SetGeneralAcbcStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var attributeManager = acbcExercise.AttributeListManager;
        for (int attPos = 0; attPos < attributeManager.Attributes.Count; attPos++)
        {
            if (attributeManager.Attributes[attPos] is AcbcAttribute attribute)
            {
                // Only existing level positions are probed, so an entry for a level index at or
                // beyond LevelPrices.Count stays in the dictionary rather than being added.
                for (int levPos = 0; levPos < attribute.LevelPrices.Count; levPos++)
                {
                    string cpId = AcbcNodeIds.GetComponentPriceId((AcbcExercise)acbcExercise, attPos, levPos);
                    if (studyTexts.ContainsKey(cpId))
                    {
                        // The value is written in place by index, so LevelPrices keeps its length;
                        // the same holds for every indexed list below.
                        attribute.LevelPrices[levPos] = studyTexts[cpId].Item2;
                        studyTexts.Remove(cpId);
                    }
                }
            }
        }

        // Price adjustment ids use the adjustment's list position, matching the getter's loop over
        // the same list.
        for (int attPos = 0; attPos < acbcExercise.AttributeListManager.PriceAdjustments.Count; attPos++)
        {
            string adjPriceId = AcbcNodeIds.GetPriceAdjustmentId((AcbcExercise)acbcExercise, attPos);
            if (studyTexts.ContainsKey(adjPriceId))
            {
                acbcExercise.AttributeListManager.PriceAdjustments[attPos].Price = studyTexts[adjPriceId].Item2;
                studyTexts.Remove(adjPriceId);
            }
        }

        // Each scalar below follows one pattern: build the id, copy Item2 if the key exists, then
        // remove the key so it is not reported as leftover.
        var summedPricing = acbcExercise.AttributeListManager.SummedPricing;
        string basePriceId = AcbcNodeIds.GetBasePriceId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(basePriceId))
        {
            summedPricing.BasePrice = studyTexts[basePriceId].Item2;
            studyTexts.Remove(basePriceId);
        }

        string varyPricesFromId = AcbcNodeIds.GetVaryPricesFromId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(varyPricesFromId))
        {
            summedPricing.PriceVariationBelow = studyTexts[varyPricesFromId].Item2;
            studyTexts.Remove(varyPricesFromId);
        }

        string varyPricesToId = AcbcNodeIds.GetVaryPricesToId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(varyPricesToId))
        {
            summedPricing.PriceVariationAbove = studyTexts[varyPricesToId].Item2;
            studyTexts.Remove(varyPricesToId);
        }

        string roundToNearestId = AcbcNodeIds.GetRoundToNearestId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(roundToNearestId))
        {
            summedPricing.PriceRounding = studyTexts[roundToNearestId].Item2;
            studyTexts.Remove(roundToNearestId);
        }

        string addToPriceId = AcbcNodeIds.GetAddToPriceId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(addToPriceId))
        {
            summedPricing.AddToRounded = studyTexts[addToPriceId].Item2;
            studyTexts.Remove(addToPriceId);
        }

        string currencySymbolId = AcbcNodeIds.GetCurrencySymbolId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(currencySymbolId))
        {
            summedPricing.CurrencySymbol = studyTexts[currencySymbolId].Item2;
            studyTexts.Remove(currencySymbolId);
        }

        string thousandsSeparatorId = AcbcNodeIds.GetThousandsSeparatorId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(thousandsSeparatorId))
        {
            summedPricing.ThousandsSeparator = studyTexts[thousandsSeparatorId].Item2;
            studyTexts.Remove(thousandsSeparatorId);
        }

        // Applied even when ShowDecimals is false, although the getter emits this id only when it
        // is true.
        string decimalSeparatorId = AcbcNodeIds.GetDecimalSeparatorId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(decimalSeparatorId))
        {
            summedPricing.DecimalSeparator = studyTexts[decimalSeparatorId].Item2;
            studyTexts.Remove(decimalSeparatorId);
        }

        string numberOfDecimalsId = AcbcNodeIds.GetNumberOfDecimalsId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(numberOfDecimalsId))
        {
            summedPricing.NumDecimals = studyTexts[numberOfDecimalsId].Item2;
            studyTexts.Remove(numberOfDecimalsId);
        }

        // Applied even when UsePriceInUnacceptables is false.
        string unacceptablePriceLabelId = AcbcNodeIds.GetUnacceptablePriceLabelId((AcbcExercise)acbcExercise);
        if (studyTexts.ContainsKey(unacceptablePriceLabelId))
        {
            summedPricing.PriceUnacceptableLabel = studyTexts[unacceptablePriceLabelId].Item2;
            studyTexts.Remove(unacceptablePriceLabelId);
        }

        // Missing-level ids use the same full-list positions as the getter, so non-AcbcAttribute
        // entries are skipped without shifting later ids.
        for (int attPos = 0; attPos < attributeManager.Attributes.Count; attPos++)
        {
            if (attributeManager.Attributes[attPos] is AcbcAttribute attribute)
            {
                string missingLevelTextId =
                    AcbcNodeIds.GetMissingLevelTextId((AcbcExercise)acbcExercise, attPos);
                if (studyTexts.ContainsKey(missingLevelTextId))
                {
                    attribute.MissingLevelText = studyTexts[missingLevelTextId].Item2;
                    studyTexts.Remove(missingLevelTextId);
                }
            }
        }

        // Conditional Relationships
        ExerciseStudyTextHelpers.SetConditionalRelationshipStudyTexts(acbcExercise, acbcExercise.AttributeListManager.CondRelManager, acbcExercise.GetLevelCounts(), studyTexts);

        // Merged Row Labels (one-to-many)
        for(int i = 0; i < acbcExercise.MergedRowManager.Count; i++)
        {
            // Merged row labels are matched for indexes 0 to MergedRowManager.Count - 1; ids for
            // indexes beyond that stay in the dictionary.
            string mergedRowLabelId =
                ExerciseNodeIds.GetMergedRowLabelId(acbcExercise, i);

            if (studyTexts.ContainsKey(mergedRowLabelId))
            {
                acbcExercise.MergedRowManager[i].MergedRowLabel = studyTexts[mergedRowLabelId].Item2;
                studyTexts.Remove(mergedRowLabelId);
            }
        }
    }

    /// <summary>
    /// Header 1, header 2 and footer are written into the Text property of the existing text
    /// objects. The error text replaces the ErrorText value directly, and the remaining labels are
    /// plain assignments.
    /// </summary>
    private static void SetAcbcByoStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var byoSettings = acbcExercise.ByoSettings;

        // Common Question Text
        string header1Id =
            ExerciseNodeIds.GetHeader1Id(acbcExercise, QuestionType.AcbcByo);
        if (studyTexts.ContainsKey(header1Id))
        {
            // The header object is kept and only its Text changes, so any other state on that
            // object survives the update.
            byoSettings.Header1Text.Text = studyTexts[header1Id].Item2;
            studyTexts.Remove(header1Id);
        }

        string header2Id = 
            ExerciseNodeIds.GetHeader2Id(acbcExercise, QuestionType.AcbcByo);
        if (studyTexts.ContainsKey(header2Id))
        {
            byoSettings.Header2Text.Text = studyTexts[header2Id].Item2;
            studyTexts.Remove(header2Id);
        }

        string footerId =
            ExerciseNodeIds.GetFooterId(acbcExercise, QuestionType.AcbcByo);
        if (studyTexts.ContainsKey(footerId))
        {
            byoSettings.FooterText.Text = studyTexts[footerId].Item2;
            studyTexts.Remove(footerId);
        }

        string attributeHeaderLabelId = 
            AcbcNodeIds.GetAttributeHeaderLabelId(acbcExercise);
        if (studyTexts.ContainsKey(attributeHeaderLabelId))
        {
            byoSettings.AttColLabel = studyTexts[attributeHeaderLabelId].Item2;
            studyTexts.Remove(attributeHeaderLabelId);
        }

        string levelHeaderLabelId =
            AcbcNodeIds.GetLevelHeaderLabelId(acbcExercise);
        if (studyTexts.ContainsKey(levelHeaderLabelId))
        {
            byoSettings.LevColLabel = studyTexts[levelHeaderLabelId].Item2;
            studyTexts.Remove(levelHeaderLabelId);
        }

        string levDefaultTextId =
            AcbcNodeIds.GetOptionDefaultTextId(acbcExercise);
        if (studyTexts.ContainsKey(levDefaultTextId))
        {
            byoSettings.LevDefaultText = studyTexts[levDefaultTextId].Item2;
            studyTexts.Remove(levDefaultTextId);
        }

        string priceHeaderLabelId =
            AcbcNodeIds.GetPriceHeaderLabelId(acbcExercise);
        if (studyTexts.ContainsKey(priceHeaderLabelId))
        {
            byoSettings.PriceColLabel = studyTexts[priceHeaderLabelId].Item2;
            studyTexts.Remove(priceHeaderLabelId);
        }

        string positivePriceHeaderLabelId =
            AcbcNodeIds.GetPositivePriceHeaderLabelId(acbcExercise);
        if (studyTexts.ContainsKey(positivePriceHeaderLabelId))
        {
            byoSettings.PositivePrice =
                studyTexts[positivePriceHeaderLabelId].Item2;
            studyTexts.Remove(positivePriceHeaderLabelId);
        }

        string negativePriceHeaderLabelId =
            AcbcNodeIds.GetNegativePriceHeaderLabelId(acbcExercise);
        if (studyTexts.ContainsKey(negativePriceHeaderLabelId))
        {
            byoSettings.NegativePrice =
                studyTexts[negativePriceHeaderLabelId].Item2;
            studyTexts.Remove(negativePriceHeaderLabelId);
        }

        string neutralPriceHeaderLabelId =
            AcbcNodeIds.GetNeutralPriceHeaderLabelId(acbcExercise);
        if (studyTexts.ContainsKey(neutralPriceHeaderLabelId))
        {
            byoSettings.NeutralPrice =
                studyTexts[neutralPriceHeaderLabelId].Item2;
            studyTexts.Remove(neutralPriceHeaderLabelId);
        }

        string totalLabelId =
            AcbcNodeIds.GetTotalLabelId(acbcExercise);
        if (studyTexts.ContainsKey(totalLabelId))
        {
            byoSettings.TotalLabel = studyTexts[totalLabelId].Item2;
            studyTexts.Remove(totalLabelId);
        }

        string priceBoxWidthId =
            AcbcNodeIds.GetPriceBoxWidthId(acbcExercise);
        if (studyTexts.ContainsKey(priceBoxWidthId))
        {
            // PriceBoxWidth is stored as the raw string from the dictionary; no numeric parsing
            // happens here.
            byoSettings.PriceBoxWidth = studyTexts[priceBoxWidthId].Item2;
            studyTexts.Remove(priceBoxWidthId);
        }

        string topPanelTextId =
           AcbcNodeIds.GetTopPanelTextId(acbcExercise);
        if (studyTexts.ContainsKey(topPanelTextId))
        {
            byoSettings.TopPanel.Text = studyTexts[topPanelTextId].Item2;
            studyTexts.Remove(topPanelTextId);
        }

        string bottomPanelTextId =
            AcbcNodeIds.GetBottomPanelTextId(acbcExercise);
        if (studyTexts.ContainsKey(bottomPanelTextId))
        {
            byoSettings.BottomPanel.Text = studyTexts[bottomPanelTextId].Item2;
            studyTexts.Remove(bottomPanelTextId);
        }

        string leftPanelTextId =
            AcbcNodeIds.GetLeftPanelTextId(acbcExercise);
        if (studyTexts.ContainsKey(leftPanelTextId))
        {
            byoSettings.LeftPanel.Text = studyTexts[leftPanelTextId].Item2;
            studyTexts.Remove(leftPanelTextId);
        }

        string rightPanelTextId =
            AcbcNodeIds.GetRightPanelTextId(acbcExercise);
        if (studyTexts.ContainsKey(rightPanelTextId))
        {
            byoSettings.RightPanel.Text = studyTexts[rightPanelTextId].Item2;
            studyTexts.Remove(rightPanelTextId);
        }

        string errorId =
            ExerciseNodeIds.GetErrorId(acbcExercise, QuestionType.AcbcByo);
        if (studyTexts.ContainsKey(errorId))
        {
            // Error text is last, matching its last position in GetAcbcByoStudyTexts, but each
            // lookup stands alone, so the order within a setter does not affect the result.
            byoSettings.ErrorText = studyTexts[errorId].Item2;
            studyTexts.Remove(errorId);
        }
    }

    /// <summary>
    /// Applies the six screener texts under QuestionType.AcbcScreening, whether or not the exercise
    /// has any screeners.
    /// </summary>
    private static void SetAcbcScreenerStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var screenerSettings = acbcExercise.ScreenerSettings;

        // Common Question Text
        string header1Id =
            ExerciseNodeIds.GetHeader1Id(acbcExercise, QuestionType.AcbcScreening);
        if (studyTexts.ContainsKey(header1Id))
        {
            screenerSettings.Header1Text.Text = studyTexts[header1Id].Item2;
            studyTexts.Remove(header1Id);
        }

        string header2Id =
            ExerciseNodeIds.GetHeader2Id(acbcExercise, QuestionType.AcbcScreening);
        if (studyTexts.ContainsKey(header2Id))
        {
            screenerSettings.Header2Text.Text = studyTexts[header2Id].Item2;
            studyTexts.Remove(header2Id);
        }

        string footerId =
            ExerciseNodeIds.GetFooterId(acbcExercise, QuestionType.AcbcScreening);
        if (studyTexts.ContainsKey(footerId))
        {
            screenerSettings.FooterText.Text = studyTexts[footerId].Item2;
            studyTexts.Remove(footerId);
        }

        string conceptAcceptanceLabelId =
            AcbcNodeIds.GetConceptAcceptanceLabelId(
                acbcExercise);
        if (studyTexts.ContainsKey(conceptAcceptanceLabelId))
        {
            screenerSettings.AcceptanceLabel =
                studyTexts[conceptAcceptanceLabelId].Item2;
            studyTexts.Remove(conceptAcceptanceLabelId);
        }

        string conceptRejectionLabelId =
            AcbcNodeIds.GetConceptRejectionLabelId(
                acbcExercise);
        if (studyTexts.ContainsKey(conceptRejectionLabelId))
        {
            screenerSettings.RejectionLabel =
                studyTexts[conceptRejectionLabelId].Item2;
            studyTexts.Remove(conceptRejectionLabelId);
        }

        string errorId =
            ExerciseNodeIds.GetErrorId(acbcExercise, QuestionType.AcbcScreening);
        if (studyTexts.ContainsKey(errorId))
        {
            screenerSettings.ErrorText = studyTexts[errorId].Item2;
            studyTexts.Remove(errorId);
        }
    }

    /// <summary>
    /// Applies the all-attributes labels and the per-index labels whenever their ids are present,
    /// whatever LeastMostLabelPerAttributeMode is set to.
    /// </summary>
    private static void SetAcbcMustHaveStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var mustHaveSettings = acbcExercise.MustHaveSettings;

        // Common Question Text
        string header1Id =
            ExerciseNodeIds.GetHeader1Id(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(header1Id))
        {
            mustHaveSettings.Header1Text.Text = studyTexts[header1Id].Item2;
            studyTexts.Remove(header1Id);
        }

        string header2Id =
            ExerciseNodeIds.GetHeader2Id(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(header2Id))
        {
            mustHaveSettings.Header2Text.Text = studyTexts[header2Id].Item2;
            studyTexts.Remove(header2Id);
        }

        string footerId =
            ExerciseNodeIds.GetFooterId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(footerId))
        {
            mustHaveSettings.FooterText.Text = studyTexts[footerId].Item2;
            studyTexts.Remove(footerId);
        }

        string sidePanelId =
            AcbcNodeIds.GetSidePanelTextId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(sidePanelId))
        {
            mustHaveSettings.SidePanel = studyTexts[sidePanelId].Item2;
            studyTexts.Remove(sidePanelId);
        }

        string bodyTextId =
            AcbcNodeIds.GetBodyTextId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(bodyTextId))
        {
            mustHaveSettings.BodyText.Text = studyTexts[bodyTextId].Item2;
            studyTexts.Remove(bodyTextId);
        }

        string noRulesExistLabelId =
            AcbcNodeIds.GetNoRulesExistLabelId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(noRulesExistLabelId))
        {
            mustHaveSettings.NoRulesExistLabel =
                studyTexts[noRulesExistLabelId].Item2;

            studyTexts.Remove(noRulesExistLabelId);
        }

        string rulesExistLabelId =
            AcbcNodeIds.GetRulesExistLabelId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(rulesExistLabelId))
        {
            mustHaveSettings.RulesExistLabel =
                studyTexts[rulesExistLabelId].Item2;

            studyTexts.Remove(rulesExistLabelId);
        }

        // Written even in per-attribute mode, where the getter would not have emitted this id.
        string allAttributesAtLeastLabelId =
            AcbcNodeIds.GetAllAttributesAtLeastLabelId(acbcExercise);
        if (studyTexts.ContainsKey(allAttributesAtLeastLabelId))
        {
            mustHaveSettings.AtLeastLabelsAllAtts =
                studyTexts[allAttributesAtLeastLabelId].Item2;

            studyTexts.Remove(allAttributesAtLeastLabelId);
        }

        string allAttributesAtMostLabelId =
            AcbcNodeIds.GetAllAttributesAtMostLabelId(acbcExercise);
        if (studyTexts.ContainsKey(allAttributesAtMostLabelId))
        {
            mustHaveSettings.AtMostLabelsAllAtts =
                studyTexts[allAttributesAtMostLabelId].Item2;

            studyTexts.Remove(allAttributesAtMostLabelId);
        }

        // The at-least and at-most lists are walked separately with no length check, so unequal
        // counts, which make the getter throw, are accepted here. Each list is updated only at its
        // existing indexes.
        for (int i = 0;
             i < mustHaveSettings.AtLeastLabels.Count;
             i++)
        {
            string atLeastLabelId =
                AcbcNodeIds.GetPerAttributeAtLeastLabelId(
                    acbcExercise,
                    i);
            if (studyTexts.ContainsKey(atLeastLabelId))
            {
                mustHaveSettings.AtLeastLabels[i] =
                    studyTexts[atLeastLabelId].Item2;

                studyTexts.Remove(atLeastLabelId);
            }
        }

        for (int i = 0;
             i < mustHaveSettings.AtMostLabels.Count;
             i++)
        {
            string atMostLabelId =
                AcbcNodeIds.GetPerAttributeAtMostLabelId(
                    acbcExercise,
                    i);
            if (studyTexts.ContainsKey(atMostLabelId))
            {
                mustHaveSettings.AtMostLabels[i] =
                    studyTexts[atMostLabelId].Item2;

                studyTexts.Remove(atMostLabelId);
            }
        }

        // The separator and none-of-the-above ids are scoped by QuestionType.AcbcMustHave, as in
        // the getter.
        string labelSeparatorId = AcbcNodeIds.GetLabelSeparatorId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(labelSeparatorId))
        {
            mustHaveSettings.LabelSeparator = studyTexts[labelSeparatorId].Item2;
            studyTexts.Remove(labelSeparatorId);
        }

        string noneOfTheAboveLabelId =
            AcbcNodeIds.GetNoneOfTheAboveLabelId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(noneOfTheAboveLabelId))
        {
            mustHaveSettings.NoneOfTheAbove = studyTexts[noneOfTheAboveLabelId].Item2;
            studyTexts.Remove(noneOfTheAboveLabelId);
        }

        string errorId = ExerciseNodeIds.GetErrorId(acbcExercise, QuestionType.AcbcMustHave);
        if (studyTexts.ContainsKey(errorId))
        {
            mustHaveSettings.ErrorText = studyTexts[errorId].Item2;
            studyTexts.Remove(errorId);
        }
    }

    /// <summary>
    /// Applies the unacceptable texts under QuestionType.AcbcUnacceptable, with the same
    /// lookup-assign-remove pattern as the must-have setter and no at-least or at-most labels.
    /// </summary>
    private static void SetAcbcUnacceptableStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var unacceptableSettings = acbcExercise.UnacceptableSettings;

        // Common Question Text
        string header1Id =
            ExerciseNodeIds.GetHeader1Id(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(header1Id))
        {
            unacceptableSettings.Header1Text.Text = studyTexts[header1Id].Item2;
            studyTexts.Remove(header1Id);
        }

        string header2Id =
            ExerciseNodeIds.GetHeader2Id(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(header2Id))
        {
            unacceptableSettings.Header2Text.Text = studyTexts[header2Id].Item2;
            studyTexts.Remove(header2Id);
        }

        string footerId =
            ExerciseNodeIds.GetFooterId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(footerId))
        {
            unacceptableSettings.FooterText.Text = studyTexts[footerId].Item2;
            studyTexts.Remove(footerId);
        }

        string sidePanelId =
            AcbcNodeIds.GetSidePanelTextId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(sidePanelId))
        {
            unacceptableSettings.SidePanel = studyTexts[sidePanelId].Item2;
            studyTexts.Remove(sidePanelId);
        }

        string bodyTextId =
           AcbcNodeIds.GetBodyTextId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(bodyTextId))
        {
            unacceptableSettings.BodyText.Text = studyTexts[bodyTextId].Item2;
            studyTexts.Remove(bodyTextId);
        }

        string noRulesExistLabelId = 
            AcbcNodeIds.GetNoRulesExistLabelId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(noRulesExistLabelId))
        {
            unacceptableSettings.NoRulesExistLabel =
                studyTexts[noRulesExistLabelId].Item2;

            studyTexts.Remove(noRulesExistLabelId);
        }

        string rulesExistLabelId = 
            AcbcNodeIds.GetRulesExistLabelId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(rulesExistLabelId))
        {
            unacceptableSettings.RulesExistLabel =
                studyTexts[rulesExistLabelId].Item2;

            studyTexts.Remove(rulesExistLabelId);
        }

        string labelSeparatorId = AcbcNodeIds.GetLabelSeparatorId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(labelSeparatorId))
        {
            unacceptableSettings.LabelSeparator = studyTexts[labelSeparatorId].Item2;
            studyTexts.Remove(labelSeparatorId);
        }

        string noneOfTheAboveLabelId =
            AcbcNodeIds.GetNoneOfTheAboveLabelId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(noneOfTheAboveLabelId))
        {
            unacceptableSettings.NoneOfTheAbove = studyTexts[noneOfTheAboveLabelId].Item2;
            studyTexts.Remove(noneOfTheAboveLabelId);
        }

        string errorId = ExerciseNodeIds.GetErrorId(acbcExercise, QuestionType.AcbcUnacceptable);
        if (studyTexts.ContainsKey(errorId))
        {
            unacceptableSettings.ErrorText = studyTexts[errorId].Item2;
            studyTexts.Remove(errorId);
        }
    }

    /// <summary>
    /// Applies the four shared tournament texts under QuestionType.AcbcChoice, even when
    /// MaxProdsIntoChoiceSets is zero.
    /// </summary>
    private static void SetAcbcTournamentStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var tournamentSettings = acbcExercise.TournamentSettings;

        // Common Question Text
        string header1Id =
            ExerciseNodeIds.GetHeader1Id(acbcExercise, QuestionType.AcbcChoice);
        if (studyTexts.ContainsKey(header1Id))
        {
            tournamentSettings.Header1Text.Text = studyTexts[header1Id].Item2;
            studyTexts.Remove(header1Id);
        }

        string header2Id = 
            ExerciseNodeIds.GetHeader2Id(acbcExercise, QuestionType.AcbcChoice);
        if (studyTexts.ContainsKey(header2Id))
        {
            tournamentSettings.Header2Text.Text = studyTexts[header2Id].Item2;
            studyTexts.Remove(header2Id);
        }

        string footerId =
            ExerciseNodeIds.GetFooterId(acbcExercise, QuestionType.AcbcChoice);
        if (studyTexts.ContainsKey(footerId))
        {
            tournamentSettings.FooterText.Text = studyTexts[footerId].Item2;
            studyTexts.Remove(footerId);
        }

        string errorId =
            ExerciseNodeIds.GetErrorId(acbcExercise, QuestionType.AcbcChoice);
        if (studyTexts.ContainsKey(errorId))
        {
            tournamentSettings.ErrorText = studyTexts[errorId].Item2;
            studyTexts.Remove(errorId);
        }
    }

    /// <summary>
    /// Applies calibration texts, including per-index scale anchors, under
    /// QuestionType.AcbcCalibration.
    /// </summary>
    private static void SetAcbcCalibrationStudyTexts(
        AcbcExercise acbcExercise,
        IDictionary<string, (int, string)> studyTexts)
    {
        var calibrationSettings = acbcExercise.CalibrationSettings;

        // Common Question Text
        string header1Id =
            ExerciseNodeIds.GetHeader1Id(acbcExercise, QuestionType.AcbcCalibration);
        if (studyTexts.ContainsKey(header1Id))
        {
            calibrationSettings.Header1Text.Text = studyTexts[header1Id].Item2;
            studyTexts.Remove(header1Id);
        }

        string header2Id =
            ExerciseNodeIds.GetHeader2Id(acbcExercise, QuestionType.AcbcCalibration);
        if (studyTexts.ContainsKey(header2Id))
        {
            calibrationSettings.Header2Text.Text = studyTexts[header2Id].Item2;
            studyTexts.Remove(header2Id);
        }

        string footerId =
            ExerciseNodeIds.GetFooterId(acbcExercise, QuestionType.AcbcCalibration);
        if (studyTexts.ContainsKey(footerId))
        {
            calibrationSettings.FooterText.Text = studyTexts[footerId].Item2;
            studyTexts.Remove(footerId);
        }

        // The BYO and best concept texts are plain string properties of the calibration settings,
        // assigned directly.
        string byoConceptTextId =
            AcbcNodeIds.GetByoConceptTextId(acbcExercise);
        if (studyTexts.ContainsKey(byoConceptTextId))
        {
            calibrationSettings.ByoConceptText = studyTexts[byoConceptTextId].Item2;
            studyTexts.Remove(byoConceptTextId);
        }

        string bestConceptTextId =
             AcbcNodeIds.GetBestConceptTextId(acbcExercise);
        if (studyTexts.ContainsKey(bestConceptTextId))
        {
            calibrationSettings.BestConceptText = studyTexts[bestConceptTextId].Item2;
            studyTexts.Remove(bestConceptTextId);
        }

        // Anchors are matched only for indexes 0 to ScaleText.Count - 1, so the scale is never
        // grown and surplus anchor ids remain in the dictionary.
        for (int i = 0; i < calibrationSettings.ScaleText.Count; i++)
        {
            string anchorId =
                AcbcNodeIds.GetAnchorId(acbcExercise, i);
            if (studyTexts.ContainsKey(anchorId))
            {
                calibrationSettings.ScaleText[i] = studyTexts[anchorId].Item2;
                studyTexts.Remove(anchorId);
            }
        }

        // Any key still in the dictionary after this final setter was not recognised by any
        // section of this class.
        string errorId = ExerciseNodeIds.GetErrorId(acbcExercise, QuestionType.AcbcCalibration);
        if (studyTexts.ContainsKey(errorId))
        {
            calibrationSettings.ErrorText = studyTexts[errorId].Item2;
            studyTexts.Remove(errorId);
        }
    }
}
