/*
 * Converts between the respondent-number column name and the numbering enum. The two built-in
 * columns map to INTERNAL and SEQUENTIAL, and any other name maps to OTHER, whose column name is
 * passed back in as respNumVar.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class RespondentNumberingHelpers
    {
        public static ERespondentNumbering.Enum NumberingVarToRespondentNumberingEnum(string strNumberingVar)
        {
            // Matching is case-sensitive, so "sys_respnum" yields OTHER.
            switch (strNumberingVar)
            {
                case "sys_RespNum":
                    return ERespondentNumbering.Enum.INTERNAL;
                case "sys_SequentialRespNum":
                    return ERespondentNumbering.Enum.SEQUENTIAL;
                default:
                    return ERespondentNumbering.Enum.OTHER;
            }
        }

        public static string EnumToRespondentNumberingColumnName(ERespondentNumbering.Enum enumRespondentNumbering, string respNumVar)
        {
            // An enum value not listed below returns an empty string.
            var colName = "";
            switch (enumRespondentNumbering)
            {
                case ERespondentNumbering.Enum.INTERNAL:
                    colName = "sys_RespNum";
                    break;
                case ERespondentNumbering.Enum.SEQUENTIAL:
                    colName = "sys_SequentialRespNum";
                    break;
                case ERespondentNumbering.Enum.OTHER:
                    colName = respNumVar;
                    break;
            }
            return colName;
        }
    }
}
