/*
 * Extension methods that sort the nested survey access variable type into identifier, link and
 * merged families, and convert between it and the legacy data type. The link and merged families
 * each have text, integer and decimal members. ToDataType collapses a member to its data type, and
 * ToLinkVariableType or ToMergedVariableType expand a data type back into the chosen family. So
 * LinkVariableInteger becomes Integer and comes back as LinkVariableInteger. Identifier has no
 * data type and throws, as does any unmapped value.
 */
using System;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

internal static class SurveyAccessVariableTypeExtensions
{
    public static bool IsRespondentIdentifier(
            this SurveyAccessSettingsViewModel.SurveyAccessVariableType variableType)
    {
        // The local constant only shortens the comparison; it is a plain enum equality check.
        const SurveyAccessSettingsViewModel.SurveyAccessVariableType identifier =
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.Identifier;

        return variableType == identifier;
    }
    public static bool IsLinkVariable(
            this SurveyAccessSettingsViewModel.SurveyAccessVariableType variableType)
    {
        // True only for the three link members; identifier and merged members return false.
        return variableType.IsOneOf(
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableText,
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableInteger,
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableDecimal);
    }
    public static bool IsMergedVariable(
            this SurveyAccessSettingsViewModel.SurveyAccessVariableType variableType)
    {
        // Same shape as IsLinkVariable, for the three merged members.
        return variableType.IsOneOf(
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableText,
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableInteger,
                SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableDecimal);
    }
    public static LegacyDataType ToDataType(
            this SurveyAccessSettingsViewModel.SurveyAccessVariableType variableType)
    {
        switch (variableType)
        {
            // Identifier, and any value outside the six family members, throws, so callers need to
            // rule out identifiers first.
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.Identifier:
                throw new NotImplementedException();
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableText:
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableText:
                return LegacyDataType.Text;
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableInteger:
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableInteger:
                return LegacyDataType.Integer;
            // Decimal members map to Numeric, and the reverse methods map Numeric back to the
            // decimal member.
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableDecimal:
            case SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableDecimal:
                return LegacyDataType.Numeric;
            default:
                throw new NotImplementedException();
        }
    }
    public static SurveyAccessSettingsViewModel.SurveyAccessVariableType ToLinkVariableType(
            this LegacyDataType dataType)
    {
        // Only Text, Integer and Numeric map, and any other data type throws; for example, Numeric
        // gives LinkVariableDecimal.
        switch (dataType)
        {
            case LegacyDataType.Text: return SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableText;
            case LegacyDataType.Integer: return SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableInteger;
            case LegacyDataType.Numeric: return SurveyAccessSettingsViewModel.SurveyAccessVariableType.LinkVariableDecimal;
            default: throw new NotImplementedException();
        }
    }
    public static SurveyAccessSettingsViewModel.SurveyAccessVariableType ToMergedVariableType(
            this LegacyDataType dataType)
    {
        // Mirrors ToLinkVariableType for the merged family: MergedVariableText goes through
        // ToDataType to Text and comes back as MergedVariableText.
        switch (dataType)
        {
            case LegacyDataType.Text: return SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableText;
            case LegacyDataType.Integer: return SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableInteger;
            case LegacyDataType.Numeric: return SurveyAccessSettingsViewModel.SurveyAccessVariableType.MergedVariableDecimal;
            default: throw new NotImplementedException();
        }
    }
}
