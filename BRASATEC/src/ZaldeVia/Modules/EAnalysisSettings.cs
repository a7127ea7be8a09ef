/*
 * Maps analysis-setting enum values to upper-case strings and back, and flags which settings count
 * as exports. EnumToString and StringToEnum cover the same 13 members, so each of those
 * round-trips. The other eight named members (the five CBC ones, MAXDIFF_LOGIT,
 * MAXDIFF_LATENTCLASS and ACBC_INTERACTION_SEARCH) come out as "", like UNDEFINED, and their names
 * read back as UNDEFINED.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EAnalysisSettings
    {
        /// <summary>
        /// Members take implicit values in declaration order, with UNDEFINED at 0, so inserting a
        /// member shifts the numbers of all members after it.
        /// </summary>
        public enum Enum
        {
            UNDEFINED,							        // "UNDEFINED"
            MAXDIFF_HB,							        // "MAXDIFF_HB"	
            MAXDIFF_COUNTS,						        // "MAXDIFF_COUNTS"
            ACA_HB,								        // "ACA_HB"
            ACA_ACD,							        // "ACA_ACD"
            ACA_OLS,							        // "ACA_OLS"
            ACBC_CHO,							        // "ACBC_CHO"
            ACBC_HB,							        // "ACBC_HB"
            ACBC_MONOREG,						        // "ACBC_MONOREG"
            ACBC_NONE_THRESHOLD,                        // "ACBC_NONE_THRESHOLD"
            ACBC_COUNTS_REPORT,                         // "ACBC_COUNTS_REPORT"
            CVA_HB,								        // "CVA_HB"
            CVA_OLS,							        // "CVA_OLS"
            CVA_MONOREG,						        // "CVA_MONOREG"
            CBC_COUNTS,							        // "CBC_COUNTS"
            CBC_LOGIT,							        // "CBC_LOGIT"	
            CBC_LATENTCLASS,					        // "CBC_LATENTCLASS"
            CBC_HB,								        // "CBC_HB"
            MAXDIFF_LOGIT,						        // "MAXDIFF_LOGIT"
            MAXDIFF_LATENTCLASS,				        // "MAXDIFF_LATENTCLASS"
            ACBC_INTERACTION_SEARCH,			        // "ACBC_INTERACTION_SEARCH"
            CBC_INTERACTION_SEARCH,				        // "CBC_INTERACTION_SEARCH"
        }
        
        public static String EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.MAXDIFF_HB:
                    return "MAXDIFF_HB";			    
                case Enum.MAXDIFF_COUNTS:
                    return "MAXDIFF_COUNTS";			    
                case Enum.ACA_HB:
                    return "ACA_HB";						
                case Enum.ACA_ACD:
                    return "ACA_ACD";						
                case Enum.ACA_OLS:
                    return "ACA_OLS";			           
                case Enum.ACBC_CHO:
                    return "ACBC_CHO";	
                case Enum.ACBC_HB:
                    return "ACBC_HB";					
                case Enum.ACBC_MONOREG:
                    return "ACBC_MONOREG";			
                case Enum.ACBC_NONE_THRESHOLD:
                    return "ACBC_NONE_THRESHOLD";
                case Enum.ACBC_COUNTS_REPORT:
                    return "ACBC_COUNTS_REPORT";
                case Enum.CVA_HB:
                    return "CVA_HB";			        		
                case Enum.CVA_OLS:
                    return "CVA_OLS";			        		
                case Enum.CVA_MONOREG:
                    return "CVA_MONOREG";			   		
            }

            // Reached by UNDEFINED and by the eight members with no case above; for example,
            // CBC_HB yields "".
            return "";
        }

        /// <summary>
        /// StringToEnum(EnumToString(x)) returns x for the 13 mapped members and UNDEFINED for all
        /// others.
        /// </summary>
        public static Enum StringToEnum(String strValue)
        {
            // Comparison happens after ToUpper, so "aca_hb" gives ACA_HB; a null string throws.
            switch (strValue.ToUpper())
            {
                case "MAXDIFF_HB":
                    return Enum.MAXDIFF_HB;
                case "MAXDIFF_COUNTS":
                    return Enum.MAXDIFF_COUNTS;
                case "ACA_HB":
                    return Enum.ACA_HB;
                case "ACA_ACD":
                    return Enum.ACA_ACD;
                case "ACA_OLS":
                    return Enum.ACA_OLS;
                case "ACBC_CHO":
                    return Enum.ACBC_CHO;
                case "ACBC_HB":
                    return Enum.ACBC_HB;
                case "ACBC_MONOREG":
                    return Enum.ACBC_MONOREG;
                case "ACBC_NONE_THRESHOLD":
                    return Enum.ACBC_NONE_THRESHOLD;
                case "ACBC_COUNTS_REPORT":
                    return Enum.ACBC_COUNTS_REPORT;
                case "CVA_HB":
                    return Enum.CVA_HB;
                case "CVA_OLS":
                    return Enum.CVA_OLS;
                case "CVA_MONOREG":
                    return Enum.CVA_MONOREG;
            }
            // Any text not listed, such as "CBC_HB" or "", gives UNDEFINED.
            return Enum.UNDEFINED;
        }

        /// <summary>
        /// Only ACBC_CHO counts as an export; every other member, UNDEFINED included, returns
        /// false.
        /// </summary>
        public static bool IsExport(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.ACBC_CHO:
                    return true;
            }
            return false;
        }
    }
}
