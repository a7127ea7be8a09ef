/*
 * Lists item types and gives each a short text that names the kind of data it holds.
 * EnumToQuickInfo is a string-based counterpart of EIlQuickInfoType.IlTypeToQuickInfo followed by
 * EnumToString, but the two mappings differ. This one also covers ACBC_BYO, ACBC_SCREENER and the
 * other ACBC_ step types, gives GRID_QUESTION and FREEFORMAT_QUESTION no text, and writes
 * "AcbcExercise" where the flags description is "Acbc Exercise".
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EIlType
    {
        public static string EnumToQuickInfo(Enum enumValue)
        {
            switch (enumValue)
            {
                // VOID and every type without a case, such as DATA_DEF_STRING or GRID_QUESTION,
                // yield an empty string.
                case Enum.VOID:
                    return "";
                case Enum.BOOLEAN_TYPE:
                    return "Boolean"; 
                case Enum.CHECK:
                case Enum.MULTI_SELECT:
                    return "Numeric, Boolean"; 
                case Enum.STRING_TYPE:
                case Enum.OPEN_END:
                case Enum.FF_SINGLE_SELECT_STRING:
                case Enum.FF_RADIO_STRING:
                case Enum.FF_HIDDEN_STRING:
                    return "String"; 
                case Enum.NUMBER_TYPE:
                case Enum.NUMERIC:
                case Enum.SINGLE_SELECT:
                case Enum.MULTI_NUMERIC:
                case Enum.GRID_RADIO:
                case Enum.CBC_TASK:
                case Enum.FF_SINGLE_SELECT_NUMBER:
                case Enum.FF_MULTI_SELECT:
                case Enum.FF_RADIO_NUMBER:
                case Enum.FF_HIDDEN_NUMBER:
                case Enum.MAXDIFF_SET:
                case Enum.QUOTA:
                case Enum.ACBC_BYO:
                case Enum.ACBC_UNACCEPTABLE:
                case Enum.ACBC_MUSTHAVE:
                case Enum.ACBC_CHOICETASK:
                case Enum.ACBC_CALIBRATION:
					return "Numeric";
				// ACBC_SCREENER is the only ACBC_ step type reported as both numeric and boolean.
				case Enum.ACBC_SCREENER:
					return "Numeric, Boolean";
				case Enum.LIST:
                    return "List";
                case Enum.ACBC_EXERCISE:
                    return "AcbcExercise";
                case Enum.ACA_EXERCISE:
                    return "AcaExercise";
                case Enum.MAXDIFF_EXERCISE:
                    return "MaxdiffExercise";
                case Enum.LOOP:
                    return "Loop";
                case Enum.TEXT_QUESTION:
                    return "Text Question"; 
            }
            return "";
        }

        /// <summary>
        /// Members after VOID are numbered implicitly, so NUMBER_TYPE is 2, STRING_TYPE is 3 and so
        /// on. Inserting a member in the middle renumbers every later one.
        /// </summary>
        public enum Enum
        {
            UNDEFINED = 0,
            VOID = 1,
            NUMBER_TYPE,
            STRING_TYPE,
            BOOLEAN_TYPE,
            NUMERIC,
            OPEN_END,
            CHECK,
            SINGLE_SELECT,
            MULTI_SELECT,
            MULTI_NUMERIC,
            GRID_RADIO,
            CBC_TASK,
            LIST,
            FF_SINGLE_SELECT_NUMBER,
            FF_SINGLE_SELECT_STRING,
            FF_MULTI_SELECT,
            FF_RADIO_NUMBER,
            FF_RADIO_STRING,
            FF_HIDDEN_NUMBER,
            FF_HIDDEN_STRING,
            MAXDIFF_SET,
            QUOTA,
            ACBC_EXERCISE,
            ACA_EXERCISE,
            MAXDIFF_EXERCISE,
            LOOP,
            DATA_DEF_NUMBER,
            DATA_DEF_STRING,
            TEXT_QUESTION,
            GRID_QUESTION,
            FREEFORMAT_QUESTION,
            ACBC_BYO,
            ACBC_SCREENER,
            ACBC_UNACCEPTABLE,
            ACBC_MUSTHAVE,
            ACBC_CHOICETASK,
			ACBC_CALIBRATION,
			CONSTRUCTED_LIST,
			ENUMERATED_LIST,
			RANKEDITEM,
			GRIDITEM,
		}
    }
}
