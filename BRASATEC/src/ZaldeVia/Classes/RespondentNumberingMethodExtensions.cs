/*
 * Converts between respondent numbering methods and the variable that holds the respondent number.
 * The two fixed system variable names map to Internal and Sequential, and any other name maps to
 * Other.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;

    internal static class RespondentNumberingMethodExtensions
    {
        public static RespondentNumberingMethod FromVariableName(this string variableName)
        {
            return variableName switch
            {
                "sys_RespNum" => RespondentNumberingMethod.Internal,
                "sys_SequentialRespNum" => RespondentNumberingMethod.Sequential,
                _ => RespondentNumberingMethod.Other,
            };
        }

        /// <summary>
        /// For Other, the caller's variableName is returned unchanged, so a custom name survives a
        /// round trip through FromVariableName. An enum value outside the three handled cases
        /// throws NotImplementedException.
        /// </summary>
        public static string ToVariableName(this RespondentNumberingMethod respondentNumberingMethod, string variableName)
        {
            return respondentNumberingMethod switch
            {
                RespondentNumberingMethod.Internal => "sys_RespNum",
                RespondentNumberingMethod.Sequential => "sys_SequentialRespNum",
                RespondentNumberingMethod.Other => variableName,
                _ => throw new NotImplementedException(),
            };
        }
    }
}
